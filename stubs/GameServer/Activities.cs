// The game server stand-in: the timed events of the PvE menu (castle intrude, Jim challenge, hero adventure and world
// boss), the events board, the hero summon and gift codes. What the player reached is kept as the client reports it
// (the stars of each end, the world boss scores, the codes claimed) while the server runs; the levels, castles and
// summons come from the shipped sheets:
// - an event's levels are the rows of its sheet (ExpeditionaryRewardTemplate, JimTreasureTemplate,
//   HeroAdventureTemplate); the castle of level N is row N of NPCCastleTemplate (its last row past the end), its
//   buildings placed as the row lists them (FacilityTemplate gives each template's type and level);
// - the summon's pictures are SummonAnimationTemplate's rows, and a summon gives the heroes of its type's rows in
//   turn (the hero whose MonsterExtendTemplate face the row shows);
// - the events board's notices are bulletins.txt and the gift codes giftcodes.txt, beside the program.
// The event times, the world boss's limits and the summon prices are plain numbers of this stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Sproto;
using SprotoType;

namespace GameServer
{
    public partial class Server
    {
        private const int EventDays = 7;
        private const int BossDeclares = 3, BossDeclareCd = 600, BossFight = 1800, BossFullHp = 10000;
        // Summon prices by summon type (ESummonType 1-4): crystal, blood stone, activity points, cooldown seconds.
        private static readonly long[][] SummonCosts = { new long[] { 10, 0, 0, 86400 }, new long[] { 50, 0, 0, 86400 },
            new long[] { 100, 0, 0, 172800 }, new long[] { 0, 0, 10, 86400 } };

        private readonly Sheets mSheets;
        private readonly Dictionary<long, EventState> mEvents = new Dictionary<long, EventState>();

        /// <summary>What one player reached in the events.</summary>
        private class EventState
        {
            public readonly Dictionary<int, int[]> Stages = new Dictionary<int, int[]>();   // by notify id: level, star
            public readonly List<long> BossScores = new List<long>();
            public long BossDeclares, BossFightStart, BossFightEnd, BossFights;
            public readonly HashSet<string> Codes = new HashSet<string>();
            public int Summons;
        }

        private EventState Events(long uid)
        {
            lock (mEvents)
            {
                EventState state;
                if (!mEvents.TryGetValue(uid, out state))
                    mEvents.Add(uid, state = new EventState());
                return state;
            }
        }

        /// <summary>The sheet holding an event's levels, by the id of its notify.</summary>
        private static string LevelSheet(int notify)
        {
            return notify == Protocol.ChallengeNotify.Tag ? "ExpeditionaryRewardTemplate"
                : notify == Protocol.JimNotify.Tag ? "JimTreasureTemplate" : "HeroAdventureTemplate";
        }

        /// <summary>The GM switch of an event, by the id of its notify.</summary>
        private static string SwitchName(int notify)
        {
            return notify == Protocol.ChallengeNotify.Tag ? "sam" : notify == Protocol.JimNotify.Tag ? "jim" : "herosam";
        }

        /// <summary>The player's level and stars in an event (level 1 at first).</summary>
        private int[] Stage(long uid, int notify)
        {
            EventState state = Events(uid);
            lock (state)
            {
                int[] stage;
                if (!state.Stages.TryGetValue(notify, out stage))
                    state.Stages.Add(notify, stage = new[] { 1, 0 });
                return stage;
            }
        }

        /// <summary>The push of an event's state: open for EventDays while its GM switch is on, at the kept level.</summary>
        private SprotoTypeBase EventNotify(long uid, int notify)
        {
            int[] stage = Stage(uid, notify);
            List<XSheetRow> levels = mSheets.Rows(LevelSheet(notify));
            long end = Switch(SwitchName(notify)) ? Now + EventDays * 86400 : 0;
            long max = levels == null ? 0 : levels.Count;
            if (notify == Protocol.ChallengeNotify.Tag)
                return new ChallengeNotify.request { end_time = end, level = stage[0], star = stage[1], max_level = max };
            if (notify == Protocol.JimNotify.Tag)
                return new JimNotify.request { end_time = end, level = stage[0], star = stage[1], max_level = max };
            return new HeroSamNotify.request { end_time = end, level = stage[0], star = stage[1], max_level = max };
        }

