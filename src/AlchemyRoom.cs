/*
 * Tracks one alchemy building's current craft: which template is brewing, single or multi mode, a
 * countdown and how much of the output was looted. LoadBuildingInfo fills this state from a server
 * message and StartMaking from a local start. FixedUpdate then counts the time down and calls
 * MakingDone, which hands id, mode and final amount to the start callback or to
 * GameWorld.FinishAlchemyMaking, then resets through ResetStatus. Per-template daily craft counts
 * are kept in a separate dictionary beside the craft state.
 */
using System;
using System.Collections.Generic;
using SprotoType;
using static SprotoType.town;
using static SprotoType.common;
using static SprotoType.stat;
using UnityEngine;
using System.Linq;

public class AlchemyRoom : Building
{

    public AlchemyRoom()
    {
    }

    /// <summary>
    /// -1 means nothing is being crafted; FixedUpdate, IsMaking and LoadBuildingInfo all test for
    /// it.
    /// </summary>
    private int m_makingId = -1;
    private uint m_level;

    /// <summary>
    /// Server end time of the craft, in the same units as GameApp.GameSystemTime, since the two are
    /// subtracted to get the time left.
    /// </summary>
    private int m_endTimeStamp;

    /// <summary>
    /// Counts down in FixedUpdate and may go negative; completion fires once it reaches -0.5.
    /// </summary>
    private float m_makingTimeLeft;
    private int m_makingTimeTotal;
    private float m_makingStartTime;
    private Action<int, int, int> m_makingDoneHandle;
    /// <summary>
    /// Crafts made today, keyed by template id; ids not present read as 0.
    /// </summary>
    private Dictionary<int, int> m_alchemyDailyMadeCounts = new Dictionary<int, int>();
    private int m_makingMode = 1;     // 分两种 1：单次炼制；否则多次炼制  :服务器给的是：(1：单次，2：多次)

    private int m_lootNumber = 0; // 被抢数量
    #region 属性集合

    public uint Level
    {
        get { return m_level; }
    }

    public int MakingId
    {
        get { return m_makingId; }
    }

    public int MakingMode
    {
        get
        {
            return m_makingMode;
        }
    }

    public float EndTimeLeft
    {
        get
        {
            return m_makingTimeLeft;
        }
    }

    /// <summary>
    /// Fraction of time still to run, e.g. 30 left of 120 gives 0.25; it starts at 1 after
    /// StartMaking because total and left are set to the same value.
    /// </summary>
    public float TimeLeftPercent
    {
        get { return m_makingTimeLeft / m_makingTimeTotal; }
    }

    /// <summary>
    /// Turns false as soon as the time left reaches 0, before MakingDone runs half a second later,
    /// so CanBeLoot and MakingStartTimeStamp report nothing during that gap.
    /// </summary>
    public bool IsMaking
    {
        get { return m_makingId != -1 && m_makingTimeLeft > 0; }
    }

    // 多次炼制数量
    static int m_MultiMadeCount = 0;
    /// <summary>
    /// Static and shared by every AlchemyRoom; 0 means not loaded yet, so the getter reads MadeNum
    /// from the script config once, and setting 0 forces a reload on the next read.
    /// </summary>
    public static int MultiMadeCount
    {
        get
        {
            if (m_MultiMadeCount == 0)
            {
                // 从脚本拿数据
                XTable table = (XTable)GameApp.InvokeFunction(EClientConfig_FuncName.GetAlchemyConfig.ToString());
                if (table == null)
                {
                    Debug.LogError("Can NOT get alchemy config from script");
                }
                m_MultiMadeCount = table.Int("MadeNum");
            }
            return m_MultiMadeCount;
        }
        set
        {
            m_MultiMadeCount = value;
        }
    }

    public int LootNumber
    {
        get
        {
            return m_lootNumber;
        }
    }

    public int MadeCount
    {
        get
        {
            // Mode 1 makes one batch; any other mode makes MultiMadeCount batches.
            return m_makingMode == 1 ? 1 : MultiMadeCount;
        }
    }

