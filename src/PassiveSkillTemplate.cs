/*
 * Holds passive skill configuration rows, one object per row, in the static msTemplates table
 * keyed by TemplateID, filled by LoadDataSheet from XSheet text. On top of the flat table,
 * LevelDics lazily groups templates by skill type and then by level, and Info and
 * NextLevelTemplate use it to reach other levels of the same skill. Several getters cache derived
 * values on first access. Clear empties the table and then calls ClearPartial, which drops the
 * level index so a reload rebuilds it from the new rows. Names, targets with effects, informations
 * and info numbers are each stored as pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveSkillTemplate : IConfigTemplate
{
    private int mTemplateID;
    /// <summary>
    /// Each list field gets exactly two entries from the row constructor; the msInstance object
    /// keeps them empty.
    /// </summary>
    private List<string> mName = new List<string>();
    private string mUpdateUse;
    private int mLevel;
    private int mType;
    private List<string> mTarget = new List<string>();
    private List<int> mEffect = new List<int>();
    private bool mEnableInBattle;
    private string mIcon;
    private List<string> mInformation = new List<string>();
    private List<string> mInfoNumber = new List<string>();

    private PassiveSkillTemplate()
    {
    }

    private PassiveSkillTemplate(int TemplateID, string Name1, string Name2, string UpdateUse, int Level, int Type, string Target1, int Effect1
                                 , string Target2, int Effect2, bool EnableInBattle, string Icon, string Information1, string Information2
                                 , string InfoNumber1, string InfoNumber2)
    {
        mTemplateID = TemplateID;
        mName.Add(Name1);
        mName.Add(Name2);
        mUpdateUse = UpdateUse;
        mLevel = Level;
        mType = Type;
        // Targets and effects are added alternately, so Targets[0] pairs with Effects[0] and
        // Targets[1] with Effects[1].
        mTarget.Add(Target1);
        mEffect.Add(Effect1);
        mTarget.Add(Target2);
        mEffect.Add(Effect2);
        mEnableInBattle = EnableInBattle;
        mIcon = Icon;
        mInformation.Add(Information1);
        mInformation.Add(Information2);
        mInfoNumber.Add(InfoNumber1);
        mInfoNumber.Add(InfoNumber2);
    }

    public int TemplateID {
        get {
            return mTemplateID;
        }
    }
    public List<string> Names {
        get {
            return mName;
        }
    }
    public string UpdateUse {
        get {
            return mUpdateUse;
        }
    }
    public int Level {
        get {
            return mLevel;
        }
    }
    public int Type {
        get {
            return mType;
        }
    }
    public List<string> Targets {
        get {
            return mTarget;
        }
    }
    public List<int> Effects {
        get {
            return mEffect;
        }
    }
    public bool EnableInBattle {
        get {
            return mEnableInBattle;
        }
    }
    public string Icon {
        get {
            return mIcon;
        }
    }
    public List<string> Informations {
        get {
            return mInformation;
        }
    }
    public List<string> InfoNumbers {
        get {
            return mInfoNumber;
        }
    }

    /// <summary>
    /// Returns null for an id that was not loaded.
    /// </summary>
    public static PassiveSkillTemplate GetTemplate(int TemplateID)
    {
        PassiveSkillTemplate template = null;
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    public override void LoadDataSheet(string configData)
    {
        Clear();
        // configData must be non-null because Trim is called on it; blank text leaves the table
        // empty after Clear.
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows) {
            int TemplateID = int.Parse(row[0]);
            string Name1 = row[1];
            string Name2 = row[2];
            string UpdateUse = row[3];
            int Level = int.Parse(row[4]);
            int Type = int.Parse(row[5]);
            string Target1 = row[6];
            int Effect1 = int.Parse(row[7]);
            string Target2 = row[8];
            int Effect2 = int.Parse(row[9]);
            // Only the exact lowercase string "true" gives true; "True", "1" or an empty cell all
            // give false.
            bool EnableInBattle = row[10] == "true";
            string Icon = row[11];
            string Information1 = row[12];
            string Information2 = row[13];
            string InfoNumber1 = row[14];
            string InfoNumber2 = row[15];
            PassiveSkillTemplate template = new PassiveSkillTemplate(TemplateID, Name1, Name2, UpdateUse, Level, Type, Target1, Effect1, Target2
                                     , Effect2, EnableInBattle, Icon, Information1, Information2, InfoNumber1, InfoNumber2);
            // A duplicate TemplateID makes Dictionary.Add throw ArgumentException.
            msTemplates.Add(TemplateID, template);
        }
    }

    public override void Clear()
    {
        if(msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }

    //以下手动添加

    public EPassiveSkillType SkillType
    {
        get{
            return (EPassiveSkillType)Type;
        }
    }

    //以被动技能类型为KEY，值是该类型的所有等级
    private static Dictionary<EPassiveSkillType, Dictionary<int, PassiveSkillTemplate>> msLevelDics = null;
    /// <summary>
    /// Built once from msTemplates on first access and reused until ClearPartial sets it back to
    /// null; LoadDataSheet reaches that reset through Clear, so the next read rebuilds it from the
    /// new rows.
    /// </summary>
    public static Dictionary<EPassiveSkillType, Dictionary<int, PassiveSkillTemplate>> LevelDics {
        get{
            if(msLevelDics == null)
            {
                msLevelDics = new Dictionary<EPassiveSkillType, Dictionary<int, PassiveSkillTemplate>>();
                foreach(PassiveSkillTemplate parameter in msTemplates.Values)
                {
                    if(!msLevelDics.ContainsKey(parameter.SkillType))
                    {
                        msLevelDics.Add(parameter.SkillType, new Dictionary<int, PassiveSkillTemplate>());
                    }
                    // Two templates with the same type and level make Add throw, so each level of
                    // a type must appear once.
                    msLevelDics[parameter.SkillType].Add(parameter.Level, parameter);
                }
            }
            return msLevelDics;
        }
    }

    private string mInfo = string.Empty;

    /// <summary>
    /// Reads the second Informations entry of the level 1 template of this skill type, whatever
    /// this template's own level is, and throws KeyNotFoundException if the type has no level 1
    /// row. Caching only holds a non-empty result; an empty string is looked up again on each call.
    /// </summary>
    public string Info {
        get{
            if(mInfo.Length == 0)
            {
                mInfo = LevelDics[SkillType][1].Informations[1];
            }
            return mInfo;
        }
    }

    private string[] mInfoParam = null;

    public string[] InfoParam {
        get{
            if(mInfoParam == null)
            {
                mInfoParam = new string[2];
                // Concatenating with string.Empty turns a null entry into an empty string, so the
                // array never holds null.
                mInfoParam[0] = InfoNumbers[0] + string.Empty;
                mInfoParam[1] = InfoNumbers[1] + string.Empty;
            }
            return mInfoParam;
        }
    }

    /// <summary>
    /// Groups levels by tens. Levels 1 to 10 give star 1 and levels 11 to 20 give star 2; level 25
    /// gives (24 / 10) + 1 = 3.
    /// </summary>
    public int Star {
        get{
            return (Level - 1) / 10 + 1;
        }
    }

    private NpcReward mUpgradeValue;

    public NpcReward UpgradeValue {
        get{
            if (mUpgradeValue == null)
            {
                // Parsed from UpdateUse on first access and reused for this template's lifetime.
                mUpgradeValue = new NpcReward (UpdateUse);
            }
            return mUpgradeValue;
        }
    }

    public PassiveSkillTemplate NextLevelTemplate {
        get{
            // Returns the template one level higher in the same skill type, or null at the top
            // level; SkillType is always a key in LevelDics for a template that is currently in
            // msTemplates.
            if (LevelDics[SkillType].ContainsKey (Level + 1)) {
                return LevelDics [SkillType] [Level + 1];
            }
            return null;
        }
    }

    /// <summary>
    /// Resets the per-instance caches of the instance Clear runs on; the static msLevelDics reset
    /// is what keeps the level index in step with a reload.
    /// </summary>
    public override void ClearPartial()
    {
        mUpgradeValue = null;
        mInfoParam = null;
        msLevelDics = null;
    }

    public static IConfigTemplate msInstance = new PassiveSkillTemplate();
    public static Dictionary<int, PassiveSkillTemplate> msTemplates = new Dictionary<int, PassiveSkillTemplate>();
}
