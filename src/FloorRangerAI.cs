/*
 * Drives a unit that fights only on its own floor. Each update it drops unusable entries from
 * AttackTargets and refills the list. It then attacks the first entry when it is close enough,
 * walks toward it otherwise, and halts to idle when the list is empty. JungleDrummer heroes and
 * Shaman monsters keep only targets below full health. The OnDoor handler from DoStart pushes an
 * enemy door to the front of the list, and hero skills fire from coroutines that recheck their
 * conditions after a one-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorRangerAI : AIAgent
{
	public override void DoStart()
	{
		attackTarget = base.GetComponent<AttackTarget>();
		monster = base.GetComponent<Monster>();
		mMovementAgent = base.GetComponent<MovementAgent>();
        animation = base.GetComponent<Animation>();
        // Only the first enemy door is taken: once mDoor is set, later calls return at once. A
        // same-side door, or an object lacking BattleUnit or AttackTarget, leaves mDoor null, so
        // the next door is still considered.
        mMovementAgent.OnDoor += delegate (int r, int c, GameObject o)
		{
			if (mDoor != null)
			{
				return;
			}
			BattleUnit doorUnit = (o != null) ? o.GetComponent<BattleUnit>() : null;
			AttackTarget doorTarget = (o != null) ? o.GetComponent<AttackTarget>() : null;
			if (doorUnit != null && doorTarget != null && doorUnit.Side != base.GetComponent<BattleUnit>().Side)
			{
				// Inserting at index 0 makes the door the entry DoUpdate acts on, and trimming the
				// tail keeps the size at TargetCount; with TargetCount 2, [A, B] becomes [door,
				// A].
				AttackTargets.Insert(0, doorTarget);
				if (AttackTargets.Count > TargetCount)
				{
					AttackTargets.RemoveAt(AttackTargets.Count - 1);
				}
				mDoor = doorTarget;
				StopMove();
			}
		};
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
		CumulateSpeedTime();
		// Attack throttle: with mLastAttackTime 10.0 and ActionTimeofAttack 0.8, targeting resumes
		// only once Time.time reaches 10.8.
		if ((Time.time - mLastAttackTime) < ActionTimeofAttack)
		{
			return;
		}
		if (monster.Template.HeroType == EHeroType.JungleDrummer || monster.Template.MonsterType == EMonsterType.Shaman)
		{
			// The predicate is true for null, dead, other-floor, on-stair or lost targets and, for
			// these two unit kinds, also for targets at full health.
			ReduceAttackTargets((AttackTarget target) =>
			{
				return target == null || target.Health <= 0f || !IsOnTheSameFloor(target) || target.movementAgent.IsOnStair || target.battleUnit.isLostTarget || target.Health == target.HealthMax;
			});
			if (AttackTargets.Count < TargetCount)
			{
				ReplenishAttackTargets((AttackTarget target) => target != null && target.movementAgent != null && !target.movementAgent.IsOnStair && target.Health > 0f && target.Health < target.HealthMax && !IsMyTarget(target) && IsOnTheSameFloor(target) && TargetPosC(target) >= 0 && !target.battleUnit.isLostTarget);
			}
		}
		else
		{
			ReduceAttackTargets((AttackTarget target) =>
			{
				return target == null || target.Health <= 0f || !IsOnTheSameFloor(target) || target.movementAgent.IsOnStair || target.battleUnit.isLostTarget;
			});
			if (AttackTargets.Count < TargetCount)
			{
				ReplenishAttackTargets((AttackTarget target) => target != null && target.movementAgent != null && !target.movementAgent.IsOnStair && target.Health > 0f && !IsMyTarget(target) && IsOnTheSameFloor(target) && TargetPosC(target) >= 0 && !target.battleUnit.isLostTarget);
			}
		}
		if (AttackTargets.Count > 0)
		{
			AttackTarget attackTarget = AttackTargets[0];

			BattleUnit u = attackTarget.battleUnit;
			if(attackTarget.battleUnit.PosR == u.PosR) {
				// Each frame with full energy under release rule 2 starts a coroutine; after its
				// wait, the first one to act sets energy to 0, so later ones fail their recheck.
				if(monster.Template.ExtendTemplate.ReleaseSkillRules == 2 && this.attackTarget.Energy == 1f) {
					StartCoroutine(CreatSkillSameFloor(attackTarget, u));
				}
				if (TargetAttackable()) {
					mSymbol = true;
					AttackEnemy();
					if (this.attackTarget.Energy == 1f) {
						StartCoroutine(CreatSkillForAttack(attackTarget, u));
					}
				} else {
					// Out of reach: walk to the target's cell with a random 0.1 to 0.3 value. The
					// move start is recorded only on the first such frame after attacking or
					// halting, which is what mSymbol marks.
					mMovementAgent.StartMove(u.PosR, u.PosC, int.MaxValue, Random.Range(0.1f, 0.3f), u);
					if (mSymbol) {
						GameApp.BattleSystem.Recorder.Record_StartMove(mMovementAgent);
						mSymbol = false;
					}
				}
			}
		}
		else
		{
			var temMonster = monster;
			if (mMovementAgent.IsMoving)
			{
				// With no targets left, a moving unit is halted, its status is reset to None and
				// it loops the Stand animation; a unit already standing is left untouched.
				mSymbol = true;
				monster.mStatus = MonsterStatus.None;
				mMovementAgent.StopMove();

				if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Online && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.NpcDefense && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.NpcAttack && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle) { }
				 temMonster.GetComponent<Animation>().Play("Stand");
				 temMonster.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			}
		}
	}

	private void LateUpdate()
	{
	}

	/// <summary>
	/// Returns the first listed target on this unit's row that is alive but below full health, or
	/// null when none matches.
	/// </summary>
	private AttackTarget SelectShamaTreatTarget()
	{
		foreach (AttackTarget attackTarget in AttackTargets)
		{
			if (attackTarget.GetComponent<BattleUnit>().PosR == GetComponent<BattleUnit>().PosR && attackTarget.Health > 0f && attackTarget.Health < attackTarget.HealthMax)
			{
				return attackTarget;
			}
		}
		return null;
	}

	private void AttackEnemy()
	{
		// Movement stops before attacking; TestSpeedTime gates each shot, and each shot lowers
		// AttackTimes by one and calls ClearSpeedTime.
		if (mMovementAgent.IsMoving)
		{
			mMovementAgent.StopMove();
		}
		if (TestSpeedTime())
		{
			animation.Stop();
			AttackByDefault(null);
			AttackTimes--;
			ClearSpeedTime();
		}
	}

	private bool TargetAttackable()
	{
		// Reach is AttackRange plus 4, so AttackRange 10 accepts any distance under 14; the unit
		// must also be off the stairs and InCastle. Callers must ensure AttackTargets is not
		// empty.
		if (DistanceFrom(AttackTargets[0]) < AttackRange + 4f && IsOnTheSameFloor(AttackTargets[0]) && !mMovementAgent.IsOnStair && mMovementAgent.InCastle && AttackTargets[0].Health > 0f)
		{
			return true;
		}
		return false;
	}

	private IEnumerator CreatSkillSameFloor(AttackTarget t, BattleUnit u)
	{
		// After the wait every condition is read again from the components, since energy or state
		// may have changed; the skill fires only against an enemy, facing it by x position, then
		// energy is zeroed and the cast recorded.
		yield return new WaitForSeconds(1);
		if(GetComponent<Monster>().Template.IsItHero && GetComponent<AttackTarget>().Energy == 1f && GetComponent<Monster>().Template.ExtendTemplate.ReleaseSkillRules == 2 && ((GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle) || (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcAttack)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.CastleIntrude)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeJim)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.GuildInternalChallenge)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.AttackFriend))) {
			if (u.Side != AiBattleUnit.Side) {
				if (t.transform.position.x > gameObject.transform.position.x) {
					GetComponent<MovementAgent>().orientation = MovementAgent.Orientation.Right;
				} else {
					GetComponent<MovementAgent>().orientation = MovementAgent.Orientation.Left;
				}
				GameApp.BattleSystem.CheckSkillTypeAndAddSkill(GetComponent<Monster>(), 1);
				GetComponent<AttackTarget>().SetHeroEnergy(0f);
				GameApp.BattleSystem.Recorder.RecordHeroSkill(GetComponent<Monster>().Template.HeroType, 1);
			}
		}
	}

	private IEnumerator CreatSkillForAttack(AttackTarget t, BattleUnit u)
	{
		// Same sequence as CreatSkillSameFloor, but for release rule 1, started from the in-range
		// attack path.
		yield return new WaitForSeconds(1f);
		if(GetComponent<Monster>().Template.IsItHero && GetComponent<AttackTarget>().Energy == 1f && GetComponent<Monster>().Template.ExtendTemplate.ReleaseSkillRules == 1 && ((GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle) || (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcAttack)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.CastleIntrude)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeJim)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.GuildInternalChallenge)
			|| (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.AttackFriend))) {
			if (u.Side != AiBattleUnit.Side) {
				if (t.transform.position.x > gameObject.transform.position.x) {
					GetComponent<MovementAgent>().orientation = MovementAgent.Orientation.Right;
				} else {
					GetComponent<MovementAgent>().orientation = MovementAgent.Orientation.Left;
				}
				GameApp.BattleSystem.CheckSkillTypeAndAddSkill(GetComponent<Monster>(), 1);
				GetComponent<AttackTarget>().SetHeroEnergy(0f);
				GameApp.BattleSystem.Recorder.RecordHeroSkill(GetComponent<Monster>().Template.HeroType, 1);
			}
		}
	}

	private AttackTarget mDoor;

	private Monster monster;

	private MovementAgent mMovementAgent;

	public AttackTarget attackTarget;

	public Animation animation;

    private bool mSymbol = true;
}
