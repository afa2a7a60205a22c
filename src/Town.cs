/*
 * Holds one player's town: resource counters, the facility collection, type-specific building
 * views, facility id allocation, and the scene lifecycle. Most counter setters raise a per-field
 * change flag when the value differs and clamp negatives to zero. Views such as Barracks,
 * HeroThrones and SentryRooms are rebuilt from Facilities only when their dirty flag is set or the
 * cache is still null; Doors, WorkerHuts and Buildings are rebuilt on every read. Init builds the
 * scene objects and sets mIsInitOver, which Update needs before it does anything; Quit clears that
 * flag and tears the scene down.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Facebook.Unity;


public partial class Town
{
    public bool mIsControlAnimation;
    public bool mIsInitOver;
    List<Building> mDoors = new List<Building>();
    Dictionary<string, int> mGraveStone = new Dictionary<string, int>();
    private List<WorkerHut> mWorkerHut = new List<WorkerHut>();

    public string GraveStone = string.Empty;

    /// <summary>
    /// Room grid indexed [row, column]; CreateRoomsGameObject calls CreateGameObject on every cell
    /// without a null check, so each cell must hold a room before Init.
    /// </summary>
    private Room[,] mRooms;
    private Stair[] mStairs;

    private int mGoldStockTotal;
    private int mMeatStockTotal;
    private int mGoldMax;
    private int mMeatMax;
    private int mWorkerNumber;
    private int mWorkerMaxNumber;
    private int mProductGoldHour;
    private int mProductMeatHour;

    private GameObject mTownGameObject;
    //背景图片
    private GameObject mBackGround;
    //背景图片2
    Transform mBackGround2;
    //背景图片3
    Transform mBackGround3;

    private Transform mPrefabSky;

    private Palace mPlace;
    private Laboratory mLaboratory;
    private List<Barracks> mBarracks;
    private Dictionary<int, Barracks> mBarracksDic;
    /// <summary>
    /// Dirty flag for the barracks views; while it is false and the list exists, Barracks and
    /// BarracksDic return the cached results without rescanning Facilities.
    /// </summary>
    private bool mIsBarracksChange;
    private List<HeroThrone> mHeroThrones;
    private Dictionary<int, HeroThrone> mHeroThronesDic;
    private bool mIsHeroThronesChange;
    private MagicRoom mMagicRoom;
    private List<SentryRoom> mSentryRooms;
    private bool mIsSentryRoomsChange;

    public GameObject mTownDoor;

    private AlchemyRoom m_alchemyRoom;

    /// <summary>
    /// Master collection of facilities keyed by id; every type-specific view below is derived by
    /// filtering its values on FacilityCase and BuildType.
    /// </summary>
    public Dictionary<int, Facility> Facilities = new Dictionary<int, Facility>();
    private Dictionary<GameObject, Facility> FacilityGameObjects = new Dictionary<GameObject, Facility>();
    public List<Building> UpGradeBuildings = new List<Building>();
    public List<int> DeleteFacilityList = new List<int>();

    //The Total Soul Crystal the Town owns
    private int mCrystalNumber;
    private bool mIsCrystalNumberChange;

    private int mExpNumber;
    private bool mIsExpNumberChange;

    private int mPlayerLevel;
    private bool mIsPlayerLevelChange;

    private int mPalaceLevel;
    private bool mIsPalaceLevelChange;

    private int mHeartNumber;
    private bool mIsHeartNumberChange;
    private int mHeartStartTime;

    private int mMedal;
    public bool mIsMedalChange;

    private int mBlood1;
    private bool mIsBlood1Change;

    private int mBlood2;
    private bool mIsBlood2Change;

    private int mBlood3;
    private bool mIsBlood3Change;

    private int mBlood4;
    private bool mIsBlood4Change;

    private int mSpirit;
    private bool mIsSpiritChange;

    private int m_whiteIronMineral;
    private int m_whiteIronIngot;
    private int m_blackStoneMineral;
    private int m_blackStoneIngot;

    private int mHeroPiece;
    private bool mIsHeroPieceChange;

    //玩家保护罩开始时间
    public int ProtectStartTime;

    //玩家保护罩倒计时时间
    private int mProtectTime;

    //国家旗帜ID
    private int mCountryFlag;
    //国家编号
    private int mCountryNumber;
    //换国旗倒计时
    private int mFlagChangeTime;

    //点赞
    public bool mIsLike;
    //点踩
    public bool mIsRate;
    //踩数量
    private int mRateCount;

    private bool mIsProtectTimeChange;

    private List<long> m_invitedTasks;
    private int mSpeederBuilding1;
    private int mSpeederBuilding2;
    private int mSpeederBuilding3;
    private int mVipPointShow;
    private int mActivity_Point;
    private int mMaxCapacityPopulation;

    public int RowsNumber { get; set; }
    public int ColumnsNumber { get; set; }

    public int mCastleWallStyle;
    public int mBackGroundStyle;
    public string CastleStyle = string.Empty;
    public OrnamentStyle mStyleTheme;
    public int GuildId;//联盟编号
    public string GuildName;
    public int VIPLevel;
    public int VipPoint;//vip累计点数
    public int CurrentLoginPoint;//当天登录点数
    public int ContinuousLoginDay;//连续登录天数
    private int mActiveStartTime;
    public int mActiveEndTime;
    private static int mFacilityMaxId = 0;

    public int ChampionId;
    public float ChampionTimeLeft;
    private GameObject mBeanGameObject;
    private GameObject mBlackMargetGameObject;

    public int DailySignLastIndex;
    public int DailySignLastTime;
    public int Sign7DayIndex;
    public int GetSign7DayIndex;
    public int Sign7DayLastTime;
    public int DailyInvitedCount;
    public int DailyGivedCount;
    public int DailyAttackCount;
    public int TotalInviteCount;
    public string NickName { get; set; }
    public int PlayerId { get; set; }
    /// <summary>
    /// The change flag is compared against the raw assigned value before clamping, so with 0
    /// stored, assigning -5 sets mIsCrystalNumberChange and still stores 0.
    /// </summary>
    public int CrystalNumber
    {
        get
        {
            return mCrystalNumber;
        }
        set
        {
            if (mCrystalNumber != value)
            {
                mIsCrystalNumberChange = true;
            }
            mCrystalNumber = value;

            if (mCrystalNumber < 0)
            {
                mCrystalNumber = 0;
            }
        }
    }
    public int ExpNumber
    {
        get
        {
            return mExpNumber;
        }
        set
        {
            if (mExpNumber != value)
            {
                mIsExpNumberChange = true;
            }
            mExpNumber = value;

            if (mExpNumber < 0)
            {
                mExpNumber = 0;
            }
        }
    }
    public int PlayerLevel
    {
        get
        {
            return mPlayerLevel;
        }
        set
        {
            if (mPlayerLevel != value)
            {
                mIsPlayerLevelChange = true;
            }
            mPlayerLevel = value;
            if (mPlayerLevel < 0)
            {
                mPlayerLevel = 0;
            }
        }
    }
    public int PalaceLevel
    {
        get
        {
            return mPalaceLevel;
        }
        set
        {
            if (mPalaceLevel != value)
            {
                mIsPalaceLevelChange = true;
            }
            mPalaceLevel = value;
            if (mPalaceLevel < 0)
            {
                mPalaceLevel = 0;
            }
        }
    }
    public int HeartNumber
    {
        get
        {
            return mHeartNumber;
        }
        set
        {
            if (mHeartNumber != value)
            {
                mIsHeartNumberChange = true;
            }
            mHeartNumber = value;

            if (mHeartNumber < 0)
            {
                mHeartNumber = 0;
            }
        }
    }
    /// <summary>
    /// Plain storage, with no change flag and no clamping, unlike the counters around it.
    /// </summary>
    public int HeartStartTime
    {
        get
        {
            return mHeartStartTime;
        }

        set
        {
            mHeartStartTime = value;
        }
    }

    public int Medal
    {
        get
        {
            return mMedal;
        }
        set
        {
            if (mMedal != value)
            {
                mIsMedalChange = true;
            }
            mMedal = value;

            if (mMedal < 0)
            {
                mMedal = 0;
            }
        }
    }

    public int Blood1
    {
        get
        {
            return mBlood1;
        }
        set
        {
            if (mBlood1 != value)
            {
                mIsBlood1Change = true;
            }
            mBlood1 = value;

            if (mBlood1 < 0)
            {
                mBlood1 = 0;
            }
        }
    }

    public int Blood2
    {
        get
        {
            return mBlood2;
        }
        set
        {
            if (mBlood2 != value)
            {
                mIsBlood2Change = true;
            }
            mBlood2 = value;

            if (mBlood2 < 0)
            {
                mBlood2 = 0;
            }
        }
    }

    public int Blood3
    {
        get
        {
            return mBlood3;
        }
        set
        {
            if (mBlood3 != value)
            {
                mIsBlood3Change = true;
            }
            mBlood3 = value;

            if (mBlood3 < 0)
            {
                mBlood3 = 0;
            }
        }
    }

    public int Blood4
    {
        get
        {
            return mBlood4;
        }
        set
        {
            if (mBlood4 != value)
            {
                mIsBlood4Change = true;
            }
            mBlood4 = value;

            if (mBlood4 < 0)
            {
                mBlood4 = 0;
            }
        }
    }

    /// <summary>
    /// Raises the change flag but does not clamp, so Spirit can hold a negative value.
    /// </summary>
    public int Spirit
    {
        get
        {
            return mSpirit;
        }
        set
        {
            if (mSpirit != value)
            {
                mIsSpiritChange = true;
            }
            mSpirit = value;

        }
    }

    public int HeroPiece
    {
        get
        {
            return mHeroPiece;
        }
        set
        {
            if (mHeroPiece != value)
            {
                mIsHeroPieceChange = true;
            }
            mHeroPiece = value;

            if (mHeroPiece < 0)
            {
                mHeroPiece = 0;
            }
        }
    }
    public int ProtectTime
    {
        get
        {
            return mProtectTime;
        }
        set
        {
            if (mProtectTime != value)
            {
                mIsProtectTimeChange = true;
            }
            mProtectTime = value;

            if (mProtectTime < 0)
            {
                mProtectTime = 0;
            }
        }
    }
    /// <summary>
    /// CountryFlag, CountryNumber and FlagChangeTime store whatever is assigned, with no change
    /// flag and no clamping.
    /// </summary>
    public int CountryFlag
    {
        get
        {
            return mCountryFlag;
        }
        set
        {
            mCountryFlag = value;

        }
    }
    public int CountryNumber
    {
        get
        {
            return mCountryNumber;
        }
        set
        {
            mCountryNumber = value;

        }
    }
    public int FlagChangeTime
    {
        get
        {
            return mFlagChangeTime;
        }
        set
        {
            mFlagChangeTime = value;

        }
    }

    public int GoldStockTotal
    {
        get
        {
            return mGoldStockTotal;
        }
    }
    public int MeatStockTotal
    {
        get
        {
            return mMeatStockTotal;
        }
    }

    public int GoldMax
    {
        get
        {
            return mGoldMax;
        }
    }
    public int MeatMax
    {
        get
        {
            return mMeatMax;
        }
    }
    public int WorkerNumber
    {
        get
        {
            return mWorkerNumber;
        }
    }
    public int WorkerMaxNumber
    {
        get
        {
            return mWorkerMaxNumber;
        }
    }

    public int ProductGoldHour
    {
        get
        {
            return mProductGoldHour;
        }
    }

    public int ProductMeatHour
    {
        get
        {
            return mProductMeatHour;
        }
    }

    /// <summary>
    /// Reads the live amount from GameApp.ItemSystem by currency type on each access rather than
    /// returning a stored field; WhiteIronIngot works the same way.
    /// </summary>
    public int WhiteIronMineral
    {
        get
        {
            return GameApp.ItemSystem.GetResource(ECurrencyType.WhiteIronMineral);
        }
    }

    public int WhiteIronIngot
    {
        get
        {
            return GameApp.ItemSystem.GetResource(ECurrencyType.WhiteIronIngot);
        }
    }

    /// <summary>
    /// BlackStoneMineral and BlackStoneIngot return their stored fields, unlike the two white-iron
    /// properties above.
    /// </summary>
    public int BlackStoneMineral
    {
        get
        {
            return m_blackStoneMineral;
        }
    }

    public int BlackStoneIngot
    {
        get
        {
            return m_blackStoneIngot;
        }
    }

    /// <summary>
    /// The three speeder counters clamp negatives to zero but raise no change flag.
    /// </summary>
    public int SpeederBuilding1
    {
        get
        {
            return mSpeederBuilding1;
        }
        set
        {
            mSpeederBuilding1 = value;

            if (mSpeederBuilding1 < 0)
            {
                mSpeederBuilding1 = 0;
            }
        }
    }

    public int SpeederBuilding2
    {
        get
        {
            return mSpeederBuilding2;
        }
        set
        {
            mSpeederBuilding2 = value;

            if (mSpeederBuilding2 < 0)
            {
                mSpeederBuilding2 = 0;
            }
        }
    }

    public int SpeederBuilding3
    {
        get
        {
            return mSpeederBuilding3;
        }
        set
        {
            mSpeederBuilding3 = value;

            if (mSpeederBuilding3 < 0)
            {
                mSpeederBuilding3 = 0;
            }
        }
    }

    public int VipPointShow
    {
        get
        {
            return mVipPointShow;
        }
        set
        {
            mVipPointShow = value;

            if (mVipPointShow < 0)
            {
                mVipPointShow = 0;
            }
        }
    }

    public int Activity_Point
    {
        get
        {
            return mActivity_Point;
        }
        set
        {
            mActivity_Point = value;

            if (mActivity_Point < 0)
            {
                mActivity_Point = 0;
            }
        }
    }

    /// <summary>
    /// Marked obsolete as an error, so any reference fails to compile. The getter increments the
    /// static counter on every read, and the setter raises it to value/256 when that is larger.
    /// </summary>
    [Obsolete("Pre-version. Ignore", true)]
    public static int FaclityMaxId
    {
        get { return mFacilityMaxId = mFacilityMaxId + 1; }
        set
        {
            if (value / 256 > mFacilityMaxId) { mFacilityMaxId = value / 256; }
        }
    }
    [Obsolete("Pre-version. Use GetFacilityId instead.", true)]
    public static int GenFacilityId(int type)
    {
        return FaclityMaxId * 256 + type;
    }

    /// <summary>
    /// Per-type slot indices run from 1 to 99; index 0 is never handed out by GetFacilityId.
    /// </summary>
    const int MAX_FACILITY_INDICES = 100;
    /// <summary>
    /// Maps facility type to a table of slot index to full facility id; it is the allocation record
    /// used by GetFacilityId, SetFacilityId and ResetFacilityId.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> mFacilityIndexCache = new Dictionary<int, Dictionary<int, int>>();
    /// <summary>
    /// Allocates the lowest free slot index for the type and packs it as index*256+type, so type
    /// must lie in 0..255 for the / and % split elsewhere to recover it. For type 5, the first call
    /// yields 1*256+5=261 and the next 2*256+5=517. If slots 1..99 are all taken, index stays -1,
    /// the result is type-256, and it is recorded under key -1.
    /// </summary>
    public int GetFacilityId(int type)
    {
        int facilityId = 0;
        if (mFacilityIndexCache.ContainsKey(type))
        {
            int index = -1;
            for (int i = 1; i < MAX_FACILITY_INDICES; ++i)
            {
                Dictionary<int, int> subdic = mFacilityIndexCache[type];
                if (!subdic.ContainsKey(i))
                {
                    index = i;
                    break;
                }
            }

            facilityId = index * 256 + type;
            mFacilityIndexCache[type][index] = facilityId;
        }
        else
        {
            // First allocation for an unseen type always takes slot 1.
            Dictionary<int, int> di = new Dictionary<int, int>();
            int index = 1;
            facilityId = index * 256 + type;
            di.Add(index, facilityId);
            mFacilityIndexCache.Add(type, di);
        }
        return facilityId;
    }

    /// <summary>
    /// Records an id that already exists, such as one loaded for a facility, so that GetFacilityId
    /// will not hand out its slot again. For id 517, index is 2 and type is 5; an existing entry at
    /// that slot is overwritten.
    /// </summary>
    public void SetFacilityId(int id)
    {
        int index = id / 256;
        int type = id % 256;

        if (mFacilityIndexCache.ContainsKey(type))
        {
            Dictionary<int, int> subdic = mFacilityIndexCache[type];
            subdic[index] = id;
        }
        else
        {
            Dictionary<int, int> di = new Dictionary<int, int>();
            di[index] = id;
            mFacilityIndexCache.Add(type, di);
        }
    }

    /// <summary>
    /// Frees a slot so that GetFacilityId can reuse it. The entry is found by matching the stored
    /// id value rather than by the computed index, and nothing happens if the type or id is not
    /// recorded.
    /// </summary>
    public void ResetFacilityId(int facilityId)
    {
        int index = facilityId / 256;
        int type = facilityId % 256;

        if (mFacilityIndexCache.ContainsKey(type))
        {
            Dictionary<int, int> subdic = mFacilityIndexCache[type];

            int targetIndex = -1;
            foreach (KeyValuePair<int, int> kv in subdic)
            {
                if (kv.Value == facilityId)
                {
                    targetIndex = kv.Key;
                    break;
                }
            }

            if (targetIndex != -1)
            {
                subdic.Remove(targetIndex);
            }
        }
    }

    /// <summary>
    /// Drops every recorded slot, so the next GetFacilityId for any type starts again at index 1.
    /// </summary>
    public void ClearFacilityId()
    {
        if (mFacilityIndexCache != null)
        {
            mFacilityIndexCache.Clear();
        }
    }

    /// <summary>
    /// Allocates a new list on each read, containing every facility whose case is Building, cast to
    /// Building.
    /// </summary>
    public List<Building> Buildings
    {
        get
        {
            List<Building> result = new List<Building>();
            foreach (Facility facility in Facilities.Values)
            {
                if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
                {
                    result.Add((Building)facility);
                }
            }
            return result;
        }
    }
    public Stair[] Stairs
    {
        get
        {
            return mStairs;
        }
    }
    /// <summary>
    /// Scanned lazily on first read, keeping the last matching facility because the loop does not
    /// break. Once found, it stays cached and is not rechecked against Facilities, unlike
    /// MagicRoom.
    /// </summary>
    public Palace Palace
    {
        get
        {
            if (mPlace == null)
            {
                foreach (Facility facility in Facilities.Values)
                {
                    if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                        facility.FacilityTemplate.BuildType == EBuildingType.Palace)
                    {
                        mPlace = (Palace)facility;
                    }
                }
            }
            return mPlace;
        }
    }

    /// <summary>
    /// Rebuilds the list and id dictionary when dirty or never built, reusing the existing
    /// containers after the first time. Dictionary.Add throws if two barracks share a FacilityId.
    /// </summary>
    public List<Barracks> Barracks
    {
        get
        {
            if (mIsBarracksChange || mBarracks == null)
            {
                if (mBarracks == null)
                {
                    mBarracks = new List<Barracks>();
                    mBarracksDic = new Dictionary<int, Barracks>();
                }
                else
                {
                    mBarracks.Clear();
                    mBarracksDic.Clear();
                }
                mIsBarracksChange = false;
                int tempNumber = 0;
                foreach (Facility facility in Facilities.Values)
                {
                    if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                    facility.FacilityTemplate.BuildType == EBuildingType.Barracks)
                    {
                        Barracks barrack = (Barracks)facility;
                        mBarracks.Add(barrack);
                        mBarracksDic.Add(barrack.FacilityId, barrack);
                        // The summed template capacities become MaxCapacityPopulation; for
                        // example, barracks with capacities 20 and 30 give 50.
                        tempNumber += barrack.FacilityTemplate.CapacityPopulation;
                    }
                }

                this.MaxCapacityPopulation = tempNumber;

                //检查TownLevel变化后，Barracks接受任务是否达到上限
                foreach (Barracks barrack in mBarracks)
                {
                    // A paused barracks is re-evaluated from the population of the first monster
                    // in its queue, so its ProductingList must be non-empty. The check asks the
                    // player town held by GameApp.GameWorld, not necessarily this instance.
                    if (barrack.IsPauseProducting)
                    {
                        MonsterTemplate monsterTemplate = GameWorld.GetMonsterTemplateByType(barrack.ProductingList[0], this);
                        barrack.IsPauseProducting = GameApp.GameWorld.PlayerTown.IsFullMonsters(monsterTemplate.ExtendTemplate.Population);
                    }
                }
            }
            return mBarracks;
        }
    }

    /// <summary>
    /// Reads Barracks only for its side effect of rebuilding mBarracksDic; the local is never used.
    /// </summary>
    public Dictionary<int, Barracks> BarracksDic
    {
        get
        {
            if (mIsBarracksChange || mBarracksDic == null)
            {
                List<Barracks> ba = Barracks;
            }
            return mBarracksDic;
        }
    }
    /// <summary>
    /// A stored 0 is treated as not yet computed and triggers a Barracks read. A town with no
    /// barracks stays at 0, and later reads return the cached list without rescanning unless the
    /// dirty flag is set.
    /// </summary>
    public int MaxCapacityPopulation
    {
        get
        {
            if (mMaxCapacityPopulation == 0)
            {
                List<Barracks> ba = Barracks;
            }
            return mMaxCapacityPopulation;
        }
        set
        {
            mMaxCapacityPopulation = value;
        }
    }

    /// <summary>
    /// Highest template level among the barracks, or 0 when there are none.
    /// </summary>
    public int BarracksMaxLevel
    {
        get
        {
            int tempMaxLevel = 0;
            foreach (Barracks barrack in Barracks)
            {
                if (barrack.FacilityTemplate.Level > tempMaxLevel)
                {
                    tempMaxLevel = barrack.FacilityTemplate.Level;
                }
            }

            return tempMaxLevel;
        }
    }

    /// <summary>
    /// Takes the first laboratory with level above 0; level-0 laboratories are skipped, and the
    /// result stays cached once found.
    /// </summary>
    public Laboratory Laboratory
    {
        get
        {
            if (mLaboratory == null)
            {
                foreach (Facility facility in Facilities.Values)
                {
                    if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                        facility.FacilityTemplate.BuildType == EBuildingType.Laboratory && facility.FacilityTemplate.Level > 0)
                    {
                        mLaboratory = (Laboratory)facility;
                        break;
                    }
                }
            }
            return mLaboratory;
        }
    }
    /// <summary>
    /// Same rebuild-when-dirty scheme as Barracks, but with no population total or pause check.
    /// </summary>
    public List<HeroThrone> HeroThrones
    {
        get
        {
            if (mIsHeroThronesChange || mHeroThrones == null)
            {
                if (mHeroThrones == null)
                {
                    mHeroThrones = new List<HeroThrone>();
                    mHeroThronesDic = new Dictionary<int, HeroThrone>();
                }
                else
                {
                    mHeroThrones.Clear();
                    mHeroThronesDic.Clear();
                }
                mIsHeroThronesChange = false;
                foreach (Facility facility in Facilities.Values)
                {
                    if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                        facility.FacilityTemplate.BuildType == EBuildingType.HeroThrone)
                    {
                        mHeroThrones.Add((HeroThrone)facility);
                        mHeroThronesDic.Add(facility.FacilityId, (HeroThrone)facility);
                    }
                }
            }
            return mHeroThrones;
        }
    }
    public Dictionary<int, HeroThrone> HeroThronesDic
    {
        get
        {
            // Tests the list rather than the dictionary for null; both are created together in
            // HeroThrones, so a HeroThrones read fills either.
            if (mIsHeroThronesChange || mHeroThrones == null)
            {
                List<HeroThrone> HeroThrons = HeroThrones;
            }
            return mHeroThronesDic;
        }
    }
    /// <summary>
    /// Scans lazily and keeps the last match. If the cached room's id has left Facilities, this
    /// read clears it and returns null, and the next read rescans.
    /// </summary>
    public MagicRoom MagicRoom
    {
        get
        {
            if (mMagicRoom == null)
            {
                foreach (Facility facility in Facilities.Values)
                {
                    if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                        facility.FacilityTemplate.BuildType == EBuildingType.MagicRoom)
                    {
                        mMagicRoom = (MagicRoom)facility;
                    }
                }
            }
            else if (!Facilities.ContainsKey(mMagicRoom.FacilityId))
            {
                mMagicRoom = null;
                return null;
            }
            return mMagicRoom;
        }
    }
    /// <summary>
    /// Rebuilt only when dirty or never built; no id dictionary is kept for sentry rooms.
    /// </summary>
    public List<SentryRoom> SentryRooms
    {
        get
        {
            if (mIsSentryRoomsChange || mSentryRooms == null)
            {
                if (mSentryRooms == null)
                {
                    mSentryRooms = new List<SentryRoom>();
                }
                else
                {
                    mSentryRooms.Clear();
                }
                mIsSentryRoomsChange = false;
                foreach (Facility facility in Facilities.Values)
                {
                    if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                        facility.FacilityTemplate.BuildType == EBuildingType.SentryRoom)
                    {
                        mSentryRooms.Add((SentryRoom)facility);
                    }
                }
            }
            return mSentryRooms;
        }
    }

    /// <summary>
    /// Clears and refills the same list instance on every read, so a caller holding an earlier
    /// result sees its contents replaced by the next read.
    /// </summary>
    public List<Building> Doors
    {
        get
        {
            mDoors.Clear();

            foreach (Facility facility in Facilities.Values)
            {
                if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                    facility.FacilityTemplate.BuildType == EBuildingType.Door)
                {
                    mDoors.Add((Building)facility);
                }
            }

            return mDoors;
        }
    }

    /// <summary>
    /// Same refill-on-every-read scheme as Doors, using the shared mWorkerHut list.
    /// </summary>
    public List<WorkerHut> WorkerHuts
    {
        get
        {
            mWorkerHut.Clear();
            foreach (Facility facility in Facilities.Values)
            {
                if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                    facility.FacilityTemplate.BuildType == EBuildingType.Worker)
                {
                    mWorkerHut.Add((WorkerHut)facility);
                }
            }

            return mWorkerHut;
        }
    }

    List<DragonLair> m_dragonLairs = new List<DragonLair>();

    /// <summary>
    /// Returns the first lair, or null when the list is null or empty.
    /// </summary>
    public DragonLair CurrentDragonRoom
    {
        get
        {
            if (m_dragonLairs == null || m_dragonLairs.Count == 0)
            {
                return null;
            }

            return m_dragonLairs[0];
        }
    }

    /// <summary>
    /// Behaves like MagicRoom: a cached room whose id has left Facilities is cleared, so this read
    /// returns null and the next one rescans.
    /// </summary>
    public AlchemyRoom CurrentAlchemyRoom
    {
        get
        {
            if (m_alchemyRoom == null)
            {
                foreach (Facility facility in Facilities.Values)
                {
                    if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                        facility.FacilityTemplate.BuildType == EBuildingType.AlchemyRoom)
                    {
                        m_alchemyRoom = (AlchemyRoom)facility;
                    }
                }
            }
            else if (!Facilities.ContainsKey(m_alchemyRoom.FacilityId))
            {
                m_alchemyRoom = null;
            }

            return m_alchemyRoom;
        }
    }


    /// <summary>
    /// The flag must be set before Init, because the champion and expedition catch-up at the end of
    /// Init only run when it is true.
    /// </summary>
    public void Init(bool isControlAnimation)
    {
        mIsControlAnimation = isControlAnimation;
        Init();
    }

    /// <summary>
    /// Sets the camera from PalaceLevel, then creates rooms, the town object, facility objects, VIP
    /// object, bean, workers, black market and lairs. Each facility's Init runs only after all of
    /// these exist, and stock totals and maxima are counted after that.
    /// </summary>
    public void Init()
    {
        LoadTechTip();
        GameGui.SetDefaultCameraPosition(PalaceLevel);
        this.CreateRoomsGameObject();
        this.CreateTownGameObject();
        this.CreateFaciliesGameObject();
        CreateVIPGameObject();
        InitMagicBean();
        InitWorker();
        InitBlackMarket();
        InitDragonLairs();

        foreach (Facility facility in Facilities.Values)
        {
            facility.Init();
        }

        CountGoldAndMeatStock();
        CountGoldAndMeatMax();

        // From here on Update stops returning early.
        mIsInitOver = true;
        if (this.mIsControlAnimation)
        {
            if (ChampionId != 0)
            {
                BattleExpand.Instance.ShowChampion();
            }
            else
            {
                BattleExpand.Instance.HideChampion();
            }
            // Setting false turns the time since the expedition started into mExpeditionsTimeLeft.
            // If the expedition began at realtime 100 and this runs at 160, facilities catch up by
            // 60 seconds; resetting the start to 0 makes a later false assignment yield 0.
            IsExpeditions = false;
            UpdateActive(mExpeditionsTimeLeft);
            startExpeditionsTime = 0;
        }
    }

    float startExpeditionsTime = 0;//开始征战的时间
    /// <summary>
    /// Setting true stamps the start time and zeroes the left-over time. Setting false stores the
    /// seconds elapsed since that stamp, or 0 when no start was recorded.
    /// </summary>
    public bool IsExpeditions
    {
        get { return mIsExpeditions; }
        set
        {
            mIsExpeditions = value;
            if (mIsExpeditions)
            {
                startExpeditionsTime = Time.realtimeSinceStartup;
                mExpeditionsTimeLeft = 0f;
            }
            else
            {
                if (startExpeditionsTime != 0) { mExpeditionsTimeLeft = Time.realtimeSinceStartup - startExpeditionsTime; }
                else { mExpeditionsTimeLeft = 0f; }
            }
        }
    }
    private bool mIsExpeditions;


    public List<CombatUnit> DefenseArmy;//防 御 单 位，玩家的三兵团单
    public bool mIsMonsterChanged;


    public List<CombatUnit> ExpeditionsArmy = new List<CombatUnit>();
    public int MonsterPopula = 0;//兵 种 人 口 权 值


    public Dictionary<EMonsterType, int> Monsters = new Dictionary<EMonsterType, int>();
    public Dictionary<EHeroType, Hero> Heroes = new Dictionary<EHeroType, Hero>();

    float mExpeditionsTimeLeft;
    public int mRevengeId;
    public bool mIsHeroesChanged;

    public Vector3 BornDefaultPosition = new Vector3(-30, 0, 0);
    public MagicBeanBuilding CurrentMagicBeanBuilding;
    public BattleSettlement BattleSettlement = null;
    public NpcManager mNpcManager;
    public Room BornCurrentRoom;
    //更新
    float mUpdateTimeLeft = 0;
    //爱心的倒计时
    public float mHeartTimeLeft = 0;
    public BattlePlayer.Playback_CreateBuilding_Func Playback;

    //玩家保护罩倒计时
    public float mProtectTimeLeft;

    public int NewValue { get; set; }

    public Dictionary<int, Tech> mBuildingTechs = new Dictionary<int, Tech>();
    public Dictionary<EMonsterType, Tech> mMonsterTechs = new Dictionary<EMonsterType, Tech>();

    public Dictionary<EMonsterType, int> ResearchMonster = new Dictionary<EMonsterType, int>();
    public Dictionary<EMagicType, int> ResearchMagic = new Dictionary<EMagicType, int>();

    List<GameObject> mStones = new List<GameObject>();

    List<int> viewedMonster = new List<int>();
    List<int> viewedBuilding = new List<int>();

    public Dictionary<BuildTemplate, int> mBuildNews = new Dictionary<BuildTemplate, int>();

    /// <summary>
    /// Magic room points, or 0 when the town has no magic room.
    /// </summary>
    public int PointNumber
    {
        get
        {
            if (MagicRoom != null)
            {
                return MagicRoom.PointNumber;
            }
            return 0;
        }
    }
    public GameObject mVIPGameObject;

    /// <summary>
    /// Seconds until mActiveEndTime, never negative: with end 1000 and system time 940 it returns
    /// 60, and once the time passes 1000 it returns 0.
    /// </summary>
    public int ActiveTimeLeft
    {
        get
        {
            if (mActiveEndTime < GameApp.GameSystemTime)
            {
                return 0;
            }
            else
            {
                return mActiveEndTime - GameApp.GameSystemTime;
            }
        }
    }

    public Town()
    {
    }

    public Town(SCTOWN town)
    {
        LoadTownInfo(town);
    }

    /// <summary>
    /// Destroys any previous background before creating the new one. Style 101 uses the world-boss
    /// prefab and looks up children with the _S7 suffix; any other style appends its number to the
    /// prefab path and suffix, so style 3 looks for Background2_S3. The result is then attached
    /// under the Town node.
    /// </summary>
    private void CreateBackGroundGameObject()
    {
        if (mBackGround != null)
        {
            UnityEngine.Object.Destroy(mBackGround);
        }

        if (mBackGroundStyle == 101)
        {
            mBackGround = GameApp.InstantiatePrefab(CommonSettings.PrefabWorldBossBg);
        }
        else
        {
            mBackGround = GameApp.InstantiatePrefab(CommonSettings.PrefabBackground + mBackGroundStyle);
        }

        if (mBackGroundStyle == 101)
        {
            mBackGround2 = mBackGround.transform.FindChild("Background2_S7");
            mBackGround3 = mBackGround.transform.FindChild("Background3_S7");
            mPrefabSky = mBackGround.transform.FindChild("Sky1_S7");
        }
        else
        {
            mBackGround2 = mBackGround.transform.FindChild("Background2_S" + mBackGroundStyle);
            mBackGround3 = mBackGround.transform.FindChild("Background3_S" + mBackGroundStyle);
            mPrefabSky = mBackGround.transform.FindChild("Sky1_S" + mBackGroundStyle);
        }

        GameApp.GameWorld.SetNode(mBackGround, EGameWorldNode.Town);
    }

    private void CreateRoomsGameObject()
    {
        // GetLength(0) is the row count and GetLength(1) the column count of the grid.
        Room[,] roomArray = mRooms;
        int rowCount = roomArray.GetLength(0);
        int columnCount = roomArray.GetLength(1);

        Room room;
        for (int i = 0; i < rowCount; ++i)
        {
            for (int j = 0; j < columnCount; ++j)
            {
                room = roomArray[i, j];
                room.CreateGameObject();
            }
        }
    }

    /// <summary>
    /// Advances the whole town by one elapsed span at once; Init uses it to catch up after an
    /// expedition. Facilities are copied to a list first, because updating one may add or remove
    /// entries, and enumerating a Dictionary while it changes throws. Lairs get PatchingSatiety
    /// here rather than the UpdateSatiety used in Update.
    /// </summary>
    public void UpdateActive(float elapsed)
    {
        List<Facility> facilitys = new List<Facility>();
        foreach (Facility facility in Facilities.Values)
        {
            facilitys.Add(facility);
        }
        foreach (Facility facility in facilitys)
        {
            facility.Update(elapsed);
        }

        //Hero
        foreach (Hero hero in Heroes.Values)
        {
            hero.Update(elapsed);
        }
        UpdateHeart(elapsed);
        facilitys.Clear();
        if (m_dragonLairs != null)
        {
            for (int i = 0; i < m_dragonLairs.Count; ++i)
            {
                m_dragonLairs[i].PatchingSatiety(elapsed);
            }
        }
    }


    /// <summary>
    /// Does nothing until Init has finished. Facilities, heroes and lairs only advance while not on
    /// an expedition and while animation is controlled.
    /// </summary>
    public void Update(float elapsed)
    {
        if (!mIsInitOver)
        {
            return;
        }

        //非Expeditions时更新
        if (!IsExpeditions && mIsControlAnimation)
        {
            mUpdateTimeLeft += elapsed;
            // Passes the whole accumulated time, not just this frame's share: frames of 0.2, 0.2
            // and 0.2 seconds trigger on the third with about 0.6, after which the total restarts
            // at 0.
            if (mUpdateTimeLeft >= 0.5f)
            {
                foreach (Facility facility in new List<Facility>(Facilities.Values))
                {
                    facility.Update(mUpdateTimeLeft);
                }

                foreach (Hero hero in Heroes.Values)
                {
                    hero.Update(mUpdateTimeLeft);
                }

                if (m_dragonLairs != null)
                {
                    for (int i = 0; i < m_dragonLairs.Count; ++i)
                    {
                        m_dragonLairs[i].UpdateSatiety(mUpdateTimeLeft);
                    }
                }
                MonthCardManager.Ins.Update();
                mUpdateTimeLeft = 0f;
            }
            // Hearts are updated every frame with the raw frame time, outside the 0.5-second
            // batching.
            UpdateHeart(elapsed);
        }

        //保护罩
        if (ProtectStartTime > 0)
        {
            mProtectTimeLeft -= elapsed;
            if (mProtectTimeLeft <= 0f)
            {
                ProtectStartTime = 0;
                ProtectTime = 0;
            }
        }
    }

    /// <summary>
    /// Clears mIsInitOver first so that Update stops touching the town while it is torn down.
    /// </summary>
    public void Quit()
    {
        mIsInitOver = false;
        // Facility positions are saved before the Town node is cleared and the facility GameObject
        // references are dropped.
        GameApp.GameGui.OnSaveFacilityNewLocation();
        GameApp.GameWorld.ClearNode(EGameWorldNode.Town);

        foreach (Facility facility in Facilities.Values)
        {
            facility.GameObject = null;
        }

        if (m_dragonLairs != null)
        {
            for (int i = 0; i < m_dragonLairs.Count; ++i)
            {
                m_dragonLairs[i].ActiveDragon(false);
            }
        }

        DestroyMonster();
        DestroyStones();
        DestroyWorker();

        UnityEngine.Object.Destroy(mBackGround);
        UnityEngine.Object.Destroy(mVIPGameObject);

        // The world-boss shelter is destroyed only when the battle system holds one.
        if (GameApp.BattleSystem.WorldBossShalter != null)
        {
            UnityEngine.Object.Destroy(GameApp.BattleSystem.WorldBossShalter);
        }
    }
}
