/*
 * Loads guild tech rows from a text sheet into a static table keyed by TemplateID and serves them
 * through GetTemplate. Each row has twenty columns in a fixed order, all parsed as integers except
 * the name, effect, icon, name key, description and description parameter text. TechDic groups the
 * loaded rows by GuildTechType and then by Level, and NextLevel walks that grouping to find the
 * row one level up in the same tech line. Clear runs at the start of every load; it empties the
 * table and, through ClearPartial, drops TechDic so it is rebuilt from the fresh rows.
 */
using System.Collections.Generic;

public class GuildTechTemplate : IConfigTemplate
{
    /// <summary>
    /// Parameterless instance exposed through the base type; it holds no row data.
    /// </summary>
    public static IConfigTemplate msInstance = new GuildTechTemplate();
    /// <summary>
    /// This table is static, so every load overwrites what all callers see.
    /// </summary>
    public static System.Collections.Generic.Dictionary<int, GuildTechTemplate> msTemplates = new System.Collections.Generic.Dictionary<int, GuildTechTemplate>();
    private int mTemplateID;
    private string mName;
    private int mLevel;
    private int mType;
    private int mNeedGuildLevel;
    private int mCanBeUpgrade;
    private int mUpdateTo;
    private int mAddMemberNumber;
    private string mEffect;
    private int mCoolDownTime;
    private int mUpdatePoint;
    private int mAddContribute;
    private int mCostType;
    private int mCostValue;
    private int mRewardType;
    private int mRewardValue;
    private string mIcon;
    private string mNameKey;
    private string mDescription;
    private string mDescParam;

    private GuildTechTemplate()
    {
    }

    private GuildTechTemplate(int TemplateID, string Name, int Level, int Type, int NeedGuildLevel, int CanBeUpgrade, int UpdateTo, int AddMemberNumber, string Effect, int CoolDownTime, int UpdatePoint, int AddContribute, int CostType, int CostValue, int RewardType, int RewardValue, string Icon, string NameKey, string Description, string DescParam)
    {
        mTemplateID = TemplateID;
        mName = Name;
        mLevel = Level;
        mType = Type;
        mNeedGuildLevel = NeedGuildLevel;
        mCanBeUpgrade = CanBeUpgrade;
        mUpdateTo = UpdateTo;
        mAddMemberNumber = AddMemberNumber;
        mEffect = Effect;
        mCoolDownTime = CoolDownTime;
        mUpdatePoint = UpdatePoint;
        mAddContribute = AddContribute;
        mCostType = CostType;
        mCostValue = CostValue;
        mRewardType = RewardType;
        mRewardValue = RewardValue;
        mIcon = Icon;
        mNameKey = NameKey;
        mDescription = Description;
        mDescParam = DescParam;
    }


    public int TemplateID
    {
        get
        {
            return mTemplateID;
        }
    }

    public string Name
    {
        get
        {
            return mName;
        }
    }

    public int Level
    {
        get
        {
            return mLevel;
        }
    }

    public int Type
    {
        get
        {
            return mType;
        }
    }

    public int NeedGuildLevel
    {
        get
        {
            return mNeedGuildLevel;
        }
    }

    public int CanBeUpgrade
    {
        get
        {
            return mCanBeUpgrade;
        }
    }

    public int UpdateTo
    {
        get
        {
            return mUpdateTo;
        }
    }

    public int AddMemberNumber
    {
        get
        {
            return mAddMemberNumber;
        }
    }

    public string Effect
    {
        get
        {
            return mEffect;
        }
    }

    public int CoolDownTime
    {
        get
        {
            return mCoolDownTime;
        }
    }

    public int UpdatePoint
    {
        get
        {
            return mUpdatePoint;
        }
    }

    public int AddContribute
    {
        get
        {
            return mAddContribute;
        }
    }

    public int CostType
    {
        get
        {
            return mCostType;
        }
    }

    public int CostValue
    {
        get
        {
            return mCostValue;
        }
    }

    public int RewardType
    {
        get
        {
            return mRewardType;
        }
    }

    public int RewardValue
    {
        get
        {
            return mRewardValue;
        }
    }

    public string Icon
    {
        get
        {
            return mIcon;
        }
    }

    public string NameKey
    {
        get
        {
            return mNameKey;
        }
    }

