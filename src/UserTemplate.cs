/*
 * Loads rows of id, level and experience into the static msTemplates table under TemplateID;
 * LoadDataSheet replaces the table's contents, and GetTemplate returns the record or null.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UserTemplate : IConfigTemplate
{
    #region Sheet Variables
    private int mTemplateID;
    private int mLevel;
    private int mExperience;
    #endregion
    private UserTemplate()
    {
    }

    private UserTemplate(int TemplateID, int Level, int Experience)
    {
        mTemplateID = TemplateID;
        mLevel = Level;
        mExperience = Experience;
    }


    public int TemplateID { get { return mTemplateID; } }
    public int Level { get { return mLevel; } }
    public int Experience { get { return mExperience; } }

    public static UserTemplate GetTemplate(int TemplateID)
    {
        UserTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public static IConfigTemplate msInstance = new UserTemplate();
    public static Dictionary<int, UserTemplate> msTemplates = new Dictionary<int, UserTemplate>();
    public override void LoadDataSheet(string configData)
    {
        // Clears first, so the table holds only this sheet's rows; text that is only whitespace
        // leaves it empty.
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet xSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in xSheet.Rows)
        {
            // Columns 0 to 2 must all parse as integers, or the load throws partway through.
            int TemplateID = int.Parse(row[0]);
            int Level = int.Parse(row[1]);
            int Experience = int.Parse(row[2]);
            UserTemplate aTemplate = new UserTemplate(TemplateID, Level, Experience);
            // Two rows with the same TemplateID make Add throw ArgumentException.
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
