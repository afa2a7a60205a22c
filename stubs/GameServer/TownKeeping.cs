// The game server stand-in: keeps each player's town as the client reports it, while the server runs, so that LoadTown
// gives it back after a relaunch. It takes the resources of every request's checksum; the buildings built, moved,
// upgraded, cancelled and finished (a worker hut's job ends after the UpgradeTime FacilityTemplate gives the level; a
// bought building starts at the level of its BuildTemplate row; the palace's level is the castle level); the mines'
// collections; the heroes recruited and stationed on a throne and the pieces a star step took; the magic bean's
// watering and hunts (ExtendFacilityTemplate: growth, hunting times); the alchemy room's crafting (AlchemistTemplate:
// CostTime) and the day's crafted counts; the items used or bought at the black market; and the records the claims
// and refreshes carry: main quests, achievements, daily quests, the 30-day and 7-day sign-ins, the daily medal gift
// and the level and gift packages (PayTemplate: VPLifeTime). No game rule is rebuilt: the values are the client's,
// or the sheets'.
using System.Collections.Generic;
using System.Reflection;
using Sproto;
using SprotoType;

namespace GameServer
{
    public class TownKeeping
    {
        public const int Palace = 1, GoldMine = 2, MeatMine = 3, Worker = 6, Barracks = 7, Laboratory = 8, MagicRoom = 9,
            SentryRoom = 13, AlchemyRoom = 30, MagicBean = 124;
        private const int Day = 86400;

        // Sheet values by key: FacilityTemplate's UpgradeTime by type*256+level, BuildTemplate's starting level by type,
        // the bean's rows by level, AlchemistTemplate's CostTime by recipe, PayTemplate's VPLifeTime by template.
        private readonly Dictionary<long, long> mUpgradeTimes = new Dictionary<long, long>();
        private readonly Dictionary<long, long> mBuildLevels = new Dictionary<long, long>();
        private readonly Dictionary<long, XSheetRow> mBeans = new Dictionary<long, XSheetRow>();
        private readonly Dictionary<long, long> mCraftTimes = new Dictionary<long, long>();
        private readonly Dictionary<long, long> mLifeTimes = new Dictionary<long, long>();

        public TownKeeping(Sheets sheets)
        {
            Dictionary<string, XSheetRow> facilities = new Dictionary<string, XSheetRow>();
            foreach (XSheetRow row in sheets.Rows("FacilityTemplate") ?? new List<XSheetRow>())
            {
                facilities[row[0]] = row;
                mUpgradeTimes[long.Parse(row[23]) * 256 + long.Parse(row[5])] = long.Parse(row[6]);
            }
            foreach (XSheetRow row in sheets.Rows("BuildTemplate") ?? new List<XSheetRow>())
            {
                if (facilities.ContainsKey(row[2]))
                    mBuildLevels[long.Parse(row[3])] = long.Parse(facilities[row[2]][5]);
            }
            foreach (XSheetRow row in sheets.Rows("ExtendFacilityTemplate") ?? new List<XSheetRow>())
            {
                if (int.Parse(row[3]) == MagicBean)
                    mBeans[long.Parse(row[7])] = row;
            }
            foreach (XSheetRow row in sheets.Rows("AlchemistTemplate") ?? new List<XSheetRow>())
                mCraftTimes[long.Parse(row[0])] = long.Parse(row[15]);
            foreach (XSheetRow row in sheets.Rows("PayTemplate") ?? new List<XSheetRow>())
                mLifeTimes[long.Parse(row[0])] = long.Parse(row[7]);
        }

