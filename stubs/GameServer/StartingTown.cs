// The game server stand-in: the town a new player starts with, made from the shipped config sheets. Castle level
// 1 (CastleTemplate: its floors and rooms), the level-1 buildings of the types below that FacilityTemplate has (the
// alchemy room too, which no shop sells), placed left to right floor by floor with a stair first on each floor
// (FacilityTemplate: type, level, tile), the VIP points of the lowest VIP level (VIPTemplate), the first level-1 hero
// (MonsterTemplate with the hero type from MonsterExtendTemplate), the dragon's egg, when ExtendFacilityTemplate has a
// level-0 dragon row, and the magic bean at its lowest level there. The player's records: the main quest groups that
// follow none (TaskGroupTemplate, every task at 0), the day's quests of the castle level (DailyQuestTemplate), the
// daily medal gift of the medal rank (MedalDanTemplate: DailyBonus), the 30-day and 7-day sign-ins at their first
// day, the level and gift packages open (pay_vp_status 1), the black market's goods (the hero potions and ores of
// ClientItemTemplate) and the day's shares (SocialShareTemplate: the Count of every kind, those of a battle's share
// apart); the town holds the battle consumables (that sheet's type 2) too. Without the sheets the town holds only castle
// level 1, a stair and the palace on one floor. The starting resources (with red blood stones, spirits and building
// speed-ups, which no shop sells), potions, ores, consumables, hero pieces and the black market's prices are plain
// numbers of this stand-in.
using System;
using System.Collections.Generic;
using SprotoType;

namespace GameServer
{
    public class StartingTown
    {
        private const int Palace = 1, GoldMine = 2, MeatMine = 3, MeatStorage = 4, GoldStorage = 5, Worker = 6, Barracks = 7;
        private const int Staircase = 121, DragonLair = 123;
        private static readonly int[] BuildingTypes = { Palace, Worker, GoldMine, MeatMine, GoldStorage, MeatStorage, Barracks, TownKeeping.AlchemyRoom };
        // The black market's goods: the resource kind (ClientItemTemplate's sub-type), a lot, its price's currency and
        // its price; each price rises 10 % a lot bought, for at most 5 lots a day.
        private static readonly int[,] Goods = { { 28, 5, 3, 500 }, { 29, 5, 3, 1000 }, { 30, 5, 1, 50 }, { 31, 10, 3, 300 }, { 33, 10, 4, 300 } };
        // The hero potions (1-3), 2000 of each (a day's ten feedings cost up to 1650 of the largest), and the ores the
        // alchemy room makes ingots of, 50 of each.
        private static readonly int[,] StartingItems = { { 28, 2000 }, { 29, 2000 }, { 30, 2000 }, { 31, 50 }, { 33, 50 } };
        // Of each battle consumable (ClientItemTemplate's type 2) and each building speed-up.
        private const int Consumables = 5, Speeders = 5;

        private int mFloors = 1;
        private int mRooms = 8;
        private readonly List<int> mTypes = new List<int>();
        private readonly Dictionary<int, int> mTiles = new Dictionary<int, int>();
        private long mVipPoint;
        private town.Hero mHero;
        private bool mDragonEgg;
        private long mBeanLevel = -1;
        private string mTasks = "";
        private readonly List<long> mDailyQuests = new List<long>();
        private readonly List<common.GiftReward> mMedalGifts = new List<common.GiftReward>();
        private readonly Dictionary<int, long> mResourceItems = new Dictionary<int, long>();
        private readonly List<long> mConsumables = new List<long>();
        /// <summary>The day's shares (SocialShareTemplate: the Count of every kind, those of a battle's share apart).</summary>
        public readonly long Shares, PvpShares;

        /// <summary>The sheets the town is made from.</summary>
        public readonly Sheets Sheets;

