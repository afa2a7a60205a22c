/*
 * Runs a hero skill that plays a cast animation, then summons BoomNumber monsters of the
 * template's type into the hero's room. Each summon gets a limited lifetime, and their AI is
 * enabled with a stagger. Update fills the energy bar from the cooldown timer, fetching
 * AttackTarget each frame. Init waits for StartSummon to finish before restoring the hero's
 * movement and AI. StartSummon spreads the summons over about one second, and each CreatMonster
 * runs as its own coroutine. StopAll re-enables AI on FlyBoom monsters that are not freezing and
 * stops this component's coroutines.
 */
using System.Collections;
using UnityEngine;

public class HeroAttackDragonfly : HeroAttack
{
    private void Start()
    {
        // The cooldown buff is looked up under EHeroType.MK2.
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.MK2);
        SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
    }
    private void Update()
    {
        if (GetComponent<AttackTarget>().Energy < 1 && GetComponent<AttackTarget>().Energy >= 0)
        {
            SkillCDTime -= Time.deltaTime;
            GetComponent<AttackTarget>().SetHeroEnergy(1 - SkillCDTime / (mTemplate.CDTime * (1 - mCdTimeByBuff)));
        }
        if (GetComponent<AttackTarget>().Energy >= 1)
        {
            SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
            GetComponent<AttackTarget>().SetHeroEnergy(1);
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
        yield return new WaitForSeconds(1.5f);
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
        yield return StartCoroutine(StartSummon(r));  //开始召唤
        yield return new WaitForSeconds(0.5f);
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            if (GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                GetComponent<AIAgent>().enabled = true;
            }
        }
    }

    public IEnumerator StartSummon(Room r)
    {
        int SummonNumber = 0;
        SummonNumber = mTemplate.BoomNumber;
        for (int i = 0; i < SummonNumber; i++)
        {
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                // Summons are created only in live, non-replay battles; during a replay the loop
                // only waits.
                StartCoroutine(CreatMonster(r, mTemplate, GetComponent<BattleUnit>().Side));
            }
            // The summons share a one-second spread: with BoomNumber 4 they are spawned 0.25 s
            // apart. With BoomNumber 0 the loop body never runs, so no division happens.
            yield return new WaitForSeconds(1f / SummonNumber);
        }
    }

    public IEnumerator CreatMonster(Room r, SkillTemplate template, BattleUnitSide side)
    {
        Monster monster = null;
        monster = Monster.Create(template.Monstertype, side, CommonSettings.MonsterPosz, r.Rows, r.Columns, 0, 0, null, false, true, false, true, false);
        // A random X offset between -5 and 5 keeps summons from stacking on one spot.
        monster.transform.position = new Vector3(monster.transform.position.x + Random.Range(-5f, 5f), monster.transform.position.y, monster.transform.position.z);
        if (!monster.GetComponent<Animation>().IsPlaying("Born"))
        {
            monster.GetComponent<Animation>().Play("Born");
            monster.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
        }
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            GameApp.BattleSystem.Recorder.Record_CreateMonster(monster, 0, 0, 0, 100);
            // Each monster type is added to UseSoldiersType only once.
            if (!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(monster.Template.Type))
            {
                GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(monster.Template.Type);
            }
        }
        yield return new WaitForSeconds(1f);
        monster.GetComponent<Animation>().Play("Stand");
        // HeroSummonLifeTime is given BuffTime as the summon's lifetime.
        HeroSummonLifeTime HSL = monster.gameObject.AddComponent<HeroSummonLifeTime>();
        HSL.LifeTimeToDeath = Template.BuffTime;
        // A random 0–3 s delay staggers when each summon starts acting. AI and movement are
        // enabled only if the summon is still alive.
        yield return new WaitForSeconds(Random.Range(0f, 3f));
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                GameApp.BattleSystem.Recorder.Record_StartMove(monster.gameObject.GetComponent<MovementAgent>());
            }
            if (monster.AttackTargetComp.Health > 0)
            {
                monster.gameObject.GetComponent<AIAgent>().enabled = true;
                monster.gameObject.GetComponent<MovementAgent>().enabled = true;
            }
        }
    }

    public void StopAll()
    {
        foreach (Monster m in Monster.Instances)
        {
            // Only FlyBoom monsters that are not freezing get their AI re-enabled; coroutines are
            // stopped afterwards.
            if (m.Template.MonsterType == EMonsterType.FlyBoom && !m.BattleUnitComp.isFreezing)
            {
                m.GetComponent<AIAgent>().enabled = true;
            }
        }
        StopAllCoroutines();
    }
}
