/*
 * Holds one row per TemplateID from a text sheet in a static cache and serves those rows by ID.
 * LoadDataSheet first empties the cache through Clear. It then parses the sheet with XSheet,
 * converts each row's cells by fixed column position, and adds one template per row; GetTemplate
 * reads that same cache. Because the cache is static, loading through msInstance fills the
 * dictionary every caller reads, and each load replaces the old rows instead of merging with them.
 */
using System;
using System.Collections.Generic;

// 客户端配表   AlchemistTemplate
public class AlchemistTemplate : IConfigTemplate
{
    // 实例
    public static IConfigTemplate msInstance = new AlchemistTemplate();
    //缓存数据
    public static Dictionary<int, AlchemistTemplate> msTemplates = new Dictionary<int, AlchemistTemplate>();

    /// <summary>
    /// The row constructor sets each field once, and the getters below only read them, so a
    /// template does not change after loading.
    /// </summary>
    private int mTemplateID;
    private int mType;
    private string mName;
    private string mNameParams;
    private int mItemType;
    private int mItemNum;
    private int mMaterialTypeA;
    private int mMaterialNumA;
    private int mMaterialTypeB;
    private int mMaterialNumB;
    private int mMaterialTypeC;
    private int mMaterialNumC;
    private int mMaterialTypeD;
    private int mMaterialNumD;
    private int mRequireLevel;
    private int mCostTime;
    private bool mRobItem;
    private bool mMoreItem;
    private bool mEnable;
    private int mDailyNum;

    /// <summary>
    /// Only msInstance is built with this constructor; its fields stay at their defaults, and it
    /// exists so the overriding LoadDataSheet and Clear can be called before any row is loaded.
    /// </summary>
    private AlchemistTemplate()
    {
    }

    private AlchemistTemplate(int TemplateID, int Type, string Name, string NameParams, int ItemType, int ItemNum, int MaterialTypeA, int MaterialNumA, int MaterialTypeB, int MaterialNumB, int MaterialTypeC, int MaterialNumC, int MaterialTypeD, int MaterialNumD, int RequireLevel, int CostTime, bool RobItem, bool MoreItem, bool Enable, int DailyNum)
    {
        this.mTemplateID = TemplateID;
        this.mType = Type;
        this.mName = Name;
        this.mNameParams = NameParams;
        this.mItemType = ItemType;
        this.mItemNum = ItemNum;
        this.mMaterialTypeA = MaterialTypeA;
        this.mMaterialNumA = MaterialNumA;
        this.mMaterialTypeB = MaterialTypeB;
        this.mMaterialNumB = MaterialNumB;
        this.mMaterialTypeC = MaterialTypeC;
        this.mMaterialNumC = MaterialNumC;
        this.mMaterialTypeD = MaterialTypeD;
        this.mMaterialNumD = MaterialNumD;
        this.mRequireLevel = RequireLevel;
        this.mCostTime = CostTime;
        this.mRobItem = RobItem;
        this.mMoreItem = MoreItem;
        this.mEnable = Enable;
        this.mDailyNum = DailyNum;
    }

    // 属性
    public int TemplateID
    {
        get { return this.mTemplateID; }
    }

    public int Type
    {
        get { return this.mType; }
    }

    public string Name
    {
        get { return this.mName; }
    }

    public string NameParams
    {
        get { return this.mNameParams; }
    }

    public int ItemType
    {
        get { return this.mItemType; }
    }

    public int ItemNum
    {
        get { return this.mItemNum; }
    }

    public int MaterialTypeA
    {
        get { return this.mMaterialTypeA; }
    }

    public int MaterialNumA
    {
        get { return this.mMaterialNumA; }
    }

    public int MaterialTypeB
    {
        get { return this.mMaterialTypeB; }
    }

    public int MaterialNumB
    {
        get { return this.mMaterialNumB; }
    }

    public int MaterialTypeC
    {
        get { return this.mMaterialTypeC; }
    }

    public int MaterialNumC
    {
        get { return this.mMaterialNumC; }
    }

    public int MaterialTypeD
    {
        get { return this.mMaterialTypeD; }
    }

    public int MaterialNumD
    {
        get { return this.mMaterialNumD; }
    }

    public int RequireLevel
    {
        get { return this.mRequireLevel; }
    }

    public int CostTime
    {
        get { return this.mCostTime; }
    }

    public bool RobItem
    {
        get { return this.mRobItem; }
    }

    public bool MoreItem
    {
        get { return this.mMoreItem; }
    }

    public bool Enable
    {
        get { return this.mEnable; }
    }

    public int DailyNum
    {
        get { return this.mDailyNum; }
    }


    // 接口
    public static AlchemistTemplate GetTemplate(int TemplateID)
    {
        AlchemistTemplate template = null;
        // TryGetValue leaves template null when the ID is absent, so an unknown ID, or any ID
        // before the first load, gives null rather than an exception.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    // Excel数据加载
    public override void LoadDataSheet(string configData)
    {
        // Emptying first makes each call a full replacement; without it, loading the same sheet
        // again would hit duplicate keys in the Add below.
        Clear();
        // A sheet of only whitespace leaves the cache empty; a null configData throws
        // NullReferenceException at Trim, before this check.
        if (String.IsNullOrEmpty(configData.Trim())) return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Columns are read by fixed position, 0 to 19, in the constructor's parameter order;
            // int.Parse throws on a blank or non-numeric cell, and rows added before the failing
            // row stay cached.
            int _TemplateID = int.Parse(row[0]);
            int _Type = int.Parse(row[1]);
            string _Name = row[2];
            string _NameParams = row[3];
            int _ItemType = int.Parse(row[4]);
            int _ItemNum = int.Parse(row[5]);
            int _MaterialTypeA = int.Parse(row[6]);
            int _MaterialNumA = int.Parse(row[7]);
            int _MaterialTypeB = int.Parse(row[8]);
            int _MaterialNumB = int.Parse(row[9]);
            int _MaterialTypeC = int.Parse(row[10]);
            int _MaterialNumC = int.Parse(row[11]);
            int _MaterialTypeD = int.Parse(row[12]);
            int _MaterialNumD = int.Parse(row[13]);
            int _RequireLevel = int.Parse(row[14]);
            int _CostTime = int.Parse(row[15]);
            // Only the exact lowercase text "true" gives true; "True", "1" or an empty cell all
            // give false without an error.
            bool _RobItem = "true" == (row[16]);
            bool _MoreItem = "true" == (row[17]);
            bool _Enable = "true" == (row[18]);
            int _DailyNum = int.Parse(row[19]);

            AlchemistTemplate template = new AlchemistTemplate(_TemplateID, _Type, _Name, _NameParams, _ItemType, _ItemNum, _MaterialTypeA, _MaterialNumA, _MaterialTypeB, _MaterialNumB, _MaterialTypeC, _MaterialNumC, _MaterialTypeD, _MaterialNumD, _RequireLevel, _CostTime, _RobItem, _MoreItem, _Enable, _DailyNum);

            // Add throws ArgumentException when two rows share a TemplateID, so IDs must be unique
            // within the sheet.
            msTemplates.Add(_TemplateID, template);
        }
    }

    // 清理缓存
    public override void Clear()
    {
        // This class does not override ClearPartial, so the base IConfigTemplate version runs
        // after the cache is emptied.
        if (msTemplates != null) msTemplates.Clear();
        ClearPartial();
    }

}
