/*
 * Holds one row of an ornament configuration sheet per instance and keeps every loaded row in the
 * static msTemplates dictionary, keyed by TemplateID. LoadDataSheet empties the dictionary and
 * parses the text with XSheet. It then reads each row's seventeen cells by position and builds one
 * object per row, which GetTemplate later looks up by id. The hand-written properties at the end
 * turn stored integer ids into enum values and copy the two unlock parameters into an array.
 * Loading must happen before any lookup, because msTemplates starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrnamentTemplate : IConfigTemplate
{
    private int mTemplateID;
    private int mOrnamentTargetTypeID;
    private int mStyleID;
    private int mUnlockTypeID;
    private string mUnlockValue;
    private int mCostTypeID;
    private int mCostValue;
    private int mReturnType;
    private int mReturnValue;
    private string mIcon;
    private int mTemeTypeID;
    private string mUnlockInfo;
    private string mName;
    private int mNewsTips;
    private int mItemID;

    /// <summary>
    /// Filled with two entries, UnlockParam1 then UnlockParam2, by the row constructor; the
    /// msInstance object built by the parameterless constructor keeps it empty.
    /// </summary>
    private List<string> mUnlockParams = new List<string>();

    /// <summary>
    /// Used only to create msInstance, which carries no row data.
    /// </summary>
    private OrnamentTemplate()
    {
    }

    /// <summary>
    /// Takes the cells in sheet column order; the two unlock parameters go into mUnlockParams
    /// instead of separate fields.
    /// </summary>
    private OrnamentTemplate(int TemplateID, int OrnamentTargetTypeID, int StyleID, int UnlockTypeID, string UnlockValue, int CostTypeID
                             , int CostValue, int ReturnType, int ReturnValue, string Icon, int TemeTypeID, string UnlockInfo, string UnlockParam1
                             , string UnlockParam2, string Name, int NewsTips, int ItemID)
    {
        mTemplateID = TemplateID;
        mOrnamentTargetTypeID = OrnamentTargetTypeID;
        mStyleID = StyleID;
        mUnlockTypeID = UnlockTypeID;
        mUnlockValue = UnlockValue;
        mCostTypeID = CostTypeID;
        mCostValue = CostValue;
        mReturnType = ReturnType;
        mReturnValue = ReturnValue;
        mIcon = Icon;
        mTemeTypeID = TemeTypeID;
        mUnlockInfo = UnlockInfo;
        mUnlockParams.Add( UnlockParam1);
        mUnlockParams.Add( UnlockParam2);
        mName = Name;
        mNewsTips = NewsTips;
        mItemID = ItemID;
    }

    public int TemplateID {
        get {
            return mTemplateID;
        }
    }
    public int OrnamentTargetTypeID {
        get {
            return mOrnamentTargetTypeID;
        }
    }
    public int StyleID {
        get {
            return mStyleID;
        }
    }
    public int UnlockTypeID {
        get {
            return mUnlockTypeID;
        }
    }
    public string UnlockValue {
        get {
            return mUnlockValue;
        }
    }
    public int CostTypeID {
        get {
            return mCostTypeID;
        }
    }
    public int CostValue {
        get {
            return mCostValue;
        }
    }
    public int ReturnType {
        get {
            return mReturnType;
        }
    }
    public int ReturnValue {
        get {
            return mReturnValue;
        }
    }
    public string Icon {
        get {
            return mIcon;
        }
    }
    public int TemeTypeID {
        get {
            return mTemeTypeID;
        }
    }
    public string UnlockInfo {
        get {
            return mUnlockInfo;
        }
    }
    public List<string> UnlockParamss {
        get {
            return mUnlockParams;
        }
    }
    public string Name {
        get {
            return mName;
        }
    }
    public int NewsTips {
        get {
            return mNewsTips;
        }
    }
    public int ItemID {
        get {
            return mItemID;
        }
    }

    /// <summary>
    /// Returns null when no row with that id was loaded rather than throwing, because TryGetValue
    /// leaves the out variable at its default.
    /// </summary>
    public static OrnamentTemplate GetTemplate(int TemplateID)
    {
        OrnamentTemplate template = null;
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    /// <summary>
    /// Clear runs first so a reload replaces rather than merges rows. configData must be non-null
    /// because Trim is called on it before the emptiness check; blank or whitespace-only text
    /// leaves msTemplates empty.
    /// </summary>
    public override void LoadDataSheet(string configData)
    {
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows) {
            // Cells are read by fixed index 0 through 16; int.Parse throws FormatException on a
            // non-numeric cell, which stops the load with the rows before it already added.
            int TemplateID = int.Parse(row[0]);
            int OrnamentTargetTypeID = int.Parse(row[1]);
            int StyleID = int.Parse(row[2]);
            int UnlockTypeID = int.Parse(row[3]);
            string UnlockValue = row[4];
            int CostTypeID = int.Parse(row[5]);
            int CostValue = int.Parse(row[6]);
            int ReturnType = int.Parse(row[7]);
            int ReturnValue = int.Parse(row[8]);
            string Icon = row[9];
            int TemeTypeID = int.Parse(row[10]);
            string UnlockInfo = row[11];
            string UnlockParam1 = row[12];
            string UnlockParam2 = row[13];
            string Name = row[14];
            int Tips = int.Parse(row[15]);
            int ItemID = int.Parse(row[16]);
             OrnamentTemplate template = new OrnamentTemplate(TemplateID, OrnamentTargetTypeID, StyleID, UnlockTypeID, UnlockValue, CostTypeID
                                                            , CostValue, ReturnType, ReturnValue, Icon, TemeTypeID, UnlockInfo, UnlockParam1
                                                            , UnlockParam2, Name, Tips, ItemID);
             // Dictionary.Add throws ArgumentException if two rows share a TemplateID, so ids in
             // the sheet must be unique.
             msTemplates.Add(TemplateID, template);
        }
    }

    /// <summary>
    /// Empties the shared table and then calls ClearPartial so that data derived from it is dropped
    /// as well.
    /// </summary>
    public override void Clear()
    {
        if(msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }

    //以下手动添加

    //装饰品类型
    public EOrnamentTargetType TargetType
    {
        get{
            // A plain cast, so an id with no matching enum member still converts and yields an
            // unnamed enum value rather than an error; the same holds for the three casts below.
            EOrnamentTargetType type = (EOrnamentTargetType)OrnamentTargetTypeID;
            return type;
        }
    }

    public EUnlockType UnlockType {
        get{
            EUnlockType type = (EUnlockType)UnlockTypeID;
            return type;
        }
    }

    public ECurrencyType CurrencyType {
        get{
            ECurrencyType type = (ECurrencyType)CostTypeID;
            return type;
        }
    }

    public EThemeType ThemeType
    {
        get{
            EThemeType type = (EThemeType)TemeTypeID;
            return type;
        }
    }

    /// <summary>
    /// Builds a new array on each call holding the same strings as UnlockParamss, so writing into
    /// the returned array does not alter the template, unlike editing the list that UnlockParamss
    /// returns.
    /// </summary>
    public string[] InfoParam
    {
        get{
            string[] sss = new string[UnlockParamss.Count];
            for(int i=0; i<UnlockParamss.Count; i++)
            {
                sss[i] = UnlockParamss[i];
            }
            return sss;
        }
    }

    /// <summary>
    /// An instance with no row data, reachable through the base type, whose LoadDataSheet and Clear
    /// fill and empty the static table shared by all instances.
    /// </summary>
    public static IConfigTemplate msInstance = new OrnamentTemplate();
    /// <summary>
    /// Shared by every instance; filled by LoadDataSheet and read by GetTemplate.
    /// </summary>
    public static Dictionary<int, OrnamentTemplate> msTemplates = new Dictionary<int, OrnamentTemplate>();
}
