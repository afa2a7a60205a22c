/*
 * Reads rows of five integers into VideoADsTemplate records in the static msTemplates table, keyed
 * by TemplateID. LoadDataSheet clears the table before refilling it, and GetTemplate returns the
 * matching record, or null when the id is unknown.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class VideoADsTemplate : IConfigTemplate
{
    #region Sheet Variables
    private int mTemplateID;
    /// <summary>
    /// Stored as a raw integer; nothing here converts it to an enum.
    /// </summary>
    private int mADType;
    /// <summary>
    /// Raw integer; this class does not interpret it.
    /// </summary>
    private int mResourceType;
    private int mResourceAmount;
    private int mResourceTimes;
    #endregion
    private VideoADsTemplate()
    {
    }

    private VideoADsTemplate(int TemplateID, int ADType, int ResourceType, int ResourceAmount, int ResourceTimes)
    {
        mTemplateID = TemplateID;
        mADType = ADType;
        mResourceType = ResourceType;
        mResourceAmount = ResourceAmount;
        mResourceTimes = ResourceTimes;
    }


    public int TemplateID { get { return mTemplateID; } }
    public int ADType { get { return mADType; } }
    public int ResourceType { get { return mResourceType; } }
    public int ResourceAmount { get { return mResourceAmount; } }
    public int ResourceTimes { get { return mResourceTimes; } }

    public static VideoADsTemplate GetTemplate(int TemplateID)
    {
        VideoADsTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public static IConfigTemplate msInstance = new VideoADsTemplate();
    public static Dictionary<int, VideoADsTemplate> msTemplates = new Dictionary<int, VideoADsTemplate>();
    public override void LoadDataSheet(string configData)
    {
        // Starts from an empty table, so a reload replaces the rows; a null configData throws at
        // Trim.
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet xSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in xSheet.Rows)
        {
            // Every one of columns 0 to 4 goes through int.Parse, so a blank or non-numeric cell
            // throws and stops the load.
            int TemplateID = int.Parse(row[0]);
            int ADType = int.Parse(row[1]);
            int ResourceType = int.Parse(row[2]);
            int ResourceAmount = int.Parse(row[3]);
            int ResourceTimes = int.Parse(row[4]);
            VideoADsTemplate aTemplate = new VideoADsTemplate(TemplateID, ADType, ResourceType, ResourceAmount, ResourceTimes);
            // Add throws ArgumentException when a TemplateID repeats.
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
