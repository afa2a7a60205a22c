/*
 * Runs a hero skill that plays a cast animation, then damages targets in the room next to the hero
 * in the direction it faces. Update fills the energy bar from the cooldown timer and, on death,
 * disables AI and stops pending coroutines once. Init reads the facing and current room and asks
 * GetRoomList for the neighbouring room. It passes each room's SelectPowerGeyserTargets result to
 * DamgeOnTarget, then restores movement and AI after 0.3 s.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HeroAttackCentaur : HeroAttack
{
    private AttackTarget mAttackTarget;
    private bool DoOnce;
    private void Start()
    {
        DoOnce = false;
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Centaur);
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
        if (GetComponent<AttackTarget>().Health <= 0 && !DoOnce)
        {
            GetComponent<AIAgent>().enabled = false;
            StopAllCoroutines();
            DoOnce = true;
        }
    }
    public override void CreatAttack()
    {
        // Unlike the other heroes, the animation starts with no delay.
        StartCoroutine(YieldCreatAttack(0f));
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
        yield return new WaitForSeconds(1.6f);
        // The facing is read after the 1.6 s wind-up, so it reflects where the hero points when
        // the damage lands.
        MovementAgent.Orientation direction = GetComponent<MovementAgent>().orientation;
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
        List<Room> roomList = GetRoomList(r, direction);
        for (int i = 0; i < roomList.Count; i++)
        {
            DamgeOnTarget(SelectPowerGeyserTargets(roomList[i]));
        }
        yield return new WaitForSeconds(0.3f);
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            if (GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                GetComponent<AIAgent>().enabled = true;
            }
        }
    }

    public List<Room> GetRoomList(Room r, MovementAgent.Orientation direction)
    {
        List<Room> rmlist = new List<Room>();
        if (direction == MovementAgent.Orientation.Left)
        {
            // The loop runs only for i = 1, so the list holds at most the one adjacent room on the
            // same row. Any orientation other than Left is treated as facing right.
            for (int i = 1; i <= 1; i++)
            {
                // At column 0 facing left, 0 - 1 is below 0, so the list is empty and no damage is
                // done. The same holds at column ColumnsNumber - 1 facing right.
                if (r.Columns - i >= 0)
                {
                    rmlist.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - i));
                }
            }
        }
        else
        {
            for (int i = 1; i <= 1; i++)
            {
                if (r.Columns + i <= GameApp.GameWorld.CurrentTown.ColumnsNumber - 1)
                {
                    rmlist.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + i));
                }
            }
        }
        return rmlist;
    }
}
