// The game server stand-in: guilds, the requests 500-544 (but the chat lines 530/531 and the ranks 523/528) and the
// guild war's 600-616. It keeps what the players send: each guild's form (create, modify), its members and their
// positions, the applicants, the donations per tech and member, the internal challenges and their ends; the guild
// boss query gives the members' world boss scores that Activities.cs keeps. A guild's techs start at the lowest level the shipped GuildTechTemplate sheet
// holds and move to the row the sheet names (UpdateTo) when their points reach the row's UpdatePoint; the member cap
// is the client's own (ClientConfig's GetTableGuildConfig, plus the member tech's AddMemberNumber). What a member
// should see at once is pushed to the members connected: the approval and the kick (GuildInfoChangeNotify 181) and
// the guild chat lines the client shows for a join, a quit, a kick, a new position and a challenge (MsgNotify 550).
// The lord war: a King's declare (the client holds back a guild below its member rule) starts a war, after the answer,
// of the guild and three other kept guilds (the declared first; until there are three, the guild waits), for
// WarSeconds (the start option --war-seconds); its members connected are told (LordwarStartNotify 690), and at its end
// (LordwarEndNotify 691) of their guild's rank and its rewards, which the award's Get (CS_GetLordWarResult, on the
// legacy connection) adds to the player's stored town. The war's query, refresh and rank (610-612)
// answer from what the fighters send: a fight's end (614) takes the guard on a win, costs one of WarAttacks on a loss,
// counts the attack, and keeps the fight's replay (the SubmitWarLog before it); the logs (615, 616) list the fights
// and guilds of the guild's last war. Directions are as the asker's map shows them (its own guild at 0).
using System;
using System.Collections.Generic;
using System.Linq;
using Sproto;
using SprotoType;

namespace GameServer
{
    public class GuildRecord
    {
        public guild.GuildProfile Profile;
        /// <summary>The members in the order they joined, with their positions (EGuildPostionType).</summary>
        public readonly List<long> Members = new List<long>();
        public readonly Dictionary<long, long> Positions = new Dictionary<long, long>();
        public readonly Dictionary<long, long> Contributes = new Dictionary<long, long>();
        /// <summary>The applicants and when they applied.</summary>
        public readonly Dictionary<long, long> Candidates = new Dictionary<long, long>();
        public readonly SortedDictionary<long, guild.GuildTech> Techs = new SortedDictionary<long, guild.GuildTech>();
        /// <summary>Per tech type, each member's donations.</summary>
        public readonly Dictionary<long, Dictionary<long, long>> Donations = new Dictionary<long, Dictionary<long, long>>();
        public bool WarDeclared;
        /// <summary>The guild's lord war, going on or the last one.</summary>
        public LordWar War;
    }

    /// <summary>A lord war of four guilds, in the order of their directions: each guild's guards (its members when the
    /// war started, at most the ten castles of a direction), the guards taken, the attacks on each guard by each guild,
    /// each fighter's guards taken (kings, others) and attacks lost, and the fights with their replays.</summary>
    public class LordWar
    {
        public long Id, Start, Stop;
        public readonly List<GuildRecord> Guilds = new List<GuildRecord>();
        public readonly Dictionary<GuildRecord, List<long>> Guards = new Dictionary<GuildRecord, List<long>>();
        public readonly HashSet<long> Taken = new HashSet<long>();
        public readonly Dictionary<string, long> Attacks = new Dictionary<string, long>();
        public readonly Dictionary<long, long[]> Fighters = new Dictionary<long, long[]>();
        public readonly List<(GuildRecord Guild, long Guard, guildwar.LordwarPlayerLog Log)> Fights = new List<(GuildRecord, long, guildwar.LordwarPlayerLog)>();
    }

    public partial class Server
    {
        // EGuildPostionType King and Commoner, EMessageType Guild and its ops (Quit, Kicked, Position, Join,
        // Challenge, AcceptChallenge, ChallengeResult).
        private const long King = 1, Commoner = 6, GuildLine = 2;
        // The attacks a fighter may lose in a lord war and what taking a guard scores: plain numbers of this stand-in.
        private const long WarAttacks = 3, GuardScore = 1;
        /// <summary>A lord war's length in seconds (an hour; the start option --war-seconds).</summary>
        public long WarSeconds = 3600;
        private long mLastWar;
        private const long OpQuit = 2, OpKicked = 3, OpPosition = 4, OpJoin = 5, OpChallenge = 7, OpAccept = 8, OpResult = 9;
        private static readonly string[] PositionNames = { "", "King", "Lord", "Sentinel", "Squire", "Rider", "Commoner", "Leader", "Sentry" };

