// The game server stand-in: the rank lists. Rank (340) lists the stored players by their towns' medals, the most
// first (the first 100; rank type 2, the country's list, only the players of the asker's country), with the asker's
// own place. The guild lists (GuildRank 523, GuildLeagueRank 528) come from the guilds there are (none are kept
// here), the world boss lists (BossGuildRank 343, BossUserRank 342) and the boss and league rewards already
// claimed (ActivityClaimLog 344) from what is kept of them (nothing): every list is there, empty or not.
using System.Collections.Generic;
using System.Linq;
using Sproto;
using SprotoType;

namespace GameServer
{
    public partial class Server
    {
        private Rank.response Rank(Player asker, Rank.request request)
        {
            long country = asker.Town.profile.country;
            // Players of equal medals stay in the order of their uids.
            List<Player> players = mPlayers.All().OrderByDescending(player => player.Town.profile.medal).ToList();
            if (request.rtype == 2)
                players.RemoveAll(player => player.Town.profile.country != country);
            Rank.response response = new Rank.response { rtype = request.rtype, ranks = new List<stat.RankPlayer>() };
            for (int i = 0; i < players.Count; i++)
            {
                stat.RankPlayer row = RankPlayer(players[i], i + 1);
                if (i < 100)
                    response.ranks.Add(row);
                if (players[i] == asker)
                    response.own_rank = row;
            }
            return response;
        }

        private static stat.RankPlayer RankPlayer(Player player, long rank)
        {
            town.TownProfile profile = player.Town.profile;
            return new stat.RankPlayer { rank = rank, uid = player.Uid, name = profile.name ?? "", level = profile.level,
                medal = profile.medal, country = profile.country, growth_medal = 0 };
        }

        /// <summary>The other rank kinds: guilds, the world boss and the rewards claimed.</summary>
        private static SprotoTypeBase OtherRank(int id, SprotoTypeBase request)
        {
            switch (id)
            {
                case Protocol.GuildRank.Tag:
                    GuildRank.request guilds = (GuildRank.request)request ?? new GuildRank.request();
                    return new GuildRank.response { guilds = new List<guild.GuildGeneral>(), rtype = guilds.rtype, country = guilds.country };
                case Protocol.GuildLeagueRank.Tag:
                    return new GuildLeagueRank.response { guilds = new List<guild.GuildLeagueGeneral>() };
                case Protocol.BossGuildRank.Tag:
                    return new BossGuildRank.response { ranks = new List<stat.BossGuildRankItem>() };
                case Protocol.BossUserRank.Tag:
                    return new BossUserRank.response { ranks = new List<stat.BossUserRankItem>() };
                default:
                    ActivityClaimLog.request claims = (ActivityClaimLog.request)request ?? new ActivityClaimLog.request();
                    return new ActivityClaimLog.response { status = new List<long>(), act_type = claims.act_type };
            }
        }
    }
}
