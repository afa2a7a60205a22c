/*
 * Runs a hero skill that plays a cast animation, then raises the hero's physical damage by
 * DamageUp for the buff duration before restoring it. Update fills the energy bar from the
 * cooldown timer. CreatAttack leads through YieldCreatAttack into Init, which applies and reverts
 * the buff.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HeroAttackBoar : HeroAttack
{
    private AttackTarget mAttackTarget;
    private float RecordDamgage;
    private float TimeofAttack;

    private void Start()
    {
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Boar);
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
        // The base damage is recorded before the wait, and the hero's damage is set back to this
        // recorded value when the buff ends.
        RecordDamgage = GetComponent<AttackCaster>().PhysicalDamage;
        yield return new WaitForSeconds(1.2f);
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            if (GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                GetComponent<AIAgent>().enabled = true;
            }
        }
        // For example, a PhysicalDamage of 100 with DamageUp 0.5 becomes 150 for BuffTime seconds.
        GetComponent<AttackCaster>().PhysicalDamage = GetComponent<AttackCaster>().PhysicalDamage * (1 + mTemplate.DamageUp);
        ShowEffect();
        TimeofAttack = GetComponent<AIAgent>().ActionTimeofAttack;
        yield return new WaitForSeconds(mTemplate.BuffTime);
        // The attack timing saved before the wait is written back, so any change made to it during
        // the buff is undone.
        GetComponent<AIAgent>().ActionTimeofAttack = TimeofAttack;
        HideEffect();
        GetComponent<AttackCaster>().PhysicalDamage = RecordDamgage;
    }
}
