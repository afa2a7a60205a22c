// The game server stand-in: keeps each player's town as the client reports it, while the server runs, so that LoadTown
// gives it back after a relaunch. It takes the resources of every request's checksum; the buildings built, moved,
// upgraded, cancelled and finished (a worker hut's job ends after the UpgradeTime FacilityTemplate gives the level; a
// bought building starts at the level of its BuildTemplate row; the palace's level is the castle level, and each floor
// it opens (CastleTemplate) gets a stair in its first room, as the client puts it); the mines'
// collections; the heroes recruited and stationed on a throne and the pieces a star step took; the hero screen's
// evolutions (the next level: MonsterTemplate's UpdateTo), skills learned and upgraded (PassiveSkillTemplate), spirits
// and heals; the magic bean's
// watering and hunts (ExtendFacilityTemplate: growth, hunting times); the alchemy room's crafting (AlchemistTemplate:
// CostTime) and the day's crafted counts; the items used or bought at the black market; the army (troops trained,
// disbanded, put in a sentry room, dead in a fight) and the barracks' queues; the research levels; the VIP points
// (VIPPointProductTemplate) and time (the client's config) bought; the day's shares; the records the claims
// and refreshes carry: main quests, achievements, daily quests, the 30-day and 7-day sign-ins, the daily medal gift
// and the level and gift packages (PayTemplate: VPLifeTime); the building speed-ups spent (BoostTemplate: BoostTime off
// the job); the building and troop techs upgraded and in use (TechTemplate); the layouts saved and the one in use; the
// castle themes bought (OrnamentTemplate: the price) and in use; the magic room's points; a fight's heroes (their hp and
// the experience it gave, as its last report tells them); the day's feedings and the
// potions they eat (the client config's GetHeroUpgradeCost), and the experience they give the hero (GetHeroUpgradeExp;
// its level by the MonsterTemplate rows); the day's counts begun again at a new day (DaySeconds); the level map's progress; and from the legacy connection's messages the player's
// level and experience and the heroes' levels, experience and stars (town saves) and a fight's medals. No game rule
// is rebuilt: the values are the client's, or the sheets'.
using System.Collections.Generic;
using System.Reflection;
using Sproto;
using SprotoType;

namespace GameServer
{
    public class TownKeeping
    {
        public const int Palace = 1, GoldMine = 2, MeatMine = 3, Worker = 6, Barracks = 7, Laboratory = 8, MagicRoom = 9,
            SentryRoom = 13, AlchemyRoom = 30, Staircase = 121, MagicBean = 124;
        private const int Day = 86400;
        /// <summary>The stand-in's day in seconds (a day; the start option --day-seconds): the day's counts begin again after it.</summary>
        public static long DaySeconds = Day;
        /// <summary>When the stand-in's next day begins.</summary>
        public static long NextDay
        {
            get { return (Server.Now / DaySeconds + 1) * DaySeconds; }
        }
        // ECombatUnitType Monster; EShareType PVPBattle.
        private const long MonsterUnit = 2, PvpShare = 10;

        // Sheet values by key: FacilityTemplate's UpgradeTime by type*256+level, BuildTemplate's starting level by type,
        // the bean's rows by level, AlchemistTemplate's CostTime by recipe, PayTemplate's VPLifeTime by template.
        private readonly Dictionary<long, long> mUpgradeTimes = new Dictionary<long, long>();
        private readonly Dictionary<long, long> mBuildLevels = new Dictionary<long, long>();
        private readonly Dictionary<long, XSheetRow> mBeans = new Dictionary<long, XSheetRow>();
        private readonly Dictionary<long, long> mCraftTimes = new Dictionary<long, long>();
        private readonly Dictionary<long, long> mLifeTimes = new Dictionary<long, long>();
        // CastleTemplate's floors by castle level.
        private readonly Dictionary<long, long> mFloors = new Dictionary<long, long>();
        // A hero's MonsterTemplate row by its id: the hero type (MonsterExtendTemplate's Type) and the level; VIPPointProductTemplate's
        // points by row; the VIP time (seconds) each ActiveVip kind buys, from the client's config; the dead of each town's fight
        // as its last report told them, till the fight ends (EndWar).
        private readonly Dictionary<long, long[]> mHeroRows = new Dictionary<long, long[]>();
        // A hero's MonsterTemplate row by hero type*256+level: its UpgradeEXP and UpgradeStar (the evolution it belongs to).
        private readonly Dictionary<long, long[]> mHeroLevels = new Dictionary<long, long[]>();
        private readonly Dictionary<long, long> mVipPoints = new Dictionary<long, long>();
        private readonly Dictionary<long, long> mVipTimes = new Dictionary<long, long>();
        private readonly Dictionary<town.Town, List<fight.CombatUnit>> mFights = new Dictionary<town.Town, List<fight.CombatUnit>>();
        // The heroes a town's last fight report told of, till its next town save: the client builds that save before it applies
        // the fight to them (about 20 ms after the report), so the save's values of them are those before the fight.
        private readonly Dictionary<town.Town, List<town.Hero>> mFought = new Dictionary<town.Town, List<town.Hero>>();
        // BoostTemplate's BoostTime by speed-up (ECurrencyType 17-19); TechTemplate's rows by id (target: monster or building
        // type, tech type, level), UpgradeTime by tech type*256+level and the first level of each tech type (a tech not held
        // yet stands at it); an ornament's (OrnamentTemplate) target (1: the castle, 2: the background), price's currency
        // and price by its item (ClientItemTemplate); the magic points a magic room holds a level (the client's config).
        private readonly Dictionary<long, long> mBoostTimes = new Dictionary<long, long>();
        private readonly Dictionary<long, long[]> mTechRows = new Dictionary<long, long[]>();
        private readonly Dictionary<long, long> mTechTimes = new Dictionary<long, long>();
        private readonly Dictionary<long, long> mTechFirstLevels = new Dictionary<long, long>();
        private readonly Dictionary<long, long[]> mOrnaments = new Dictionary<long, long[]>();
        private readonly long mPointsPerLevel;
        // The potion (item id) each feeding kind 1-3 eats, from the client's config (HeroConfig's Upgrade1-3ItemID); the
        // sheets, for the client config's feeding cost.
        private readonly Dictionary<long, long> mPotions = new Dictionary<long, long>();
        // The starting town, whose day's counts (the shares) a new day gives again.
        private readonly StartingTown mStartingTown;
        private readonly Sheets mSheets;
        // A hero's level after an evolution (its MonsterTemplate row's UpdateTo) by hero type*256+level; a passive skill's
        // level*256+type, as the hero's record holds it, by its PassiveSkillTemplate id.
        private readonly Dictionary<long, long> mNextLevels = new Dictionary<long, long>();
        private readonly Dictionary<long, long> mSkills = new Dictionary<long, long>();

