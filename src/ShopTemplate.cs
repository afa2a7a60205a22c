/*
 * Loads the shop table into ShopTemplate records kept in the static msTemplates dictionary under
 * their ID. LoadDataSheet empties the table through Clear, parses the text with XSheet and builds
 * one record per row from thirteen fixed columns, and GetTemplate looks records up by ID. ShopDic
 * lazily groups the loaded records by shop type, and ClearPartial drops that grouping so the next
 * read rebuilds it from the current table.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 商店表
/// </summary>
public class ShopTemplate : IConfigTemplate
{
    /// <summary>
    /// Built with the parameterless constructor, so its fields keep default values and it holds no
    /// table row of its own.
    /// </summary>
    public static IConfigTemplate msInstance = new ShopTemplate();
    /// <summary>
    /// Shared by all instances: a reload replaces the whole table rather than merging into it.
    /// </summary>
    public static Dictionary<int, ShopTemplate> msTemplates = new Dictionary<int, ShopTemplate>();
    private int mTemplateID; //表格ID
    private string mName; //名字
    private int mType; //购买物品种类
    private int mPurchaseCurrency; //购买货币种类
    private int mPurchasePrice; //购买货币价格
    private int mGetCurrency; //   获取货币种类
    private int mValue; //   直接获得的相应数值
    private int mCoolingTime; //冷却时间
    private int mDiscount; //折扣（废弃）
    private int mOriginalPrice; //原价
    private int mPurchaseCount; //购买次数
    private string mInformation; //道具信息（废弃）
    private string mIcon; //图标
    private static Dictionary<EShopType, List<ShopTemplate>> mShopDic;
    private ShopTemplate() //private防止强制生成对象（使用单例类时请务必遵守）
    {
    }

    private ShopTemplate(int TemplateID, string Name, int Type, int PurchaseCurrency, int PurchasePrice, int GetCurrency,
        int Value, int CoolingTime, int Discount, int OriginalPrice, int PurchaseCount, string Information,
        string Icon) //标准的带参构造类，无（提供给代码初始化使用），数量由表格相应列数量决定
    {
        mTemplateID = TemplateID;
        mName = Name;
        mType = Type;
        mPurchaseCurrency = PurchaseCurrency;
        mPurchasePrice = PurchasePrice;
        mGetCurrency = GetCurrency;
        mValue = Value;
        mCoolingTime = CoolingTime;
        mDiscount = Discount;
        mOriginalPrice = OriginalPrice;
        mPurchaseCount = PurchaseCount;
        mInformation = Information;
        mIcon = Icon;
    }

    #region Properties

    public int TemplateID //表格ID
    {
        get { return mTemplateID; }
    }

    public string Name //名字
    {
        get { return mName; }
    }

    public int Type //购买物品种类
    {
        get { return mType; }
    }

    public int PurchaseCurrency //购买货币种类
    {
        get { return mPurchaseCurrency; }
    }

    public int PurchasePrice //购买货币价格
    {
        get { return mPurchasePrice; }
    }

    public int GetCurrency //   获取货币种类
    {
        get { return mGetCurrency; }
    }

    public int Value //   直接获得的相应数值
    {
        get { return mValue; }
    }

    public int CoolingTime //冷却时间
    {
        get { return mCoolingTime; }
    }

    public int Discount //折扣（废弃）
    {
        get { return mDiscount; }
    }

    public int OriginalPrice //原价
    {
        get { return mOriginalPrice; }
    }

    public int PurchaseCount //购买次数
    {
        get { return mPurchaseCount; }
    }

    public string Information //道具信息（废弃）
    {
        get { return mInformation; }
    }

    public string Icon //图标
    {
        get { return mIcon; }
    }

    #endregion


    #region Methods

    public static ShopTemplate GetTemplate(int TemplateID) //ID为关键字
    {
        ShopTemplate template = null;
        // TryGetValue leaves template null when the ID is absent, so an unknown ID returns null
        // instead of throwing.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    public override void LoadDataSheet(string configData) //解析Sheet数据，与分析表格顺序一致
    {
        // Clearing first means a reload never keeps rows from the earlier load; if a later row
        // fails to parse, the rows added before it stay in the table.
        Clear();
        // configData must not be null, because Trim is called on it before the emptiness check;
        // whitespace-only text leaves the table empty.
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Cells are read by position 0 to 12, so the sheet's columns must keep this order;
            // Int32.Parse throws on a non-numeric or out-of-range cell and stops the load at that
            // row.
            int TemplateID = Int32.Parse(row[0]);
            string Name = row[1];
            int Type = Int32.Parse(row[2]);
            int PurchaseCurrency = Int32.Parse(row[3]);
            int PurchasePrice = Int32.Parse(row[4]);
            int GetCurrency = Int32.Parse(row[5]);
            int Value = Int32.Parse(row[6]);
            int CoolingTime = Int32.Parse(row[7]);
            int Discount = Int32.Parse(row[8]);
            int OriginalPrice = Int32.Parse(row[9]);
            int PurchaseCount = Int32.Parse(row[10]);
            string Information = row[11];
            string Icon = row[12];

            ShopTemplate template = new ShopTemplate(TemplateID, Name, Type, PurchaseCurrency, PurchasePrice, GetCurrency,
                Value, CoolingTime, Discount, OriginalPrice, PurchaseCount, Information, Icon);
            // Add throws on a repeated ID, so each TemplateID in the sheet must be unique.
            msTemplates.Add(TemplateID, template);
        }
    }


    public override void Clear()
    {
        if (msTemplates != null)
            msTemplates.Clear();
        // Also drops the ShopDic grouping, so the grouping never refers to records that were just
        // removed.
        ClearPartial();
    }

    #endregion

    #region Extenstion

    public ECurrencyType PurchaseCurrencyType
    {
        // Any integer casts to the enum, including values with no named member; no range check is
        // done.
        get { return (ECurrencyType) PurchaseCurrency; }
    }

    public ECurrencyType GetCurrencyType
    {
        get { return (ECurrencyType) GetCurrency; }
    }

    public EShopType ShopType
    {
        get { return (EShopType) Type; }
    }

    public static Dictionary<EShopType, List<ShopTemplate>> ShopDic
    {
        get
        {
            // Built once on first read, and the same dictionary is returned until ClearPartial
            // sets it back to null.
            if (mShopDic == null)
            {
                mShopDic = new Dictionary<EShopType, List<ShopTemplate>>();
                InitShopDic();
            }
            return mShopDic;
        }
    }

    private static void InitShopDic()
    {
        foreach (ShopTemplate template in msTemplates.Values)
        {
            // A shop type gets its list the first time it is seen; for example, IDs 1 and 3 with
            // Type 2 both end up in the list under shop type 2.
            if (!mShopDic.ContainsKey(template.ShopType))
                mShopDic.Add(template.ShopType, new List<ShopTemplate>());
            mShopDic[template.ShopType].Add(template);
        }
    }

    public override void ClearPartial()
    {
        mShopDic = null;
    }

    #endregion
}