        /// <summary>Takes what a request of the player reports into the player's town.</summary>
        public void Keep(town.Town home, int id, SprotoTypeBase request)
        {
            if (request == null)
                return;
            lock (home)
            {
                PropertyInfo checksum = request.GetType().GetProperty("checksum");
                if (checksum != null && checksum.PropertyType == typeof(common.Checksum))
                    TakeResources(home.profile, (common.Checksum)checksum.GetValue(request));
                town.Personal personal = home.personal;
                switch (id)
                {
                    case Protocol.Build.Tag:
                        Build.request build = (Build.request)request;
                        long type = build.bid % 256, level = type == Worker ? 1 : Get(mBuildLevels, type, 1);
                        AddBuilding(home, build.bid, level, build.x, build.y);
                        if (build.worker_id != 0)
                            StartJob(home, build.worker_id, build.bid, Server.Now + Get(mUpgradeTimes, type * 256 + level, 0));
                        break;
                    case Protocol.Upgrade.Tag:
                        Upgrade.request upgrade = (Upgrade.request)request;
                        town.BuildingProfile building;
                        if (home.layout.TryGetValue(upgrade.working_bid, out building))
                            StartJob(home, upgrade.ubid, building.bid, Server.Now + Get(mUpgradeTimes, building.bid % 256 * 256 + building.level, 0));
                        break;
                    case Protocol.CancelUpgrade.Tag:
                        long cancelled = EndJob(home, ((CancelUpgrade.request)request).ubid);
                        if (home.layout.TryGetValue(cancelled, out building) && building.level == 0)
                            RemoveBuilding(home, cancelled);
                        break;
                    case Protocol.FinishUpgrade.Tag:
                        // A worker hut reports no hut (0): the job is the one on a worker hut.
                        long ubid = ((FinishUpgrade.request)request).ubid;
                        foreach (town.WorkerDorm dorm in home.buildings.worker_dorms.Values)
                        {
                            if (ubid == 0 && dorm.working_bid % 256 == Worker)
                                ubid = dorm.bid;
                        }
                        if (home.layout.TryGetValue(EndJob(home, ubid), out building))
                        {
                            building.level++;
                            if (building.bid % 256 == Palace)
                                home.profile.castle_level = building.level;
                        }
                        break;
                    case Protocol.Move.Tag:
                        Move.request move = (Move.request)request;
                        if (home.layout.TryGetValue(move.ubid, out building))
                        {
                            building.x = move.x;
                            building.y = move.y;
                        }
                        break;
                    case Protocol.Collect.Tag:
                        SprotoType.Collect.request collect = (SprotoType.Collect.request)request;
                        town.Mine mine;
                        if (home.buildings.mines.TryGetValue(collect.ubid, out mine))
                        {
                            mine.amount = collect.amount;
                            mine.timestamp = Server.Now;
                            if (collect.ubid % 256 == GoldMine)
                                home.profile.gold += collect.count;
                            else
                                home.profile.meat += collect.count;
                        }
                        break;
                    case Protocol.UpgradeMagicBean.Tag:
                        // The growth of a watering as the bean's level gives it; the level is full at its UpgradeEXP.
                        town.MagicBean bean = home.buildings.magic_bean;
                        XSheetRow row;
                        if (bean != null && mBeans.TryGetValue(bean.level, out row))
                        {
                            bean.exp += long.Parse(row[10]);
                            if (bean.exp >= long.Parse(row[11]) && mBeans.ContainsKey(bean.level + 1))
                            {
                                bean.exp -= long.Parse(row[11]);
                                bean.level++;
                            }
                        }
                        break;
                    case Protocol.StartMagicBeanTask.Tag:
                        // The hunt lasts as long as its box (A, B, C: the task's place in the list) says.
                        StartMagicBeanTask.request hunt = (StartMagicBeanTask.request)request;
                        bean = home.buildings.magic_bean;
                        if (bean != null && mBeans.TryGetValue(bean.level, out row))
                        {
                            List<stat.MagicBeanTask> tasks = home.profile.magic_bean_tasks ?? new List<stat.MagicBeanTask>();
                            int box = System.Math.Max(0, tasks.FindIndex(task => task.task_id == hunt.task_id));
                            bean.task_id = hunt.task_id;
                            bean.task_end_ts = Server.Now + (box < 3 ? long.Parse(row[29 + 5 * box]) : 0);
                            StartJob(home, hunt.ubid, bean.bid, bean.task_end_ts);
                        }
                        break;
                    case Protocol.FinishnowMagicBeanTask.Tag:
                        if (home.buildings.magic_bean != null)
                            home.buildings.magic_bean.task_end_ts = Server.Now;
                        break;
                    case Protocol.ClaimMagicBeanTask.Tag:
                        EndJob(home, ((ClaimMagicBeanTask.request)request).ubid);
                        if (home.buildings.magic_bean != null)
                        {
                            home.buildings.magic_bean.task_id = 0;
                            home.buildings.magic_bean.task_end_ts = 0;
                        }
                        break;
                    case Protocol.StartSynthesis.Tag:
                        // One batch lasts the recipe's CostTime (the count of several is not reported).
                        StartSynthesis.request craft = (StartSynthesis.request)request;
                        town.AlchemistHut hut = home.buildings.alchemist_hut;
                        if (hut != null)
                        {
                            hut.cur = new town.AlchemistHutTask { tid = craft.tid, count = craft.stype == 1 ? 1 : 2 };
                            hut.end_ts = Server.Now + Get(mCraftTimes, craft.tid, 0);
                            if (home.daily_task == null)
                                home.daily_task = new stat.DailyTask();
                            if (home.daily_task.alchemists == null)
                                home.daily_task.alchemists = new Dictionary<long, stat.AlchemistRecord>();
                            stat.AlchemistRecord made;
                            if (!home.daily_task.alchemists.TryGetValue(craft.tid, out made))
                                home.daily_task.alchemists[craft.tid] = made = new stat.AlchemistRecord { tid = craft.tid, count = 0 };
                            made.count++;
                        }
                        break;
                    case Protocol.FinishSynthesis.Tag:
                    case Protocol.FinishnowSynthesis.Tag:
                        if (home.buildings.alchemist_hut != null)
                            home.buildings.alchemist_hut = new town.AlchemistHut { bid = home.buildings.alchemist_hut.bid };
                        break;
                    case Protocol.UnlockHero.Tag:
                        // A recruited hero stands as a new one does: level 1, whole, no star yet.
                        long recruit = ((UnlockHero.request)request).hero_type;
                        if (home.profile.heroes == null)
                            home.profile.heroes = new Dictionary<long, town.Hero>();
                        if (!home.profile.heroes.ContainsKey(recruit))
                            home.profile.heroes[recruit] = new town.Hero { hero_type = recruit, level = 1, hp = 100, star = 0 };
                        break;
                    case Protocol.StationedHero.Tag:
                        // The hero on the throne (0: none).
                        StationedHero.request station = (StationedHero.request)request;
                        foreach (town.Hero hero in (home.profile.heroes ?? new Dictionary<long, town.Hero>()).Values)
                        {
                            if (hero.throne_tid == station.ubid || hero.hero_type == station.hero_type)
                                hero.throne_tid = hero.hero_type == station.hero_type ? station.ubid : 0;
                        }
                        break;
                    case Protocol.UpgradeHeroStar.Tag:
                        // The hero pieces a star step took (the request holds no checksum).
                        home.profile.hero_piece = System.Math.Max(0, home.profile.hero_piece - ((UpgradeHeroStar.request)request).count);
                        break;
                    case Protocol.UseItem.Tag:
                        foreach (common.Item used in ((UseItem.request)request).items ?? new List<common.Item>())
                            AddItem(home.profile, used.id, -used.count);
                        break;
                    case Protocol.BuyBlackMarket.Tag:
                        long bought = ((BuyBlackMarket.request)request).item_id;
                        stat.BlackMarketItem goods = personal.black_market == null ? null : personal.black_market.items.Find(item => item.item_id == bought);
                        if (goods != null)
                        {
                            goods.buy_count++;
                            AddItem(home.profile, goods.item_id, goods.item_amount);
                        }
                        break;
                    case Protocol.RefeshTask.Tag:
                        personal.task = ((RefeshTask.request)request).tasks ?? "";
                        break;
                    case Protocol.ClaimTask.Tag:
                        personal.task = ((ClaimTask.request)request).task ?? "";
                        break;
                    case Protocol.RefeshAchieve.Tag:
                        personal.achivement = ((RefeshAchieve.request)request).achivement ?? "";
                        break;
                    case Protocol.ClaimAchieve.Tag:
                        personal.achivement = ((ClaimAchieve.request)request).achivement ?? "";
                        break;
                    case Protocol.RefeshDailyQuest.Tag:
                        personal.daily_quests.status = ((RefeshDailyQuest.request)request).status ?? "";
                        break;
                    case Protocol.ClaimDailyQuest.Tag:
                        personal.daily_quests.status = ((ClaimDailyQuest.request)request).status ?? "";
                        break;
                    case Protocol.DailySign.Tag:
                        personal.signed_index++;
                        personal.signed_time = Server.Now;
                        break;
                    case Protocol.ClaimContinueSign.Tag:
                        // The day claimed is signed too; the next day opens a day after this one did.
                        stat.ContinueSign sign = personal.continue_sign;
                        sign.max_index++;
                        sign.now_index = System.Math.Max(sign.now_index, sign.max_index);
                        sign.last_sign_ts = Server.Now;
                        sign.refresh_ts += Day;
                        break;
                    case Protocol.ClaimDailyMedal.Tag:
                        personal.daily_medal.can_get = 0;
                        break;
                    case Protocol.RefeshVp.Tag:
                        // The gift package (type 1) or the level package (type 2) offered from now for its lifetime.
                        RefeshVp.request offer = (RefeshVp.request)request;
                        long end = Server.Now + Get(mLifeTimes, offer.pay_tid, 0);
                        if (offer.pay_vp_type == 2)
                        {
                            personal.pay_vp_level_id = offer.pay_tid;
                            personal.pay_vp_level_start = Server.Now;
                            personal.pay_vp_level_end = end;
                            personal.pay_vp_level_vaild = 1;
                        }
                        else
                        {
                            personal.pay_vp_id = offer.pay_tid;
                            personal.pay_vp_start = Server.Now;
                            personal.pay_vp_end = end;
                            personal.pay_vp_vaild = 1;
                        }
                        break;
                }
            }
        }

