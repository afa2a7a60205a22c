/*
 * Runs a hero's taunt skill. After the cast animation, Init picks protect targets and taunt
 * targets within BuffRange, applies damage reduction to the first set, and pulls taunted monsters
 * and turrets onto the hero. After BuffTime it removes the reduction. Targets holds the protected
 * units from ReduceDamageTargets until UnReduceDamageTargets, so either the timed end of Init or
 * the death branch in Update releases them. Update also fills the energy bar from the cooldown
 * countdown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class HeroAttackWereWolf : HeroAttack
{
	public float OriginAttackValue;
	public float OriginBuffTime;
	private AttackTarget mAttackTarget;
	private bool DoOnce;
	/// <summary>
	/// Units given damage reduction by this cast; kept so the reduction can be removed on timeout
	/// or on death.
	/// </summary>
	public List<AttackTarget> Targets = new List<AttackTarget>();
	/// <summary>
	/// Units taunted by this cast.
	/// </summary>
	public List<AttackTarget> TautTargets = new List<AttackTarget>();
	
	#region Test
	private void Start()
	{
		mAttackTarget = GetComponent<AttackTarget>();
		mCdTimeByBuff = BufferManager.GetInstance()
							.GetHeroCdTime(GetComponent<Monster>(), EHeroType.WereWolf);	//CDTime
		SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
	}
	
	private void Update()
	{
		//CD time
		if (mAttackTarget.Energy < 1 && mAttackTarget.Energy >= 0)
		{
			SkillCDTime -= Time.deltaTime;
			mAttackTarget.SetHeroEnergy(1f - SkillCDTime / (mTemplate.CDTime * (1f - mCdTimeByBuff)));
		}
		
		if (GetComponent<AttackTarget>().Energy >= 1)
		{
			SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
			mAttackTarget.SetHeroEnergy(1f);
		}
		
		if (GetComponent<AttackTarget>().Health <= 0 && !DoOnce)
		{
			//step 1:while the monster is dead and Di bu Fan Ying Bu Lai;
			GetComponent<AIAgent>().enabled = false;
			StopAllCoroutines();
			// StopAllCoroutines on the line above also stops the timed undo in Init, so the
			// reduction is removed here instead.
			UnReduceDamageTargets(Targets);
			DoOnce = true;
		}
	}
	#endregion
	
	#region Creat Attack
	
	public override void CreatAttack()
	{
		StartCoroutine(YieldCreatAttack(0.1f));
		
	}
	
	public IEnumerator YieldCreatAttack(float time)
	{
		yield return new WaitForSeconds(time);
		if (GetComponent<MovementAgent>().IsMoving)
		{
			GetComponent<MovementAgent>().enabled = false;
		}
		GetComponent<AIAgent>().enabled = false;
		//Skill Playing
		if (GetComponent<Animation>().isPlaying)
		{
			GetComponent<Animation>().Stop();
		}
		GetComponent<Animation>().Play("Skill1");
		GetComponent<Animation>().wrapMode = WrapMode.Once;
		StartCoroutine(Init());
	}
	
	public IEnumerator Init()
	{
		yield return new WaitForSeconds(1f);
		
		GameApp.PlaySound("HeroSkill_Wolf");

		// Cleared first so a replay, which skips selection, leaves nothing to undo later.
		Targets.Clear();
		// Selection, taunt and reduction run only in a non-replay battle with a settlement.
		if (GameApp.BattleSystem.Context.Settlement != null 
			&& GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			Targets = SelectRangeProtectTarget(new Vector2(gameObject.transform.position.x,
				gameObject.transform.position.y), mTemplate.BuffRange);
			TautTargets = SelectRangeTargets(new Vector2(gameObject.transform.position.x,
				gameObject.transform.position.y), mTemplate.BuffRange);
			StartEffect(TautTargets);
			for (int i = 0; i < Targets.Count; i++)
			{
				ReduceDamageTargets(Targets);
			}
		}
		yield return new WaitForSeconds(1f);
		GetComponent<MovementAgent>().enabled = true;
		if (GameApp.BattleSystem.Context.Settlement != null 
			&& GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay
			&& GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
		{
			GetComponent<AIAgent>().enabled = true;
		}
		//延时一个持续时间
		yield return new WaitForSeconds(Template.BuffTime);
		// Runs BuffTime after movement returns, about 2 s plus BuffTime after Init starts.
		UnReduceDamageTargets(Targets);
	}
	
	public void StartEffect(List<AttackTarget> templist)
	{
		foreach (var v in templist)
		{
			// The hero itself is skipped even if selected.
			if (v != mAttackTarget)
			{
				if (v.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
				{
					// This test reads the caster's own Monster template, not the target's. It
					// passes unless the caster is a non-hero Shaman or a JungleDrummer hero.
					if ((base.gameObject.GetComponent<Monster>().Template.MonsterType != EMonsterType.Shaman
						&& !base.gameObject.GetComponent<Monster>().Template.IsItHero) ||
					    (base.gameObject.GetComponent<Monster>().Template.IsItHero 
						&& base.gameObject.GetComponent<Monster>().Template.HeroType != EHeroType.JungleDrummer))
					{
						                                           
						var movingagent = v.GetComponent<MovementAgent>();
						movingagent.StopMove();
						// Taunted monsters are sent walking toward the hero's row and column.
						movingagent.StartMove(GetComponent<BattleUnit>().PosR, GetComponent<BattleUnit>().PosC,
							int.MaxValue,0f,null);
						
															
						// For these three types every attack reference is cleared, the hero is put
						// first in AttackTargets and set as mAttackTarget. Other monsters only
						// lose their current targets, and only if they have a MovableAttackerAI.
						if(v.GetComponent<Monster>().Template.MonsterType == EMonsterType.Pumpkin
							|| v.GetComponent<Monster>().Template.MonsterType == EMonsterType.Goblin
							|| v.GetComponent<Monster>().Template.MonsterType == EMonsterType.Ghost)
						{ 
							v.GetComponent<MovableAttackerAI>().AttackFavor = null;
							v.GetComponent<MovableAttackerAI>().mDoorTarget = null;
							
							for(int i = 0;i < v.GetComponent<AIAgent>().AttackTargets.Count;i++)
							{
								v.GetComponent<AIAgent>().AttackTargets.Remove(v.GetComponent<AIAgent>().AttackTargets[i]);
							}
							
							v.GetComponent<AIAgent>().AttackTargets.Clear();
							v.GetComponent<AIAgent>().AttackTargets.Insert(0,GetComponent<AttackTarget>());
							v.GetComponent<MovableAttackerAI>().mAttackTarget = GetComponent<AttackTarget>();
						}
						else
						{
						    if(v.GetComponent<MovableAttackerAI>() != null)
							{
								v.GetComponent<MovableAttackerAI>().mApproachingTarget = null;
								v.GetComponent<MovableAttackerAI>().mAttackTarget = null;
							}
						}
						
						GameObject fearEffect = GameApp.InstantiatePrefab("Effect/Prefabs", "Fear1", false);
						fearEffect.transform.SetParent(v.transform);
						fearEffect.transform.localPosition = Vector3.zero;
						// The fear visual lasts BuffTime through LifeTimeBuff, and its object is
						// destroyed 1.5 s after that.
						fearEffect.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.EffectShow, mTemplate.BuffTime, v, 0f, fearEffect);
						fearEffect.AddComponent<AutoDestroy>().DelayTime = mTemplate.BuffTime + 1.5f;
					}
				}
				if (v.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
				{
					                                      
					var facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(v.gameObject);
					// Only these four turret types are retargeted onto the hero; other buildings
					// are left unchanged.
					if (facility.FacilityTemplate.BuildType == EBuildingType.Autoballista
						|| facility.FacilityTemplate.BuildType == EBuildingType.Cannon
						|| facility.FacilityTemplate.BuildType == EBuildingType.MagicStand
						|| facility.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
					{
						for(int i = 0;i < v.GetComponent<AIAgent>().AttackTargets.Count;i++)
						{
							v.GetComponent<AIAgent>().AttackTargets.Remove(v.GetComponent<AIAgent>().AttackTargets[i]);
						}
						
						v.GetComponent<AIAgent>().AttackTargets.Clear();
						v.GetComponent<AIAgent>().AttackTargets.Insert(0,GetComponent<AttackTarget>());
						if ((GameApp.BattleSystem.Context.Settlement != null 
							&& facility.FacilityTemplate.BuildType == EBuildingType.SwingingMace) 
							&& GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
						{
							// SwingingMace retargeting is also recorded, outside replays only.
							GameApp.BattleSystem.Recorder.Record_RayHitChange(facility.GameObject.GetComponent<AttackTarget>(),GetComponent<AttackTarget>());
						}
						
						GameObject fearEffect = GameApp.InstantiatePrefab("Effect/Prefabs", "Fear1", false);
						fearEffect.transform.SetParent(v.transform);
						fearEffect.transform.localPosition = Vector3.zero;
						fearEffect.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.EffectShow, mTemplate.BuffTime, v, 0f, fearEffect);
						fearEffect.AddComponent<AutoDestroy>().DelayTime = mTemplate.BuffTime + 1.5f;
					}
				}
			}
		}
	} 
	#endregion
}
