/*
 * Loads rows of three reward strings plus a castle name and style into the static msTemplates
 * table keyed by column 0. GetTemplate looks rows up by ID. GetReward picks one of the three
 * reward strings by star count and wraps it in an NpcReward.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpeditionaryRewardTemplate : IConfigTemplate
{
    private int mTemplateID;                                                //信息ID
    private string mCastleName;
    private string mCastleStyle;
    /// <summary>
    /// Holds columns 1 to 3 in order, so index 0 holds the one-star reward.
    /// </summary>
    private List<string> mReward = new List<string>();
    public static IConfigTemplate msInstance = new ExpeditionaryRewardTemplate();
    public static Dictionary<int, ExpeditionaryRewardTemplate> msTemplates = new Dictionary<int, ExpeditionaryRewardTemplate>();
    private ExpeditionaryRewardTemplate() { }

    /// <summary>
    /// 模板对象类的构造函数
    /// </summary>

    private ExpeditionaryRewardTemplate(int TemplateID, string Reward1, string Reward2, string Reward3, string CastleName, string CastleStyle)
    {
        mTemplateID = TemplateID;
        mReward.Add(Reward1);
        mReward.Add(Reward2);
        mReward.Add(Reward3);
        mCastleName = CastleName;
        mCastleStyle = CastleStyle;
    }

    //标识ID
    public int TemplateID
    {
        get { return mTemplateID; }
    }

    public List<string> Rewards
    {
        get { return mReward; }
    }

    public string CastleName
    {
        get { return mCastleName; }
    }

    public string CastleStyle
    {
        get { return mCastleStyle; }
    }


    public static ExpeditionaryRewardTemplate GetTemplate(int TemplateID)
    {
        ExpeditionaryRewardTemplate InfoTemplate = null;
        msTemplates.TryGetValue(TemplateID, out InfoTemplate);
        return InfoTemplate;
    }

    //载入  数据
    public override void LoadDataSheet(string configData)
    {
        Clear();
        // Null input throws at Trim, and blank input returns with the table left empty.
        if (string.IsNullOrEmpty(configData.Trim())) return;
        XSheet templateSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in templateSheet.Rows)
        {
            // Only column 0 is parsed; columns 1 to 5 are kept as text, and a repeated ID makes
            // Add throw.
            int iTemplateID = int.Parse(row[0]);
            string Reward1 = row[1];
            string Reward2 = row[2];
            string Reward3 = row[3];
            string CastleName = row[4];
            string CastleStyle = row[5];
            ExpeditionaryRewardTemplate InfoTemplate = new ExpeditionaryRewardTemplate(iTemplateID, Reward1, Reward2, Reward3, CastleName, CastleStyle);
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

    /// <summary>
    /// 根据星数，获取奖励
    /// </summary>
    public NpcReward GetReward(int star)
    {
        // star is 1-based: star 1 reads Rewards[0] and star 3 reads Rewards[2], while 0 or 4
        // throws ArgumentOutOfRangeException.
        string strReward = Rewards[star - 1];
        // An empty reward cell yields a default NpcReward instead of constructing one from an
        // empty string.
        if (strReward.Length == 0) return new NpcReward();
        NpcReward reward = new NpcReward(strReward);
        return reward;

    }
}
