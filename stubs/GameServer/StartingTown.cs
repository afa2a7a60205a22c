// The game server stand-in: the town a new player starts with, made from the shipped config sheets. Castle level
// 1 (CastleTemplate: its floors and rooms), the level-1 buildings of the types below that FacilityTemplate has,
// placed left to right floor by floor with a stair first on each floor (FacilityTemplate: type, level, tile),
// the VIP points of the lowest VIP level (VIPTemplate), the first level-1 hero (MonsterTemplate with the hero
// type from MonsterExtendTemplate) and the dragon's egg, when ExtendFacilityTemplate has a level-0 dragon row.
// Without the sheets the town holds only castle level 1, a stair and the palace on one floor. The starting
// resources are plain numbers of this stand-in.
using System;
using System.Collections.Generic;
using SprotoType;

namespace GameServer
{
    public class StartingTown
    {
        private const int Palace = 1, GoldMine = 2, MeatMine = 3, MeatStorage = 4, GoldStorage = 5, Worker = 6, Barracks = 7;
        private const int Staircase = 121, DragonLair = 123;
        private static readonly int[] BuildingTypes = { Palace, Worker, GoldMine, MeatMine, GoldStorage, MeatStorage, Barracks };

        private int mFloors = 1;
        private int mRooms = 8;
        private readonly List<int> mTypes = new List<int>();
        private readonly Dictionary<int, int> mTiles = new Dictionary<int, int>();
        private long mVipPoint;
        private town.Hero mHero;
        private bool mDragonEgg;

        public StartingTown(Sheets sheets)
        {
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
            if (mHero != null)
                profile.heroes = new Dictionary<long, town.Hero> { { mHero.hero_type, mHero } };
            result.profile = profile;

            town.Personal personal = new town.Personal();
            personal.last_login_num = 1;
            personal.continue_sign = new stat.ContinueSign();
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
            long bid = index * 256 + type;
            town.BuildingProfile profile = new town.BuildingProfile();
            profile.bid = bid;
            profile.level = 1;
            profile.x = floor;
            profile.y = room;
            result.layout.Add(bid, profile);
            if (type == GoldMine || type == MeatMine)
            {
                town.Mine mine = new town.Mine();
                mine.bid = bid;
                mine.timestamp = Server.Now;
                result.buildings.mines.Add(bid, mine);
            }
            else if (type == Worker)
            {
                town.WorkerDorm dorm = new town.WorkerDorm();
                dorm.bid = bid;
                result.buildings.worker_dorms.Add(bid, dorm);
            }
            else if (type == Barracks)
            {
                town.Barrack barrack = new town.Barrack();
                barrack.bid = bid;
                result.buildings.barracks.Add(bid, barrack);
            }
            return room + Tile(type);
        }
    }
}
