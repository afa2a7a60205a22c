/*
 * Holds one row of the monster and hero configuration table as a record that does not change after
 * loading, and keeps every loaded row in the shared static msTemplates dictionary keyed by
 * TemplateID. LoadDataSheet, reached through msInstance, empties that dictionary and rebuilds it
 * from sheet text column by column, and GetTemplate then looks rows up by ID. On top of the raw
 * columns, the extend region derives enum casts and display keys for range, speed, reload and
 * target type. It also parses target-preference lists and links each row to its attack, skill,
 * extend, next-level and previous-level rows. Static per-type level indexes and per-instance
 * parsed lists are built lazily on first access and dropped by ClearPartial, which Clear runs on
 * every reload.
 */
using System ;
using System.Collections.Generic ;
using UnityEngine ;

public class  MonsterTemplate : IConfigTemplate
{
	
	/// <summary>
	/// The m-prefixed fields mirror sheet columns 0 to 45 in order and are set only by the full
	/// constructor, so a loaded row never changes.
	/// </summary>
	private int mTemplateID ;
	private int mExtend ;
	private int mUpdateTo ;
	private int mLevel ;
	private int mExperienceValue ;
	private int mType ;
	private bool mIsItHero ;
	private int mPopulation ;
	private int mUnlockConditions ;
	private int mEnlistCurrency ;
	private int mEnlistCosts ;
	private int mEnlistTime ;
	private int mUpgradeConditions ;
	private int mUpgradeCurrency ;
	private int mUpgradeCosts ;
	private int mUpgradeTime ;
	private int mUpgradeEXP ;
	private int mUpgradeStar ;
	private int mActiveSkill ;
	private string mPassiveSkillList ;
	private int mStar ;
	private int mAbilityDodge ;
	private int mDefaultAttackId ;
	private int mHealth ;
	private int mSpeed ;
	private int mWeight ;
	private bool mFlightProperties ;
	private bool mFightBack ;
	private int mRange ;
	private int mBulletNumberPerShoot ;
	private int mNumberOfTarget ;
	private string mFavoriteTarget ;
	private string mAversive ;
	private string mFavoriteTargetText ;
	private int mTargetType ;
	private int mWarningArea ;
	private int mNumberOfAttacks ;
	private int mDamage ;
	private int mHealing ;
	private int mMagicDamage ;
	private int mPhysicalDefense ;
	private int mMagicDefense ;
	private float mActionTimeOfAttack ;
	private float mReload ;
	private string mModel ;
	private int mAttributeType ;
	
	/// <summary>
	/// Builds msInstance and leaves every field at its default, so that instance is not a real row.
	/// </summary>
	private MonsterTemplate()
	{
		
	}
	
	/// <summary>
	/// Takes the 46 column values in sheet order. The argument order at the call in LoadDataSheet
	/// must match this list exactly, because many neighbouring parameters share a type and a swap
	/// would still compile.
	/// </summary>
	private MonsterTemplate (	int TemplateID ,int Extend ,int UpdateTo ,int Level ,int ExperienceValue ,int Type ,bool IsItHero ,int Population ,int UnlockConditions ,int EnlistCurrency ,int EnlistCosts ,int EnlistTime ,int UpgradeConditions ,int UpgradeCurrency ,int UpgradeCosts ,int UpgradeTime ,int UpgradeEXP ,int UpgradeStar ,int ActiveSkill ,string PassiveSkillList ,int Star ,int AbilityDodge ,int DefaultAttackId ,int Health ,int Speed ,int Weight ,bool FlightProperties ,bool FightBack ,int Range ,int BulletNumberPerShoot ,int NumberOfTarget ,string FavoriteTarget ,string Aversive ,string FavoriteTargetText ,int TargetType ,int WarningArea ,int NumberOfAttacks ,int Damage ,int Healing ,int MagicDamage ,int PhysicalDefense ,int MagicDefense ,float ActionTimeOfAttack ,float Reload ,string Model ,int AttributeType)
	{
		
		mTemplateID = TemplateID ;
		mExtend = Extend ;
		mUpdateTo = UpdateTo ;
		mLevel = Level ;
		mExperienceValue = ExperienceValue ;
		mType = Type ;
		mIsItHero = IsItHero ;
		mPopulation = Population ;
		mUnlockConditions = UnlockConditions ;
		mEnlistCurrency = EnlistCurrency ;
		mEnlistCosts = EnlistCosts ;
		mEnlistTime = EnlistTime ;
		mUpgradeConditions = UpgradeConditions ;
		mUpgradeCurrency = UpgradeCurrency ;
		mUpgradeCosts = UpgradeCosts ;
		mUpgradeTime = UpgradeTime ;
		mUpgradeEXP = UpgradeEXP ;
		mUpgradeStar = UpgradeStar ;
		mActiveSkill = ActiveSkill ;
		mPassiveSkillList = PassiveSkillList ;
		mStar = Star ;
		mAbilityDodge = AbilityDodge ;
		mDefaultAttackId = DefaultAttackId ;
		mHealth = Health ;
		mSpeed = Speed ;
		mWeight = Weight ;
		mFlightProperties = FlightProperties ;
		mFightBack = FightBack ;
		mRange = Range ;
		mBulletNumberPerShoot = BulletNumberPerShoot ;
		mNumberOfTarget = NumberOfTarget ;
		mFavoriteTarget = FavoriteTarget ;
		mAversive = Aversive ;
		mFavoriteTargetText = FavoriteTargetText ;
		mTargetType = TargetType ;
		mWarningArea = WarningArea ;
		mNumberOfAttacks = NumberOfAttacks ;
		mDamage = Damage ;
		mHealing = Healing ;
		mMagicDamage = MagicDamage ;
		mPhysicalDefense = PhysicalDefense ;
		mMagicDefense = MagicDefense ;
		mActionTimeOfAttack = ActionTimeOfAttack ;
		mReload = Reload ;
		mModel = Model ;
		mAttributeType = AttributeType ;
	}
	
