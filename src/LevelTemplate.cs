/*
 * Loads level rows from a text sheet into a static table keyed by TemplateID. Each row holds a big
 * level and sub level pair, a type, three star rewards, combat multipliers and three lose-story
 * texts. InitDic derives three static indexes from the loaded rows: attack and defense levels by
 * big level then sub level, collect levels by big level, and the maximum stars per big level. Each
 * index getter calls InitDic when its cache is null, and InitDic rebuilds all three together;
 * Clear nulls the caches at the start of each load so they are derived again from the new rows.
 */
using System.Collections.Generic;

public class LevelTemplate : IConfigTemplate
{
    public static IConfigTemplate msInstance = new LevelTemplate();
    public static System.Collections.Generic.Dictionary<int, LevelTemplate> msTemplates = new System.Collections.Generic.Dictionary<int, LevelTemplate>();
    private int mTemplateID;
    /// <summary>
    /// Holds two entries: index 0 is the big level from column 1, and index 1 is the sub level from
    /// column 2.
    /// </summary>
    private System.Collections.Generic.List<int> mLevel = new System.Collections.Generic.List<int>();
    private int mType;
    private string mData;
    private string mIcon;
    private string mRules;
    /// <summary>
    /// Three reward strings, one per star, from columns 7 to 9.
    /// </summary>
    private System.Collections.Generic.List<string> mReward = new System.Collections.Generic.List<string>();
    private string mTroops;
    private string mtips;

    private float mHealth;
    private float mPhysicalDamage;
    private float mMagicDamage;
    private float mMagicDefense;
    private float mPhysicalDefense;
    private float mDifficulty;
    private int mPalaveLevel;
    private int mLoseStoryId;
    /// <summary>
    /// Three lose-story texts from columns 20 to 22.
    /// </summary>
    private System.Collections.Generic.List<string> mLoseStoryContent = new System.Collections.Generic.List<string>();

    private LevelTemplate()
    {
    }

    private LevelTemplate(int TemplateID, int Level1, int Level2, int Type, string Data, string Icon, string Rules, string Reward1, string Reward2, string Reward3, string Troops, string tips, float Health, float PhysicalDamage, float MagicDamage, float MagicDefense, float PhysicalDefense, float Difficulty, int PalaveLevel, int LoseStoryId, string LoseStoryContent1, string LoseStoryContent2, string LoseStoryContent3)
    {
        mTemplateID = TemplateID;
        mLevel.Add(Level1);
        mLevel.Add(Level2);
        mType = Type;
        mData = Data;
        mIcon = Icon;
        mRules = Rules;
        mReward.Add(Reward1);
        mReward.Add(Reward2);
        mReward.Add(Reward3);
        mTroops = Troops;
        mtips = tips;
        mHealth = Health;
        mPhysicalDamage = PhysicalDamage;
        mMagicDamage = MagicDamage;
        mMagicDefense = MagicDefense;
        mPhysicalDefense = PhysicalDefense;
        mDifficulty = Difficulty;
        mPalaveLevel = PalaveLevel;
        mLoseStoryId = LoseStoryId;
        mLoseStoryContent.Add(LoseStoryContent1);
        mLoseStoryContent.Add(LoseStoryContent2);
        mLoseStoryContent.Add(LoseStoryContent3);
    }


    public int TemplateID
    {
        get
        {
            return mTemplateID;
        }
    }

    public List<int> Levels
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

    public string Data
    {
        get
        {
            return mData;
        }
    }

    public string Icon
    {
        get
        {
            return mIcon;
        }
    }

    public string Rules
    {
        get
        {
            return mRules;
        }
    }

    public List<string> Rewards
    {
        get
        {
            return mReward;
        }
    }

    public string Troops
    {
        get
        {
            return mTroops;
        }
    }

    public string tips
    {
        get
        {
            return mtips;
        }
    }

    public float Health
    {
        get
        {
            return mHealth;
        }
    }

    public float PhysicalDamage
    {
        get
        {
            return mPhysicalDamage;
        }
    }

    public float MagicDamage
    {
        get
        {
            return mMagicDamage;
        }
    }

    public float MagicDefense
    {
        get
        {
            return mMagicDefense;
        }
    }

    public float PhysicalDefense
    {
        get
        {
            return mPhysicalDefense;
        }
    }

    public float Difficulty
    {
        get
        {
            return mDifficulty;
        }
    }

    public int PalaveLevel
    {
        get
        {
            return mPalaveLevel;
        }
    }

    public int LoseStoryId
    {
        get
        {
            return mLoseStoryId;
        }
    }

    public List<string> LoseStoryContents
    {
        get
        {
            return mLoseStoryContent;
        }
    }

