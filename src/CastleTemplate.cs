/*
 * Caches castle rows from a text sheet by TemplateID and offers a second lookup by CastelLevel.
 * GetTemplateByLevel builds its level index from msTemplates on the first call. It keeps that
 * index in a static field until ClearPartial drops it. Clear runs ClearPartial at the start of
 * each LoadDataSheet, so the next call reindexes the new rows.
 */
using System;
using System.Collections.Generic;

// 客户端配表   CastleTemplate
public class CastleTemplate : IConfigTemplate
{
    // 实例
    public static IConfigTemplate msInstance = new CastleTemplate();
    //缓存数据
    public static Dictionary<int, CastleTemplate> msTemplates = new Dictionary<int, CastleTemplate>();

    private int mTemplateID;
    private int mCastelLevel;
    private int mFloorsQuantity;
    private int mRoomQuantity;
    private int mDailyQuestWine;
    private int mDailyQuestGold;

    /// <summary>
    /// Only msInstance is built with this constructor; its fields stay at their defaults.
    /// </summary>
    private CastleTemplate()
    {
    }

    private CastleTemplate(int TemplateID, int CastelLevel, int FloorsQuantity, int RoomQuantity, int DailyQuestWine, int DailyQuestGold)
    {
        this.mTemplateID = TemplateID;
        this.mCastelLevel = CastelLevel;
        this.mFloorsQuantity = FloorsQuantity;
        this.mRoomQuantity = RoomQuantity;
        this.mDailyQuestWine = DailyQuestWine;
        this.mDailyQuestGold = DailyQuestGold;
    }

    // 属性
    public int TemplateID
    {
        get { return this.mTemplateID; }
    }

    public int CastelLevel
    {
        get { return this.mCastelLevel; }
    }

    public int FloorsQuantity
    {
        get { return this.mFloorsQuantity; }
    }

    public int RoomQuantity
    {
        get { return this.mRoomQuantity; }
    }

    public int DailyQuestWine
    {
        get { return this.mDailyQuestWine; }
    }

    public int DailyQuestGold
    {
        get { return this.mDailyQuestGold; }
    }


    // 接口
    public static CastleTemplate GetTemplate(int TemplateID)
    {
        CastleTemplate template = null;
        // Gives null for an ID that is not cached instead of throwing.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    // Excel数据加载
    public override void LoadDataSheet(string configData)
    {
        // Emptying first makes each load a full replacement and also drops the level index.
        Clear();
        if (String.IsNullOrEmpty(configData.Trim())) return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Columns are read by fixed position, 0 to 5; int.Parse throws on a blank or
            // non-numeric cell, and rows added before that row stay cached.
            int _TemplateID = int.Parse(row[0]);
            int _CastelLevel = int.Parse(row[1]);
            int _FloorsQuantity = int.Parse(row[2]);
            int _RoomQuantity = int.Parse(row[3]);
            int _DailyQuestWine = int.Parse(row[4]);
            int _DailyQuestGold = int.Parse(row[5]);

            CastleTemplate template = new CastleTemplate(_TemplateID, _CastelLevel, _FloorsQuantity, _RoomQuantity, _DailyQuestWine, _DailyQuestGold);

            // A repeated TemplateID makes Add throw ArgumentException.
            msTemplates.Add(_TemplateID, template);
        }
    }

    // 清理缓存
    public override void Clear()
    {
        if (msTemplates != null) msTemplates.Clear();
        ClearPartial();
    }

    private static Dictionary<int, CastleTemplate> msLevelDics = null;
    public static CastleTemplate GetTemplateByLevel(int level)
    {
        // Built on the first call; if that call comes before any load, the index is empty and
        // stays empty until the next Clear.
        if (msLevelDics == null)
        {
            msLevelDics = new Dictionary<int, CastleTemplate>();
            foreach (var castle in CastleTemplate.msTemplates.Values)
            {
                // Two rows with the same CastelLevel make this Add throw ArgumentException during
                // the build, so levels must be unique.
                msLevelDics.Add(castle.CastelLevel, castle);
            }
        }
        // Unlike GetTemplate, an unknown level throws KeyNotFoundException instead of returning
        // null.
        return msLevelDics[level];
    }

    public override void ClearPartial()
    {
        // Resets the static level index, so the next GetTemplateByLevel call rebuilds it.
        msLevelDics = null;
    }
}