    public string Description
    {
        get
        {
            return mDescription;
        }
    }

    public string DescParam
    {
        get
        {
            return mDescParam;
        }
    }

    public static GuildTechTemplate GetTemplate(int TemplateID)
    {
        GuildTechTemplate ret = null;
        // A missing ID yields null, the default out value of TryGetValue.
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public override void LoadDataSheet(string configData)
    {
        // The table is reset before parsing, so a reload never keeps rows from an earlier sheet.
        Clear();

        // Null input throws NullReferenceException at Trim, and whitespace-only input leaves the
        // table empty.
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }

        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Column order is fixed: indices 0 to 19 map to the constructor arguments in sequence,
            // and any integer column holding non-numeric text makes int.Parse throw partway
            // through the load.
            int TemplateID = int.Parse(row[0]);
            string Name = row[1];
            int Level = int.Parse(row[2]);
            int Type = int.Parse(row[3]);
            int NeedGuildLevel = int.Parse(row[4]);
            int CanBeUpgrade = int.Parse(row[5]);
            int UpdateTo = int.Parse(row[6]);
            int AddMemberNumber = int.Parse(row[7]);
            string Effect = row[8];
            int CoolDownTime = int.Parse(row[9]);
            int UpdatePoint = int.Parse(row[10]);
            int AddContribute = int.Parse(row[11]);
            int CostType = int.Parse(row[12]);
            int CostValue = int.Parse(row[13]);
            int RewardType = int.Parse(row[14]);
            int RewardValue = int.Parse(row[15]);
            string Icon = row[16];
            string NameKey = row[17];
            string Description = row[18];
            string DescParam = row[19];

            GuildTechTemplate newTemplate = new GuildTechTemplate(TemplateID, Name, Level, Type, NeedGuildLevel, CanBeUpgrade, UpdateTo, AddMemberNumber, Effect, CoolDownTime, UpdatePoint, AddContribute, CostType, CostValue, RewardType, RewardValue, Icon, NameKey, Description, DescParam);
            // A duplicate TemplateID throws ArgumentException and leaves the earlier rows of this
            // sheet loaded.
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

    public EGuildTechType GuildTechType
    {
        get
        {
            // This is an unchecked cast of the raw Type column; nothing checks that the value
            // names an enum member.
            return (EGuildTechType)Type;
        }
    }

    public GuildTechTemplate NextLevel
    {
        get
        {
            // Looks up Level + 1 within this row's own tech type. For example, a level 3 row finds
            // the level 4 row of the same type, or null when no level 4 row is loaded. Indexing by
            // GuildTechType assumes this row was in msTemplates when TechDic was built; otherwise
            // it throws KeyNotFoundException.
            if (TechDic[GuildTechType].ContainsKey(Level + 1))
            {
                return TechDic[GuildTechType][Level + 1];
            }
            return null;
        }
    }

    public ECurrencyType CostEType
    {
        get
        {
            // The CostType and RewardType columns are both reinterpreted as ECurrencyType by a
            // plain cast.
            return (ECurrencyType)CostType;
        }
    }

    public ECurrencyType RewardEType
    {
        get
        {
            return (ECurrencyType)RewardType;
        }
    }

    public static Dictionary<EGuildTechType, Dictionary<int, GuildTechTemplate>> mTechDic;
    public static Dictionary<EGuildTechType, Dictionary<int, GuildTechTemplate>> TechDic
    {
        get
        {
            // The map is built on first read; a read before loading caches an empty map until
            // ClearPartial runs.
            if (mTechDic == null)
            {
                mTechDic = new Dictionary<EGuildTechType, Dictionary<int, GuildTechTemplate>>();
                foreach (GuildTechTemplate e in msTemplates.Values)
                {
                    // Creates the inner level map the first time a tech type is seen.
                    if (!mTechDic.ContainsKey(e.GuildTechType))
                    {
                        mTechDic.Add(e.GuildTechType, new Dictionary<int, GuildTechTemplate>());
                    }
                    // Add throws when two rows share both type and level, so each level in a tech
                    // line must be unique.
                    mTechDic[e.GuildTechType].Add(e.Level, e);
                }
            }
            return mTechDic;
        }
    }

    public override void ClearPartial()
    {
        // Nulling the cache makes the next TechDic read regroup the current rows.
        mTechDic = null;
    }
}
