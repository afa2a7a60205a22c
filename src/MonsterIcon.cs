/*
 * Shows one trainable monster as a barracks slot and turns clicks on it into training requests.
 * InitIcon must be called first: it stores the template and barrack and picks one of three looks
 * (locked, normal, or unlocked but without room to train). After that, Update refreshes the queued
 * count and the price colour every frame. It also switches between the normal and can-not-train
 * looks when the barrack's remaining room crosses the monster's population cost. Tech-change
 * events and OnEnable keep the tech badge in step with the player town.
 */
using UnityEngine;

public class MonsterIcon : MonoBehaviour
{
    #region UI组件

    public UIButton ButtonIcon;
    public UISprite BackGroundUnLock;
    public UISprite BackGroundLock;
    public UIButton ButtonInfo;
    public UISprite ButtonInfoBackGround;
    public UISprite Currency;
    public UISprite Face;
    public GameObject LevelStar1;
    public GameObject LevelStar2;
    public GameObject LevelStar3;
    public GameObject LevelStar4;
    public GameObject LevelStar5;
    public GameObject LevelStar6;
    public UILabel NumberValue;
    public UILabel PriceValue;
    public UILabel LvValue;
    public UILabel TextUnlockLevel;
    public UILabel UnlockLevelValue;
    public GameObject TextX;

    #endregion

    #region 外部属性

    /// <summary>
    /// Set only by InitIcon; Update returns early while it is null, so an icon that was never
    /// initialised stays inert.
    /// </summary>
    public MonsterTemplate MonsterTemplate
    {
        get;
        set;
    }

    public Barracks Barrack
    {
        get;
        set;
    }

    #endregion

    /// <summary>
    /// IsLock is fixed by InitIcon from the barrack level and never changes afterwards.
    /// IsCanTraining records which unlocked look Update last applied, so the look is redrawn only
    /// when the state changes.
    /// </summary>
    private bool IsLock = false;
    private bool IsCanTraining = false;
	public UISprite TechIcon;
    /// <summary>
    /// Called with MonsterTemplate when the info button is clicked, without a null check, so the
    /// owner has to assign it before that button can be pressed.
    /// </summary>
    public OnClickInfo mOnClickInfo;
    /// <summary>
    /// Copy of the template's type, used to match tech-change events and by OnEnable. Until
    /// InitIcon runs it holds the enum's default value.
    /// </summary>
    private EMonsterType mMonsterType;

	#region Unity回调
	void Start()
	{	
        ButtonIcon.onClick.Add(new EventDelegate(OnClickIcon));
        // Holding the icon fires OnClickIcon repeatedly, and each repeat tries to queue one more
        // monster.
        ButtonIcon.onContinuousClick.Add(new EventDelegate(OnClickIcon));
        ButtonInfo.onClick.Add(new EventDelegate(OnClickInfo));
	}

    void Update()
    {
        if (MonsterTemplate == null) return;
        
		#region 数值刷新

        if(!IsLock && Barrack != null)
        {
			// The count appears only when the barrack has a positive queued number for this type.
			// A missing key or a zero clears the label and hides the multiplier mark.
			if(Barrack.MonstersProducting.ContainsKey(MonsterTemplate.MonsterType) && Barrack.MonstersProducting[MonsterTemplate.MonsterType]>0)
			{
				NumberValue.text = Barrack.MonstersProducting[MonsterTemplate.MonsterType] + "";
				TextX.SetActive(true);
			}
			else
			{
				NumberValue.text = string.Empty;
				TextX.SetActive(false);
			}
        }
        
        // Checked every frame against the current town's balance, so the price turns to
        // CommonSettings.ColorLess as soon as funds drop below EnlistCosts.
        if (GameApp.GameWorld.CurrentTown.IsEnoughCurrency(MonsterTemplate.EnlistCurrencyType, MonsterTemplate.EnlistCosts))
        {
			PriceValue.color = Color.white;
        }
        else
        {
			PriceValue.color = CommonSettings.ColorLess;
        }

		#endregion

		#region 图标变化

        if (IsLock == false)
        {
            // Example: 4 places left and a Population of 3 gives the normal look; a Population of
            // 5 gives the can-not-train look.
            if (Barrack.MonsterProductingLeft >= MonsterTemplate.ExtendTemplate.Population)
            {
                if (IsCanTraining == false)
                {
                    // IsCanTraining starts false and InitIcon never sets it, so the first frame
                    // with enough room applies SetIconNormal again and only then sets the flag.
                    SetIconNormal();
                    IsCanTraining = true;
                }
            }
            else
            {
                if (IsCanTraining)
                {
                    SetIconCanNotTraining();
                    IsCanTraining = false;
                }
            }
        }

        #endregion
    }

    void OnEnable()
    {
        GlobalEvent.MonsterTechChanged += OnMonsterTechChanged;
		// mMonsterType is only set by InitIcon, so an icon enabled before initialisation refreshes
		// the badge for the default type.
		UpdateTechIcon(mMonsterType);
    }

    void OnDisable()
    {
        GlobalEvent.MonsterTechChanged -= OnMonsterTechChanged;
    }

    private void OnMonsterTechChanged(EMonsterType monsterType)
    {
        if (monsterType == mMonsterType)
        {
            UpdateTechIcon(mMonsterType);
        }
    }

	#endregion

    #region 初始化

