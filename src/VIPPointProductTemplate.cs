/*
 * Turns sheet rows of id, VIP points, price and an info key with one parameter into records in the
 * static msTemplates table. LoadDataSheet clears and refills the table, and GetTemplate looks a
 * record up by TemplateID, returning null when the id is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class VIPPointProductTemplate : IConfigTemplate
{
    #region Sheet Variables
    private int mTemplateID;
    private int mVIPPoint;
    private int mPrice;
    private string mInfoKey;
    /// <summary>
    /// A single string, unlike the five-entry parameter list in TechTemplate.
    /// </summary>
    private string mInfoParam;
    #endregion
    private VIPPointProductTemplate()
    {
    }

    private VIPPointProductTemplate(int TemplateID, int VIPPoint, int Price, string InfoKey, string InfoParam)
    {
        mTemplateID = TemplateID;
        mVIPPoint = VIPPoint;
        mPrice = Price;
        mInfoKey = InfoKey;
        mInfoParam = InfoParam;
    }


    public int TemplateID { get { return mTemplateID; } }
    public int VIPPoint { get { return mVIPPoint; } }
    public int Price { get { return mPrice; } }
    public string InfoKey { get { return mInfoKey; } }
    public string InfoParam { get { return mInfoParam; } }

    public static VIPPointProductTemplate GetTemplate(int TemplateID)
    {
        VIPPointProductTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public static IConfigTemplate msInstance = new VIPPointProductTemplate();
    public static Dictionary<int, VIPPointProductTemplate> msTemplates = new Dictionary<int, VIPPointProductTemplate>();
    public override void LoadDataSheet(string configData)
    {
        // Clears before parsing, so a reload drops the old rows; configData must not be null
        // because Trim is called on it.
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet xSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in xSheet.Rows)
        {
            // Columns 0 to 2 are parsed as integers, and a bad cell throws; columns 3 and 4 are
            // taken as raw text.
            int TemplateID = int.Parse(row[0]);
            int VIPPoint = int.Parse(row[1]);
            int Price = int.Parse(row[2]);
            string InfoKey = row[3];
            string InfoParam = row[4];
            VIPPointProductTemplate aTemplate = new VIPPointProductTemplate(TemplateID, VIPPoint, Price, InfoKey, InfoParam);
            // Add throws ArgumentException on a repeated TemplateID.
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
