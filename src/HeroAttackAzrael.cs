/*
 * Runs a hero skill that, after a cast animation, repeatedly damages every target within 16 units
 * of the hero for the buff duration. A scaled effect object is attached to the hero at the same
 * time. Init sets StartDamage, DamageLifeTime and DamageInterval. Update then counts both timers
 * down and starts a ContinueDamage burst each time the interval runs out. Both Init's final wait
 * and Update's countdown end the damage. Death stops all coroutines and destroys the effect once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAttackAzrael : HeroAttack
{
    private AttackTarget mAttackTarget;
    private bool DoOnce = false;
    private GameObject mEffectObj;
    public bool StartDamage;
    public float DamageLifeTime;
    public float DamageInterval;
    private float TempIntervalTime;

    private void Start()
    {
        StartDamage = false;
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Azrael);
        SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
    }

    private void Update()
    {
        // Energy is elapsed cooldown over full cooldown. For example, a 10 s buffed cooldown with
        // 4 s left gives 0.6.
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
        // StopAllCoroutines also ends any running Init and ContinueDamage, so isLostTarget is
        // cleared and the effect destroyed here, because Init's cleanup will not run.
        if (GetComponent<AttackTarget>().Health <= 0 && !DoOnce)
        {
            GetComponent<AIAgent>().enabled = false;
            StopAllCoroutines();
            StartDamage = false;
            GetComponent<BattleUnit>().isLostTarget = false;
            if (mEffectObj != null)
            {
                Destroy(mEffectObj);
            }
            DoOnce = true;
        }

        // TempIntervalTime starts at 0, so the first burst fires on the first frame after
        // StartDamage is set; later bursts fire every DamageInterval seconds. Bursts can overlap,
        // because each one is a separate coroutine.
        if (StartDamage)
        {
            DamageLifeTime -= Time.deltaTime;
            TempIntervalTime -= Time.deltaTime;
            if (DamageLifeTime < 0)
            {
                StartDamage = false;
                DamageLifeTime = 0f;
            }
            if (TempIntervalTime < 0)
            {
                StartCoroutine(ContinueDamage());
                TempIntervalTime = DamageInterval;
            }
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

    public IEnumerator ContinueDamage()
    {
        List<AttackTarget> tempList = SelectRoundTargets(gameObject.transform.position,16f);
        if (tempList.Count > 0)
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                Damage tempDamage = new Damage();
                if (tempList[i].battleUnit.Type == BattleUnitType.Monster)
                {
                    tempDamage.PhysicalDamage = Template.MonsterDamage;
                }
                else
                {
                    tempDamage.PhysicalDamage = Template.BuildingDamage;
                }
                tempDamage.DeathAnim = "Death1";

                // Hits are spaced out across the list. Three or more targets share a 0.5 s spread:
                // 5 targets are hit 0.1 s apart and 10 targets 0.05 s apart. One or two targets
                // are hit 0.1 s apart. The list is taken once when the burst starts.
                if (tempList.Count >= 3)
                {
                    yield return new WaitForSeconds(0.5f / tempList.Count);
                }
                else
                {
                    yield return new WaitForSeconds(0.1f);
                }
                tempList[i].CastDamage(tempDamage, false, false);
            }
        }
    }

    public IEnumerator Init()
    {
        yield return new WaitForSeconds(1f);
        StartDamage = true;
        EffectToBig();
        DamageLifeTime = Template.BuffTime;
        DamageInterval = 1;
        yield return new WaitForSeconds(1.1f);
        GetComponent<BattleUnit>().isLostTarget = true;
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            if (GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                GetComponent<AIAgent>().enabled = true;
            }
        }
        yield return new WaitForSeconds(DamageLifeTime);
        StartDamage = false;
        GetComponent<BattleUnit>().isLostTarget = false;
        EffectToSmall();
    }

    public void EffectToBig()
    {
        mEffectObj = GameApp.InstantiatePrefab("Effect/Prefabs/AzraelSkillfx4");
        mEffectObj.transform.parent = transform;
        mEffectObj.transform.localPosition = Vector3.zero;
        // The effect starts at 0.01 scale and grows 1000-fold to 10 over 0.2 s.
        mEffectObj.transform.localScale = Vector3.one * 0.01f;
        TweenScale.Begin(mEffectObj, 0.2f, new Vector3(10f, 10f, 10f));
    }

    public void EffectToSmall()
    {
        TweenScale a = TweenScale.Begin(mEffectObj, 0.2f, new Vector3(0.01f, 0.01f, 0.01f));
        // The effect is destroyed only after the shrink tween finishes.
        a.onFinished.Add(new EventDelegate(ToHide));
    }

    public void ToHide()
    {
        Destroy(mEffectObj);
    }
}