        /// <summary>When the world boss ends: EventDays on while its GM switch is on, else 0.</summary>
        private long BossEnd()
        {
            return Switch("boss") ? Now + EventDays * 86400 : 0;
        }

        /// <summary>The player's world boss score: the sum of the best five fights kept.</summary>
        private long BossScore(long uid)
        {
            EventState state = Events(uid);
            lock (state)
            {
                long score = 0;
                state.BossScores.ForEach(one => score += one);
                return score;
            }
        }

        private BossNotify.request BossNotify(long uid)
        {
            EventState state = Events(uid);
            long end = BossEnd();
            long score = BossScore(uid);
            lock (state)
            {
                bool fighting = Now < state.BossFightStart + BossFight;
                return new BossNotify.request
                {
                    boss = new stat.BossContext { bossid = 1, boss_end_ts = end, declare_end_ts = end == 0 ? 0 : end - 86400,
                        declare_limit_num = BossDeclares, declare_cd_time = BossDeclareCd, fight_cd_time = BossFight },
                    user = new stat.BossUserContext { score = score, status = fighting ? 1 : 0, declare_num = state.BossDeclares,
                        fight_cur_start_ts = fighting ? state.BossFightStart : 0, fight_last_end_ts = state.BossFightEnd },
                };
            }
        }

        /// <summary>
        /// An event's end (its stars kept as the client counts them: three move on to the next level, on the last
        /// level they stay), and the world boss: a declaration starts a fight, a fight's score is kept (the best
        /// five), the boss's castle and health are answered.
        /// </summary>
        private SprotoTypeBase Event(Connection connection, int id, SprotoTypeBase request)
        {
            if (id == Protocol.EndChallenge.Tag || id == Protocol.EndJim.Tag || id == Protocol.EndHeroSam.Tag)
            {
                int notify = id == Protocol.EndChallenge.Tag ? Protocol.ChallengeNotify.Tag
                    : id == Protocol.EndJim.Tag ? Protocol.JimNotify.Tag : Protocol.HeroSamNotify.Tag;
                long star = request == null ? 0 : (long)request.GetType().GetProperty("star").GetValue(request);
                List<XSheetRow> levels = mSheets.Rows(LevelSheet(notify));
                int[] stage = Stage(connection.Uid, notify);
                lock (stage)
                {
                    if (star > stage[1])
                    {
                        stage[1] = (int)star;
                        if (star == 3 && levels != null && stage[0] < levels.Count)
                        {
                            stage[0]++;
                            stage[1] = 0;
                        }
                    }
                }
                return null;
            }
            EventState state = Events(connection.Uid);
            lock (state)
            {
                switch (id)
                {
                    case Protocol.DeclareBoss.Tag:
                        state.BossDeclares++;
                        state.BossFightStart = Now;
                        state.BossFightEnd = Now + BossFight;
                        return new DeclareBoss.response { ok = 0 };
                    case Protocol.EndBoss.Tag:
                        state.BossFights++;
                        state.BossScores.Add(request == null ? 0 : ((EndBoss.request)request).score);
                        state.BossScores.Sort((a, b) => b.CompareTo(a));
                        if (state.BossScores.Count > 5)
                            state.BossScores.RemoveAt(5);
                        return null;
                    case Protocol.StartBoss.Tag:
                        town.Town boss = Castle(connection, 0);
                        boss.profile.castle_theme = new town.TownTheme();
                        return new StartBoss.response { ok = 0, town_id = 1, town = boss, boss_hp = BossFullHp };
                    default:
                        return new QueryBossHp.response { boss_hp = BossFullHp, scores = new List<long>(state.BossScores) };
                }
            }
        }

