/*
 * Fills a reward strip for one rank level. Each method asks a config function, keyed by level, for
 * a semicolon-separated list of "type,count" entries. It hides the template Resource, clones it
 * once for each non-empty entry under the same parent, and initializes each clone with a
 * LordWarReward built from the pair. Whichever of the grid and table is assigned is then
 * repositioned. The guild and personal versions differ in the config function and in the flag
 * passed to Init. The low-score version also treats the first entry as text for a localized
 * caption and builds icons only from the entries after it.
 */
using System;
using UnityEngine;

public class BossRankIcon : MonoBehaviour {
    public int RankLevel;
    public UIGrid RankTable;
    public UITable RankTable1;
    public GuildRewardResource Resource;

    public GameObject IsReceiveRewardobj;

    void Start () {
	
	}

    void Update () {
	
	}

    /// <summary>
    /// 公会奖励
    /// </summary>
    /// <param name="level"></param>
    public void InitRankRewardInfo(int level)
    {
        string RankRewardInfo = (string)GameApp.InvokeFunction(EClientConfig_FuncName.GetGuildRankReward.ToString(), level);

        // A trailing semicolon yields an empty last entry, which the check below skips:
        // "3,500;5,20;" becomes two icons, Type 3 / Num 500 and Type 5 / Num 20.
        string[] RankRewardInfos = RankRewardInfo.Split(';');
        Resource.gameObject.SetActive(false);
        for (int i = 0; i < RankRewardInfos.Length; i++)
        {
            if (RankRewardInfos[i] != string.Empty)
            {
                // Spawns at the template's world position. An entry with no comma, or with
                // non-numeric parts, throws when parsed below.
                GuildRewardResource rewardIcon = Instantiate(Resource, Resource.transform.position, Quaternion.identity);
                rewardIcon.transform.parent = Resource.transform.parent;
                // Re-parenting keeps the world transform, so the template's local scale is copied
                // back to match its siblings.
                rewardIcon.transform.localScale = Resource.transform.localScale;
                // Each clone is named after its reward type number.
                rewardIcon.name = RankRewardInfos[i].Split(',')[0];
                rewardIcon.gameObject.SetActive(true);
                LordWarReward reward = new LordWarReward();
                reward.Type = int.Parse(RankRewardInfos[i].Split(',')[0]);
                reward.Num = int.Parse(RankRewardInfos[i].Split(',')[1]);
                rewardIcon.Init(reward, true);
            }
        }
        // Both layout components are optional, and whichever is present is told to lay out the new
        // clones.
        if (RankTable != null)
            RankTable.Reposition();
        if (RankTable1 != null)
            RankTable1.Reposition();
    }
    /// <summary>
    /// 个人排名奖励
    /// </summary>
    /// <param name="level"></param>
    public void InitPlayerRankRewardInfo(int level)
    {
        string RankRewardInfo = (string)GameApp.InvokeFunction(EClientConfig_FuncName.GetSingleRankReward.ToString(), level);

        string[] RankRewardInfos = RankRewardInfo.Split(';');
        Resource.gameObject.SetActive(false);
        for (int i = 0; i < RankRewardInfos.Length; i++)
        {
            if (RankRewardInfos[i] != string.Empty)
            {
                GuildRewardResource rewardIcon = Instantiate(Resource, Resource.transform.position, Quaternion.identity);
                rewardIcon.transform.parent = Resource.transform.parent;
                rewardIcon.transform.localScale = Resource.transform.localScale;
                rewardIcon.name = RankRewardInfos[i].Split(',')[0];
                rewardIcon.gameObject.SetActive(true);
                LordWarReward reward = new LordWarReward();
                reward.Type = int.Parse(RankRewardInfos[i].Split(',')[0]);
                reward.Num = int.Parse(RankRewardInfos[i].Split(',')[1]);
                rewardIcon.Init(reward, false);
            }
        }
        if (RankTable != null)
            RankTable.Reposition();
        if (RankTable1 != null)
            RankTable1.Reposition();
    }
    /// <summary>
    ///低分奖励 单人“{0}累计战功{1}后可领取”    公会“本公会{0}名成员累计战功{1}后可领取”
    /// </summary>
    public void InitRankLowRewardInfo(int level, UILocalize words)
    {
        string RankRewardInfo = (string)GameApp.InvokeFunction(EClientConfig_FuncName.GetSingleScoreReward.ToString(), level);

        string[] RankRewardInfos = RankRewardInfo.Split(';');
        Resource.gameObject.SetActive(false);
        // The first segment is not a reward. It is passed whole as the argument of the caption's
        // localization key, which is why the loop below starts at index 1.
        words.SetKey("RankUI_LeagueAccumulatedRewardInfo", RankRewardInfos[0]);
        for (int i = 1; i < RankRewardInfos.Length; i++)
        {
            if (RankRewardInfos[i] != string.Empty)
            {
                GuildRewardResource rewardIcon = Instantiate(Resource, Resource.transform.position, Quaternion.identity);
                rewardIcon.transform.parent = Resource.transform.parent;
                rewardIcon.transform.localScale = Resource.transform.localScale;
                rewardIcon.name = RankRewardInfos[i].Split(',')[0];
                rewardIcon.gameObject.SetActive(true);
                LordWarReward reward = new LordWarReward();
                reward.Type = int.Parse(RankRewardInfos[i].Split(',')[0]);
                reward.Num = int.Parse(RankRewardInfos[i].Split(',')[1]);
                rewardIcon.Init(reward, false);
            }
        }
        if (RankTable != null)
            RankTable.Reposition();
        if (RankTable1 != null)
            RankTable1.Reposition();
    }
}
