/*
 * Loads rows of an id, a summon rule string and an anchor point string into the static msTemplates
 * table under TemplateID. LoadDataSheet clears the table and then refills it, and GetTemplate
 * returns null for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class WorldBossRuleTemplate : IConfigTemplate
{
    #region Sheet Variables
    private int mTemplateID;
    /// <summary>
    /// Kept as the raw sheet text; nothing here parses it.
    /// </summary>
    private string mSummonRule;
    /// <summary>
    /// Also kept unparsed, exactly as read from column 2.
    /// </summary>
    private string mAnchorPoint;
    #endregion
    private WorldBossRuleTemplate()
    {
    }

    private WorldBossRuleTemplate(int TemplateID, string SummonRule, string AnchorPoint)
    {
        mTemplateID = TemplateID;
        mSummonRule = SummonRule;
        mAnchorPoint = AnchorPoint;
    }


    public int TemplateID { get { return mTemplateID; } }
    public string SummonRule { get { return mSummonRule; } }
    public string AnchorPoint { get { return mAnchorPoint; } }

    public static WorldBossRuleTemplate GetTemplate(int TemplateID)
    {
        WorldBossRuleTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public static IConfigTemplate msInstance = new WorldBossRuleTemplate();
    public static Dictionary<int, WorldBossRuleTemplate> msTemplates = new Dictionary<int, WorldBossRuleTemplate>();
    public override void LoadDataSheet(string configData)
    {
        // Starts from an empty table, so a reload replaces the rows; Trim throws on a null
        // configData.
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet xSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in xSheet.Rows)
        {
            int TemplateID = int.Parse(row[0]);
            string SummonRule = row[1];
            string AnchorPoint = row[2];
            WorldBossRuleTemplate aTemplate = new WorldBossRuleTemplate(TemplateID, SummonRule, AnchorPoint);
            // Add throws ArgumentException when two rows share a TemplateID.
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