        private readonly Dictionary<long, GuildRecord> mGuilds = new Dictionary<long, GuildRecord>();
        private readonly List<XSheetRow> mGuildTechs = new List<XSheetRow>();
        private long mGuildMembersNumber;
        /// <summary>The rank and rewards of each member's last war, till the member takes them.</summary>
        private readonly Dictionary<long, guildwar.WarReward> mWarRewards = new Dictionary<long, guildwar.WarReward>();
        /// <summary>When each player last sent a guild request, and the start of each player's donation cooldown per tech.</summary>
        private readonly Dictionary<long, long> mGuildSeen = new Dictionary<long, long>();
        private readonly Dictionary<string, long> mDonateCd = new Dictionary<string, long>();
        /// <summary>Internal challenges: id, sender, accepter (0 while open), time; and per player the attacks, the
        /// attacks won, the defences and the defences won.</summary>
        private readonly List<long[]> mDuels = new List<long[]>();
        private readonly Dictionary<long, long[]> mDuelCounts = new Dictionary<long, long[]>();

        /// <summary>The tech sheet and the client's member number, read from the data folder (none: no techs, no cap).</summary>
        private void LoadGuildConfig(Sheets sheets)
        {
            mGuildTechs.AddRange(sheets.Rows("GuildTechTemplate") ?? new List<XSheetRow>());
            mGuildMembersNumber = sheets.Config("MembersNumber");
        }

