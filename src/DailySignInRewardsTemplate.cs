/*
 * Loads sign-in reward rows into the static msTemplates table keyed by column 0 and returns them
 * by ID through GetTemplate. Each row supplies thirteen columns, stored as read. Only the ID and
 * AlwaysColorful are converted to integers; the other text, such as Rewards and BGColor, is handed
 * out unparsed by the getters.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailySignInRewardsTemplate : IConfigTemplate
{
    private int mTemplateID;                                                //信息ID
    private string mRewards;
    private string mImageAtlas;
    private string mImage;
    private int mAlwaysColorful;
    /// <summary>
    /// Text keys and their parameters come in pairs from adjacent columns: PopInfo uses 5–6,
    /// DayNumber 7–8 and InfoTitle 9–10, while InfoKey in column 11 has no parameter column.
    /// </summary>
    private string mPopInfoKey;
    private string mPopInfoParam;
    private string mDayNumberKey;
    private string mDayNumberParam;
    private string mInfoTitleKey;
    private string mInfoTitleParam;
    private string mInfoKey;
    private string mBGColor;
    public static IConfigTemplate msInstance = new DailySignInRewardsTemplate();
    public static Dictionary<int, DailySignInRewardsTemplate> msTemplates = new Dictionary<int, DailySignInRewardsTemplate>();
    private DailySignInRewardsTemplate() { }

    /// <summary>
    /// 模板对象类的构造函数
    /// </summary>

    private DailySignInRewardsTemplate(int TemplateID, string Rewards, string ImageAtlas, string Image, int AlwaysColorful, string PopInfoKey, string PopInfoParam, string DayNumberKey, string DayNumberParam, string InfoTitleKey, string InfoTitleParam, string InfoKey, string BGColor)
    {
        mTemplateID = TemplateID;
        mRewards = Rewards;
        mImageAtlas = ImageAtlas;
        mImage = Image;
        mAlwaysColorful = AlwaysColorful;
        mPopInfoKey = PopInfoKey;
        mPopInfoParam = PopInfoParam;
        mDayNumberKey = DayNumberKey;
        mDayNumberParam = DayNumberParam;
        mInfoTitleKey = InfoTitleKey;
        mInfoTitleParam = InfoTitleParam;
        mInfoKey = InfoKey;
        mBGColor = BGColor;
    }

    //标识ID
    public int TemplateID
    {
        get { return mTemplateID; }
    }
    //奖励
    public string Rewards
    {
        get { return mRewards; }
    }
    //背景图集
    public string ImageAtlas
    {
        get { return mImageAtlas; }
    }
    //背景图片
    public string Image
    {
        get { return mImage; }
    }
    //彩色图开启
    public int AlwaysColorful
    {
        // Raw integer from column 4; this class gives no meaning to particular values.
        get { return mAlwaysColorful; }
    }

    public string PopInfoKey
    {
        get { return mPopInfoKey; }
    }

    public string PopInfoParam
    {
        get { return mPopInfoParam; }
    }

    public string DayNumberKey
    {
        get { return mDayNumberKey; }
    }

    public string DayNumberParam
    {
        get { return mDayNumberParam; }
    }

    public string InfoTitleKey
    {
        get { return mInfoTitleKey; }
    }

    public string InfoTitleParam
    {
        get { return mInfoTitleParam; }
    }

    public string InfoKey
    {
        get { return mInfoKey; }
    }

    public string BGColor
    {
        // Kept as the raw text of column 12; nothing here converts it to a Color.
        get { return mBGColor; }
    }



    public static DailySignInRewardsTemplate GetTemplate(int TemplateID)
    {
        DailySignInRewardsTemplate InfoTemplate = null;
        // Returns null for an unknown ID instead of throwing.
        msTemplates.TryGetValue(TemplateID, out InfoTemplate);
        return InfoTemplate;
    }

    //载入  数据
    public override void LoadDataSheet(string configData)
    {
        Clear();
        // configData is trimmed before the emptiness test, so null input throws, and an
        // all-whitespace sheet leaves the table empty after Clear.
        if (string.IsNullOrEmpty(configData.Trim())) return;
        XSheet templateSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in templateSheet.Rows)
        {
            // Rows need at least thirteen cells; columns 0 and 4 go through int.Parse and throw on
            // empty or non-numeric text, and Add throws on a repeated ID.
            int iTemplateID = int.Parse(row[0]);
            string Rewards = row[1];
            string ImageAtlas = row[2];
            string Image = row[3];
            int AlwaysColorful = int.Parse(row[4]);
            string PopInfoKey = row[5];
            string PopInfoParam = row[6];
            string DayNumberKey = row[7];
            string DayNumberParam = row[8];
            string InfoTitleKey = row[9];
            string InfoTitleParam = row[10];
            string InfoKey = row[11];
            string BGColor = row[12];
            DailySignInRewardsTemplate InfoTemplate = new DailySignInRewardsTemplate(iTemplateID, Rewards, ImageAtlas, Image, AlwaysColorful, PopInfoKey, PopInfoParam, DayNumberKey, DayNumberParam, InfoTitleKey, InfoTitleParam, InfoKey, BGColor);
            // Because Clear ran first, reloading the same sheet does not collide with entries from
            // an earlier load.
            msTemplates.Add(iTemplateID, InfoTemplate);
        }

    }
    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }

        // ClearPartial is not overridden here, so the inherited version runs.
        ClearPartial();
    }
}
