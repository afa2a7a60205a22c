/*
 * Runs the lava hero's skill: it taunts nearby enemies, hardens the hero for a while, then
 * explodes. CreatAttack halts the hero and plays Skill1. Init waits 1.1 seconds and lets the hero
 * move again; outside replays it gathers targets within 20 units and hands them to StartEffect,
 * which points monsters and certain defensive buildings at this hero. The hero's physical defense
 * is raised by DefenceValue for BuffTime, then restored just before BoomDamage is dealt to every
 * living unit within BuffRange. Update refills energy over the cooldown and, once on death,
 * disables AI and stops all coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Glory_of_King_A_Sheep_Battle
{
	/// <summary>
	/// 火山挺进
	/// </summary>
public class HeroAttackLava:HeroAttack
{
	private AttackTarget mAttackTarget;
	/// <summary>
	/// Targets holds the units gathered at cast time for the taunt; BoomTargets holds the units
	/// caught in the explosion.
	/// </summary>
	public List<AttackTarget>Targets;
	public List<AttackTarget>BoomTargets;
	private GameObject BoomEffect;
	
	private void Start(){
		DoOnce=false;
		mAttackTarget=GetComponent<AttackTarget>();
		mCdTimeByBuff=BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(),EHeroType.Lava);
		SkillCDTime=mTemplate.CDTime*(1-mCdTimeByBuff);
	}
	bool DoOnce=false;
	private void Update(){
		if(mAttackTarget.Energy<1 && mAttackTarget.Energy>=0)
		{
			SkillCDTime-=Time.deltaTime;
			mAttackTarget.SetHeroEnergy(1-(SkillCDTime/(mTemplate.CDTime*(1-mCdTimeByBuff))));
		}
		if(GetComponent<AttackTarget>().Energy>=1)
		{
			SkillCDTime=mTemplate.CDTime*(1-mCdTimeByBuff);
			mAttackTarget.SetHeroEnergy(1);
		}
		
		if(GetComponent<AttackTarget>().Health <= 0&&!DoOnce)
		{
			GetComponent<AIAgent>().enabled=false;
			StopAllCoroutines ();
			DoOnce=true;
		}
	}
	
	public override void CreatAttack()
	{
		StartCoroutine(YieldCreatAttack(0.1f));
	}
	public IEnumerator YieldCreatAttack(float time)
	{
		yield return new WaitForSeconds(time);
		if(GetComponent<MovementAgent>().IsMoving)
			GetComponent<MovementAgent>().enabled=false;
		GetComponent<AIAgent>().enabled=false;
		if(GetComponent<Animation>().isPlaying)
			GetComponent<Animation>().Stop();
		
		GetComponent<Animation>().Play("Skill1");
		GetComponent<Animation>().wrapMode = WrapMode.Once;
		StartCoroutine(Init());
	}
	
	public IEnumerator Init()
	{
		yield return new WaitForSeconds(1.1f);

		GetComponent<MovementAgent>().enabled=true;
		
		if(GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && GetComponent<AttackTarget>().Health>0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
			GetComponent<AIAgent>().enabled=true;

		ShowEffect ();
		if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			// Taunt targets are picked and redirected only outside replays.
			Targets = SelectRangeTargets (gameObject.transform.position, 20);
			StartEffect (Targets);
		}

		// Defense becomes the template base plus the skill bonus, and is set back to the base
		// value after BuffTime.
		mAttackTarget.PhysicalDefense=GetComponent<Monster>().Template.PhysicalDefense+Template.DefenceValue;
		yield return new WaitForSeconds(mTemplate.BuffTime);

		BoomEffect = EffectControl.Instance.CreatNormalEffect ("Lawafx3", false);
		// The explosion effect is placed at the hero's x and y, with z fixed at -350.
		BoomEffect.transform.position = new Vector3 (transform.position.x, transform.position.y, -350);
		
		BoomTargets = SelectBoomRangeTargets (gameObject.transform.localPosition, mTemplate.BuffRange);

		mAttackTarget.PhysicalDefense=GetComponent<Monster>().Template.PhysicalDefense;
		for (int i = 0; i < BoomTargets.Count; i++) 
		{
			// Units already at zero health are skipped, so the blast does not hit them again.
			if(BoomTargets[i].Health > 0)
			CastDamage (BoomTargets[i],mTemplate.BoomDamage,0);
		}
		
		HideEffect ();
	}


	public void StartEffect(List<AttackTarget> templist)
	{
		foreach (AttackTarget item in templist) 
		{
			if (item.GetComponent<BattleUnit>().Type == BattleUnitType.Monster) 
			{
				// Non-hero monsters other than Shaman, and heroes other than the jungle drummer,
				// are ordered to walk to this hero's row and column.
				if (
					((item.GetComponent<Monster> ().Template.MonsterType != EMonsterType.Shaman) && !item.GetComponent<Monster> ().Template.IsItHero) ||
				    (item.GetComponent<Monster> ().Template.IsItHero && item.GetComponent<Monster> ().Template.HeroType != EHeroType.JungleDrummer)) 
				{
					MovementAgent movea = item.GetComponent<MovementAgent> ();
					movea.StopMove ();
					movea.StartMove (GetComponent<BattleUnit>().PosR, GetComponent<BattleUnit>().PosC, int.MaxValue);
					
					// Ghost, Pumpkin and Goblin units also drop their favoured and door targets
					// and get a target list holding only this hero. Other monsters just lose their
					// current approaching and attack targets.
					if (item.GetComponent<Monster> ().Template.MonsterType == EMonsterType.Ghost ||
					    item.GetComponent<Monster> ().Template.MonsterType == EMonsterType.Pumpkin ||
					    item.GetComponent<Monster> ().Template.MonsterType == EMonsterType.Goblin
					) {
						item.GetComponent<MovableAttackerAI> ().AttackFavor = null;
						item.GetComponent<MovableAttackerAI> ().mDoorTarget = null;
						for (int i = 0; i < item.GetComponent<AIAgent> ().AttackTargets.Count; i++) {
							item.GetComponent<AIAgent> ().AttackTargets.Remove (item.GetComponent<AIAgent> ().AttackTargets [i]);
						}
						item.GetComponent<AIAgent> ().AttackTargets.Clear ();
						item.GetComponent<AIAgent> ().AttackTargets.Insert (0, GetComponent<AttackTarget> ());
						item.GetComponent<MovableAttackerAI> ().mAttackTarget = GetComponent<AttackTarget>();
					} else {
						// The component may be absent, so it is checked before use.
						if (item.GetComponent<MovableAttackerAI> () != null) {
							item.GetComponent<MovableAttackerAI> ().mApproachingTarget = null;
							item.GetComponent<MovableAttackerAI> ().mAttackTarget = null;
						}
					}
				}
			}
			if (item.GetComponent<BattleUnit>().Type == BattleUnitType.Building) 
			{
				Facility target = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject (item.gameObject);
				// Only these four building types are retargeted: their attack list is cleared and
				// this hero is put first.
				if (
					target.FacilityTemplate.BuildType == EBuildingType.Cannon ||
				    target.FacilityTemplate.BuildType == EBuildingType.MagicStand ||
				    target.FacilityTemplate.BuildType == EBuildingType.SwingingMace ||
				    target.FacilityTemplate.BuildType == EBuildingType.Autoballista
				) {
					for (int i = 0; i < item.GetComponent<AIAgent> ().AttackTargets.Count; i++) {
						item.GetComponent<AIAgent> ().AttackTargets.Remove (item.GetComponent<AIAgent> ().AttackTargets [i]);
					}
					item.GetComponent<AIAgent> ().AttackTargets.Clear ();
					item.GetComponent<AIAgent> ().AttackTargets.Insert (0,GetComponent<AttackTarget> ());
					// Outside replays, a SwingingMace's new target is also recorded.
					if(GameApp.BattleSystem.Context.Settlement!=null 
					   && target.FacilityTemplate.BuildType == EBuildingType.SwingingMace
					   && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
						GameApp.BattleSystem.Recorder.Record_RayHitChange(target.GameObject.GetComponent<AttackTarget>(),GetComponent<AttackTarget>());
				}
			}
		}
	}
}
}
