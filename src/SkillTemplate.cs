/*
 * Loads the skill table into SkillTemplate records kept in the static msTemplates dictionary under
 * their ID. LoadDataSheet clears the table, parses the text with XSheet and reads thirty-nine
 * fixed columns per row; ints go through Int32.Parse and float columns through ToFloat. Names,
 * descriptions and info numbers are stored as short lists rather than separate fields. LevelDics
 * lazily indexes all records by level and then skill type. Info uses that index to take its text
 * from the level-1 record of the same skill type, and InfoParam copies the info numbers into a
 * cached array. ClearPartial resets these caches, and Clear calls it after emptying the table.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 技能表
/// </summary>
public class SkillTemplate : IConfigTemplate
{
    /// <summary>
    /// Built with the parameterless constructor, so its lists are empty and its numbers zero; it
    /// holds no table row.
    /// </summary>
    public static IConfigTemplate msInstance = new SkillTemplate();
    /// <summary>
    /// Shared by all instances; every load replaces its contents, and LevelDics is built from it.
    /// </summary>
    public static Dictionary<int, SkillTemplate> msTemplates = new Dictionary<int, SkillTemplate>();
    private int mTemplateID; //id
    /// <summary>
    /// After the row constructor this list always holds two entries, from columns 1 and 2.
    /// </summary>
    private List<string> mName = new List<string>(); //名称

    /// <summary>
    /// Holds the cells from columns 33 and 34; Info reads index 1, the second of them, from the
    /// level-1 record.
    /// </summary>
    private List<string> mInformation = new List<string>(); //描述

    /// <summary>
    /// Holds the four cells from columns 35 to 38 in order; InfoParam copies them into an array.
    /// </summary>
    private List<string> mInfoNumber = new List<string>();

    private int mUpdateTo; //下行目标
    private int mLevel; //等级（相应的英雄技能等级）
    private int mType; //类型
    private int mTarget; //释放方式
    private int mFavoriteTarget; //优先目标
    private int mAoeTreatment; //群攻治疗
    private int mAoeTreatmentNu; //群攻治疗数量
    private int mAoeTreatmentCd; //群攻治疗目标数值
    private int mDefenceValue; //防御值
    private float mReduceDamage; //生命恢复系数
    private float mDamageUp; //友军提升系数
    private float mBuffTime; //buff持续时间
    private int mMonsterDamage; //怪物伤害
    private int mRoomRange; //宏观作用范围
    private int mBuildingDamage; //建筑物伤害
    private float mBuffRange; //微观范围
    private int mBoomNumber; //爆炸数量
    private int mSummonTwoNumber; //召唤数量1
    private int mBoomDamage; //爆炸伤害
    private int mMagicBulletNumber; //魔法弹数量
    private int mMonstertype; //怪物种类
    private int mSummonTwoMonstertype; //召唤种类2
    private int mMagicBulletPhysicalDamage; //魔法弹物理伤害
    private int mMagicBulletMagicDamage; //魔法弹法术伤害
    private float mPercentA; //系数A
    private float mPercentB; //系数B
    private string mSkillEffect; //技能特效
    private int mCDTime; //基础CD
    private float mInitCDRatio; //初始CD的比分比

    private string mIcon; //技能Icon
    /// <summary>
    /// Null until InfoParam is first read, and null again after ClearPartial.
    /// </summary>
    private string[] mInfoParam = null; //描述传参
    /// <summary>
    /// An empty string marks the cache as unfilled, so if the looked-up text is itself empty, Info
    /// repeats the lookup on every read.
    /// </summary>
    private string mInfo = string.Empty; //描述CN

    private SkillTemplate() //private防止强制生成对象（使用单例类时请务必遵守）
    {
    }

    private SkillTemplate(int TemplateID, string Name1, string Name2, int UpdateTo, int Level, int Type, int Target,
        int FavoriteTarget, int AoeTreatment, int AoeTreatmentNu, int AoeTreatmentCd, int DefenceValue,
        float ReduceDamage, float DamageUp, float BuffTime, int MonsterDamage, int RoomRange, int BuildingDamage,
        float BuffRange, int BoomNumber, int SummonTwoNumber, int BoomDamage, int MagicBulletNumber, int Monstertype,
        int SummonTwoMonstertype, int MagicBulletPhysicalDamage, int MagicBulletMagicDamage, float PercentA,
        float PercentB, string SkillEffect, int CDTime, float InitCDRatio, string Icon, string Information1,
        string Information2, string InfoNumber1, string InfoNumber2, string InfoNumber3, string InfoNumber4)
        //标准的带参构造类，无（提供给代码初始化使用），数量由表格相应列数量决定
    {
        mTemplateID = TemplateID;
        // The list order follows the sheet, so index 0 is the first column of each pair and index
        // 1 the second.
        mName.Add(Name1);
        mName.Add(Name2);
        mUpdateTo = UpdateTo;
        mLevel = Level;
        mType = Type;
        mTarget = Target;
        mFavoriteTarget = FavoriteTarget;
        mAoeTreatment = AoeTreatment;
        mAoeTreatmentNu = AoeTreatmentNu;
        mAoeTreatmentCd = AoeTreatmentCd;
        mDefenceValue = DefenceValue;
        mReduceDamage = ReduceDamage;
        mDamageUp = DamageUp;
        mBuffTime = BuffTime;
        mMonsterDamage = MonsterDamage;
        mRoomRange = RoomRange;
        mBuildingDamage = BuildingDamage;
        mBuffRange = BuffRange;
        mBoomNumber = BoomNumber;
        mSummonTwoNumber = SummonTwoNumber;
        mBoomDamage = BoomDamage;
        mMagicBulletNumber = MagicBulletNumber;
        mMonstertype = Monstertype;
        mSummonTwoMonstertype = SummonTwoMonstertype;
        mMagicBulletPhysicalDamage = MagicBulletPhysicalDamage;
        mMagicBulletMagicDamage = MagicBulletMagicDamage;
        mPercentA = PercentA;
        mPercentB = PercentB;
        mSkillEffect = SkillEffect;
        mCDTime = CDTime;
        mInitCDRatio = InitCDRatio;
        mIcon = Icon;
        mInformation.Add(Information1);
        mInformation.Add(Information2);
        mInfoNumber.Add(InfoNumber1);
        mInfoNumber.Add(InfoNumber2);
        mInfoNumber.Add(InfoNumber3);
        mInfoNumber.Add(InfoNumber4);
    }


    #region Properties

    public int TemplateID //id
    {
        get { return mTemplateID; }
    }

    public List<string> Names //名称
    {
        get { return mName; }
    }

    public int UpdateTo //下行目标
    {
        get { return mUpdateTo; }
    }

    public int Level //等级（相应的英雄技能等级）
    {
        get { return mLevel; }
    }

    public int Type //类型
    {
        get { return mType; }
    }

    public int Target //释放方式
    {
        get { return mTarget; }
    }

    public int FavoriteTarget //优先目标
    {
        get { return mFavoriteTarget; }
    }

    public int AoeTreatment //群攻治疗
    {
        get { return mAoeTreatment; }
    }

    public int AoeTreatmentNu //群攻治疗数量
    {
        get { return mAoeTreatmentNu; }
    }

    public int AoeTreatmentCd //群攻治疗目标数值
    {
        get { return mAoeTreatmentCd; }
    }

    public int DefenceValue //防御值
    {
        get { return mDefenceValue; }
    }

    public float ReduceDamage //生命恢复系数
    {
        get { return mReduceDamage; }
    }

    public float DamageUp //友军提升系数
    {
        get { return mDamageUp; }
    }

    public float BuffTime //buff持续时间
    {
        get { return mBuffTime; }
    }

    public int MonsterDamage //怪物伤害
    {
        get { return mMonsterDamage; }
    }

    public int RoomRange //宏观作用范围
    {
        get { return mRoomRange; }
    }

    public int BuildingDamage //建筑物伤害
    {
        get { return mBuildingDamage; }
    }

    public float BuffRange //微观范围
    {
        get { return mBuffRange; }
    }

    public int BoomNumber //爆炸数量
    {
        get { return mBoomNumber; }
    }

    public int SummonTwoNumber //召唤数量1
    {
        get { return mSummonTwoNumber; }
    }

    public int BoomDamage //爆炸伤害
    {
        get { return mBoomDamage; }
    }

    public int MagicBulletNumber //魔法弹数量
    {
        get { return mMagicBulletNumber; }
    }

    public int Monstertype //怪物种类
    {
        get { return mMonstertype; }
    }

    public int SummonTwoMonstertype //召唤种类2
    {
        get { return mSummonTwoMonstertype; }
    }

    public int MagicBulletPhysicalDamage //魔法弹物理伤害
    {
        get { return mMagicBulletPhysicalDamage; }
    }

    public int MagicBulletMagicDamage //魔法弹法术伤害
    {
        get { return mMagicBulletMagicDamage; }
    }

    public float PercentA //系数A
    {
        get { return mPercentA; }
    }

    public float PercentB //系数B
    {
        get { return mPercentB; }
    }

    public string SkillEffect //技能特效
    {
        get { return mSkillEffect; }
    }

    public int CDTime //基础CD
    {
        get { return mCDTime; }
    }

    public float InitCDRatio //初始CD的比分比
    {
        get { return mInitCDRatio; }
    }

    public string Icon //技能Icon
    {
        get { return mIcon; }
    }

    public List<string> Informations //描述
    {
        get { return mInformation; }
    }

    public List<string> InfoNumbers
    {
        get { return mInfoNumber; }
    }

    #endregion

    #region Methods

    public static SkillTemplate GetTemplate(int TemplateID) //ID为关键字
    {
        SkillTemplate template = null;
        // An unknown ID leaves template null, so callers get null rather than an exception.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    public override void LoadDataSheet(string configData) //解析Sheet数据，与分析表格顺序一致
    {
        // Clearing first also resets LevelDics through ClearPartial; if a later row fails to
        // parse, the rows added before it stay loaded.
        Clear();
        // configData must not be null, because Trim runs before the emptiness check;
        // whitespace-only text leaves the table empty.
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Cells are read by position 0 to 38, so the sheet's columns must keep this order;
            // Int32.Parse throws on a non-numeric or out-of-range cell and stops the load at that
            // row.
            int TemplateID = Int32.Parse(row[0]);
            string Name1 = row[1];
            string Name2 = row[2];
            int UpdateTo = Int32.Parse(row[3]);
            int Level = Int32.Parse(row[4]);
            int Type = Int32.Parse(row[5]);
            int Target = Int32.Parse(row[6]);
            int FavoriteTarget = Int32.Parse(row[7]);
            int AoeTreatment = Int32.Parse(row[8]);
            int AoeTreatmentNu = Int32.Parse(row[9]);
            int AoeTreatmentCd = Int32.Parse(row[10]);
            int DefenceValue = Int32.Parse(row[11]);
            // Columns 12, 13, 14, 18, 27, 28 and 31 hold floats and go through ToFloat; every
            // other numeric column is parsed as an int.
            float ReduceDamage = ToFloat(row[12]);
            float DamageUp = ToFloat(row[13]);
            float BuffTime = ToFloat(row[14]);
            int MonsterDamage = Int32.Parse(row[15]);
            int RoomRange = Int32.Parse(row[16]);
            int BuildingDamage = Int32.Parse(row[17]);
            float BuffRange = ToFloat(row[18]);
            int BoomNumber = Int32.Parse(row[19]);
            int SummonTwoNumber = Int32.Parse(row[20]);
            int BoomDamage = Int32.Parse(row[21]);
            int MagicBulletNumber = Int32.Parse(row[22]);
            int Monstertype = Int32.Parse(row[23]);
            int SummonTwoMonstertype = Int32.Parse(row[24]);
            int MagicBulletPhysicalDamage = Int32.Parse(row[25]);
            int MagicBulletMagicDamage = Int32.Parse(row[26]);
            float PercentA = ToFloat(row[27]);
            float PercentB = ToFloat(row[28]);
            // String cells such as the effect, icon and description texts are stored as the sheet
            // returns them, without parsing.
            string SkillEffect = row[29];
            int CDTime = Int32.Parse(row[30]);
            float InitCDRatio = ToFloat(row[31]);
            string Icon = row[32];
            string Information1 = row[33];
            string Information2 = row[34];
            string InfoNumber1 = row[35];
            string InfoNumber2 = row[36];
            string InfoNumber3 = row[37];
            string InfoNumber4 = row[38];

            SkillTemplate template = new SkillTemplate(TemplateID, Name1, Name2, UpdateTo, Level, Type, Target, FavoriteTarget, AoeTreatment, AoeTreatmentNu, AoeTreatmentCd, DefenceValue, ReduceDamage, DamageUp, BuffTime, MonsterDamage, RoomRange, BuildingDamage, BuffRange, BoomNumber, SummonTwoNumber, BoomDamage, MagicBulletNumber, Monstertype, SummonTwoMonstertype, MagicBulletPhysicalDamage, MagicBulletMagicDamage, PercentA, PercentB, SkillEffect, CDTime, InitCDRatio, Icon, Information1, Information2, InfoNumber1, InfoNumber2, InfoNumber3, InfoNumber4);
            // Add throws on a repeated ID, so each TemplateID must be unique in the sheet.
            msTemplates.Add(TemplateID, template);
        }
    }


    public override void Clear()
    {
        if (msTemplates != null)
            msTemplates.Clear();
        ClearPartial();
    }

    #endregion

    /// <summary>
    /// Shared index from level to skill type to a single record; null means it has not been built
    /// yet or was reset by ClearPartial.
    /// </summary>
    private static Dictionary<int, Dictionary<EHeroSkillType, SkillTemplate>> msLevelDics = null;

    #region Extenstion

    public EHeroSkillType SkillType
    {
        // Any integer casts to the enum, including values with no named member.
        get { return (EHeroSkillType) Type; }
    }

    public static Dictionary<int, Dictionary<EHeroSkillType, SkillTemplate>> LevelDics //技能表的解析
    {
        get
        {
            if (msLevelDics == null)
            {
                // Built in one pass over every loaded record on first read, then reused until
                // ClearPartial sets it back to null.
                msLevelDics = new Dictionary<int, Dictionary<EHeroSkillType, SkillTemplate>>();
                foreach (SkillTemplate template in msTemplates.Values)
                {
                    if (!msLevelDics.ContainsKey(template.Level))
                        msLevelDics.Add(template.Level, new Dictionary<EHeroSkillType, SkillTemplate>());
                    // Only the first record met for a given level and skill type is kept; a later
                    // record with the same pair is skipped without error, so two level-1 rows of
                    // one type leave whichever msTemplates enumerates first.
                    if (!msLevelDics[template.Level].ContainsKey(template.SkillType))
                        msLevelDics[template.Level].Add(template.SkillType, template);
                }
            }
            return msLevelDics;
        }
    }

    public string Info
    {
        get
        {
            if (mInfo.Length == 0)
            {
                // Every level of a skill takes the second description of the level-1 record of its
                // type, which may be a different object from this one; this throws
                // KeyNotFoundException if no level-1 record, or none of this skill type, is
                // loaded.
                mInfo = LevelDics[1][SkillType].Informations[1];
            }
            return mInfo;
        }
    }

    public string[] InfoParam
    {
        get
        {
            if (mInfoParam == null)
            {
                // The array size follows the list, which holds four entries after the row
                // constructor; once built, the array is separate from the list, so later edits to
                // InfoNumbers do not reach it.
                mInfoParam = new string[InfoNumbers.Count];
                for (int i = 0; i < InfoNumbers.Count; i++)
                {
                    mInfoParam[i] = InfoNumbers[i];
                }
            }
            return mInfoParam;
        }
    }

    public override void ClearPartial()
    {
        // Resets this instance's Info and InfoParam caches together with the static LevelDics,
        // which the next read rebuilds from msTemplates.
        mInfoParam = null;
        mInfo = string.Empty;
        msLevelDics = null;
    }

    #endregion
}
