/*
 * Moves a unit through the town toward a chosen target and attacks it once close enough, with
 * door, bat and world-boss special cases. After the countdown in time expires, each update keeps
 * the current target while it is alive and not lost, issuing a new move only when mAttackTarget
 * differs from mApproachingTarget. Otherwise it clears the list, searches again with
 * ReSearchTargets and moves toward the new first entry or the palace. The OnDoor handler from
 * DoStart swaps the target for a door, and hero skills fire through coroutines in defense battles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MovableAttackerAI : AIAgent
{
	public override void DoStart()
	{
		this.mMonster = base.gameObject.GetComponent<Monster>();
		this.mMovementAgent = base.GetComponent<MovementAgent>();
		this.mBattleUnit = base.gameObject.GetComponent<BattleUnit>();
		this.mTargetSelf = base.gameObject.GetComponent<AttackTarget>();
		// Shaman and JungleDrummer units never get a door handler; others get one unless
		// GhostCrossDoor is true for their side and type and the unit also uses tech.
		if (base.GetComponent<Monster>().Template.MonsterType != EMonsterType.Shaman && base.GetComponent<Monster>().Template.HeroType != EHeroType.JungleDrummer)
		{
			if (!BufferManager.GetInstance().GhostCrossDoor(this.mBattleUnit.Side, this.mMonster.Template.MonsterType) || !this.mBattleUnit.isUseTech)
			{
				this.mMovementAgent.OnDoor += delegate(int r, int c, GameObject o)
				{
					// A door replaces the target only when no living door is held; with
					// mDoorTarget at health 0 the next door is taken, and the changed
					// mAttackTarget makes the next update move toward it.
					if (this.mDoorTarget == null || this.mDoorTarget.Health <= 0f)
					{
						base.InsertDoorTarget(o.gameObject);
						this.mDoorTarget = o.GetComponent<AttackTarget>();
						this.mAttackTarget = this.mDoorTarget;
					}
				};
			}
		}
	}

	public override void DoUpdate(float elapse)
	{
		if (AttackCount <= 0 || TargetCount <= 0)
		{
			return;
		}
		if (ProcessAttackTimes("Death1"))
		{
			return;
		}
		if (GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
		{
			CheckWorldBossAIStart();
		}
		CumulateSpeedTime();
		// The countdown drops 0.02 per update whatever elapse is, so a time of 0.2 skips about ten
		// updates; nothing in this class raises it again, so afterwards every update runs the
		// logic.
		this.time -= 0.02f;
		if (this.time <= 0.0)
		{
			if (this.mMonster.Template.MonsterType != EMonsterType.Grizzly || this.mMonster.Template.MonsterType != EMonsterType.FerventWizard || this.mMonster.Template.HeroType != EHeroType.GhostWarrior)
			{
				if (Time.time - this.mLastAttackTime < this.ActionTimeofAttack)
				{
					return;
				}
			}
			if (this.TargetValid())
			{
				// A move is issued only when the target changes, so a path in progress is not
				// restarted each update.
				if (this.mApproachingTarget != this.mAttackTarget)
				{
					Facility hostFacility = this.mAttackTarget.battleUnit.HostFacility;
					if (hostFacility != null)
					{
						this.mMovementAgent.StartMove(this.mAttackTarget.battleUnit.PosR, this.mMovementAgent.CheckSide(this.mAttackTarget.battleUnit), 2147483647, 0f, null);
					}
					else
					{
						this.mMovementAgent.StartMove(this.mAttackTarget.battleUnit.PosR, this.mMovementAgent.CheckSide(this.mAttackTarget.battleUnit), 2147483647, 0f, null);
					}
					this.mApproachingTarget = this.mAttackTarget;
				}
				if (this.TargetAttackable())
				{
					if (this.mMonster.Template.IsItHero && this.mTargetSelf.Energy == 1f)
					{
						StartCoroutine(CheckAndCreatHeroSkill());
					}
					this.AttackEnemy();
				}
				else if (this.mMovementAgent.ReachDestination && (this.mAttackTarget.battleUnit.Pos.X != this.mMovementAgent.Pos.X || this.mAttackTarget.battleUnit.Pos.Y != this.mMovementAgent.Pos.Y))
				{
					// Once the agent has arrived but stands at a different position than the
					// target, a new move toward the target's row is issued.
					this.mMovementAgent.StartMove(this.mAttackTarget.battleUnit.Pos.Row, this.mMovementAgent.CheckSide(this.mAttackTarget.battleUnit), 2147483647, 0f, null);
				}
			}
			else
			{
				// Invalid target: the list is emptied before searching, so the refill starts from
				// scratch.
				AttackTargets.Clear();
				if (this.mMonster.Template.MonsterType == EMonsterType.Grizzly || this.mMonster.Template.MonsterType == EMonsterType.FerventWizard)
				{
					// With ActionTimeofAttack at 0, the throttle above never holds these two kinds
					// back.
					this.ActionTimeofAttack = 0f;
					this.mAttackCumulant = this.AttackSpeed;
				}
                if (this.mMovementAgent.IsOnStair)
				{
					return;
				}
				this.ReSearchTargets();
				if (AttackTargets.Count == 0)
				{
					if (this.IsMoving)
					{
						int locationRows = GameApp.GameWorld.CurrentTown.Palace.LocationRows;
						int locationColumns = GameApp.GameWorld.CurrentTown.Palace.LocationColumns;
						this.mMovementAgent.StartMove(locationRows, locationColumns, 2147483647, 0f, null);
					}
				}
				else
				{
					// Setting both fields to the new target keeps the next update from reissuing
					// this move.
					this.mAttackTarget = AttackTargets[0];
					this.mApproachingTarget = this.mAttackTarget;
					Facility hostFacility = this.mAttackTarget.battleUnit.HostFacility;
					if (hostFacility != null)
					{
						// Facility targets: bats pick a column through SwitchBatWay, others
						// approach the target's row at the column from CheckSide.
						if (this.mMonster.Template.MonsterType == EMonsterType.Bat)
						{
							this.SwitchBatWay(this.mAttackTarget.battleUnit, this.mBattleUnit, null);
						}
						else
						{
							this.mMovementAgent.StartMove(this.mAttackTarget.battleUnit.PosR, this.mMovementAgent.CheckSide(this.mAttackTarget.battleUnit), 2147483647, 0f, null);
						}
					}
					else if ((this.mMonster.Template.MonsterType == EMonsterType.Shaman && !this.mMonster.Template.IsItHero) || (this.mMonster.Template.IsItHero && this.mMonster.Template.HeroType == EHeroType.JungleDrummer))
					{
						// When the target has no host facility, non-hero Shamans and JungleDrummer
						// heroes head for the palace instead of the target.
						this.mMovementAgent.StartMove(GameApp.GameWorld.CurrentTown.Palace.LocationRows, GameApp.GameWorld.CurrentTown.Palace.LocationColumns, 2147483647, 0f, null);
					}
					else
					{
						this.mMovementAgent.StartMove(this.mAttackTarget.battleUnit.PosR, this.mMovementAgent.CheckSide(this.mAttackTarget.battleUnit), 2147483647, 0f, null);
					}
				}
			}
			if (this.mMonster.Template.MonsterType == EMonsterType.Grizzly || this.mMonster.Template.MonsterType == EMonsterType.FerventWizard)
			{
				this.ActionTimeofAttack = 0f;
				if (Time.time - this.mLastAttackTime < this.ActionTimeofAttack)
				{
					return;
				}
			}
			// Same-floor hero skill check; it also needs a column above 0 and the unit off the
			// stairs.
			if (this.mMonster.Template.IsItHero && this.IsOnTheSameFloor(this.mAttackTarget) && this.mTargetSelf.Energy == 1f && !this.mMovementAgent.IsOnStair && this.mMovementAgent.Pos.Column> 0)
			{
				StartCoroutine(CheckSameFloorCreatHeroSkill());
			}
		}
	}

	private void OnDisable()
	{
		// Disabling the AI also disables the movement agent; OnEnable turns Animation back on but
		// not the movement agent.
		if (this.mMovementAgent != null)
		{
			this.mMovementAgent.enabled = false;
		}
	}

	private void OnEnable()
	{
		if (!base.GetComponent<Animation>().enabled)
		{
			base.GetComponent<Animation>().enabled = true;
		}
	}

	/// <summary>
	/// Chooses the column a bat flies to on a facility of width Tile: the facility's own column if
	/// that is at or right of the bat, otherwise the covered column nearest the bat. For Tile 3 at
	/// column 5, a bat at column 8 goes to 7 and one at 6 goes to 6; other widths act as four
	/// columns.
	/// </summary>
	private void SwitchBatWay(BattleUnit u, BattleUnit me, AttackTarget t)
	{
		if (u.HostFacility.FacilityTemplate.Tile == 1)
		{
			this.mMovementAgent.StartMove(u.PosR, u.PosC, 2147483647, 0f, t);
		}
		else if (u.HostFacility.FacilityTemplate.Tile == 2)
		{
			if (u.PosC >= me.PosC)
			{
				this.mMovementAgent.StartMove(u.PosR, u.PosC, 2147483647, 0f, t);
			}
			else
			{
				this.mMovementAgent.StartMove(u.PosR, (u.PosC + 1), 2147483647, 0f, t);
			}
		}
		else if (u.HostFacility.FacilityTemplate.Tile == 3)
		{
			if (u.PosC >= me.PosC)
			{
				this.mMovementAgent.StartMove(u.PosR, u.PosC, 2147483647, 0f, t);
			}
			else if ((u.PosC + 2) <= me.PosC)
			{
				this.mMovementAgent.StartMove(u.PosR, (u.PosC + 2), 2147483647, 0f, t);
			}
			else
			{
				this.mMovementAgent.StartMove(u.PosR, (u.PosC + 1), 2147483647, 0f, t);
			}
		}
		else if (u.PosC >= me.PosC)
		{
			this.mMovementAgent.StartMove(u.PosR, u.PosC, 2147483647, 0f, t);
		}
		else if ((u.PosC + 3) <= me.PosC)
		{
			this.mMovementAgent.StartMove(u.PosR, (u.PosC + 3), 2147483647, 0f, t);
		}
		else if ((u.PosC + 1) == me.PosC)
		{
			this.mMovementAgent.StartMove(u.PosR, (u.PosC + 1), 2147483647, 0f, t);
		}
		else
		{
			this.mMovementAgent.StartMove(u.PosR, (u.PosC + 2), 2147483647, 0f, t);
		}
	}

	private bool TargetAttackable()
	{
		if (DistanceFrom(mAttackTarget) < AttackRange + 4f && 
			IsOnTheSameFloor(mAttackTarget) && 
			!mMovementAgent.IsOnStair && 
			mMovementAgent.InCastle && 
			mApproachingTarget == mAttackTarget && 
			!mAttackTarget.battleUnit.isLostTarget && 
			mApproachingTarget!=null)
		{
			// Buildings need the unit high enough in the room: with Rows 2 and a StandPoint local
			// y of 3, the unit's local y must reach 2*14-3+1 = 26.
			if(mApproachingTarget.battleUnit.Type == BattleUnitType.Building)
            {
				if (this.transform.localPosition.y >= GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(mApproachingTarget.transform.position).Rows * 14f - mBattleUnit.StandPoint.transform.localPosition.y + 1f)
                {
					return true;
                }
            }
			else
            {
				if (mMonster.Template.MonsterType == EMonsterType.Bat && !mMonster.Template.IsItHero)
				{
					// Non-hero bats must also be high enough over the target's row: PosR 1 needs a
					// local y of at least 24.
					if (this.transform.localPosition.y >= (mApproachingTarget.battleUnit.PosR * 14f) + 10f)
                    {
						return true;
                    }
					else
                    {
						return false;
                    }
				}
				else
                {
					return true;
                }
            }
		}
		return false;
	}

	private void AttackEnemy()
	{
		if (this.mMovementAgent.IsMoving)
		{
			this.mMovementAgent.StopMove();
		}
		if (this.TestSpeedTime())
		{
			if(this.mMonster.Template.MonsterType != EMonsterType.Bat)
			{
				GetComponent<Animation>().Stop();
			}
			this.AttackByDefault(null);
			this.AttackTimes--;
			this.ClearSpeedTime();
		}
	}

	private bool TargetValid()
	{
		return this.mAttackTarget != null && this.mAttackTarget.Health > 0f && !this.mAttackTarget.battleUnit.isLostTarget;
	}

	private IEnumerator CheckAndCreatHeroSkill()
	{
		// WaitForSeconds(0) defers the check by one yield; the skill fires only in NpcDefense or
		// NGDefense battles, with full energy and release rule 1, as skill type 2, with energy
		// zeroed afterwards.
		yield return new WaitForSeconds(0);
		if (GameApp.BattleSystem.Context.Settlement != null)
		{
			if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NGDefense)
			{
				if (this.mTargetSelf.Energy == 1f && this.mMonster.Template.ExtendTemplate.ReleaseSkillRules == 1)
				{
					GameApp.BattleSystem.CheckSkillTypeAndAddSkill(this.mMonster, 2);
					this.mTargetSelf.SetHeroEnergy(0f);
					GameApp.BattleSystem.Recorder.RecordHeroSkill(this.mMonster.Template.HeroType, 2);
				}
			}
		}
	}

	private IEnumerator CheckSameFloorCreatHeroSkill()
	{
		// Same check as CheckAndCreatHeroSkill but for release rule 2, started when the target is
		// on this floor.
		yield return new WaitForSeconds(0);
		if (GameApp.BattleSystem.Context.Settlement != null)
		{
			if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NGDefense)
			{
				if (this.mTargetSelf.Energy == 1f && this.mMonster.Template.ExtendTemplate.ReleaseSkillRules == 2)
				{
					Debug.Log("Same Floor Creat Skill");
					GameApp.BattleSystem.CheckSkillTypeAndAddSkill(this.mMonster, 2);
					this.mTargetSelf.SetHeroEnergy(0f);
					GameApp.BattleSystem.Recorder.RecordHeroSkill(this.mMonster.Template.HeroType, 2);
				}
			}
		}
	}

	public void ReSearchTargets()
	{
		// AttackFavor is reloaded from the template on each search, and a Pumpkin whose side has
		// the PumpkinJack_IngoreDoor tech searches with no favor list.
		this.AttackFavor = this.mMonster.Template.AttackFavorList;
		if (this.mMonster.Template.MonsterType == EMonsterType.Pumpkin)
		{
			TechTemplate monsterTechTemplate = BufferManager.GetInstance().GetMonsterTechTemplate(this.mBattleUnit.Side, EMonsterType.Pumpkin);
			if (monsterTechTemplate != null)
			{
				MonsterSkillBuff techType = (MonsterSkillBuff)monsterTechTemplate.TechType;
				if (techType == MonsterSkillBuff.PumpkinJack_IngoreDoor)
				{
					this.AttackFavor = null;
				}
			}
		}
		if (AttackTargets.Count < this.TargetCount)
		{
			ReplenishAttackTargets((AttackTarget target) => target != null && target.Health > 0f && !IsMyTarget(target) && !target.battleUnit.isLostTarget);
		}
	}

	public void ResetAI()
	{
		// Copies the template's combat stats back onto the agent and leaves it disabled.
		AIAgent aiagent = this;
		MonsterTemplate template = this.mMonster.Template;
		if (aiagent != null)
		{
			aiagent.AttackTimes = template.NumberOfAttacks;
			aiagent.AttackCount = template.BulletNumberPerShoot;
			aiagent.TargetGroup = template.TargetType;
			aiagent.TargetCount = template.NumberOfTarget;
			aiagent.AttackRange = template.Range;
			aiagent.AlertRange = template.WarningArea;
			aiagent.AttackSpeed = template.Reload;
			aiagent.CloseRange = 0f;
			aiagent.ActionTimeofAttack = template.ActionTimeOfAttack;
			aiagent.AttackFavor = template.AttackFavorList;
			aiagent.AttackAvers = template.AttackAversList;
			aiagent.HiddenInBattle = false;
			aiagent.NeedBeDestroyed = true;
			aiagent.enabled = false;
		}
	}

	public void CheckWorldBossAIStart()
	{
		// Runs once per battle, guarded by IsWorldBossAIStart: with RowsNumber 6 it triggers when
		// PosR reaches 4. It then enables the AI of buildings at row RowsNumber-1 or above and
		// unprotects them, resets BossValueTime, plays the shelter's Hurt animation clamped, and
		// gives the shelter and a new effect AutoDestroy delays of 5 and 4.
		if (AiBattleUnit.PosR + 1 >= GameApp.GameWorld.CurrentTown.RowsNumber - 1 && !GameApp.BattleSystem.IsWorldBossAIStart)
		{
			GameApp.BattleSystem.IsWorldBossAIStart = true;
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
            {
				foreach (Building building in GameApp.GameWorld.CurrentTown.Buildings)
				{
					if (building.LocationRows >= GameApp.GameWorld.CurrentTown.RowsNumber - 1)
					{
						
						if (building.GameObject.GetComponent<AIAgent>() != null)
						{
								building.GameObject.GetComponent<AIAgent>().enabled = true;
						}
						building.GameObject.GetComponent<BattleUnit>().isProtected = false;
					}
				}
			}
			BattleExpand.Instance.BossValueTime = 0f;
			GameApp.BattleSystem.Assist.OnOpeningClosedBornPosition();
			GameApp.BattleSystem.WorldBossShalter.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
			GameApp.BattleSystem.WorldBossShalter.GetComponent<Animation>().Play("Hurt");
			GameApp.BattleSystem.WorldBossShalter.AddComponent<AutoDestroy>();
			GameApp.BattleSystem.WorldBossShalter.GetComponent<AutoDestroy>().DelayTime = 5f;
			GameObject gameObject = GameApp.InstantiatePrefab("Facilities/Movingcastle/Prefabs/Shelterfx");
			gameObject.AddComponent<AutoDestroy>();
			gameObject.GetComponent<AutoDestroy>().DelayTime = 4f;

            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
            {
				GameApp.BattleSystem.Recorder.Record_MaskAnimation();
			}
		}
	}

	/// <summary>
	/// The target attacked and validated; mApproachingTarget is the one the current move was issued
	/// for, and the two differ only until the next move starts.
	/// </summary>
	public AttackTarget mAttackTarget;

	public AttackTarget mApproachingTarget;

	public AttackTarget mDoorTarget;

	public Monster mMonster;

	public BattleUnit mBattleUnit;

	public AttackTarget mTargetSelf;

	private MovementAgent mMovementAgent;

	public float time;

	public bool StartTaunt;
}
