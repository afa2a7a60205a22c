/*
 * Loads consumable rows from a sheet into the static msTemplates table keyed by column 0, stores
 * twelve columns per row, and serves lookups through GetTemplate. Several getters derive values
 * from the stored text. InfoParam resolves the four info parameters once and caches them, and
 * Units parses the Army string into monster counts on every read. The colour and background-name
 * getters pick their values from Quality.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsumablesTemplate : IConfigTemplate
{
    private int mTemplateID;                                                //信息ID
    private string mName;
    private string mNameSuffix;
    private string mArmy;
    private int mMagicPoint;
    private int mQuality;
    private string mIcon;
    private string mInfo;
    private string[] mInfoParam;
    /// <summary>
    /// The constructor adds columns 8 to 11 here in order, four entries per loaded row, some of
    /// which may be empty strings.
    /// </summary>
    private List<string> mInfoParams = new List<string>();
    public static IConfigTemplate msInstance = new ConsumablesTemplate();
    public static Dictionary<int, ConsumablesTemplate> msTemplates = new Dictionary<int, ConsumablesTemplate>();
    private ConsumablesTemplate() { }

    /// <summary>
    /// 模板对象类的构造函数
    /// </summary>

    private ConsumablesTemplate(int TemplateID, string Name, string NameSuffix, string Army, int MagicPoint, int Quality, string Icon, string Info, string InfoParams1, string InfoParams2, string InfoParams3, string InfoParams4)
    {
        mTemplateID = TemplateID;
        mName = Name;
        mNameSuffix = NameSuffix;
        mArmy = Army;
        mMagicPoint = MagicPoint;
        mQuality = Quality;
        mIcon = Icon;
        mInfo = Info;
        mInfoParams.Add(InfoParams1);
        mInfoParams.Add(InfoParams2);
        mInfoParams.Add(InfoParams3);
        mInfoParams.Add(InfoParams4);
    }

    //标识ID
    public int TemplateID
    {
        get { return mTemplateID; }
    }

    public string Name
    {
        get { return mName; }
    }

    public string NameSuffix
    {
        get { return mNameSuffix; }
    }

    public string Army
    {
        get { return mArmy; }
    }

    public int MagicPoint
    {
        get { return mMagicPoint; }
    }

    public int Quality
    {
        get { return mQuality; }
    }

    public string Icon
    {
        get { return mIcon; }
    }

    public string Info
    {
        get { return mInfo; }
    }

    public List<string> InfoParamss
    {
        get { return mInfoParams; }
    }


    public static ConsumablesTemplate GetTemplate(int TemplateID)
    {
        ConsumablesTemplate InfoTemplate = null;
        msTemplates.TryGetValue(TemplateID, out InfoTemplate);
        return InfoTemplate;
    }

    //载入  数据
    public override void LoadDataSheet(string configData)
    {
        Clear();
        // A null configData throws at Trim because Trim runs before the emptiness test; blank
        // input just leaves the table empty.
        if (string.IsNullOrEmpty(configData.Trim())) return;
        XSheet templateSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in templateSheet.Rows)
        {
            // A row needs at least twelve cells; columns 0, 4 and 5 must parse as integers, and
            // Add rejects a repeated ID.
            int iTemplateID = int.Parse(row[0]);
            string Name = row[1];
            string NameSuffix = row[2];
            string Army = row[3];
            int MagicPoint = int.Parse(row[4]);
            int Quality = int.Parse(row[5]);
            string Icon = row[6];
            string Info = row[7];
            string InfoParams1 = row[8];
            string InfoParams2 = row[9];
            string InfoParams3 = row[10];
            string InfoParams4 = row[11];
            ConsumablesTemplate InfoTemplate = new ConsumablesTemplate(iTemplateID, Name, NameSuffix, Army, MagicPoint, Quality, Icon, Info, InfoParams1, InfoParams2, InfoParams3, InfoParams4);
            msTemplates.Add(iTemplateID, InfoTemplate);
        }

    }
    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }

        ClearPartial();
    }

    public string[] InfoParam
    {
        get
        {
            // Built on the first read and cached; the array length follows InfoParamss.Count,
            // which is four for rows built by the loader.
            if (mInfoParam == null)
            {
                mInfoParam = new string[InfoParamss.Count];
                for (int i = 0; i < InfoParamss.Count; i++)
                {
                    if (InfoParamss[i].Length > 0)
                    {
                        int iTemp = 0;
                        // Numeric entries are kept verbatim and other non-empty entries go through
                        // Localization.Get, e.g. "12" stays "12" while any other non-empty text is
                        // replaced by the lookup result.
                        if (int.TryParse(InfoParamss[i], out iTemp))
                        {
                            mInfoParam[i] = InfoParamss[i];
                        }
                        else
                        {
                            mInfoParam[i] = Localization.Get(InfoParamss[i]);
                        }
                    }
                    else
                    {
                        // Empty cells become string.Empty so that every slot of the array is set.
                        mInfoParam[i] = string.Empty;
                    }
                }
            }
            return mInfoParam;
        }
    }

    public Dictionary<MonsterTemplate, int> Units
    {
        get
        {
            // A new dictionary is built on each read, so callers may keep or change it without
            // affecting the template.
            Dictionary<MonsterTemplate, int> mUnits = new Dictionary<MonsterTemplate, int>();
            string[] units = Army.Split(';');

            foreach (string unit in units)
            {
                if (unit.Length > 0)
                {
                    // Army is a ';'-separated list of 'monsterID,count' pairs: "101,5;102,3"
                    // yields two entries with counts 5 and 3. Empty pieces, pieces with one field
                    // and non-numeric fields are skipped, and fields past the second are ignored.
                    string[] datas = unit.Split(new char[] { ',' });
                    if (datas.Length >= 2)
                    {
                        int monsterID = 0;
                        int number = 0;
                        if (int.TryParse(datas[0], out monsterID) && int.TryParse(datas[1], out number))
                        {
                            // Dictionary.Add throws if GetTemplate returns null, or if it returns
                            // the same key twice for a repeated monster ID.
                            mUnits.Add(MonsterTemplate.GetTemplate(monsterID), number);
                        }
                    }
                }
            }
            return mUnits;
        }
    }

    public Color ColorFont
    {
        get
        {
            // Quality 3 and 2 get their own colours; every other value, including 0, 1 and
            // negatives, falls to the last branch. Channels are written as 0–255 and divided by
            // 255.
            if (Quality == 3)
                return new Color(255 / 255.0f, 170 / 255.0f, 250 / 255.0f);
            else if (Quality == 2)
                return new Color(0 / 255.0f, 255 / 255.0f, 255 / 255.0f);
            else
                return new Color(175 / 255.0f, 255 / 255.0f, 0 / 255.0f);
        }
    }

    public Color ColorOutline
    {
        get
        {
            // Uses the same quality split as ColorFont, giving the outline colour for each case.
            if (Quality == 3)
                return new Color(105 / 255.0f, 47 / 255.0f, 87 / 255.0f);
            else if (Quality == 2)
                return new Color(8f / 255.0f, 77f / 255.0f, 128f / 255.0f);
            else
                return new Color(37f / 255.0f, 78f / 255.0f, 6f / 255.0f);
        }
    }

    public string BGName
    {
        get
        {
            // The parentheses make the addition numeric before concatenation: Quality 2 gives
            // "Monsterbar3", whereas without them the result would be "Monsterbar21".
            return "Monsterbar" + (Quality + 1);
        }
    }
}