        /// <summary>
        /// The castle of the player's level in an event (notify 0: the world boss's, the last castle), made from
        /// NPCCastleTemplate; without that sheet, the player's own town as before.
        /// </summary>
        private town.Town Castle(Connection connection, int notify)
        {
            List<XSheetRow> castles = mSheets.Rows("NPCCastleTemplate");
            List<XSheetRow> facilities = mSheets.Rows("FacilityTemplate");
            if (castles == null || castles.Count == 0 || facilities == null)
                return mPlayers.Get(connection.Uid).Town;
            int level = notify == 0 ? int.MaxValue : Stage(connection.Uid, notify)[0];
            XSheetRow castle = castles[0];
            foreach (XSheetRow row in castles)
            {
                if (int.Parse(row[0]) <= level && int.Parse(row[0]) > int.Parse(castle[0]))
                    castle = row;
            }
            Dictionary<string, string> data = new Dictionary<string, string>();
            foreach (System.Text.RegularExpressions.Match field in Regex.Matches(castle[1], @"(\w+)=('([^']*)'|[^,}]*)"))
                data[field.Groups[1].Value] = field.Groups[3].Success ? field.Groups[3].Value : field.Groups[2].Value;

            town.Town result = new town.Town { uid = 0, create_ts = Now, layout = new Dictionary<long, town.BuildingProfile>(),
                buildings = new town.Building { mines = new Dictionary<long, town.Mine>(), worker_dorms = new Dictionary<long, town.WorkerDorm>(),
                    barracks = new Dictionary<long, town.Barrack>() },
                personal = new town.Personal() };
            result.profile = new town.TownProfile { name = Value(data, "NickName"), level = Number(data, "Level"),
                castle_level = Math.Max(1, Number(data, "CastleLevel")) };
            Dictionary<int, int> indices = new Dictionary<int, int>();
            foreach (string facility in Value(data, "Facilities").Split('+'))
            {
                string[] cells = facility.Split('~');
                XSheetRow template = cells.Length > 4 ? facilities.Find(row => row[0] == cells[2]) : null;
                if (template == null)
                    continue;
                int type = int.Parse(template[23]), index;
                indices.TryGetValue(type, out index);
                indices[type] = ++index;
                long bid = index * 256 + type;
                result.layout.Add(bid, new town.BuildingProfile { bid = bid, level = int.Parse(template[5]),
                    x = int.Parse(cells[3]), y = int.Parse(cells[4]) });
                if (type == 2 || type == 3)
                    result.buildings.mines.Add(bid, new town.Mine { bid = bid, timestamp = Now });
                else if (type == 6)
                    result.buildings.worker_dorms.Add(bid, new town.WorkerDorm { bid = bid });
                else if (type == 7)
                    result.buildings.barracks.Add(bid, new town.Barrack { bid = bid });
            }
            return result;
        }

        private static string Value(Dictionary<string, string> data, string key)
        {
            string value;
            return data.TryGetValue(key, out value) ? value : "";
        }

        private static long Number(Dictionary<string, string> data, string key)
        {
            long value;
            return long.TryParse(Value(data, key), out value) ? value : 0;
        }

