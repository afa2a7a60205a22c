/*
 * Runs a hero's power-up skill. CreatAttack plays the cast animation with movement and AI halted.
 * Init, 1.7 s later, gives control back, sets ChangeBullet, shows the effect and raises
 * PhysicalDamage on the AttackCaster for BuffTime before restoring it. Update fills the energy bar
 * from the cooldown countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroAttackWolfknight : HeroAttack
{
	private AttackTarget mAttackTarget;
	private AttackCaster mAttackCaster;
	/// <summary>
	/// True while the power-up is active, from the boost until BuffTime ends.
	/// </summary>
	public bool ChangeBullet;
	
	#region Test
	
	private void Start()
	{
		ChangeBullet = false;
		mAttackTarget = GetComponent<AttackTarget>();
		mAttackCaster = GetComponent<AttackCaster>();	
		mCdTimeByBuff = BufferManager.GetInstance()
							.GetHeroCdTime(GetComponent<Monster>(), EHeroType.Wolfknight);	//CDTime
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
		if (GetComponent<AttackTarget>().Health <= 0)
		{
			// Called every frame while dead. If the hero dies during the buff, the restore at the
			// end of Init never runs.
			StopAllCoroutines();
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
		yield return new WaitForSeconds(1.7f);	

		GetComponent<MovementAgent>().enabled = true;
		if (GameApp.BattleSystem.Context.Settlement != null 
			&& GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay
			&& GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
		{
			GetComponent<AIAgent>().enabled = true;
		}
		ChangeBullet = true;
		
		ShowEffect();
		//power up
		if (GetComponent<Monster>().mIsHaveSprite)
		{
			// Damage 100 becomes 200, or 300 if f_ActiveSkill is 1.5.
			mAttackCaster.PhysicalDamage *= 2f * CommonSettings.SpiritEffects.f_ActiveSkill;
		}
		else
		{
			mAttackCaster.PhysicalDamage *= 2f;
		}
		yield return new WaitForSeconds(mTemplate.BuffTime);
		HideEffect();
		ChangeBullet = false;
		// Resets to the template Damage, not to the value PhysicalDamage held before the boost.
		mAttackCaster.PhysicalDamage = GetComponent<Monster>().Template.Damage;
	}
	#endregion
}
