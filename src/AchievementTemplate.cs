/*
 * Builds the achievement tiers from sheet text. LoadDataSheet clears first, then turns each row
 * into a template kept by TemplateID in the static msTemplates. AchievementDic groups those same
 * templates by type and then level, and is built on its first read after a clear. Both tables are
 * static and shared, so every load replaces what the last one held; Clear empties the rows and,
 * through ClearPartial, drops the grouped index so it is rebuilt from the current rows.
 */
using System.Collections.Generic;

/// <summary>
/// One tier of an achievement: rows of one type form its tiers 1 to 3, reached through
/// AchievementDic[type][level].
/// Sheet columns: TemplateID, Name1, Name2, Type, Level, Condition, Crystals, Exp, Information1,
/// Information2, InfoParam.
/// </summary>
public class AchievementTemplate : IConfigTemplate
{
    private int mTemplateID;
    /// <summary>
    /// Names and Informations each hold two entries in sheet column order; the screens show entry
    /// 1, a localization key.
    /// </summary>
    private List<string> mName = new List<string>();
    private int mType;
    private int mLevel;
    private int mCondition;
    private int mCrystals;
    private int mExp;
    private List<string> mInformation = new List<string>();
    private string mInfoParam;

    /// <summary>
    /// An empty template made by the private constructor. Calling LoadDataSheet or Clear on it
    /// fills or empties the static tables, while its own fields stay unset.
    /// </summary>
    public static IConfigTemplate msInstance = new AchievementTemplate();
    public static Dictionary<int, AchievementTemplate> msTemplates = new Dictionary<int, AchievementTemplate>();

    private AchievementTemplate()
    {
    }

    private AchievementTemplate(int TemplateID, string Name1, string Name2, int Type, int Level, int Condition, int Crystals, int Exp, string Information1, string Information2, string InfoParam)
    {
        mTemplateID = TemplateID;
        mName.Add(Name1);
        mName.Add(Name2);
        mType = Type;
        mLevel = Level;
        mCondition = Condition;
        mCrystals = Crystals;
        mExp = Exp;
        mInformation.Add(Information1);
        mInformation.Add(Information2);
        mInfoParam = InfoParam;
    }

    public int TemplateID
    {
        get { return mTemplateID; }
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that changes it changes the template every
    /// reader shares.
    /// </summary>
    public List<string> Names
    {
        get { return mName; }
    }

    public int Type
    {
        get { return mType; }
    }

    public int Level
    {
        get { return mLevel; }
    }

    /// <summary>
    /// Points the player needs for this tier.
    /// </summary>
    public int Condition
    {
        get { return mCondition; }
    }

    public int Crystals
    {
        get { return mCrystals; }
    }

    public int Exp
    {
        get { return mExp; }
    }

    public List<string> Informations
    {
        get { return mInformation; }
    }

    public string InfoParam
    {
        get { return mInfoParam; }
    }

    public override void LoadDataSheet(string configData)
    {
        Clear();
        // Trim needs a non-null string, so null text throws here. Blank or whitespace-only text
        // leaves both tables empty after the Clear above.
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Each row needs at least eleven cells, read by position 0 to 10. A cell that is not
            // an integer makes int.Parse throw, and the rows added before it stay loaded.
            int TemplateID = int.Parse(row[0]);
            string Name1 = row[1];
            string Name2 = row[2];
            int Type = int.Parse(row[3]);
            int Level = int.Parse(row[4]);
            int Condition = int.Parse(row[5]);
            int Crystals = int.Parse(row[6]);
            int Exp = int.Parse(row[7]);
            string Information1 = row[8];
            string Information2 = row[9];
            string InfoParam = row[10];
            AchievementTemplate template = new AchievementTemplate(TemplateID, Name1, Name2, Type, Level, Condition, Crystals, Exp, Information1, Information2, InfoParam);
            // A TemplateID seen twice makes Add throw ArgumentException.
            msTemplates.Add(TemplateID, template);
        }
    }

    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }

    /// <summary>
    /// Drops only the grouped index; msTemplates keeps its rows, and the next AchievementDic read
    /// regroups them.
    /// </summary>
    public override void ClearPartial()
    {
        msAchievementDic = null;
    }

    private static Dictionary<EAchievementType, Dictionary<int, AchievementTemplate>> msAchievementDic = null;

    /// <summary>
    /// The tiers of each achievement type by level, built on first read from the loaded rows.
    /// </summary>
    public static Dictionary<EAchievementType, Dictionary<int, AchievementTemplate>> AchievementDic
    {
        get
        {
            if (msAchievementDic == null)
            {
                msAchievementDic = new Dictionary<EAchievementType, Dictionary<int, AchievementTemplate>>();
                foreach (AchievementTemplate template in msTemplates.Values)
                {
                    // The number is cast without checking that EAchievementType defines it, so an
                    // unknown type still gets its own entry.
                    EAchievementType type = (EAchievementType)template.Type;
                    if (!msAchievementDic.ContainsKey(type))
                    {
                        msAchievementDic.Add(type, new Dictionary<int, AchievementTemplate>());
                    }
                    // Two rows with the same type and level make Add throw. Example: rows of type
                    // 2 with levels 1, 2 and 3 give AchievementDic[(EAchievementType)2] the keys
                    // 1, 2 and 3.
                    msAchievementDic[type].Add(template.Level, template);
                }
            }
            return msAchievementDic;
        }
    }
}
