/*
 * Holds guild position rows loaded from a text sheet. LoadDataSheet empties the shared static
 * table, parses each row into a read-only template keyed by its ID, and GetTemplate looks entries
 * up. PositionDic is a second index, built on first read and keyed by PositionLevel cast to
 * EGuildPostionType. Every load calls Clear first, and Clear calls ClearPartial to drop that index
 * so it is rebuilt from the new rows on the next read.
 */
using System.Collections.Generic;

public class GuildPositionTemplate : IConfigTemplate
{
    /// <summary>
    /// Bare instance made with the private parameterless constructor and exposed through the base
    /// type; it carries no row data of its own.
    /// </summary>
    public static IConfigTemplate msInstance = new GuildPositionTemplate();
    /// <summary>
    /// Shared by all instances; filled only by LoadDataSheet and emptied by Clear.
    /// </summary>
    public static System.Collections.Generic.Dictionary<int, GuildPositionTemplate> msTemplates = new System.Collections.Generic.Dictionary<int, GuildPositionTemplate>();
    private int mTemplateID;
    private string mName;
    private string mBuffId;
    private bool mCouldDeclareWar;
    private bool mCouldPersonnelMatters;
    private bool mCouldChangeInfo;
    private int mPositionLevel;
    private int mFightType;
    private int mMembersCelling;
    private string mInfo;
    private string mIcon;

    private GuildPositionTemplate()
    {
    }

    private GuildPositionTemplate(int TemplateID, string Name, string BuffId, bool CouldDeclareWar, bool CouldPersonnelMatters, bool CouldChangeInfo, int PositionLevel, int FightType, int MembersCelling, string Info, string Icon)
    {
        mTemplateID = TemplateID;
        mName = Name;
        mBuffId = BuffId;
        mCouldDeclareWar = CouldDeclareWar;
        mCouldPersonnelMatters = CouldPersonnelMatters;
        mCouldChangeInfo = CouldChangeInfo;
        mPositionLevel = PositionLevel;
        mFightType = FightType;
        mMembersCelling = MembersCelling;
        mInfo = Info;
        mIcon = Icon;
    }


    public int TemplateID
    {
        get
        {
            return mTemplateID;
        }
    }

    public string Name
    {
        get
        {
            return mName;
        }
    }

    public string BuffId
    {
        get
        {
            return mBuffId;
        }
    }

    public bool CouldDeclareWar
    {
        get
        {
            return mCouldDeclareWar;
        }
    }

    public bool CouldPersonnelMatters
    {
        get
        {
            return mCouldPersonnelMatters;
        }
    }

    public bool CouldChangeInfo
    {
        get
        {
            return mCouldChangeInfo;
        }
    }

    public int PositionLevel
    {
        get
        {
            return mPositionLevel;
        }
    }

    public int FightType
    {
        get
        {
            return mFightType;
        }
    }

    public int MembersCelling
    {
        get
        {
            return mMembersCelling;
        }
    }

    public string Info
    {
        get
        {
            return mInfo;
        }
    }

    public string Icon
    {
        get
        {
            return mIcon;
        }
    }

    public static GuildPositionTemplate GetTemplate(int TemplateID)
    {
        GuildPositionTemplate ret = null;
        // TryGetValue leaves ret null when the ID is absent, so callers get null rather than an
        // exception.
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public override void LoadDataSheet(string configData)
    {
        // Clearing first means a reload replaces rows rather than merging them, and an empty sheet
        // leaves the table empty.
        Clear();

        // A null configData throws here from Trim, while whitespace-only text counts as empty.
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }

        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // int.Parse throws on text that is not a whole number, which stops the load with the
            // earlier rows already added.
            int TemplateID = int.Parse(row[0]);
            string Name = row[1];
            string BuffId = row[2];
            // Only the exact lowercase text "true" yields true, so "True" or "1" read as false.
            bool CouldDeclareWar = "true" == row[3];
            bool CouldPersonnelMatters = "true" == row[4];
            bool CouldChangeInfo = "true" == row[5];
            int PositionLevel = int.Parse(row[6]);
            int FightType = int.Parse(row[7]);
            int MembersCelling = int.Parse(row[8]);
            string Info = row[9];
            string Icon = row[10];

            GuildPositionTemplate newTemplate = new GuildPositionTemplate(TemplateID, Name, BuffId, CouldDeclareWar, CouldPersonnelMatters, CouldChangeInfo, PositionLevel, FightType, MembersCelling, Info, Icon);
            // Add throws on a repeated TemplateID, so IDs must be unique in the sheet.
            msTemplates.Add(TemplateID, newTemplate);
        }
    }

    public override void Clear()
    {
        if (null != msTemplates)
        {
            msTemplates.Clear();
        }

        ClearPartial();
    }

    private static Dictionary<EGuildPostionType,GuildPositionTemplate> mPositionDic;
    public EGuildPostionType PositionType
    { 
        get
        {
            // This is a plain cast, so a level with no matching enum member still yields that
            // numeric value.
            return (EGuildPostionType)PositionLevel;
        }
    }
    public static Dictionary<EGuildPostionType, GuildPositionTemplate> PositionDic
    {
        get
        {
            // The index is built once from whatever is loaded at first access; if read before any
            // load it is cached empty until the next Clear.
            if (mPositionDic == null)
            {
                mPositionDic = new Dictionary<EGuildPostionType, GuildPositionTemplate>();
                foreach (GuildPositionTemplate e in msTemplates.Values)
                {
                    // Add throws if two rows share a PositionLevel, so each level must map to
                    // exactly one row.
                    mPositionDic.Add(e.PositionType, e);
                }
            }
            return mPositionDic;
        }
    }

    public override void ClearPartial()
    {
        // Setting this to null forces PositionDic to rebuild on its next read.
        mPositionDic = null;
    }
}