        /// <summary>The answer to a guild request, or null for any other id.</summary>
        private SprotoTypeBase AnswerGuild(Connection connection, int id, SprotoTypeBase request)
        {
            bool ours = id >= 500 && id <= 544 && id != 523 && id != 528 && id != 530 && id != 531 || id >= 600 && id <= 616;
            if (!ours || connection.Uid == 0)
                return null;
            Player player = mPlayers.Get(connection.Uid);
            lock (mGuilds)
            {
                mGuildSeen[player.Uid] = Now;
                GuildRecord mine;
                mGuilds.TryGetValue(player.Town.profile.guild_id, out mine);
                if (mine != null && !mine.Members.Contains(player.Uid))
                    mine = null;
                switch (id)
                {
                    case Protocol.GuildCreate.Tag:
                        return CreateGuild(player, mine, (GuildCreate.request)request ?? new GuildCreate.request());
                    case Protocol.GuildModify.Tag:
                        return ModifyGuild(mine, (GuildModify.request)request ?? new GuildModify.request());
                    case Protocol.GuildApply.Tag:
                        return ApplyToGuild(player, mine, request != null ? ((SprotoType.GuildApply.request)request).guildid : 0);
                    case Protocol.GuildQuit.Tag:
                        if (mine == null)
                            return new GuildQuit.response { errcode = 2 };
                        GuildNote(player, OpQuit, player.Town.profile.name);
                        LeaveGuild(mine, player);
                        return new GuildQuit.response { errcode = 1 };
                    case Protocol.GuildKick.Tag:
                        return KickFromGuild(player, mine, request != null ? ((GuildKick.request)request).kick_uid : 0);
                    case Protocol.QueryCandidate.Tag:
                        return new QueryCandidate.response { candidates = mine == null ? new List<guild.Candidate>() :
                            mine.Candidates.Select(c => Candidate(c.Key, c.Value)).ToList() };
                    case Protocol.GuildApprove.Tag:
                        return Approve(player, mine, (GuildApprove.request)request ?? new GuildApprove.request());
                    case Protocol.ModifyPosition.Tag:
                        ModifyPosition.request appoint = (ModifyPosition.request)request ?? new ModifyPosition.request();
                        if (mine == null || !mine.Members.Contains(appoint.uid) || appoint.position < 1 || appoint.position >= PositionNames.Length)
                            return new ModifyPosition.response { errcode = 2, uid = appoint.uid, position = appoint.position };
                        mine.Positions[appoint.uid] = appoint.position;
                        GuildNote(player, OpPosition, player.Town.profile.name + "," + mPlayers.Get(appoint.uid).Town.profile.name + "," + PositionNames[appoint.position]);
                        return new ModifyPosition.response { errcode = 1, uid = appoint.uid, position = appoint.position };
                    case Protocol.GuildDonate.Tag:
                        return Donate(player, mine, (GuildDonate.request)request ?? new GuildDonate.request());
                    case Protocol.FinishnowDonate.Tag:
                        if (request != null)
                            mDonateCd[player.Uid + ":" + ((FinishnowDonate.request)request).tech_type] = 0;
                        return null;
                    case Protocol.GuildDonateRank.Tag:
                        long rankType = request != null ? ((GuildDonateRank.request)request).tech_type : 0;
                        Dictionary<long, long> donors = mine != null && mine.Donations.ContainsKey(rankType) ? mine.Donations[rankType] : new Dictionary<long, long>();
                        return new GuildDonateRank.response { tech_type = rankType,
                            ranks = donors.Select(d => new guild.DonateRank { uid = d.Key, count = d.Value }).ToList() };
                    case Protocol.GuildSearch.Tag:
                        string name = request != null ? ((GuildSearch.request)request).name ?? "" : "";
                        return new GuildSearch.response { guilds = mGuilds.Values.Where(g => g.Profile.guildid.ToString() == name
                            || g.Profile.name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Select(General).ToList() };
                    case Protocol.GuildRecommend.Tag:
                        return new GuildRecommend.response { guilds = mGuilds.Values.Where(g => g != mine).Select(General).ToList() };
                    case Protocol.GuildView.Tag:
                        if (mine == null)
                            return new GuildView.response { errcode = 2 };
                        return new GuildView.response { errcode = 1, guild = new guild.Guild { guildid = mine.Profile.guildid, profile = Profile(mine),
                            members = Members(mine), techs = mine.Techs.Values.Select(t => Tech(t, player.Uid)).ToList() } };
                    case Protocol.GuildVistView.Tag:
                        long visited = request != null ? ((GuildVistView.request)request).guildid : 0;
                        if (!mGuilds.ContainsKey(visited))
                            return new GuildVistView.response { errcode = 1, guildid = visited };
                        return new GuildVistView.response { errcode = 0, guildid = visited, guild = Profile(mGuilds[visited]), members = Members(mGuilds[visited]) };
                    case Protocol.GuildViewTech.Tag:
                        return new GuildViewTech.response { errcode = mine == null ? 2 : 1,
                            techs = mine == null ? new List<guild.GuildTech>() : mine.Techs.Values.Select(t => Tech(t, player.Uid)).ToList() };
                    case Protocol.GuildBossInfo.Tag:
                        // The world boss of BossNotify (id 1) and the members' scores against it (Activities.cs).
                        return new GuildBossInfo.response { boss_id = mine == null || !Switch("boss") ? 0 : 1, infos = mine == null ? new List<guild.GuildMemberBossInfo>() :
                            mine.Members.Where(uid => BossScore(uid) > 0).Select(uid => new guild.GuildMemberBossInfo { uid = uid, score = BossScore(uid) }).ToList() };
                    case Protocol.GuildPostChallenge.Tag:
                        if (mine == null || mDuels.Exists(d => d[1] == player.Uid && d[2] == 0))
                            return new GuildPostChallenge.response { ok = 1 };
                        long[] duel = { mDuels.Count + 1, player.Uid, 0, Now };
                        mDuels.Add(duel);
                        GuildNote(player, OpChallenge, duel[0] + "," + player.Uid + "," + player.Town.profile.level + "," + player.Town.profile.name);
                        return new GuildPostChallenge.response { ok = 0 };
                    case Protocol.GuildStartChallenge.Tag:
                        return AcceptChallenge(player, mine, request != null ? ((GuildStartChallenge.request)request).challenge_id : 0);
                    case Protocol.GuildEndChallenge.Tag:
                        EndChallenge(player, (GuildEndChallenge.request)request ?? new GuildEndChallenge.request());
                        return null;
                    case Protocol.GuildChallengeRank.Tag:
                        return new GuildChallengeRank.response { ranks = mine == null ? new List<guild.ChallengeRank>() : mine.Members.Select(DuelRank).ToList() };
                    case Protocol.QueryGuildChallengeScore.Tag:
                        return new QueryGuildChallengeScore.response { ranks = DuelRank(request != null ? ((QueryGuildChallengeScore.request)request).uid : player.Uid) };
                    case Protocol.GuildwarQuery.Tag:
                        // A guild may declare (Ready), then waits (Waiting) until its war starts (Combating).
                        StartWar(mine);
                        LordWar war = Fighting(mine);
                        GuildwarQuery.response state = new GuildwarQuery.response { errcode = 0, status = war != null ? 1 : mine != null && mine.WarDeclared ? 4 : 3,
                            guild = new guildwar.GuildWarinfo { have_join = 0, declare_cd_time = 0 }, lord_war = war != null ? WarInfo(war, mine) : new guildwar.LordwarInfo() };
                        if (war != null)
                            state.current_war = new guildwar.WarInfo { start_time = war.Start, end_time = war.Stop };
                        return state;
                    case Protocol.GuildwarDeclare.Tag:
                        if (mine == null || mine.Positions[player.Uid] != King)
                            return new GuildwarDeclare.response { errcode = 4 };
                        if (mine.WarDeclared || Fighting(mine) != null)
                            return new GuildwarDeclare.response { errcode = 2 };
                        mine.WarDeclared = true; // the war starts after the answer (Pushes)
                        return new GuildwarDeclare.response { errcode = 0 };
                    case Protocol.LordwarQuery.Tag:
                    case Protocol.LordwarRefresh.Tag:
                        war = Fighting(mine);
                        long left = war == null ? 0 : WarAttacks - Fighter(war, player.Uid)[2];
                        long fights = war != null && war.Guards[mine].Contains(player.Uid) ? 1 : 0;
                        if (id == Protocol.LordwarRefresh.Tag)
                            return war == null ? new LordwarRefresh.response { errcode = 1 }
                                : new LordwarRefresh.response { errcode = 0, can_battle = fights, remain_times = left, guilds = WarGuilds(war, mine) };
                        return war == null ? new LordwarQuery.response { errcode = 1 }
                            : new LordwarQuery.response { errcode = 0, can_battle = fights, can_battle_cd = 0, remain_times = left, guilds = WarGuilds(war, mine) };
                    case Protocol.LordwarRank.Tag:
                        war = Fighting(mine);
                        return war == null ? new LordwarRank.response { errcode = 1 } : new LordwarRank.response { errcode = 0,
                            guilds = war.Guilds.Select(g => new guildwar.LordwarRankGuild { guildid = g.Profile.guildid, players = war.Guards[g].Select(uid =>
                            {
                                town.TownProfile p = mPlayers.Get(uid).Town.profile;
                                long[] f = Fighter(war, uid);
                                return new guildwar.LordwarRankPlayer { position = Position(g, uid), name = p.name ?? "", score = (f[0] + f[1]) * GuardScore,
                                    king_count = f[0], sentry_count = f[1], country = p.country, user_level = p.level };
                            }).ToList() }).ToList() };
                    case Protocol.LordwarBattleEnd.Tag:
                        EndWarFight(player, mine, (LordwarBattleEnd.request)request);
                        return null;
                    case Protocol.LordwarBattleStart.Tag:
                        // The town of the guard asked for.
                        long guard = request != null ? ((LordwarBattleStart.request)request).player_id : 0;
                        return new LordwarBattleStart.response { errcode = 0, town = mPlayers.Get(guard != 0 ? guard : player.Uid).Town };
                    case Protocol.LordwarQueryPlayerLog.Tag:
                        // The fights of a guild's members in the player's guild's last war, after the log id given.
                        LordwarQueryPlayerLog.request asked = (LordwarQueryPlayerLog.request)request ?? new LordwarQueryPlayerLog.request();
                        if (mine == null || mine.War == null)
                            return new LordwarQueryPlayerLog.response { code = 1, guildid = asked.guildid };
                        List<guildwar.LordwarPlayerLog> logs = mine.War.Fights.Where(f => f.Guild.Profile.guildid == asked.guildid).Select(f => f.Log).ToList();
                        return new LordwarQueryPlayerLog.response { code = 0, guildid = asked.guildid, total_count = logs.Count,
                            logs = logs.Where(l => l.log_id > asked.last_log_id).ToList() };
                    case Protocol.LordwarQueryGuildLog.Tag:
                        // The other guilds of the player's guild's last war.
                        if (mine == null || mine.War == null)
                            return new LordwarQueryGuildLog.response { code = 1 };
                        return new LordwarQueryGuildLog.response { code = 0, logs = mine.War.Guilds.Where(g => g != mine).Select(g => new guildwar.LordwarGuildLog
                            { guildid = g.Profile.guildid, name = g.Profile.name, medal_total = General(g).medal_total, score = Score(mine.War, g) }).ToList() };
                }
            }
            return null;
        }

        /// <summary>The war of a declared guild starts once three other guilds out of a war are kept (the client's map
        /// has four directions): the declared ones first, then by id. The members connected are told (LordwarStartNotify).</summary>
        private void StartWar(GuildRecord mine)
        {
            List<GuildRecord> others = mGuilds.Values.Where(g => g != mine && Fighting(g) == null)
                .OrderBy(g => g.WarDeclared ? 0 : 1).ThenBy(g => g.Profile.guildid).Take(3).ToList();
            if (mine == null || !mine.WarDeclared || others.Count < 3)
                return;
            LordWar war = new LordWar { Id = ++mLastWar, Start = Now, Stop = Now + WarSeconds };
            war.Guilds.Add(mine);
            war.Guilds.AddRange(others);
            foreach (GuildRecord g in war.Guilds)
            {
                war.Guards[g] = g.Members.Take(10).ToList();
                g.War = war;
                g.WarDeclared = false;
            }
            foreach (GuildRecord g in war.Guilds)
                foreach (long uid in g.Members)
                    PushTo(uid, Protocol.LordwarStartNotify.Tag, new LordwarStartNotify.request { lordwar = WarInfo(war, g) });
            System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(WarSeconds)).ContinueWith(t => EndWar(war));
        }

