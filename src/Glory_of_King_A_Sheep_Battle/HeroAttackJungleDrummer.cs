/*
 * Runs the jungle drummer hero's skill, a damage-changing aura tied to the room where the cast
 * starts. Init stores that room and sets StartProtect. While the flag is set, Update calls
 * Protecting every frame, which sends same-floor targets to ReduceDamageTargets and other-floor
 * targets to UnReduceDamageTargets. ClearAllProtectState resets DamageExtra to 1 on every monster
 * and building, either after BuffTime or at once when the hero dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Glory_of_King_A_Sheep_Battle
{
	/// <summary>
	/// 击鼓干将
	/// </summary>
public class HeroAttackJungleDrummer:HeroAttack
{
	public bool StartProtect;

	private AttackTarget mAttackTarget;
	private Room EffectRoom;
	
	private void Start(){
		mAttackTarget=GetComponent<AttackTarget>();
		mCdTimeByBuff=BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(),EHeroType.JungleDrummer);
		SkillCDTime=mTemplate.CDTime*(1-mCdTimeByBuff);
	}
	bool DoOnce=false;
	private void Update(){
		if (StartProtect)
			Protecting ();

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

		// On death the aura is switched off and reset at once, because StopAllCoroutines keeps
		// Init from reaching its own cleanup.
		if(GetComponent<AttackTarget>().Health <= 0&&!DoOnce)
		{
			GetComponent<AIAgent>().enabled=false;
			StopAllCoroutines();
			StartProtect = false;
			ClearAllProtectState ();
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
		// The skill animation loops for the whole buff, and Init stops it when BuffTime ends.
		GetComponent<Animation>().wrapMode = WrapMode.Loop;
		StartCoroutine(Init());
	}
	
	public IEnumerator Init()
	{
		EffectRoom=GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
		StartProtect = true;
		yield return new WaitForSeconds(Template.BuffTime);

		if (GetComponent<Animation> ().isPlaying)
			GetComponent<Animation> ().Stop ();
		
		StartProtect = false;
		ClearAllProtectState ();
		GetComponent<MovementAgent>().enabled=true;
		
		if(GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && GetComponent<AttackTarget>().Health>0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
			GetComponent<AIAgent>().enabled=true;
	}

	public void Protecting()
	{
		ReduceDamageTargets (SelectSameFloorTargets (EffectRoom));
		// Both sets are rebuilt from EffectRoom every frame, so the way a unit is treated follows
		// the floor it is on now.
		UnReduceDamageTargets (SelectOtherFloorTargets (EffectRoom));
	}

	public void ClearAllProtectState()
	{
		for (int i = 0; i < Monster.Instances.Count; i++) 
		{
			Monster enemyTroop=Monster.Instances[i];
			// 1 is the neutral value here, and every unit is reset, not only those that were in
			// range.
			enemyTroop.GetComponent<BattleUnit>().DamageExtra=1;
		}

		for (int i = 0; i < GameApp.GameWorld.CurrentTown.Buildings.Count; i++)
		{
			Building building = GameApp.GameWorld.CurrentTown.Buildings [i];
			building.GameObject.GetComponent<BattleUnit>().DamageExtra=1;
		}
	}
}
}
