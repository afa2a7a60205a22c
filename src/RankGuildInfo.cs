/*
 * Turns the server's general guild list into rank rows, clearing the list first and skipping null
 * entries.
 */
using System.Collections.Generic;
using SprotoType;

public class RankGuildInfo
{
    public List<RankGuildKid> mRankList = new List<RankGuildKid>();
    public void LoadRankGuild(List<guild.GuildGeneral> ranks)
    {
        mRankList.Clear();
        // An empty list leaves mRankList cleared.
        if (ranks.Count == 0)
        {
            return;
        }
        foreach (guild.GuildGeneral kidInfo in ranks)
        {
            RankGuildKid kid = GetKidOfString(kidInfo);
            if (kid != null)
            {
                mRankList.Add(kid);
            }
        }
    }

    private RankGuildKid GetKidOfString(guild.GuildGeneral kidInfo)
    {
        if (kidInfo == null)
            return null;
        // mMembers is text, e.g. 12 members out of 30 gives "12/30"; the numeric fields are cast
        // to int.
        RankGuildKid kid = new RankGuildKid
        {
            mRank = (int)kidInfo.rank,
            mGuildId = (int)kidInfo.guildid,
            mGuildName = kidInfo.name,
            mKingName = kidInfo.king_name,
            mLevel = (int)kidInfo.level,
            mBannerStr = kidInfo.banner,
            mDescription = kidInfo.desc,
            mMembers = kidInfo.member_total.ToString() + "/" + kidInfo.member_cap.ToString(),//工会成员规模
            mMedalTotal = (int)kidInfo.medal_total,
            mDomainBattleWon = (int)kidInfo.win_count,
            mCountryFlag = (int)kidInfo.country
        };
        return kid;
    }
}
