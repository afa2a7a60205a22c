/*
 * Runs a self-buff hero skill: energy fills over a buff-shortened cooldown, and each cast heals
 * the hero, raises its physical damage and shows a swirl effect. EffectNum counts casts and picks
 * which Swirl child object is active. YieldCreatAttack increments it before Init runs, so the
 * first cast shows Swirl2.
 */
using System.Collections;
using UnityEngine;

public class HeroAttackShark : HeroAttack
{
	public int EffectNum;

	void Start () 
	{
		// Starts at 1 and is capped at 7 in YieldCreatAttack, matching the Swirl1 to Swirl7 child
		// names that Init searches.
		EffectNum = 1;
		mCdTimeByBuff=BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(),EHeroType.Shark);
		SkillCDTime = mTemplate.CDTime*(1 - mCdTimeByBuff);
	}

	void Update () 
	{
		if(GetComponent<AttackTarget>().Energy<1 && GetComponent<AttackTarget>().Energy>=0)
		{
			SkillCDTime -= Time.deltaTime;
			GetComponent<AttackTarget>().SetHeroEnergy(1 -  SkillCDTime / (mTemplate.CDTime*(1 - mCdTimeByBuff)));
		}
		if(GetComponent<AttackTarget>().Energy >= 1)
		{
			SkillCDTime = mTemplate.CDTime*(1 - mCdTimeByBuff);
			GetComponent<AttackTarget>().SetHeroEnergy (1);
		}
	}
	
	public override void CreatAttack ()
	{
		StartCoroutine (YieldCreatAttack (0.1f));
	}
	
	public IEnumerator YieldCreatAttack (float time)
	{
		EffectNum++;
		if (EffectNum > 7)
		{
			EffectNum = 7;
		}
		yield return new WaitForSeconds (time);
		if (GetComponent<MovementAgent>().IsMoving)
		{
			GetComponent<MovementAgent>().enabled= false;
		}
		GetComponent<AIAgent>().enabled= false;
		if(GetComponent<Animation>().isPlaying)
		{
			GetComponent<Animation>().Stop();
		}
		GetComponent<Animation>().Play("Skill1");
		GetComponent<Animation>().wrapMode=WrapMode.Once;
		StartCoroutine(Init());
	}

	public IEnumerator Init()
	{
		yield return new WaitForSeconds(0.2f);
		// Heals a PercentA share of missing health; with PercentA 0.3, HealthMax 1000 and Health
		// 400, it heals 180.
		float treatMentNum = Template.PercentA * (GetComponent<AttackTarget>().HealthMax - GetComponent<AttackTarget>().Health);
		TreatMentTarget(GetComponent<AttackTarget>(), (int)treatMentNum);
		yield return new WaitForSeconds(0.65f);
		// All seven swirls are hidden first, so only the one for EffectNum stays visible.
		for (int index = 1; index < 8; index++)
		{
			if (XUtility.FindGameObjectInChildrenRecursively(gameObject, "Swirl" + index) != null)
			{
				XUtility.FindGameObjectInChildrenRecursively(gameObject, "Swirl" + index).gameObject.SetActive(false);
			}
		}
		if (XUtility.FindGameObjectInChildrenRecursively(gameObject, "Swirl" + EffectNum) != null)
		{
			XUtility.FindGameObjectInChildrenRecursively(gameObject, "Swirl" + EffectNum).gameObject.SetActive(true);
		}
		// DamageUp is added on every cast and is not removed in this component, so the bonus
		// stacks with each use.
		GetComponent<AttackCaster>().PhysicalDamage += Template.DamageUp;
		yield return new WaitForSeconds(1.2f);
		GetComponent<MovementAgent>().enabled = true;
		if (GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && GetComponent<AttackTarget>().Health>0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
		{
			GetComponent<AIAgent>().enabled= true;
		}
	}
}