        /// <summary>The events board (and its activities' progress), the summon's pictures and prices, a summon's heroes
        /// and a gift code's answer.</summary>
        private SprotoTypeBase Answer(Connection connection, int id, SprotoTypeBase request)
        {
            switch (id)
            {
                case Protocol.QueryBulletin.Tag:
                    List<stat.Bulletin> bulletins = new List<stat.Bulletin>();
                    foreach (string[] cells in OwnFile("bulletins.txt", 8))
                    {
                        bulletins.Add(new stat.Bulletin { id = long.Parse(cells[0]), title = cells[1], content = cells[2].Replace("\\n", "\n"),
                            img_big = cells[3], img_small = cells[4], link = cells[5], countdown_visible = long.Parse(cells[6]),
                            start_time = Now - 3600, end_time = Now + long.Parse(cells[7]) * 86400, actids = new List<long>() });
                    }
                    return new QueryBulletin.response { bulletins = bulletins };
                case Protocol.QueryTxActivity.Tag:
                    // The board's notices follow no activity here (their actids are empty): no progress to show.
                    return new QueryTxActivity.response { acts = new List<stat.TxActivityView>() };
                case Protocol.QuerySummonConf.Tag:
                    QuerySummonConf.response conf = new QuerySummonConf.response { data = new List<stat.SummonAnimation>(), costs = new List<stat.SummonCost>() };
                    foreach (XSheetRow row in mSheets.Rows("SummonAnimationTemplate") ?? new List<XSheetRow>())
                    {
                        conf.data.Add(new stat.SummonAnimation { summon_type = int.Parse(row[1]), animation_target = int.Parse(row[2]),
                            animation_piece = int.Parse(row[3]), item_sequence = int.Parse(row[4]), icon = row[5], atlas_name = row[6],
                            item_type = int.Parse(row[7]), consumable_quality = int.Parse(row[8]), platform = int.Parse(row[9]) });
                    }
                    for (int type = 1; type <= SummonCosts.Length; type++)
                    {
                        long[] cost = SummonCosts[type - 1];
                        conf.costs.Add(new stat.SummonCost { main_type = type, crystal_cost = cost[0], bloodstone_cost = cost[1],
                            activitypoint_cost = cost[2], discount_rate = 100, cooldown_time = cost[3] });
                    }
                    return conf;
                case Protocol.SummonHero.Tag:
                    SummonHero.request summon = (SummonHero.request)request ?? new SummonHero.request();
                    List<long> heroes = SummonHeroes(summon.type);
                    SummonHero.response result = new SummonHero.response { gifts = new List<common.GiftReward>() };
                    EventState state = Events(connection.Uid);
                    lock (state)
                    {
                        for (int i = summon.subtype == 3 ? 10 : 1; i > 0 && heroes.Count > 0; i--)
                            result.gifts.Add(new common.GiftReward { type = 16, amount = heroes[state.Summons++ % heroes.Count] });
                    }
                    if (summon.subtype == 2 && summon.type >= 1 && summon.type <= SummonCosts.Length)
                        result.free_ts = Now + SummonCosts[summon.type - 1][3];
                    return result;
                default:
                    // A code of giftcodes.txt gives its gift once (status 0, the gift as a ResourceNotify push), a
                    // code claimed before gives status 2, any other status 1.
                    string code = request == null ? "" : (((ClaimCdkey.request)request).cdkey ?? "").ToLowerInvariant();
                    string[] gift = OwnFile("giftcodes.txt", 3).Find(cells => cells[0].ToLowerInvariant() == code);
                    EventState player = Events(connection.Uid);
                    lock (player)
                    {
                        if (gift == null || !player.Codes.Add(code))
                            return new ClaimCdkey.response { status = gift == null ? 1 : 2 };
                    }
                    common.GiftReward reward = new common.GiftReward { type = long.Parse(gift[1]), amount = long.Parse(gift[2]) };
                    connection.Send(Protocol.ResourceNotify.Tag, 0, new ResourceNotify.request {
                        resource = new Dictionary<long, common.GiftReward> { { reward.type, reward } } });
                    return new ClaimCdkey.response { status = 0 };
            }
        }

        /// <summary>The hero types a summon of this type gives, in the order of its SummonAnimationTemplate rows.</summary>
        private List<long> SummonHeroes(long type)
        {
            List<long> heroes = new List<long>();
            List<XSheetRow> extends = mSheets.Rows("MonsterExtendTemplate") ?? new List<XSheetRow>();
            foreach (XSheetRow row in mSheets.Rows("SummonAnimationTemplate") ?? new List<XSheetRow>())
            {
                XSheetRow hero = row[1] == type.ToString() ? extends.Find(extend => extend[8] == row[5]) : null;
                if (hero != null)
                    heroes.Add(long.Parse(hero[2]));
            }
            return heroes;
        }

        /// <summary>
        /// The lines of a data file of this stand-in, beside the program, cut at '|', without the empty lines, the
        /// '#' lines and the lines of fewer cells.
        /// </summary>
        private static List<string[]> OwnFile(string name, int cells)
        {
            List<string[]> lines = new List<string[]>();
            string path = Path.Combine(AppContext.BaseDirectory, name);
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                string[] split = line.Split('|');
                if (!line.StartsWith("#") && split.Length >= cells)
                    lines.Add(split);
            }
            return lines;
        }
    }
}
