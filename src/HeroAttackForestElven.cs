/*
 * Runs a healer skill: the cooldown fills energy in Update, and CreatAttack, after 0.1 s, halts
 * the hero and starts Init, which heals same-floor targets in repeated pulses. If the hero dies,
 * Update stops all coroutines once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAttackForestElven : HeroAttack
{
	private AttackTarget mAttackTarget;

	private bool DoOnce;

	private void Start()
	{
		DoOnce = false;
		mAttackTarget = base.GetComponent<AttackTarget>();
		mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.ForestElven);
		SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
		Debug.Log("SkillCDTime:" + SkillCDTime);
	}

	private void Update()
	{
		if (mAttackTarget.Energy < 1f && mAttackTarget.Energy >= 0f)
		{
			SkillCDTime -= Time.deltaTime;
			mAttackTarget.SetHeroEnergy(1f - SkillCDTime / (mTemplate.CDTime * (1f - mCdTimeByBuff)));
		}
		if (base.GetComponent<AttackTarget>().Energy >= 1f)
		{
			SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
			mAttackTarget.SetHeroEnergy(1f);
		}
		if (base.GetComponent<AttackTarget>().Health <= 0f && !DoOnce)
		{
			GetComponent<AIAgent>().enabled = false;
			StopAllCoroutines();
			DoOnce = true;
		}
	}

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
		StartCoroutine(Init());
	}

	public IEnumerator Init()
	{
		int j = 0;
		// Each pulse takes 2 s (1.2 s wind-up, 0.8 s pause), so an AoeTreatmentNu of 3 lasts 6 s.
		// A value of 0 goes straight to re-enabling movement.
		while (j < mTemplate.AoeTreatmentNu)
		{
			if (GetComponent<Animation>().isPlaying)
			{
				GetComponent<Animation>().Stop();
			}
			GetComponent<Animation>().Play("Skill1");
			GetComponent<Animation>().wrapMode = WrapMode.Once;
			yield return new WaitForSeconds(1.2f);
			// The room is looked up again each pulse, from where the hero stands at that moment.
			Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(base.transform.position);
			List<AttackTarget> targetList = SelectSameFloorTargets(r);
			for (int index = 0; index < targetList.Count; index++)
			{
				// Only living targets are healed, each by AoeTreatment.
				if (targetList[index].Health > 0f)
				{
					TreatMentTarget(SelectSameFloorTargets(r)[index], mTemplate.AoeTreatment);
				}
			}
			yield return new WaitForSeconds(0.8f);
			j++;
		}
		GetComponent<MovementAgent>().enabled = true;
		if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && GetComponent<AttackTarget>().Health > 0f && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
		{
			GetComponent<AIAgent>().enabled = true;
		}
	}
}