        /// <summary>At a war's end each guild's members get the guild's rank by the war's scores (one more than the guilds
        /// that scored more) and the rewards the client's config names for that rank of a guild (get_league_reward); the
        /// members connected are told (LordwarEndNotify), each member's are kept till its award's Get.</summary>
        private void EndWar(LordWar war)
        {
            lock (mGuilds)
            {
                foreach (GuildRecord g in war.Guilds)
                {
                    long rank = 1 + war.Guilds.Count(other => Score(war, other) > Score(war, g));
                    string named = mSheets.Call("get_league_reward", rank).CastToString() ?? "";
                    guildwar.WarReward reward = new guildwar.WarReward { rank = rank, gifts = named.Split(';', StringSplitOptions.RemoveEmptyEntries)
                        .Select(gift => new common.GiftReward { type = long.Parse(gift.Split(',')[0]), amount = long.Parse(gift.Split(',')[1]) }).ToList() };
                    foreach (long uid in g.Members)
                    {
                        mWarRewards[uid] = reward;
                        PushTo(uid, Protocol.LordwarEndNotify.Tag, new LordwarEndNotify.request { war_reward = reward });
                    }
                }
            }
        }

        /// <summary>The award's Get (CS_GetLordWarResult): the player's kept rewards (currencies, ECurrencyType) go into its
        /// stored town and, as a gift code's do, to the client (ResourceNotify), whose next checksums then carry them.</summary>
        private void TakeWarReward(long uid)
        {
            guildwar.WarReward reward;
            lock (mGuilds)
            {
                if (!mWarRewards.Remove(uid, out reward))
                    return;
            }
            town.Town home = mPlayers.Get(uid).Town;
            lock (home)
            {
                foreach (common.GiftReward gift in reward.gifts)
                {
                    System.Reflection.PropertyInfo field = typeof(town.TownProfile).GetProperty(((ECurrencyType)gift.type).ToString().ToLowerInvariant());
                    if (field != null)
                        field.SetValue(home.profile, (long)field.GetValue(home.profile) + gift.amount);
                }
            }
            PushTo(uid, Protocol.ResourceNotify.Tag, new ResourceNotify.request { resource = reward.gifts.ToDictionary(gift => gift.type) });
        }

