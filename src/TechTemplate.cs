/*
 * Turns the rows of a parsed tech sheet into TechTemplate records kept in the static msTemplates
 * table, keyed by TemplateID. On first use, InitTechDic reads that table into several indexes:
 * monster and building tech by tech type and level, the distinct tech types per target type, and
 * the default tech type per target. Rows whose Condition is false are left out of these indexes.
 * The isLoad flag guards the indexes, so the first index accessor read after LoadDataSheet decides
 * what they contain. The instance helpers IsMaxLevel and NextLevelTemplate look up Level + 1 in
 * the same tech type.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TechTemplate : IConfigTemplate
{
    #region Sheet Variables
    /// <summary>
    /// Key of the record in msTemplates; a repeated id in the sheet makes LoadDataSheet throw at
    /// Add.
    /// </summary>
    private int mTemplateID;
    private string mNameKey;
    private int mObjectTypeId;
    private int mTargetTypeId;
    private int mTechTypeId;
    private int mLevel;
    /// <summary>
    /// Kept as the raw cell text; nothing here parses it.
    /// </summary>
    private string mUpgradeCost;
    private int mUpgradeTime;
    private int mAddHealth;
    private int mAddDamage;
    private int mAddAOEDamage;
    private int mPhysicalDefense;
    private int mMagicDefense;
    private int mRange;
    private int mAttackInterval;
    private int mAddSpeed;
    private int mProbability;
    private int mPercent;
    private int mShield;
    private int mDuration;
    private int mInterval;
    private int mAOERange;
    private int mMinRange;
    private int mDot;
    /// <summary>
    /// Always holds two entries, Amount1 then Amount2, appended by the constructor; Amounts hands
    /// out this same list, so changes a caller makes to it are seen by every reader.
    /// </summary>
    private List<int> mAmount = new List<int>();
    private int mPumpkinDamage;
    /// <summary>
    /// Two entries in column order: BuffID1 at index 0, BuffID2 at index 1.
    /// </summary>
    private List<int> mBuffID = new List<int>();
    private int mAttackID;
    private int mMonsterID;
    private int mUnlockPalaceLevel;
    private int mUpgradeTargetLevel;
    private string mIconAtlas;
    private string mIcon;
    private string mInfoKey;
    /// <summary>
    /// Five entries taken from columns 36 to 40, in that order; InfoParamValue copies them into an
    /// array.
    /// </summary>
    private List<string> mInfoParam = new List<string>();
    /// <summary>
    /// False keeps the row in msTemplates and GetTemplate but leaves it out of every index
    /// InitTechDic builds.
    /// </summary>
    private bool mCondition;
    /// <summary>
    /// A value of zero makes this row's tech type the default for its target type in InitTechDic.
    /// </summary>
    private int mSequenceID;
    private int mLevelID;
    #endregion
    /// <summary>
    /// Built on the first read of InfoParamValue and then reused, so later edits to the InfoParams
    /// list do not reach it.
    /// </summary>
    private string[] mInfoParamValue;

    /// <summary>
    /// Used only to create msInstance, an object that gives access to the instance methods
    /// LoadDataSheet and Clear.
    /// </summary>
    private TechTemplate()
    {
    }

    /// <summary>
    /// Copies each column value into its field; the paired and numbered arguments are appended to
    /// their lists in argument order, so index 0 is always the first column.
    /// </summary>
    private TechTemplate(int TemplateID, string NameKey, int ObjectTypeId, int TargetTypeId, int TechTypeId, int Level, string UpgradeCost, int UpgradeTime, int AddHealth, int AddDamage, int AddAOEDamage, int PhysicalDefense, int MagicDefense, int Range, int AttackInterval, int AddSpeed, int Probability, int Percent, int Shield, int Duration, int Interval, int AOERange, int MinRange, int Dot, int Amount1, int Amount2, int PumpkinDamage, int BuffID1, int BuffID2, int AttackID, int MonsterID, int UnlockPalaceLevel, int UpgradeTargetLevel, string IconAtlas, string Icon, string InfoKey, string InfoParam1, string InfoParam2, string InfoParam3, string InfoParam4, string InfoParam5, bool Condition, int SequenceID, int LevelID)
    {
        mTemplateID = TemplateID;
        mNameKey = NameKey;
        mObjectTypeId = ObjectTypeId;
        mTargetTypeId = TargetTypeId;
        mTechTypeId = TechTypeId;
        mLevel = Level;
        mUpgradeCost = UpgradeCost;
        mUpgradeTime = UpgradeTime;
        mAddHealth = AddHealth;
        mAddDamage = AddDamage;
        mAddAOEDamage = AddAOEDamage;
        mPhysicalDefense = PhysicalDefense;
        mMagicDefense = MagicDefense;
        mRange = Range;
        mAttackInterval = AttackInterval;
        mAddSpeed = AddSpeed;
        mProbability = Probability;
        mPercent = Percent;
        mShield = Shield;
        mDuration = Duration;
        mInterval = Interval;
        mAOERange = AOERange;
        mMinRange = MinRange;
        mDot = Dot;
        mAmount.Add(Amount1);
        mAmount.Add(Amount2);
        mPumpkinDamage = PumpkinDamage;
        mBuffID.Add(BuffID1);
        mBuffID.Add(BuffID2);
        mAttackID = AttackID;
        mMonsterID = MonsterID;
        mUnlockPalaceLevel = UnlockPalaceLevel;
        mUpgradeTargetLevel = UpgradeTargetLevel;
        mIconAtlas = IconAtlas;
        mIcon = Icon;
        mInfoKey = InfoKey;
        mInfoParam.Add(InfoParam1);
        mInfoParam.Add(InfoParam2);
        mInfoParam.Add(InfoParam3);
        mInfoParam.Add(InfoParam4);
        mInfoParam.Add(InfoParam5);
        mCondition = Condition;
        mSequenceID = SequenceID;
        mLevelID = LevelID;
    }


    public int TemplateID { get { return mTemplateID; } }
    public string NameKey { get { return mNameKey; } }
    public int ObjectTypeId { get { return mObjectTypeId; } }
    public int TargetTypeId { get { return mTargetTypeId; } }
    public int TechTypeId { get { return mTechTypeId; } }
    public int Level { get { return mLevel; } }
    public string UpgradeCost { get { return mUpgradeCost; } }
    public int UpgradeTime { get { return mUpgradeTime; } }
    public int AddHealth { get { return mAddHealth; } }
    public int AddDamage { get { return mAddDamage; } }
    public int AddAOEDamage { get { return mAddAOEDamage; } }
    public int PhysicalDefense { get { return mPhysicalDefense; } }
    public int MagicDefense { get { return mMagicDefense; } }
    public int Range { get { return mRange; } }
    public int AttackInterval { get { return mAttackInterval; } }
    public int AddSpeed { get { return mAddSpeed; } }
    public int Probability { get { return mProbability; } }
    public int Percent { get { return mPercent; } }
    public int Shield { get { return mShield; } }
    public int Duration { get { return mDuration; } }
    public int Interval { get { return mInterval; } }
    public int AOERange { get { return mAOERange; } }
    public int MinRange { get { return mMinRange; } }
    public int Dot { get { return mDot; } }
    public List<int> Amounts { get { return mAmount; } }
    public int PumpkinDamage { get { return mPumpkinDamage; } }
    public List<int> BuffIDs { get { return mBuffID; } }
    public int AttackID { get { return mAttackID; } }
    public int MonsterID { get { return mMonsterID; } }
    public int UnlockPalaceLevel { get { return mUnlockPalaceLevel; } }
    public int UpgradeTargetLevel { get { return mUpgradeTargetLevel; } }
    public string IconAtlas { get { return mIconAtlas; } }
    public string Icon { get { return mIcon; } }
    public string InfoKey { get { return mInfoKey; } }
    public List<string> InfoParams { get { return mInfoParam; } }
    public bool Condition { get { return mCondition; } }
    public int SequenceID { get { return mSequenceID; } }
    public int LevelID { get { return mLevelID; } }

    /// <summary>
    /// Returns null when the id is absent, because TryGetValue leaves ret at its default.
    /// </summary>
    public static TechTemplate GetTemplate(int TemplateID)
    {
        TechTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    /// <summary>
    /// An empty record whose properties hold only defaults; its LoadDataSheet and Clear work on the
    /// static msTemplates, not on this object's fields.
    /// </summary>
    public static IConfigTemplate msInstance = new TechTemplate();
    /// <summary>
    /// Every loaded row, including those whose Condition is false; the tech indexes are built from
    /// its Values.
    /// </summary>
    public static Dictionary<int, TechTemplate> msTemplates = new Dictionary<int, TechTemplate>();
    /// <summary>
    /// Calls Clear first, so a reload replaces the table and does not merge into it. configData
    /// must not be null, because Trim runs before the emptiness check, and text that is only
    /// whitespace leaves the table empty.
    /// </summary>
    public override void LoadDataSheet(string configData)
    {
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet xSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in xSheet.Rows)
        {
            // Columns are read by fixed position, 0 to 43. A cell that int.Parse rejects throws
            // and stops the load, while the rows added before it stay in msTemplates.
            int TemplateID = int.Parse(row[0]);
            string NameKey = row[1];
            int ObjectTypeId = int.Parse(row[2]);
            int TargetTypeId = int.Parse(row[3]);
            int TechTypeId = int.Parse(row[4]);
            int Level = int.Parse(row[5]);
            string UpgradeCost = row[6];
            int UpgradeTime = int.Parse(row[7]);
            int AddHealth = int.Parse(row[8]);
            int AddDamage = int.Parse(row[9]);
            int AddAOEDamage = int.Parse(row[10]);
            int PhysicalDefense = int.Parse(row[11]);
            int MagicDefense = int.Parse(row[12]);
            int Range = int.Parse(row[13]);
            int AttackInterval = int.Parse(row[14]);
            int AddSpeed = int.Parse(row[15]);
            int Probability = int.Parse(row[16]);
            int Percent = int.Parse(row[17]);
            int Shield = int.Parse(row[18]);
            int Duration = int.Parse(row[19]);
            int Interval = int.Parse(row[20]);
            int AOERange = int.Parse(row[21]);
            int MinRange = int.Parse(row[22]);
            int Dot = int.Parse(row[23]);
            int Amount1 = int.Parse(row[24]);
            int Amount2 = int.Parse(row[25]);
            int PumpkinDamage = int.Parse(row[26]);
            int BuffID1 = int.Parse(row[27]);
            int BuffID2 = int.Parse(row[28]);
            int AttackID = int.Parse(row[29]);
            int MonsterID = int.Parse(row[30]);
            int UnlockPalaceLevel = int.Parse(row[31]);
            int UpgradeTargetLevel = int.Parse(row[32]);
            string IconAtlas = row[33];
            string Icon = row[34];
            string InfoKey = row[35];
            string InfoParam1 = row[36];
            string InfoParam2 = row[37];
            string InfoParam3 = row[38];
            string InfoParam4 = row[39];
            string InfoParam5 = row[40];
            // True only for the exact lowercase text "true"; cells such as "True" or "1" give
            // false.
            bool Condition = "true" == row[41];
            int SequenceID = int.Parse(row[42]);
            int LevelID = int.Parse(row[43]);
            TechTemplate aTemplate = new TechTemplate(TemplateID, NameKey, ObjectTypeId, TargetTypeId, TechTypeId, Level, UpgradeCost, UpgradeTime, AddHealth, AddDamage, AddAOEDamage, PhysicalDefense, MagicDefense, Range, AttackInterval, AddSpeed, Probability, Percent, Shield, Duration, Interval, AOERange, MinRange, Dot, Amount1, Amount2, PumpkinDamage, BuffID1, BuffID2, AttackID, MonsterID, UnlockPalaceLevel, UpgradeTargetLevel, IconAtlas, Icon, InfoKey, InfoParam1, InfoParam2, InfoParam3, InfoParam4, InfoParam5, Condition, SequenceID, LevelID);
            // Dictionary.Add throws ArgumentException when two rows share a TemplateID.
            msTemplates.Add(TemplateID, aTemplate);
        }
    }

    /// <summary>
    /// Empties the shared dictionary in place, so anyone holding msTemplates sees it empty; the six
    /// index dictionaries are separate objects, and this method leaves them untouched.
    /// </summary>
    public override void Clear()
    {
        if (msTemplates != null)
            msTemplates.Clear();
        ClearPartial();
    }

    /// <summary>
    /// A plain cast, so an id with no matching EObjectType member still converts without error.
    /// </summary>
    public EObjectType ObjectType { get { return (EObjectType)ObjectTypeId; } }
    public int TechType { get { return TechTypeId; } }
    /// <summary>
    /// Asks GameGui.GetAtlas again on every read; nothing is cached here.
    /// </summary>
    public UIAtlas AtlasIcon { get { return GameGui.GetAtlas(IconAtlas); } }
    public string[] InfoParamValue
    {
        get
        {
            // A null array means it has not been built yet; after the first build the same array
            // is returned every time.
            if (mInfoParamValue == null)
            {
                mInfoParamValue = new string[InfoParams.Count];
                for (int i = 0; i < InfoParams.Count; i++)
                {
                    mInfoParamValue[i] = InfoParams[i];
                }
            }
            return mInfoParamValue;
        }
    }

    /// <summary>
    /// A template of type Building is checked against BuildingTechDic, and any other object type
    /// against MonsterTechDic. The result is true when that tech type has no level Level + 1; for
    /// example, if levels 1 to 3 exist, Level 3 gives true and Level 2 gives false. Reading
    /// useDic[TechType] throws KeyNotFoundException when the index has no entry for that tech type.
    /// </summary>
    public bool IsMaxLevel
    {
        get
        {
            Dictionary<int, Dictionary<int, TechTemplate>> useDic = ObjectType == EObjectType.Building ? BuildingTechDic : MonsterTechDic;
            return !useDic[TechType].ContainsKey(Level + 1);
        }
    }

    /// <summary>
    /// At max level this returns the template itself, not null, so callers must use IsMaxLevel to
    /// tell whether an upgrade exists.
    /// </summary>
    public TechTemplate NextLevelTemplate
    {
        get
        {
            Dictionary<int, Dictionary<int, TechTemplate>> useDic = ObjectType == EObjectType.Building ? BuildingTechDic : MonsterTechDic;
            if (IsMaxLevel)
                return this;
            return useDic[TechType][Level + 1];
        }
    }

    /// <summary>
    /// Maps tech type to a second dictionary that maps level to template, for monster rows only; it
    /// is built on first read if isLoad is still false.
    /// </summary>
    public static Dictionary<int, Dictionary<int, TechTemplate>> MonsterTechDic
    {
        get
        {
            if (!isLoad)
                InitTechDic();
            return mMonsterTechDic;
        }
    }

    /// <summary>
    /// Holds every row whose ObjectType is not Monster, with the same tech type and level nesting
    /// as MonsterTechDic.
    /// </summary>
    public static Dictionary<int, Dictionary<int, TechTemplate>> BuildingTechDic
    {
        get
        {
            if (!isLoad)
                InitTechDic();
            return mBuildingTechDic;
        }
    }

    /// <summary>
    /// Maps each monster type to its distinct tech types, listed in the order msTemplates.Values
    /// returned them.
    /// </summary>
    public static Dictionary<EMonsterType, List<int>> MonsterTypesDic
    {
        get
        {
            if (!isLoad)
                InitTechDic();
            return mMonsterTypesDic;
        }
    }

    /// <summary>
    /// Maps each building type to its distinct tech types, built the same way as MonsterTypesDic.
    /// </summary>
    public static Dictionary<EBuildingType, List<int>> BuildingTypesDic
    {
        get
        {
            if (!isLoad)
                InitTechDic();
            return mBuildingTypesDic;
        }
    }


    /// <summary>
    /// Sets isLoad before filling the indexes, so a second call returns at once. It creates all six
    /// dictionaries anew and fills them in a single pass over msTemplates.Values.
    /// </summary>
    private static void InitTechDic()
    {
        if (isLoad)
            return;
        isLoad = true;
        mMonsterTechDic = new Dictionary<int, Dictionary<int, TechTemplate>>();
        mBuildingTechDic = new Dictionary<int, Dictionary<int, TechTemplate>>();
        mMonsterTypesDic = new Dictionary<EMonsterType, List<int>>();
        mBuildingTypesDic = new Dictionary<EBuildingType, List<int>>();
        mBuildingDefaultTechDic = new Dictionary<EBuildingType, int>();
        mMonsterDefaultTechDic = new Dictionary<EMonsterType, int>();
        foreach (TechTemplate template in msTemplates.Values)
        {
            if (!template.Condition)
                continue;
            // Only Monster goes to the monster index; every other object type goes to the building
            // index.
            Dictionary<int, Dictionary<int, TechTemplate>> useDic = template.ObjectType == EObjectType.Monster ? mMonsterTechDic : mBuildingTechDic;
            if (!useDic.ContainsKey(template.TechType))
                useDic.Add(template.TechType, new Dictionary<int, TechTemplate>());
            // Add throws if two rows with Condition true share both tech type and level.
            useDic[template.TechType].Add(template.Level, template);

            if (template.ObjectType == EObjectType.Monster)
            {
                // For monster rows, TargetTypeId is read as an EMonsterType; for all other rows,
                // at 333, it is read as an EBuildingType.
                EMonsterType monsterType = (EMonsterType)template.TargetTypeId;

                if (!mMonsterTypesDic.ContainsKey(monsterType))
                    mMonsterTypesDic.Add(monsterType, new List<int>());
                // The Contains check keeps each tech type listed once per target type, even when
                // the tech type has many levels.
                if (!mMonsterTypesDic[monsterType].Contains(template.TechType))
                    mMonsterTypesDic[monsterType].Add(template.TechType);
                // The indexer overwrites, so when several rows for one monster type have
                // SequenceID 0, the last one iterated decides the default.
                if (template.SequenceID == 0)
                    mMonsterDefaultTechDic[monsterType] = template.TechType;
            }
            else
            {
                EBuildingType buildingType = (EBuildingType)template.TargetTypeId;
                if (!mBuildingTypesDic.ContainsKey(buildingType))
                    mBuildingTypesDic.Add(buildingType, new List<int>());
                if (!mBuildingTypesDic[buildingType].Contains(template.TechType))
                    mBuildingTypesDic[buildingType].Add(template.TechType);
                // Same overwrite rule as for monsters: the last building row with SequenceID 0
                // wins for its building type.
                if (template.SequenceID == 0)
                    mBuildingDefaultTechDic[buildingType] = template.TechType;
            }
        }
    }


    /// <summary>
    /// Returns -1 when the type has no default. It runs InitTechDic first if none of the lazy
    /// accessors has done so yet.
    /// </summary>
    public static int GetDefaultTechBuilding(EBuildingType type)
    {
        if (!isLoad)
            InitTechDic();
        if (mBuildingDefaultTechDic.ContainsKey(type))
            return mBuildingDefaultTechDic[type];
        else
            return -1;
    }


    /// <summary>
    /// Same contract as GetDefaultTechBuilding: -1 when there is no default, and it runs
    /// InitTechDic first if needed.
    /// </summary>
    public static int GetDefaultTechMonster(EMonsterType type)
    {
        if (!isLoad)
            InitTechDic();
        if (mMonsterDefaultTechDic.ContainsKey(type))
            return mMonsterDefaultTechDic[type];
        else
            return -1;
    }


    /// <summary>
    /// Scans MonsterTypesDic in enumeration order and returns the first monster type whose list
    /// contains techType. When none matches, it logs an error and returns EMonsterType.Orc, which
    /// the caller cannot tell apart from a real match.
    /// </summary>
    public static EMonsterType GetMonsterType(int techType)
    {
        foreach (KeyValuePair<EMonsterType, List<int>> pair in MonsterTypesDic)
        {
            if (pair.Value.Contains(techType))
                return pair.Key;
        }
        Debug.LogError(string.Format("cant find {0} in monstersTechs", techType));
        return EMonsterType.Orc;
    }

    /// <summary>
    /// This and the five dictionaries below stay null until InitTechDic runs; the public accessors
    /// and the two GetDefault methods call it first.
    /// </summary>
    private static Dictionary<int, Dictionary<int, TechTemplate>> mMonsterTechDic;
    private static Dictionary<int, Dictionary<int, TechTemplate>> mBuildingTechDic;
    private static Dictionary<EMonsterType, List<int>> mMonsterTypesDic;
    private static Dictionary<EBuildingType, List<int>> mBuildingTypesDic;
    private static Dictionary<EBuildingType, int> mBuildingDefaultTechDic;
    private static Dictionary<EMonsterType, int> mMonsterDefaultTechDic;

    /// <summary>
    /// Becomes true once InitTechDic starts; while it is true, the accessors return the indexes as
    /// built then, even if msTemplates has been reloaded since.
    /// </summary>
    private static bool isLoad = false;
}
