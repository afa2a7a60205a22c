/*
 * Runs Medusa's hero skill. A cooldown timer fills the unit's energy bar. CreatAttack waits 0.1 s,
 * freezes movement and AI, loops the "Skill1" animation and starts Init. One second later Init
 * damages, grays and stones every unit within 25 units, and after another 2.2 s it hands control
 * back to movement and, outside replays, to the AI. Update also watches health; the first time
 * health reaches zero it disables the AI and stops all coroutines, which cancels any skill still
 * in progress.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class HeroAttackMedusa : HeroAttack
{
    private AttackTarget mAttackTarget;
    /// <summary>
    /// Makes the death handling in Update run on one frame only.
    /// </summary>
    private bool DoOnce = false;

    public List<AttackTarget> BoomTargets;
    public List<BattleUnit> BoomUnits;

    private void Start()
    {
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Medusa);
        SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
    }

    private void Update()
    {
        // Energy is the used fraction of the buffed cooldown. With CDTime 10 and a 0.2 reduction
        // the full time is 8 s; after 2 s, 6 s remain, giving 1 - 6/8 = 0.25. Negative energy is
        // left untouched.
        if (mAttackTarget.Energy < 1f && mAttackTarget.Energy >= 0f)
        {
            SkillCDTime -= Time.deltaTime;
            mAttackTarget.SetHeroEnergy(1 - (SkillCDTime / (mTemplate.CDTime * (1 - mCdTimeByBuff))));
        }

        // Once the bar is full, the timer is rewound so the next cast starts a fresh cooldown, and
        // energy is pinned at 1.
        if (GetComponent<AttackTarget>().Energy >= 1f)
        {
            SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
            mAttackTarget.SetHeroEnergy(1);
        }

        if (GetComponent<AttackTarget>().Health <= 0 && DoOnce == false)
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
        GetComponent<Animation>().wrapMode = WrapMode.Loop;

        StartCoroutine(Init());
    }

    public IEnumerator Init()
    {
        yield return new WaitForSeconds(1f);
        // Units are picked around the local position with radius 25. Monsters are hit only while
        // alive. Other units are grayed and stoned even when they have no host target or that
        // target is dead.
        BoomUnits = SelectRangeUnits(gameObject.transform.localPosition, 25);

        for (int i = 0; i < BoomUnits.Count; i++)
        {
            if (BoomUnits[i].Type == BattleUnitType.Monster)
            {
                if (BoomUnits[i].HostAttackTarget.Health > 0f)
                {
                    CastDamage(BoomUnits[i].HostAttackTarget, mTemplate.MonsterDamage, 0);
                    MonsterColorChangeBuff colorBuff = BoomUnits[i].gameObject.AddComponent<MonsterColorChangeBuff>();
                    colorBuff.Color = EColorType.gray;
                    colorBuff.TimeStay = Template.BuffTime;
                    colorBuff.Init();
                    colorBuff.StartCountDown = true;
                    StoneTarget(BoomUnits[i], Template.BuffTime);
                }
            }
            else
            {
                MonsterColorChangeBuff colorBuff = BoomUnits[i].gameObject.AddComponent<MonsterColorChangeBuff>();
                colorBuff.Color = EColorType.gray;
                colorBuff.TimeStay = Template.BuffTime;
                colorBuff.Init();
                colorBuff.StartCountDown = true;

                if (BoomUnits[i].HostAttackTarget != null && BoomUnits[i].HostAttackTarget.Health > 0f)
                {
                    CastDamage(BoomUnits[i].HostAttackTarget, mTemplate.BuildingDamage, 0);
                }
                StoneTarget(BoomUnits[i], Template.BuffTime);
            }
        }

        // Movement comes back unconditionally. The AI comes back only in a non-replay battle with
        // a settlement, while this hero lives and the enemy palace stands.
        yield return new WaitForSeconds(2.2f);
        GetComponent<MovementAgent>().enabled = true;

        if (GameApp.BattleSystem.Context.Settlement != null
            && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay
            && GetComponent<AttackTarget>().Health > 0
            && GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed == false)
        {
            GetComponent<AIAgent>().enabled = true;
        }
    }
}