        public StartingTown(Sheets sheets)
        {
            Sheets = sheets;
            try
            {
                List<XSheetRow> castles = sheets.Rows("CastleTemplate");
                XSheetRow castle = castles == null ? null : castles.Find(row => int.Parse(row[1]) == 1);
                if (castle != null)
                {
                    mFloors = int.Parse(castle[2]);
                    mRooms = int.Parse(castle[3]);
                }
                List<XSheetRow> facilities = sheets.Rows("FacilityTemplate");
                foreach (XSheetRow row in facilities ?? new List<XSheetRow>())
                {
                    if (int.Parse(row[5]) == 1 && !mTiles.ContainsKey(int.Parse(row[23])))
                        mTiles.Add(int.Parse(row[23]), Math.Max(1, int.Parse(row[12])));
                }
                foreach (int type in BuildingTypes)
                {
                    if (facilities == null ? type == Palace : mTiles.ContainsKey(type))
                        mTypes.Add(type);
                }
                List<XSheetRow> vips = sheets.Rows("VIPTemplate");
                if (vips != null && vips.Count > 0)
                {
                    vips.Sort((a, b) => int.Parse(a[1]).CompareTo(int.Parse(b[1])));
                    mVipPoint = int.Parse(vips[0][3]);
                }
                List<XSheetRow> monsters = sheets.Rows("MonsterTemplate");
                List<XSheetRow> extends = sheets.Rows("MonsterExtendTemplate");
                if (monsters != null && extends != null)
                {
                    XSheetRow hero = monsters.Find(row => row[6] == "true" && int.Parse(row[3]) == 1
                        && extends.Exists(extend => extend[0] == row[1]));
                    if (hero != null)
                    {
                        mHero = new town.Hero();
                        mHero.hero_type = int.Parse(extends.Find(extend => extend[0] == hero[1])[2]);
                        mHero.level = 1;
                        mHero.hp = 100;
                        mHero.star = int.Parse(hero[20]);
                    }
                }
                List<XSheetRow> dragons = sheets.Rows("ExtendFacilityTemplate");
                mDragonEgg = dragons != null && dragons.Exists(row => int.Parse(row[3]) == DragonLair && int.Parse(row[7]) == 0);
                foreach (XSheetRow row in dragons ?? new List<XSheetRow>())
                {
                    if (int.Parse(row[3]) == TownKeeping.MagicBean && (mBeanLevel < 0 || int.Parse(row[7]) < mBeanLevel))
                        mBeanLevel = int.Parse(row[7]);
                }
                List<string> groups = new List<string>();
                foreach (XSheetRow row in sheets.Rows("TaskGroupTemplate") ?? new List<XSheetRow>())
                {
                    if (row[1] == "")
                        groups.Add(row[0] + ";" + string.Join(";", Array.ConvertAll(row[3].Split(','), task => task + ",0")));
                }
                mTasks = string.Join("+", groups);
                foreach (XSheetRow row in sheets.Rows("DailyQuestTemplate") ?? new List<XSheetRow>())
                {
                    if (int.Parse(row[2]) <= 1)
                        mDailyQuests.Add(long.Parse(row[0]));
                }
                XSheetRow rank = (sheets.Rows("MedalDanTemplate") ?? new List<XSheetRow>()).Find(row => int.Parse(row[3]) <= 0 && 0 <= int.Parse(row[4]));
                string[] bonus = rank == null || rank[5] == "" ? new string[0] : rank[5].Split(',');
                for (int i = 0; i + 1 < bonus.Length; i += 2)
                    mMedalGifts.Add(new common.GiftReward { type = long.Parse(bonus[i]), amount = long.Parse(bonus[i + 1]) });
                foreach (XSheetRow row in sheets.Rows("ClientItemTemplate") ?? new List<XSheetRow>())
                {
                    if (row[2] == "1")
                        mResourceItems[int.Parse(row[3])] = long.Parse(row[0]);
                    if (row[2] == "2")
                        mConsumables.Add(long.Parse(row[0]));
                }
                foreach (XSheetRow row in sheets.Rows("SocialShareTemplate") ?? new List<XSheetRow>())
                {
                    Shares += long.Parse(row[6]);
                    if (row[1] == "10")   // EShareType PVPBattle
                        PvpShares = long.Parse(row[6]);
                }
                Server.Log(string.Format("starting town: {0} floor(s) of {1} rooms, buildings {2}, hero {3}{4}",
                    mFloors, mRooms, string.Join(",", mTypes), mHero != null ? mHero.hero_type.ToString() : "none",
                    facilities == null ? " (no FacilityTemplate sheet: the smallest town)" : ""));
            }
            catch (Exception e)
            {
                Server.Log("can not read the sheets for the starting town: " + e.Message);
            }
        }

