using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the facility sheet, kept in the static msTemplates table keyed by TemplateID, with
/// derived lookups grouped by building type and level.
/// </summary>
public class FacilityTemplate :IConfigTemplate
{
    private  int mTemplateID;
    private  List<string> mName = new List<string>();
    private  int mBuidingCase;
    private  int mUpdateTo;
    private  int mLevel;
    private  int mUpgradeTime;
    private  int mUpgradeCurrency;
    private  int mUpgradeCosts;
    private  int mUpgradeStone;
    private  int mUpgradeConditions;
    private  int mLevelCondition;
    private  int mTile;
    private  bool mPlacementCeiling;
    private  bool mPlacementWall;
    private  bool mPlacementFloor;
    private  bool mDismantle;
    private  int mRemoveCurrency;
    private  int mRemoveCosts;
    private  int mRemoveCrystalMax;
    private  int mRemoveCrystalMin;
    private  float mRemoveProfitProbability;
    private  int mResetTime;
    private  int mType;
    private  int mSubType;
    private  int mHealth;
    private  int mSkill;
    private  int mDefaultAttackId;
    private  int mNumberOfAttacks;
    private  int mRange;
    private  int mCloseRange;
    private  int mNumberOfBullet;
    private  int mNumberOfTarget;
    private  string mFavoriteTarget;
    private  string mAversive;
    private  int mTargetType;
    private  int mWarningArea;
    private  int mDamage;
    private  int mMagicDamage;
    private  int mPhysicalDefense;
    private  int mMagicDefense;
    private  float mReload;
    private  int mFill;
    private  int mExperienceValue;
    private  int mCapacityGold;
    private  int mCapacityMeat;
    private  int mCapacityPopulation;
    private  int mPopulation;
    private  int mTraining;
    private  int mProduct;
    private  float mProductionRate;
    private  int mProductionTime;
    private  string mAI;
    private  bool mCanBeAttacked;
    private  bool mCanBeSeen;
    private  bool mCanBeKeep;
    private  List<string> mInformation = new List<string>();
    private  string mAttackTypeInfoKey;
    private  string mModel;
    private  string mFace;
    private  bool mCutOutWall;
    private  string mModelDamage;
    private  string mSFX;
    private  int mShakeID;
    private  int mDestroyWeight;
    /// <summary>
    /// Both lists are parsed lazily from FavoriteTarget and Aversive on first access; they stay
    /// null until then.
    /// </summary>
    private List< List<AttackFavorItem>> mFavorList ;
    private List<List<AttackFavorItem>> mAversiveList;


	
	/// <summary>
	/// Used only for msInstance, which the loader calls LoadDataSheet on; rows are built through
	/// the full constructor.
	/// </summary>
	private FacilityTemplate()
	{}
	
