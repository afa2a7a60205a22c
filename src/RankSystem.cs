/*
 * Client-side cache and network handlers for leaderboards: player rankings, guild rankings, guild
 * league and boss rankings, plus reward-claim markers on the rank panel. Each request method sends
 * a protocol message to the server. The matching OnSC_ handler casts the response body, converts
 * its records into plain Kid objects through the Load methods, and stores the result on a
 * RankSystem field. Player and guild rankings are cached: handlers fill a field only while it is
 * null, and the request methods skip sending once the fields they check are filled. League and
 * boss handlers rebuild their field on every response and toggle objects on the rank panel
 * directly, and guild handlers can run a one-shot callback after loading.
 */
using System;
using System.Collections.Generic;
using Sproto;
using SprotoType;
using UnityEngine;

/// <summary>
/// Flat record of one guild's leaderboard entry; ToGuildBase copies it into a GuildBase and turns
/// the medal total into a string.
/// </summary>
public class RankGuildKid
{
    public int mRank;
    public int mGuildId;
    public string mGuildName;
    public int mLevel;
    public string mDescription;
    public string mMembers;
    public int mMedalTotal;
    public int mDomainBattleWon;
    public string mKingName;
    public int mCountryFlag;
    /// <summary>
    /// Banner components parsed from mBannerStr; there are four slots, so the banner string is
    /// expected to carry at most four comma-separated numbers.
    /// </summary>
    public int[] mBanner = new int[4];
    /// <summary>
    /// Keeps the raw banner string so ToGuildBase can pass it on unchanged.
    /// </summary>
    private string mpBannerStr = string.Empty;

    /// <summary>
    /// Write-only. An empty string is ignored and leaves the previous banner in place; otherwise
    /// the string is stored and each comma-separated part is parsed into the matching mBanner slot.
    /// So "1,2,3,4" fills slots 0 to 3, while "5,6" overwrites only slots 0 and 1. A non-numeric
    /// part makes int.Parse throw.
    /// </summary>
    public string mBannerStr
    {
        set
        {
            if (value.Length != 0)
            {
                mpBannerStr = value;
                string[] banners = value.Split(',');
                for (int i = 0; i < banners.Length; ++i)
                {
                    mBanner[i] = int.Parse(banners[i]);
                }
            }
        }
    }

    /// <summary>
    /// Builds a GuildBase from this entry; mRank, mBanner and mKingName are not carried over, and
    /// the banner travels as the raw string.
    /// </summary>
    public GuildBase ToGuildBase()
    {
        return new GuildBase()
        {
            BannerStr = mpBannerStr,
            Description = mDescription,
            GuildId = mGuildId,
            Level = mLevel,
            Name = mGuildName,
            MembersNumber = mMembers,
            MedalTotal = mMedalTotal.ToString(),
            WinTimes = mDomainBattleWon,
            CountryFlag = mCountryFlag
        };
    }
}

/// <summary>
/// Guild league leaderboard entry built by RankLeagueInfo.GetKidOfString; its banner setter behaves
/// the same as the one on RankGuildKid.
/// </summary>
public class RankGuildLeagueKid
{
    public int mGuildId;
    public string mGuildName;
    public int mLevel;
    public int mScore;
    public string mDescription;
    public int mMedalTotal;
    public int mLeagueWon;
    public int mLeagueJoin;
    public int mCountryFlag;
    public int mRank;
    public int[] mBanner = new int[4];
    private string mpBannerStr = string.Empty;

    public string mBannerStr
    {
        set
        {
            if (value.Length != 0)
            {
                mpBannerStr = value;
                string[] banners = value.Split(',');
                for (int i = 0; i < banners.Length; ++i)
                {
                    mBanner[i] = int.Parse(banners[i]);
                }
            }
        }
    }
}

/// <summary>
/// Holds one player leaderboard: the ordered entries and the local player's own entry.
/// </summary>
public class RankInfo
{
    public RankKid mMyRank;
    public List<RankKid> mRankList = new List<RankKid>();

    /// <summary>
    /// Rebuilds the list from a server response. An empty list returns before mMyRank is touched,
    /// so mMyRank keeps any earlier value. Each entry's mRank is replaced by its 1-based position,
    /// so the third record gets rank 3 whatever rank the server sent, while mMyRank keeps the
    /// server's rank.
    /// </summary>
    public void LoadRankWorld(List<SprotoType.stat.RankPlayer> rankInfo, SprotoType.stat.RankPlayer myRank)
    {
        mRankList.Clear();
        if (rankInfo.Count == 0)
        {
            return;
        }

        mMyRank = GetKid(myRank);
        for (int i = 0; i < rankInfo.Count; ++i)
        {
            RankKid kid = GetKid(rankInfo[i]);
            kid.mRank = i + 1;
            mRankList.Add(kid);
        }
    }