	public int TemplateID
	{
		get {
			return mTemplateID ;
		}
	}
	
	/// <summary>
	/// Key into MonsterExtendTemplate. ExtendTemplate resolves it on each access, and MonsterType
	/// and HeroType both read the resolved row's Type.
	/// </summary>
	public int Extend
	{
		get {
			return mExtend ;
		}
	}
	
	/// <summary>
	/// TemplateID of the row this one upgrades into. LevelNextMonsterTemplate follows it forward
	/// and LevelBeforeMonsterTemplate searches for it backward.
	/// </summary>
	public int UpdateTo
	{
		get {
			return mUpdateTo ;
		}
	}
	
	/// <summary>
	/// Second-level key in MonsterDic and HeroDic, where the LevelNext helpers look up Level + 1.
	/// </summary>
	public int Level
	{
		get {
			return mLevel ;
		}
	}
	
	public int ExperienceValue
	{
		get {
			return mExperienceValue ;
		}
	}
	
	public int Type
	{
		get {
			return mType ;
		}
	}
	
	/// <summary>
	/// Decides whether the row is indexed in HeroDic or in MonsterDic, and so whether HeroType or
	/// MonsterType is the cast that applies.
	/// </summary>
	public bool IsItHero
	{
		get {
			return mIsItHero ;
		}
	}
	
	public int Population
	{
		get {
			return mPopulation ;
		}
	}
	
	public int UnlockConditions
	{
		get {
			return mUnlockConditions ;
		}
	}
	
	public int EnlistCurrency
	{
		get {
			return mEnlistCurrency ;
		}
	}
	
	public int EnlistCosts
	{
		get {
			return mEnlistCosts ;
		}
	}
	
	public int EnlistTime
	{
		get {
			return mEnlistTime ;
		}
	}
	
	public int UpgradeConditions
	{
		get {
			return mUpgradeConditions ;
		}
	}
	
	public int UpgradeCurrency
	{
		get {
			return mUpgradeCurrency ;
		}
	}
	
	public int UpgradeCosts
	{
		get {
			return mUpgradeCosts ;
		}
	}
	
	public int UpgradeTime
	{
		get {
			return mUpgradeTime ;
		}
	}
	
	public int UpgradeEXP
	{
		get {
			return mUpgradeEXP ;
		}
	}
	
	public int UpgradeStar
	{
		get {
			return mUpgradeStar ;
		}
	}
	
	public int ActiveSkill
	{
		get {
			return mActiveSkill ;
		}
	}
	
	/// <summary>
	/// Raw comma-separated text that PassiveSkillListTypes parses into enum values.
	/// </summary>
	public string PassiveSkillList
	{
		get {
			return mPassiveSkillList ;
		}
	}
	
	public int Star
	{
		get {
			return mStar ;
		}
	}
	