	private FacilityTemplate(int TemplateID,string Name1,string Name2,int BuidingCase,int UpdateTo,int Level,int UpgradeTime,int UpgradeCurrency,int UpgradeCosts,int UpgradeStone,int UpgradeConditions,int LevelCondition,int Tile,bool PlacementCeiling,bool PlacementWall,bool PlacementFloor,bool Dismantle,int RemoveCurrency,int RemoveCosts,int RemoveCrystalMax,int RemoveCrystalMin,float RemoveProfitProbability,int ResetTime,int Type,int SubType,int Health,int Skill,int DefaultAttackId,int NumberOfAttacks,int Range,int CloseRange,int NumberOfBullet,int NumberOfTarget,string FavoriteTarget,string Aversive,int TargetType,int WarningArea,int Damage,int MagicDamage,int PhysicalDefense,int MagicDefense,float Reload,int Fill,int ExperienceValue,int CapacityGold,int CapacityMeat,int CapacityPopulation,int Population,int Training,int Product,float ProductionRate,int ProductionTime,string AI,bool CanBeAttacked,bool CanBeSeen,bool CanBeKeep,string Information1,string Information2,string AttackTypeInfoKey,string Model,string Face,bool CutOutWall,string ModelDamage,string SFX,int ShakeID,int DestroyWeight)
	{
		this.mTemplateID = TemplateID;
		// Names always holds exactly two entries, in sheet column order 1 then 2; either may be
		// empty.
		this.mName .Add(Name1);
		this.mName .Add(Name2);
		this.mBuidingCase = BuidingCase;
		this.mUpdateTo = UpdateTo;
		this.mLevel = Level;
		this.mUpgradeTime = UpgradeTime;
		this.mUpgradeCurrency = UpgradeCurrency;
		this.mUpgradeCosts = UpgradeCosts;
		this.mUpgradeStone = UpgradeStone;
		this.mUpgradeConditions = UpgradeConditions;
		this.mLevelCondition = LevelCondition;
		this.mTile = Tile;
		this.mPlacementCeiling = PlacementCeiling;
		this.mPlacementWall = PlacementWall;
		this.mPlacementFloor = PlacementFloor;
		this.mDismantle = Dismantle;
		this.mRemoveCurrency = RemoveCurrency;
		this.mRemoveCosts = RemoveCosts;
		this.mRemoveCrystalMax = RemoveCrystalMax;
		this.mRemoveCrystalMin = RemoveCrystalMin;
		this.mRemoveProfitProbability = RemoveProfitProbability;
		this.mResetTime = ResetTime;
		this.mType = Type;
		this.mSubType = SubType;
		this.mHealth = Health;
		this.mSkill = Skill;
		this.mDefaultAttackId = DefaultAttackId;
		this.mNumberOfAttacks = NumberOfAttacks;
		this.mRange = Range;
		this.mCloseRange = CloseRange;
		this.mNumberOfBullet = NumberOfBullet;
		this.mNumberOfTarget = NumberOfTarget;
		this.mFavoriteTarget = FavoriteTarget;
		this.mAversive = Aversive;
		this.mTargetType = TargetType;
		this.mWarningArea = WarningArea;
		this.mDamage = Damage;
		this.mMagicDamage = MagicDamage;
		this.mPhysicalDefense = PhysicalDefense;
		this.mMagicDefense = MagicDefense;
		this.mReload = Reload;
		this.mFill = Fill;
		this.mExperienceValue = ExperienceValue;
		this.mCapacityGold = CapacityGold;
		this.mCapacityMeat = CapacityMeat;
		this.mCapacityPopulation = CapacityPopulation;
		this.mPopulation = Population;
		this.mTraining = Training;
		this.mProduct = Product;
		this.mProductionRate = ProductionRate;
		this.mProductionTime = ProductionTime;
		this.mAI = AI;
		this.mCanBeAttacked = CanBeAttacked;
		this.mCanBeSeen = CanBeSeen;
		this.mCanBeKeep = CanBeKeep;
		// Informations always holds exactly two entries, taken from sheet columns 56 and 57 in
		// that order.
		this.mInformation .Add(Information1);
		this.mInformation .Add(Information2);
		this.mAttackTypeInfoKey = AttackTypeInfoKey;
		this.mModel = Model;
		this.mFace = Face;
		this.mCutOutWall = CutOutWall;
		this.mModelDamage = ModelDamage;
		this.mSFX = SFX;
		this.mShakeID = ShakeID;
		this.mDestroyWeight = DestroyWeight;

   	}
    public int TemplateID
    {
        get { return mTemplateID; }
    }
    public List<string> Names
    {
        get { return mName; }
    }
    public int BuidingCase
    {
        get { return mBuidingCase; }
    }
    public int UpdateTo
    {
        get { return mUpdateTo; }
    }
    public int Level
    {
        get { return mLevel; }
    }
    public int UpgradeTime
    {
        get { return mUpgradeTime; }
    }
    public int UpgradeCurrency
    {
        get { return mUpgradeCurrency; }
    }
    public int UpgradeCosts
    {
        get { return mUpgradeCosts; }
    }
    public int UpgradeStone
    {
        get { return mUpgradeStone; }
    }
    public int UpgradeConditions
    {
        get { return mUpgradeConditions; }
    }
    public int LevelCondition
    {
        get { return mLevelCondition; }
    }
    public int Tile
    {
        get { return mTile; }
    }
    public bool PlacementCeiling
    {
        get { return mPlacementCeiling; }
    }
    public bool PlacementWall
    {
        get { return mPlacementWall; }
    }
    public bool PlacementFloor
    {
        get { return mPlacementFloor; }
    }
    public bool Dismantle
    {
        get { return mDismantle; }
    }
    public int RemoveCurrency
    {
        get { return mRemoveCurrency; }
    }
    public int RemoveCosts
    {
        get { return mRemoveCosts; }
    }
    public int RemoveCrystalMax
    {
        get { return mRemoveCrystalMax; }
    }
    public int RemoveCrystalMin
    {
        get { return mRemoveCrystalMin; }
    }
    public float RemoveProfitProbability
    {
        get { return mRemoveProfitProbability; }
    }
    public int ResetTime
    {
        get { return mResetTime; }
    }
    public int Type
    {
        get { return mType; }
    }
    public int SubType
    {
        get { return mSubType; }
    }
    public int Health
    {
        get { return mHealth; }
    }
    public int Skill
    {
        get { return mSkill; }
    }
    public int DefaultAttackId
    {
        get { return mDefaultAttackId; }
    }
    public int NumberOfAttacks
    {
        get { return mNumberOfAttacks; }
    }
    public int Range
    {
        get { return mRange; }
    }
    public int CloseRange
    {
        get { return mCloseRange; }
    }
    public int NumberOfBullet
    {
        get { return mNumberOfBullet; }
    }
    public int NumberOfTarget
    {
        get { return mNumberOfTarget; }
    }
    public string FavoriteTarget
    {
        get { return mFavoriteTarget; }
    }
    public string Aversive
    {
        get { return mAversive; }
    }
    public int TargetType
    {
        get { return mTargetType; }
    }
    public int WarningArea
    {
        get { return mWarningArea; }
    }
    public int Damage
    {
        get { return mDamage; }
    }
    public int MagicDamage
    {
        get { return mMagicDamage; }
    }
    public int PhysicalDefense
    {
        get { return mPhysicalDefense; }
    }
    public int MagicDefense
    {
        get { return mMagicDefense; }
    }
    public float Reload
    {
        get { return mReload; }
    }
    public int Fill
    {
        get { return mFill; }
    }
    public int ExperienceValue
    {
        get { return mExperienceValue; }
    }
    public int CapacityGold
    {
        get { return mCapacityGold; }
    }
    public int CapacityMeat
    {
        get { return mCapacityMeat; }
    }
    public int CapacityPopulation
    {
        get { return mCapacityPopulation; }
    }
    public int Population
    {
        get { return mPopulation; }
    }
    public int Training
    {
        get { return mTraining; }
    }
    public int Product
    {
        get { return mProduct; }
    }
    public float ProductionRate
    {
        get { return mProductionRate; }
    }
    public int ProductionTime
    {
        get { return mProductionTime; }
    }
    public string AI
    {
        get { return mAI; }
    }
    public bool CanBeAttacked
    {
        get { return mCanBeAttacked; }
    }
    public bool CanBeSeen
    {
        get { return mCanBeSeen; }
    }
    public bool CanBeKeep
    {
        get { return mCanBeKeep; }
    }
    public List<string> Informations
    {
        get { return mInformation; }
    }
    public string AttackTypeInfoKey
    {
        get { return mAttackTypeInfoKey; }
    }
    public string Model
    {
        get { return mModel; }
    }
    public string Face
    {
        get { return mFace; }
    }
    public bool CutOutWall
    {
        get { return mCutOutWall; }
    }
    public string ModelDamage
    {
        get { return mModelDamage; }
    }
    public string SFX
    {
        get { return mSFX; }
    }
    public int ShakeID
    {
        get { return mShakeID; }
    }
    public int DestroyWeight
    {
        get { return mDestroyWeight; }
    }
    /// <summary>
    /// Returns null when the id is unknown or the sheet has not been loaded yet.
    /// </summary>
    public static FacilityTemplate GetTemplate(int TemplateID)
    {
        FacilityTemplate tmpl = null;
        msTemplates.TryGetValue(TemplateID, out tmpl);
        return tmpl;
    }