    /// <summary>
    /// Same conversion as LoadRankWorld, but it first sets the rank panel's country flag to the
    /// local player's town flag and its refresh time to 8. That UI update happens even when the
    /// list turns out empty.
    /// </summary>
    public void LoadRankChanel(List<SprotoType.stat.RankPlayer> rankInfo, SprotoType.stat.RankPlayer myRank)
    {
        RankController controller = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
        controller.TempCountryFlag = GameApp.GameWorld.PlayerTown.CountryFlag;
        controller.RefreshTime = 8f;
        mRankList.Clear();
        if (rankInfo.Count == 0)
        {
            return;
        }

        mMyRank = GetKid(myRank);
        for (int i = 0; i < rankInfo.Count; ++i)
        {
            RankKid kid = GetKid(rankInfo[i]);
            kid.mRank = i + 1;
            mRankList.Add(kid);
        }
    }

    /// <summary>
    /// Copies one server record into a RankKid, narrowing the numeric fields to int. Null input
    /// yields null, which is how a missing own rank reaches mMyRank. growth_medal is copied only
    /// when present; otherwise mGrowNum stays 0.
    /// </summary>
    private RankKid GetKid(SprotoType.stat.RankPlayer kidInfo)
    {
        if (kidInfo == null)
        {
            return null;
        }
        RankKid newkid = new RankKid();
        newkid.mRank = (int)kidInfo.rank;
        newkid.mPlayerId = (int)kidInfo.uid;
        newkid.mLevel = (int)kidInfo.level;
        newkid.mMedal = (int)kidInfo.medal;
        newkid.mName = kidInfo.name;
        newkid.mCountryFlag = (int)kidInfo.country;
        if (kidInfo.HasGrowth_medal)
        {
            newkid.mGrowNum = (int)kidInfo.growth_medal;
        }
        return newkid;
    }
}

public class RankKid
{
    public int mRank;
    public int mPlayerId;
    public int mLevel;
    public int mMedal;
    public string mRegionName;
    public string mName;
    public int mCountryFlag;
    public int mGrowNum = 0;
}

/// <summary>
/// Guild league leaderboard plus league id, end time and own score; OnSC_QueryGuildLeagueRank fills
/// the id and end time.
/// </summary>
public class RankLeagueInfo
{
    public int mLeagueId;
    public int mLeagueEndTime;
    public int mOwnScore;

	public RankGuildLeagueKid mOwnRank;
	public List<RankGuildLeagueKid> mRankList = new List<RankGuildLeagueKid>();

	/// <summary>
	/// Rebuilds mRankList in server order, skipping null records and keeping each record's server
	/// rank rather than its position. When the list is empty it returns before mOwnRank is set.
	/// </summary>
	public void LoadRankGuildLeague(List<SprotoType.guild.GuildLeagueGeneral> ranks, SprotoType.guild.GuildLeagueGeneral ownRank)
	{
		mRankList.Clear();
		if (ranks.Count == 0)
		{
			return;
		}

		foreach (SprotoType.guild.GuildLeagueGeneral r in ranks)
		{
			RankGuildLeagueKid kid = GetKidOfString(r);
			if (kid != null)
			{
				mRankList.Add(kid);
			}
		}

		mOwnRank = GetKidOfString(ownRank);
	}

	/// <summary>
	/// Maps one league record to a RankGuildLeagueKid. mBannerStr goes through the parsing setter,
	/// and mLeagueJoin is read from lordwar_count. Null input yields null.
	/// </summary>
	RankGuildLeagueKid GetKidOfString(SprotoType.guild.GuildLeagueGeneral kidInfo)
	{
		if (kidInfo == null)
		{
			return null;
		}

		return new RankGuildLeagueKid()
		{
			mGuildId = (int)kidInfo.guildid,
			mGuildName = kidInfo.name,
			mLevel = (int)kidInfo.level,
			mBannerStr = kidInfo.banner,
			mScore = (int)kidInfo.score,
			mDescription = kidInfo.desc,
			mMedalTotal = (int)kidInfo.medal_total,
			mLeagueWon = (int)kidInfo.league_win,
			mCountryFlag = (int)kidInfo.country,
			mRank = (int)kidInfo.rank,
			mLeagueJoin = (int)kidInfo.lordwar_count
		};
	}

}

