/*
 * Draws one entry in the laboratory research grid for either a monster or a magic template, and
 * reports clicks to its owner. The owner sets mOnlickIcon and then calls InitMonster or InitMagic
 * with the laboratory. Each of these stores its template and runs InitOrtherInfo for the price
 * colour and the in-research marker. It then picks one of three states: unlocked (price shown,
 * normal atlas), locked (requirement label shown, grey atlas) or maxed (no price). The chosen
 * state is kept in isLock, which OnClickIcon passes back with both template fields so the listener
 * can tell what was clicked and whether it is available.
 */
using UnityEngine;

/// <summary>
/// Receives the icon's stored monster and magic templates plus its lock flag as they are at the
/// moment of the click.
/// </summary>
public delegate void OnlickResearchIcon (MonsterTemplate monsterTemplate, MagicTemplate magicTemplate, bool isLock);

public class ResearchMonsterIcon : MonoBehaviour {

    public UIButton ButtonIcon;

    public UISprite BackGround;

    public UISprite Currency;

    public UILocalize PriceValue;

    public UISprite Face;

    public UISprite LevelStar1;

   

    public UISprite LevelStar2;

    public UISprite LevelStar3;

    public UISprite LevelStar4;

    public UISprite LevelStar5;

    public UISprite LevelStar6;

    public GameObject TextBarracks;

    public UILabel LevelBarracks;

    public GameObject TextMagicRoom;

    public UILabel LevelMagicRoom;

    public GameObject TextLaboratory;

    public UILabel LevelLaboratory;

    public UILabel LevelValue;

    public GameObject TextResearch;
	
	/// <summary>
	/// Click listener set by the owner; OnClickIcon invokes it directly, so it must be assigned
	/// before the button can be pressed.
	/// </summary>
	public OnlickResearchIcon mOnlickIcon = null;

    /// <summary>
    /// Whichever template is non-null decides the branch in InitOrtherInfo: a null monster template
    /// means the magic template's cost is read.
    /// </summary>
    private MonsterTemplate mMonsterTemplate = null;

    private MagicTemplate mMagicTemplate = null;

    /// <summary>
    /// Set by every state method: true in the two locked states, false in the unlocked and
    /// max-level states; forwarded on click.
    /// </summary>
    private bool isLock;

    /// <summary>
    /// Records whether the lock comes from the building requirement (barracks for monsters, magic
    /// room for magic) rather than from the laboratory level.
    /// </summary>
    private bool isLevelUpBarracks;