    /// <summary>
    /// Column positions are fixed: each row must have at least 66 cells, and the index of each cell
    /// must match the order the constructor expects.
    /// </summary>
    public override void LoadDataSheet(string configData)
    {
        // Clearing first also drops the cached building, favour and aversion tables, so they are
        // rebuilt from the new rows rather than left pointing at old ones.
        Clear();
        // Throws if configData is null, because Trim is called on it; whitespace-only text leaves
        // every table empty.
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        for (int row = 0; row < sheet.Rows.Count; row++)
        {
            XSheetRow rowObj = sheet.Rows[row];
            // int.Parse throws on an empty or non-numeric cell, so one bad numeric cell aborts the
            // whole load and leaves the rows read so far in place.
            int TemplateID = int.Parse(rowObj[0]);
            string Name1 = rowObj[1];
            string Name2 = rowObj[2];
            int BuidingCase = int.Parse(rowObj[3]);
            int UpdateTo = int.Parse(rowObj[4]);
            int Level = int.Parse(rowObj[5]);
            int UpgradeTime = int.Parse(rowObj[6]);
            int UpgradeCurrency = int.Parse(rowObj[7]);
            int UpgradeCosts = int.Parse(rowObj[8]);
            int UpgradeStone = int.Parse(rowObj[9]);
            int UpgradeConditions = int.Parse(rowObj[10]);
            int LevelCondition = int.Parse(rowObj[11]);
            int Tile = int.Parse(rowObj[12]);
            // Only the exact lowercase text "true" gives true; "True", "1" or a padded value all
            // read as false.
            bool PlacementCeiling = ("true" == rowObj[13]);
            bool PlacementWall = ("true" == rowObj[14]);
            bool PlacementFloor = ("true" == rowObj[15]);
            bool Dismantle = ("true" == rowObj[16]);
            int RemoveCurrency = int.Parse(rowObj[17]);
            int RemoveCosts = int.Parse(rowObj[18]);
            int RemoveCrystalMax = int.Parse(rowObj[19]);
            int RemoveCrystalMin = int.Parse(rowObj[20]);
            float RemoveProfitProbability = ToFloat(rowObj[21]);
            int ResetTime = int.Parse(rowObj[22]);
            int Type = int.Parse(rowObj[23]);
            int SubType = int.Parse(rowObj[24]);
            int Health = int.Parse(rowObj[25]);
            int Skill = int.Parse(rowObj[26]);
            int DefaultAttackId = int.Parse(rowObj[27]);
            int NumberOfAttacks = int.Parse(rowObj[28]);
            int Range = int.Parse(rowObj[29]);
            int CloseRange = int.Parse(rowObj[30]);
            int NumberOfBullet = int.Parse(rowObj[31]);
            int NumberOfTarget = int.Parse(rowObj[32]);
            string FavoriteTarget = rowObj[33];
            string Aversive = rowObj[34];
            int TargetType = int.Parse(rowObj[35]);
            int WarningArea = int.Parse(rowObj[36]);
            int Damage = int.Parse(rowObj[37]);
            int MagicDamage = int.Parse(rowObj[38]);
            int PhysicalDefense = int.Parse(rowObj[39]);
            int MagicDefense = int.Parse(rowObj[40]);
            float Reload = ToFloat(rowObj[41]);
            int Fill = int.Parse(rowObj[42]);
            int ExperienceValue = int.Parse(rowObj[43]);
            int CapacityGold = int.Parse(rowObj[44]);
            int CapacityMeat = int.Parse(rowObj[45]);
            int CapacityPopulation = int.Parse(rowObj[46]);
            int Population = int.Parse(rowObj[47]);
            int Training = int.Parse(rowObj[48]);
            int Product = int.Parse(rowObj[49]);
            float ProductionRate = ToFloat(rowObj[50]);
            int ProductionTime = int.Parse(rowObj[51]);
            string AI = rowObj[52];
            bool CanBeAttacked = ("true" == rowObj[53]);
            bool CanBeSeen = ("true" == rowObj[54]);
            bool CanBeKeep = ("true" == rowObj[55]);
            string Information1 = rowObj[56];
            string Information2 = rowObj[57];
            string AttackTypeInfoKey = rowObj[58];
            string Model = rowObj[59];
            string Face = rowObj[60];
            bool CutOutWall = ("true" == rowObj[61]);
            string ModelDamage = rowObj[62];
            string SFX = rowObj[63];
            int ShakeID = int.Parse(rowObj[64]);
            int DestroyWeight = int.Parse(rowObj[65]);

            FacilityTemplate tmpl = new FacilityTemplate(TemplateID, Name1, Name2, BuidingCase, UpdateTo, Level, UpgradeTime, UpgradeCurrency, UpgradeCosts, UpgradeStone, UpgradeConditions, LevelCondition, Tile, PlacementCeiling, PlacementWall, PlacementFloor, Dismantle, RemoveCurrency, RemoveCosts, RemoveCrystalMax, RemoveCrystalMin, RemoveProfitProbability, ResetTime, Type, SubType, Health, Skill, DefaultAttackId, NumberOfAttacks, Range, CloseRange, NumberOfBullet, NumberOfTarget, FavoriteTarget, Aversive, TargetType, WarningArea, Damage, MagicDamage, PhysicalDefense, MagicDefense, Reload, Fill, ExperienceValue, CapacityGold, CapacityMeat, CapacityPopulation, Population, Training, Product, ProductionRate, ProductionTime, AI, CanBeAttacked, CanBeSeen, CanBeKeep, Information1, Information2, AttackTypeInfoKey, Model, Face, CutOutWall, ModelDamage, SFX, ShakeID, DestroyWeight);
            // Dictionary.Add throws on a repeated TemplateID, so ids must be unique across the
            // sheet.
            msTemplates.Add(TemplateID,tmpl);	
        }           
    }

