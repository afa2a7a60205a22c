/*
 * Caches boost rows by TemplateID and adds a second static view, Boosts, keyed by ECurrencyType.
 * Each template's currency type is simply its TemplateID cast to the enum. Boosts is built lazily
 * from msTemplates on first read. LoadDataSheet's call to Clear runs ClearPartial, which drops
 * that view so the next read rebuilds it from the new rows.
 */
using System;
using System.Collections.Generic;

public class BoostTemplate : IConfigTemplate
{
    // 实例
    public static IConfigTemplate msInstance = new BoostTemplate();

    //缓存数据
    public static Dictionary<int, BoostTemplate> msTemplates = new Dictionary<int, BoostTemplate>();

    private int mTemplateID;
    private string mName;
    private string mNameKey;
    private int mBoostTime;
    private string mInfoKey;
    private int mInfoParam;

    /// <summary>
    /// Static, so one view is shared by every instance; null means it has not been built since the
    /// last Clear.
    /// </summary>
    private static Dictionary<ECurrencyType, BoostTemplate> mBoosts;

    private BoostTemplate() { }

    private BoostTemplate(int TemplateID, string Name, string NameKey, int BoostTime, string InfoKey, int InfoParam)
    {
        this.mTemplateID = TemplateID;
        this.mName = Name;
        this.mNameKey = NameKey;
        this.mBoostTime = BoostTime;
        this.mInfoKey = InfoKey;
        this.mInfoParam = InfoParam;
    }

    // 属性
    public int TemplateID
    {
        get { return this.mTemplateID; }
    }

    public string Name
    {
        get { return this.mName; }
    }

    public string NameKey
    {
        get { return this.mNameKey; }
    }

    public int BoostTime
    {
        get { return this.mBoostTime; }
    }

    public string InfoKey
    {
        get { return this.mInfoKey; }
    }

    public int InfoParam
    {
        get { return this.mInfoParam; }
    }

    // 接口
    public static BoostTemplate GetTemplate(int TemplateID)
    {
        BoostTemplate template = null;
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    // Excel数据加载
    public override void LoadDataSheet(string configData)
    {
        Clear();
        // Whitespace-only data leaves both the cache and, after the next read, the Boosts view
        // empty.
        if (String.IsNullOrEmpty(configData.Trim())) return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            int _TemplateID = int.Parse(row[0]);
            string _Name = row[1];
            string _NameKey = row[2];
            int _BoostTime = int.Parse(row[3]);
            string _InfoKey = row[4];
            int _InfoParam = int.Parse(row[5]);

            BoostTemplate template = new BoostTemplate(_TemplateID, _Name, _NameKey, _BoostTime, _InfoKey, _InfoParam);

            msTemplates.Add(_TemplateID, template);
        }
    }

    // 清理缓存
    public override void Clear()
    {
        if (msTemplates != null) msTemplates.Clear();
        ClearPartial();
    }

    public ECurrencyType Type
    {
        get
        {
            // No lookup happens: a TemplateID of 3 becomes (ECurrencyType)3, whether or not the
            // enum names that value.
            return (ECurrencyType)TemplateID;
        }
    }
    public static Dictionary<ECurrencyType, BoostTemplate> Boosts
    {
        get
        {
            // If Boosts is read before any load, this caches an empty map, which stays until the
            // next Clear resets it.
            if (mBoosts == null)
            {
                mBoosts = new Dictionary<ECurrencyType, BoostTemplate>();
                foreach (var kvp in msTemplates)
                {
                    mBoosts.Add(kvp.Value.Type, kvp.Value);
                }
            }
            return mBoosts;
        }
    }

    public override void ClearPartial()
    {
        // Resets the static view, so calling Clear through any instance, including msInstance,
        // clears it for all callers.
        mBoosts = null;
    }
}
