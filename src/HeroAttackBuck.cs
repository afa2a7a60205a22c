/*
 * Runs a hero skill that plays a cast animation, then applies AoeTreatment to each living target
 * on the same floor as the hero. Update fills the energy bar from the cooldown timer and handles
 * death once through DoOnce. CreatAttack waits 0.1 s, YieldCreatAttack freezes the hero, and Init
 * applies the effect and restores movement and AI.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HeroAttackBuck : HeroAttack
{
    private AttackTarget mAttackTarget;
    private bool DoOnce;


    private void Start()
    {
        DoOnce = false;
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Buck);
        SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
    }
    private void Update()
    {
        if (mAttackTarget.Energy < 1 && mAttackTarget.Energy >= 0)
        {
            SkillCDTime -= Time.deltaTime;
            mAttackTarget.SetHeroEnergy(1 - SkillCDTime / (mTemplate.CDTime * (1 - mCdTimeByBuff)));
        }
        if (GetComponent<AttackTarget>().Energy >= 1)
        {
            SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
            mAttackTarget.SetHeroEnergy(1);
        }
        // Stopping all coroutines here means a pending Init never applies treatment once the hero
        // is dead.
        if (GetComponent<AttackTarget>().Health <= 0 && !DoOnce)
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
        GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
        StartCoroutine(Init());
    }

    public IEnumerator Init()
    {
        yield return new WaitForSeconds(2f);
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
        List<AttackTarget> targetList = SelectSameFloorTargets(r);
        // Targets with Health at or below zero are skipped. Each target passed to TreatMentTarget
        // is taken from a fresh SelectSameFloorTargets(r) call at the same index.
        for (int i = 0; i < targetList.Count; i++)
        {
            if (targetList[i].Health > 0)
            {
                TreatMentTarget(SelectSameFloorTargets(r)[i], mTemplate.AoeTreatment);
            }
        }
        // Movement always resumes; AI resumes only in a live, non-replay battle while the hero
        // lives and the enemy palace stands.
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            if (GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                GetComponent<AIAgent>().enabled = true;
            }
        }
    }
}