        /// <summary>Called after the answer to a declare (Pushes): the war starts when it can.</summary>
        private void StartWar(long uid)
        {
            lock (mGuilds)
            {
                GuildRecord mine;
                if (mGuilds.TryGetValue(mPlayers.Get(uid).Town.profile.guild_id, out mine) && mine.Members.Contains(uid))
                    StartWar(mine);
            }
        }

        private LordWar Fighting(GuildRecord guild)
        {
            return guild != null && guild.War != null && Now < guild.War.Stop ? guild.War : null;
        }

        /// <summary>A fighter's guild war record: {kings taken, other guards taken, attacks lost}.</summary>
        private static long[] Fighter(LordWar war, long uid)
        {
            if (!war.Fighters.ContainsKey(uid))
                war.Fighters.Add(uid, new long[3]);
            return war.Fighters[uid];
        }

        /// <summary>The guild's score: the guards its fighters took.</summary>
        private static long Score(LordWar war, GuildRecord guild)
        {
            return war.Guards[guild].Sum(uid => { long[] f = Fighter(war, uid); return (f[0] + f[1]) * GuardScore; });
        }

        private static long Position(GuildRecord guild, long uid)
        {
            long position;
            return guild.Positions.TryGetValue(uid, out position) ? position : Commoner;
        }

        /// <summary>Where a guild stands as the asker's guild sees the map: its own direction is 0.</summary>
        private static long Direction(LordWar war, GuildRecord guild, GuildRecord asker)
        {
            return (war.Guilds.IndexOf(guild) - war.Guilds.IndexOf(asker) + 4) % 4;
        }

        private guildwar.LordwarInfo WarInfo(LordWar war, GuildRecord asker)
        {
            return new guildwar.LordwarInfo { lordwar_id = war.Id, declare_time = war.Start, start_time = war.Start, stop_time = war.Stop,
                award = new List<guildwar.WarReward>(), guilds = war.Guilds.Select(g => new guildwar.LordwarGuildBase { guildid = g.Profile.guildid,
                    name = g.Profile.name, banner = g.Profile.banner, order_id = Direction(war, g, asker), score = Score(war, g),
                    country = g.Profile.country, medal_total = General(g).medal_total }).ToList() };
        }

        /// <summary>Each guild's guards as the asker sees them: taken or not, the attacks of each other guild, the last
        /// fight's replay.</summary>
        private List<guildwar.LordwarGuild> WarGuilds(LordWar war, GuildRecord asker)
        {
            return war.Guilds.Select(g => new guildwar.LordwarGuild { guildid = g.Profile.guildid, order_id = Direction(war, g, asker),
                score = Score(war, g), guards = war.Guards[g].Select((uid, index) =>
                {
                    town.TownProfile p = mPlayers.Get(uid).Town.profile;
                    guildwar.LordwarPlayerLog fight = war.Fights.LastOrDefault(f => f.Guard == uid && f.Log.replay_id != "").Log;
                    return new guildwar.LordwarGuard { uid = uid, name = p.name ?? "", level = p.level, position = Position(g, uid), index_id = index,
                        status = war.Taken.Contains(uid) ? 1 : 0, replay_id = fight != null ? fight.replay_id : "", country = p.country, score = GuardScore,
                        logs = war.Guilds.Where(a => a != g).Select(a => new guildwar.LordWarGuardLog { order_id = Direction(war, a, asker),
                            count = war.Attacks.TryGetValue(uid + ":" + a.Profile.guildid, out long count) ? count : 0 }).ToList() };
                }).ToList() }).ToList();
        }

