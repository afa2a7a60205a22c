/*
 * Caches building rows from a text sheet by TemplateID and adds lookups over them. Each row's
 * twenty NumberMax columns are gathered into a list, and GetMaxNumber picks one entry by palace
 * level, falling back to the last entry for levels outside 1 to 20. BuildDic is a static view
 * keyed by BuildingType cast to EBuildingType. It is built lazily from msTemplates and dropped by
 * ClearPartial, which Clear runs at the start of each LoadDataSheet, so the view is rebuilt from
 * the new rows.
 */
using System;
using System.Collections.Generic;

// 客户端配表   BuildTemplate
public class BuildTemplate : IConfigTemplate
{
    // 实例
    public static IConfigTemplate msInstance = new BuildTemplate();
    //缓存数据
    public static Dictionary<int, BuildTemplate> msTemplates = new Dictionary<int, BuildTemplate>();

    private int mTemplateID;
    private string mName;
    private int mBuilding;
    private int mBuildingType;
    private int mInvokeFunction;
    private int mBuildCase;
    private int mCurrency;
    private int mPrice;
    private int mStone;
    private int mCoolingTime;
    /// <summary>
    /// After the row constructor this list always has exactly twenty entries, NumberMax1 at index 0
    /// through NumberMax20 at index 19; GetMaxNumber relies on that order.
    /// </summary>
    private List<int> mNumberMax = new List<int>();
    private string mIcon;

    /// <summary>
    /// Only msInstance is built with this constructor, so its NumberMax list stays empty.
    /// </summary>
    private BuildTemplate()
    {
    }

    private BuildTemplate(int TemplateID, string Name, int Building, int BuildingType, int InvokeFunction, int BuildCase, int Currency, int Price, int Stone, int CoolingTime, int NumberMax1, int NumberMax2, int NumberMax3, int NumberMax4, int NumberMax5, int NumberMax6, int NumberMax7, int NumberMax8, int NumberMax9, int NumberMax10, int NumberMax11, int NumberMax12, int NumberMax13, int NumberMax14, int NumberMax15, int NumberMax16, int NumberMax17, int NumberMax18, int NumberMax19, int NumberMax20, string Icon)
    {
        this.mTemplateID = TemplateID;
        this.mName = Name;
        this.mBuilding = Building;
        this.mBuildingType = BuildingType;
        this.mInvokeFunction = InvokeFunction;
        this.mBuildCase = BuildCase;
        this.mCurrency = Currency;
        this.mPrice = Price;
        this.mStone = Stone;
        this.mCoolingTime = CoolingTime;
        this.mNumberMax.Add(NumberMax1);
        this.mNumberMax.Add(NumberMax2);
        this.mNumberMax.Add(NumberMax3);
        this.mNumberMax.Add(NumberMax4);
        this.mNumberMax.Add(NumberMax5);
        this.mNumberMax.Add(NumberMax6);
        this.mNumberMax.Add(NumberMax7);
        this.mNumberMax.Add(NumberMax8);
        this.mNumberMax.Add(NumberMax9);
        this.mNumberMax.Add(NumberMax10);
        this.mNumberMax.Add(NumberMax11);
        this.mNumberMax.Add(NumberMax12);
        this.mNumberMax.Add(NumberMax13);
        this.mNumberMax.Add(NumberMax14);
        this.mNumberMax.Add(NumberMax15);
        this.mNumberMax.Add(NumberMax16);
        this.mNumberMax.Add(NumberMax17);
        this.mNumberMax.Add(NumberMax18);
        this.mNumberMax.Add(NumberMax19);
        this.mNumberMax.Add(NumberMax20);
        this.mIcon = Icon;
    }

    // 属性
    public int TemplateID
    {
        get { return this.mTemplateID; }
    }

    public string Name
    {
        get { return this.mName; }
    }

    public int Building
    {
        get { return this.mBuilding; }
    }

    public int BuildingType
    {
        get { return this.mBuildingType; }
    }

    public int InvokeFunction
    {
        get { return this.mInvokeFunction; }
    }

    public int BuildCase
    {
        get { return this.mBuildCase; }
    }

    public int Currency
    {
        get { return this.mCurrency; }
    }

    public int Price
    {
        get { return this.mPrice; }
    }

    public int Stone
    {
        get { return this.mStone; }
    }

