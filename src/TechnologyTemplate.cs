/*
 * Turns each row of a parsed sheet into a TechnologyTemplate and stores it in the static
 * msTemplates table under its TemplateID. LoadDataSheet clears the table and then refills it row
 * by row, and GetTemplate reads it back, giving null for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TechnologyTemplate : IConfigTemplate
{
    #region Sheet Variables
    private int mTemplateID;
    /// <summary>
    /// Two entries, Name1 then Name2, appended by the constructor; Names returns this same list.
    /// </summary>
    private List<string> mName = new List<string>();
    private int mUpdateTo;
    private int mLevel;
    private int mType;
    private int mUnlockLevel;
    private int mUpgradeCosts;
    private int mRequirement;
    private int mRequirementLevel;
    private int mSkill;
    /// <summary>
    /// Two entries, Information1 then Information2, in column order.
    /// </summary>
    private List<string> mInformation = new List<string>();
    #endregion
    private TechnologyTemplate()
    {
    }

    /// <summary>
    /// Copies the column values, appending the numbered strings to their lists so that index 0 is
    /// the first column.
    /// </summary>
    private TechnologyTemplate(int TemplateID, string Name1, string Name2, int UpdateTo, int Level, int Type, int UnlockLevel, int UpgradeCosts, int Requirement, int RequirementLevel, int Skill, string Information1, string Information2)
    {
        mTemplateID = TemplateID;
        mName.Add(Name1);
        mName.Add(Name2);
        mUpdateTo = UpdateTo;
        mLevel = Level;
        mType = Type;
        mUnlockLevel = UnlockLevel;
        mUpgradeCosts = UpgradeCosts;
        mRequirement = Requirement;
        mRequirementLevel = RequirementLevel;
        mSkill = Skill;
        mInformation.Add(Information1);
        mInformation.Add(Information2);
    }


    public int TemplateID { get { return mTemplateID; } }
    public List<string> Names { get { return mName; } }
    public int UpdateTo { get { return mUpdateTo; } }
    public int Level { get { return mLevel; } }
    public int Type { get { return mType; } }
    public int UnlockLevel { get { return mUnlockLevel; } }
    public int UpgradeCosts { get { return mUpgradeCosts; } }
    public int Requirement { get { return mRequirement; } }
    public int RequirementLevel { get { return mRequirementLevel; } }
    public int Skill { get { return mSkill; } }
    public List<string> Informations { get { return mInformation; } }

    public static TechnologyTemplate GetTemplate(int TemplateID)
    {
        TechnologyTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    /// <summary>
    /// An empty record used only to call LoadDataSheet and Clear, which act on the static table.
    /// </summary>
    public static IConfigTemplate msInstance = new TechnologyTemplate();
    public static Dictionary<int, TechnologyTemplate> msTemplates = new Dictionary<int, TechnologyTemplate>();
    public override void LoadDataSheet(string configData)
    {
        // Starts from an empty table, so reloading replaces the old rows; configData must not be
        // null because Trim runs first.
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet xSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in xSheet.Rows)
        {
            // Columns 0 to 12 are read by position; a cell that int.Parse rejects throws and
            // leaves the rows read so far in the table.
            int TemplateID = int.Parse(row[0]);
            string Name1 = row[1];
            string Name2 = row[2];
            int UpdateTo = int.Parse(row[3]);
            int Level = int.Parse(row[4]);
            int Type = int.Parse(row[5]);
            int UnlockLevel = int.Parse(row[6]);
            int UpgradeCosts = int.Parse(row[7]);
            int Requirement = int.Parse(row[8]);
            int RequirementLevel = int.Parse(row[9]);
            int Skill = int.Parse(row[10]);
            string Information1 = row[11];
            string Information2 = row[12];
            TechnologyTemplate aTemplate = new TechnologyTemplate(TemplateID, Name1, Name2, UpdateTo, Level, Type, UnlockLevel, UpgradeCosts, Requirement, RequirementLevel, Skill, Information1, Information2);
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
