/*
 * Runs a hero skill that plays a cast animation and then cuts incoming damage for units near the
 * spot where it was cast. Update turns the skill cooldown into the hero's energy bar. While
 * StartProtect is set, Update calls Protecting every frame; Protecting applies reduction to
 * targets within 15 units of PosX in the stored room and removes it from all others. CreatAttack
 * starts YieldCreatAttack, which freezes the hero and starts Init; Init opens the protection
 * window and later closes it. ClearAllProtectState resets DamageExtra to 1 on every monster and
 * building, both when the window ends and when the hero dies.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HeroAttackAlien : HeroAttack
{
    private bool StartProtect;
    private AttackTarget mAttackTarget;
    private bool DoOnce;
    private float PosX;
    private Room room;

    private void Start()
    {
        StartProtect = false;
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Alien);
        SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
    }

    private void Update()  
    {
        if (StartProtect)
        {
            Protecting();
        }
        // Energy is the fraction of the cooldown that has elapsed. For example, with CDTime 20 and
        // mCdTimeByBuff 0.25 the full cooldown is 15 s, so 6 s after a reset SkillCDTime is 9 and
        // energy is 1 - 9/15 = 0.4. A negative Energy stops the timer.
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
        // StopAllCoroutines can cut Init off before its cleanup runs, so protection is cleared
        // here instead; DoOnce makes this block run once.
        if (GetComponent<AttackTarget>().Health <= 0 && !DoOnce)
        {
            GetComponent<AIAgent>().enabled = false;
            ClearAllProtectState();
            StartProtect = false;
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
        // ClampForever holds the last frame of Skill1 until another animation is played.
        GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
        StartCoroutine(Init());
    }

    public IEnumerator Init()
    {
        yield return new WaitForSeconds(2.2f);
        GetComponent<MovementAgent>().enabled = true;
        // Protection and AI only resume outside replays, so Protecting never runs during a replay.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            if (GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                StartProtect = true;
                GetComponent<AIAgent>().enabled = true;
            }
        }
        // The room and X position are captured once at cast time, so the protected zone stays
        // where the hero cast it even if the hero moves. They are set before the next yield, so
        // Protecting never reads them unset.
        room = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
        PosX = transform.position.x;
        GameObject obj = GameApp.InstantiatePrefab("Effect/Prefabs/AlienSkillfx3");
        obj.transform.position = new Vector3(room.Position.x, room.Position.y + 8f, -350f);
        AutoDestroy ad = obj.AddComponent<AutoDestroy>();
        // The effect object outlives the buff by 3 s, which leaves its particles time to fade.
        ad.DelayTime = Template.BuffTime + 3f;
        yield return new WaitForSeconds(Template.BuffTime);
        // A start size of 0 makes newly emitted particles invisible while already emitted ones
        // play out.
        obj.transform.Find("Bubble").gameObject.GetComponent<ParticleSystem>().startSize = 0;
        obj.transform.Find("Fog").gameObject.GetComponent<ParticleSystem>().startSize = 0;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            StartProtect = false;
            ClearAllProtectState();
        }
    }

    public void ClearAllProtectState()
    {
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            Monster monster = Monster.Instances[i];
            monster.GetComponent<BattleUnit>().DamageExtra = 1f;
        }
        for (int i = 0; i < GameApp.GameWorld.CurrentTown.Buildings.Count; i++)
        {
            Building bd = GameApp.GameWorld.CurrentTown.Buildings[i];
            bd.GameObject.GetComponent<BattleUnit>().DamageExtra = 1f;
        }
    }

    public void Protecting()
    {
        ReduceDamageTargets(SelectProtectRangeTargets(15f, PosX, room));
        UnReduceDamageTargets(SelectUnProtectRangeTargets(15f, PosX, room));
    }
}
