/*
 * Loads treasure rows from a text sheet into a static table keyed by TemplateID; each row holds a
 * level, a palace level, a cost and three star rewards. GetReward and GetCost build new NpcReward
 * objects from the stored strings on each call. Each load starts with Clear, so the table reflects
 * only the most recent sheet.
 */
using System.Collections.Generic;

public class JimTreasureTemplate : IConfigTemplate
{
    public static IConfigTemplate msInstance = new JimTreasureTemplate();
    public static System.Collections.Generic.Dictionary<int, JimTreasureTemplate> msTemplates = new System.Collections.Generic.Dictionary<int, JimTreasureTemplate>();
    private int mTemplateID;
    private int mLevel;
    private int mPalaceLevel;
    private string mTreasureCost;
    /// <summary>
    /// Filled in the constructor with exactly three entries, taken in order from reward columns 4
    /// to 6.
    /// </summary>
    private System.Collections.Generic.List<string> mReward = new System.Collections.Generic.List<string>();
    private string mCastleName;
    private string mCastleStyle;

    private JimTreasureTemplate()
    {
    }

    private JimTreasureTemplate(int TemplateID, int Level, int PalaceLevel, string TreasureCost, string Reward1, string Reward2, string Reward3, string CastleName, string CastleStyle)
    {
        mTemplateID = TemplateID;
        mLevel = Level;
        mPalaceLevel = PalaceLevel;
        mTreasureCost = TreasureCost;
        mReward.Add(Reward1);
        mReward.Add(Reward2);
        mReward.Add(Reward3);
        mCastleName = CastleName;
        mCastleStyle = CastleStyle;
    }


    public int TemplateID
    {
        get
        {
            return mTemplateID;
        }
    }

    public int Level
    {
        get
        {
            return mLevel;
        }
    }

    public int PalaceLevel
    {
        get
        {
            return mPalaceLevel;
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

    public static JimTreasureTemplate GetTemplate(int TemplateID)
    {
        JimTreasureTemplate ret = null;
        // Returns null for an unknown ID.
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public override void LoadDataSheet(string configData)
    {
        // The table is reset first, so an empty or whitespace-only sheet leaves no rows.
        Clear();

        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }

        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Level and palace level are parsed with int.Parse, which throws on non-numeric text.
            int TemplateID = int.Parse(row[0]);
            int Level = int.Parse(row[1]);
            int PalaceLevel = int.Parse(row[2]);
            string TreasureCost = row[3];
            string Reward1 = row[4];
            string Reward2 = row[5];
            string Reward3 = row[6];
            string CastleName = row[7];
            string CastleStyle = row[8];

            JimTreasureTemplate newTemplate = new JimTreasureTemplate(TemplateID, Level, PalaceLevel, TreasureCost, Reward1, Reward2, Reward3, CastleName, CastleStyle);
            // A repeated TemplateID throws ArgumentException partway through the load.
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
        // The star index is one-based: star 2 reads Rewards[1], and values outside 1 to 3 throw.
        string rStr = Rewards[star - 1];
        // Empty reward text returns a default NpcReward rather than being parsed.
        if (rStr.Length == 0)
        {
            return new NpcReward();
        }
        NpcReward reward = new NpcReward(rStr);
        return reward;
    }

    public NpcReward GetCost()
    {
        // Parses TreasureCost on each call, with no empty check.
        NpcReward reward = new NpcReward(TreasureCost);
        return reward;
    }

}