/// <summary>
/// Entry point for all ranking requests and responses; each Info field stays null until its first
/// response arrives.
/// </summary>
public class RankSystem : KernelSystem
{
    public RankInfo mRankTop100Info;
    public RankInfo mRankChanel100Info;
    public RankInfo mRankCountryPlayer100Info;
    public RankInfo mRankPlayerGrow100Info;

    public RankFriendInfo mRankFriendInfo;
    public RankGuildInfo mRankGuildInfo;
    public RankGuildInfo mRankGuildCountryInfo;

    public RankBossGuildInfo mRankBossGuildInfo;
    public RankBossPlayerInfo mRankBossPlayerInfo;

    public RankLeagueInfo mRankLeagueInfo;

    /// <summary>
    /// One-shot callbacks run after the guild, guild country or guild league ranking is loaded;
    /// each is cleared right after it runs.
    /// </summary>
    public System.Action actionLoadGuildRank;
    public System.Action actionLoadGuildCountryRank;
    public System.Action actionLoadGuildLeagueRank;

    public bool Init()
    {
        return true;
    }
    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    /// <summary>
    /// Sends a ranking request for a type: 0 fills mRankTop100Info, 1 fills mRankChanel100Info, 2
    /// fills mRankCountryPlayer100Info and any other value fills mRankPlayerGrow100Info. The
    /// request is skipped only when both the top and chanel lists are cached and, for type 2 or
    /// higher, the list for that type is too. Example: type 3 with top, chanel and grow lists
    /// cached returns early, but type 0 with only the top list cached still sends.
    /// </summary>
    public void RequestRankWorld(int type)
    {
        Rank.request send = new Rank.request();
        send.rtype = type;
        if (mRankTop100Info != null && mRankChanel100Info != null
            && (type < 2 || (type == 2 ? mRankCountryPlayer100Info : mRankPlayerGrow100Info) != null))
        {
            return;
        }
        GameApp.SendToServer(send, Protocol.Rank.Tag);
    }

