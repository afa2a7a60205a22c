/*
 * Loads the summon configuration table into SummonHeroTemplate records kept in the static
 * msTemplates dictionary under their ID. LoadDataSheet clears the table, parses the text with
 * XSheet and reads fifteen fixed columns per row. Thirteen of them are parsed as ints, and the two
 * item columns are kept as raw text. GetTemplate looks records up by ID. The class adds no derived
 * values; Clear runs the inherited ClearPartial because this class does not override it.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 召唤配置参数表
/// </summary>
public class SummonHeroTemplate : IConfigTemplate
{
    /// <summary>
    /// Built with the parameterless constructor, so all fields keep default values and it holds no
    /// table row.
    /// </summary>
    public static IConfigTemplate msInstance = new SummonHeroTemplate();
    /// <summary>
    /// Shared by all instances; a load replaces its whole contents rather than merging.
    /// </summary>
    public static Dictionary<int, SummonHeroTemplate> msTemplates = new Dictionary<int, SummonHeroTemplate>();
    private int mTemplateID; //表格id
    private int mPlatform; //召唤平台
    private int mSummonType; //召唤类型
    private int mSummonModel; //召唤模式
    private int mOpenNumber; //开启数量
    private string mOpenItemA; //开启物品A
    private string mOpenItemB; //开启物品B
    private int mBoxProbability; //光盒概率
    private int mLuckyValueIncrease; //提升幸运值
    private int mCooldownTime; //冷却时间
    private int mCrystalCost; //水晶消耗
    private int mBloodStoneCost; //血钻消耗
    private int mLuckyNumber; //幸运值阈值
    private int mActvityResource; //活动额外资源
    private int mDiscountRate; //折扣比例

    private SummonHeroTemplate() //private防止强制生成对象（使用单例类时请务必遵守）
    {
    }

    private SummonHeroTemplate(int TemplateID, int Platform, int SummonType, int SummonModel, int OpenNumber,
        string OpenItemA, string OpenItemB, int BoxProbability, int LuckyValueIncrease, int CooldownTime,
        int CrystalCost, int BloodStoneCost, int LuckyNumber, int ActvityResource,
        int DiscountRate) //标准的带参构造类，无（提供给代码初始化使用），数量由表格相应列数量决定
    {
        mTemplateID = TemplateID;
        mPlatform = Platform;
        mSummonType = SummonType;
        mSummonModel = SummonModel;
        mOpenNumber = OpenNumber;
        mOpenItemA = OpenItemA;
        mOpenItemB = OpenItemB;
        mBoxProbability = BoxProbability;
        mLuckyValueIncrease = LuckyValueIncrease;
        mCooldownTime = CooldownTime;
        mCrystalCost = CrystalCost;
        mBloodStoneCost = BloodStoneCost;
        mLuckyNumber = LuckyNumber;
        mActvityResource = ActvityResource;
        mDiscountRate = DiscountRate;
    }

    #region Properties

    public int TemplateID //表格id
    {
        get { return mTemplateID; }
    }

    public int Platform //召唤平台
    {
        get { return mPlatform; }
    }

    public int SummonType //召唤类型
    {
        get { return mSummonType; }
    }

    public int SummonModel //召唤模式
    {
        get { return mSummonModel; }
    }

    public int OpenNumber //开启数量
    {
        get { return mOpenNumber; }
    }

    public string OpenItemA //开启物品A
    {
        get { return mOpenItemA; }
    }

    public string OpenItemB //开启物品B
    {
        get { return mOpenItemB; }
    }

    public int BoxProbability //光盒概率
    {
        get { return mBoxProbability; }
    }

    public int LuckyValueIncrease //提升幸运值
    {
        get { return mLuckyValueIncrease; }
    }

    public int CooldownTime //冷却时间
    {
        get { return mCooldownTime; }
    }

    public int CrystalCost //水晶消耗
    {
        get { return mCrystalCost; }
    }

    public int BloodStoneCost //血钻消耗
    {
        get { return mBloodStoneCost; }
    }

    public int LuckyNumber //幸运值阈值
    {
        get { return mLuckyNumber; }
    }

    public int ActvityResource //活动额外资源
    {
        get { return mActvityResource; }
    }

    public int DiscountRate //折扣比例
    {
        get { return mDiscountRate; }
    }

    #endregion

    #region Methods

    public static SummonHeroTemplate GetTemplate(int TemplateID) //ID为关键字
    {
        SummonHeroTemplate template = null;
        // An unknown ID leaves template null, so callers get null rather than an exception.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    public override void LoadDataSheet(string configData) //解析Sheet数据，与分析表格顺序一致
    {
        // Clearing first means a reload never keeps rows from the earlier load; if a later row
        // fails to parse, the rows added before it stay in the table.
        Clear();
        // configData must not be null, because Trim is called before the emptiness check;
        // whitespace-only text leaves the table empty.
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Cells are read by position 0 to 14, so the sheet's columns must keep this order;
            // Int32.Parse throws on a non-numeric or out-of-range cell and stops the load at that
            // row.
            int TemplateID = Int32.Parse(row[0]);
            int Platform = Int32.Parse(row[1]);
            int SummonType = Int32.Parse(row[2]);
            int SummonModel = Int32.Parse(row[3]);
            int OpenNumber = Int32.Parse(row[4]);
            // The two item cells are kept as text and are not split or parsed here, so any
            // structure inside them is left to the code that reads OpenItemA and OpenItemB.
            string OpenItemA = row[5];
            string OpenItemB = row[6];
            int BoxProbability = Int32.Parse(row[7]);
            int LuckyValueIncrease = Int32.Parse(row[8]);
            int CooldownTime = Int32.Parse(row[9]);
            int CrystalCost = Int32.Parse(row[10]);
            int BloodStoneCost = Int32.Parse(row[11]);
            int LuckyNumber = Int32.Parse(row[12]);
            int ActvityResource = Int32.Parse(row[13]);
            int DiscountRate = Int32.Parse(row[14]);

            SummonHeroTemplate template = new SummonHeroTemplate(TemplateID, Platform, SummonType, SummonModel,
                OpenNumber, OpenItemA, OpenItemB, BoxProbability, LuckyValueIncrease, CooldownTime, CrystalCost,
                BloodStoneCost, LuckyNumber, ActvityResource, DiscountRate);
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
}