        /// <summary>A building at its place, with the record its type keeps (the town loads none without one).</summary>
        public static void AddBuilding(town.Town home, long bid, long level, long x, long y)
        {
            home.layout[bid] = new town.BuildingProfile { bid = bid, level = level, x = x, y = y };
            town.Building records = home.buildings;
            switch ((int)(bid % 256))
            {
                case GoldMine:
                case MeatMine:
                    records.mines[bid] = new town.Mine { bid = bid, timestamp = Server.Now };
                    break;
                case Worker:
                    records.worker_dorms[bid] = new town.WorkerDorm { bid = bid };
                    break;
                case Barracks:
                    records.barracks[bid] = new town.Barrack { bid = bid };
                    break;
                case Laboratory:
                    records.laboratory = new town.Laboratory { bid = bid };
                    break;
                case MagicRoom:
                    records.magic_room = new town.MagicRoom { bid = bid, timestamp = Server.Now };
                    break;
                case SentryRoom:
                    if (records.sentry_rooms == null)
                        records.sentry_rooms = new Dictionary<long, town.SentryRoom>();
                    records.sentry_rooms[bid] = new town.SentryRoom { bid = bid };
                    break;
                case AlchemyRoom:
                    records.alchemist_hut = new town.AlchemistHut { bid = bid };
                    break;
            }
        }

