/*
 * Runs a damage-reduction hero skill: energy fills over a buff-shortened cooldown. A cast pauses
 * the hero for its animation, then for BuffTime seconds shows an effect and holds the template's
 * ReduceDamage in ReduceDamgage, resetting it to 1 afterwards.
 */
using System.Collections;
using UnityEngine;

public class HeroAttackStone : HeroAttack
{
	/// <summary>
	/// Cached once in Start and used by Update to read and set energy.
	/// </summary>
	private AttackTarget mAttackTarget;
	/// <summary>
	/// Holds the template's ReduceDamage while the buff lasts and 1f after it ends.
	/// </summary>
	public float ReduceDamgage;

	void Start () 
	{
		mAttackTarget = GetComponent<AttackTarget>();
		mCdTimeByBuff=BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(),EHeroType.Stone);
		SkillCDTime = mTemplate.CDTime*(1 - mCdTimeByBuff);
	}

	void Update () 
	{
		if(mAttackTarget.Energy<1 && mAttackTarget.Energy>=0)
		{
			SkillCDTime -= Time.deltaTime;
			mAttackTarget.SetHeroEnergy(1 -  SkillCDTime / (mTemplate.CDTime*(1 - mCdTimeByBuff)));
		}
		if(GetComponent<AttackTarget>().Energy >= 1)
		{
			SkillCDTime = mTemplate.CDTime*(1 - mCdTimeByBuff);
			mAttackTarget.SetHeroEnergy (1);
		}
	}
	
	public override void CreatAttack ()
	{
		StartCoroutine (YieldCreatAttack (0.1f));
	}
	
	public IEnumerator YieldCreatAttack (float time)
	{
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
		yield return new WaitForSeconds(1.1f);
		// Control returns after 1.1 s, before the buff starts, so the hero moves and fights during
		// the buff window.
		GetComponent<MovementAgent>().enabled = true;
		if (GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && GetComponent<AttackTarget>().Health>0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
		{
			GetComponent<AIAgent>().enabled= true;
		}
		ShowEffect();
		ReduceDamgage = mTemplate.ReduceDamage;
		// The effect and the reduced value last exactly BuffTime seconds before HideEffect and the
		// reset.
		yield return new WaitForSeconds(mTemplate.BuffTime);
		HideEffect();
		ReduceDamgage = 1f;
	}
}
