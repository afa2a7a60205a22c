/*
 * Runs the Yeti hero's skill: Update charges energy from the buff-reduced cooldown and clears
 * tracked objects on quit or death. CreatAttack starts a delayed cast that stops the unit, plays
 * the skill animation and then sweeps a row of rooms. In that sweep each room gets an ice effect,
 * damage and a freeze. The objects in needDestoryObj are destroyed after BuffTime, on death or on
 * a voluntary quit.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HeroAttackYeti : HeroAttack
{
    /// <summary>
    /// Set on the first frame with zero or less health, so the death cleanup runs only once; Start
    /// clears it.
    /// </summary>
    public bool DoOnce;

    public HeroAttackYeti()
    {
    }

    private void Start()
    {
        DoOnce = false;
        // mCdTimeByBuff is the fraction taken off the template cooldown: CDTime 10 with 0.2 starts
        // SkillCDTime at 8.
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Yeti);
        SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
    }

    private void Update()
    {
        // Energy charges only while in [0,1) and equals the elapsed share of the reduced cooldown:
        // with SkillCDTime at 6 of 8, it reads 1 - 6/8 = 0.25.
        if (GetComponent<AttackTarget>().Energy < 1f && GetComponent<AttackTarget>().Energy >= 0f)
        {
            SkillCDTime -= Time.deltaTime;
            GetComponent<AttackTarget>().SetHeroEnergy(1f - SkillCDTime / (mTemplate.CDTime * (1f - mCdTimeByBuff)));
        }
        // Once energy is full, the timer is restored to the whole reduced cooldown and energy is
        // pinned at 1.
        if (GetComponent<AttackTarget>().Energy >= 1f)
        {
            SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
            GetComponent<AttackTarget>().SetHeroEnergy(1f);
        }
        // While the quit flag stays set this runs every frame, destroying tracked objects and
        // stopping coroutines so no sweep resumes.
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            for (int i = 0; i < needDestoryObj.Count; i++)
            {
                if (needDestoryObj[i] != null)
                {
                    UnityEngine.Object.Destroy(needDestoryObj[i]);
                }
            }
            needDestoryObj.Clear();
            StopAllCoroutines();
        }
        if (GetComponent<AttackTarget>().Health <= 0f && !DoOnce)
        {
            for (int i = 0; i < needDestoryObj.Count; i++)
            {
                if (needDestoryObj[i] != null)
                {
                    UnityEngine.Object.Destroy(needDestoryObj[i]);
                }
            }
            needDestoryObj.Clear();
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
        // The unit is protected for the 1.1-second cast, and the facing read after that wait
        // steers the whole sweep.
        GetComponent<BattleUnit>().isProtected = true;
        yield return new WaitForSeconds(1.1f);
        MovementAgent.Orientation direction = GetComponent<MovementAgent>().orientation;
        if (GetComponent<AttackTarget>().Health > 0f)
        {
            GetComponent<MovementAgent>().enabled = true;
            // Movement returns to any living unit, but AI returns only in a non-replay battle with
            // a settlement whose enemy palace still stands.
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                GetComponent<AIAgent>().enabled = true;
            }
        }
        GetComponent<BattleUnit>().isProtected = false;
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
        var roomList = GetRoomList(r, direction);
        Vector3 pos;
        // The first room's position is the base point for every effect. With no rooms, the loop
        // never runs.
        if (roomList.Count >= 1)
        {
            pos = roomList[0].Position;
        }
        else
        {
            pos = gameObject.transform.localPosition;
        }
        for (int i = 0; i < roomList.Count; i++)
        {
            CreatHeroSkill(i, direction, pos);
            yield return new WaitForSeconds(0.2f);
            // The caster's own room is damaged once, on the first step. Each listed room is
            // damaged and frozen for BuffTime, 0.2 seconds after its effect appears.
            if (i == 0)
            {
                DamgeOnTarget(SelectPowerGeyserTargets(r));
            }
            DamgeOnTarget(SelectPowerGeyserTargets(roomList[i]));
            FreezingTarget(SelectFreezingTargets(roomList[i]), mTemplate.BuffTime);
        }
        yield return new WaitForSeconds(mTemplate.BuffTime);
        for (int i = 0; i < needDestoryObj.Count; i++)
        {
            if (needDestoryObj[i] != null)
            {
                UnityEngine.Object.Destroy(needDestoryObj[i]);
            }
        }
        needDestoryObj.Clear();
    }

    public void CreatHeroSkill(int r, MovementAgent.Orientation orgientation, Vector3 pos)
    {
        var effect = EffectControl.Instance.CreatNormalEffect("Icethorn", false);
        effect.transform.position = pos;
        Vector3 Skillscale = effect.transform.localScale;
        // Taking the absolute x scale first means the mirror below depends only on the facing, not
        // on the prefab's sign.
        effect.transform.localScale = new Vector3(Mathf.Abs(Skillscale.x), Skillscale.y, Skillscale.z);

        if (orgientation == MovementAgent.Orientation.Left)
        {
            Vector3 scale = effect.transform.localScale;
            effect.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
            // Index 2 gives x - 20 facing left and x + 25 facing right; z is fixed at -350.
            effect.transform.position = new Vector3(effect.transform.position.x - r * 10f, effect.transform.position.y, -350f);
        }
        else
        {
            effect.transform.position = new Vector3(effect.transform.position.x + r * 10f + 5, effect.transform.position.y, -350f);
        }
    }

    /// <summary>
    /// Collects rooms in the same row, nearest first, up to RoomRange columns toward the facing,
    /// and drops those past the town edge. At column 1 with range 3 facing left, it gives only
    /// column 0.
    /// </summary>
    public List<Room> GetRoomList(Room r, MovementAgent.Orientation direction)
    {
        List<Room> list = new List<Room>();
        if (direction == MovementAgent.Orientation.Left)
        {
            for (int i = 1; i <= mTemplate.RoomRange; i++)
            {
                if (r.Columns - i >= 0)
                {
                    list.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - i));
                }
            }
        }
        else
        {
            for (int i = 1; i <= mTemplate.RoomRange; i++)
            {
                if (r.Columns + i <= GameApp.GameWorld.CurrentTown.ColumnsNumber - 1)
                {
                    list.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + i));
                }
            }
        }
        return list;
    }
}