	public int AbilityDodge
	{
		get {
			return mAbilityDodge ;
		}
	}
	
	/// <summary>
	/// AttackTemplate treats 0 as no default attack.
	/// </summary>
	public int DefaultAttackId
	{
		get {
			return mDefaultAttackId ;
		}
	}
	
	public int Health
	{
		get {
			return mHealth ;
		}
	}
	
	public int Speed
	{
		get {
			return mSpeed ;
		}
	}
	
	public int Weight
	{
		get {
			return mWeight ;
		}
	}
	
	public bool FlightProperties
	{
		get {
			return mFlightProperties ;
		}
	}
	
	public bool FightBack
	{
		get {
			return mFightBack ;
		}
	}
	
	public int Range
	{
		get {
			return mRange ;
		}
	}
	
	public int BulletNumberPerShoot
	{
		get {
			return mBulletNumberPerShoot ;
		}
	}
	
	public int NumberOfTarget
	{
		get {
			return mNumberOfTarget ;
		}
	}
	
	/// <summary>
	/// Raw preference text that AttackFavorList parses through ParseAttackFavor. Aversive uses the
	/// same format through AttackAversList.
	/// </summary>
	public string FavoriteTarget
	{
		get {
			return mFavoriteTarget ;
		}
	}
	
	public string Aversive
	{
		get {
			return mAversive ;
		}
	}
	
	public string FavoriteTargetText
	{
		get {
			return mFavoriteTargetText ;
		}
	}
	
	public int TargetType
	{
		get {
			return mTargetType ;
		}
	}
	
	public int WarningArea
	{
		get {
			return mWarningArea ;
		}
	}
	
	public int NumberOfAttacks
	{
		get {
			return mNumberOfAttacks ;
		}
	}
	
	public int Damage
	{
		get {
			return mDamage ;
		}
	}
	
	public int Healing
	{
		get {
			return mHealing ;
		}
	}
	
	public int MagicDamage
	{
		get {
			return mMagicDamage ;
		}
	}
	
	public int PhysicalDefense
	{
		get {
			return mPhysicalDefense ;
		}
	}
	
	public int MagicDefense
	{
		get {
			return mMagicDefense ;
		}
	}
	
	public float ActionTimeOfAttack
	{
		get {
			return mActionTimeOfAttack ;
		}
	}
	
	/// <summary>
	/// ReloadKey compares this value, plus a small offset, against fixed bands.
	/// </summary>
	public float Reload
	{
		get {
			return mReload ;
		}
	}
	
	/// <summary>
	/// Slash-separated path. ModelGroupName takes everything up to the last slash and
	/// ModelPrfabName takes the part after it.
	/// </summary>
	public string Model
	{
		get {
			return mModel ;
		}
	}
	
	public int AttributeType
	{
		get {
			return mAttributeType ;
		}
	}
	/// <summary>
	/// Returns null rather than throwing when TemplateID was not loaded, because TryGetValue leaves
	/// template null on a miss.
	/// </summary>
	public static MonsterTemplate GetTemplate(int TemplateID){
		
		MonsterTemplate template = null ;
		msTemplates.TryGetValue(TemplateID, out template);
		return template ;
	}
	
	/// <summary>
	/// Empty instance through which the overridden LoadDataSheet, Clear and ClearPartial can be
	/// called. The data it loads goes into the static msTemplates, not into this object.
	/// </summary>
	public static  IConfigTemplate msInstance = new MonsterTemplate() ;
	/// <summary>
	/// Shared store of every loaded row, keyed by TemplateID. GetTemplate,
	/// LevelBeforeMonsterTemplate and the lazy level indexes all read from it.
	/// </summary>
	public static  Dictionary<int,MonsterTemplate>msTemplates = new Dictionary<int,MonsterTemplate>() ;
	
