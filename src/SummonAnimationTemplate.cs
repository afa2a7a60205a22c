/*
 * Loads the summon animation table into SummonAnimationTemplate records kept in the static
 * msTemplates dictionary under their ID. LoadDataSheet clears the table, parses the text with
 * XSheet and reads ten fixed columns per row, two of them kept as strings. GetTemplate looks
 * records up by ID. The class adds no derived properties or caches.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 召唤表现表
/// </summary>
public class SummonAnimationTemplate : IConfigTemplate
{
    /// <summary>
    /// Built with the parameterless constructor, so it holds default values and no table row.
    /// </summary>
    public static IConfigTemplate msInstance = new SummonAnimationTemplate();
    /// <summary>
    /// Shared by all instances; each load replaces its whole contents.
    /// </summary>
    public static Dictionary<int, SummonAnimationTemplate> msTemplates = new Dictionary<int, SummonAnimationTemplate>();
    private int mTemplateID; //召唤表现ID（第一位为召唤类型，2-3为目标抽卡动画ID，4-5为表现目标，6-7表现碎片）
    private int mSummonType; //召唤类型
    private int mAnimationTarget; //抽取的动画目标
    private int mAnimationPiece; //抽取表现动画目标碎片
    private int mItemSequence; //抽卡动画结果序列
    private string mIcon; //道具图片
    private string mAtlasName; //图集名字
    private int mItemType; //抽取道具类型
    private int mConsumableQuality; //道具品质
    private int mPlatform; //抽取平台

    private SummonAnimationTemplate() //private防止强制生成对象（使用单例类时请务必遵守）
    {
    }

    private SummonAnimationTemplate(int TemplateID, int SummonType, int AnimationTarget, int AnimationPiece,
        int ItemSequence, string Icon, string AtlasName, int ItemType, int ConsumableQuality,
        int Platform) //标准的带参构造类，无（提供给代码初始化使用），数量由表格相应列数量决定
    {
        mTemplateID = TemplateID;
        mSummonType = SummonType;
        mAnimationTarget = AnimationTarget;
        mAnimationPiece = AnimationPiece;
        mItemSequence = ItemSequence;
        mIcon = Icon;
        mAtlasName = AtlasName;
        mItemType = ItemType;
        mConsumableQuality = ConsumableQuality;
        mPlatform = Platform;
    }

    #region Properties

    public int TemplateID //召唤表现ID（第一位为召唤类型，2-3为目标抽卡动画ID，4-5为表现目标，6-7表现碎片）
    {
        get { return mTemplateID; }
    }

    public int SummonType //召唤类型
    {
        get { return mSummonType; }
    }

    public int AnimationTarget //抽取的动画目标
    {
        get { return mAnimationTarget; }
    }

    public int AnimationPiece //抽取表现动画目标碎片
    {
        get { return mAnimationPiece; }
    }

    public int ItemSequence //抽卡动画结果序列
    {
        get { return mItemSequence; }
    }

    public string Icon //道具图片
    {
        get { return mIcon; }
    }

    public string AtlasName //图集名字
    {
        get { return mAtlasName; }
    }

    public int ItemType //抽取道具类型
    {
        get { return mItemType; }
    }

    public int ConsumableQuality //道具品质
    {
        get { return mConsumableQuality; }
    }

    public int Platform //抽取平台
    {
        get { return mPlatform; }
    }

    #endregion

    #region Methods

    public static SummonAnimationTemplate GetTemplate(int TemplateID) //ID为关键字
    {
        SummonAnimationTemplate template = null;
        // An unknown ID leaves template null, so the lookup returns null instead of throwing.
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
            // Cells are read by position 0 to 9, so the sheet's columns must keep this order;
            // Int32.Parse throws on a non-numeric or out-of-range cell.
            int TemplateID = Int32.Parse(row[0]);
            int SummonType = Int32.Parse(row[1]);
            int AnimationTarget = Int32.Parse(row[2]);
            int AnimationPiece = Int32.Parse(row[3]);
            int ItemSequence = Int32.Parse(row[4]);
            // Icon and atlas name are stored as the sheet returns them, with no parsing.
            string Icon = row[5];
            string AtlasName = row[6];
            int ItemType = Int32.Parse(row[7]);
            int ConsumableQuality = Int32.Parse(row[8]);
            int Platform = Int32.Parse(row[9]);

            SummonAnimationTemplate template = new SummonAnimationTemplate(TemplateID, SummonType, AnimationTarget,
                AnimationPiece, ItemSequence, Icon, AtlasName, ItemType, ConsumableQuality, Platform);
            // Add throws on a repeated ID, so each TemplateID must be unique.
            msTemplates.Add(TemplateID, template);
        }
    }


    public override void Clear() //可供外界调用的清理数据接口
    {
        if (msTemplates != null)
            msTemplates.Clear();
        // This class has no override of ClearPartial, so the inherited one runs here.
        ClearPartial();
    }

    #endregion
}
