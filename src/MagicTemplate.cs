/*
 * Stores each row of the magic config sheet as a MagicTemplate and keeps all of them in a static
 * registry keyed by template ID. LoadDataSheet clears the registry, parses the sheet text with
 * XSheet, reads each row's 37 columns in a fixed order and adds the built template to msTemplates.
 * GetTemplate and LevelNextMagicTemplate look templates up there. MagicDic is an index by magic
 * type and then level, built lazily from msTemplates; Clear and ClearPartial drop it, so the next
 * access rebuilds it from the current registry. UpdateMagicIcon writes a new face name into the
 * templates held in that index.
 */
using System.Collections.Generic;


/// <summary>
/// 
/// 魔昌配置
/// 
/// </summary>
public class MagicTemplate : IConfigTemplate
{
   
    private int mTemplateID;
    private int mUpdateTo;
    private int mLevel;
    private int mExperienceValue;
    private int mType;
    private int mCapacity;
    private int mIncrement;
    private int mPvedamage;
    private int mPvpdamage;
    private int mUnlockConditions;
    private int mUpgradeConditions;
    private int mUpgradeCurrency;
    private int mUpgradeCosts;
    private int mUpgradeTime;
    private int mSkill;
    private float mPveFrozenExist;
    private float mPvpFrozenExist;
    private int mRange;
    private int mMonstertype;
    private int mNumberOfMonster;
    private int mMonsterExistTime;
    private float mPVEShield;
    private int mShakeID;
    private float mPVPShield;
    private string mNameKey;
    private string mInfoKey;
    private int mModel;
    private string mFace;
    private string mEffect;
    private string mTemp;
    private string msound;

	/// <summary>
	/// Lazy index from magic type to level to template. Null means it has not been built yet, and
	/// the MagicDic getter builds it on demand.
	/// </summary>
	private static Dictionary<EMagicType,Dictionary<int,MagicTemplate>> mMagicDic;




    private MagicTemplate()
    {

    }

    /// <summary>
    /// Called only from LoadDataSheet, with parameters in the sheet's column order. The pairs
    /// Name1/Name2, LightningRange1/2 and InfoArg1/2 are each put into a two-element list in that
    /// order.
    /// </summary>
    private MagicTemplate(
        int TemplateID,
        string Name1,
        string Name2,
        int UpdateTo,
        int Level,
        int ExperienceValue,
        int Type,
        int Capacity,
        int Increment,
        int Pvedamage,
        int Pvpdamage,
        int UnlockConditions,
        int UpgradeConditions,
        int UpgradeCurrency,
        int UpgradeCosts,
        int UpgradeTime,
        int Skill,
        float PveFrozenExist,
        float PvpFrozenExist,
        int LightningRange1,
        int LightningRange2,
        int Range,
        int Monstertype,
        int NumberOfMonster,
        int MonsterExistTime,
        float PVEShield,
        int ShakeID,
        float PVPShield,
        string NameKey,
        string InfoKey,
        string InfoArg1,
        string InfoArg2,
        int Model,
        string Face,
        string Effect,
        string Temp,
        string sound)
    {
        mTemplateID = TemplateID;
        // mName already exists here because field initializers run before the constructor body,
        // wherever they appear in the class.
        mName.Add(Name1);
        mName.Add(Name2);
        mUpdateTo = UpdateTo;
        mLevel = Level;
        mExperienceValue = ExperienceValue;
        mType = Type;
        mCapacity = Capacity;
        mIncrement = Increment;
        mPvedamage = Pvedamage;
        mPvpdamage = Pvpdamage;
        mUnlockConditions = UnlockConditions;
        mUpgradeConditions = UpgradeConditions;
        mUpgradeCurrency = UpgradeCurrency;
        mUpgradeCosts = UpgradeCosts;
        mUpgradeTime = UpgradeTime;
        mSkill = Skill;
        mPveFrozenExist = PveFrozenExist;
        mPvpFrozenExist = PvpFrozenExist;
        mLightningRange.Add(LightningRange1);
        mLightningRange.Add(LightningRange2);
        mRange = Range;
        mMonstertype = Monstertype;
        mNumberOfMonster = NumberOfMonster;
        mMonsterExistTime = MonsterExistTime;
        mPVEShield = PVEShield;
        mShakeID = ShakeID;
        mPVPShield = PVPShield;
        mNameKey = NameKey;
        mInfoKey = InfoKey;
        mInfoArg.Add(InfoArg1);
        mInfoArg.Add(InfoArg2);
        mModel = Model;
        mFace = Face;
        mEffect = Effect;
        mTemp = Temp;
        msound = sound;
    }


    public int TemplateID
    {
        get { return mTemplateID; }
    }
    /// <summary>
    /// Templates built from the sheet hold exactly two entries here, Name1 then Name2. The
    /// parameterless instance leaves it empty.
    /// </summary>
    private List<string> mName = new List<string>();

