/*
 * Stores guild-activity state in dictionaries keyed by integer ids: guild and orientation ids in
 * both directions, per-guild totals, guilds, guild names, player lists, town records and reward
 * lists. GetOneGuildTotolScore reads the total table. ResetData empties most tables between
 * activities. The plain classes below are the records stored in these dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
public class GuildActivityInfo : MonoBehaviour
{
    /// <summary>
    /// Paired with the next table for lookups in both directions.
    /// </summary>
    public Dictionary<int, int> GuildIDToOrientationId = new Dictionary<int, int>();
    public Dictionary<int, int> OrientationIdToGuildID = new Dictionary<int, int>();
    /// <summary>
    /// Total per guild id, read by GetOneGuildTotolScore.
    /// </summary>
    public Dictionary<int, int> UnionInfo = new Dictionary<int, int>();
    private int SelfGuildInfo;
    public Dictionary<int, Guild> AllGuild = new Dictionary<int, Guild>();
    public Dictionary<int, string> GuildIdToNameDic = new Dictionary<int,string>();
    public Dictionary<int, int> ProcessIdToPositionId = new Dictionary<int,int>();
    public Dictionary<int, List<EachPlayInfo>> EachPlayerInfoDic = new Dictionary<int, List<EachPlayInfo>>();         //每个人信息
    public Dictionary<int, EachTownInfo> EachTownInfoDic = new Dictionary<int, EachTownInfo>();                //每个城堡信息
    public Dictionary<int, List<LordWarReward>> LordWarRewardDic = new Dictionary<int, List<LordWarReward>>();            //领奖信息
    public bool InitSymbleGuildActivityQuery;
    /// <summary>
    /// Unknown guild ids yield 0 rather than throwing.
    /// </summary>
    public int GetOneGuildTotolScore(int GuildID)
    {
        if (UnionInfo.ContainsKey(GuildID))
        {
            return UnionInfo[GuildID];
        }
        return 0;
    }

    /// <summary>
    /// LordWarRewardDic, SelfGuildInfo and InitSymbleGuildActivityQuery are left as they are, so
    /// reward data survives a reset.
    /// </summary>
    public void ResetData()
    {
        EachTownInfoDic.Clear();
        EachPlayerInfoDic.Clear();
        GuildIDToOrientationId.Clear();
        OrientationIdToGuildID.Clear();
        UnionInfo.Clear();
        AllGuild.Clear();
        GuildIdToNameDic.Clear();
        ProcessIdToPositionId.Clear();
    }

    
}

/// <summary>
/// One player's row in the activity ranking.
/// </summary>
public class EachPlayInfo
{
    public int Position;
    public string PlayerName;
    public int KillKingNum;
    public int KillSentryNum;
    public int Score;
    public int PlayerCountryFlag;
    public int PlayerLevel;
}
/// <summary>
/// One castle record with its holder, attack state and score value.
/// </summary>
public class EachTownInfo
{
    public int PlayerId;
    public int PlayerPosition;
    public string PlayerName;
    public int OrientationId;
    public int PositionId;
    public int AttackStatus;
    public int AttackBy0;
    public int AttackBy1;
    public int AttackBy2;
    public int AttackBy3;
    public string ReplayID;
    public int GuildId;
    public int PlayerLevel;
    public int CountryFlag;
    public int DefeatCanGetScore;
}
public class LordWarReward
{
    public int Type;
    public int Num;
}