    public static LevelTemplate GetTemplate(int TemplateID)
    {
        LevelTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public override void LoadDataSheet(string configData)
    {
        // Clears the table and the derived caches before parsing, so a reload never mixes old and
        // new rows.
        Clear();

        // Null input throws at Trim, and whitespace-only input leaves everything empty.
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }

        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            int TemplateID = int.Parse(row[0]);
            int Level1 = int.Parse(row[1]);
            int Level2 = int.Parse(row[2]);
            int Type = int.Parse(row[3]);
            string Data = row[4];
            string Icon = row[5];
            string Rules = row[6];
            string Reward1 = row[7];
            string Reward2 = row[8];
            string Reward3 = row[9];
            string Troops = row[10];
            string tips = row[11];
            // The six multiplier columns use the base class's ToFloat, while integer columns use
            // int.Parse and throw on bad text.
            float Health = ToFloat(row[12]);
            float PhysicalDamage = ToFloat(row[13]);
            float MagicDamage = ToFloat(row[14]);
            float MagicDefense = ToFloat(row[15]);
            float PhysicalDefense = ToFloat(row[16]);
            float Difficulty = ToFloat(row[17]);
            int PalaveLevel = int.Parse(row[18]);
            int LoseStoryId = int.Parse(row[19]);
            string LoseStoryContent1 = row[20];
            string LoseStoryContent2 = row[21];
            string LoseStoryContent3 = row[22];

            LevelTemplate newTemplate = new LevelTemplate(TemplateID, Level1, Level2, Type, Data, Icon, Rules, Reward1, Reward2, Reward3, Troops, tips, Health, PhysicalDamage, MagicDamage, MagicDefense, PhysicalDefense, Difficulty, PalaveLevel, LoseStoryId, LoseStoryContent1, LoseStoryContent2, LoseStoryContent3);
            // A repeated TemplateID throws and stops the load with the earlier rows kept.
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

    private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, LevelTemplate>> mLevelDic;
    public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, LevelTemplate>> LevelDic
    {
        get 
        {
            if (null == mLevelDic)
            {
                // This call rebuilds all three caches, not only this one.
                InitDic();
            }
            return mLevelDic;
        }
    }

    private static System.Collections.Generic.Dictionary<int, LevelTemplate> mCollectLevelDic;
    public static System.Collections.Generic.Dictionary<int, LevelTemplate> CollectLevelDic
    {
        get 
        {
            if (null == mCollectLevelDic)
            {
                InitDic();
            }
            return mCollectLevelDic; 
        }
    }

    private static System.Collections.Generic.Dictionary<int, int> mBigLevelStarMax;
    public static System.Collections.Generic.Dictionary<int, int> BigLevelStarMax
    {
        get 
        {
            if (null == mBigLevelStarMax)
            {
                InitDic();
            }
            return mBigLevelStarMax; 
        }
    }

    public LevelType LevelType
    {
        get
        {
            return (LevelType)Type;
        }
    }

    public static string LevelNameKey(int bigLevel)
    {
        // For example, bigLevel 4 gives "level_name_4".
        return "level_name_" + bigLevel;
    }

    /// <summary>
    /// Rebuilds all three indexes in full from msTemplates on every call. Called before a load, it
    /// leaves them empty, and they stay empty until the next load's ClearPartial.
    /// </summary>
    public static void InitDic()
    {
        mLevelDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, LevelTemplate>>();
        mCollectLevelDic = new System.Collections.Generic.Dictionary<int, LevelTemplate>();
        mBigLevelStarMax = new System.Collections.Generic.Dictionary<int, int>();
        foreach(LevelTemplate t in msTemplates.Values)
        {
            // Only PlayerAttack and PlayerDefense rows enter LevelDic and the star totals; rows of
            // other types skip this block.
            if (t.LevelType == global::LevelType.PlayerAttack || t.LevelType == global::LevelType.PlayerDefense)
            {
                if (!mLevelDic.ContainsKey(t.Levels[0]))
                {
                    mLevelDic.Add(t.Levels[0], new System.Collections.Generic.Dictionary<int,LevelTemplate>());
                }

                // When two rows share the same big and sub level, the first one enumerated stays
                // in LevelDic and later ones are dropped without error.
                if (!mLevelDic[t.Levels[0]].ContainsKey(t.Levels[1]))
                {
                    mLevelDic[t.Levels[0]].Add(t.Levels[1], t);
                }

                if (!mBigLevelStarMax.ContainsKey(t.Levels[0]))
                {
                    mBigLevelStarMax.Add(t.Levels[0], 0);
                }
                // Each attack or defense row adds three stars, duplicates included; for example, a
                // big level with 5 sub-level rows totals 15.
                mBigLevelStarMax[t.Levels[0]] += 3;
            }

            if (t.LevelType == global::LevelType.Collect)
            {
                // Collect rows are keyed by big level alone, and Add throws if two collect rows
                // share one.
                mCollectLevelDic.Add(t.Levels[0], t);
            }
        }
    }

    public NpcReward GetNpcReward(int star)
    {
        // The star index is one-based: star 1 reads Rewards[0], and values outside 1 to 3 throw
        // ArgumentOutOfRangeException.
        string rStr = Rewards[star - 1];
        // Empty reward text yields a default NpcReward.
        if (rStr.Length == 0)
        {
            return new NpcReward();
        }
        NpcReward reward = new NpcReward(rStr);
        return reward;
    }

    public LevelTemplate NextLevel()
    {
        // LevelDic must hold this row's big level, or this throws KeyNotFoundException. It first
        // tries the next sub level, so (2,5) looks for (2,6).
        if (LevelDic[Levels[0]].ContainsKey(Levels[1] + 1))
        {
            return LevelDic[Levels[0]][Levels[1] + 1];
        }

        // Past the last sub level it moves to sub level 1 of the next big level: (2,5) with no
        // (2,6) returns (3,1), and it throws if big level 3 has no sub level 1.
        if (LevelDic.ContainsKey(Levels[0] + 1))
        {
            return LevelDic[Levels[0] + 1][1];
        }
        // On the final level there is no next one, so the row returns itself; callers must compare
        // the result with the current row to detect the end.
        return this;
    }

    public override void ClearPartial()
    {
        // Nulling all three makes any index getter call InitDic again.
        mLevelDic = null;
        mBigLevelStarMax = null;
        mCollectLevelDic = null;
    }

}