        public TownKeeping(StartingTown startingTown)
        {
            Sheets sheets = startingTown.Sheets;
            mStartingTown = startingTown;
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
            foreach (XSheetRow row in sheets.Rows("CastleTemplate") ?? new List<XSheetRow>())
                mFloors[long.Parse(row[1])] = long.Parse(row[2]);
            List<XSheetRow> extends = sheets.Rows("MonsterExtendTemplate") ?? new List<XSheetRow>();
            List<XSheetRow> monsters = sheets.Rows("MonsterTemplate") ?? new List<XSheetRow>();
            foreach (XSheetRow row in monsters)
            {
                XSheetRow extend = extends.Find(e => e[0] == row[1]);
                if (row[6] == "true" && extend != null)
                {
                    mHeroRows[long.Parse(row[0])] = new[] { long.Parse(extend[2]), long.Parse(row[3]) };
                    mHeroLevels[long.Parse(extend[2]) * 256 + long.Parse(row[3])] = new[] { long.Parse(row[16]), long.Parse(row[17]) };
                }
            }
            foreach (XSheetRow row in sheets.Rows("VIPPointProductTemplate") ?? new List<XSheetRow>())
                mVipPoints[long.Parse(row[0])] = long.Parse(row[1]);
            string[] vipTimes = { "ActiveOneDayTime", "ActiveSevenDayTime", "ActiveThirtyDayTime" };
            for (int i = 0; i < vipTimes.Length; i++)
                mVipTimes[i + 1] = sheets.Config(vipTimes[i]);
            foreach (XSheetRow row in sheets.Rows("BoostTemplate") ?? new List<XSheetRow>())
                mBoostTimes[long.Parse(row[0])] = long.Parse(row[3]);
            foreach (XSheetRow row in sheets.Rows("TechTemplate") ?? new List<XSheetRow>())
            {
                long techType = long.Parse(row[4]), techLevel = long.Parse(row[5]);
                mTechRows[long.Parse(row[0])] = new[] { long.Parse(row[3]), techType, techLevel };
                mTechTimes[techType * 256 + techLevel] = long.Parse(row[7]);
                mTechFirstLevels[techType] = System.Math.Min(techLevel, Get(mTechFirstLevels, techType, techLevel));
            }
            List<XSheetRow> ornaments = sheets.Rows("OrnamentTemplate") ?? new List<XSheetRow>();
            foreach (XSheetRow row in sheets.Rows("ClientItemTemplate") ?? new List<XSheetRow>())
            {
                XSheetRow ornament = row[2] == "5" ? ornaments.Find(o => o[0] == row[3]) : null;
                if (ornament != null)
                    mOrnaments[long.Parse(row[0])] = new[] { long.Parse(ornament[1]), long.Parse(ornament[5]), long.Parse(ornament[6]) };
            }
            mPointsPerLevel = sheets.Config("GetPointMax");
            for (int i = 1; i <= 3; i++)
                mPotions[i] = sheets.Config("Upgrade" + i + "ItemID");
            mSheets = sheets;
            foreach (XSheetRow row in monsters)
            {
                if (mHeroRows.TryGetValue(long.Parse(row[0]), out long[] hero) && mHeroRows.TryGetValue(long.Parse(row[2]), out long[] next))
                    mNextLevels[hero[0] * 256 + hero[1]] = next[1];
            }
            foreach (XSheetRow row in sheets.Rows("PassiveSkillTemplate") ?? new List<XSheetRow>())
                mSkills[long.Parse(row[0])] = long.Parse(row[4]) * 256 + long.Parse(row[5]);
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
                    case Protocol.LoadTown.Tag:
                        // The town loaded on a new day (the day's quests' refresh time past): the day's counts begin again
                        // (the feedings, the shares, the black market's lots, the daily medal gift, the day's quests and the
                        // alchemy room's crafts), till the next day.
                        if (Server.Now < personal.daily_quests.refresh_time)
                            break;
                        long tomorrow = NextDay;
                        personal.devour_count = 0;
                        personal.share = mStartingTown.Shares;
                        personal.pvp_share = mStartingTown.PvpShares;
                        personal.daily_quests.status = "";
                        personal.daily_quests.recv_time = Server.Now;
                        personal.daily_quests.refresh_time = personal.daily_medal.next_time = personal.black_market.refresh_time = tomorrow;
                        personal.daily_medal.can_get = 1;
                        personal.black_market.items.ForEach(goods => goods.buy_count = 0);
                        if (home.daily_task != null)
                            home.daily_task.alchemists = new Dictionary<long, stat.AlchemistRecord>();
                        break;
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
                            {
                                // A stair on each floor the palace opens, at its first room with the first free id, as the client adds it.
                                for (long floor = Get(mFloors, building.level - 1, 0); floor < Get(mFloors, building.level, 0); floor++)
                                {
                                    long stair = 256 + Staircase;
                                    while (home.layout.ContainsKey(stair))
                                        stair += 256;
                                    AddBuilding(home, stair, 1, floor, 0);
                                }
                                home.profile.castle_level = building.level;
                            }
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
                            stat.AlchemistRecord made = Entry(home.daily_task.alchemists, craft.tid, () => new stat.AlchemistRecord { tid = craft.tid, count = 0 });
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
                    case Protocol.EvolutionHero.Tag:
                        // An evolution started (its blood stones come with the checksum).
                        town.Hero evolving = KeptHero(home, ((EvolutionHero.request)request).hero_type);
                        if (evolving != null)
                            evolving.evolution_start = Server.Now;
                        break;
                    case Protocol.FinishEvolution.Tag:
                    case Protocol.FinishnowEvolution.Tag:
                        // The evolution done (its time over, or finished now): the hero at the level after its row, no experience
                        // yet, and one skill change free.
                        evolving = KeptHero(home, id == Protocol.FinishEvolution.Tag ? ((FinishEvolution.request)request).hero_type : ((FinishnowEvolution.request)request).hero_type);
                        if (evolving != null && evolving.evolution_start != 0)
                        {
                            evolving.level = Get(mNextLevels, evolving.hero_type * 256 + evolving.level, evolving.level);
                            evolving.experience = 0;
                            evolving.evolution_start = 0;
                            evolving.reset_skill = 1;
                        }
                        break;
                    case Protocol.LearnSkill.Tag:
                        // The skills chosen are the ones in use; those left keep their level (above the first) unused. A change
                        // not free costs the client config's price (HeroConfig's UpgradeSkillResType and Num; no checksum).
                        LearnSkill.request learn = (LearnSkill.request)request;
                        town.Hero learner = KeptHero(home, learn.hero_type);
                        if (learner == null)
                            break;
                        List<long> chosen = (learn.skills ?? new List<long>()).ConvertAll(skill => Get(mSkills, skill, 0));
                        List<long> left = new List<long>(learner.unused_skill ?? new List<long>());
                        left.AddRange((learner.skill ?? new List<long>()).FindAll(skill => skill / 256 > 1));
                        learner.unused_skill = left.FindAll(skill => !chosen.Exists(used => used % 256 == skill % 256));
                        learner.skill = chosen;
                        if (learner.reset_skill != 1)
                            Pay(home.profile, mSheets.Config("UpgradeSkillResType"), mSheets.Config("UpgradeSkillResNum"));
                        learner.reset_skill = 0;
                        break;
                    case Protocol.UpgradeSkill.Tag:
                        // The skill a level up (the same skill's next PassiveSkillTemplate row), in use.
                        UpgradeSkill.request skillUp = (UpgradeSkill.request)request;
                        learner = KeptHero(home, skillUp.hero_type);
                        long upgraded = Get(mSkills, skillUp.skill, 0) + 256;
                        if (learner == null || !mSkills.ContainsValue(upgraded))
                            break;
                        learner.skill = learner.skill ?? new List<long>();
                        int place = learner.skill.FindIndex(skill => skill % 256 == upgraded % 256);
                        if (place < 0)
                            learner.skill.Add(upgraded);
                        else
                            learner.skill[place] = upgraded;
                        learner.unused_skill = (learner.unused_skill ?? new List<long>()).FindAll(skill => skill % 256 != upgraded % 256);
                        break;
                    case Protocol.SpiritHero.Tag:
                        // A spirit taken (from the checksum's) lasts from now.
                        town.Hero spirited = KeptHero(home, ((SpiritHero.request)request).hero_type);
                        if (spirited != null)
                            spirited.spirit_start = Server.Now;
                        break;
                    case Protocol.FillHeroHp.Tag:
                        // Healed (the crystals come with the checksum): whole, up again, recovering from now.
                        town.Hero healed = KeptHero(home, ((FillHeroHp.request)request).hero_type);
                        if (healed != null)
                        {
                            healed.hp = 100;
                            healed.state = 0;
                            healed.recover_start = Server.Now;
                        }
                        break;
                    case Protocol.UpgradeHeroStar.Tag:
                        // The hero pieces a star step took (the request holds no checksum).
                        home.profile.hero_piece = System.Math.Max(0, home.profile.hero_piece - ((UpgradeHeroStar.request)request).count);
                        break;
                    case Protocol.DevourHero.Tag:
                        // A feeding (the hero screen's potions, kinds 1-3): one more of the day's, and its potions out of the
                        // bag, as many as the client's config (GetHeroUpgradeCost) says for the count before it. The hero gets
                        // the experience the config's GetHeroUpgradeExp gives, a level up (the next MonsterTemplate row) each
                        // time it reaches its row's UpgradeEXP, and stays full at the last level of its evolution (UpgradeStar).
                        DevourHero.request devour = (DevourHero.request)request;
                        long cost = (long)mSheets.Call("GetHeroUpgradeCost", devour.type, personal.devour_count, home.profile.castle_level).Number;
                        AddItem(home.profile, Get(mPotions, devour.type, 0), -cost);
                        AddHeroExperience(KeptHero(home, devour.hero_type), (long)mSheets.Call("GetHeroUpgradeExp", devour.type, personal.devour_count, home.profile.castle_level).Number);
                        personal.devour_count++;
                        break;
                    case Protocol.EndPve.Tag:
                        // The level map's progress as the client writes it (NpcManager's GetProcessString).
                        personal.pve = ((EndPve.request)request).pve ?? "";
                        break;
                    case Protocol.RefeshPve.Tag:
                        personal.pve = ((RefeshPve.request)request).pve ?? "";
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
                    case Protocol.UpdateTraining.Tag:
                        // The barracks' queue as the client reports it: its troops and when the first of them started.
                        UpdateTraining.request queue = (UpdateTraining.request)request;
                        town.Barrack barrack;
                        if (home.buildings.barracks.TryGetValue(queue.ubid, out barrack))
                            barrack.produce = new town.TrainingProduce { troops = queue.troops ?? new List<common.Troop>(), timestamp = queue.start_ts };
                        break;
                    case Protocol.CreateSoldierList.Tag:
                        // Troops done: off the queue into the army; the next one started then.
                        CreateSoldierList.request done = (CreateSoldierList.request)request;
                        foreach (common.Troop troop in done.troops ?? new List<common.Troop>())
                            Trained(home, done.ubid, troop.troop_type, troop.amount);
                        if (home.buildings.barracks.TryGetValue(done.ubid, out barrack) && barrack.produce != null)
                            barrack.produce.timestamp = done.start_ts;
                        break;
                    case Protocol.FinishnowTraining.Tag:
                        // The whole queue done at once (the guide's finish names the barracks negative).
                        long finished = System.Math.Abs(((FinishnowTraining.request)request).ubid);
                        if (home.buildings.barracks.TryGetValue(finished, out barrack) && barrack.produce != null)
                        {
                            foreach (common.Troop troop in barrack.produce.troops.ToArray())
                                Trained(home, finished, troop.troop_type, troop.amount);
                        }
                        break;
                    case Protocol.DestroySoldierList.Tag:
                        foreach (common.Soldier soldier in ((DestroySoldierList.request)request).soldiers ?? new List<common.Soldier>())
                            AddTroops(home.profile, soldier.troop_type, -soldier.amount);
                        break;
                    case Protocol.StationSentry.Tag:
                        // The sentry room's troops as the client reports them, out of the army (those it had back first).
                        StationSentry.request sentries = (StationSentry.request)request;
                        town.SentryRoom room;
                        if (home.buildings.sentry_rooms != null && home.buildings.sentry_rooms.TryGetValue(sentries.ubid, out room))
                        {
                            foreach (common.Troop troop in (room.troops ?? new Dictionary<long, common.Troop>()).Values)
                                AddTroops(home.profile, troop.troop_type, troop.amount);
                            room.troops = new Dictionary<long, common.Troop>();
                            foreach (common.Troop troop in sentries.troops ?? new List<common.Troop>())
                            {
                                room.troops[troop.troop_type] = troop;
                                AddTroops(home.profile, troop.troop_type, -troop.amount);
                            }
                        }
                        break;
                    case Protocol.SubmitWarLog.Tag:
                        // A fight's dead: a report with no replay (a level's or an event's castle) is the fight's last; a fight
                        // against a town reports them as it goes, its last report just before EndWar.
                        SubmitWarLog.request report = (SubmitWarLog.request)request;
                        // The magic room's points as the fight left them (a level's defence reports them as def_troops).
                        fight.ExpendedTroops spent = report.troops ?? report.def_troops;
                        if (spent != null && spent.HasMagic_room_point && home.buildings.magic_room != null)
                        {
                            home.buildings.magic_room.point = spent.magic_room_point;
                            home.buildings.magic_room.timestamp = spent.magic_room_ts;
                        }
                        // The fight's last report (no replay): its heroes as it left them, as a town save tells them (the hp in
                        // hundredths, down at none, recovering from last_ts), and the experience it gave them (def_loot in a defence).
                        fight.Loot loot = report.loot ?? report.def_loot;
                        if (string.IsNullOrEmpty(report.replay_id) && spent != null && spent.heros != null && loot != null && loot.hero_exp != null)
                        {
                            List<town.Hero> reported = new List<town.Hero>();
                            foreach (fight.HeroHp heroHp in spent.heros)
                            {
                                town.Hero hurt = KeptHero(home, heroHp.hero_type);
                                if (hurt == null)
                                    continue;
                                hurt.hp = heroHp.cur_hp;
                                hurt.state = heroHp.cur_hp > 0 ? 0 : 1;
                                hurt.recover_start = heroHp.last_ts;
                                reported.Add(hurt);
                            }
                            lock (mFought)
                                mFought[home] = reported;
                            foreach (fight.HeroExp heroExp in loot.hero_exp)
                                AddHeroExperience(KeptHero(home, heroExp.hero_type), heroExp.exp);
                        }
                        if (report.troops == null || report.troops.combat_units == null)
                            break;
                        if (string.IsNullOrEmpty(report.replay_id))
                            TakeDead(home, report.troops.combat_units);
                        else
                            lock (mFights)
                                mFights[home] = report.troops.combat_units;
                        break;
                    case Protocol.EndWar.Tag:
                        List<fight.CombatUnit> fought;
                        lock (mFights)
                            mFights.Remove(home, out fought);
                        if (fought != null)
                            TakeDead(home, fought);
                        break;
                    case Protocol.FinishResearch.Tag:
                        // A troop's (1) or a spell's (2) research done: its next level (level 1 when none is kept).
                        FinishResearch.request research = (FinishResearch.request)request;
                        if (research.main_type == 1)
                        {
                            if (home.profile.troop_levels == null)
                                home.profile.troop_levels = new Dictionary<long, town.TroopLevel>();
                            town.TroopLevel troopLevel = Entry(home.profile.troop_levels, research.sub_type, () => new town.TroopLevel { troop_type = research.sub_type, level = 1 });
                            troopLevel.level++;
                        }
                        else if (research.main_type == 2)
                        {
                            if (home.profile.magic_levels == null)
                                home.profile.magic_levels = new Dictionary<long, town.MagicLevel>();
                            town.MagicLevel magicLevel = Entry(home.profile.magic_levels, research.sub_type, () => new town.MagicLevel { magic_type = research.sub_type, level = 1 });
                            magicLevel.level++;
                        }
                        else if (research.main_type == 3 && mTechRows.TryGetValue(research.sub_type, out long[] doneRow))
                        {
                            // A troop tech (its TechTemplate row) the level after its row's; the laboratory free again.
                            town.TroopTech troopTech = TroopTech(home, doneRow[0]);
                            Entry(troopTech.techs, doneRow[1], () => new town.TroopTechItem { ttype = doneRow[1], level = 0 }).level = doneRow[2] + 1;
                            if (home.buildings.laboratory != null)
                                home.buildings.laboratory = new town.Laboratory { bid = home.buildings.laboratory.bid };
                        }
                        break;
                    case Protocol.UpgradeVip.Tag:
                        // VIP points bought: those of the VIPPointProductTemplate row asked for.
                        home.profile.vip_point += Get(mVipPoints, ((UpgradeVip.request)request).upgrade_type, 0);
                        break;
                    case Protocol.ActiveVip.Tag:
                        // VIP time bought (kinds 1-3: a day, a week, 30 days) from its end, or from now when it is over.
                        home.profile.vip_end_ts = System.Math.Max(home.profile.vip_end_ts, Server.Now) + Get(mVipTimes, ((ActiveVip.request)request).act_type, 0);
                        break;
                    case Protocol.Share.Tag:
                        // A share used from the day's; a battle's share (EShareType PVPBattle) from the paying ones too.
                        personal.share = System.Math.Max(0, personal.share - 1);
                        if (((Share.request)request).share_type == PvpShare)
                            personal.pvp_share = System.Math.Max(0, personal.pvp_share - 1);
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
                    case Protocol.SpeedUpgrade.Tag:
                        // Building speed-ups (ECurrencyType 17-19) spent; the worker hut's job ends their BoostTime sooner each.
                        SpeedUpgrade.request speed = (SpeedUpgrade.request)request;
                        if (speed.speeder_type == 17)
                            home.profile.speeder_building1 = System.Math.Max(0, home.profile.speeder_building1 - speed.speeder_num);
                        else if (speed.speeder_type == 18)
                            home.profile.speeder_building2 = System.Math.Max(0, home.profile.speeder_building2 - speed.speeder_num);
                        else if (speed.speeder_type == 19)
                            home.profile.speeder_building3 = System.Math.Max(0, home.profile.speeder_building3 - speed.speeder_num);
                        town.WorkerDorm sped;
                        if (home.buildings.worker_dorms.TryGetValue(speed.ubid, out sped))
                            sped.timestamp -= Get(mBoostTimes, speed.speeder_type, 0) * speed.speeder_num;
                        break;
                    case Protocol.UpgradeBuildingTech.Tag:
                        // A building's tech upgraded by a worker hut (its job's sub-type 1, the tech type), as long as the
                        // tech's row of its level (TechTemplate: UpgradeTime) says.
                        UpgradeBuildingTech.request techUp = (UpgradeBuildingTech.request)request;
                        town.BuildingTech held;
                        BuildingTechs(home).TryGetValue(techUp.working_bid, out held);
                        long heldLevel = held != null && held.techs.ContainsKey(techUp.tech_type) ? held.techs[techUp.tech_type].level : Get(mTechFirstLevels, techUp.tech_type, 0);
                        StartJob(home, techUp.bid, techUp.working_bid, Server.Now + Get(mTechTimes, techUp.tech_type * 256 + heldLevel, 0));
                        if (home.buildings.worker_dorms.TryGetValue(techUp.bid, out sped))
                        {
                            sped.sub_type = 1;
                            sped.sub_id = techUp.tech_type;
                        }
                        break;
                    case Protocol.FinishBuildingTech.Tag:
                        // The tech the worker hut upgraded is a level up (a finish now, FinishnowBuildingTech, comes before it).
                        long techHut = ((FinishBuildingTech.request)request).bid;
                        if (home.buildings.worker_dorms.TryGetValue(techHut, out sped) && sped.sub_type == 1)
                        {
                            long techType = sped.sub_id;
                            long techBid = EndJob(home, techHut);
                            held = Entry(BuildingTechs(home), techBid, () => new town.BuildingTech { bid = techBid, use_tech = 0, techs = new Dictionary<long, town.BuildingTechItem>() });
                            Entry(held.techs, techType, () => new town.BuildingTechItem { ttype = techType, level = Get(mTechFirstLevels, techType, 0) }).level++;
                        }
                        break;
                    case Protocol.UseBuildingTech.Tag:
                        UseBuildingTech.request useTech = (UseBuildingTech.request)request;
                        Entry(BuildingTechs(home), useTech.bid, () => new town.BuildingTech { bid = useTech.bid, use_tech = 0, techs = new Dictionary<long, town.BuildingTechItem>() }).use_tech = useTech.tech_type;
                        break;
                    case Protocol.UseTroopTech.Tag:
                        UseTroopTech.request useTroopTech = (UseTroopTech.request)request;
                        TroopTech(home, useTroopTech.troop_type).use_tech = useTroopTech.tech_type;
                        break;
                    case Protocol.Research.Tag:
                        // A troop tech (main type 3, its TechTemplate row) researched in the laboratory till its UpgradeTime is over.
                        Research.request study = (Research.request)request;
                        long[] techRow;
                        if (study.main_type == 3 && home.buildings.laboratory != null && mTechRows.TryGetValue(study.sub_type, out techRow))
                            home.buildings.laboratory = new town.Laboratory { bid = home.buildings.laboratory.bid, main_type = 3, sub_type = study.sub_type,
                                timestamp = Server.Now + Get(mTechTimes, techRow[1] * 256 + techRow[2], 0) };
                        break;
                    case Protocol.FinishnowResearch.Tag:
                        // The crystals a research finished now took (the request holds no checksum); its finish (144) follows.
                        home.profile.crystal = System.Math.Max(0, home.profile.crystal - ((FinishnowResearch.request)request).crystal);
                        break;
                    case Protocol.UseLayout.Tag:
                        // The layout put in use: the town stands on its places; the one left, never saved, keeps the town's places.
                        town.LayoutExt layouts = Layouts(home);
                        long usedLayout = ((UseLayout.request)request).layout_id;
                        if (!layouts.profiles.ContainsKey(layouts.current))
                            layouts.profiles[layouts.current] = new town.TownLayoutProfile { layout_id = layouts.current, layout = CopyLayout(home.layout) };
                        layouts.current = usedLayout;
                        if (layouts.profiles.ContainsKey(usedLayout))
                            Place(home, layouts.profiles[usedLayout].layout);
                        break;
                    case Protocol.SaveLayout.Tag:
                        // A layout saved; the one in use moves the town too.
                        SaveLayout.request saved = (SaveLayout.request)request;
                        layouts = Layouts(home);
                        layouts.profiles[saved.layout_id] = new town.TownLayoutProfile { layout_id = saved.layout_id, layout = CopyLayout(saved.layout ?? new Dictionary<long, town.BuildingProfile>()) };
                        if (saved.layout_id == layouts.current)
                            Place(home, saved.layout);
                        break;
                    case Protocol.BuyCastleTheme.Tag:
                        // The ornament's item into the bag, for the price OrnamentTemplate gives it (the request holds no checksum).
                        long themeItem = ((BuyCastleTheme.request)request).item_id;
                        long[] ornamentRow;
                        if (mOrnaments.TryGetValue(themeItem, out ornamentRow))
                        {
                            AddItem(home.profile, themeItem, 1);
                            Pay(home.profile, ornamentRow[1], ornamentRow[2]);
                        }
                        break;
                    case Protocol.UpdateCastleTheme.Tag:
                        // The ornament on the castle or its background; the client shows no festival theme over it then.
                        long themeUsed = ((UpdateCastleTheme.request)request).item_id;
                        if (mOrnaments.TryGetValue(themeUsed, out ornamentRow))
                        {
                            if (home.profile.castle_theme == null)
                                home.profile.castle_theme = new town.TownTheme();
                            if (ornamentRow[0] == 1)
                                home.profile.castle_theme.castle_skin = themeUsed;
                            else
                                home.profile.castle_theme.castle_bg = themeUsed;
                            home.profile.castle_theme.castle_skin_on = home.profile.castle_theme.castle_bg_on = 0;
                        }
                        break;
                    case Protocol.FinishMagic.Tag:
                        // The magic room's points and when the next one started coming back.
                        FinishMagic.request magic = (FinishMagic.request)request;
                        if (home.buildings.magic_room != null)
                        {
                            home.buildings.magic_room.point = magic.point;
                            home.buildings.magic_room.timestamp = magic.start_ts;
                        }
                        break;
                    case Protocol.FillMagic.Tag:
                        // The room filled: the points its level holds (the client's GetPointMax), coming back from now.
                        town.MagicRoom magicRoom = home.buildings.magic_room;
                        if (magicRoom != null && home.layout.TryGetValue(magicRoom.bid, out building))
                        {
                            magicRoom.point = mPointsPerLevel * building.level;
                            magicRoom.timestamp = Server.Now;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// What a town save (CS_TownSave, the client's report when its troops or buildings change) tells of the player and of
        /// the heroes changed since the town was loaded: the level and experience (a changed 0 comes as the client's ErrorMin)
        /// and each hero's level (that of its MonsterTemplate row), experience and stars; not of a hero a fight's last report has
        /// told of since the town's last save (this save was built before the fight).
        /// </summary>
        public void KeepTownSave(town.Town home, SCTOWN change)
        {
            List<town.Hero> fought;
            lock (mFought)
                mFought.Remove(home, out fought);
            lock (home)
            {
                if (change.Level != 0)
                    home.profile.level = change.Level == Global.ErrorMin16 ? 0 : change.Level;
                if (change.Experience != 0)
                    home.profile.experience = change.Experience == Global.ErrorMin32 ? 0 : change.Experience;
                foreach (HeroInformation info in change.Heroes)
                {
                    long[] row;
                    if (!mHeroRows.TryGetValue(info.MonsterId, out row))
                        continue;
                    if (home.profile.heroes == null)
                        home.profile.heroes = new Dictionary<long, town.Hero>();
                    town.Hero hero = Entry(home.profile.heroes, row[0], () => new town.Hero { hero_type = row[0], hp = 100 });
                    if (fought != null && fought.Contains(hero))
                        continue;
                    hero.level = row[1];
                    hero.experience = info.Experience;
                    hero.star = info.StarNumber;
                    hero.hp = info.HpLife;
                    hero.state = info.State;
                    hero.recover_start = info.HpRecoverStartTime;
                }
            }
        }

        /// <summary>The town's hero of a type, or null when it has none.</summary>
        private static town.Hero KeptHero(town.Town home, long type)
        {
            town.Hero hero = null;
            if (home.profile.heroes != null)
                home.profile.heroes.TryGetValue(type, out hero);
            return hero;
        }

        /// <summary>
        /// Experience given to a kept hero (none: nothing): a level up (the next MonsterTemplate row) each time it reaches its row's
        /// UpgradeEXP; full at the last level of its evolution (UpgradeStar).
        /// </summary>
        private void AddHeroExperience(town.Hero hero, long experience)
        {
            long[] levelRow, nextRow;
            if (hero == null)
                return;
            hero.experience += experience;
            while (mHeroLevels.TryGetValue(hero.hero_type * 256 + hero.level, out levelRow) && hero.experience >= levelRow[0])
            {
                if (!mHeroLevels.TryGetValue(hero.hero_type * 256 + hero.level + 1, out nextRow) || nextRow[1] != levelRow[1])
                {
                    hero.experience = levelRow[0];
                    break;
                }
                hero.experience -= levelRow[0];
                hero.level++;
            }
        }

        /// <summary>The medals one side of a fight against a town won or lost (CS_SaveReplay); none below 0.</summary>
        public static void KeepMedals(town.Town home, long medals)
        {
            lock (home)
                home.profile.medal = System.Math.Max(0, home.profile.medal + medals);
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

        /// <summary>Troops of the barracks' queue done: into the army, off the queue.</summary>
        private static void Trained(town.Town home, long ubid, long type, long amount)
        {
            AddTroops(home.profile, type, amount);
            town.Barrack barrack;
            if (!home.buildings.barracks.TryGetValue(ubid, out barrack) || barrack.produce == null)
                return;
            common.Troop queued = barrack.produce.troops.Find(troop => troop.troop_type == type);
            if (queued != null && (queued.amount -= amount) <= 0)
                barrack.produce.troops.Remove(queued);
        }

        /// <summary>The troops a fight's report says died (its monsters' real deaths) out of the army.</summary>
        private static void TakeDead(town.Town home, List<fight.CombatUnit> units)
        {
            foreach (fight.CombatUnit unit in units)
            {
                if (unit.combat_type == MonsterUnit)
                    AddTroops(home.profile, unit.unit_type, -unit.dead_count);
            }
        }

        /// <summary>Adds (or takes, when negative) troops of a kind to the army; a kind none are left of is gone.</summary>
        private static void AddTroops(town.TownProfile profile, long type, long count)
        {
            if (profile.troops == null)
                profile.troops = new Dictionary<long, common.Troop>();
            common.Troop troop = Entry(profile.troops, type, () => new common.Troop { troop_type = type, amount = 0 });
            troop.amount += count;
            if (troop.amount <= 0)
                profile.troops.Remove(type);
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
            common.Item item = Entry(profile.items, id, () => new common.Item { id = id, count = 0 });
            item.count = System.Math.Max(0, item.count + count);
        }

        /// <summary>The town's building techs by building (profile_ext), made when it has none.</summary>
        private static Dictionary<long, town.BuildingTech> BuildingTechs(town.Town home)
        {
            if (home.profile_ext == null)
                home.profile_ext = new town.TownProfileExt();
            if (home.profile_ext.building_techs == null)
                home.profile_ext.building_techs = new Dictionary<long, town.BuildingTech>();
            return home.profile_ext.building_techs;
        }

        /// <summary>The town's techs of a troop type (profile_ext), made when it has none.</summary>
        private static town.TroopTech TroopTech(town.Town home, long type)
        {
            if (home.profile_ext == null)
                home.profile_ext = new town.TownProfileExt();
            if (home.profile_ext.troop_techs == null)
                home.profile_ext.troop_techs = new Dictionary<long, town.TroopTech>();
            return Entry(home.profile_ext.troop_techs, type, () => new town.TroopTech { troop_type = type, use_tech = 0, techs = new Dictionary<long, town.TroopTechItem>() });
        }

        /// <summary>The town's saved layouts and the one in use (layout_ext; none saved: layout 0 in use).</summary>
        private static town.LayoutExt Layouts(town.Town home)
        {
            if (home.layout_ext == null)
                home.layout_ext = new town.LayoutExt { current = 0 };
            if (home.layout_ext.profiles == null)
                home.layout_ext.profiles = new Dictionary<long, town.TownLayoutProfile>();
            return home.layout_ext;
        }

        private static Dictionary<long, town.BuildingProfile> CopyLayout(Dictionary<long, town.BuildingProfile> layout)
        {
            Dictionary<long, town.BuildingProfile> copy = new Dictionary<long, town.BuildingProfile>();
            foreach (town.BuildingProfile place in layout.Values)
                copy[place.bid] = new town.BuildingProfile { bid = place.bid, level = place.level, x = place.x, y = place.y };
            return copy;
        }

        /// <summary>The town's buildings moved to the places of a layout.</summary>
        private static void Place(town.Town home, Dictionary<long, town.BuildingProfile> layout)
        {
            foreach (town.BuildingProfile place in (layout ?? new Dictionary<long, town.BuildingProfile>()).Values)
            {
                town.BuildingProfile building;
                if (home.layout.TryGetValue(place.bid, out building))
                {
                    building.x = place.x;
                    building.y = place.y;
                }
            }
        }

        /// <summary>A price paid in a currency the town holds (ECurrencyType: crystal 1, gold 3, meat 4, red blood 6).</summary>
        private static void Pay(town.TownProfile profile, long currency, long price)
        {
            if (currency == 1)
                profile.crystal = System.Math.Max(0, profile.crystal - price);
            else if (currency == 3)
                profile.gold = System.Math.Max(0, profile.gold - price);
            else if (currency == 4)
                profile.meat = System.Math.Max(0, profile.meat - price);
            else if (currency == 6)
                profile.blood1 = System.Math.Max(0, profile.blood1 - price);
        }

        /// <summary>The map's entry for the key, made and put in the map when it has none.</summary>
        private static T Entry<T>(Dictionary<long, T> map, long key, System.Func<T> make)
        {
            T value;
            if (!map.TryGetValue(key, out value))
                map[key] = value = make();
            return value;
        }

        private static long Get(Dictionary<long, long> values, long key, long none)
        {
            long value;
            return values.TryGetValue(key, out value) ? value : none;
        }
    }
}
