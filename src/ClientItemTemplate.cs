/*
 * Caches client item rows by TemplateID and links each row to more specific data. The CTypeID
 * column is read as an EItemType. CSubTypeID serves as a key into ConsumablesTemplate or
 * OrnamentTemplate, or as the hero type for hero items. ItemsDic groups templates by item type and
 * then by subtype and is built lazily from msTemplates on first read. LoadDataSheet empties the
 * cache through Clear and then adds one template per row from six fixed columns.
 */
using System;
using System.Collections.Generic;

// 客户端配表   ClientItemTemplate
public class ClientItemTemplate : IConfigTemplate
{
    // 实例
    public static IConfigTemplate msInstance = new ClientItemTemplate();
    //缓存数据
    public static Dictionary<int, ClientItemTemplate> msTemplates = new Dictionary<int, ClientItemTemplate>();

    private int mTemplateID;
    private string mItemName;
    private int mCTypeID;
    private int mCSubTypeID;
    private string mSmallIcon;
    private string mAtlasName;

    /// <summary>
    /// Static two-level grouping shared by every instance; null means it has not been built yet.
    /// </summary>
    private static Dictionary<EItemType, Dictionary<int, ClientItemTemplate>> mItemsDic;

    private ClientItemTemplate()
    {
    }

    private ClientItemTemplate(int TemplateID, string ItemName, int CTypeID, int CSubTypeID, string SmallIcon, string AtlasName)
    {
        this.mTemplateID = TemplateID;
        this.mItemName = ItemName;
        this.mCTypeID = CTypeID;
        this.mCSubTypeID = CSubTypeID;
        this.mSmallIcon = SmallIcon;
        this.mAtlasName = AtlasName;
    }

    // 属性
    public int TemplateID
    {
        get { return this.mTemplateID; }
    }

    public string ItemName
    {
        get { return this.mItemName; }
    }

    public int CTypeID
    {
        get { return this.mCTypeID; }
    }

    public int CSubTypeID
    {
        get { return this.mCSubTypeID; }
    }

    public string SmallIcon
    {
        get { return this.mSmallIcon; }
    }

    public string AtlasName
    {
        get { return this.mAtlasName; }
    }


    // 接口
    public static ClientItemTemplate GetTemplate(int TemplateID)
    {
        ClientItemTemplate template = null;
        // Gives null for an ID that is not cached instead of throwing.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    // Excel数据加载
    public override void LoadDataSheet(string configData)
    {
        // Emptying first makes each load a full replacement of msTemplates.
        Clear();
        if (String.IsNullOrEmpty(configData.Trim())) return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Columns are read by fixed position, 0 to 5; int.Parse throws on a non-numeric type
            // or subtype cell, and rows added before that row stay cached.
            int _TemplateID = int.Parse(row[0]);
            string _ItemName = row[1];
            int _CTypeID = int.Parse(row[2]);
            int _CSubTypeID = int.Parse(row[3]);
            string _SmallIcon = row[4];
            string _AtlasName = row[5];

            ClientItemTemplate template = new ClientItemTemplate(_TemplateID, _ItemName, _CTypeID, _CSubTypeID, _SmallIcon, _AtlasName);

            // A repeated TemplateID makes Add throw ArgumentException.
            msTemplates.Add(_TemplateID, template);
        }
    }

    // 清理缓存
    public override void Clear()
    {
        if (msTemplates != null) msTemplates.Clear();
        ClearPartial();
    }

    public EItemType ItemType
    {
        get { return (EItemType)CTypeID; }
    }
    public ConsumablesTemplate ConsumablesTemplate
    {
        // Looks up the ConsumablesTemplate whose ID equals this row's subtype on every read,
        // without checking ItemType.
        get { return ConsumablesTemplate.GetTemplate(CSubTypeID); }
    }

    public OrnamentTemplate OrnamentTemplate
    {
        // Reads the field directly, which holds the same value as CSubTypeID.
        get { return OrnamentTemplate.GetTemplate(mCSubTypeID); }
    }

    public static Dictionary<EItemType, Dictionary<int, ClientItemTemplate>> ItemsDic
    {
        get
        {
            if (mItemsDic == null)
            {
                mItemsDic = new Dictionary<EItemType, Dictionary<int, ClientItemTemplate>>();
                foreach (ClientItemTemplate template in msTemplates.Values)
                {
                    // Each item type gets its inner map the first time a template of that type is
                    // seen.
                    if (!mItemsDic.ContainsKey(template.ItemType))
                    {
                        mItemsDic.Add(template.ItemType, new Dictionary<int, ClientItemTemplate>());
                    }
                    // When two templates share both type and subtype, the one the enumeration of
                    // msTemplates reaches first is kept and the others are skipped, so this Add
                    // never meets a duplicate key.
                    if (mItemsDic[template.ItemType].ContainsKey(template.CSubTypeID))
                    {
                        continue;
                    }
                    mItemsDic[template.ItemType].Add(template.CSubTypeID, template);
                }
            }
            return mItemsDic;
        }
    }

    public UIAtlas Atlas
    {
        // The atlas is resolved by name through GameGui on every read; nothing is cached here.
        get { return GameGui.GetAtlas(AtlasName); }
    }

    public EHeroType HeroType
    {
        get
        {
            // Only Hero items map their subtype to EHeroType, so subtype 2 gives (EHeroType)2;
            // every other item type reports EHeroType.MK2.
            if (ItemType == EItemType.Hero)
            {
                return (EHeroType)CSubTypeID;
            }
            return EHeroType.MK2;
        }
    }
}