    /// <summary>
    /// Returns the stored list itself, so a caller that changes it also changes the template.
    /// </summary>
    public List<string> Names
    {
        get { return mName; }
    }
    
    public int UpdateTo
    {
        get { return mUpdateTo; }
    }
    
    public int Level
    {
        get { return mLevel; }
    }
    
    public int ExperienceValue
    {
        get { return mExperienceValue; }
    }
    
    public int Type
    {
        get { return mType; }
    }
    
    public int Capacity
    {
        get { return mCapacity; }
    }
    public int Increment
    {
        get { return mIncrement; }
    }
    public int Pvedamage
    {
        get { return mPvedamage; }
    }
    public int Pvpdamage
    {
        get { return mPvpdamage; }
    }
    
    public int UnlockConditions
    {
        get { return mUnlockConditions; }
    }
    
    public int UpgradeConditions
    {
        get { return mUpgradeConditions; }
    }
    
    public int UpgradeCurrency
    {
        get { return mUpgradeCurrency; }
    }
    
    public int UpgradeCosts
    {
        get { return mUpgradeCosts; }
    }
    
    public int UpgradeTime
    {
        get { return mUpgradeTime; }
    }
    public int Skill
    {
        get { return mSkill; }
    }
    
    public float PveFrozenExist
    {
        get { return mPveFrozenExist; }
    }
    
    public float PvpFrozenExist
    {
        get { return mPvpFrozenExist; }
    }
    private List<int> mLightningRange = new List<int>();

    public List<int> LightningRanges
    {
        get { return mLightningRange; }
    }
    
    public int Range
    {
        get { return mRange; }
    }
    
    public int Monstertype
    {
        get { return mMonstertype; }
    }
    
    public int NumberOfMonster
    {
        get { return mNumberOfMonster; }
    }
    
    public int MonsterExistTime
    {
        get { return mMonsterExistTime; }
    }
    public float PVEShield
    {
        get { return mPVEShield; }
    }
    
    public int ShakeID
    {
        get { return mShakeID; }
    }
    
    public float PVPShield
    {
        get { return mPVPShield; }
    }
    
    public string NameKey
    {
        get { return mNameKey; }
    }
    
    public string InfoKey
    {
        get { return mInfoKey; }
    }
    private List<string> mInfoArg = new List<string>();

    public List<string> InfoArgs
    {
        get { return mInfoArg; }
    }
    
    public int Model
    {
        get { return mModel; }
    }
    
    public string Face
    {
        get { return mFace; }
    }
    
    public string Effect
    {
        get { return mEffect; }
    }
    
    public string Temp
    {
        get { return mTemp; }
    }
    
    public string sound
    {
        get { return msound; }
    }



    
    /// <summary>
    /// Returns null rather than throwing when no template with that ID is loaded.
    /// </summary>
    public static MagicTemplate GetTemplate(int TemplateID)
    {
        MagicTemplate template = null;
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }



    public override void LoadDataSheet(string configData)
    {   

        // Clearing first makes a reload replace the previous sheet instead of merging with it. It
        // also drops the cached MagicDic.
        Clear();

        // A blank or whitespace-only sheet leaves the registry empty.
        if (string.IsNullOrEmpty (configData.Trim())) 
		{
            return;
        }
        
        XSheet xSheet = XSheet.ParseString( configData );
        
        foreach(XSheetRow row in xSheet.Rows)
        {   
            // Cells are read strictly by position, and the index advances once per field.
            // Inserting or reordering a sheet column therefore shifts every later field. int.Parse
            // throws on a non-numeric cell, which stops the load with the earlier rows already
            // added.
            int index = 0;
            int TemplateID = int.Parse(row[index++]);
            string Name1 = row[index++];
            string Name2 = row[index++];
            int UpdateTo = int.Parse(row[index++]);
            int Level = int.Parse(row[index++]);
            int ExperienceValue = int.Parse(row[index++]);
            int Type = int.Parse(row[index++]);
            int Capacity = int.Parse(row[index++]);
            int Increment = int.Parse(row[index++]);
            int Pvedamage = int.Parse(row[index++]);
            int Pvpdamage = int.Parse(row[index++]);
            int UnlockConditions = int.Parse(row[index++]);
            int UpgradeConditions = int.Parse(row[index++]);
            int UpgradeCurrency = int.Parse(row[index++]);
            int UpgradeCosts = int.Parse(row[index++]);
            int UpgradeTime = int.Parse(row[index++]);
            int Skill = int.Parse(row[index++]);
            float PveFrozenExist = ToFloat(row[index++]);
            float PvpFrozenExist = ToFloat(row[index++]);
            int LightningRange1 = int.Parse(row[index++]);
            int LightningRange2 = int.Parse(row[index++]);
            int Range = int.Parse(row[index++]);
            int Monstertype = int.Parse(row[index++]);
            int NumberOfMonster = int.Parse(row[index++]);
            int MonsterExistTime = int.Parse(row[index++]);
            float PVEShield = ToFloat(row[index++]);
            int ShakeID = int.Parse(row[index++]);
            float PVPShield = ToFloat(row[index++]);
            string NameKey = row[index++];
            string InfoKey = row[index++];
            string InfoArg1 = row[index++];
            string InfoArg2 = row[index++];
            int Model = int.Parse(row[index++]);
            string Face = row[index++];
            string Effect = row[index++];
            string Temp = row[index++];
            string sound = row[index++];

             MagicTemplate template = new MagicTemplate(
                TemplateID, 
                Name1, 
                Name2, 
                UpdateTo, 
                Level, 
                ExperienceValue, 
                Type, 
                Capacity, 
                Increment, 
                Pvedamage, 
                Pvpdamage, 
                UnlockConditions, 
                UpgradeConditions, 
                UpgradeCurrency, 
                UpgradeCosts, 
                UpgradeTime, 
                Skill, 
                PveFrozenExist, 
                PvpFrozenExist, 
                LightningRange1, 
                LightningRange2, 
                Range, 
                Monstertype, 
                NumberOfMonster, 
                MonsterExistTime, 
                PVEShield, 
                ShakeID, 
                PVPShield, 
                NameKey, 
                InfoKey, 
                InfoArg1, 
                InfoArg2, 
                Model, 
                Face, 
                Effect,
                Temp,
                sound);

            // Dictionary.Add throws on a repeated TemplateID, so each ID may appear only once per
            // sheet.
            msTemplates.Add(TemplateID, template );
        }
    }
    
