/*
 * Runs a hero skill that plays a cast animation, then shows an effect and sets isLostTarget for
 * the buff duration. Update fills the energy bar from the remaining cooldown and resets the timer
 * once energy reaches 1. CreatAttack waits 0.1 s before YieldCreatAttack freezes the hero and
 * starts Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAttackBanshee : HeroAttack
{
    private AttackTarget mAttackTarget;

    private void Start()
    {
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Banshee);
        SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
    }

    private void Update()
    {
        // Energy equals 1 minus remaining cooldown over full cooldown. A negative Energy pauses
        // the timer.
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
        yield return new WaitForSeconds(1.1f);
        ShowEffect();
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            if (GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                GetComponent<AIAgent>().enabled = true;
            }
        }
        // isLostTarget stays true for BuffTime seconds, and the effect is hidden when it turns
        // false.
        GetComponent<BattleUnit>().isLostTarget = true;
        yield return new WaitForSeconds(mTemplate.BuffTime);
        GetComponent<BattleUnit>().isLostTarget = false;
        HideEffect();
    }
}
