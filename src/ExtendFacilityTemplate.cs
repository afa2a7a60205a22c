/*
 * Loads facility rows of forty-four columns into the static msTemplates table keyed by column 0
 * and returns them by ID through GetTemplate. The loader reads the columns by fixed index, parses
 * the numeric ones and passes everything to the private constructor in the same order. The getters
 * hand the stored values back unchanged; none derives or caches anything, so reading a property
 * has no side effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExtendFacilityTemplate : IConfigTemplate
{
    private int mTemplateID;
    private string mCName;
    private string mName;
    private int mBuildingType;
    private int mType;
    private int mUpdateType;
    private int mUpdateTo;
    private int mLevel;
    private int mUpgradeTime;
    private string mUpgradeCosts;
    private int mGetEXP;
    private int mUpgradeEXP;
    private int mUpgradeConditions;
    private int mBreathMAXNumber;
    private int mBreathCD;
    private int mUpgradeConditionsDargon;
    private int mMaxSatiety;
    private int mAddSatiety;
    private int mReduceSatietyTime;
    private string mBreathDamagePerCent;
    private string mDefenceBreathDamagePerCent;
    private string mBreathDamage;
    private string mDefenceBreathDamage;
    private int mDragonSpeed;
    private int mCountLimit;
    private string mBoxAA;
    private string mBoxAB;
    private string mBoxAC;
    private string mBoxACost;
    private int mBoxAFinishTime;
    private string mBoxBA;
    private string mBoxBB;
    private string mBoxBC;
    private string mBoxBCost;
    private int mBoxBFinishTime;
    private string mBoxCA;
    private string mBoxCB;
    private string mBoxCC;
    private string mBoxCCost;
    private int mBoxCFinishTime;
    private int mShowLevel;
    private string mModel;
    private string mFace;
    private string mSFX;
    /// <summary>
    /// Its fields stay at their defaults because it comes from the parameterless constructor; row
    /// data lives only in msTemplates.
    /// </summary>
    public static IConfigTemplate msInstance = new ExtendFacilityTemplate();
    /// <summary>
    /// Shared by every instance and emptied at the start of each LoadDataSheet before being
    /// refilled.
    /// </summary>
    public static Dictionary<int, ExtendFacilityTemplate> msTemplates = new Dictionary<int, ExtendFacilityTemplate>();
    private ExtendFacilityTemplate() { }

    /// <summary>
    /// 模板对象类的构造函数
    /// </summary>

    private ExtendFacilityTemplate(int TemplateID, string CName, string Name, int BuildingType, int Type, int UpdateType, int UpdateTo, int Level, int UpgradeTime, string UpgradeCosts, int GetEXP, int UpgradeEXP, int UpgradeConditions, int BreathMAXNumber, int BreathCD, int UpgradeConditionsDargon, int MaxSatiety, int AddSatiety, int ReduceSatietyTime, string BreathDamagePerCent, string DefenceBreathDamagePerCent, string BreathDamage, string DefenceBreathDamage, int DragonSpeed, int CountLimit, string BoxAA, string BoxAB, string BoxAC, string BoxACost, int BoxAFinishTime, string BoxBA, string BoxBB, string BoxBC, string BoxBCost, int BoxBFinishTime, string BoxCA, string BoxCB, string BoxCC, string BoxCCost, int BoxCFinishTime, int ShowLevel, string Model, string Face, string SFX)
    {
        // Parameters arrive in sheet column order, 0 through 43, and are copied field for field;
        // keep this order in step with the loader when adding a column.
        mTemplateID = TemplateID;
        mCName = CName;
        mName = Name;
        mBuildingType = BuildingType;
        mType = Type;
        mUpdateType = UpdateType;
        mUpdateTo = UpdateTo;
        mLevel = Level;
        mUpgradeTime = UpgradeTime;
        mUpgradeCosts = UpgradeCosts;
        mGetEXP = GetEXP;
        mUpgradeEXP = UpgradeEXP;
        mUpgradeConditions = UpgradeConditions;
        mBreathMAXNumber = BreathMAXNumber;
        mBreathCD = BreathCD;
        mUpgradeConditionsDargon = UpgradeConditionsDargon;
        mMaxSatiety = MaxSatiety;
        mAddSatiety = AddSatiety;
        mReduceSatietyTime = ReduceSatietyTime;
        mBreathDamagePerCent = BreathDamagePerCent;
        mDefenceBreathDamagePerCent = DefenceBreathDamagePerCent;
        mBreathDamage = BreathDamage;
        mDefenceBreathDamage = DefenceBreathDamage;
        mDragonSpeed = DragonSpeed;
        mCountLimit = CountLimit;
        mBoxAA = BoxAA;
        mBoxAB = BoxAB;
        mBoxAC = BoxAC;
        mBoxACost = BoxACost;
        mBoxAFinishTime = BoxAFinishTime;
        mBoxBA = BoxBA;
        mBoxBB = BoxBB;
        mBoxBC = BoxBC;
        mBoxBCost = BoxBCost;
        mBoxBFinishTime = BoxBFinishTime;
        mBoxCA = BoxCA;
        mBoxCB = BoxCB;
        mBoxCC = BoxCC;
        mBoxCCost = BoxCCost;
        mBoxCFinishTime = BoxCFinishTime;
        mShowLevel = ShowLevel;
        mModel = Model;
        mFace = Face;
        mSFX = SFX;
    }

    public int TemplateID
    {
        // Column 0, which is also the key under which the row is stored in msTemplates.
        get
        {
            return mTemplateID;
        }
    }
    //中文名
    public string CName
    {
        get
        {
            // Columns 1 and 2 are stored as read, with no check on their content.
            return mCName;
        }
    }
    //外语名
    public string Name
    {
        get
        {
            return mName;
        }
    }

    public int BuildingType
    {
        // Raw integer from column 3; this class attaches no meaning to particular values.
        get
        {
            return mBuildingType;
        }
    }
    //类别
    public int Type
    {
        get
        {
            return mType;
        }
    }
    //升级扩充类型
    public int UpdateType
    {
        get
        {
            return mUpdateType;
        }
    }

    public int UpdateTo
    {
        // Column 6 as an integer; nothing here resolves it to another template.
        get
        {
            return mUpdateTo;
        }
    }
    //当前等级
    public int Level
    {
        get
        {
            return mLevel;
        }
    }
    //升级时间
    public int UpgradeTime
    {
        get
        {
            return mUpgradeTime;
        }
    }
    //升级消耗
    public string UpgradeCosts
    {
        get
        {
            // Column 9 is stored as text; this class never parses the cost format.
            return mUpgradeCosts;
        }
    }
    //升级获得经验
    public int GetEXP
    {
        get
        {
            return mGetEXP;
        }
    }
    //升级所需经验
    public int UpgradeEXP
    {
        get
        {
            return mUpgradeEXP;
        }
    }
    //升级条件
    public int UpgradeConditions
    {
        get
        {
            return mUpgradeConditions;
        }
    }
    //单次喷吐最大数
    public int BreathMAXNumber
    {
        get
        {
            // Columns 13 to 18 are all integers, so a blank cell in any of them fails the whole
            // load at int.Parse.
            return mBreathMAXNumber;
        }
    }
    //喷吐CD
    public int BreathCD
    {
        get
        {
            return mBreathCD;
        }
    }
    //龙族升级条件(升级龙巢)
    public int UpgradeConditionsDargon
    {
        get
        {
            return mUpgradeConditionsDargon;
        }
    }
    //饱食度上限
    public int MaxSatiety
    {
        get
        {
            return mMaxSatiety;
        }
    }
    //每次增加饱食度
    public int AddSatiety
    {
        get
        {
            return mAddSatiety;
        }
    }
    //饱食度自动减少时间
    public int ReduceSatietyTime
    {
        get
        {
            return mReduceSatietyTime;
        }
    }
    //对城市喷吐伤害系数
    public string BreathDamagePerCent
    {
        get
        {
            // Columns 19 to 22 are kept as text, unlike the integer columns around them, so any
            // numeric use needs parsing outside this class.
            return mBreathDamagePerCent;
        }
    }
    //对要塞喷吐伤害系数
    public string DefenceBreathDamagePerCent
    {
        get
        {
            return mDefenceBreathDamagePerCent;
        }
    }
    //独眼城喷吐伤害数值
    public string BreathDamage
    {
        get
        {
            return mBreathDamage;
        }
    }
    //要塞喷吐对本体伤害基数
    public string DefenceBreathDamage
    {
        get
        {
            return mDefenceBreathDamage;
        }
    }
    //龙移动速度
    public int DragonSpeed
    {
        get
        {
            // Columns 23 and 24 are integers that sit between the text groups of columns 19–22 and
            // 25–28.
            return mDragonSpeed;
        }
    }
    //持有数量上限
    public int CountLimit
    {
        get
        {
            return mCountLimit;
        }
    }
    //宝箱1等级ID
    public string BoxAA
    {
        get
        {
            // The three box groups each span five consecutive columns in the same layout: A uses
            // 25 to 29, B uses 30 to 34 and C uses 35 to 39. Only the last column of each group,
            // the finish time, is parsed as an integer.
            return mBoxAA;
        }
    }
    //宝箱1等级3个概率ID
    public string BoxAB
    {
        get
        {
            return mBoxAB;
        }
    }
    //宝箱1所需用于开锁的道具ID
    public string BoxAC
    {
        get
        {
            return mBoxAC;
        }
    }
    //宝箱1开锁消耗宝石数量
    public string BoxACost
    {
        get
        {
            return mBoxACost;
        }
    }
    //宝箱完成开始时间(最小值)
    public int BoxAFinishTime
    {
        get
        {
            return mBoxAFinishTime;
        }
    }
    //宝箱2等级ID
    public string BoxBA
    {
        get
        {
            return mBoxBA;
        }
    }
    //宝箱2等级3个概率ID
    public string BoxBB
    {
        get
        {
            return mBoxBB;
        }
    }
    //宝箱2所需用于开锁的道具ID
    public string BoxBC
    {
        get
        {
            return mBoxBC;
        }
    }
    //宝箱2开锁消耗宝石数量
    public string BoxBCost
    {
        get
        {
            return mBoxBCost;
        }
    }
    //宝箱完成开始时间(二段)
    public int BoxBFinishTime
    {
        get
        {
            return mBoxBFinishTime;
        }
    }
    //宝箱3等级ID
    public string BoxCA
    {
        get
        {
            return mBoxCA;
        }
    }
    //宝箱3等级3个概率ID
    public string BoxCB
    {
        get
        {
            return mBoxCB;
        }
    }
    //宝箱3所需用于开锁的道具ID
    public string BoxCC
    {
        get
        {
            return mBoxCC;
        }
    }
    //宝箱3开锁消耗宝石数量
    public string BoxCCost
    {
        get
        {
            return mBoxCCost;
        }
    }
    //宝箱完成开始时间(峰值)
    public int BoxCFinishTime
    {
        get
        {
            return mBoxCFinishTime;
        }
    }
    //显示层级
    public int ShowLevel
    {
        get
        {
            // Column 40, the last integer column; columns 41 to 43 after it are text.
            return mShowLevel;
        }
    }
    //模型
    public string Model
    {
        get
        {
            return mModel;
        }
    }
    //界面模型
    public string Face
    {
        get
        {
            return mFace;
        }
    }
    //音效
    public string SFX
    {
        get
        {
            // Column 43 is the last one the loader reads, so each row needs at least forty-four
            // cells.
            return mSFX;
        }
    }

    public static ExtendFacilityTemplate GetTemplate(int TemplateID)
    {
        ExtendFacilityTemplate InfoTemplate = null;
        // Returns null when the ID is absent, since TryGetValue leaves the default in place.
        msTemplates.TryGetValue(TemplateID, out InfoTemplate);
        return InfoTemplate;
    }

    //载入  数据
    public override void LoadDataSheet(string configData)
    {
        // Clearing first is what lets a reload succeed; without it, every ID already present would
        // make Add throw.
        Clear();
        // The Trim call dereferences configData, so null throws here; whitespace-only text returns
        // with an empty table.
        if (string.IsNullOrEmpty(configData.Trim())) return;
        XSheet templateSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in templateSheet.Rows)
        {
            // Integer columns are 0, 3 to 8, 10 to 18, 23, 24, 29, 34, 39 and 40. An empty or
            // non-numeric cell in any of them throws FormatException and stops the load with the
            // earlier rows already added.
            int iTemplateID = int.Parse(row[0]);
            string CName = row[1];
            string Name = row[2];
            int BuildingType = int.Parse(row[3]);
            int Type = int.Parse(row[4]);
            int UpdateType = int.Parse(row[5]);
            int UpdateTo = int.Parse(row[6]);
            int Level = int.Parse(row[7]);
            int UpgradeTime = int.Parse(row[8]);
            string UpgradeCosts = row[9];
            int GetEXP = int.Parse(row[10]);
            int UpgradeEXP = int.Parse(row[11]);
            int UpgradeConditions = int.Parse(row[12]);
            int BreathMAXNumber = int.Parse(row[13]);
            int BreathCD = int.Parse(row[14]);
            int UpgradeConditionsDargon = int.Parse(row[15]);
            int MaxSatiety = int.Parse(row[16]);
            int AddSatiety = int.Parse(row[17]);
            int ReduceSatietyTime = int.Parse(row[18]);
            string BreathDamagePerCent = row[19];
            string DefenceBreathDamagePerCent = row[20];
            string BreathDamage = row[21];
            string DefenceBreathDamage = row[22];
            int DragonSpeed = int.Parse(row[23]);
            int CountLimit = int.Parse(row[24]);
            string BoxAA = row[25];
            string BoxAB = row[26];
            string BoxAC = row[27];
            string BoxACost = row[28];
            int BoxAFinishTime = int.Parse(row[29]);
            string BoxBA = row[30];
            string BoxBB = row[31];
            string BoxBC = row[32];
            string BoxBCost = row[33];
            int BoxBFinishTime = int.Parse(row[34]);
            string BoxCA = row[35];
            string BoxCB = row[36];
            string BoxCC = row[37];
            string BoxCCost = row[38];
            int BoxCFinishTime = int.Parse(row[39]);
            int ShowLevel = int.Parse(row[40]);
            string Model = row[41];
            string Face = row[42];
            string SFX = row[43];
            // Arguments mirror the column order read above; because many neighbouring parameters
            // share a type, a slip here would swap values without any compile error.
            ExtendFacilityTemplate InfoTemplate = new ExtendFacilityTemplate(iTemplateID, CName, Name, BuildingType, Type, UpdateType, UpdateTo, Level, UpgradeTime, UpgradeCosts, GetEXP, UpgradeEXP, UpgradeConditions, BreathMAXNumber, BreathCD, UpgradeConditionsDargon, MaxSatiety, AddSatiety, ReduceSatietyTime, BreathDamagePerCent, DefenceBreathDamagePerCent, BreathDamage, DefenceBreathDamage, DragonSpeed, CountLimit, BoxAA, BoxAB, BoxAC, BoxACost, BoxAFinishTime, BoxBA, BoxBB, BoxBC, BoxBCost, BoxBFinishTime, BoxCA, BoxCB, BoxCC, BoxCCost, BoxCFinishTime, ShowLevel, Model, Face, SFX);
            // A repeated ID in the sheet makes Add throw ArgumentException, leaving the earlier
            // rows in the table.
            msTemplates.Add(iTemplateID, InfoTemplate);
        }

    }
    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }
        // ClearPartial is not overridden in this class, so the inherited version runs.
        ClearPartial();
    }



}