    public int MakingBeforNumber
    {
        get
        {
            if (MakingId <= 0)
            {
                return 0;
            }

            // Output before looting is the template's ItemNum times the batch count, e.g. ItemNum
            // 3 in multi mode with MadeNum 5 gives 15.
            return AlchemistTemplate.GetTemplate(MakingId).ItemNum * MadeCount;
        }
    }

    public int FinalMakingNumber
    {
        get
        {
            Debug.Log("FinalMakingNumber:" + MakingBeforNumber + " - " + LootNumber);
            // Continuing the example, 15 made with 4 looted gives 11.
            return MakingBeforNumber - LootNumber;
        }
    }

    public bool CanBeLoot
    {
        get
        {
            if (!IsMaking)
                return false;
            return AlchemistTemplate.GetTemplate(MakingId).RobItem;
        }
    }

    public int MakingStartTimeStamp
    {
        get
        {
            if (!IsMaking)
                return 0;

            // The start is derived backward from the end, e.g. end 10000 with CostTime 600 gives
            // 9400.
            return m_endTimeStamp - AlchemistTemplate.GetTemplate(MakingId).CostTime;
        }
    }

    #endregion

    #region 方法集合

    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
        AlchemistHut buildInfo = (AlchemistHut)info;
        if (buildInfo == null)
        {
            return;
        }

        // Without a cur entry the craft id and mode keep their previous values.
        if (buildInfo.HasCur)
        {
            m_makingId = buildInfo.cur.HasTid ? (int)buildInfo.cur.tid : -1;
            // A count of exactly 1 maps to single mode 1; any other count maps to 2, and a missing
            // count defaults to 1.
            m_makingMode = buildInfo.cur.HasCount ? (buildInfo.cur.count == 1 ? 1 : 2) : 1;
        }

        m_endTimeStamp = buildInfo.HasEnd_ts ? (int)buildInfo.end_ts : 0;
        // With no end_ts this becomes 0 minus the current time, which is negative.
        m_makingTimeLeft = m_endTimeStamp - GameApp.GameSystemTime;

        if (m_makingId != -1)
        {
            AlchemistTemplate template = AlchemistTemplate.GetTemplate(m_makingId);
            if (template != null)
            {
                // The total is only refreshed when the template exists; otherwise the previous
                // total stays.
                m_makingTimeTotal = template.CostTime;
            }
        }