        /// <summary>A fight's end (order_id: the direction as the fighter's map shows it): the attack counts, a won fight
        /// takes the guard, a lost one costs an attack; the fight's replay is the one the client kept just before
        /// (SubmitWarLog against the guard).</summary>
        private void EndWarFight(Player player, GuildRecord mine, LordwarBattleEnd.request end)
        {
            LordWar war = Fighting(mine);
            if (war == null || end == null)
                return;
            GuildRecord target = war.Guilds[(int)((war.Guilds.IndexOf(mine) + end.order_id) % 4)];
            if (end.index_id < 0 || end.index_id >= war.Guards[target].Count)
                return;
            long guard = war.Guards[target][(int)end.index_id];
            string key = guard + ":" + mine.Profile.guildid;
            war.Attacks[key] = (war.Attacks.TryGetValue(key, out long count) ? count : 0) + 1;
            long[] f = Fighter(war, player.Uid);
            if (end.win == 1 && war.Taken.Add(guard))
                f[Position(target, guard) == King ? 0 : 1]++;
            else if (end.win != 1)
                f[2]++;
            fight.WarLog fought;
            lock (mWarLogs)
                fought = mWarLogs.LastOrDefault(e => e.Owner == player.Uid && e.Log.type == 0 && e.Log.defender.uid == guard)?.Log;
            town.TownProfile p = player.Town.profile;
            war.Fights.Add((mine, guard, new guildwar.LordwarPlayerLog { log_id = war.Fights.Count + 1, uid = player.Uid, name = p.name ?? "",
                level = p.level, country = p.country, replay_id = fought != null ? fought.replay_id : "",
                combat_units = fought != null ? fought.combat_units : new List<fight.CombatUnit>() }));
        }

        private SprotoTypeBase CreateGuild(Player player, GuildRecord mine, GuildCreate.request form)
        {
            string name = (form.name ?? "").Trim();
            if (mine != null)
                return new GuildCreate.response { errcode = 2 };
            if (name.Length == 0 || mGuilds.Values.Any(g => g.Profile.name == name))
                return new GuildCreate.response { errcode = 3 };
            GuildRecord record = new GuildRecord();
            record.Profile = new guild.GuildProfile
            {
                guildid = mGuilds.Count == 0 ? 1 : mGuilds.Keys.Max() + 1, name = name, ivite_type = form.ivite_type,
                desc = form.desc ?? "", medal_min = form.medal_min, banner = form.banner ?? "", notice = form.notice ?? "",
                contact_way = form.contact_way ?? "", level = 1, exp = 0, win_count = 0, country = form.country,
            };
            foreach (XSheetRow row in mGuildTechs)
            {
                long type = long.Parse(row[3]), level = long.Parse(row[2]);
                if (!record.Techs.ContainsKey(type) || level < record.Techs[type].level)
                    record.Techs[type] = new guild.GuildTech { tech_type = type, level = level, point = 0, start_cd = 0 };
            }
            mGuilds.Add(record.Profile.guildid, record);
            JoinGuild(record, player, King);
            return new GuildCreate.response { errcode = 1, guildid = record.Profile.guildid };
        }

        /// <summary>The fields whose bit the flag sets (bits 0-5 in the order of the form, bit 8 the country).</summary>
        private SprotoTypeBase ModifyGuild(GuildRecord mine, GuildModify.request change)
        {
            if (mine == null)
                return new GuildModify.response { errcode = 2 };
            guild.GuildProfile p = mine.Profile;
            long flag = change.flag;
            if ((flag & 1) != 0) p.ivite_type = change.ivite_type;
            if ((flag & 2) != 0) p.desc = change.desc ?? "";
            if ((flag & 4) != 0) p.medal_min = change.medal_min;
            if ((flag & 8) != 0) p.banner = change.banner ?? "";
            if ((flag & 16) != 0) p.notice = change.notice ?? "";
            if ((flag & 32) != 0) p.contact_way = change.contact_way ?? "";
            if ((flag & 256) != 0)
            {
                p.country = change.country;
                p.modify_country_num = p.modify_country_num + 1;
            }
            return new GuildModify.response { errcode = 1, flag = flag, ivite_type = p.ivite_type, desc = p.desc, medal_min = p.medal_min,
                banner = p.banner, notice = p.notice, contact_way = p.contact_way, country = p.country };
        }

        /// <summary>An open guild takes the player at once (2), one that asks for applications keeps the application (1, or
        /// 11 when it is there already).</summary>
        private SprotoTypeBase ApplyToGuild(Player player, GuildRecord mine, long guildid)
        {
            GuildRecord record;
            if (!mGuilds.TryGetValue(guildid, out record))
                return new SprotoType.GuildApply.response { errcode = 3, guildid = guildid };
            if (mine != null)
                return new SprotoType.GuildApply.response { errcode = 4, guildid = guildid };
            if (record.Profile.ivite_type == 1)
            {
                JoinGuild(record, player, Commoner);
                GuildNote(player, OpJoin, player.Town.profile.name);
                return new SprotoType.GuildApply.response { errcode = 2, guildid = guildid };
            }
            if (record.Candidates.ContainsKey(player.Uid))
                return new SprotoType.GuildApply.response { errcode = 11, guildid = guildid };
            record.Candidates.Add(player.Uid, Now);
            return new SprotoType.GuildApply.response { errcode = 1, guildid = guildid };
        }