    public override void Clear()
    {
        if( msTemplates != null )
        {
        msTemplates.Clear();
        }
        ClearPartial();
    }


    /// <summary>
    /// Parameterless instance exposed as IConfigTemplate so the LoadDataSheet, Clear and
    /// ClearPartial overrides can be called. Its lists stay empty.
    /// </summary>
    public static IConfigTemplate msInstance = new MagicTemplate();
    public static Dictionary<int, MagicTemplate> msTemplates = new Dictionary<int, MagicTemplate>();



	/// <summary>
	/// Built on first access from whatever msTemplates holds at that moment. Later loads reset it
	/// through Clear and ClearPartial.
	/// </summary>
	public static Dictionary<EMagicType, Dictionary<int, MagicTemplate>> MagicDic { 
		get {
			if(mMagicDic==null)
			{
				InitMagicDic();
			}
			return mMagicDic;
		} 
	}


	/// <summary>
	/// The cast does not check the value, so a Type that matches no named EMagicType member still
	/// yields an enum value.
	/// </summary>
	public EMagicType MagicType
	{
		get{
			return (EMagicType)Type;
		}
	}

	public ECurrencyType UpgradeCurrencyType
	{
		get{
			return (ECurrencyType)UpgradeCurrency;
		}
	}
	/// <summary>
	/// Looks up the template whose ID equals UpdateTo, and returns null when none is loaded.
	/// </summary>
	public MagicTemplate LevelNextMagicTemplate { get { return GetTemplate(UpdateTo); } }

	/// <summary>
	/// Per-template cache for InfoParam. Null until the first read.
	/// </summary>
	private string[] mInfoParam;

	public string[] InfoParam
	{
		get{
			// Built once per template from the two info args. Concatenating with string.Empty
			// turns a null arg into an empty string. Later changes to InfoArgs are not reflected
			// in the cached array.
			if (mInfoParam == null) {
				mInfoParam = new string[2];
				mInfoParam [0] = InfoArgs [0] + string.Empty;
				mInfoParam [1] = InfoArgs [1] + string.Empty;
			}
			return mInfoParam;
		}
	}

	
	/// <summary>
	/// The indexer throws KeyNotFoundException when no loaded template has that type. Only the
	/// templates kept in the index, one per level, get the new face. The change lasts until the
	/// sheet is reloaded.
	/// </summary>
	public static void UpdateMagicIcon(EMagicType type,string name)
	{
		foreach (var item in MagicTemplate.MagicDic[type].Values) {
			item.mFace = name;
		}
	}

	private static void InitMagicDic()
	{
		//按类型，等级分类
		mMagicDic = new Dictionary<EMagicType, Dictionary<int, MagicTemplate>> ();
		// For each type and level, the index keeps the first template met while enumerating
		// msTemplates and skips any other with the same pair. Example: IDs 101 and 102 both with
		// type 1 and level 3 produce a single entry under [1][3].
		foreach (var template in msTemplates.Values) {
			if(!mMagicDic.ContainsKey(template.MagicType))
			{
				mMagicDic [template.MagicType] = new Dictionary<int, MagicTemplate> ();
			}
			if (!mMagicDic [template.MagicType].ContainsKey (template.Level)) {
				mMagicDic [template.MagicType] [template.Level] = template;
			}
		}
	}

    /// <summary>
    /// Resets only derived caches: the shared MagicDic and this instance's InfoParam. msTemplates
    /// itself is emptied by Clear.
    /// </summary>
    public override void ClearPartial()
    {
		mInfoParam = null;
		mMagicDic = null;
    }
}