        private static void RemoveBuilding(town.Town home, long bid)
        {
            home.layout.Remove(bid);
            home.buildings.mines.Remove(bid);
            home.buildings.worker_dorms.Remove(bid);
            home.buildings.barracks.Remove(bid);
            if (home.buildings.sentry_rooms != null)
                home.buildings.sentry_rooms.Remove(bid);
        }

        /// <summary>The worker hut works on the building until the end.</summary>
        private static void StartJob(town.Town home, long ubid, long bid, long end)
        {
            town.WorkerDorm dorm;
            if (home.buildings.worker_dorms.TryGetValue(ubid, out dorm))
            {
                dorm.working_bid = bid;
                dorm.timestamp = end;
            }
        }

        /// <summary>The worker hut is free again; the building it worked on (0: none).</summary>
        private static long EndJob(town.Town home, long ubid)
        {
            town.WorkerDorm dorm;
            if (!home.buildings.worker_dorms.TryGetValue(ubid, out dorm))
                return 0;
            long bid = dorm.working_bid;
            home.buildings.worker_dorms[ubid] = new town.WorkerDorm { bid = ubid };
            return bid;
        }

        private static void TakeResources(town.TownProfile profile, common.Checksum sum)
        {
            if (sum == null)
                return;
            profile.crystal = sum.crystal;
            profile.gold = sum.gold;
            profile.meat = sum.meat;
            profile.blood1 = sum.blood1;
            profile.blood2 = sum.blood2;
            profile.blood3 = sum.blood3;
            profile.blood4 = sum.blood4;
            profile.spirit = sum.spirit;
            profile.heart = sum.heart;
            profile.hero_piece = sum.hero_piece;
            profile.activity_point = sum.activity_point;
        }

        /// <summary>Adds (or takes, when negative) a count of an item the town keeps in its bag.</summary>
        public static void AddItem(town.TownProfile profile, long id, long count)
        {
            if (profile.items == null)
                profile.items = new Dictionary<long, common.Item>();
            common.Item item;
            if (!profile.items.TryGetValue(id, out item))
                profile.items[id] = item = new common.Item { id = id, count = 0 };
            item.count = System.Math.Max(0, item.count + count);
        }

        private static long Get(Dictionary<long, long> values, long key, long none)
        {
            long value;
            return values.TryGetValue(key, out value) ? value : none;
        }
    }
}
