/*
 * Loads black-market rows from a text sheet into a static dictionary keyed by TemplateID and
 * serves them read-only through GetTemplate. LoadDataSheet clears the cache first and then parses
 * six columns per row by position. BoxItem is kept as raw text, with no further parsing here.
 */
using System;
using System.Collections.Generic;

// 客户端配表   BlackMarketTemplate
public class BlackMarketTemplate : IConfigTemplate
{
    // 实例
    public static IConfigTemplate msInstance = new BlackMarketTemplate();
    //缓存数据
    public static Dictionary<int, BlackMarketTemplate> msTemplates = new Dictionary<int, BlackMarketTemplate>();

    private int mTemplateID;
    private int mDay;
    private string mBoxItem;
    private int mDiscount;
    private int mCoefficient;
    private int mBoxNumber;

    /// <summary>
    /// Only msInstance is built with this constructor; its fields stay at their defaults.
    /// </summary>
    private BlackMarketTemplate()
    {
    }

    private BlackMarketTemplate(int TemplateID, int Day, string BoxItem, int Discount, int Coefficient, int BoxNumber)
    {
        this.mTemplateID = TemplateID;
        this.mDay = Day;
        this.mBoxItem = BoxItem;
        this.mDiscount = Discount;
        this.mCoefficient = Coefficient;
        this.mBoxNumber = BoxNumber;
    }

    // 属性
    public int TemplateID
    {
        get { return this.mTemplateID; }
    }

    public int Day
    {
        get { return this.mDay; }
    }

    public string BoxItem
    {
        get { return this.mBoxItem; }
    }

    public int Discount
    {
        get { return this.mDiscount; }
    }

    public int Coefficient
    {
        get { return this.mCoefficient; }
    }

    public int BoxNumber
    {
        get { return this.mBoxNumber; }
    }


    // 接口
    public static BlackMarketTemplate GetTemplate(int TemplateID)
    {
        BlackMarketTemplate template = null;
        // Gives null for an ID that is not cached instead of throwing.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    // Excel数据加载
    public override void LoadDataSheet(string configData)
    {
        // Emptying first makes each load a full replacement, so the Add below does not collide
        // with rows from an earlier load.
        Clear();
        if (String.IsNullOrEmpty(configData.Trim())) return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Columns are read by fixed position, 0 to 5; int.Parse throws on a blank or
            // non-numeric cell, and rows added before that row stay cached.
            int _TemplateID = int.Parse(row[0]);
            int _Day = int.Parse(row[1]);
            string _BoxItem = row[2];
            int _Discount = int.Parse(row[3]);
            int _Coefficient = int.Parse(row[4]);
            int _BoxNumber = int.Parse(row[5]);

            BlackMarketTemplate template = new BlackMarketTemplate(_TemplateID, _Day, _BoxItem, _Discount, _Coefficient, _BoxNumber);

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

}
