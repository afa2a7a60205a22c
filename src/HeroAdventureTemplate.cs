/*
 * Loads hero adventure rows from a text sheet into a static table keyed by TemplateID. Each row's
 * three reward strings are kept as a list indexed by star count. GetReward and GetCost build a new
 * NpcReward from the stored strings on every call, so each caller gets a separate object.
 * LoadDataSheet clears the table first, so a reload replaces the earlier rows.
 */
using System.Collections.Generic;

public class HeroAdventureTemplate : IConfigTemplate
{
    public static IConfigTemplate msInstance = new HeroAdventureTemplate();
    public static System.Collections.Generic.Dictionary<int, HeroAdventureTemplate> msTemplates = new System.Collections.Generic.Dictionary<int, HeroAdventureTemplate>();
    private int mTemplateID;
    private string mTreasureCost;
    /// <summary>
    /// Always holds exactly three entries, in the order of the three reward columns.
    /// </summary>
    private System.Collections.Generic.List<string> mReward = new System.Collections.Generic.List<string>();
    private string mCastleName;
    private string mCastleStyle;
    private float mHealthPercent;
    private float mPDamagePercent;
    private float mMDamagePercent;

    private HeroAdventureTemplate()
    {
    }

    private HeroAdventureTemplate(int TemplateID, string TreasureCost, string Reward1, string Reward2, string Reward3, string CastleName, string CastleStyle, float HealthPercent, float PDamagePercent, float MDamagePercent)
    {
        mTemplateID = TemplateID;
        mTreasureCost = TreasureCost;
        mReward.Add(Reward1);
        mReward.Add(Reward2);
        mReward.Add(Reward3);
        mCastleName = CastleName;
        mCastleStyle = CastleStyle;
        mHealthPercent = HealthPercent;
        mPDamagePercent = PDamagePercent;
        mMDamagePercent = MDamagePercent;
    }


    public int TemplateID
    {
        get
        {
            return mTemplateID;
        }
    }

    public string TreasureCost
    {
        get
        {
            return mTreasureCost;
        }
    }

    public List<string> Rewards
    {
        get
        {
            // Returns the stored list itself, so a caller that edits it changes this template.
            return mReward;
        }
    }

    public string CastleName
    {
        get
        {
            return mCastleName;
        }
    }

    public string CastleStyle
    {
        get
        {
            return mCastleStyle;
        }
    }

    public float HealthPercent
    {
        get
        {
            return mHealthPercent;
        }
    }

    public float PDamagePercent
    {
        get
        {
            return mPDamagePercent;
        }
    }

    public float MDamagePercent
    {
        get
        {
            return mMDamagePercent;
        }
    }

    public static HeroAdventureTemplate GetTemplate(int TemplateID)
    {
        HeroAdventureTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public override void LoadDataSheet(string configData)
    {
        // Empties the table and runs ClearPartial before parsing; a null configData then throws at
        // Trim.
        Clear();

        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }

        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            int TemplateID = int.Parse(row[0]);
            string TreasureCost = row[1];
            string Reward1 = row[2];
            string Reward2 = row[3];
            string Reward3 = row[4];
            string CastleName = row[5];
            string CastleStyle = row[6];
            // The three percent columns go through the base class's ToFloat, not int.Parse.
            float HealthPercent = ToFloat(row[7]);
            float PDamagePercent = ToFloat(row[8]);
            float MDamagePercent = ToFloat(row[9]);

            HeroAdventureTemplate newTemplate = new HeroAdventureTemplate(TemplateID, TreasureCost, Reward1, Reward2, Reward3, CastleName, CastleStyle, HealthPercent, PDamagePercent, MDamagePercent);
            // A duplicate TemplateID throws and stops the load.
            msTemplates.Add(TemplateID, newTemplate);
        }
    }

    public override void Clear()
    {
        if (null != msTemplates)
        {
            msTemplates.Clear();
        }

        ClearPartial();
    }

    public NpcReward GetReward(int star)
    {
        // Star is one-based: star 1 reads the first reward column and star 3 the third, while 0 or
        // 4 throws ArgumentOutOfRangeException.
        string rStr = Rewards[star - 1];
        // An empty reward column yields a default NpcReward instead of parsing empty text.
        if (rStr.Length == 0)
        {
            return new NpcReward();
        }
        NpcReward reward = new NpcReward(rStr);
        return reward;
    }

    public NpcReward GetCost()
    {
        // Unlike GetReward, there is no empty-text check here; the TreasureCost text is passed on
        // as is.
        NpcReward reward = new NpcReward(TreasureCost);
        return reward;
    }

}
