/*
 * Stores each row of the monster config sheet as a MonsterExtendTemplate and keeps them in a
 * static registry keyed by template ID. LoadDataSheet clears the registry, parses the text with
 * XSheet, reads fourteen columns per row in a fixed order and adds each template to msTemplates,
 * where GetTemplate finds it. Two derived properties turn the stored hero attribute number into an
 * enum and then into a sprite name.
 */
using System.Collections.Generic;


/// <summary>
/// 
/// 怪物配置表
/// 
/// </summary>
public class MonsterExtendTemplate : IConfigTemplate
{
   
    private int mTemplateID;
    private string mNameKey;
    private int mType;
    private int mIsHero;
    private int mPopulation;
    private int mUnlockConditions;
    private string mInfomationKey;
    private string mAttackTypeInfoKey;
    private string mFace;
    private int mHeroStage;
    private int mHeroAttributeType;
    private int mRecruitPiece;
    private int mAddStarPiece;
    private int mReleaseSkillRules;




    private MonsterExtendTemplate()
    {

    }

    private MonsterExtendTemplate(
        int TemplateID,
        string NameKey,
        int Type,
        int IsHero,
        int Population,
        int UnlockConditions,
        string InfomationKey,
        string AttackTypeInfoKey,
        string Face,
        int HeroStage,
        int HeroAttributeType,
        int RecruitPiece,
        int AddStarPiece,
        int ReleaseSkillRules)
    {
        mTemplateID = TemplateID;
        mNameKey = NameKey;
        mType = Type;
        mIsHero = IsHero;
        mPopulation = Population;
        mUnlockConditions = UnlockConditions;
        mInfomationKey = InfomationKey;
        mAttackTypeInfoKey = AttackTypeInfoKey;
        mFace = Face;
        mHeroStage = HeroStage;
        mHeroAttributeType = HeroAttributeType;
        mRecruitPiece = RecruitPiece;
        mAddStarPiece = AddStarPiece;
        mReleaseSkillRules = ReleaseSkillRules;
    }


    public int TemplateID
    {
        get { return mTemplateID; }
    }
    
    public string NameKey
    {
        get { return mNameKey; }
    }
    
    public int Type
    {
        get { return mType; }
    }
    
    public int IsHero
    {
        get { return mIsHero; }
    }
    
    public int Population
    {
        get { return mPopulation; }
    }
    
    public int UnlockConditions
    {
        get { return mUnlockConditions; }
    }
    
    public string InfomationKey
    {
        get { return mInfomationKey; }
    }
    
    public string AttackTypeInfoKey
    {
        get { return mAttackTypeInfoKey; }
    }
    
    public string Face
    {
        get { return mFace; }
    }
    
    public int HeroStage
    {
        get { return mHeroStage; }
    }
    
    public int HeroAttributeType
    {
        get { return mHeroAttributeType; }
    }
    
    public int RecruitPiece
    {
        get { return mRecruitPiece; }
    }
    
    public int AddStarPiece
    {
        get { return mAddStarPiece; }
    }
    
    public int ReleaseSkillRules
    {
        get { return mReleaseSkillRules; }
    }



    
    public static MonsterExtendTemplate GetTemplate(int TemplateID)
    {
        MonsterExtendTemplate template = null;
        // Returns null when no template with that ID has been loaded.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }



    public override void LoadDataSheet(string configData)
    {   

        // Clearing first makes a reload replace earlier data. Clear also calls ClearPartial.
        Clear();

        // A blank or whitespace-only sheet leaves the registry empty.
        if (string.IsNullOrEmpty (configData.Trim())) {
            return;
        }
        
        XSheet xSheet = XSheet.ParseString( configData );
        
        foreach(XSheetRow row in xSheet.Rows)
        {   
            // Cells are read strictly by position: each read advances the index by one, so a
            // reordered or extra column shifts every later field. int.Parse throws on a
            // non-numeric cell, leaving the rows added so far in the registry.
            int index = 0;
            int TemplateID = int.Parse(row[index++]);
            string NameKey = row[index++];
            int Type = int.Parse(row[index++]);
            int IsHero = int.Parse(row[index++]);
            int Population = int.Parse(row[index++]);
            int UnlockConditions = int.Parse(row[index++]);
            string InfomationKey = row[index++];
            string AttackTypeInfoKey = row[index++];
            string Face = row[index++];
            int HeroStage = int.Parse(row[index++]);
            int HeroAttributeType = int.Parse(row[index++]);
            int RecruitPiece = int.Parse(row[index++]);
            int AddStarPiece = int.Parse(row[index++]);
            int ReleaseSkillRules = int.Parse(row[index++]);

             MonsterExtendTemplate template = new MonsterExtendTemplate(
                TemplateID, 
                NameKey, 
                Type, 
                IsHero, 
                Population, 
                UnlockConditions, 
                InfomationKey, 
                AttackTypeInfoKey, 
                Face, 
                HeroStage, 
                HeroAttributeType, 
                RecruitPiece, 
                AddStarPiece, 
                ReleaseSkillRules);

            // Dictionary.Add throws on a repeated TemplateID, so IDs must be unique within the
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
	/// The cast does not validate the value, so a number with no named EHeroAttributeType member
	/// still converts.
	/// </summary>
	public EHeroAttributeType AttributeType
	{
		get{
			return (EHeroAttributeType)HeroAttributeType;
		}
	}

	/// <summary>
	/// Picks a sprite name from AttributeType: Attack gives "HeroAttack" and Blood gives
	/// "HeroDefense". Any other value, including numbers that match no named member, falls through
	/// to "HeroTeam".
	/// </summary>
	public string AttibuteTypeSprite
	{
		get{
			if(AttributeType == EHeroAttributeType.Attack)
			{
				return "HeroAttack";
			}
			else if(AttributeType == EHeroAttributeType.Blood)
			{
				return "HeroDefense";
			}
			else
			{
				return "HeroTeam";
			}
		}
	}



    /// <summary>
    /// Parameterless instance exposed as IConfigTemplate so LoadDataSheet and Clear can be called
    /// on it.
    /// </summary>
    public static IConfigTemplate msInstance = new MonsterExtendTemplate();
    public static Dictionary<int, MonsterExtendTemplate> msTemplates = new Dictionary<int, MonsterExtendTemplate>();
}