    public int CoolingTime
    {
        get { return this.mCoolingTime; }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so a caller's edits change the template.
    /// </summary>
    public List<int> NumberMaxs
    {
        get { return this.mNumberMax; }
    }

    public string Icon
    {
        get { return this.mIcon; }
    }

    // 接口
    public static BuildTemplate GetTemplate(int TemplateID)
    {
        BuildTemplate template = null;
        // Gives null for an ID that is not cached instead of throwing.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    // Excel数据加载
    public override void LoadDataSheet(string configData)
    {
        // Emptying first makes each load a full replacement and also drops BuildDic.
        Clear();
        if (String.IsNullOrEmpty(configData.Trim())) return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            int _TemplateID = int.Parse(row[0]);
            string _Name = row[1];
            int _Building = int.Parse(row[2]);
            int _BuildingType = int.Parse(row[3]);
            int _InvokeFunction = int.Parse(row[4]);
            int _BuildCase = int.Parse(row[5]);
            int _Currency = int.Parse(row[6]);
            int _Price = int.Parse(row[7]);
            int _Stone = int.Parse(row[8]);
            int _CoolingTime = int.Parse(row[9]);
            // Columns 10 to 29 hold NumberMax1 to NumberMax20, and the icon name follows in column
            // 30; all twenty must parse as integers, or int.Parse throws and leaves earlier rows
            // cached.
            int _NumberMax1 = int.Parse(row[10]);
            int _NumberMax2 = int.Parse(row[11]);
            int _NumberMax3 = int.Parse(row[12]);
            int _NumberMax4 = int.Parse(row[13]);
            int _NumberMax5 = int.Parse(row[14]);
            int _NumberMax6 = int.Parse(row[15]);
            int _NumberMax7 = int.Parse(row[16]);
            int _NumberMax8 = int.Parse(row[17]);
            int _NumberMax9 = int.Parse(row[18]);
            int _NumberMax10 = int.Parse(row[19]);
            int _NumberMax11 = int.Parse(row[20]);
            int _NumberMax12 = int.Parse(row[21]);
            int _NumberMax13 = int.Parse(row[22]);
            int _NumberMax14 = int.Parse(row[23]);
            int _NumberMax15 = int.Parse(row[24]);
            int _NumberMax16 = int.Parse(row[25]);
            int _NumberMax17 = int.Parse(row[26]);
            int _NumberMax18 = int.Parse(row[27]);
            int _NumberMax19 = int.Parse(row[28]);
            int _NumberMax20 = int.Parse(row[29]);
            string _Icon = row[30];

            BuildTemplate template = new BuildTemplate(_TemplateID, _Name, _Building, _BuildingType, _InvokeFunction, _BuildCase, _Currency, _Price, _Stone, _CoolingTime, _NumberMax1, _NumberMax2, _NumberMax3, _NumberMax4, _NumberMax5, _NumberMax6, _NumberMax7, _NumberMax8, _NumberMax9, _NumberMax10, _NumberMax11, _NumberMax12, _NumberMax13, _NumberMax14, _NumberMax15, _NumberMax16, _NumberMax17, _NumberMax18, _NumberMax19, _NumberMax20, _Icon);

            // A repeated TemplateID makes Add throw ArgumentException.
            msTemplates.Add(_TemplateID, template);
        }
    }

    // 清理缓存
    public override void Clear()
    {
        if (msTemplates != null) msTemplates.Clear();
        ClearPartial();
    }

    public ECurrencyType CurrencyType
    {
        // A plain cast with no check that the enum defines the value.
        get { return (ECurrencyType)Currency; }
    }

    private static Dictionary<EBuildingType, BuildTemplate> mBuildDic = null;
    public static Dictionary<EBuildingType, BuildTemplate> BuildDic
    {
        get
        {
            // If BuildDic is read before any load, this caches an empty map, which stays until the
            // next Clear resets it.
            if (mBuildDic == null)
            {
                mBuildDic = new Dictionary<EBuildingType, BuildTemplate>();
                foreach (var template in BuildTemplate.msTemplates.Values)
                {
                    // Add throws ArgumentException when two templates share a BuildingType, so
                    // this view needs at most one row per building type.
                    mBuildDic.Add((EBuildingType)template.BuildingType, template);
                }
            }
            return mBuildDic;
        }
    }

    public int GetMaxNumber(int palaceLevel)
    {
        // Levels are 1-based: palaceLevel 3 reads index 2, which holds NumberMax3. With twenty
        // entries, any level below 1 or above 20 goes to the else branch.
        if (palaceLevel - 1 >= 0 && palaceLevel - 1 < NumberMaxs.Count)
        {
            return NumberMaxs[palaceLevel - 1];
        }
        else
        {
            // Falls back to the last entry, so palaceLevel 0 and palaceLevel 25 both return
            // NumberMax20; for templates built by the row constructor, Count - 1 is 19.
            return NumberMaxs[NumberMaxs.Count - 1];
        }
    }
    public override void ClearPartial()
    {
        // Resets the static view, so the next BuildDic read rebuilds it from msTemplates.
        mBuildDic = null;
    }
}
