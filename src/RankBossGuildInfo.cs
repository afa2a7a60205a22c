/*
 * Turns guild and player boss rankings from the server into plain rank rows. Each loader clears
 * its list, makes a row with int fields from each non-null entry, and stores the caller's own
 * entry apart from the list.
 */
using System.Collections.Generic;
using SprotoType;

public class RankBossGuildInfo
{
    public List<RankBossGuildKid> mRankList = new List<RankBossGuildKid>();
    public int mBossId = 0;
    public int mBossEndTime = 0;
    public RankBossGuildKid OwnRankBossGuildInfo;

    public void LoadBossGuildInfo(List<stat.BossGuildRankItem> ranks, stat.BossGuildRankItem ownRank)
    {
        mRankList.Clear();
        // An empty ranking returns before the own entry is read, so OwnRankBossGuildInfo keeps its
        // earlier value; null entries in the list are skipped.
        if (ranks.Count == 0)
        {
            return;
        }
        foreach (stat.BossGuildRankItem kidInfo in ranks)
        {
            RankBossGuildKid kid = GetKidOfString(kidInfo);
            if (kid != null)
            {
                mRankList.Add(kid);
            }
        }

        OwnRankBossGuildInfo = GetKidOfString(ownRank);
    }

    private RankBossGuildKid GetKidOfString(stat.BossGuildRankItem kidInfo)
    {
        // A null entry gives null, and each numeric server field is cast to int.
        if (kidInfo == null)
            return null;
        RankBossGuildKid kid = new RankBossGuildKid
        {
            mRank = (int)kidInfo.rank,
            mGuildId = (int)kidInfo.guildid,
            mGuildName = kidInfo.name,
            mLevel = (int)kidInfo.level,
            mBannerStr = kidInfo.banner,
            mMedalTotal = (int)kidInfo.medal_total,
            mCountryFlag = (int)kidInfo.guild_country,
            Scores = (int)kidInfo.score,
        };
        return kid;
    }
}

public class RankBossGuildKid
{
    public int mRank;
    public int mGuildId;
    public string mGuildName;
    public int mLevel;
    private string mpBannerStr = string.Empty;
    public int[] mBanner = new int[4]; //背景底色,背景标志,花纹底色,花纹
    public int mMedalTotal;
    public int mCountryFlag;
    public int Scores;

    public string mBannerStr
    {
        set
        {
            // Setter only, with no getter. An empty string leaves mpBannerStr and mBanner as they
            // were; otherwise the value is split on commas and each part is parsed in order, e.g.
            // "1,5,2,7" gives mBanner 1, 5, 2, 7.
            if (value.Length == 0) return;
            mpBannerStr = value;
            string[] s = value.Split(new char[] { ',' });
            for (int i = 0; i < s.Length; i++)
            {
                mBanner[i] = int.Parse(s[i]);
            }
        }
    }
}
public class RankBossPlayerInfo
{
    public RankBossPlayerKid OwnRankBossPlayerInfo;
    public int BossTime;
    public int BossId;
    public List<RankBossPlayerKid> mRankList = new List<RankBossPlayerKid>();
    
    public void LoadBossPlayerInfo(List<stat.BossUserRankItem> ranks, stat.BossUserRankItem ownRank)
    {
        mRankList.Clear();
        // Same flow as the guild loader: an empty list returns early and leaves
        // OwnRankBossPlayerInfo unchanged.
        if (ranks.Count == 0)
        {
            return;
        }
        foreach (stat.BossUserRankItem kidInfo in ranks)
        {
            RankBossPlayerKid kid = GetKidOfString(kidInfo);
            if (kid != null)
            {
                mRankList.Add(kid);
            }
        }

        OwnRankBossPlayerInfo = GetKidOfString(ownRank);
    }
    
    private RankBossPlayerKid GetKidOfString(stat.BossUserRankItem kidInfo)
    {
        if (kidInfo == null)
            return null;
        // The gold and meat totals go into PlunderGoldNum and PlunderMineNum, and RegionName is
        // not filled here.
        RankBossPlayerKid kid = new RankBossPlayerKid
        {
            Rank = (int)kidInfo.rank,
            Level = (int)kidInfo.user_level,
            PlayerName = kidInfo.name,
            PlayerID = (int)kidInfo.uid,
            Flag = (int)kidInfo.country,
            DeclareTimes = (int)kidInfo.declare_num,
            MaxDeclareTimes = (int)kidInfo.declare_limit_num,
            Scores = (int)kidInfo.score,
            BattleTimes = (int)kidInfo.battle_count,
            PlunderGoldNum = (int)kidInfo.gold_total,
            PlunderMineNum = (int)kidInfo.meat_total

        };
        return kid;
    }
}


public class RankBossPlayerKid
{
    public int Rank;
    public int Level;
    public int Flag;
    public string PlayerName;
    public int DeclareTimes;
    public int MaxDeclareTimes;
    public int Scores;
    public int BattleTimes;
    public int PlunderGoldNum;
    public int PlunderMineNum;
    public int PlayerID;
    public string RegionName;
}
