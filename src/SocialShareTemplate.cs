/*
 * Loads the social share table into SocialShareTemplate records kept in the static msTemplates
 * dictionary under their ID. LoadDataSheet clears the table and builds one record per row from
 * eight fixed columns parsed by XSheet. GetTemplate looks records up by ID, and ShareType exposes
 * the numeric type as an enum.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 分享表
/// </summary>
public class SocialShareTemplate : IConfigTemplate
{
    public static IConfigTemplate msInstance = new SocialShareTemplate();
    public static Dictionary<int, SocialShareTemplate> msTemplates = new Dictionary<int, SocialShareTemplate>();
    private int mTemplateID;
    private int mType; //分享类型
    private string mPhoto; //大厅图片
    private string mTitleKey; //标题
    private string mContentKey; //文字描述
    private int mCrystal; //水晶获取数量
    private int mCount; //分享次数
    private int mKakaoID; //KakaoID

    private SocialShareTemplate() //private防止强制生成对象（使用单例类时请务必遵守）
    {
    }

    private SocialShareTemplate(int TemplateID, int Type, string Photo, string TitleKey, string ContentKey, int Crystal,
        int Count, int KakaoID) //标准的带参构造类，无（提供给代码初始化使用），数量由表格相应列数量决定
    {
        mTemplateID = TemplateID;
        mType = Type;
        mPhoto = Photo;
        mTitleKey = TitleKey;
        mContentKey = ContentKey;
        mCrystal = Crystal;
        mCount = Count;
        mKakaoID = KakaoID;
    }

    #region Properties

    public int TemplateID
    {
        get { return mTemplateID; }
    }

    public int Type //分享类型
    {
        get { return mType; }
    }

    public string Photo //大厅图片
    {
        get { return mPhoto; }
    }

    public string TitleKey //标题
    {
        get { return mTitleKey; }
    }

    public string ContentKey //文字描述
    {
        get { return mContentKey; }
    }

    public int Crystal //水晶获取数量
    {
        get { return mCrystal; }
    }

    public int Count //分享次数
    {
        get { return mCount; }
    }

    public int KakaoID //KakaoID
    {
        get { return mKakaoID; }
    }

    #endregion

    #region Methods

    public static SocialShareTemplate GetTemplate(int TemplateID) //ID为关键字
    {
        SocialShareTemplate template = null;
        // An unknown ID leaves template null, so the lookup returns null instead of throwing.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }


    public override void LoadDataSheet(string configData) //解析Sheet数据，与分析表格顺序一致
    {
        // Clearing first means a reload never keeps rows from the earlier load; if a later row
        // fails to parse, the rows added before it stay in the table.
        Clear();
        // configData must not be null, because Trim is called before the emptiness check.
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Cells are read by position 0 to 7, so the sheet's columns must keep this order;
            // Int32.Parse throws on a non-numeric cell and stops the load at that row.
            int TemplateID = Int32.Parse(row[0]);
            int Type = Int32.Parse(row[1]);
            string Photo = row[2];
            string TitleKey = row[3];
            string ContentKey = row[4];
            int Crystal = Int32.Parse(row[5]);
            int Count = Int32.Parse(row[6]);
            int KakaoID = Int32.Parse(row[7]);

            SocialShareTemplate template = new SocialShareTemplate(TemplateID, Type, Photo, TitleKey, ContentKey,
                Crystal, Count, KakaoID);
            // Add throws on a repeated ID, so each TemplateID must be unique.
            msTemplates.Add(TemplateID, template);
        }
    }


    public override void Clear()
    {
        if (msTemplates != null)
            msTemplates.Clear();
        ClearPartial();
    }

    #endregion

    #region Extenstion

    public EShareType ShareType
    {
        // Any integer casts to the enum, including values with no named member.
        get { return (EShareType) Type; }
    }

    #endregion
}