        private SprotoTypeBase Approve(Player player, GuildRecord mine, GuildApprove.request answer)
        {
            if (mine == null || !mine.Candidates.Remove(answer.uid))
                return new GuildApprove.response { errcode = 2 };
            if (answer.op != 1)
                return new GuildApprove.response { errcode = 1 };
            Player applicant = mPlayers.Get(answer.uid);
            if (mGuilds.ContainsKey(applicant.Town.profile.guild_id))
                return new GuildApprove.response { errcode = 3 };
            JoinGuild(mine, applicant, Commoner);
            PushTo(applicant.Uid, Protocol.GuildInfoChangeNotify.Tag,
                new GuildInfoChangeNotify.request { guildid = mine.Profile.guildid, guild_name = mine.Profile.name, join = 1 });
            GuildNote(applicant, OpJoin, applicant.Town.profile.name);
            return new GuildApprove.response { errcode = 1 };
        }

        private SprotoTypeBase KickFromGuild(Player player, GuildRecord mine, long uid)
        {
            if (mine == null || uid == player.Uid || !mine.Members.Contains(uid))
                return new GuildKick.response { errcode = 2 };
            Player kicked = mPlayers.Get(uid);
            GuildNote(player, OpKicked, player.Town.profile.name + "," + kicked.Town.profile.name);
            LeaveGuild(mine, kicked);
            PushTo(uid, Protocol.GuildInfoChangeNotify.Tag, new GuildInfoChangeNotify.request { guildid = 0, guild_name = "", join = 0 });
            return new GuildKick.response { errcode = 1 };
        }

        /// <summary>A donation counts one point to the tech (the sheet's next row once its UpdatePoint is reached) and the
        /// row's AddContribute to the member and to the guild's experience; the player's cooldown starts.</summary>
        private SprotoTypeBase Donate(Player player, GuildRecord mine, GuildDonate.request donation)
        {
            guild.GuildTech tech;
            if (mine == null || !mine.Techs.TryGetValue(donation.tech_type, out tech))
                return new GuildDonate.response { errcode = 2, tech_type = donation.tech_type, tech_level = donation.tech_level };
            XSheetRow row = TechRow(tech.tech_type, tech.level);
            long contribute = row != null ? long.Parse(row[11]) : 0;
            tech.point = tech.point + 1;
            if (row != null && row[5] == "1" && tech.point >= long.Parse(row[10]))
            {
                XSheetRow next = mGuildTechs.Find(r => r[0] == row[6]);
                if (next != null)
                {
                    tech.level = long.Parse(next[2]);
                    tech.point = 0;
                }
            }
            mine.Contributes[player.Uid] += contribute;
            mine.Profile.exp = mine.Profile.exp + contribute;
            mDonateCd[player.Uid + ":" + tech.tech_type] = Now;
            if (!mine.Donations.ContainsKey(tech.tech_type))
                mine.Donations.Add(tech.tech_type, new Dictionary<long, long>());
            Dictionary<long, long> donors = mine.Donations[tech.tech_type];
            donors[player.Uid] = (donors.TryGetValue(player.Uid, out long count) ? count : 0) + 1;
            KeyValuePair<long, long> top = donors.OrderByDescending(d => d.Value).First();
            return new GuildDonate.response { errcode = 1, tech_type = tech.tech_type, tech_level = tech.level, tech_point = tech.point,
                max_donate_uid = top.Key, max_donate_count = top.Value, donate_count = donors[player.Uid] };
        }

        /// <summary>The accepter fights the sender's town; the members see the challenge taken.</summary>
        private SprotoTypeBase AcceptChallenge(Player player, GuildRecord mine, long challengeId)
        {
            long[] duel = mDuels.Find(d => d[0] == challengeId);
            if (duel == null || duel[2] != 0 || duel[1] == player.Uid || mine == null || !mine.Members.Contains(duel[1]))
                return new GuildStartChallenge.response { ok = 1 };
            duel[2] = player.Uid;
            GuildNote(player, OpAccept, duel[0] + "," + player.Uid);
            return new GuildStartChallenge.response { ok = 0, town = mPlayers.Get(duel[1]).Town };
        }

        /// <summary>The accepter's result (win 0: the accepter won), kept for the ranks and shown to the members.</summary>
        private void EndChallenge(Player player, GuildEndChallenge.request end)
        {
            long[] duel = mDuels.Find(d => d[0] == end.challenge_id && d[2] == player.Uid);
            if (duel == null)
                return;
            bool attackerWon = end.win == 0;
            long[] attacker = DuelCounts(duel[2]), defender = DuelCounts(duel[1]);
            attacker[0]++;
            defender[2]++;
            if (attackerWon) attacker[1]++;
            else defender[3]++;
            mDuels.Remove(duel);
            town.TownProfile sender = mPlayers.Get(duel[1]).Town.profile, accepter = player.Town.profile;
            GuildNote(player, OpResult, string.Join(",", duel[0], duel[1], duel[2], accepter.level, sender.level, accepter.country,
                sender.country, 0, attackerWon ? 1 : 0, -1, 0, sender.name, accepter.name));
        }

