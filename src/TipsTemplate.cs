/*
 * Reads rows of an id and two tip strings into the static msTemplates table, which LoadDataSheet
 * clears and refills and GetTemplate reads, giving null for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TipsTemplate : IConfigTemplate
{
    #region Sheet Variables
    private int mTemplateID;
    /// <summary>
    /// Two entries, Tips1 then Tips2; Tipss returns this same list, not a copy.
    /// </summary>
    private List<string> mTips = new List<string>();
    #endregion
    private TipsTemplate()
    {
    }

    private TipsTemplate(int TemplateID, string Tips1, string Tips2)
    {
        mTemplateID = TemplateID;
        mTips.Add(Tips1);
        mTips.Add(Tips2);
    }


    public int TemplateID { get { return mTemplateID; } }
    public List<string> Tipss { get { return mTips; } }

    public static TipsTemplate GetTemplate(int TemplateID)
    {
        TipsTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public static IConfigTemplate msInstance = new TipsTemplate();
    public static Dictionary<int, TipsTemplate> msTemplates = new Dictionary<int, TipsTemplate>();
    public override void LoadDataSheet(string configData)
    {
        // Starts from an empty table; a null configData throws at Trim.
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet xSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in xSheet.Rows)
        {
            int TemplateID = int.Parse(row[0]);
            string Tips1 = row[1];
            string Tips2 = row[2];
            TipsTemplate aTemplate = new TipsTemplate(TemplateID, Tips1, Tips2);
            // A repeated TemplateID makes Add throw ArgumentException.
            msTemplates.Add(TemplateID, aTemplate);
        }
    }

    public override void Clear()
    {
        if (msTemplates != null)
            msTemplates.Clear();
        ClearPartial();
    }
}