	/// <summary>
	/// Rebuilds msTemplates from the whole sheet. Clear runs first, so rows from an earlier load
	/// never survive, and the cached level indexes are dropped so they rebuild from the new rows on
	/// their next access.
	/// </summary>
	public override void LoadDataSheet(string configData){
		
		Clear();
		
		// Text that is empty or only whitespace leaves the store empty. configData itself must not
		// be null, because Trim is called on it.
		if (string.IsNullOrEmpty(configData.Trim()))
		{
			return ;
		}
		
		XSheet sheet = XSheet.ParseString(configData);
		
		// Every row needs at least 46 cells in the fixed column order below. A cell that int.Parse
		// cannot read throws out of the loop, leaving only the rows before it loaded.
		foreach (XSheetRow row in sheet.Rows)
		{

			int TemplateID  = int.Parse(row[0]);
			int Extend  = int.Parse(row[1]);
			int UpdateTo  = int.Parse(row[2]);
			int Level  = int.Parse(row[3]);
			int ExperienceValue  = int.Parse(row[4]);
			int Type  = int.Parse(row[5]);
			// Only the exact lowercase string "true" gives true, so "True", "1" or an empty cell
			// all give false. Columns 26 and 27 follow the same rule.
			bool IsItHero  = "true"==row[6];
			int Population  = int.Parse(row[7]);
			int UnlockConditions  = int.Parse(row[8]);
			int EnlistCurrency  = int.Parse(row[9]);
			int EnlistCosts  = int.Parse(row[10]);
			int EnlistTime  = int.Parse(row[11]);
			int UpgradeConditions  = int.Parse(row[12]);
			int UpgradeCurrency  = int.Parse(row[13]);
			int UpgradeCosts  = int.Parse(row[14]);
			int UpgradeTime  = int.Parse(row[15]);
			int UpgradeEXP  = int.Parse(row[16]);
			int UpgradeStar  = int.Parse(row[17]);
			int ActiveSkill  = int.Parse(row[18]);
			string PassiveSkillList  = row[19];
			int Star  = int.Parse(row[20]);
			int AbilityDodge  = int.Parse(row[21]);
			int DefaultAttackId  = int.Parse(row[22]);
			int Health  = int.Parse(row[23]);
			int Speed  = int.Parse(row[24]);
			int Weight  = int.Parse(row[25]);
			bool FlightProperties  = "true"==row[26];
			bool FightBack  = "true"==row[27];
			int Range  = int.Parse(row[28]);
			int BulletNumberPerShoot  = int.Parse(row[29]);
			int NumberOfTarget  = int.Parse(row[30]);
			string FavoriteTarget  = row[31];
			string Aversive  = row[32];
			string FavoriteTargetText  = row[33];
			int TargetType  = int.Parse(row[34]);
			int WarningArea  = int.Parse(row[35]);
			int NumberOfAttacks  = int.Parse(row[36]);
			int Damage  = int.Parse(row[37]);
			int Healing  = int.Parse(row[38]);
			int MagicDamage  = int.Parse(row[39]);
			int PhysicalDefense  = int.Parse(row[40]);
			int MagicDefense  = int.Parse(row[41]);
			float ActionTimeOfAttack  = IConfigTemplate.ToFloat(row[42]);
			float Reload  = IConfigTemplate.ToFloat(row[43]);
			string Model  = row[44];
			int AttributeType  = int.Parse(row[45]);

			MonsterTemplate template = new MonsterTemplate(TemplateID,Extend,UpdateTo,Level,ExperienceValue,Type,IsItHero,Population,UnlockConditions,EnlistCurrency,EnlistCosts,EnlistTime,UpgradeConditions,UpgradeCurrency,UpgradeCosts,UpgradeTime,UpgradeEXP,UpgradeStar,ActiveSkill,PassiveSkillList,Star,AbilityDodge,DefaultAttackId,Health,Speed,Weight,FlightProperties,FightBack,Range,BulletNumberPerShoot,NumberOfTarget,FavoriteTarget,Aversive,FavoriteTargetText,TargetType,WarningArea,NumberOfAttacks,Damage,Healing,MagicDamage,PhysicalDefense,MagicDefense,ActionTimeOfAttack,Reload,Model,AttributeType);
			// Dictionary.Add throws ArgumentException on a TemplateID already seen in the same
			// sheet, so IDs must be unique.
			msTemplates.Add(TemplateID,template);
		}
	}
	
	/// <summary>
	/// Empties the shared store, then uses ClearPartial to drop the lazily built indexes and this
	/// instance's parsed caches.
	/// </summary>
	public override void Clear(){
		
		if (msTemplates != null)
		{
			msTemplates.Clear() ;
		}
		
		ClearPartial() ;
	}
	
	
	#region extend
	
	/// <summary>
	/// Lazy indexes: monster rows by MonsterType then Level, and hero rows by HeroType then Level.
	/// Null means not yet built, and InitMonstersDic and InitHeroDic fill them from msTemplates.
	/// </summary>
	private static Dictionary<EMonsterType, Dictionary<int, MonsterTemplate>> mMonsterDic;
	private static Dictionary<EHeroType, Dictionary<int, MonsterTemplate>> mHeroDic;
	
