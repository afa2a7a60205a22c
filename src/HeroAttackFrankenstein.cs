/*
 * Runs a ground-slam skill: after the cooldown fills, CreatAttack halts the hero, plays Skill1 and
 * starts Init, which hits same-floor targets three times with camera shakes in between. Update
 * stops all coroutines once on death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAttackFrankenstein : HeroAttack
{
	private AttackTarget mAttackTarget;

	private bool DoOnce;

	private List<AttackTarget> targetList = new List<AttackTarget>();

	private void Start()
	{
		mAttackTarget = base.GetComponent<AttackTarget>();
		mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Frankenstein);
		SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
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
		// From the start of Init: shake and hit at 1.05 s, hit at 1.2 s, shake at 1.7 s, hit at
		// 2.1 s, shake at 2.3 s. Each hit looks up the room again from the hero's current
		// position.
		yield return new WaitForSeconds(1.05f);
		Shake();
		Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(base.transform.position);
		DamgeOnTarget(SelectSameFloorTargetsDamage(r));
		yield return new WaitForSeconds(0.15f);
		Room r2 = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(base.transform.position);
		DamgeOnTarget(SelectSameFloorTargetsDamage(r2));
		yield return new WaitForSeconds(0.5f);
		Shake();
		yield return new WaitForSeconds(0.4f);
		Room r3 = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(base.transform.position);
		DamgeOnTarget(SelectSameFloorTargetsDamage(r3));
		yield return new WaitForSeconds(0.2f);
		Shake();
		GetComponent<MovementAgent>().enabled = true;
		// AI comes back only while the hero is alive in a non-replay battle with a settlement.
		// Movement is re-enabled in every case.
		if (GetComponent<AttackTarget>().Health > 0f && GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			GetComponent<AIAgent>().enabled = true;
		}
	}

	private void Shake()
	{
		// XShake is added to the camera the first time, and later calls reuse that component.
		if (ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>() == null)
		{
			ShakeInfo.shakeInfo.CameraObj.AddComponent<XShake>();
		}
		XShake component = ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>();
		// Every shake uses shake level 4's length, range, frequency and damping.
		component.TimeLength = ShakeInfo.GetShakeLevelInfo(4).TimeLength;
		component.ShakeRange = ShakeInfo.GetShakeLevelInfo(4).ShakeRange;
		component.Frequency = ShakeInfo.GetShakeLevelInfo(4).Frequency;
		component.Damping = ShakeInfo.GetShakeLevelInfo(4).Damping;
	}
}