	// Use this for initialization
	void Start () {
       
        // Registers the click handler once when the component starts.
        ButtonIcon.onClick.Add(new EventDelegate(OnClickIcon));
	}

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Chooses the monster's display state. An UpdateTo of 0 means there is no further level, so
    /// the icon is shown as maxed. Otherwise the barracks requirement is checked first:
    /// UnlockConditions 5 against a town barracks max level of 4 gives a lock with 5 on the
    /// barracks label. Only when that passes is the laboratory level compared with
    /// UpgradeConditions, and an equal level counts as enough.
    /// </summary>
    public void InitMonster(MonsterTemplate monsterTemplate, Laboratory laboratory)
    {
        mMonsterTemplate = monsterTemplate;
      


        // Runs before the state methods, which set Currency's visibility again, so a currency icon
        // hidden here for a researching monster is turned back on by InitMonsterUnLock.
        InitOrtherInfo();
        if (monsterTemplate.UpdateTo != 0)
        {
            if (monsterTemplate.ExtendTemplate.UnlockConditions > GameApp.GameWorld.CurrentTown.BarracksMaxLevel)
            {
                InitMonsterLock(true, monsterTemplate.ExtendTemplate.UnlockConditions);
            }
            else
            {
                if (laboratory.FacilityTemplate.Level >= monsterTemplate.UpgradeConditions)
                {
                    InitMonsterUnLock();
                }
                else
                {
                    InitMonsterLock(false, monsterTemplate.UpgradeConditions);
                }
            }
            
        }
        else
        {
            InitMonsterMax();
        }

        // Hides the price icon again, after the state methods have run, for the template the
        // laboratory is upgrading; this compares the template reference, while InitOrtherInfo
        // compares the monster type.
        if (laboratory.IsResearching && laboratory.CurrentLevelUpMonster == monsterTemplate)
        {
            Currency.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same decision as InitMonster, but the first gate is the magic room level. That level counts
    /// as 0 when the town has no magic room, so any magic with a positive UnlockConditions is then
    /// locked on the magic room label.
    /// </summary>
    public void InitMagic(MagicTemplate magicTemplate, Laboratory laboratory)
    {
        mMagicTemplate = magicTemplate;

    
        InitOrtherInfo();

        if (magicTemplate.UpdateTo != 0)
        {
            int level = 0;
            if (GameApp.GameWorld.CurrentTown.MagicRoom != null)
            {
                level = GameApp.GameWorld.CurrentTown.MagicRoom.FacilityTemplate.Level;
            }
            if (magicTemplate.UnlockConditions > level)
            {
                InitMagicLock(true, magicTemplate.UnlockConditions);
            }
            else
            {
                if (laboratory.FacilityTemplate.Level >= magicTemplate.UpgradeConditions)
                {
                    InitMagicUnLock();
                }
                else
                {
                    InitMagicLock(false, magicTemplate.UpgradeConditions);
                }
            }
            


        }
        else
        {
            InitMagicMax();
        }

        // As in InitMonster, hides the price icon for the magic being researched, because
        // InitMagicUnLock turns it back on.
        if (laboratory.IsResearching && laboratory.CurrentLevelUpMagic == magicTemplate)
        {
            Currency.gameObject.SetActive(false);
        }

        
    }

    /// <summary>
    /// Colours the price white when the town can pay the upgrade cost and CommonSettings.ColorLess
    /// when it cannot, and toggles the in-research marker. The magic template is read when no
    /// monster template is stored, so at least one of the two must be set before this is called.
    /// </summary>
    public void InitOrtherInfo()
    {
        ECurrencyType currencyType = ECurrencyType.Gold;
        int currencyValue = 0;
        if (mMonsterTemplate == null)
        {
            currencyType = mMagicTemplate.UpgradeCurrencyType;
            currencyValue = mMagicTemplate.UpgradeCosts;
        }
        else
        {
            currencyType = mMonsterTemplate.UpgradeCurrencyType;
            currencyValue = mMonsterTemplate.UpgradeCosts;

        }
        if (GameApp.GameWorld.CurrentTown.IsEnoughCurrency(currencyType, currencyValue))
        {
            PriceValue.GetComponent<UILabel>().color = Color.white;
        }
        else
        {
            PriceValue.GetComponent<UILabel>().color = CommonSettings.ColorLess;
        }

        Laboratory laboratory = GameApp.GameWorld.CurrentTown.Laboratory;

        // Only monsters get the research marker; matching is by MonsterType, so an icon of any
        // level of the monster type being upgraded shows it.
        if (mMonsterTemplate != null && laboratory.CurrentLevelUpMonster != null && mMonsterTemplate.MonsterType == laboratory.CurrentLevelUpMonster.MonsterType)
        {
            TextResearch.SetActive(true);
            Currency.gameObject.SetActive(false);
        }
        else
        {
            TextResearch.SetActive(false);
        }


    }

    /// <summary>
    /// Unlocked state: shows currency and price, hides all three requirement labels and restores
    /// the normal atlases through GameGui.AtlasBack, undoing the grey left by an earlier lock.
    /// </summary>
    private void InitMonsterUnLock()
    {
        isLock = false;

        Currency.spriteName = mMonsterTemplate.UpgradeCurrencyType.ToString();
        Face.spriteName = mMonsterTemplate.ExtendTemplate.Face;
        InitStar(mMonsterTemplate.Level, false);

        // A cost of 0 is shown through the Free localisation key; any other cost is passed to
        // SetKey as its digits.
        if (mMonsterTemplate.UpgradeCosts == 0)
        {
            PriceValue.SetKey("Free");            
        }
        else
        {
            PriceValue.SetKey(mMonsterTemplate.UpgradeCosts.ToString());            
        }

        TextBarracks.SetActive(false);

        TextMagicRoom.SetActive(false);

        TextLaboratory.SetActive(false);

        Currency.gameObject.SetActive(true);


        PriceValue.gameObject.SetActive(true);

        BackGround.atlas = GameGui.AtlasBack(BackGround.atlas);
        Face.atlas = GameGui.AtlasBack(Face.atlas);
    }

    /// <summary>
    /// Locked state: the flag picks which requirement label is shown, with the required level as
    /// its text; false with level 3 shows the laboratory label reading 3. Price and currency are
    /// hidden and both atlases are switched to grey versions.
    /// </summary>
    private void InitMonsterLock(bool levelUpBarracks,int level)
    {
        isLock = true;
        isLevelUpBarracks = levelUpBarracks;
        if (isLevelUpBarracks)
        {
            TextBarracks.SetActive(true);

            TextMagicRoom.SetActive(false);

            TextLaboratory.SetActive(false);

            LevelBarracks.text = level + string.Empty;
        }
        else
        {
            TextBarracks.SetActive(false);

            TextMagicRoom.SetActive(false);

            TextLaboratory.SetActive(true);

            LevelLaboratory.text = level + string.Empty;
        }

        Currency.spriteName = mMonsterTemplate.UpgradeCurrencyType.ToString();
        Face.spriteName = mMonsterTemplate.ExtendTemplate.Face;

        InitStar(mMonsterTemplate.Level, true);
        
        Currency.gameObject.SetActive(false);


       

        PriceValue.gameObject.SetActive(false);

        BackGround.atlas = GameGui.AtlasToGray(BackGround.atlas);
        Face.atlas = GameGui.AtlasToGray(Face.atlas);
    }

    /// <summary>
    /// Maxed state: hides the requirement labels and the currency icon; PriceValue's visibility is
    /// not changed by this method.
    /// </summary>
    private void InitMonsterMax()
    {
        isLock = false;
        Face.spriteName = mMonsterTemplate.ExtendTemplate.Face;
        InitStar(mMonsterTemplate.Level, false);

        TextBarracks.SetActive(false);

        TextLaboratory.SetActive(false);

        TextMagicRoom.SetActive(false);

        Currency.gameObject.SetActive(false);

        BackGround.atlas = GameGui.AtlasBack(BackGround.atlas);
        Face.atlas = GameGui.AtlasBack(Face.atlas);
    }

    //魔法部分

    private void InitMagicUnLock()
    {
        isLock = false;
        Currency.spriteName = mMagicTemplate.UpgradeCurrencyType.ToString();
        Face.spriteName = mMagicTemplate.Face;
        InitStar(mMagicTemplate.Level, false);
        PriceValue.SetKey(mMagicTemplate.UpgradeCosts.ToString());
        TextBarracks.SetActive(false);

        TextMagicRoom.SetActive(false);

        TextLaboratory.SetActive(false);

        Currency.gameObject.SetActive(true);


        PriceValue.gameObject.SetActive(true);

        BackGround.atlas = GameGui.AtlasBack(BackGround.atlas);
        Face.atlas = GameGui.AtlasBack(Face.atlas);
    }

    /// <summary>
    /// Magic counterpart of InitMonsterLock; a true flag here shows the magic room label instead of
    /// the barracks label.
    /// </summary>
    private void InitMagicLock(bool levelUpBarracks, int level)
    {
        isLock = true;
        isLevelUpBarracks = levelUpBarracks;
        if (isLevelUpBarracks)
        {
            TextBarracks.SetActive(false);

            TextMagicRoom.SetActive(true);

            TextLaboratory.SetActive(false);

            LevelMagicRoom.text = level + string.Empty;
        }
        else
        {
            TextBarracks.SetActive(false);

            TextMagicRoom.SetActive(false);

            TextLaboratory.SetActive(true);

            LevelLaboratory.text = level + string.Empty;
        }

        Currency.spriteName = mMagicTemplate.UpgradeCurrencyType.ToString();
        Face.spriteName = mMagicTemplate.Face;

        InitStar(mMagicTemplate.Level, true);

        Currency.gameObject.SetActive(false);




        PriceValue.gameObject.SetActive(false);

        BackGround.atlas = GameGui.AtlasToGray(BackGround.atlas);
        Face.atlas = GameGui.AtlasToGray(Face.atlas);
    }

    private void InitMagicMax()
    {
        isLock = false;
        Face.spriteName = mMagicTemplate.Face;
        InitStar(mMagicTemplate.Level, false);

        TextBarracks.SetActive(false);

        TextLaboratory.SetActive(false);

        TextMagicRoom.SetActive(false);

        Currency.gameObject.SetActive(false);

        BackGround.atlas = GameGui.AtlasBack(BackGround.atlas);
        Face.atlas = GameGui.AtlasBack(Face.atlas);
    }

    /// <summary>
    /// Writes the level as text into LevelValue, so level 3 becomes "3".
    /// </summary>
    private void InitStar(int level, bool isGray)
    {
       

        LevelValue.text = level + string.Empty;

        
    }

    /// <summary>
    /// Forwards both stored templates and the current lock state to the listener.
    /// </summary>
    private void OnClickIcon()
    {
        mOnlickIcon(mMonsterTemplate, mMagicTemplate, isLock);

    }

   

   
}