        public town.Town Build(long uid)
        {
            town.Town result = new town.Town();
            result.uid = uid;
            result.create_ts = Server.Now;
            result.layout = new Dictionary<long, town.BuildingProfile>();
            result.buildings = new town.Building();
            result.buildings.mines = new Dictionary<long, town.Mine>();
            result.buildings.worker_dorms = new Dictionary<long, town.WorkerDorm>();
            result.buildings.barracks = new Dictionary<long, town.Barrack>();

            Dictionary<int, int> indices = new Dictionary<int, int>();
            int floor = 0;
            int room = Place(result, indices, Staircase, floor, 0);
            foreach (int type in mTypes)
            {
                if (room + Tile(type) > mRooms)
                {
                    if (++floor >= mFloors)
                        break;
                    room = Place(result, indices, Staircase, floor, 0);
                }
                room = Place(result, indices, type, floor, room);
            }
            while (++floor < mFloors)
                Place(result, indices, Staircase, floor, 0);

            if (mBeanLevel >= 0)
                result.buildings.magic_bean = new town.MagicBean { bid = 256 + TownKeeping.MagicBean, level = mBeanLevel, exp = 0, task_id = 0 };
            if (mDragonEgg)
            {
                town.Dragon egg = new town.Dragon();
                egg.bid = 256 + DragonLair;
                egg.level = 0;
                result.buildings.dragons = new Dictionary<long, town.Dragon> { { egg.bid, egg } };
            }

            town.TownProfile profile = new town.TownProfile();
            profile.name = "Guest" + uid;
            profile.level = 1;
            profile.castle_level = 1;
            profile.gold = 5000;
            profile.meat = 5000;
            profile.crystal = 500;
            profile.vip_point = mVipPoint;
            profile.hero_piece = 100;
            profile.blood1 = 500;
            profile.spirit = 10;
            profile.speeder_building1 = profile.speeder_building2 = profile.speeder_building3 = Speeders;
            for (int i = 0; i < StartingItems.GetLength(0); i++)
            {
                if (mResourceItems.ContainsKey(StartingItems[i, 0]))
                    TownKeeping.AddItem(profile, mResourceItems[StartingItems[i, 0]], StartingItems[i, 1]);
            }
            foreach (long consumable in mConsumables)
                TownKeeping.AddItem(profile, consumable, Consumables);
            if (mHero != null)
                profile.heroes = new Dictionary<long, town.Hero> { { mHero.hero_type, new town.Hero { hero_type = mHero.hero_type, level = mHero.level, hp = mHero.hp, star = mHero.star } } };
            result.profile = profile;

            town.Personal personal = new town.Personal();
            personal.last_login_num = 1;
            personal.continue_sign = new stat.ContinueSign { status = 0, refresh_ts = Server.Now, last_sign_ts = 0, now_index = 0, max_index = 0 };
            personal.task = mTasks;
            personal.achivement = "";
            long tomorrow = TownKeeping.NextDay;
            personal.daily_quests = new stat.DailyQuests { recv_time = Server.Now, refresh_time = tomorrow, quests = new List<long>(mDailyQuests), status = "" };
            personal.daily_medal = new stat.DailyMedal { medal = 0, gifts = new List<common.GiftReward>(mMedalGifts), can_get = 1, next_time = tomorrow };
            personal.black_market = new stat.BlackMarket { refresh_time = tomorrow, items = new List<stat.BlackMarketItem>() };
            for (int i = 0; i < Goods.GetLength(0); i++)
            {
                if (mResourceItems.ContainsKey(Goods[i, 0]))
                    personal.black_market.items.Add(new stat.BlackMarketItem { box_id = i + 1, item_id = mResourceItems[Goods[i, 0]],
                        item_amount = Goods[i, 1], res_id = Goods[i, 2], res_amount = Goods[i, 3], buy_rate = 10, buy_count = 0,
                        buy_limit = 5, buy_discount = 100 });
            }
            personal.pay_vp_status = 1;
            personal.share = Shares;
            personal.pvp_share = PvpShares;
            result.personal = personal;
            return result;
        }

        private int Tile(int type)
        {
            int tile;
            return mTiles.TryGetValue(type, out tile) ? tile : 1;
        }

        /// <summary>Adds a level-1 building at floor/room and returns the room after it.</summary>
        private int Place(town.Town result, Dictionary<int, int> indices, int type, int floor, int room)
        {
            int index;
            indices.TryGetValue(type, out index);
            indices[type] = ++index;
            TownKeeping.AddBuilding(result, index * 256 + type, 1, floor, room);
            return room + Tile(type);
        }
    }
}
