/*
 * Offers one hero for recruiting. BeforeShow builds a Hero from the HeroId attribute, and
 * InitNewHero fills in its name, info, skill icon, cost and a looping 3D preview. Unlock recruits
 * through PlayerTown and closes the panel only on success; Later just closes it.
 */
using UnityEngine;

public class NewHeroController : GuiController
{
    public UILocalize LocalizeName;
    public UILocalize LocalizeInfo;
    public UISprite SpriteSkillIcon;
    public Transform PhotoCenter;
    private GameObject PhotoModel;
    public UIButton ButtonUnlock;
    public UIButton ButtonLater;
    public UISprite SpriteCostType;
    public UILabel LabelCostValue;

    private Hero mHero;

	// Use this for initialization
    void Start()
    {
        ButtonUnlock.onClick.Add(new EventDelegate(OnclickUnlock));
        ButtonLater.onClick.Add(new EventDelegate(OnclickLater));
	}
	
	//comm-------------------------------------------
	#region 外围
	public override void BeforeShow()
	{
        GameApp.GameGui.OpenedUI(this.gameObject);
        int heroId = Attribute.Int("HeroId");
        InitNewHero(new Hero(heroId));
    }
    
    public override void BeforeHidden()
	{
        GameApp.GameGui.ClosedUI(this.gameObject);

    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.NewHero);
        return true;
    }
    #endregion
    //comm-------------------------------------------

    public void InitNewHero(Hero hero)
    {
        // The cost label reads "Free" for a RecruitPiece of 0, and it turns
        // CommonSettings.ColorLess when PlayerTown reports too little of that currency. The cost
        // sprite is named after the currency type's ToString value.
        mHero = hero;
        LocalizeName.SetKey(mHero.mMonsterTemplate.ExtendTemplate.NameKey);
        LocalizeInfo.SetKey(mHero.mMonsterTemplate.ExtendTemplate.InfomationKey);
        SpriteCostType.spriteName = mHero.mMonsterTemplate.RecruitCurrencyType.ToString();
        LabelCostValue.text = mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece == 0 ? "Free" : mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece + "";
        if(GameApp.GameWorld.PlayerTown.IsEnoughCurrency(mHero.mMonsterTemplate.RecruitCurrencyType, mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece))
        {
            LabelCostValue.color = Color.white;
        }
        else
        {
            LabelCostValue.color = CommonSettings.ColorLess;
        }
        // Without a skill template, the icon keeps whatever sprite it last had.
        if(mHero.mMonsterTemplate.SkillTemplate!=null)
        {
            SpriteSkillIcon.spriteName = mHero.mMonsterTemplate.SkillTemplate.Icon;
        }
        // The previous preview is destroyed so that repeated calls do not pile up models under
        // PhotoCenter.
        if(PhotoModel!=null)
        {
            Destroy(PhotoModel);
        }

        PhotoModel = GameApp.InstantiatePrefab(mHero.mMonsterTemplate.Model);
        PhotoModel.transform.parent = PhotoCenter;
        PhotoModel.transform.position = PhotoCenter.position;
        PhotoModel.transform.localScale = PhotoCenter.localScale;
        // The model's own AnimationController is removed so that only the looping Stand clip below
        // drives it. AlwaysAnimate keeps the clip playing even when the renderer is culled.
        Destroy(PhotoModel.GetComponent<AnimationController>());
        PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
        PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;

        PhotoModel.GetComponent<Animation>().PlayQueued("Stand",QueueMode.PlayNow);
    }

    void OnclickLater()
    {
        GameApp.GameGui.CloseUI(EUiPanel.NewHero);
    }

    void OnclickUnlock()
    {
        if (mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece == 0)
        {
            SureUnlockHero();
            return;
        }
        SureUnlockHero();
    }

    void SureUnlockHero()
    {
        // A null hero leaves the panel open and sends nothing; the unlock is sent only after the
        // panel has been closed.
        Hero hero = GameApp.GameWorld.PlayerTown.RecruitHero(mHero.mMonsterTemplate.HeroType,true);
        if (hero != null)
        {
            GameApp.GameGui.CloseUI(EUiPanel.NewHero);
            GameApp.GameWorld.SendUnlockHero(hero);
        }
    }
}
