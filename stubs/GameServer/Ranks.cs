// The game server stand-in: the rank lists. Rank (340) lists the stored players by their towns' medals, the most
// first (the first 100; rank type 2, the country's list, only the players of the asker's country), with the asker's
// own place. The guild lists (GuildRank 523, GuildLeagueRank 528) list the guilds kept (Guilds.cs) by their members'
// medals (GuildRank's rtype 1 only the guilds of the country asked for); no league is held here, so the league list
// has no league id and scores the guild wars won. The world boss lists (BossUserRank 342, BossGuildRank 343) list the
// players who fought the boss by their score as BossNotify gives it (Activities.cs) and the guilds of such players by
// their members' scores. The boss and league rewards already claimed (ActivityClaimLog 344): none are kept. Every list is
// there, empty or not.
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

        /// <summary>The other rank kinds: guilds, the guild league, the world boss and the rewards claimed. An own row is
        /// set only when there is one (a field set to null would be sent as present).</summary>
        private SprotoTypeBase OtherRank(Player asker, int id, SprotoTypeBase request)
        {
            lock (mGuilds)
            {
                switch (id)
                {
                    case Protocol.GuildRank.Tag:
                        GuildRank.request guilds = (GuildRank.request)request ?? new GuildRank.request();
                        List<guild.GuildGeneral> general = RankedGuilds(g => guilds.rtype != 1 || g.Profile.country == guilds.country)
                            .Select((g, i) => { guild.GuildGeneral row = General(g); row.rank = i + 1; return row; }).ToList();
                        return new GuildRank.response { guilds = general, rtype = guilds.rtype, country = guilds.country };
                    case Protocol.GuildLeagueRank.Tag:
                        List<guild.GuildLeagueGeneral> league = RankedGuilds(g => true).Select((g, i) => League(g, i + 1)).ToList();
                        GuildLeagueRank.response leagues = new GuildLeagueRank.response { leagueid = 0, guilds = league };
                        guild.GuildLeagueGeneral ownGuild = league.Find(row => row.guildid == asker.Town.profile.guild_id);
                        if (ownGuild != null)
                            leagues.own_rank = ownGuild;
                        return leagues;
                    case Protocol.BossGuildRank.Tag:
                        List<stat.BossGuildRankItem> bossGuilds = BossGuilds();
                        BossGuildRank.response bossGuild = new BossGuildRank.response { ranks = bossGuilds, bossid = Switch("boss") ? 1 : 0, end_ts = BossEnd() };
                        stat.BossGuildRankItem ownBossGuild = bossGuilds.Find(row => row.guildid == asker.Town.profile.guild_id);
                        if (ownBossGuild != null)
                            bossGuild.own_rank = ownBossGuild;
                        return bossGuild;
                    case Protocol.BossUserRank.Tag:
                        List<stat.BossUserRankItem> bossPlayers = BossPlayers();
                        BossUserRank.response bossUser = new BossUserRank.response { ranks = bossPlayers, bossid = Switch("boss") ? 1 : 0, end_ts = BossEnd() };
                        stat.BossUserRankItem own = bossPlayers.Find(row => row.uid == asker.Uid);
                        if (own != null)
                            bossUser.own_rank = own;
                        return bossUser;
                    default:
                        ActivityClaimLog.request claims = (ActivityClaimLog.request)request ?? new ActivityClaimLog.request();
                        return new ActivityClaimLog.response { status = new List<long>(), act_type = claims.act_type };
                }
            }
        }

        /// <summary>The guilds that match, the most medals first (equal ones in the order of their ids).</summary>
        private List<GuildRecord> RankedGuilds(System.Func<GuildRecord, bool> match)
        {
            return mGuilds.Values.Where(match).OrderByDescending(g => g.Members.Sum(uid => mPlayers.Get(uid).Town.profile.medal))
                .ThenBy(g => g.Profile.guildid).ToList();
        }

        /// <summary>A guild's league row: no league is held here, so its score is the guild wars it won (win_count).</summary>
        private guild.GuildLeagueGeneral League(GuildRecord record, long rank)
        {
            guild.GuildGeneral g = General(record);
            return new guild.GuildLeagueGeneral { rank = rank, guildid = g.guildid, name = g.name, banner = g.banner, level = g.level,
                score = g.win_count, medal_total = g.medal_total, desc = g.desc, country = g.country, league_win = 0, lordwar_count = 0 };
        }

        /// <summary>The players who fought the world boss, the best score first.</summary>
        private List<stat.BossUserRankItem> BossPlayers()
        {
            List<stat.BossUserRankItem> rows = new List<stat.BossUserRankItem>();
            foreach (Player player in mPlayers.All())
            {
                EventState state = Events(player.Uid);
                long score = BossScore(player.Uid);
                town.TownProfile p = player.Town.profile;
                lock (state)
                {
                    if (state.BossFights == 0)
                        continue;
                    rows.Add(new stat.BossUserRankItem { uid = player.Uid, name = p.name ?? "", user_level = p.level, country = p.country,
                        declare_num = state.BossDeclares, declare_limit_num = BossDeclares, score = score,
                        battle_count = state.BossFights, gold_total = 0, meat_total = 0 });
                }
            }
            rows = rows.OrderByDescending(row => row.score).ThenBy(row => row.uid).ToList();
            for (int i = 0; i < rows.Count; i++)
                rows[i].rank = i + 1;
            return rows;
        }

        /// <summary>The guilds whose members fought the world boss, by the sum of their scores.</summary>
        private List<stat.BossGuildRankItem> BossGuilds()
        {
            List<stat.BossGuildRankItem> rows = new List<stat.BossGuildRankItem>();
            foreach (GuildRecord record in RankedGuilds(g => true))
            {
                if (!record.Members.Exists(uid => Events(uid).BossFights > 0))
                    continue;
                long score = record.Members.Sum(BossScore);
                guild.GuildGeneral g = General(record);
                rows.Add(new stat.BossGuildRankItem { guildid = g.guildid, name = g.name, banner = g.banner, guild_country = g.country,
                    level = g.level, medal_total = g.medal_total, score = score });
            }
            rows = rows.OrderByDescending(row => row.score).ThenBy(row => row.guildid).ToList();
            for (int i = 0; i < rows.Count; i++)
                rows[i].rank = i + 1;
            return rows;
        }
    }
}
