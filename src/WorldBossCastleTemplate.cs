/*
 * Stores rows of an id and a plan type string in the static msTemplates table; LoadDataSheet
 * clears and refills it, and GetTemplate returns the record or null.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class WorldBossCastleTemplate : IConfigTemplate
{
    #region Sheet Variables
    private int mTemplateID;
    /// <summary>
    /// Kept as the raw cell text; nothing here parses it.
    /// </summary>
    private string mPlanType;
    #endregion
    private WorldBossCastleTemplate()
    {
    }

    private WorldBossCastleTemplate(int TemplateID, string PlanType)
    {
        mTemplateID = TemplateID;
        mPlanType = PlanType;
    }


    public int TemplateID { get { return mTemplateID; } }
    public string PlanType { get { return mPlanType; } }

    public static WorldBossCastleTemplate GetTemplate(int TemplateID)
    {
        WorldBossCastleTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public static IConfigTemplate msInstance = new WorldBossCastleTemplate();
    public static Dictionary<int, WorldBossCastleTemplate> msTemplates = new Dictionary<int, WorldBossCastleTemplate>();
    public override void LoadDataSheet(string configData)
    {
        // Clears first, and text that is only whitespace leaves the table empty; configData must
        // not be null.
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet xSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in xSheet.Rows)
        {
            int TemplateID = int.Parse(row[0]);
            string PlanType = row[1];
            WorldBossCastleTemplate aTemplate = new WorldBossCastleTemplate(TemplateID, PlanType);
            // Throws ArgumentException on a repeated TemplateID.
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
