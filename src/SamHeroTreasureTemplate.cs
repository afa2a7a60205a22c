/*
 * Stores a treasure configuration sheet as one object per row in the static msTemplates table
 * keyed by TemplateID, with GetTemplate for lookup. Each row gives a level, three reward strings
 * gathered into one list, a castle name and style, and three integer stats. LoadDataSheet replaces
 * the whole table on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class SamHeroTreasureTemplate : IConfigTemplate
{
    private int mTemplateID;
    private int mLevel;
    /// <summary>
    /// The row constructor adds exactly three entries, Reward1 to Reward3 in order, so Rewards[0]
    /// to Rewards[2] exist for every loaded row.
    /// </summary>
    private List<string> mReward = new List<string>();
    private string mCastleName;
    private string mCastleStyle;
    private int mBuildingBlood;
    private int mBuildingAttack;
    private int mMonsterBlood;

    private SamHeroTreasureTemplate()
    {
    }

    private SamHeroTreasureTemplate(int TemplateID, int Level, string Reward1, string Reward2, string Reward3, string CastleName, string CastleStyle
                                    , int BuildingBlood, int BuildingAttack, int MonsterBlood)
    {
        mTemplateID = TemplateID;
        mLevel = Level;
        mReward.Add(Reward1);
        mReward.Add(Reward2);
        mReward.Add(Reward3);
        mCastleName = CastleName;
        mCastleStyle = CastleStyle;
        mBuildingBlood = BuildingBlood;
        mBuildingAttack = BuildingAttack;
        mMonsterBlood = MonsterBlood;
    }

    public int TemplateID {
        get {
            return mTemplateID;
        }
    }
    public int Level {
        get {
            return mLevel;
        }
    }
    public List<string> Rewards {
        get {
            return mReward;
        }
    }
    public string CastleName {
        get {
            return mCastleName;
        }
    }
    public string CastleStyle {
        get {
            return mCastleStyle;
        }
    }
    public int BuildingBlood {
        get {
            return mBuildingBlood;
        }
    }
    public int BuildingAttack {
        get {
            return mBuildingAttack;
        }
    }
    public int MonsterBlood {
        get {
            return mMonsterBlood;
        }
    }

    /// <summary>
    /// Returns null for an id that was not loaded.
    /// </summary>
    public static SamHeroTreasureTemplate GetTemplate(int TemplateID)
    {
        SamHeroTreasureTemplate template = null;
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    public override void LoadDataSheet(string configData)
    {
        // Clear runs first; configData must be non-null because Trim is called on it, and blank
        // text leaves the table empty.
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows) {
            int TemplateID = int.Parse(row[0]);
            int Level = int.Parse(row[1]);
            // Reward cells are kept as raw strings without any parsing here.
            string Reward1 = row[2];
            string Reward2 = row[3];
            string Reward3 = row[4];
            string CastleName = row[5];
            string CastleStyle = row[6];
            int BuildingBlood = int.Parse(row[7]);
            int BuildingAttack = int.Parse(row[8]);
            int MonsterBlood = int.Parse(row[9]);
            SamHeroTreasureTemplate template = new SamHeroTreasureTemplate(TemplateID, Level, Reward1, Reward2, Reward3, CastleName, CastleStyle
                                                                           , BuildingBlood, BuildingAttack, MonsterBlood);
            // A duplicate TemplateID makes Dictionary.Add throw ArgumentException and ends the
            // load.
            msTemplates.Add(TemplateID, template);
        }
    }

    public override void Clear()
    {
        if(msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }



    /// <summary>
    /// An instance with no row data, used through the base type to load and clear the shared static
    /// table.
    /// </summary>
    public static IConfigTemplate msInstance = new SamHeroTreasureTemplate();
    public static Dictionary<int, SamHeroTreasureTemplate> msTemplates = new Dictionary<int, SamHeroTreasureTemplate>();
}
