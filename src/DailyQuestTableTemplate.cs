/*
 * Loads rows of ten integers into the static msTemplates table keyed by column 0. Columns 1 to 9
 * are kept as an ordered list that Classs exposes, and GetTemplate looks rows up by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyQuestTableTemplate : IConfigTemplate
{
    private int mTemplateID;                                                //信息ID
    /// <summary>
    /// Holds columns 1 to 9 in sheet order, so Classs[0] is column 1 and Classs[8] is column 9.
    /// </summary>
    private List<int> mClass = new List<int>();
    public static IConfigTemplate msInstance = new DailyQuestTableTemplate();
    public static Dictionary<int, DailyQuestTableTemplate> msTemplates = new Dictionary<int, DailyQuestTableTemplate>();
    private DailyQuestTableTemplate() { }

    /// <summary>
    /// 模板对象类的构造函数
    /// </summary>

    private DailyQuestTableTemplate(int TemplateID, int Class1, int Class2, int Class3, int Class4, int Class5, int Class6, int Class7, int Class8, int Class9)
    {
        mTemplateID = TemplateID;
        mClass.Add(Class1);
        mClass.Add(Class2);
        mClass.Add(Class3);
        mClass.Add(Class4);
        mClass.Add(Class5);
        mClass.Add(Class6);
        mClass.Add(Class7);
        mClass.Add(Class8);
        mClass.Add(Class9);
    }

    //标识ID
    public int TemplateID
    {
        get { return mTemplateID; }
    }

    public List<int> Classs
    {
        get { return mClass; }
    }

    public static DailyQuestTableTemplate GetTemplate(int TemplateID)
    {
        DailyQuestTableTemplate InfoTemplate = null;
        msTemplates.TryGetValue(TemplateID, out InfoTemplate);
        return InfoTemplate;
    }

    //载入  数据
    public override void LoadDataSheet(string configData)
    {
        Clear();
        // A null configData throws at Trim; blank input leaves the table cleared and empty.
        if (string.IsNullOrEmpty(configData.Trim())) return;
        XSheet templateSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in templateSheet.Rows)
        {
            // Each row needs at least ten cells, all integers; a bad cell throws from int.Parse
            // and a repeated ID throws from Add, stopping the load partway.
            int iTemplateID = int.Parse(row[0]);
            int Class1 = int.Parse(row[1]);
            int Class2 = int.Parse(row[2]);
            int Class3 = int.Parse(row[3]);
            int Class4 = int.Parse(row[4]);
            int Class5 = int.Parse(row[5]);
            int Class6 = int.Parse(row[6]);
            int Class7 = int.Parse(row[7]);
            int Class8 = int.Parse(row[8]);
            int Class9 = int.Parse(row[9]);
            DailyQuestTableTemplate InfoTemplate = new DailyQuestTableTemplate(iTemplateID, Class1, Class2, Class3, Class4, Class5, Class6, Class7, Class8, Class9);
            msTemplates.Add(iTemplateID, InfoTemplate);
        }

    }
    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }

        // This class does not override ClearPartial, so the inherited version runs.
        ClearPartial();
    }
}