    public static IConfigTemplate msInstance = (new FacilityTemplate());
    public static Dictionary<int, FacilityTemplate> msTemplates = new Dictionary<int, FacilityTemplate>();



    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }

    //static property
    private static Dictionary<EBuildingType, Dictionary<int, FacilityTemplate>> mBuildingDic;
    /// <summary>
    /// Built on first access from whatever msTemplates holds at that moment; reading it before the
    /// sheet loads caches an empty table until ClearPartial resets it.
    /// </summary>
    public static Dictionary<EBuildingType, Dictionary<int, FacilityTemplate>> BuildingDic
    {
        get
        {
            if (mBuildingDic == null)
            {
                InitBuildingDic();
            }
            return mBuildingDic;
        }
    }

    /// <summary>
    /// Assumes levels of a type are keyed 0 to Count-1 with no gaps: with levels 1,2,3 the key
    /// Count-1 is 2, not the top level 3, and a missing key throws KeyNotFoundException.
    /// </summary>
    public FacilityTemplate LevelMaxTemplate
    {
        get
        {
            if (FacilityCase == EFacilityCase.Building)
            {
                // Indexing BuildingDic by BuildType throws if no template of that type was loaded.
                return BuildingDic[BuildType][BuildingDic[BuildType].Count-1];
            }
            else
            {
                return null;
            }
        }
    }
    //level max by palace Level
    public static FacilityTemplate LevelMaxTempalteByPalaceLevel(EBuildingType buildType, int palaceLevel)
    {
        Dictionary<int, FacilityTemplate> templates = BuildingDic[buildType];
        FacilityTemplate tmp = null;
        int level = -1;
        foreach (FacilityTemplate item in templates.Values)
        {
            if (item.UpgradeConditions <= palaceLevel && item.Level > level)
            {
                tmp = item;
                level = item.Level;
            }
        }
        return tmp;
    }

    /// <summary>
    /// Returns null at the highest level, but throws if this template's type has no entry in
    /// BuildingDic.
    /// </summary>
    public FacilityTemplate LevelNextTemplate
    {
        get
        {
            if (BuildingDic[BuildType].ContainsKey(Level + 1))
            {
                return BuildingDic[BuildType][Level + 1];
            }
            else
            {
                return null;
            }
        }

    }

    //property
    public AttackTemplate AttackTemplate
    {
        get
        {
            // A DefaultAttackId of 0 means no attack, so no lookup is made.
            if (DefaultAttackId  != 0)
            {
                return AttackTemplate.GetTemplate(DefaultAttackId);
            }
            else
            {
                return null;
            }
        }
    }
    public EFacilityCase FacilityCase
    {
        get
        {
            return (EFacilityCase)BuidingCase;
        }
    }
    public EBuildingType BuildType
    {
        get
        {
            return (EBuildingType)Type;
        }
    }
    public ECurrencyType UpGradeCurrencyType
    {
        get
        {
            return (ECurrencyType)UpgradeCurrency;
        }
    }
    public ECurrencyType ProductCurrencyType
    {
        get
        {
            return (ECurrencyType)Product;
        }
    }
    /// <summary>
    /// Maps TargetType 0 to 6 to a text key; any other value gives an empty string.
    /// </summary>
    public string TargetTypeKey
    {
        get { 
            string returnKey = string.Empty;
            switch(TargetType)
            {
                case 0:
                    returnKey = "All";
                    break;
                case 1:
                    returnKey = "GroundNAir";
                    break;
                case 2: 
                    returnKey = "Ground";
                    break;
                case 3: 
                    returnKey = "Air";
                    break;
                case 4: 
                    returnKey = "FriendlyAll";
                    break;
                case 5: 
                    returnKey = "FriendlyGround";
                    break;
                case 6: 
                    returnKey = "FriendlyAir";
                    break;
                default :
                    break;
            }
            return returnKey;
        }
    }
    /// <summary>
    /// The first call parses FavoriteTarget and caches the result; later calls return the cached
    /// list until ClearPartial. An empty FavoriteTarget always gives null.
    /// </summary>
    public List< List<AttackFavorItem>> AttackFavorList
    {
        get 
        {
            if(string.IsNullOrEmpty(FavoriteTarget))
            {
                return null;
            }
            if(mFavorList == null)
            {
                // The empty list only marks the branch taken; the parsed result replaces it
                // straight away.
                mFavorList = new List<List<AttackFavorItem>>();
            }
            else
            {
                return mFavorList;
            }
            mFavorList = MonsterTemplate.ParseAttackFavor(FavoriteTarget);

            return mFavorList;
        }

    }
    
    /// <summary>
    /// Same caching pattern as AttackFavorList, but reading Aversive into its own list.
    /// </summary>
    public List< List<AttackFavorItem>> AttackAversList
    {
        get 
        {
            if( string.IsNullOrEmpty(Aversive) )
            {
                return null;
            }
            if(mAversiveList == null)
            {
                mAversiveList = new List<List<AttackFavorItem>>();
            }
            else
            {
                return mAversiveList;
            }
            mAversiveList = MonsterTemplate.ParseAttackFavor ( Aversive);
            
            return mAversiveList;
        }
        
    }
    
    //methods
    
    //get favor attack
    public List< List<AttackFavorItem>> GetAttackFavor()
    {
        if(string.IsNullOrEmpty(FavoriteTarget))
        {
            return null;
        }
        if(mFavorList == null)
        {
            mFavorList = new List<List<AttackFavorItem>>();
        }
        else 
        {
            return mFavorList;
        }
        mFavorList = MonsterTemplate.ParseAttackFavor(FavoriteTarget);
        
        return mFavorList;
    }

    private static void InitBuildingDic()
    {
        mBuildingDic = new Dictionary<EBuildingType, Dictionary<int, FacilityTemplate>>();
        foreach (FacilityTemplate tmp in msTemplates.Values)
        {
            if (!mBuildingDic.ContainsKey(tmp.BuildType))
            {
                mBuildingDic.Add(tmp.BuildType, new Dictionary<int, FacilityTemplate>());
            }
            // When two rows share a type and level, the first one enumerated is kept and later
            // ones are silently dropped.
            if (!mBuildingDic[tmp.BuildType].ContainsKey(tmp.Level))
            {
                mBuildingDic[tmp.BuildType].Add(tmp.Level, tmp);
            }
        }
    }

    /// <summary>
    /// Unlike the other level lookups, this returns null rather than throwing when the type or
    /// level is missing.
    /// </summary>
    public static FacilityTemplate GetTemplateFromLevelAndType(EBuildingType type, int level)
    {
        if (BuildingDic.ContainsKey(type) && BuildingDic[type].ContainsKey(level))
        {
            return BuildingDic[type][level];
        }
        return null;
        
    }
    /// <summary>
    /// Called from Clear on each reload so derived caches are rebuilt from fresh rows.
    /// </summary>
    public override void ClearPartial()
    {
        mFavorList = null;
        mAversiveList = null;
        mBuildingDic = null;
    }
   
}
// A second EBuildingType, left out: the built one is EBuildingType.cs, whose numbers and names
// (Palace 1, GoldMine 2, ... Staircase 121) are the ones the code uses; nothing uses these.
#if false
//enum
public enum EBuildingType 
{
	/// <summary>
	/// The numeric values must match the Type column in the facility sheet, because BuildType casts
	/// that column directly.
	/// </summary>
	None = -1, 
	Palace = 0,
	Tower = 10,
	ResourceStorage = 20,
	ResourceOutput = 21,
	Barracks = 30,
	Resetcollection = 40,
	Reset = 50,
	Market = 60,
	Stone = 70,
}
#endif
public enum EFacilityCase
{
	/// <summary>
	/// The numeric values must match the BuidingCase column, because FacilityCase casts it
	/// directly.
	/// </summary>
	Building = 0,
	Barrier = 1,
	Resource = 2,
	Tank = 3,
	Chest = 4,
	Decorate = 5,
	Stair = 6,
}