        if (buildInfo.HasCur)
        {
            int awardNumber = buildInfo.cur.HasAward && buildInfo.cur.award.HasAmount ? (int)buildInfo.cur.award.amount : 0;
            int awardType = buildInfo.cur.HasAward && buildInfo.cur.award.HasType ? (int)buildInfo.cur.award.type : 0;

            if (buildInfo.cur.HasCost)
            {
                for (int i = 0; i < buildInfo.cur.cost.Count; i++)
                {
                    GiftReward gift = buildInfo.cur.cost[i];
                    int number = (int)gift.amount;
                    int type = (int)gift.type;
                }
            }
            if (buildInfo.cur.HasLoot)
            {
                for (int i = 0; i < buildInfo.cur.loot.Count; i++)
                {
                    GiftReward gift = buildInfo.cur.loot[i];
                    int number = (int)gift.amount;
                    int type = (int)gift.type;

                    // Each entry overwrites the previous one, so the amount of the last loot entry
                    // is kept; the types are not checked.
                    m_lootNumber = number;
                }
            }
        }
        Debug.Log("Loot Number : " + this.m_lootNumber);
    }

    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void LoadBuildingInfo(FacilityInformation information)
    {
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
    }

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> panels = new List<EUIPanelBuildFunction>();

        panels.Add(EUIPanelBuildFunction.Info);

        // Info is always listed first; Destroyed and any state not named below add nothing more.
        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:

                // Upgrade is offered only while the template names a next level.
                if (FacilityTemplate.UpdateTo > 0)
                {
                    panels.Add(EUIPanelBuildFunction.Upgrade);
                }
                panels.Add(EUIPanelBuildFunction.AlchemyComposite);
                break;

            case EBuildingState.Upgrade:
                panels.Add(EUIPanelBuildFunction.UpgradeCancel);
                panels.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;

            case EBuildingState.Destroyed:
                break;
        }

        return panels;
    }

    public override void FixedUpdate(float elapsed)
    {
        if (m_makingId != -1)
        {
            m_makingTimeLeft -= elapsed;

            // Completion waits until half a second past zero, e.g. 0.3 left with a 1.0 step gives
            // -0.7 and finishes.
            if (m_makingTimeLeft <= -0.5f)
            {
                MakingDone();
            }
        }
    }

    private void ResetStatus()
    {
        // Only a Work state falls back to Free, so an upgrade in progress is left alone; the end
        // stamp, total time and callback are not cleared here.
        if (BuildingState == EBuildingState.Work)
        {
            SetBuildingState(EBuildingState.Free);
        }

        m_makingId = -1;
        m_makingMode = 1;
        m_makingStartTime = 0f;
        m_makingTimeLeft = 0f;

        m_lootNumber = 0;
    }

    /// <summary>
    /// 初始化每日炼制次数
    /// </summary>
    public void InitDailyMakingCount(Dictionary<long, AlchemistRecord> datas)
    {
        foreach (AlchemistRecord record in datas.Values)
        {
            // Dictionary.Add throws on an id already present, so this expects a fresh dictionary
            // and unique tids.
            m_alchemyDailyMadeCounts.Add((int)record.tid, (int)record.count);
        }
    }

    /// <summary>
    /// 立即完成计时
    /// </summary>
    public void OnMakingDoneImmediately()
    {
        // The callback is dropped without being called, and GameWorld is not notified.
        ResetStatus();
        m_makingDoneHandle = null;
    }



    public void MakingDone()
    {
        // Id, mode and final amount are captured first because ResetStatus clears the fields that
        // FinalMakingNumber reads.
        int id = m_makingId;
        int mode = m_makingMode;
        int finalNumber = FinalMakingNumber;

        if (m_makingDoneHandle != null)
        {
            // The room is reset before the callback runs, so the callback sees an idle room.
            ResetStatus();
            m_makingDoneHandle(id, mode, finalNumber);
            m_makingDoneHandle = null;
        }
        else
        {
            // Without a callback, as after LoadBuildingInfo, GameWorld is told first and the room
            // is reset afterwards.
            GameWorld.FinishAlchemyMaking(FacilityId, id, mode, finalNumber);
            ResetStatus();
        }
    }


    /// <summary>
    /// 开始炼制
    /// </summary>
    /// <param name="cfgId"> 炼制id</param>
    /// <param name="mode"> 1：单次; 否则多次</param>
    /// <param name="timeCost"> 花费时间 </param>
    public void StartMaking(int cfgId, int mode, int timeCost, Action<int, int, int> handle)
    {
        AlchemistTemplate template = AlchemistTemplate.GetTemplate(cfgId);

        // Time left and total start equal, so TimeLeftPercent begins at 1, and loot from any
        // earlier craft is cleared.
        m_makingTimeLeft = timeCost;
        m_makingTimeTotal = timeCost;
        m_makingStartTime = GameApp.GameSystemTime;
        m_makingId = cfgId;
        m_makingMode = mode;
        m_makingDoneHandle = handle;
        m_lootNumber = 0;
        SetBuildingState(EBuildingState.Work);
    }


    public int GetAlchemyDailyMadeCount(int id)
    {
        if (m_alchemyDailyMadeCounts.ContainsKey(id))
        {
            return m_alchemyDailyMadeCounts[id];
        }
        else
        {
            return 0;
        }
    }

    public void AddAlchemyDailyMadeCount(int id, int count = 1)
    {
        // A missing id starts at 0, so the first add stores exactly count.
        if (!m_alchemyDailyMadeCounts.ContainsKey(id))
        {
            m_alchemyDailyMadeCounts.Add(id, 0);
        }
        // Counts the crafts of one start: one for a single craft, the multi count for a multi one.
        m_alchemyDailyMadeCounts[id] += count;
    }

    #endregion
}
