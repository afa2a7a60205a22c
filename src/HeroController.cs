/*
 * Drives the hero detail panel. BeforeShow takes the Hero passed in ParamS, and InitHero rebuilds
 * every section from that hero and the player's town: base info and the 3D preview, stats,
 * evolution, passive skills, experience feeding and the evolution-complete share popup. Feeding
 * experience happens in two phases. A feed click checks eligibility and stock, plays an upgrade
 * animation, sends the devour request, and records the tier in m_pendingAnimationType with
 * mIsCheckUpgrade set; PresentData waits for that animation to stop before it spends the items or
 * blood, adds the experience and refreshes the panel. PresentData also counts down an evolution in
 * progress and rebuilds the panel when the timer reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroController : GuiController
{
    /// <summary>
    /// Hero being displayed. BeforeShow sets it from ParamS and BeforeHidden clears it. Nearly
    /// every method dereferences it without a null check, so InitHero must not run before
    /// BeforeShow.
    /// </summary>
    private Hero mHero;
    /// <summary>
    /// True when the town's Heroes dictionary contains this hero's HeroType. It gates the evolution
    /// block, passive skills, the feed toggle and all of PresentData.
    /// </summary>
    private bool mIsHasHero;
    /// <summary>
    /// Last state passed to InitEvolutionInfo. PresentData reads it to decide whether to tick the
    /// evolution countdown.
    /// </summary>
    private EHeroEvolutionStateType mEvolutionState;
    /// <summary>
    /// InitHero resets this flag; InitBaseInfo and InitProperty set it when any health, damage or
    /// speed bonus is positive. Once it is true, the later checks leave it unchanged.
    /// </summary>
    private bool mIsHasHeroAdd;
    /// <summary>
    /// Second copy of the hero model, shown in the evolution-complete popup under PhotoShareCenter.
    /// InitShareInfo creates it and the next InitBaseInfo destroys it.
    /// </summary>
    private GameObject PhotoShareModel;
    /// <summary>
    /// Main preview model under PhotoCenter. InitBaseInfo recreates it on every refresh and
    /// BeforeHidden destroys it.
    /// </summary>
    private GameObject PhotoModel;
    /// <summary>
    /// Set by a feed click and cleared by PresentData once the feed is applied. While it is set,
    /// further feed clicks return immediately, so only one feed is pending at a time.
    /// </summary>
    private bool mIsCheckUpgrade;
    /// <summary>
    /// Tier of the pending feed. Values 1, 2 and 3 select Upgrade1ItemID, Upgrade2ItemID and
    /// Upgrade3ItemID; value 4 selects the Blood1 currency. PresentData reads it when the upgrade
    /// animation ends.
    /// </summary>
    private byte m_pendingAnimationType;
    public UIButton ButtonBack;
    public UILocalize LocalizeName;
    public UISlider SliderExp;
    public UILabel LabelExpValue;
    public UISprite SpriteAnimation_exp1;
    public UISprite SpriteAnimation_exp2;
    public UISprite SpriteAnimation_exp3;
    public UISprite spriteAnimation_bloodStone;
    public UISprite ExpShow;
    public Animation AnimationUpgrade;
    public GameObject UpGradeFx;
    public UILabel LabelLevelValue;
    public GameObject ObjLevelMax;
    public UISlider HPSlider;
    public UILabel HPLabel;
    public UITable TableStar;
    public GameObject ObjStarModel;
    public GameObject ObjRest;
    public GameObject ObjArrows;
    public UILocalize LocalizeEvolution;
    public HeroSkillLearnPanel HeroSkillLearnPanel;
    public Transform PhotoCenter;
    public UIButton ButtonAddStar;
    public GameObject ObjEvolution;
    public UIButton ButtonEvolution;
    public UISprite SpriteCurrencyIcon;
    public UILabel LabelEvolutionPrice;
    public GameObject ObjTextNeedPalace;
    public UILabel LabelNeedPalaceLevel;
    public GameObject ObjEvolutioning;
    public UILabel LabelEvolutioningTimeLeft;
    public UIButton ButtonFinishEvolutioning;
    public UILabel LabelFinishEvolutioningCrystalNumber;
    /// <summary>
    /// Star icons cloned from ObjStarModel by InitStar. They are destroyed and rebuilt on each
    /// call.
    /// </summary>
    private List<GameObject> mStars = new List<GameObject>();
    public GameObject ObjStar_1;
    public GameObject ObjStar_2;
    public GameObject ObjStar_3;
    public GameObject ObjStar_4;
    public GameObject ObjStar_5;
    public UILabel LabelStar_1;
    public UILabel LabelStar_2;
    public UILabel LabelStar_3;
    public UILabel LabelStar_4;
    public UILabel LabelStar_5;
    public UITable TableProperty;
    public UILabel LabelHealth;
    public UILabel LabelDamage;
    public UILabel LabelTreatment;
    public UILabel LabelMagicDamage;
    public UILabel LabelDefense;
    public UILabel LabelMagicDefense;
    public UILocalize LocalizeRange;
    public UILocalize LocalizeReload;
    public UILocalize LocalizeFavoriteTarget;
    public UILocalize LocalizeDamageType;
    public UILocalize LocalizeSpeed;
    public UISprite SpriteHeroType;
    public UILocalize LocalizeHeroType;
    public UILocalize LocalizeInfo;
    public GameObject ObjEvolutionTips_1;
    public GameObject ObjEvolutionTips_2;
    public UILabel LabelSpiritTime;
    public HeroSkillIcon IconActiveSkill;
    public HeroSkillIcon IconPassiveSkill_1;
    public HeroSkillIcon IconPassiveSkill_2;
    public HeroSkillIcon IconPassiveSkill_3;
    public HeroSkillIcon IconPassiveSkill_4;
    public UIButton ButtonLearnSkill;
    public UIButton ButtonSkillList;
    public UIToggle ToggleUpgrade;
    public UIButton ButtonExpAdd_1;
    public UILocalize LocalizeExpAddDes_1;
    public UILabel LabelExpAdd_1Cost;
    public UISprite ExpSprite_1;
    public UIButton ButtonExpAdd_2;
    public UILocalize LocalizeExpAddDes_2;
    public UILabel LabelExpAdd_2Cost;
    public UISprite ExpSprite_2;
    public UIButton ButtonExpAdd_3;
    public UILocalize LocalizeExpAddDes_3;
    public UILabel LabelExpAdd_3Cost;
    public UISprite ExpSprite_3;
    public Animation AnimationEvolutionComplete;
    public UIButton ButtonOk;
    public UIButton ButtonShare;
    public UILabel LabelShareReward;
    public UILabel LabelHeroName;
    public Transform PhotoShareCenter;
    public UITable TableEProperty;
    public UILabel LabelEHealth;
    public UILabel LabelEHealthAdd;
    public UILabel LabelEDamage;
    public UILabel LabelEDamageAdd;
    public UILocalize LocalizeERange;
    public UILocalize LocalizeEReload;
    public UILocalize LocalizeEFavoriteTarget;
    public UILocalize LocalizeEDamageType;
    /// <summary>
    /// On the first InitBaseInfo the preview is placed at PhotoCenter's position with a fixed scale
    /// and no parent. On later calls it is parented to PhotoCenter and copies PhotoCenter's scale.
    /// </summary>
    private bool mIsFirst = true;
    /// <summary>
    /// One-shot callback. PresentData invokes it when the evolution timer runs out, and then clears
    /// it. OnclickEvolution sets it, and finishing the evolution instantly clears it.
    /// </summary>
    private Action Time2SendEvolutionFinish;

    /// <summary>
    /// Wires every button once, when the component wakes. The four passive skill icons share one
    /// handler, which receives the icon that was clicked.
    /// </summary>
    private void Awake()
    {
        ButtonBack.onClick.Add(new EventDelegate(OnclickBack));
        ButtonSkillList.onClick.Add(new EventDelegate(OnclickSkillList));
        ButtonExpAdd_1.onClick.Add(new EventDelegate(OnclickExpAdd_1));
        ButtonExpAdd_2.onClick.Add(new EventDelegate(OnclickExpAdd_2));
        ButtonExpAdd_3.onClick.Add(new EventDelegate(OnclickExpAdd_3));
        ButtonAddStar.onClick.Add(new EventDelegate(OnclickAddStar));
        ButtonEvolution.onClick.Add(new EventDelegate(OnclickEvolution));
        ButtonFinishEvolutioning.onClick.Add(new EventDelegate(OnclickFinishEvolutioning));
        ButtonLearnSkill.onClick.Add(new EventDelegate(OnclickLearnSkill));
        ButtonShare.onClick.Add(new EventDelegate(OnclickShare));
        // Closing the skill learn panel restores the preview model's idle animation.
        HeroSkillLearnPanel.ButtonBack.onClick.Add(new EventDelegate(OnclickWindows2Back));
        ButtonOk.onClick.Add(new EventDelegate(OnclickOk));
        // Each icon passes itself to OnclickSkillUpgrade, so one handler serves all four slots.
        IconPassiveSkill_1.mActionUpgrade = new Action<HeroSkillIcon>(OnclickSkillUpgrade);
        IconPassiveSkill_2.mActionUpgrade = new Action<HeroSkillIcon>(OnclickSkillUpgrade);
        IconPassiveSkill_3.mActionUpgrade = new Action<HeroSkillIcon>(OnclickSkillUpgrade);
        IconPassiveSkill_4.mActionUpgrade = new Action<HeroSkillIcon>(OnclickSkillUpgrade);
    }

    public override void BeforeShow()
    {
        // Registers the panel as open. BeforeHidden calls ClosedUI to undo this.
        GameApp.GameGui.OpenedUI(gameObject);
        if (GetComponent<Animation>() != null)
        {
            GetComponent<Animation>().enabled = true;
        }
        // When the open attributes contain "Hidden", the back button is hidden and ReturnBack
        // closes this panel instead of opening battle prepare.
        if (Attribute.Contains("Hidden"))
        {
            ButtonBack.gameObject.SetActive(false);
        }
        else
        {
            ButtonBack.gameObject.SetActive(true);
        }
        // ParamS must hold a Hero, because InitHero reads mHero straight away.
        mHero = (Hero)ParamS;
        // Chinese uses the HeroExpIcon2 sprite; every other language uses HeroExpIcon.
        if (GameApp.msLanguage != LanguageType.Chinese)
        {
            ExpShow.spriteName = "HeroExpIcon";
        }
        else
        {
            ExpShow.spriteName = "HeroExpIcon2";
        }
        // Builds all sections before the tab toggles are reset below.
        InitHero();
        // Each child toggle is switched on only if it is named "ToggleInfo", so the panel opens on
        // that tab. Every toggle click runs InitHero again so the chosen tab shows current data.
        // The handler is assigned with =, so showing the panel again replaces the previous handler
        // instead of adding another.
        UIToggle[] componentsInChildren = GetComponentsInChildren<UIToggle>();
        if (componentsInChildren != null)
        {
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                bool isInfoToggle = string.Equals("ToggleInfo", componentsInChildren[i].name);
                componentsInChildren[i].Set(isInfoToggle);
                UIEventListener.Get(componentsInChildren[i].gameObject).onClick =
                    delegate(GameObject go)
                    {
                        InitHero();
                    };
            }
        }
    }
    /// <summary>
    /// Per-update work, skipped entirely while no owned hero is shown.
    /// </summary>
    public override void PresentData(float elapsed)
    {
        if (mHero != null && mIsHasHero)
        {
            // While an evolution runs, the remaining time and the crystal price to skip it are
            // refreshed on each pass.
            if (mEvolutionState == EHeroEvolutionStateType.Evolutioning)
            {
                // For example, a value of 90 is formatted by GameWorld.GetTimeString, and the
                // crystal label shows GameWorld.TimeCostCrystal(90).
                int evolutionTimeLeft = mHero.GetEvolutionTimeLeft();
                if (evolutionTimeLeft > 0)
                {
                    LabelEvolutioningTimeLeft.text = GameWorld.GetTimeString(evolutionTimeLeft);
                    LabelFinishEvolutioningCrystalNumber.text = GameWorld.TimeCostCrystal(evolutionTimeLeft) + "";
                }
                else
                {
                    // When the time left reaches zero or below, InitHero re-reads the hero's
                    // evolution state. The callback fires once and is then cleared.
                    InitHero();
                    if (Time2SendEvolutionFinish != null)
                    {
                        Time2SendEvolutionFinish();
                        Time2SendEvolutionFinish = null;
                    }
                }
            }
            // The feed is applied only after the animation stops, so the animation plays before
            // the numbers change.
            if (mIsCheckUpgrade && AnimationUpgrade.isPlaying==false)//当强化动画播完
            {
                int uitemId = -1;
                ECurrencyType extraCurrencyType = ECurrencyType.Invalid;
                // Maps the pending tier to an item id. Tier 4 has no item: it leaves uitemId at -1
                // and uses Blood1 directly.
                if (m_pendingAnimationType == 1)
                {
                    uitemId = CommonSettings.HeroConfigs.Upgrade1ItemID;
                    extraCurrencyType = GameApp.ItemSystem.GetItemCostCurrencyType(uitemId);
                }
                else if (m_pendingAnimationType == 2)
                {
                    uitemId = CommonSettings.HeroConfigs.Upgrade2ItemID;
                    extraCurrencyType = GameApp.ItemSystem.GetItemCostCurrencyType(uitemId);
                }
                else if (m_pendingAnimationType == 3)
                {
                    uitemId = CommonSettings.HeroConfigs.Upgrade3ItemID;
                    extraCurrencyType = GameApp.ItemSystem.GetItemCostCurrencyType(uitemId);
                }
                else if (m_pendingAnimationType == 4)
                {
                    extraCurrencyType = ECurrencyType.Blood1;
                }
                // The devour type comes from the currency type, not from the tier. Cost and
                // experience are then both looked up for that devour type.
                EDevourType eType = HeroSystem.GetDevourTypeFromCostCurrencyType(extraCurrencyType);
                int CoutPrice = GameApp.HeroSystem.GetUpgradeCost(eType);
                int expPerUse = GameApp.HeroSystem.GetUpgradeExp(eType);
                // The activity buff is added as a fraction. For example, a base of 100 with a buff
                // of 0.25 gives 125; with 0.333 it gives 133.3, which truncates to 133.
                expPerUse = (int)(expPerUse * (1 + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.DevourExpBuff)));
                // Stays false for any other currency, including Invalid when no tier is pending.
                // In that case no experience is added.
                bool finalResult = false;
                switch (extraCurrencyType)
                {
                    case ECurrencyType.HeroExpPotion_1:
                    case ECurrencyType.HeroExpPotion_2:
                    case ECurrencyType.HeroExpPotion_3:
                        // Potion tiers remove CoutPrice copies of the tier's item from the
                        // inventory.
                        finalResult = GameApp.ItemSystem.DeleteItem(uitemId, CoutPrice);
                        break;
                    case ECurrencyType.Blood1:
                        // The blood tier deducts CoutPrice from the town's resources under the
                        // reason "unknow".
                        finalResult = GameApp.GameWorld.PlayerTown.ReductResources(extraCurrencyType, CoutPrice, "unknow");
                        break;
                }

                //提升经验值
                if (mHero != null && finalResult)
                {
                    // Runs only when the spend succeeded: the devour counter rises, then
                    // experience is added to the hero.
                    GameApp.HeroSystem.IncreaseDevourCount();
                    mHero.AddExp(expPerUse);

                    //100018 5 英雄升级
                    GameApp.TaskSystem.AddPoint(ETaskType.HeroExpAdd, 0, 1);

                    //更新UI
                    InitUpgrade();
                    // InitUpgrade refreshes the feed controls, and InitHero then rebuilds the
                    // whole panel with the new level and experience.
                    InitHero();
                }
                // Cleared whether or not the spend succeeded, so the feed buttons accept clicks
                // again.
                mIsCheckUpgrade = false;
            }
        }
    }
    /// <summary>
    /// Unregisters the panel and drops the hero reference, so PresentData does nothing until the
    /// next BeforeShow.
    /// </summary>
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        mHero = null;
        // Destroys the main preview. The completion popup and the four feed animation sprites are
        // hidden so they do not show on the next open.
        if (PhotoModel != null)
        {
            Destroy(PhotoModel);
            PhotoModel = null;
        }
        AnimationEvolutionComplete.gameObject.SetActive(false);
        SpriteAnimation_exp1.gameObject.SetActive(false);
        SpriteAnimation_exp2.gameObject.SetActive(false);
        SpriteAnimation_exp3.gameObject.SetActive(false);
        spriteAnimation_bloodStone.gameObject.SetActive(false);

    }
    /// <summary>
    /// If the back button is visible, plays its press animation and opens battle prepare. Otherwise
    /// the Hero panel closes. Returns true in both cases.
    /// </summary>
    public override bool ReturnBack()
    {
        if (ButtonBack.gameObject.activeInHierarchy)
        {
            ButtonBack.GetComponent<UIPlayAnimation>().Play(true, false);
            OnclickBack();
        }
        else
        {
            GameApp.GameGui.CloseUI(EUiPanel.Hero);
        }
        return true;
    }
    /// <summary>
    /// Full refresh. mIsHasHeroAdd is reset first because InitBaseInfo and InitProperty only ever
    /// set it to true.
    /// </summary>
    public void InitHero()
    {
        mIsHasHeroAdd = false;
        // Ownership means the town's Heroes dictionary has this HeroType. Every later step in this
        // method depends on that result.
        mIsHasHero = GameApp.GameWorld.PlayerTown.Heroes.ContainsKey(mHero.mMonsterTemplate.HeroType);
        InitBaseInfo();
        InitProperty();
        if (mIsHasHero)
        {
            EHeroEvolutionStateType type = mHero.GetEvolutionState();
            InitEvolutionInfo(type);
            // The learn skill button appears only for an owned hero whose EvolutionLevel is above
            // 1.
            ButtonLearnSkill.gameObject.SetActive((mHero.EvolutionLevel > 1 ? true : false));
        }
        else
        {
            // A hero the player does not own is shown as LessLevel, which hides both the evolution
            // and evolving blocks.
            InitEvolutionInfo(EHeroEvolutionStateType.LessLevel);
            ButtonLearnSkill.gameObject.SetActive(false);
        }
        // InitSkillsInfo and InitUpgrade rely on mIsHasHero as set above. InitShareInfo copies the
        // name label that InitBaseInfo set.
        InitSkillsInfo();
        InitUpgrade();
        InitShareInfo();
        HeroSkillLearnPanel.UpdateBloodNumber();
    }
    /// <summary>
    /// Fills the name, level, experience, HP, stars, 3D preview, rest and evolution markers, spirit
    /// timer, description and the add-star button.
    /// </summary>
    private void InitBaseInfo()
    {
        //HERO BASE INFO
        LocalizeName.SetKey(mHero.mMonsterTemplate.ExtendTemplate.NameKey);

        // The float cast avoids integer division. For example, 300 experience out of 1200 gives
        // 0.25 instead of 0.
        SliderExp.value = mHero.mExperience / (float)mHero.mMonsterTemplate.UpgradeEXP;
        LabelExpValue.text = mHero.mExperience + "/" + mHero.mMonsterTemplate.UpgradeEXP;
        LabelLevelValue.text = mHero.mMonsterTemplate.Level + "";
        // An UpdateTo of 0 means the template has no next level: the max marker is shown, the
        // experience text is hidden, and the evolution label uses the level-max key.
        if (mHero.mMonsterTemplate.UpdateTo == 0)
        {
            ObjLevelMax.SetActive(true);
            LabelExpValue.gameObject.SetActive(false);
            LocalizeEvolution.SetKey("EvolveButton_LevelMax");
        }
        else
        {
            ObjLevelMax.SetActive(false);
            LabelExpValue.gameObject.SetActive(true);
            LocalizeEvolution.SetKey("Evolution");
        }

        // f_Hp is a multiplier, so subtracting 1 leaves the extra fraction; for example, 1.2
        // becomes 0.2. The bonus applies only while SpiritStartTime is positive.
        float spiritBuffDValue = 0f;
        if (mHero.SpiritStartTime > 0)
        {
            spiritBuffDValue = CommonSettings.SpiritEffects.f_Hp - 1;
        }
        float HpAddPercent = BufferManager.GetInstance().GetHpAddPercent(EObjectType.Hero, mHero.mMonsterTemplate.ExtendTemplate.Type);
        // The bonus is health times the sum of the buff and spirit fractions. For example, 1000 ×
        // (0.1 + 0.2) = 300, shown as "+300".
        int healthAdd = (int)(mHero.HealthValue * (HpAddPercent + spiritBuffDValue));

        if (healthAdd > 0)
        {           
            // Both HPLabel and LabelHealth need an "AddValue" child label. If either lacks one,
            // FindChild returns null and the next call fails.
            HPLabel.transform.FindChild("AddValue").GetComponent<UILabel>().text = "+" + healthAdd + "";

            UILabel nextHH = LabelHealth.transform.FindChild("AddValue").GetComponent<UILabel>();
            nextHH.text = "+" + healthAdd + "";
            nextHH.color = AttrColor.GoodColor;
            LabelHealth.color = AttrColor.GoodColor;
        }
        else
        {
            HPLabel.transform.FindChild("AddValue").GetComponent<UILabel>().text = "";
            LabelHealth.transform.FindChild("AddValue").GetComponent<UILabel>().text = "";
            LabelHealth.color = AttrColor.NormalColor;
        }
        LabelHealth.text = mHero.HealthValue + "";
        if (!mIsHasHeroAdd)
        {
            mIsHasHeroAdd = healthAdd > 0;
        }

        // Current HP is health times the mHpLife fraction. For example, 1000 with 0.45 shows "450
        // / 1000", and the slider takes 0.45 directly.
        HPLabel.text = (int)(mHero.HealthValue * mHero.mHpLife) + " / " + mHero.HealthValue;
        HPSlider.value = mHero.mHpLife;
        InitStar(mHero.mStar);
      
        //Photo
        if (PhotoShareModel != null)
        {
            // Both models are rebuilt on every call. InitShareInfo, which InitHero runs later,
            // creates the share model again when the popup is needed.
            Destroy(PhotoShareModel);
        }
        if (PhotoModel != null)
        {
            Destroy(PhotoModel);
        }
        // A fresh copy of the template's prefab is created for each refresh.
        PhotoModel = GameApp.InstantiatePrefab(mHero.mMonsterTemplate.Model);
        if (mIsFirst)
        {
            PhotoModel.transform.position = PhotoCenter.position;
            PhotoModel.transform.localScale = new Vector3(0.002f, 0.002f, 0.2f);
            mIsFirst = false;
        }
        else
        {
            PhotoModel.transform.parent = PhotoCenter;
            PhotoModel.transform.position = PhotoCenter.position;
            PhotoModel.transform.localScale = PhotoCenter.localScale;
        }
        // Enables a child named "Horror" plus the star count, for example "Horror3" at three
        // stars, if the model has one.
        if(XUtility.FindGameObjectInChildrenRecursively(PhotoModel, "Horror" + mHero.mStar)!=null)
        {
            XUtility.FindGameObjectInChildrenRecursively(PhotoModel, "Horror" + mHero.mStar).gameObject.SetActive(true);
        }
   
        // The "Character" child is hidden in the preview.
        Transform effect = PhotoModel.transform.FindChild("Character");
        if (effect != null)
        {
            effect.gameObject.SetActive(false);
        }
        // The AnimationController is removed so the preview only runs the loop set here: Stand
        // when mState is 0, otherwise Sleep.
        Destroy(PhotoModel.GetComponent<AnimationController>());
        PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;
        PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        PhotoModel.GetComponent<Animation>().PlayQueued((mHero.mState == 0 ? "Stand" : "Sleep"), QueueMode.PlayNow);

        //healthy state
        ObjRest.SetActive(mHero.mState == 0 ? false : true);

        //evolution state
        EHeroEvolutionStateType evolutionState = mHero.GetEvolutionState();
        // Arrows mark that the hero can evolve now or is short only of currency.
        if (evolutionState == EHeroEvolutionStateType.Ready || evolutionState == EHeroEvolutionStateType.LessResource)
        {
            ObjArrows.SetActive(true);
        }
        else
        {
            ObjArrows.SetActive(false);
        }

        //other buff
        if (mHero.SpiritStartTime > 0)
        {
            // The spirit timer row shows only while SpiritStartTime is positive, and it displays
            // the remaining spirit time.
            LabelSpiritTime.parent.gameObject.SetActive(true);

            LabelSpiritTime.text = GameWorld.GetTimeString(mHero.GetSpiritTimeLeft()) + "";
        }
        else
        {
            LabelSpiritTime.parent.gameObject.SetActive(false);
        }
        // Description text key from the extended template.
        LocalizeInfo.SetKey(mHero.mMonsterTemplate.ExtendTemplate.InfomationKey);
        //ButtonAddStar
        if (GameApp.GameWorld.PlayerTown.Heroes.ContainsKey(mHero.mMonsterTemplate.HeroType)
            && mHero.mStar < CommonSettings.HeroStarConfig.StarMax)
        {
            // Adding stars is offered only for an owned hero below
            // CommonSettings.HeroStarConfig.StarMax.
            ButtonAddStar.gameObject.SetActive(true);
        }
        else
        {
            ButtonAddStar.gameObject.SetActive(false);
        }

        // Refreshes the star-experience labels after the star clones above are built.
        UpdateHeroStar();
    }

    //英雄强化按钮动画特效播跳动画
    private IEnumerator ShowModelHappy()
    {
        // Started by each feed click. After 0.7 seconds it adds MonsterColorChange to the preview;
        // the null check stops a second copy from being added.
        yield return new WaitForSeconds(0.7f);
        if (PhotoModel.GetComponent<MonsterColorChange>() == null)
        {
            PhotoModel.AddComponent<MonsterColorChange>();
        }
    }

    /// <summary>
    /// Fills the damage, healing, defense, range, reload, target, damage type, speed and hero type
    /// rows, with their bonus values.
    /// </summary>
    private void InitProperty()
    {
        // Spirit adds f_Hp - 1 to health and f_Damage - 1 to damage and healing, only while
        // SpiritStartTime is positive.
        float spiritBuffDValue = 0f;
        float spiritBuffVValue = 0f;
        if (mHero.SpiritStartTime > 0)
        {
            spiritBuffDValue = CommonSettings.SpiritEffects.f_Hp - 1;
            spiritBuffVValue = CommonSettings.SpiritEffects.f_Damage - 1;
        }
        float DamageAddPercent = BufferManager.GetInstance().GetDamageAddPercent(EObjectType.Hero, mHero.mMonsterTemplate.ExtendTemplate.Type);
        float HpAddPercent = BufferManager.GetInstance().GetHpAddPercent(EObjectType.Hero, mHero.mMonsterTemplate.ExtendTemplate.Type);

        int damageAdd;
        // Boosted health. For example, 1000 × (1 + 0.1 + 0.2) = 1300. It is passed to
        // GetHpAddQiangli, and the result is added to both the damage bonus and the healing bonus.
        int nextHealth = (int)(mHero.HealthValue * (1.0f + HpAddPercent + spiritBuffDValue));
        int fTempAdd = (int)BufferManager.GetInstance().GetHpAddQiangli(mHero.mMonsterTemplate.HeroType, nextHealth);

        // For example, damage 200 with fractions 0.1 and 0 gives 20, plus fTempAdd.
        damageAdd = (int)(mHero.DamageValue * (DamageAddPercent + spiritBuffVValue)) + fTempAdd;
        if (damageAdd > 0)
        {
            LabelDamage.transform.FindChild("AddValue").GetComponent<UILabel>().text = "+" + damageAdd + "";
            LabelDamage.color = AttrColor.GoodColor;
        }
        else
        {
            LabelDamage.transform.FindChild("AddValue").GetComponent<UILabel>().text = "";
            LabelDamage.color = AttrColor.NormalColor;
        }
       
        if (!mIsHasHeroAdd)
        {
            mIsHasHeroAdd = damageAdd > 0;
        }

        // The healing bonus uses the damage percentages, not the health ones.
        int nextTreament = (int)(mHero.mMonsterTemplate.Healing * (DamageAddPercent + spiritBuffVValue)) + fTempAdd;
        // Heroes with healing above 0 show the treatment row in place of the damage row. The other
        // row's parent is hidden.
        if(mHero.mMonsterTemplate.Healing>0)
        {
            LabelTreatment.transform.parent.gameObject.SetActive(true);
            LabelDamage.transform.parent.gameObject.SetActive(false);
            LabelTreatment.text = mHero.HealingValue + "";
            if (nextTreament > 0)
            {
                LabelTreatment.transform.FindChild("AddValue").GetComponent<UILabel>().text = "(+" + nextTreament + ")";
            }
            else
            {
                LabelTreatment.transform.FindChild("AddValue").GetComponent<UILabel>().text = "";
            }
        }
        else
        {
            LabelTreatment.transform.parent.gameObject.SetActive(false);
            LabelDamage.transform.parent.gameObject.SetActive(true);
        }
        LabelDamage.text = mHero.DamageValue + "";


        // These three rows show raw template values with no bonus.
        LabelMagicDamage.text = mHero.mMonsterTemplate.MagicDamage + "";
        LabelDefense.text = mHero.mMonsterTemplate.PhysicalDefense + "";
        LabelMagicDefense.text = mHero.mMonsterTemplate.MagicDefense + "";

        LocalizeRange.SetKey(mHero.mMonsterTemplate.RangeKey);
        LocalizeReload.SetKey(mHero.mMonsterTemplate.ReloadKey);
        LocalizeFavoriteTarget.SetKey(mHero.mMonsterTemplate.FavoriteTargetText);
        LocalizeDamageType.SetKey(mHero.mMonsterTemplate.ExtendTemplate.AttackTypeInfoKey);

        //移动速度
        int moveSpeedAdd = (int)(mHero.mMonsterTemplate.Speed * BufferManager.GetInstance().GetSpeedAddPercent(EObjectType.Hero, mHero.mMonsterTemplate.ExtendTemplate.Type));

        // The speed row hides its AddValue child. Its colour shows whether a bonus applies, and
        // its text key reflects the boosted speed.
        Transform speedValue = LocalizeSpeed.transform.FindChild("AddValue");
        if (speedValue != null)
        {
            speedValue.gameObject.SetActive(false);
        }
        if (moveSpeedAdd > 0)
        {          
            LocalizeSpeed.GetComponent<UILabel>().color = AttrColor.GoodColor;
        }
        else
        {
            LocalizeSpeed.GetComponent<UILabel>().color = AttrColor.NormalColor;
        }
        // The key is picked from the boosted speed. For example, speed 10 with a 0.25 percent
        // bonus gives an add of 2 (2.5 truncated), so the key for 12 is used.
        LocalizeSpeed.SetKey(mHero.mMonsterTemplate.GetSpeedKey(mHero.mMonsterTemplate.Speed + moveSpeedAdd));

        SpriteHeroType.spriteName = mHero.mMonsterTemplate.ExtendTemplate.AttibuteTypeSprite;
        // The key is "HeroStyle" followed by the attribute type's integer value, for example
        // "HeroStyle2".
        LocalizeHeroType.SetKey("HeroStyle" + ((int)mHero.mMonsterTemplate.ExtendTemplate.AttributeType));
        if (!mIsHasHeroAdd)
        {
            mIsHasHeroAdd = moveSpeedAdd > 0;
        }
  
        // Enabling the parent UITable lets it lay out the type row again.
        SpriteHeroType.transform.parent.GetComponent<UITable>().enabled = true;
    }
    /// <summary>
    /// Shows or hides the evolve, evolving and need-palace blocks for the given state.
    /// </summary>
    private void InitEvolutionInfo(EHeroEvolutionStateType state)
    {
        // Both tips start hidden. Only the Ready, LessResource, LessPalaceLevel and Evolutioning
        // cases turn them back on.
        ObjEvolutionTips_1.SetActive(false);
        ObjEvolutionTips_2.SetActive(false);

        // Stored so PresentData knows whether to run the countdown.
        mEvolutionState = state;
        // Evolution config indexed by the hero's current EvolutionLevel. It must have an entry for
        // that level.
        HeroEvolution hEvolution = CommonSettings.HeroEvolutions[mHero.EvolutionLevel];
        switch (state)
        {
            // The hero can evolve. The price turns white when the town can pay it and
            // CommonSettings.ColorLess when it cannot.
            case EHeroEvolutionStateType.Ready:
            case EHeroEvolutionStateType.LessResource:
                ObjEvolution.SetActive(true);
                ObjEvolutioning.SetActive(false);
                ObjTextNeedPalace.SetActive(false);
                ObjEvolutionTips_1.SetActive(true);
                ObjEvolutionTips_2.SetActive(true);

                ButtonEvolution.gameObject.SetActive(true);
                SpriteCurrencyIcon.spriteName = hEvolution.CurrencyType.ToString();
                LabelEvolutionPrice.text = hEvolution.Price + "";
                if(GameApp.GameWorld.PlayerTown.IsEnoughCurrency(hEvolution.CurrencyType, hEvolution.Price))
                {
                    LabelEvolutionPrice.color = Color.white;
                }
                else
                {
                    LabelEvolutionPrice.color = CommonSettings.ColorLess;
                }
                break;
            // The palace level is too low. The price and the required palace level are shown, but
            // the evolve button is hidden.
            case EHeroEvolutionStateType.LessPalaceLevel:
                ObjEvolution.SetActive(true);
                ObjEvolutioning.SetActive(false);
                ObjTextNeedPalace.SetActive(true);
                ObjEvolutionTips_1.SetActive(true);
                ObjEvolutionTips_2.SetActive(true);

                ButtonEvolution.gameObject.SetActive(false);
                SpriteCurrencyIcon.spriteName = hEvolution.CurrencyType.ToString();
                LabelEvolutionPrice.text = hEvolution.Price + "";
                LabelNeedPalaceLevel.text = hEvolution.PalaceLevel + "";
                if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(hEvolution.CurrencyType, hEvolution.Price))
                {
                    LabelEvolutionPrice.color = Color.white;
                }
                else
                {
                    LabelEvolutionPrice.color = CommonSettings.ColorLess;
                }
                break;
            // An evolution is running. These labels get their first values here, and PresentData
            // keeps them updated.
            case EHeroEvolutionStateType.Evolutioning:
                ObjEvolution.SetActive(false);
                ObjEvolutioning.SetActive(true);
                ObjEvolutionTips_1.SetActive(true);
                ObjEvolutionTips_2.SetActive(true);


                int timeLeft = mHero.GetEvolutionTimeLeft();
                LabelEvolutioningTimeLeft.text = GameWorld.GetTimeString(timeLeft);
                LabelFinishEvolutioningCrystalNumber.text = GameWorld.TimeCostCrystal(timeLeft) + "";
                break;
            // LessLevel hides both blocks and leaves ObjTextNeedPalace as it was.
            case EHeroEvolutionStateType.LessLevel:
                ObjEvolution.SetActive(false);
                ObjEvolutioning.SetActive(false);
                break;
            case EHeroEvolutionStateType.LevelMax:
                ObjEvolution.SetActive(false);
                ObjEvolutioning.SetActive(false);
                ObjTextNeedPalace.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Sets up the active skill icon and four passive slots, then shows two, three or four slots
    /// depending on HeroStage.
    /// </summary>
    public void InitSkillsInfo()
    {
        // The active skill icon is always set up as open, using slot index 0.
        IconActiveSkill.InitInfo(true, true, mHero.mMonsterTemplate.ActiveSkill, 0);
        HeroEvolution hEvolution = CommonSettings.HeroEvolutions[mHero.EvolutionLevel];
        if (mIsHasHero)
        {
            // Slot i+1 is open when PSkillCount is at least i+1; its id comes from GetSkillsUse if
            // that list is long enough, otherwise 0. For example, with PSkillCount 2 and skills
            // [11, 12, 13], slots 1 and 2 show 11 and 12, and slots 3 and 4 are closed with id 0.
            for (int i = 0; i < 4; i++)
            {
                bool isOpen = false;
                int skillId = 0;
                if (hEvolution.PSkillCount >= (i + 1))
                {
                    isOpen = true;
                    List<int> skillsUse = mHero.GetSkillsUse();
                    if (skillsUse.Count >= (i + 1))
                    {
                        skillId = skillsUse[i];
                    }
                }

                switch (i + 1)
                {
                    case 1:
                        IconPassiveSkill_1.InitInfo(false, isOpen, skillId, 1);
                        break;
                    case 2:
                        IconPassiveSkill_2.InitInfo(false, isOpen, skillId, 2);
                        break;
                    case 3:
                        IconPassiveSkill_3.InitInfo(false, isOpen, skillId, 3);
                        break;
                    case 4:
                        IconPassiveSkill_4.InitInfo(false, isOpen, skillId, 4);
                        break;
                }
            }

        }
        else
        {
            // A hero the player does not own shows all four passive slots closed and empty.
            IconPassiveSkill_1.InitInfo(false, false, 0, 1);
            IconPassiveSkill_2.InitInfo(false, false, 0, 2);
            IconPassiveSkill_3.InitInfo(false, false, 0, 3);
            IconPassiveSkill_4.InitInfo(false, false, 0, 4);
        }


        // HeroStage 1 shows slots 1 and 2, stage 2 adds slot 3, and stage 3 shows all four. Any
        // other value leaves slot visibility unchanged.
        if (mHero.mMonsterTemplate.ExtendTemplate.HeroStage == 1)
        {
            IconPassiveSkill_3.gameObject.SetActive(false);
            IconPassiveSkill_4.gameObject.SetActive(false);
        }
        else if (mHero.mMonsterTemplate.ExtendTemplate.HeroStage == 2)
        {
            IconPassiveSkill_3.gameObject.SetActive(true);
            IconPassiveSkill_4.gameObject.SetActive(false);
        }
        else if (mHero.mMonsterTemplate.ExtendTemplate.HeroStage == 3)
        {
            IconPassiveSkill_3.gameObject.SetActive(true);
            IconPassiveSkill_4.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Sets up the three feed tiers: experience text, sprites, costs and enabled state. It then
    /// repeats the experience and level display.
    /// </summary>
    private void InitUpgrade()
    {
        int unusedHeroUpgradeCount = GameApp.HeroSystem.UnusedHeroUpgradeCount;
        // For a hero the player does not own, the feed toggle is switched off and hidden, and the
        // method returns before any labels are touched.
        if (!mIsHasHero)
        {
            ToggleUpgrade.Set(false);
            ToggleUpgrade.gameObject.SetActive(false);
            return;
        }
        else
        {
            ToggleUpgrade.gameObject.SetActive(true);
        }

        // Activity buff fraction. For example, a tier worth 100 experience with a buffer of 0.5
        // inserts "150" into EatToEarnEXP.
        float dataBuffer = GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.DevourExpBuff);

        LocalizeExpAddDes_1.SetKey("EatToEarnEXP", new object[] { ((int)(GameApp.HeroSystem.GetUpgradeExp(EDevourType.Normal) * (1 + dataBuffer))).ToString() });
        LocalizeExpAddDes_2.SetKey("EatToEarnEXP", new object[] { ((int)(GameApp.HeroSystem.GetUpgradeExp(EDevourType.Advanced) * (1 + dataBuffer))).ToString() });
        LocalizeExpAddDes_3.SetKey("EatToEarnEXP", new object[] { ((int)(GameApp.HeroSystem.GetUpgradeExp(EDevourType.Master) * (1 + dataBuffer))).ToString() });


        string nExpSprite = "HeroExp_01";
        string aExpSprite = "HeroExp_02";
        string mExpSprite = "HeroExp_03";

        string extraCurrencyIcon = ECurrencyType.Blood1.ToString();

        if (null != ExpSprite_1) ExpSprite_1.spriteName = nExpSprite;
        if (null != ExpSprite_2) ExpSprite_2.spriteName = aExpSprite;
        if (null != ExpSprite_3) ExpSprite_3.spriteName = mExpSprite;

        // Cost labels are filled even when no feeds remain.
        SetUILabelContent(LabelExpAdd_1Cost,
            GameApp.HeroSystem.GetUpgradeCost(EDevourType.Normal).ToString());
        SetUILabelContent(LabelExpAdd_2Cost,
            GameApp.HeroSystem.GetUpgradeCost(EDevourType.Advanced).ToString());
        SetUILabelContent(LabelExpAdd_3Cost,
            GameApp.HeroSystem.GetUpgradeCost(EDevourType.Master).ToString());
       
        // A tier's button is enabled only while feeds remain and the inventory holds that tier's
        // cost in its item. A tier the player cannot afford shows its cost in ColorLess.
        if (unusedHeroUpgradeCount > 0)
        {
            int nNeedNum = GameApp.HeroSystem.GetUpgradeCost(EDevourType.Normal);
            if (GameApp.ItemSystem.IsEnoughItemToCost(CommonSettings.HeroConfigs.Upgrade1ItemID, nNeedNum))
            {
                LabelExpAdd_1Cost.color = Color.white;
                ButtonExpAdd_1.isEnabled = true;
            }
            else
            {
                LabelExpAdd_1Cost.color = CommonSettings.ColorLess;
                ButtonExpAdd_1.isEnabled = false;
            }

            int aNeedNum = GameApp.HeroSystem.GetUpgradeCost(EDevourType.Advanced);
            if (GameApp.ItemSystem.IsEnoughItemToCost(CommonSettings.HeroConfigs.Upgrade2ItemID, aNeedNum))
            {
                LabelExpAdd_2Cost.color = Color.white;
                ButtonExpAdd_2.isEnabled = true;
            }
            else
            {
                LabelExpAdd_2Cost.color = CommonSettings.ColorLess;
                ButtonExpAdd_2.isEnabled = false;
            }

            int mNeedNum = GameApp.HeroSystem.GetUpgradeCost(EDevourType.Master);
            if (GameApp.ItemSystem.IsEnoughItemToCost(CommonSettings.HeroConfigs.Upgrade3ItemID, mNeedNum))
            {
                LabelExpAdd_3Cost.color = Color.white;
                ButtonExpAdd_3.isEnabled = true;
            }
            else
            {
                LabelExpAdd_3Cost.color = CommonSettings.ColorLess;
                ButtonExpAdd_3.isEnabled = false;
            }

            int needNum = GameApp.HeroSystem.GetUpgradeCost(EDevourType.Epic);
        }
        else
        {
            // With no feeds left, all three buttons are disabled whatever the stock.
            ButtonExpAdd_1.isEnabled = false;
            ButtonExpAdd_2.isEnabled = false;
            ButtonExpAdd_3.isEnabled = false;
        }


        // Repeats the experience and level display so that a call right after a feed shows the new
        // values.
        SliderExp.value = mHero.mExperience / (float)mHero.mMonsterTemplate.UpgradeEXP;
        LabelExpValue.text = mHero.mExperience + "/" + mHero.mMonsterTemplate.UpgradeEXP;
        LabelLevelValue.text = mHero.mMonsterTemplate.Level + "";

        //Blood player change update
        HeroSkillLearnPanel.UpdateBloodNumber();
    }
    /// <summary>
    /// When HeroEvolution.IsNeedTips allows it for this type and level, builds and plays the
    /// evolution-complete popup; otherwise it is hidden.
    /// </summary>
    private void InitShareInfo()
    {
        if (HeroEvolution.IsNeedTips(mHero.mMonsterTemplate.HeroType, mHero.EvolutionLevel))
        {
            // The share button's visibility follows CommonSettings.IsOpenShare.
            ButtonShare.gameObject.SetActive(CommonSettings.IsOpenShare);

            // Copies the text of LocalizeName's label, so InitBaseInfo must set the key first.
            LabelHeroName.text = LocalizeName.transform.GetComponent<UILabel>().text;
            // The reward shown is the Crystal value of the share template with id 9.
            LabelShareReward.text = SocialShareTemplate.GetTemplate(9).Crystal + "";

            //Model
            PhotoShareModel = GameApp.InstantiatePrefab(mHero.mMonsterTemplate.Model);
            // The share model is parented under PhotoShareCenter and copies its position and
            // scale. It gets the same controller removal and Character hiding as the main preview.
            PhotoShareModel.transform.parent = PhotoShareCenter;
            PhotoShareModel.transform.position = PhotoShareCenter.position;
            PhotoShareModel.transform.localScale = PhotoShareCenter.localScale;
            Destroy(PhotoShareModel.GetComponent<AnimationController>());
            PhotoShareModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;
            PhotoShareModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            PhotoShareModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);

            Transform effect = PhotoShareModel.transform.FindChild("Character");
            if (effect != null)
            {
                effect.gameObject.SetActive(false);
            }

            //Animation
            StartCoroutine(WaitForVictoryAnimation());
            // WaitForVictoryAnimation, started just above, runs alongside the popup's GetHeroIn
            // animation.
            AnimationEvolutionComplete.gameObject.SetActive(true);
            AnimationEvolutionComplete.PlayQueued("GetHeroIn", QueueMode.PlayNow);

            //Property
            MonsterTemplate lastTemplate = mHero.mMonsterTemplate.LevelBeforeMonsterTemplate;
            // Compares stats with the previous level's template. For example, health going from
            // 800 to 1000 shows "800" and "+200".
            LabelEHealth.text = lastTemplate.Health + "";
            LabelEHealthAdd.text = "+" + (mHero.mMonsterTemplate.Health - lastTemplate.Health);
            // JungleDrummer shows healing with the Heal sprite. Every other hero type shows damage
            // with PhysicalAttacks.
            if (mHero.mMonsterTemplate.HeroType == EHeroType.JungleDrummer)
            {
                LabelEDamage.parent.GetComponent<UISprite>().spriteName = "Heal";
                LabelEDamage.text = lastTemplate.Healing + "";
                LabelEDamageAdd.text = "+" + (mHero.mMonsterTemplate.Healing - lastTemplate.Healing);
            }
            else
            {
                LabelEDamage.parent.GetComponent<UISprite>().spriteName = "PhysicalAttacks";
                LabelEDamage.text = lastTemplate.Damage + "";
                LabelEDamageAdd.text = "+" + (mHero.mMonsterTemplate.Damage - lastTemplate.Damage);
            }
            LocalizeERange.SetKey(mHero.mMonsterTemplate.RangeKey);
            LocalizeEReload.SetKey(mHero.mMonsterTemplate.SpeedKey);
            LocalizeEFavoriteTarget.SetKey(mHero.mMonsterTemplate.FavoriteTargetText);
            LocalizeEDamageType.SetKey(mHero.mMonsterTemplate.ExtendTemplate.AttackTypeInfoKey);

            // Repositions the table after rows change, so the layout stays current.
            TableEProperty.Reposition();
        }
        else
        {
            AnimationEvolutionComplete.gameObject.SetActive(false);
        }
    }
    private IEnumerator WaitForVictoryAnimation()
    {
        // After 1 second, enables UpGradeFx, which OnclickOk later hides. It then plays Victory,
        // waits for that clip's length, and returns to Stand.
        yield return new WaitForSeconds(1.0f);

        //特效
        UpGradeFx.SetActive(true);

        // The model is checked again after the wait because a refresh may have destroyed it, and
        // Unity's null comparison treats destroyed objects as null.
        if (PhotoShareModel != null)
        {
            PhotoShareModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            PhotoShareModel.GetComponent<Animation>().CrossFade("Victory");

            yield return new WaitForSeconds(PhotoShareModel.GetComponent<Animation>()["Victory"].length);
            if (PhotoShareModel != null)
            {
                PhotoShareModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                PhotoShareModel.GetComponent<Animation>().CrossFade("Stand");
            }
            else
            {
                Debug.Log("-------------------------------PhotoShareModel is null");
            }
        }
    }
    /// <summary>
    /// Destroys the previous clones, hides the template, and creates one clone per star under the
    /// template's parent. For example, 3 stars give three clones; 0 gives none.
    /// </summary>
    private void InitStar(int star)
    {
        foreach (GameObject starModel in mStars)
        {
            Destroy(starModel);
        }
        mStars.Clear();
        ObjStarModel.SetActive(false);
        for (int i = 0; i < star; i++)
        {
            // Each clone starts at the template's position and scale. TableStar.Reposition then
            // lays them out.
            GameObject starModel = GameObject.Instantiate(ObjStarModel, ObjStarModel.transform.position, Quaternion.identity);
            starModel.transform.parent = ObjStarModel.transform.parent;
            starModel.transform.localScale = ObjStarModel.transform.localScale;
            starModel.SetActive(true);
            mStars.Add(starModel);
        }
        TableStar.Reposition();
    }
    /// <summary>
    /// ObjStar_n is visible for every n up to the star count. The StarExp/HeroStarExpMax text goes
    /// on the label after the last star reached. For example, at 2 stars "40/100" shows on
    /// LabelStar_3; at 5 stars no label is shown.
    /// </summary>
    private void UpdateHeroStar()
    {
        int star = mHero.mStar;
        string text = mHero.StarExp + "/" + mHero.HeroStarExpMax;

        ObjStar_1.SetActive(star >= 1);
        ObjStar_2.SetActive(star >= 2);
        ObjStar_3.SetActive(star >= 3);
        ObjStar_4.SetActive(star >= 4);
        ObjStar_5.SetActive(star >= 5);
        LabelStar_1.gameObject.SetActive(false);
        LabelStar_2.gameObject.SetActive(false);
        LabelStar_3.gameObject.SetActive(false);
        LabelStar_4.gameObject.SetActive(false);
        LabelStar_5.gameObject.SetActive(false);
        if (star == 0)
        {
            LabelStar_1.gameObject.SetActive(true);
            LabelStar_1.text = text;
        }
        else if (star == 1)
        {
            LabelStar_2.gameObject.SetActive(true);
            LabelStar_2.text = text;
        }
        else if (star == 2)
        {
            LabelStar_3.gameObject.SetActive(true);
            LabelStar_3.text = text;
        }
        else if (star == 3)
        {
            LabelStar_4.gameObject.SetActive(true);
            LabelStar_4.text = text;
        }
        else if (star == 4)
        {
            LabelStar_5.gameObject.SetActive(true);
            LabelStar_5.text = text;
        }
        else if (star == 5)
        {
            Debug.Log("Max!!!!");
        }
    }

    /// <summary>
    /// Leaves for battle prepare in HeroThrone mode.
    /// </summary>
    private void OnclickBack()
    {
        GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.HeroThrone);
    }
    /// <summary>
    /// Blood tier feed. It follows the same flow as the item tiers, but it checks the Blood1
    /// currency against the Epic cost and records tier 4.
    /// </summary>
    private void OnclickExpBloodStone()
    {
        // Ignored while a previous feed is still waiting for its animation.
        if (mIsCheckUpgrade == true)
        {
            return;
        }

        EHeroEvolutionStateType heroEvoluteState = mHero.GetEvolutionState();
        // Feeding is allowed only in the LessLevel state. Every other state opens a one-button
        // window with the Devour_Failed_LevelMax key.
        if (heroEvoluteState == EHeroEvolutionStateType.LessLevel)
        {
            // With no feeds left, a one-button window opens with the key "Alert31".
            if (GameApp.HeroSystem.UnusedHeroUpgradeCount > 0)
            {
                int itemID = CommonSettings.HeroConfigs.Upgrade4ItemID;

                int needNumBlood = GameApp.HeroSystem.GetUpgradeCost(EDevourType.Epic);
                if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Blood1, needNumBlood))
                {
                    // Nothing is spent here; PresentData deducts the blood after the HeroEatExp1
                    // animation ends.
                    StartCoroutine(ShowModelHappy());
                    AnimationUpgrade.enabled = true;
                    AnimationUpgrade.PlayQueued("HeroEatExp1", QueueMode.PlayNow);
                    mIsCheckUpgrade = true;

                    //发送开始升级的消息
                    m_pendingAnimationType = 4;
                    // The tier is recorded before the request is sent, so PresentData spends the
                    // same tier the server was told about.
                    GameApp.GameWorld.SendDevourHero(mHero.mMonsterTemplate.Type, 4);
                }
                else
                {
                    GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
                }
            }
            else
            {
                XTable table = new XTable();
                table["Key"] = "Alert" + 31;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
            }
        }
        else
        {
            XTable table = new XTable();
            table["Key"] = "Devour_Failed_LevelMax";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
        }
    }
    /// <summary>
    /// Normal tier feed, using Upgrade1ItemID and the HeroEatExp2 animation. It records tier 1.
    /// </summary>
    private void OnclickExpAdd_1()
    {
        if (mIsCheckUpgrade == true)
        {
            return;
        }

        EHeroEvolutionStateType heroEvoluteState = mHero.GetEvolutionState();
        if (heroEvoluteState == EHeroEvolutionStateType.LessLevel)
        {
            if (GameApp.HeroSystem.UnusedHeroUpgradeCount > 0)
            {
                int itemID = CommonSettings.HeroConfigs.Upgrade1ItemID;

                int itemNum = GameApp.HeroSystem.GetUpgradeCost(EDevourType.Normal);
                // The stock is only checked here. PresentData removes the items once the animation
                // ends.
                if (GameApp.ItemSystem.IsEnoughItemToCost(itemID, itemNum))
                {
                    StartCoroutine(ShowModelHappy());
                    AnimationUpgrade.enabled = true;
                    AnimationUpgrade.PlayQueued("HeroEatExp2", QueueMode.PlayNow);
                    mIsCheckUpgrade = true;

                    //发送开始升级的消息
                    m_pendingAnimationType = 1;
                    // The server is sent the template Type with tier 1.
                    GameApp.GameWorld.SendDevourHero(mHero.mMonsterTemplate.Type, 1);
                }
                else
                {
                    GameApp.GameGui.AddTips(ETipsType.NotEnoughExp1);
                }
            }
            else
            {
                XTable table = new XTable();
                table["Key"] = "Alert" + 31;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
            }
        }
        else
        {
            XTable table = new XTable();
            table["Key"] = "Devour_Failed_LevelMax";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
        }
    }
    /// <summary>
    /// Advanced tier feed, using Upgrade2ItemID and the HeroEatExp3 animation. It records tier 2.
    /// </summary>
    private void OnclickExpAdd_2()
    {
        if (mIsCheckUpgrade == true)
        {
            return;
        }

        EHeroEvolutionStateType heroEvoluteState = mHero.GetEvolutionState();
        if (heroEvoluteState == EHeroEvolutionStateType.LessLevel)
        {
            if (GameApp.HeroSystem.UnusedHeroUpgradeCount > 0)
            {
                int itemID = CommonSettings.HeroConfigs.Upgrade2ItemID;
                int itemNum = GameApp.HeroSystem.GetUpgradeCost(EDevourType.Advanced);
                // Too few items shows the NotEnoughExp2 tip and leaves mIsCheckUpgrade unset.
                if (GameApp.ItemSystem.IsEnoughItemToCost(itemID, itemNum))
                {
                    StartCoroutine(ShowModelHappy());
                    AnimationUpgrade.enabled = true;
                    AnimationUpgrade.PlayQueued("HeroEatExp3", QueueMode.PlayNow);
                    mIsCheckUpgrade = true;

                    //发送开始升级的消息
                    m_pendingAnimationType = 2;

                    GameApp.GameWorld.SendDevourHero(mHero.mMonsterTemplate.Type, 2);
                }
                else
                {
                    GameApp.GameGui.AddTips(ETipsType.NotEnoughExp2);
                }
            }
            else
            {
                XTable table = new XTable();
                table["Key"] = "Alert" + 31;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
            }
        }
        else
        {
            XTable table = new XTable();
            table["Key"] = "Devour_Failed_LevelMax";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
        }
    }
    /// <summary>
    /// Master tier feed, using Upgrade3ItemID and the HeroEatExp4 animation. It records tier 3.
    /// </summary>
    private void OnclickExpAdd_3()
    {
        if (mIsCheckUpgrade == true)
        {
            return;
        }

        EHeroEvolutionStateType heroEvoluteState = mHero.GetEvolutionState();
        if (heroEvoluteState == EHeroEvolutionStateType.LessLevel)
        {
            if (GameApp.HeroSystem.UnusedHeroUpgradeCount > 0)
            {
                int itemID = CommonSettings.HeroConfigs.Upgrade3ItemID;
                int itemNum = GameApp.HeroSystem.GetUpgradeCost(EDevourType.Master);
                // Too few items shows the NotEnoughExp3 tip and leaves mIsCheckUpgrade unset.
                if (GameApp.ItemSystem.IsEnoughItemToCost(itemID, itemNum))
                {
                    StartCoroutine(ShowModelHappy());
                    AnimationUpgrade.enabled = true;
                    AnimationUpgrade.PlayQueued("HeroEatExp4", QueueMode.PlayNow);
                    mIsCheckUpgrade = true;

                    //发送开始升级的消息
                    m_pendingAnimationType = 3;
                    GameApp.GameWorld.SendDevourHero(mHero.mMonsterTemplate.Type, 3);
                }
                else
                {
                    GameApp.GameGui.AddTips(ETipsType.NotEnoughExp3);
                }
            }
            else
            {
                XTable table = new XTable();
                table["Key"] = "Alert" + 31;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
            }
        }
        else
        {
            XTable table = new XTable();
            table["Key"] = "Devour_Failed_LevelMax";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
        }
    }
    /// <summary>
    /// Opens the add-star screen with this HeroType and IsUpgrade set to 1, then closes this panel.
    /// </summary>
    private void OnclickAddStar()
    {
        XTable table = new XTable();
        table["HeroType"] = (int)mHero.mMonsterTemplate.HeroType;
        table["IsUpgrade"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.HeroAddStarPrepare, table);
        GameApp.GameGui.CloseUI(EUiPanel.Hero);


    }
    /// <summary>
    /// A palace below the required level does nothing. If the town can pay, the price is deducted
    /// under "evolve_hero"; only when that succeeds does the evolution start, the display update
    /// and the server get the request.
    /// </summary>
    private void OnclickEvolution()
    {
        HeroEvolution hEvolution = CommonSettings.HeroEvolutions[mHero.EvolutionLevel];
        if (GameApp.GameWorld.PlayerTown.PalaceLevel >= hEvolution.PalaceLevel)
        {
            if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(hEvolution.CurrencyType, hEvolution.Price))
            {
                if (GameApp.GameWorld.PlayerTown.ReductResources(hEvolution.CurrencyType, hEvolution.Price, "evolve_hero"))
                {
                    mHero.StartEvolution();
                    EHeroEvolutionStateType type = mHero.GetEvolutionState();
                    // The hero's state has just changed, so the evolution block switches to the
                    // countdown view at once.
                    InitEvolutionInfo(type);

                    HeroSkillLearnPanel.UpdateBloodNumber();

                    GameApp.GameWorld.SendEvoluteHero(mHero.mMonsterTemplate.Type);
                    // Arms the one-shot callback that PresentData runs when the timer expires.
                    Time2SendEvolutionFinish = ()=>{
                    };
                }
            }
            else if (hEvolution.CurrencyType == ECurrencyType.Gold
                || hEvolution.CurrencyType == ECurrencyType.Meat
                || hEvolution.CurrencyType == ECurrencyType.Blood1)
            {
                XTable table = new XTable();
                table["Type"] = 1;
                // Gold, meat or blood shortfalls open the crystal exchange window, keyed by
                // currency name with the amount from ResourcesDvalue. OnclickEvolution is passed
                // as its callback so a confirm retries the evolution.
                table[hEvolution.CurrencyType.ToString()] = GameApp.GameWorld.PlayerTown.ResourcesDvalue(hEvolution.CurrencyType, hEvolution.Price);
                table["Action"] = (int)EResourceAction.HeroEvolution;
                table["TemplateId"] = 0;
                GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, table, OnclickEvolution);
            }
            else
            {
                // Any other currency the player cannot afford shows the NoMoreBlood tip.
                GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
            }
        }
    }
    private void OnclickFinishEvolutioning()
    {
        // Crystal price to finish the remaining time at once.
        int crystal = GameWorld.TimeCostCrystal(mHero.GetEvolutionTimeLeft());
        // A price of 1 or more asks for confirmation in a type-6 crystal window, which calls
        // OnclickFinishEvolutioningOk.
        if (crystal >= 1)
        {
            XTable table = new XTable();
            table["Type"] = 6;
            table["Crystal"] = crystal;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, table, OnclickFinishEvolutioningOk);
        }
        else
        {
            // A price below 1 finishes at once if the town has that many crystals; otherwise the
            // get-crystal window opens.
            if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, crystal))
            {
                // The callback is cleared so PresentData does not fire it after the evolution is
                // finished directly.
                if (Time2SendEvolutionFinish != null) { Time2SendEvolutionFinish = null; }
                mHero.FinishEvolutioningNow();
            }
            else
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
        }
    }
    /// <summary>
    /// Confirm callback from the crystal window. It clears the pending callback and finishes the
    /// evolution.
    /// </summary>
    private void OnclickFinishEvolutioningOk()
    {
        if (Time2SendEvolutionFinish != null) { Time2SendEvolutionFinish = null; }
        mHero.FinishEvolutioningNow();
    }
    private void OnclickLearnSkill()
    {
        // Hands the hero and this controller to the skill learn panel.
        HeroSkillLearnPanel.InitInfo(mHero, this);
    }
    private void OnclickShare()
    {
        // When CommonSettings.IsKakaoChannel is set, the button is hidden as soon as sharing
        // starts.
        if (CommonSettings.IsKakaoChannel)
        {
            ButtonShare.gameObject.SetActive(false);
        }
        // Shares the template Type as a string with the hero name. On a successful result the
        // button is hidden.
        GameApp.ActivitiesSystem.Share(EShareType.HeroEvolutionFinish, mHero.mMonsterTemplate.ExtendTemplate.Type + "",
           (result) =>
           {
               if (result == true)
               {
                   ButtonShare.gameObject.SetActive(false);
               }
           }, LabelHeroName.text);
    }
    private void OnclickWindows2Back()
    {
        // Restarts the Stand or Sleep loop when the skill learn panel closes, but only if a
        // preview exists.
        if (PhotoModel != null)
        {
            PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;
            PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            PhotoModel.GetComponent<Animation>().PlayQueued((mHero.mState == 0 ? "Stand" : "Sleep"), QueueMode.PlayNow);
        }
    }
    private void OnclickOk()
    {
        // Hides the effect that WaitForVictoryAnimation enables.
        UpGradeFx.SetActive(false);

    }
    private void OnclickBlood()
    {

    }
    private void OnclickSkillList()
    {
        // Opens the skill list for this hero, using HeroType as an integer Id.
        XTable table = new XTable();
        table["Id"] = (int)mHero.mMonsterTemplate.HeroType;
        GameApp.GameGui.OpenUI(EUiPanel.SkillList, table);
    }

    private void OnclickSkillUpgrade(HeroSkillIcon icon)
    {
        // The clicked icon's passive template gives the upgrade price. If the town cannot pay it,
        // the NoMoreKeys tip shows and nothing changes.
        PassiveSkillTemplate pTemplate = PassiveSkillTemplate.GetTemplate(icon.mSkillId);
        if(GameApp.GameWorld.PlayerTown.IsEnoughCurrency(pTemplate.UpgradeValue) == false)
        {
            GameApp.GameGui.AddTips(ETipsType.NoMoreKeys);
            return;
        }
        // The id is captured before UpgradeSkill and UpdateSkillInfo run. The server message uses
        // this id, not newSkillId.
        int oldSkillId = icon.mSkillId;
        int newSkillId = mHero.UpgradeSkill(icon.mSkillId);
        // The icon switches to the id returned by the hero's upgrade. Blood count and server sync
        // follow.
        icon.UpdateSkillInfo(newSkillId);

        //since blood number change,update it.
        HeroSkillLearnPanel.UpdateBloodNumber();

        //send to server
        GameApp.GameWorld.SendUpgradeSkill(mHero.mMonsterTemplate.Type, oldSkillId);

    }
}
