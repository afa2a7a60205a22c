/*
 * Caches buff rows from a text sheet by TemplateID and serves them read-only. Three per-object
 * values are built lazily on first read. BuffParam is parsed into an XTable through
 * XDataExchange.Lua, and RemoveExistBuffers and NotAllowAdd are each wrapped in a one-element
 * list. LoadDataSheet empties the cache through Clear and then adds one template per row;
 * ClearPartial drops the lazy values of the object it runs on.
 */
using System;
using System.Collections.Generic;

// 客户端配表   BuffTemplate
public class BuffTemplate : IConfigTemplate
{
    // 实例
    public static IConfigTemplate msInstance = new BuffTemplate();
    //缓存数据
    public static Dictionary<int, BuffTemplate> msTemplates = new Dictionary<int, BuffTemplate>();

    private int mTemplateID;
    private string mBufferName;
    private int mlevel;
    private int mBuffType;
    private string mBuffParam;
    private int mRemoveExistBuffers;
    private int mNotAllowAdd;
    private string mEffect;

    /// <summary>
    /// Only msInstance is built with this constructor; its fields stay at their defaults.
    /// </summary>
    private BuffTemplate()
    {
    }

    private BuffTemplate(int TemplateID, string BufferName, int level, int BuffType, string BuffParam, int RemoveExistBuffers, int NotAllowAdd, string Effect)
    {
        this.mTemplateID = TemplateID;
        this.mBufferName = BufferName;
        this.mlevel = level;
        this.mBuffType = BuffType;
        this.mBuffParam = BuffParam;
        this.mRemoveExistBuffers = RemoveExistBuffers;
        this.mNotAllowAdd = NotAllowAdd;
        this.mEffect = Effect;
    }

    // 属性
    public int TemplateID
    {
        get { return this.mTemplateID; }
    }

    public string BufferName
    {
        get { return this.mBufferName; }
    }

    public int level
    {
        get { return this.mlevel; }
    }

    public int BuffType
    {
        get { return this.mBuffType; }
    }

    public string BuffParam
    {
        get { return this.mBuffParam; }
    }

    public int RemoveExistBuffers
    {
        get { return this.mRemoveExistBuffers; }
    }

    public int NotAllowAdd
    {
        get { return this.mNotAllowAdd; }
    }

    public string Effect
    {
        get { return this.mEffect; }
    }


    // 接口
    public static BuffTemplate GetTemplate(int TemplateID)
    {
        BuffTemplate template = null;
        // Gives null for an ID that is not cached instead of throwing.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    // Excel数据加载
    public override void LoadDataSheet(string configData)
    {
        // Emptying first makes each load a full replacement and runs this instance's ClearPartial.
        Clear();
        if (String.IsNullOrEmpty(configData.Trim())) return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Columns are read by fixed position, 0 to 7; columns 5 and 6 must each hold a single
            // integer, or int.Parse throws and leaves earlier rows cached.
            int _TemplateID = int.Parse(row[0]);
            string _BufferName = row[1];
            int _level = int.Parse(row[2]);
            int _BuffType = int.Parse(row[3]);
            string _BuffParam = row[4];
            int _RemoveExistBuffers = int.Parse(row[5]);
            int _NotAllowAdd = int.Parse(row[6]);
            string _Effect = row[7];

            BuffTemplate template = new BuffTemplate(_TemplateID, _BufferName, _level, _BuffType, _BuffParam, _RemoveExistBuffers, _NotAllowAdd, _Effect);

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

    private XTable mBuffParamXTable;
    public XTable BuffParamXTable
    {
        get
        {
            // The table is parsed on the first get and reused after that; if GetTable yields null,
            // the next get asks again.
            if (mBuffParamXTable == null)
            {
                mBuffParamXTable = XDataExchange.Lua.GetTable(BuffParam);
            }
            return mBuffParamXTable;
        }
    }

    private List<int> mRemoveExistBufferIdList;
    public List<int> RemoveExistBufferId
    {
        get
        {
            // The list always has exactly one element, the integer from column 5; for example, a
            // cell of 12 yields [12]. Later reads return this same list object, so edits by a
            // caller persist.
            if (mRemoveExistBufferIdList == null)
            {
                mRemoveExistBufferIdList = new List<int>();
                mRemoveExistBufferIdList.Add(RemoveExistBuffers);
            }
            return mRemoveExistBufferIdList;
        }
    }

    private List<int> mNotAllowAddIdList;
    public List<int> NotAllowAddIdList
    {
        get
        {
            // Built the same way from column 6, also as a single-element list that is shared
            // across reads.
            if (mNotAllowAddIdList == null)
            {
                mNotAllowAddIdList = new List<int>();
                mNotAllowAddIdList.Add(NotAllowAdd);
            }
            return mNotAllowAddIdList;
        }
    }

    public override void ClearPartial()
    {
        // Resets only this object's three lazy values; the next read of each property rebuilds it
        // from the stored fields.
        mBuffParamXTable = null;
        mNotAllowAddIdList = null;
        mRemoveExistBufferIdList = null;
    }
}