    /// <summary>
    /// Example: with a barrack level of 3 and UnlockConditions of 4 the icon is locked. With a
    /// level of 4, 2 places left and a Population of 3, it is unlocked but shows the can-not-train
    /// look.
    /// </summary>
    public void InitIcon(MonsterTemplate monsterTemplate,Barracks barrack)
    {
        MonsterTemplate = monsterTemplate;
        mMonsterType = monsterTemplate.MonsterType;
        Barrack = barrack;

        if (barrack.FacilityTemplate.Level >= monsterTemplate.ExtendTemplate.UnlockConditions)
        {
            IsLock = false;
            if (Barrack.MonsterProductingLeft >= MonsterTemplate.ExtendTemplate.Population)
            {
                SetIconNormal();
            }
            else
            {
                SetIconCanNotTraining();
            }
        }
        else
        {
            IsLock = true;
            SetIconLock();
        }
    }

    #endregion

    /// <summary>
    /// Applies the trainable look: price, currency sprite, level and tech badge, with the locked
    /// parts hidden. The background and face atlases go through GameGui.AtlasBack, which undoes the
    /// AtlasToGray swap made by the other two looks.
    /// </summary>
    private void SetIconNormal()
    {
        Currency.spriteName = MonsterTemplate.EnlistCurrencyType.ToString();
        Face.spriteName = MonsterTemplate.ExtendTemplate.Face;
        InitStar(MonsterTemplate.Level);
		NumberValue.text = string.Empty;
        PriceValue.text = MonsterTemplate.EnlistCosts + string.Empty;

		UpdateTechIcon(MonsterTemplate.MonsterType);

        TextUnlockLevel.gameObject.SetActive(false);
        BackGroundLock.gameObject.SetActive(false);
        NumberValue.gameObject.SetActive(true);
        TextX.SetActive(true);
        Currency.gameObject.SetActive(true);
        PriceValue.gameObject.SetActive(true);
        BackGroundUnLock.gameObject.SetActive(true);

        BackGroundUnLock.atlas = GameGui.AtlasBack(BackGroundUnLock.atlas);
        Face.atlas = GameGui.AtlasBack(Face.atlas);

    }

    /// <summary>
    /// The badge is shown only when the player town has a tech for this type that is not the
    /// default one. A null tech or the default tech hides it.
    /// </summary>
    private void UpdateTechIcon(EMonsterType monsterType)
    {
        Tech tech = GameApp.GameWorld.PlayerTown.GetMonsterTech(monsterType);
        if (tech != null && !tech.isUseDefaultTech())
        {
            TechTemplate techTemplate = tech.GetTechTemplateUse();
            TechIcon.atlas = techTemplate.AtlasIcon;
            TechIcon.spriteName = techTemplate.Icon;
            TechIcon.gameObject.SetActive(true);
        }
        else
        {
            TechIcon.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// The level label is forced to 1 and the required barrack level is shown. Count, price and
    /// currency are hidden, and the lock background and face go through GameGui.AtlasToGray.
    /// </summary>
    private void SetIconLock()
    {
        InitStar(1);
        Face.spriteName = MonsterTemplate.ExtendTemplate.Face;
        UnlockLevelValue.text = MonsterTemplate.ExtendTemplate.UnlockConditions + string.Empty;

        TextUnlockLevel.gameObject.SetActive(true);
        BackGroundLock.gameObject.SetActive(true);
        NumberValue.gameObject.SetActive(false);
        TextX.SetActive(false);
        Currency.gameObject.SetActive(false);
        PriceValue.gameObject.SetActive(false);
        BackGroundUnLock.gameObject.SetActive(false);

        BackGroundLock.atlas = GameGui.AtlasToGray(BackGroundLock.atlas);
        Face.atlas = GameGui.AtlasToGray(Face.atlas);
    }

    /// <summary>
    /// Uses the same layout as SetIconNormal, but the atlases go through AtlasToGray and the tech
    /// badge is not refreshed.
    /// </summary>
    private void SetIconCanNotTraining()
    {
        Currency.spriteName = MonsterTemplate.EnlistCurrencyType.ToString();
        Face.spriteName = MonsterTemplate.ExtendTemplate.Face;
        InitStar(MonsterTemplate.Level);
        NumberValue.text = string.Empty;
        PriceValue.text = MonsterTemplate.EnlistCosts + string.Empty;

        TextUnlockLevel.gameObject.SetActive(false);
        BackGroundLock.gameObject.SetActive(false);
        NumberValue.gameObject.SetActive(true);
        TextX.SetActive(true);
        Currency.gameObject.SetActive(true);
        PriceValue.gameObject.SetActive(true);
        BackGroundUnLock.gameObject.SetActive(true);

        BackGroundUnLock.atlas = GameGui.AtlasToGray(BackGroundUnLock.atlas);
        Face.atlas = GameGui.AtlasToGray(Face.atlas);
    }

    /// <summary>
    /// Writes only the level number label; the LevelStar objects are not touched.
    /// </summary>
    private void InitStar(int level)
    {
        LvValue.text = level + string.Empty;
    }

    private void OnClickIcon()
    {
        // An icon without a barrack ignores clicks. A locked icon gives the NotUnlock tip, and an
        // icon without room gives the NoMoreTraining tip instead of training.
        if (Barrack == null) return;

        if (IsLock == false)
        {
            if (IsCanTraining)
            {
                Barrack.ProductOneMonster(MonsterTemplate);
            }
            else
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreTraining);
            }
        }
        else
        {
            GameApp.GameGui.AddTips(ETipsType.NotUnlock);
        }
    }

    private void OnClickInfo()
    {
		mOnClickInfo(MonsterTemplate);
    }
}