        private long[] DuelCounts(long uid)
        {
            if (!mDuelCounts.ContainsKey(uid))
                mDuelCounts.Add(uid, new long[4]);
            return mDuelCounts[uid];
        }

        /// <summary>A member's internal challenges: the fights won as score, the rates in percent.</summary>
        private guild.ChallengeRank DuelRank(long uid)
        {
            long[] c = DuelCounts(uid);
            return new guild.ChallengeRank { uid = uid, score = c[1] + c[3], attack_rate = c[0] == 0 ? 0 : c[1] * 100 / c[0],
                defense_rate = c[2] == 0 ? 0 : c[3] * 100 / c[2], war_count = c[0] + c[2] };
        }

        private void JoinGuild(GuildRecord record, Player player, long position)
        {
            foreach (GuildRecord other in mGuilds.Values)
                other.Candidates.Remove(player.Uid);
            record.Members.Add(player.Uid);
            record.Positions[player.Uid] = position;
            record.Contributes[player.Uid] = 0;
            player.Town.profile.guild_id = record.Profile.guildid;
            player.Town.profile.guild_name = record.Profile.name;
        }

        private void LeaveGuild(GuildRecord record, Player player)
        {
            record.Members.Remove(player.Uid);
            record.Positions.Remove(player.Uid);
            record.Contributes.Remove(player.Uid);
            player.Town.profile.guild_id = 0;
            player.Town.profile.guild_name = "";
            if (record.Members.Count == 0)
                mGuilds.Remove(record.Profile.guildid);
        }

        /// <summary>A guild chat line of the game's own (op: what happened, data: its names), in the player's guild.</summary>
        private void GuildNote(Player player, long op, string data)
        {
            Chat(player, new Speak.request { type = GuildLine, msg = "", op = op, op_data = data });
        }

        /// <summary>Whether a chat line reaches the player of a connection: a guild line only its guild's members.</summary>
        private bool Hears(Connection connection, guild.MsgData line)
        {
            return line.type != GuildLine || connection.Uid != 0 && mPlayers.Get(connection.Uid).Town.profile.guild_id == line.guildid;
        }

        private void PushTo(long uid, int id, SprotoTypeBase push)
        {
            lock (mConnections)
            {
                foreach (Connection connection in mConnections)
                {
                    if (connection.Uid == uid)
                        connection.Send(id, 0, push);
                }
            }
        }

        private bool Online(long uid)
        {
            lock (mConnections)
                return mConnections.Exists(connection => connection.Uid == uid);
        }

        private XSheetRow TechRow(long type, long level)
        {
            return mGuildTechs.Find(row => long.Parse(row[3]) == type && long.Parse(row[2]) == level);
        }

        private guild.GuildTech Tech(guild.GuildTech tech, long uid)
        {
            long start;
            mDonateCd.TryGetValue(uid + ":" + tech.tech_type, out start);
            return new guild.GuildTech { tech_type = tech.tech_type, level = tech.level, point = tech.point, start_cd = start };
        }

        private guild.GuildProfile Profile(GuildRecord record)
        {
            guild.GuildProfile p = record.Profile;
            guild.GuildTech members;
            XSheetRow row = record.Techs.TryGetValue(1, out members) ? TechRow(1, members.level) : null;
            p.member_cap = mGuildMembersNumber + (row != null ? long.Parse(row[7]) : 0);
            return p;
        }

        private guild.GuildGeneral General(GuildRecord record)
        {
            guild.GuildProfile p = Profile(record);
            long king = record.Members.Find(uid => record.Positions[uid] == King);
            return new guild.GuildGeneral
            {
                guildid = p.guildid, name = p.name, ivite_type = p.ivite_type, desc = p.desc, medal_min = p.medal_min, banner = p.banner,
                level = p.level, exp = p.exp, win_count = p.win_count, member_cap = p.member_cap, member_total = record.Members.Count,
                medal_total = record.Members.Sum(uid => mPlayers.Get(uid).Town.profile.medal), country = p.country,
                king_name = king != 0 ? mPlayers.Get(king).Town.profile.name ?? "" : "",
            };
        }

        private List<guild.GuildMember> Members(GuildRecord record)
        {
            return record.Members.Select(uid =>
            {
                town.TownProfile p = mPlayers.Get(uid).Town.profile;
                long seen;
                mGuildSeen.TryGetValue(uid, out seen);
                return new guild.GuildMember { uid = uid, name = p.name ?? "", level = p.level, position = record.Positions[uid], medal = p.medal,
                    contribute = record.Contributes[uid], last_login = Online(uid) ? Now : seen, country = p.country };
            }).ToList();
        }

        private guild.Candidate Candidate(long uid, long applied)
        {
            town.TownProfile p = mPlayers.Get(uid).Town.profile;
            return new guild.Candidate { uid = uid, name = p.name ?? "", level = p.level, medal = p.medal, timestamp = applied, country = p.country };
        }
    }
}