	            /// <summary>
	            /// Per-instance cache for PassiveSkillListTypes, null until the first read.
	            /// </summary>
	            private List<EPassiveSkillType> mPassiveSkillListTypes;

            /// <summary>
            /// Builds the index on first access. LoadDataSheet's Clear resets it to null, so the
            /// first access after a reload sees the new rows. An access before any load builds an
            /// empty index that stays until the next ClearPartial.
            /// </summary>
            public static Dictionary<EMonsterType, Dictionary<int, MonsterTemplate>> MonsterDic
            {
                get
                {
                    if (mMonsterDic == null)
                    {
                        InitMonstersDic();
                    }
                    return mMonsterDic;
                }
            }

            /// <summary>
            /// Same lazy scheme as MonsterDic, restricted to hero rows.
            /// </summary>
            public static Dictionary<EHeroType, Dictionary<int, MonsterTemplate>> HeroDic
            {
                get
                {
                    if (mHeroDic == null)
                    {
                        InitHeroDic();
                    }
                    return mHeroDic;
                }
            }

            /// <summary>
            /// Splits on ',' and casts each part. An empty PassiveSkillList gives an empty list.
            /// Once built, the list is cached and later changes are not picked up.
            /// </summary>
            public List<EPassiveSkillType> PassiveSkillListTypes
            {
                get
                {
                    if (mPassiveSkillListTypes == null)
                    {
                        mPassiveSkillListTypes = new List<EPassiveSkillType>();
                        // RemoveEmptyEntries skips empty parts, so "3,,7" and "3,7," both give two
                        // values. int.Parse accepts surrounding spaces but throws on non-numeric
                        // text. The enum cast keeps any integer, whether or not the enum names it.
                        string[] tArr = PassiveSkillList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var item in tArr)
                        {
                            mPassiveSkillListTypes.Add((EPassiveSkillType)int.Parse(item));
                        }
                    }

                    return mPassiveSkillListTypes;
                }
            }

            /// <summary>
            /// Fetches the extend row through ExtendTemplate on every call and casts its Type.
            /// HeroType casts the same number, so which of the two applies depends on IsItHero.
            /// </summary>
            public EMonsterType MonsterType
            {
                get
                {
                    return (EMonsterType)ExtendTemplate.Type;
                }
            }

            public EHeroType HeroType
            {
                get
                {
                    return (EHeroType)ExtendTemplate.Type;
                }
            }

            /// <summary>
            /// Casts the raw EnlistCurrency number without checking that the enum names it.
            /// UpgradeCurrencyType does the same for UpgradeCurrency.
            /// </summary>
            public ECurrencyType EnlistCurrencyType
            {
                get
                {
                    return (ECurrencyType)EnlistCurrency;
                }
            }

            public ECurrencyType UpgradeCurrencyType
            {
                get
                {
                    return (ECurrencyType)UpgradeCurrency;
                }
            }

            /// <summary>
            /// Fixed value that does not depend on any column.
            /// </summary>
            public ECurrencyType RecruitCurrencyType
            {
                get
                {
                    return ECurrencyType.HeroPiece;
                }
            }

            /// <summary>
            /// A DefaultAttackId of 0 returns null without a lookup. Any other ID is passed to
            /// AttackTemplate.GetTemplate on each access, with no caching.
            /// </summary>
            public AttackTemplate AttackTemplate
            {
                get
                {
                    if (DefaultAttackId != 0)
                    {
                        return AttackTemplate.GetTemplate(DefaultAttackId);
                    }
                    else
                    {
                        return null;
                    }

                }
            }
    
            /// <summary>
            /// Follows the UpdateTo link. MonsterTemplate.GetTemplate yields null when no loaded
            /// row has that ID.
            /// </summary>
            public MonsterTemplate LevelNextMonsterTemplate
            {
                get
                {
                    return MonsterTemplate.GetTemplate(this.UpdateTo);
                }
            }
    
            /// <summary>
            /// No reverse link is stored, so this scans every loaded row for one whose UpdateTo
            /// equals this TemplateID and returns the first hit, or null. Each call costs a full
            /// pass over msTemplates. If several rows point here, the one returned depends on
            /// dictionary enumeration order.
            /// </summary>
            public MonsterTemplate LevelBeforeMonsterTemplate
            {
                get
                {
                    MonsterTemplate tReturn = null;
                    foreach (var item in msTemplates.Values)
                    {
                        if (item.UpdateTo == TemplateID)
                        {
                            tReturn = item;
                            break;
                        }
                    }

                    return tReturn;
                }
            }

            /// <summary>
            /// Keeps the trailing slash: Model "a/b/c" gives "a/b/". A Model without any slash is
            /// logged through Unity's Debug.Log and yields null.
            /// </summary>
            public string ModelGroupName
            {
                get
                {
                    int index = this.Model.LastIndexOf('/');
                    if (index > -1)
                    {
                        return this.Model.Substring(0, index + 1);
                    }
                    else
                    {
                        Debug.Log("ModelGroupName: is null. (" + this.Model + ")");
                        return null;
                    }
                }
            }

            /// <summary>
            /// Takes the text after the last slash: "a/b/c" gives "c" and a Model with no slash
            /// comes back whole. A trailing slash, as in "a/b/", gives an empty string because
            /// Split keeps empty parts.
            /// </summary>
            public string ModelPrfabName
            {
                get
                {
                    string[] tArr = this.Model.Split('/');
                    return tArr[tArr.Length - 1];
                }
            }

            /// <summary>
            /// Looked up in SkillTemplate by ActiveSkill on every access, with nothing cached.
            /// </summary>
            public SkillTemplate SkillTemplate
            {
                get { return SkillTemplate.GetTemplate(ActiveSkill); }
            }

            /// <summary>
            /// Resolved on every access. MonsterType, HeroType and both level indexes depend on it.
            /// </summary>
            public MonsterExtendTemplate ExtendTemplate
            {
                get { return MonsterExtendTemplate.GetTemplate(Extend); }
            }

            /// <summary>
            /// Bands over the integer Range: up to 9 gives "Shot", 10 to 19 "Medium", 20 to 35
            /// "Long" and above 35 "VeryLong". Every int falls into one band, so the empty starting
            /// value is never returned. Range 20, for instance, fails the first two tests and
            /// yields "Long".
            /// </summary>
            public string RangeKey
            {
                get
                {
                    string tKey = string.Empty;
                    if (Range <= 9)
                    {
                        tKey = "Shot";
                    }
                    else if (Range > 9 && Range <= 19)
                    {
                        tKey = "Medium";
                    }
                    else if (Range > 19 && Range <= 35)
                    {
                        tKey = "Long";
                    }
                    else if (Range > 35)
                    {
                        tKey = "VeryLong";
                    }

                    return tKey;
                }
            }

            public string SpeedKey
            {
                get
                {
                    return GetSpeedKey(this.Speed);
                }
            }

            /// <summary>
            /// Works for any speed value, not only this row's. Up to 5 gives "VerySlow", 6 to 9
            /// "Slow", 10 to 15 "Moderate", 16 to 20 "Quick" and above 20 "VeryQuick". Speed 9
            /// gives "Slow" and speed 10 gives "Moderate".
            /// </summary>
            public string GetSpeedKey(int spd)
            {
                string tKey = string.Empty;
                if (spd <= 5)
                {
                    tKey = "VerySlow";
                }
                else if (spd > 5 && spd <= 9)
                {
                    tKey = "Slow";
                }
                else if (spd > 9 && spd <= 15)
                {
                    tKey = "Moderate";
                }
                else if (spd > 15 && spd <= 20)
                {
                    tKey = "Quick";
                }
                else if (spd > 20)
                {
                    tKey = "VeryQuick";
                }

                return tKey;
            }

            public string ReloadKey
            {
                get
                {
                    string tKey = string.Empty;
                    // The 0.05 offset shifts every band down. Reload 1.5 becomes 1.55 and reads
                    // "Quick", while Reload 1.58 becomes 1.63 and reads "Moderate". Smaller reload
                    // values give quicker keys, the reverse of speed. Only a NaN Reload passes
                    // none of the tests and leaves the empty string.
                    float rel = this.Reload + 0.05f;

                    if (rel <= 1.2f)
                    {
                        tKey = "VeryQuick";
                    }
                    else if (rel > 1.2f && rel <= 1.6f)
                    {
                        tKey = "Quick";
                    }
                    else if (rel > 1.6f && rel <= 2f)
                    {
                        tKey = "Moderate";
                    }
                    else if (rel > 2f && rel <= 2.4f)
                    {
                        tKey = "Slow";
                    }
                    else if (rel > 2.4f)
                    {
                        tKey = "VerySlow";
                    }

                    return tKey;
                }
            }

            /// <summary>
            /// Maps the stored TargetType number to a key by comparing it against
            /// EMonsterTargetType values. GroundAndAir maps to "GroundNAir", and any number not
            /// listed leaves the empty string.
            /// </summary>
            public string TargetTypeKey
            {
                get
                {
                    string tKey = string.Empty;
                    switch (this.TargetType)
                    {
                        case (int)EMonsterTargetType.All:
                            tKey = "All";
                            break;
                        case (int)EMonsterTargetType.GroundAndAir:
                            tKey = "GroundNAir";
                            break;
                        case (int)EMonsterTargetType.Ground:
                            tKey = "Ground";
                            break;
                        case (int)EMonsterTargetType.Air:
                            tKey = "Air";
                            break;
                        case (int)EMonsterTargetType.FriendlyAll:
                            tKey = "FriendlyAll";
                            break;
                        case (int)EMonsterTargetType.FriendlyGround:
                            tKey = "FriendlyGround";
                            break;
                        case (int)EMonsterTargetType.FriendlyAir:
                            tKey = "FriendlyAir";
                            break;
                        default:
                            break;
                    }

                    return tKey;
                }
            }
            
            /// <summary>
            /// Per-instance caches for the parsed FavoriteTarget and Aversive texts, reset by
            /// ClearPartial.
            /// </summary>
            private List<List<AttackFavorItem>> mFavorList;

            private List<List<AttackFavorItem>> mAversiveList;

            /// <summary>
            /// Returns null, not an empty list, when FavoriteTarget is null or empty. Otherwise it
            /// parses once and serves the cached result afterwards, so every later read returns the
            /// same list object.
            /// </summary>
            public List<List<AttackFavorItem>> AttackFavorList
            {
                get
                {
                    if (string.IsNullOrEmpty(this.FavoriteTarget))
                    {
                        return null;
                    }
                    if (mFavorList == null)
                    {
                        mFavorList = new List<List<AttackFavorItem>>();
                        mFavorList = ParseAttackFavor(this.FavoriteTarget);
                    }
                    return mFavorList;
                }

            }

            /// <summary>
            /// Same scheme as AttackFavorList, applied to Aversive.
            /// </summary>
            public List<List<AttackFavorItem>> AttackAversList
            {
                get
                {
                    if (string.IsNullOrEmpty(this.Aversive))
                    {
                        return null;
                    }
                    if (mAversiveList == null)
                    {
                        mAversiveList = new List<List<AttackFavorItem>>();
                        mAversiveList = ParseAttackFavor(this.Aversive);
                    }
                    return mAversiveList;
                }
            }

            /// <summary>
            /// Parses text such as "b:3|m:7;m:2" into [[Building 3, Monster 7], [Monster 2]]. ';'
            /// separates groups, '|' separates items inside a group, and each item is a type letter
            /// and an ID joined by ':'. Null or empty input yields an empty list rather than null.
            /// </summary>
            public static List<List<AttackFavorItem>> ParseAttackFavor(string attackFavor)
            {
                List<List<AttackFavorItem>> tFavorList = new List<List<AttackFavorItem>>();

                if (string.IsNullOrEmpty(attackFavor))
                {
                    return tFavorList;
                }

                string[] tFavorOr = attackFavor.Trim().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var groupStr in tFavorOr)
                {
                    List<AttackFavorItem> tFavorAnd = new List<AttackFavorItem>();

                    string[] tArr = groupStr.Trim().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string itemStr in tArr)
                    {
                        string[] t = itemStr.Trim().Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                        // Items that do not split into exactly two parts are skipped. The type
                        // letter is compared after ToLower, so "B:3" counts as a building.
                        if (t.Length == 2)
                        {
                            string tpStr = t[0].Trim().ToLower();
                            string idStr = t[1].Trim().ToLower();

                            int tpId = -1;
                            int.TryParse(idStr, out tpId);

                            if (tpId != -1)
                            {
                                // Type letters other than b and m add nothing to the group.
                                if (tpStr == "b")
                                {
                                    AttackFavorItem item = new AttackFavorItem();
                                    item.Type = BattleUnitType.Building;
                                    item.SpeciesId = tpId;
                                    tFavorAnd.Add(item);
                                }
                                else if (tpStr == "m")
                                {
                                    AttackFavorItem item = new AttackFavorItem();
                                    item.Type = BattleUnitType.Monster;
                                    item.SpeciesId = tpId;
                                    tFavorAnd.Add(item);
                                }
                            }
                        }
                    }

                    // A group is added even when none of its items survived, so "x:1;m:2" gives an
                    // empty first group followed by [Monster 2].
                    tFavorList.Add(tFavorAnd);
                }


                return tFavorList;
            }

            /// <summary>
            /// Indexes non-hero rows by MonsterType and Level. When two rows share both, only the
            /// first one reached while enumerating msTemplates.Values is kept, so a bucket holds at
            /// most one row per level. Each row needs its Extend to resolve, because MonsterType is
            /// read through ExtendTemplate.
            /// </summary>
            private static void InitMonstersDic()
            {
                mMonsterDic = new Dictionary<EMonsterType, Dictionary<int, MonsterTemplate>>();
                foreach (var item in msTemplates.Values)
                {
                    if (!item.IsItHero)
                    {
                        if (!mMonsterDic.ContainsKey(item.MonsterType))
                        {
                            mMonsterDic.Add(item.MonsterType, new Dictionary<int, MonsterTemplate>());
                        }

                        if (!mMonsterDic[item.MonsterType].ContainsKey(item.Level))
                        {
                            mMonsterDic[item.MonsterType].Add(item.Level, item);
                        }
                    }
                }
            }

            /// <summary>
            /// Mirror of InitMonstersDic for hero rows, keyed by HeroType and Level, with the same
            /// first-wins rule on duplicates.
            /// </summary>
            private static void InitHeroDic()
            {
                mHeroDic = new Dictionary<EHeroType, Dictionary<int, MonsterTemplate>>();
                foreach (var item in msTemplates.Values)
                {
                    if (item.IsItHero)
                    {
                        if (!mHeroDic.ContainsKey(item.HeroType))
                        {
                            mHeroDic.Add(item.HeroType, new Dictionary<int, MonsterTemplate>());
                        }

                        if (!mHeroDic[item.HeroType].ContainsKey(item.Level))
                        {
                            mHeroDic[item.HeroType].Add(item.Level, item);
                        }
                    }
                }
            }

            /// <summary>
            /// Looks up Level + 1 in the row's hero-type bucket, so a level-3 hero yields its
            /// level-4 row, or null when that level is absent. Unlike LevelNextMonsterTemplate, it
            /// ignores UpdateTo. HeroDic's indexer throws KeyNotFoundException when no hero row has
            /// this HeroType.
            /// </summary>
            public static MonsterTemplate GetHeroTemplateLevelNext(MonsterTemplate template)
            {
                if (HeroDic[template.HeroType].ContainsKey(template.Level + 1))
                {
                    return HeroDic[template.HeroType][template.Level + 1];
                }

                return null;
            }

            /// <summary>
            /// Monster counterpart of GetHeroTemplateLevelNext, using MonsterDic and MonsterType,
            /// and throwing the same exception when the type has no bucket.
            /// </summary>
            public static MonsterTemplate GetMonsterTemplateLevelNext(MonsterTemplate template)
            {
                if (MonsterDic[template.MonsterType].ContainsKey(template.Level + 1))
                {
                    return MonsterDic[template.MonsterType][template.Level + 1];
                }

                return null;
            }

            /// <summary>
            /// Scans the bucket's keys instead of assuming levels are contiguous, so keys 1, 2 and
            /// 5 give the level-5 row. A type with no bucket throws KeyNotFoundException from the
            /// first MonsterDic indexer. A bucket is never empty, because one is only created when
            /// a row is added to it.
            /// </summary>
            public static MonsterTemplate GetMonsterTemplateLevelMax(EMonsterType type)
            {
                // Returns the entry with the highest level key present for the type.
                int tMaxLevel = int.MinValue;
                foreach (int tLevel in MonsterDic[type].Keys)
                {
                    if (tLevel > tMaxLevel)
                    {
                        tMaxLevel = tLevel;
                    }
                }
                return MonsterDic[type][tMaxLevel];
            }
	
	/// <summary>
	/// Nulls the static level indexes for the whole class, but resets the three parsed-list caches
	/// only on the instance it runs on.
	/// </summary>
	public override void ClearPartial()
	{
		mMonsterDic = null ;
		mHeroDic = null ;
		mAversiveList = null ;
		mFavorList = null ;
		mPassiveSkillListTypes = null ;
	}
	#endregion
}
