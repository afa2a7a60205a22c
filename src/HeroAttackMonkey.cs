/*
 * Summons two monsters by hurling them through the air. CreatAttack waits 0.1 s, freezes movement
 * and AI, loops "Skill1" and starts Init. Init waits 1.1 s, picks a landing room, spawns the first
 * monster's model and launches it on a parabola, then does the same with the second model 0.4 s
 * later. Update advances both flights each frame. When a flight reaches its target, StartSummon or
 * StartSummonB replaces the flying model with a real monster in live battles, or just removes the
 * model otherwise. Monster1 and mFlyAgent serve the first summon, Monster2 and mFlyAgent1 the
 * second, and BornRoom is shared by both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAttackMonkey : HeroAttack
{
    private AttackTarget mAttackTarget;

    /// <summary>
    /// Flying model of the first summon. It is destroyed on landing, which keeps the same flight
    /// from summoning twice.
    /// </summary>
    public GameObject Monster1;
    public GameObject Monster2;

    private ParabolaFlyAgent mFlyAgent;
    private ParabolaFlyAgent mFlyAgent1;

    /// <summary>
    /// Landing room chosen by SelectRoom at cast time; both summons are created there.
    /// </summary>
    public Room BornRoom;

    private void Start()
    {
        mAttackTarget = GetComponent<AttackTarget>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Monkey);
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

        // The agent is kept after landing, but once the model is destroyed Unity's null check on
        // Monster1 fails, so the summon fires once per flight.
        if (mFlyAgent != null)
        {
            mFlyAgent.DoFly(Time.deltaTime);
            if (Monster1 != null)
            {
                Monster1.GetComponent<Animation>().CrossFade("Rotate");
            }

            if (mFlyAgent.ReachTarget == true && Monster1 != null)
            {
                StartSummon(BornRoom);
            }
        }

        if (mFlyAgent1 != null)
        {
            mFlyAgent1.DoFly(Time.deltaTime);
            if (Monster2 != null)
            {
                Monster2.GetComponent<Animation>().CrossFade("Rotate");
            }

            if (mFlyAgent1.ReachTarget == true && Monster2 != null)
            {
                StartSummonB(BornRoom);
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
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
        StartCoroutine(Init());
    }

    public IEnumerator Init()
    {
        yield return new WaitForSeconds(1.1f);

        // A hero that died during the wind-up skips the summon and does not re-enable movement or
        // AI here.
        if (gameObject.GetComponent<AttackTarget>().Health > 0)
        {
            Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
            BornRoom = SelectRoom(r);

            Monster1 = GameApp.InstantiatePrefab(MonsterTemplate.GetTemplate(mTemplate.Monstertype).Model);
            Monster1.transform.position = gameObject.gameObject.transform.position;
            Monster1.GetComponent<Animation>().Play("Rotate");

            // Both flights aim 5 units below the room's centre point. CreatMonster later places
            // the monster 5 units above where the model ends up.
            MokeyFly(Monster1, BornRoom.PointCenter - new Vector3(0, 5, 0));
            BattleExpand.Instance.NeedDestoryObjM.Add(Monster1);

            yield return new WaitForSeconds(0.4f);

            Monster2 = GameApp.InstantiatePrefab(MonsterTemplate.GetTemplate(mTemplate.SummonTwoMonstertype).Model);
            Monster2.transform.position = gameObject.gameObject.transform.position;
            Monster2.GetComponent<Animation>().Play("Rotate");

            MokeyFlyB(Monster2, BornRoom.PointCenter - new Vector3(0, 5, 0));
            BattleExpand.Instance.NeedDestoryObjM.Add(Monster2);
            GetComponent<MovementAgent>().enabled = true;
            // The AI resumes only in a non-replay battle with a settlement, while the hero lives
            // and the enemy palace stands.
            if (GameApp.BattleSystem.Context.Settlement != null
                && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay
                && GetComponent<AttackTarget>().Health >
                0
                && GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed == false)
            {
                GetComponent<AIAgent>().enabled = true;
            }
        }
    }

    public void StartSummon(Room r)
    {
        // Only a live, non-replay battle creates the real monster. Replays and battles without a
        // settlement just drop the flying model.
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                CreatMonster(r, mTemplate, GetComponent<BattleUnit>().Side);
            }
            else
            {
                Destroy(Monster1);
            }
        }
        else
        {
            Destroy(Monster1);
        }
    }

    public void StartSummonB(Room r)
    {
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                CreatMonsterB(r, mTemplate, GetComponent<BattleUnit>().Side);
            }
            else
            {
                Destroy(Monster2);
            }
        }
        else
        {
            Destroy(Monster2);
        }
    }

    public void CreatMonster(Room r, SkillTemplate template, BattleUnitSide side)
    {
        // The monster is created in the landing room's row and column on this hero's side. It is
        // then moved to the model's x and 5 units above its y, keeping its own z.
        var _monster = Monster.Create(template.Monstertype, side, CommonSettings.MonsterPosz,
            r.Rows, r.Columns, 0, 0, null, false, true, false, true,
            false);
        _monster.transform.position = new Vector3(Monster1.transform.position.x,
            Monster1.transform.position.y + 5f,
            _monster.transform.position.z);
        Destroy(Monster1);
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                // In live battles the spawn is recorded, and its type is added to the settlement's
                // used-soldier list, skipping duplicates.
                GameApp.BattleSystem.Recorder.Record_CreateMonster(_monster, 0, 0, 0, 100);
                if (!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(_monster.Template.Type))
                {
                    GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(_monster.Template.Type);
                }
            }
        }

        _monster.gameObject.GetComponent<AIAgent>().enabled = true;
        _monster.gameObject.GetComponent<MovementAgent>().enabled = true;
        // The summon gets a HeroSummonLifeTime set to the skill's BuffTime.
        HeroSummonLifeTime hero = _monster.gameObject.AddComponent<HeroSummonLifeTime>();
        hero.LifeTimeToDeath = Template.BuffTime;
    }

    public void CreatMonsterB(Room r, SkillTemplate template, BattleUnitSide side)
    {
        // Mirrors CreatMonster, but uses SummonTwoMonstertype and the second model.
        var _monster = Monster.Create(template.SummonTwoMonstertype, side, CommonSettings.MonsterPosz,
            r.Rows, r.Columns, 0, 0, null, false, true, false, true,
            false);
        _monster.transform.position = new Vector3(Monster2.transform.position.x,
            Monster2.transform.position.y + 5f,
            _monster.transform.position.z);
        Destroy(Monster2);
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                GameApp.BattleSystem.Recorder.Record_CreateMonster(_monster, 0, 0, 0, 100);
                if (!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(_monster.Template.Type))
                {
                    GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(_monster.Template.Type);
                }
            }
        }

        _monster.gameObject.GetComponent<AIAgent>().enabled = true;
        _monster.gameObject.GetComponent<MovementAgent>().enabled = true;
        HeroSummonLifeTime hero = _monster.gameObject.AddComponent<HeroSummonLifeTime>();
        hero.LifeTimeToDeath = Template.BuffTime;
    }

    /// <summary>
    /// Sets up a parabolic flight from the model's position, pushed to z -350, toward targetPos.
    /// The flight is stored in mFlyAgent for Update to drive.
    /// </summary>
    public void MokeyFly(GameObject monster, Vector3 targetPos, bool IgnoreRotate = false)
    {
        // 起始位置和落地位置
        var pos = monster.transform.position;
        pos.z = -350;
        var pos1 = targetPos;
        // 飘落所需时间
        float flyTime = 1.2f;
        float flyTimeMax = 2.0f;
        float flyDistanceX = 160f;
        float pos1OffsetY = 15f;

        Vector3 distancePos = pos1 - pos;
        float flytime = 0;
        // Flight time grows linearly with horizontal distance from 1.2 s to 2.0 s and is capped
        // beyond 160 units. A horizontal gap of 80 gives 0.8 * 80 / 160 + 1.2 = 1.6 s.
        if (Mathf.Abs(distancePos.x) > flyDistanceX)
        {
            flytime = flyTimeMax;
        }
        else
        {
            flytime = (flyTimeMax - flyTime) * Mathf.Abs(distancePos.x) / flyDistanceX +
                      flyTime;
        }

        // 初速度
        float dy = Mathf.Abs(distancePos.y) + pos1OffsetY;
        // dy is the drop from an apex 15 above the start down to the target. Since 2h + 2dy +
        // 4√(h·dy) = 2(√h + √dy)², a is the constant acceleration at which rising 15 and then
        // falling dy take exactly flytime, and scale_speed is the time of the fall. For a level
        // flight of 1.6 s: dy = 15, a = 120 / 2.56 = 46.875, and scale_speed = √(30 / 46.875) =
        // 0.8 s, half the flight.
        float a = ((2 * pos1OffsetY) + (2 * dy) + (4 * Mathf.Sqrt(pos1OffsetY * dy))) / (flytime * flytime);
        float scale_speed = Mathf.Sqrt(2 * dy / a);

        // 飞行
        monster.gameObject.transform.position = pos;
        mFlyAgent =
            new ParabolaFlyAgent(pos1OffsetY, dy, scale_speed, flytime, distancePos, pos1, monster.gameObject, true);
    }

    /// <summary>
    /// Mirrors MokeyFly for the second summon, storing its flight in mFlyAgent1.
    /// </summary>
    public void MokeyFlyB(GameObject monster, Vector3 targetPos)
    {
        // 起始位置和落地位置
        var pos = monster.transform.position;
        pos.z = -350;
        var pos1 = targetPos;
        // 飘落所需时间
        float flyTime = 1.2f;
        float flyTimeMax = 2.0f;
        float flyDistanceX = 160f;
        float pos1OffsetY = 15f;

        Vector3 distancePos = pos1 - pos;
        float flytime = 0;
        if (Mathf.Abs(distancePos.x) > flyDistanceX)
        {
            flytime = flyTimeMax;
        }
        else
        {
            flytime = (flyTimeMax - flyTime) * Mathf.Abs(distancePos.x) / flyDistanceX +
                      flyTime;
        }

        // 初速度
        float dy = Mathf.Abs(distancePos.y) + pos1OffsetY;
        float a = ((2 * pos1OffsetY) + (2 * dy) + (4 * Mathf.Sqrt(pos1OffsetY * dy))) / (flytime * flytime);
        float scale_speed = Mathf.Sqrt(2 * dy / a);

        // 飞行
        monster.gameObject.transform.position = pos;
        mFlyAgent1 =
            new ParabolaFlyAgent(pos1OffsetY, dy, scale_speed, flytime, distancePos, pos1, monster.gameObject, true);
    }

    /// <summary>
    /// Only side-B heroes shift the landing room one step toward the town's palace: along the row's
    /// columns when on the palace's row, otherwise across rows. A side-B hero in row 2 with the
    /// palace in row 4 lands in row 3 of the same column.
    /// </summary>
    public Room SelectRoom(Room r)
    {
        if (GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
        {
            if (GameApp.GameWorld.CurrentTown.Palace.LocationRows == r.Rows)
            {
                if (GameApp.GameWorld.CurrentTown.Palace.Position.position.x > r.Position.x)
                    return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + 1);
                return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - 1);
            }
            else
            {
                if (GameApp.GameWorld.CurrentTown.Palace.LocationRows > r.Rows)
                    return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows + 1, r.Columns);
                return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows - 1, r.Columns);
            }
        }
        // Other sides land in the room they stand in, fetched again by its row and column.
        return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns);
    }
}