    /// <summary>
    /// Routes a ranking response by rtype into its field. A field is built only while it is null,
    /// so a second response for a type already loaded is dropped. Only rtype 0 goes through
    /// LoadRankWorld; the others also update the rank panel through LoadRankChanel. A response
    /// without ranks leaves the field null, so the next request is sent again.
    /// </summary>
    public void OnSC_Rank(SprotoTypeBase body)
    {
        Debug.Log("Get Rank...");
        if (body == null)
        {
            return;
        }
        try
        {
            Rank.response recv = (Rank.response)body;
            if (recv.rtype == 0)
            {
                if (recv.HasRanks)
                {
                    if (mRankTop100Info == null)
                    {
                        List<SprotoType.stat.RankPlayer> rankInfo = recv.ranks;
                        SprotoType.stat.RankPlayer myRank = recv.own_rank;
                        mRankTop100Info = new RankInfo();
                        mRankTop100Info.LoadRankWorld(rankInfo, myRank);
                    }
                }
            }
            else if (recv.rtype == 1)
            {
                if (recv.HasRanks)
                {
                    if (mRankChanel100Info == null)
                    {
                        List<SprotoType.stat.RankPlayer> rankInfo = recv.ranks;
                        SprotoType.stat.RankPlayer myRank = recv.own_rank;
                        mRankChanel100Info = new RankInfo();
                        mRankChanel100Info.LoadRankChanel(rankInfo, myRank);
                    }
                }
            }
            else if (recv.rtype == 2)
            {
                if (recv.HasRanks)
                {
                    if (mRankCountryPlayer100Info == null)
                    {
                        List<SprotoType.stat.RankPlayer> rankInfo = recv.ranks;
                        SprotoType.stat.RankPlayer myRank = recv.own_rank;
                        mRankCountryPlayer100Info = new RankInfo();
                        mRankCountryPlayer100Info.LoadRankChanel(rankInfo, myRank);
                    }
                }
            }
            else
            {
                if (recv.HasRanks)
                {
                    if (mRankPlayerGrow100Info == null)
                    {
                        List<SprotoType.stat.RankPlayer> rankInfo = recv.ranks;
                        SprotoType.stat.RankPlayer myRank = recv.own_rank;
                        mRankPlayerGrow100Info = new RankInfo();
                        mRankPlayerGrow100Info.LoadRankChanel(rankInfo, myRank);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception, including a failed cast of the body, is logged rather than passed to
            // the caller.
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// Skips the request when the all-guild list is cached and either type is 0 or the country list
    /// is cached too. The country flag is sent only when the player belongs to a guild; otherwise
    /// only the type goes out.
    /// </summary>
    public void QueryGuildRank(int type)
    {
        if (mRankGuildInfo != null && (type == 0 || mRankGuildCountryInfo != null))
        {
            return;
        }
        GuildRank.request send = new GuildRank.request();
        if (GameApp.GuildSystem.MyGuild != null)
        {
            send.rtype = type;
            send.country = GameApp.GuildSystem.MyGuild.GuildBase.CountryFlag;
        }
        else
        {
            send.rtype = type;
        }
        GameApp.SendToServer(send, Protocol.GuildRank.Tag);
    }

    /// <summary>
    /// Fills mRankGuildInfo for rtype 0 or mRankGuildCountryInfo for rtype 1, only while that field
    /// is null, then runs and clears the matching callback. A response without guilds, a repeated
    /// response or any other rtype changes nothing and leaves the callback waiting.
    /// </summary>
    public void OnSC_QueryGuildRank(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }

        GuildRank.response recv = (GuildRank.response)body;

        if (recv.HasGuilds)
        {
            if (recv.rtype == 0)
            {
                if (mRankGuildInfo == null)
                {
                    mRankGuildInfo = new RankGuildInfo();
                    mRankGuildInfo.LoadRankGuild(recv.guilds);

                    if (actionLoadGuildRank != null)
                    {
                        actionLoadGuildRank();			// 返回排行榜后执行
                        actionLoadGuildRank = null;
                    }
                }
            }
            else if (recv.rtype == 1)
            {
                if (mRankGuildCountryInfo == null)
                {
                    mRankGuildCountryInfo = new RankGuildInfo();
                    mRankGuildCountryInfo.LoadRankGuild(recv.guilds);

                    if (actionLoadGuildCountryRank != null)
                    {
                        actionLoadGuildCountryRank();			// 返回排行榜后执行
                        actionLoadGuildCountryRank = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// No cache check: every call sends a request with no body.
    /// </summary>
    public void QueryGuildLeagueRank()
    {
		GameApp.SendToServer(null, Protocol.GuildLeagueRank.Tag);
    }

    /// <summary>
    /// Replaces mRankLeagueInfo on every response. A positive league id shows the panel's
    /// league-start object; otherwise the league-end object is shown. The own-rank row is shown
    /// only when the server sent an own rank that carries a rank value. Without a guild list the
    /// entries stay empty, but the callback still runs.
    /// </summary>
    public void OnSC_QueryGuildLeagueRank(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }

        GuildLeagueRank.response recv = (GuildLeagueRank.response)body;
        
		mRankLeagueInfo = new RankLeagueInfo();
		mRankLeagueInfo.mLeagueId = (int)recv.leagueid;
		if (mRankLeagueInfo.mLeagueId > 0)
		{
			RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
			ctrl.LeagueStartObj.SetActive(true);
            ctrl.LeagueEndObj.SetActive(false);
		}
		else
		{
			RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
			ctrl.LeagueStartObj.SetActive(false);
			ctrl.LeagueEndObj.SetActive(true);
		}
		mRankLeagueInfo.mLeagueEndTime = (int)recv.end_ts;
		if (recv.HasGuilds)
		{
			if (recv.HasOwn_rank && recv.own_rank.HasRank)
			{
				RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
				ctrl.MyLeagueKidModel.gameObject.SetActive(true);
				mRankLeagueInfo.LoadRankGuildLeague(recv.guilds, recv.own_rank);
			}
			else
			{
				RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
				ctrl.MyLeagueKidModel.gameObject.SetActive(false);
				mRankLeagueInfo.LoadRankGuildLeague(recv.guilds, null);
			}
		}

		if (actionLoadGuildLeagueRank != null)
		{
			actionLoadGuildLeagueRank();			// 返回排行榜后执行
			actionLoadGuildLeagueRank = null;
		}
    }

    /// <summary>
    /// Both boss queries send a bodyless request and are not cached.
    /// </summary>
    public void QueryBossGuildRank()
    {
		GameApp.SendToServer(null, Protocol.BossGuildRank.Tag);
    }

    public void QueryBossPlayerRank()
    {
		GameApp.SendToServer(null, Protocol.BossUserRank.Tag);
    }

    /// <summary>
    /// Rebuilds mRankBossGuildInfo from each response. A positive boss id shows the boss-start
    /// object; otherwise the boss-end one is shown. The own guild row shows only for an own rank
    /// with a rank value; otherwise LoadBossGuildInfo gets null in place of the own record. Unlike
    /// the league handler, the ranks are passed on without checking whether they are present.
    /// </summary>
    public void OnSC_QueryGuildBossRank(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }

        BossGuildRank.response recv = (BossGuildRank.response)body;
        
        mRankBossGuildInfo = new RankBossGuildInfo();
        mRankBossGuildInfo.mBossId = (int)recv.bossid;
        if (mRankBossGuildInfo.mBossId > 0)
        {
            RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
            ctrl.BossStartObj.SetActive(true);
            ctrl.BossEndObj.SetActive(false);
        }
        else
        {
            RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
            ctrl.BossStartObj.SetActive(false);
            ctrl.BossEndObj.SetActive(true);
        }
        mRankBossGuildInfo.mBossEndTime = (int)recv.end_ts;
        if (recv.HasOwn_rank && recv.own_rank.HasRank)
        {
            RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
            ctrl.SelfGuildKidModel.gameObject.SetActive(true);
            mRankBossGuildInfo.LoadBossGuildInfo(recv.ranks, recv.own_rank);
        }
        else
        {
            RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
            ctrl.SelfGuildKidModel.gameObject.SetActive(false);
            mRankBossGuildInfo.LoadBossGuildInfo(recv.ranks, null);
        }
    }

    /// <summary>
    /// Player version of the guild boss handler: it toggles the same shared boss start and end
    /// objects, but uses the own-player row and LoadBossPlayerInfo in place of the guild ones.
    /// </summary>
    public void OnSC_QueryPlayerBossRank(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }

        BossUserRank.response recv = (BossUserRank.response)body;

        mRankBossPlayerInfo = new RankBossPlayerInfo();
        mRankBossPlayerInfo.BossId = (int)recv.bossid;
        if (mRankBossPlayerInfo.BossId > 0)
        {
            RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
            ctrl.BossStartObj.SetActive(true);
            ctrl.BossEndObj.SetActive(false);
        }
        else
        {
            RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
            ctrl.BossStartObj.SetActive(false);
            ctrl.BossEndObj.SetActive(true);
        }
        mRankBossPlayerInfo.BossTime = (int)recv.end_ts;
        if (recv.HasOwn_rank && recv.own_rank.HasRank)
        {
            RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
            ctrl.SelfPlyerKidModel.gameObject.SetActive(true);
            mRankBossPlayerInfo.LoadBossPlayerInfo(recv.ranks, recv.own_rank);
        }
        else
        {
            RankController ctrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
            ctrl.SelfPlyerKidModel.gameObject.SetActive(false);
            mRankBossPlayerInfo.LoadBossPlayerInfo(recv.ranks, null);
        }
    }

    /// <summary>
    /// Asks the server which rewards of the given activity type have been claimed; the answer
    /// arrives in OnSC_UpdateSlefGetInfo.
    /// </summary>
    public void UpdataSelfGetRewardInfo(int type)
    {
        ActivityClaimLog.request send = new ActivityClaimLog.request();
        send.act_type = type;
        GameApp.SendToServer(send, Protocol.ActivityClaimLog.Tag);
    }

    /// <summary>
    /// Marks claimed rewards on the rank panel. act_type 1 walks OtherRankDic and act_type 2 walks
    /// OtherRankBossDic, using keys 1 to Count; each key found in status gets its received marker
    /// switched on. Example: Count 3 and status {2} activates only entry 2. Markers are never
    /// switched off here, and other act_type values are ignored.
    /// </summary>
    public void OnSC_UpdateSlefGetInfo(SprotoTypeBase body)
    {
        if (body == null)
            return;
        ActivityClaimLog.response recv = (ActivityClaimLog.response)body;
        RankController rankCtrl = (RankController)GameApp.GameGui.GetUI(EUiPanel.Rank);
        if (recv.act_type == 1)
        {
            if (rankCtrl.OtherRankDic.Count > 0)
            {
                // Keys are expected to run from 1 to Count without gaps, since each one is read
                // through the indexer.
                for (int i = 1; i <= rankCtrl.OtherRankDic.Count; i++)
                {
                    if (recv.status.Contains(i))
                    {
                        if (rankCtrl.OtherRankDic[i].IsReveiveRewardObj.activeSelf == false)
                        {
                            rankCtrl.OtherRankDic[i].IsReveiveRewardObj.SetActive(true);
                        }
                    }
                }
            }
        }
        else if (recv.act_type == 2)
        {
            if (rankCtrl.OtherRankBossDic.Count > 0)
            {
                for (int i = 1; i <= rankCtrl.OtherRankBossDic.Count; i++)
                {
                    if (recv.status.Contains(i))
                    {
                        if (rankCtrl.OtherRankBossDic[i].IsReceiveRewardobj.activeSelf == false)
                        {
                            rankCtrl.OtherRankBossDic[i].IsReceiveRewardobj.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}
