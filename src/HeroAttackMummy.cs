/*
 * Runs the Mummy's skill as a wave along its row. CreatAttack waits 0.1 s, freezes movement and
 * AI, loops "Skill1" and starts Init. Init records facing and room, waits 1.8 s, hands control
 * back, shows the bullet effect and then hits up to four neighbouring rooms one by one, each hit
 * also healing the mummy. Update fills the energy bar from the cooldown. The first time health
 * reaches zero, Update disables the AI and stops all coroutines, which ends the wave early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAttackMummy : HeroAttack
{
    private AttackTarget mAttackTarget;
    private GameObject MummyBullet;
    /// <summary>
    /// Makes the death handling in Update run once; Start resets it.
    /// </summary>
    public bool DoOnce = false;

    private void Start()
    {
        DoOnce = false;
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Mummy);
        SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
    }

    private void Update()
    {
        // Energy is 1 minus the remaining share of the buffed cooldown and is pinned at 1 once
        // full, when the timer is rewound.
        if (mAttackTarget.Energy < 1f && mAttackTarget.Energy >= 0f)
        {
            SkillCDTime -= Time.deltaTime;
            mAttackTarget.SetHeroEnergy(1 - (SkillCDTime / (mTemplate.CDTime * (1 - mCdTimeByBuff))));
        }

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
        // Facing and room are captured before the wait, so turning or moving during the wind-up
        // does not change where the wave goes.
        MovementAgent.Orientation direction = GetComponent<MovementAgent>().orientation;
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
        yield return new WaitForSeconds(1.8f);
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null
            && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay
            && GetComponent<AttackTarget>().Health >
            0
            && GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed == false)
        {
            GetComponent<AIAgent>().enabled = true;
        }

        CreatHeroSkill(direction, gameObject.transform.localPosition);
        List<Room> roomList = GetRoomList(r, direction);
        for (int i = 0; i < roomList.Count; i++)
        {
            // Rooms are hit 0.25 s apart. Each hit heals 1% of HealthMax per target in that room,
            // truncated to an int: HealthMax 2000 with 3 targets heals 60.
            yield return new WaitForSeconds(0.25f);
            DamageOnRoom(roomList[i]);
            TreatMentTarget(mAttackTarget,
                (int) (mAttackTarget.HealthMax * 0.01f * SelectPowerGeyserTargets(roomList[i]).Count));
        }
    }

    public void CreatHeroSkill(MovementAgent.Orientation orgientation, Vector3 pos)
    {
        MummyBullet = EffectControl.Instance.CreatNormalEffect("PharaohBullet2");
        MummyBullet.transform.position = pos;
        Vector3 LocalPos = MummyBullet.transform.localScale;
        // Facing RIGHT, the effect's x scale is made negative and it is shifted 10 units left;
        // otherwise the scale is made positive and it moves 10 units right. Both cases place it at
        // z -350.
        if (orgientation == MovementAgent.Orientation.RIGHT)
        {
            if (LocalPos.x > 0)
            {
                MummyBullet.transform.localScale = new Vector3(-LocalPos.x, LocalPos.y, LocalPos.z);
            }

            MummyBullet.transform.position = new Vector3(MummyBullet.transform.position.x - 10f, MummyBullet.transform.position.y, -350);
        }
        else
        {
            if (LocalPos.x < 0)
            {
                MummyBullet.transform.localScale = new Vector3(-LocalPos.x, LocalPos.y, LocalPos.z);
            }

            MummyBullet.transform.position = new Vector3(MummyBullet.transform.position.x + 10f, MummyBullet.transform.position.y, -350);
        }
    }

    public void DamageOnRoom(Room r)
    {
        DamgeOnTarget(SelectPowerGeyserTargets(r));
    }

    public List<Room> GetRoomList(Room r, MovementAgent.Orientation direction)
    {
        List<Room> RoomList = new List<Room>();
        if (direction == MovementAgent.Orientation.RIGHT)
        {
            // Facing RIGHT walks to lower column numbers, otherwise to higher ones, up to 4 rooms
            // and clipped to the grid. At column 0 facing RIGHT the list is empty, so no damage or
            // healing follows.
            for (int i = 1; i <= 4; i++)
            {
                if (r.Columns - i >= 0)
                {
                    RoomList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - i));
                }
            }
        }
        else
        {
            for (int i = 1; i <= 4; i++)
            {
                if (r.Columns + i <= GameApp.GameWorld.CurrentTown.ColumnsNumber - 1)
                {
                    RoomList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + i));
                }
            }
        }

        return RoomList;
    }
}
