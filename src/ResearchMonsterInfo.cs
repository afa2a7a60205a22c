/*
 * Shows the detail panel for the monster or magic chosen in the research view and starts its
 * laboratory upgrade. UpdateInfo is the entry point: it stores the chosen template and lock state.
 * It then fills either the monster node (a posed model, stat values with next-level gains and the
 * tech button) or the magic node (icon plus current and next level descriptions). The research
 * button goes through OnlickResearch, which calls SureResearch directly or, when currency is
 * short, opens the crystal window with SureResearch as its callback. Global events refresh the
 * panel when an upgrade ends, a tech changes or research starts, and Update keeps the timer and
 * button visibility in step with the laboratory.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResearchMonsterInfo : MonoBehaviour {

    public UILocalize Name;

    public UIButton ButtonResearch;

    public UISprite ResearchType;

    public UILocalize ResearchValue;

    public GameObject MonsterNode;

   

    public GameObject MagicNode;

    public Transform PhotoCenter;

    /// <summary>
    /// Model instance made for the monster being shown; UpdateInfo destroys the previous one before
    /// creating the next, and ChangeTechView uses it only while it exists.
    /// </summary>
    private GameObject PhotoModel;

    public UILabel LevelValue;

    public UILocalize Info;

    public UITable Table;

    public GameObject Health;

    public GameObject Popula;

    public UISprite CostType;

    public GameObject Cost;

    public GameObject TrainingTime;

    public GameObject Damage;

    public GameObject Treatment;

    public GameObject MagicDamage;

    public GameObject PhysicalDefense;

    public GameObject MagicDefense;

    public GameObject Speed;

    public GameObject Range;

    public GameObject FavoriteTarget;

    public GameObject DamageType;

    public GameObject TimeObject;

    public UILabel TimeValue;

    private MonsterTemplate mMonsterTemplate;

    private MagicTemplate mMagicTemplate;

    /// <summary>
    /// Lock flag given to UpdateInfo; reused whenever the panel rebuilds itself.
    /// </summary>
    private bool mIsLock;

    /// <summary>
    /// Set only when UpdateInfo makes the research button available, and otherwise keeps its
    /// previous value; OnlickResearch reads it to choose between starting research and opening the
    /// crystal window.
    /// </summary>
    private bool mIsEnoughCurrency;


    //魔法部分

    public UISprite MagicIcon;

    public UILocalize MagicLevelInfo;

    public UILocalize MagicNextLevelInfo;

    public UILabel MagicLevel;

    public UILabel MagicUpgradeTime;

    /// <summary>
    /// Animations on the research button, collected and disabled at Start so they run only when
    /// BackToResearch plays them.
    /// </summary>
    private List<UIPlayAnimation> mResearchAnimations = new List<UIPlayAnimation>();

    public UIButton WeaponButton;
    public UISprite WeaponIcon;

	// Use this for initialization
	void Start () {
        // Subscribed here and removed in OnDestroy, so upgrade-end refreshes still arrive while
        // the panel is disabled; the other two events are tied to OnEnable and OnDisable.
        GlobalEvent.MonsterUpdateEnd += LevelUpEnd;
        ButtonResearch.onClick.Add(new EventDelegate(OnlickResearch));
        foreach (var ani in  ButtonResearch.GetComponents<UIPlayAnimation>())
        {
            mResearchAnimations.Add(ani);
            ani.enabled = false;
        }

        WeaponButton.onClick.Add(new EventDelegate(OnclickWeapon));
	}
	
	// Update is called once per frame
	void Update () {

        // Each frame that this panel's monster is the one being upgraded, the upgrade time label
        // is replaced with the time left, truncated by the int cast.
        Laboratory laboratory = GameApp.GameWorld.CurrentTown.Laboratory;

        if (mMonsterTemplate != null && laboratory.CurrentLevelUpMonster == mMonsterTemplate)
        {
            TimeValue.text = GameWorld.GetTimeString((int)laboratory.LevelUpTimeLeft, false);
        }

        // For an upgradable monster the button may show only when the laboratory is idle and the
        // monster is unlocked. When that becomes true while the button is hidden, the whole panel
        // is rebuilt so price and currency check are current; otherwise visibility just follows
        // canResearch. Magic entries are not handled in this block.
        if (mMonsterTemplate != null && mMonsterTemplate.UpdateTo != 0)
        {

            bool canResearch = !GameApp.GameWorld.CurrentTown.Laboratory.IsResearching && !mIsLock;
            if (canResearch && !ButtonResearch.gameObject.activeSelf)
            {
                UpdateInfo(mMonsterTemplate, mMagicTemplate, mIsLock);
            }
            else
            {
                ButtonResearch.gameObject.SetActive(canResearch);
            }
        }

	}

    void OnEnable()
    {
        // Rebuilds from the stored templates when the panel is shown again, so costs and research
        // state reflect changes made while it was hidden; before the first UpdateInfo nothing is
        // rebuilt.
        if (mMonsterTemplate != null || mMagicTemplate != null)
        {
            UpdateInfo(mMonsterTemplate, mMagicTemplate,mIsLock);
        }
        GlobalEvent.StartResearchMonster += BackToResearch;
        GlobalEvent.MonsterTechChanged += ChangeTechView;
    }
    void OnDisable()
    {
        GlobalEvent.StartResearchMonster -= BackToResearch;
        GlobalEvent.MonsterTechChanged -= ChangeTechView;
    }

    void OnDestroy()
    {
        GlobalEvent.MonsterUpdateEnd -= LevelUpEnd;
    }

    /// <summary>
    /// Refreshes only when the finished upgrade has the displayed monster's type, and uses the
    /// template carried by the event, so the panel moves on to the new level; the magic template is
    /// cleared.
    /// </summary>
    void LevelUpEnd(MonsterTemplate template)
    {
        if (mMonsterTemplate != null && mMonsterTemplate.MonsterType == template.MonsterType)
        {
            UpdateInfo(template, null, mIsLock);
        }
    }

    /// <summary>
    ///   请确定有权限点击升级 才调用到这个函数 如果点击的话直接调用升级的接口
    /// </summary>
    public void UpdateInfo(MonsterTemplate monsterTemplate, MagicTemplate magicTemplate,bool isLock)
    {
        // Stores the arguments first, because Update, OnEnable and the click handlers all work
        // from them. A monster fills MonsterNode and a magic fills MagicNode; if both are non-null
        // both branches run in order, and the magic one, running last, leaves MagicNode visible.
        mMonsterTemplate = monsterTemplate;
        mMagicTemplate = magicTemplate;
        mIsLock = isLock;
        Table.enabled = true;


        if (mMonsterTemplate != null)//不是魔法就是兵
        {
            MonsterNode.SetActive(true);
            MagicNode.SetActive(false);
            #region
            if (PhotoModel != null)
            {
                Destroy(PhotoModel);
            }
            // The model is parented to PhotoCenter and takes its world position and local scale.
            PhotoModel = GameApp.InstantiatePrefab(mMonsterTemplate.Model);

            PhotoModel.transform.parent = PhotoCenter;
            
            PhotoModel.transform.position = PhotoCenter.position;

            
            PhotoModel.transform.localScale = PhotoCenter.localScale;



            // Removes the AnimationController component so that only the Animation settings below
            // drive the preview; renderer-based culling lets Unity skip animating it while it is
            // not visible.
            Object.Destroy(PhotoModel.GetComponent<AnimationController>());

            PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;



            PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;

            PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
            Town town = GameApp.GameWorld.PlayerTown;
            // The numeric Type is cast to EMonsterType so the town can apply its current tech
            // appearance for that type to the preview model.
            EMonsterType monsterType = (EMonsterType)mMonsterTemplate.Type;
            town.ChangeTechView(PhotoModel, monsterType, false);
            
            #endregion
            InitStar(monsterTemplate.Level);

            Info.SetKey(monsterTemplate.ExtendTemplate.InfomationKey);
            Name.SetKey(monsterTemplate.ExtendTemplate.NameKey);

            

            //血条区域 升级后前的差值
            CostType.spriteName = monsterTemplate.EnlistCurrencyType.ToString();


            // Gains up to the next level; they stay 0 when there is no next template, so SetValue
            // shows plain values. Health 100 with a next-level 120 shows 100 and +20.
            MonsterTemplate lvnextMonster = monsterTemplate.LevelNextMonsterTemplate;

            int health = 0;
            int popula = 0;
            int cost = 0;
            int trainingTime = 0;
            int damage = 0;
            int magicDamage = 0;
            int physicalDefence = 0;
            int magicDefence = 0;
            int treatment = 0;

            if (lvnextMonster != null)
            {
                health = lvnextMonster.Health - monsterTemplate.Health;
                popula = lvnextMonster.ExtendTemplate.Population - monsterTemplate.ExtendTemplate.Population;
                cost = lvnextMonster.EnlistCosts - monsterTemplate.EnlistCosts;
                trainingTime = lvnextMonster.EnlistTime - monsterTemplate.EnlistTime;
                damage = lvnextMonster.Damage - monsterTemplate.Damage;
                magicDamage = lvnextMonster.MagicDamage - monsterTemplate.MagicDamage;
                physicalDefence = lvnextMonster.PhysicalDefense - monsterTemplate.PhysicalDefense;
                magicDefence = lvnextMonster.MagicDefense - monsterTemplate.MagicDefense;
                treatment = lvnextMonster.Healing - monsterTemplate.Healing; 
            }
            
            

            // The bool tells whether a rise counts as good: health, damage, healing and defences
            // rise in the good colour, while population, enlist cost and training time use the bad
            // colour.
            SetValue(Health, monsterTemplate.Health, health, true);
            
            SetValue(Popula, monsterTemplate.ExtendTemplate.Population, popula, false);

            SetValue(Cost, monsterTemplate.EnlistCosts, cost, false);

            //训练时间
            SetValue(TrainingTime, monsterTemplate.EnlistTime, trainingTime, false);

            //物攻
            SetValue(Damage, monsterTemplate.Damage, damage, true);

            //治疗
            SetValue(Treatment, monsterTemplate.Healing, treatment, true);

            //魔法攻击
            SetValue(MagicDamage, monsterTemplate.MagicDamage, magicDamage, true);

            //物防
            SetValue(PhysicalDefense, monsterTemplate.PhysicalDefense, physicalDefence, true);

            //魔防
            SetValue(MagicDefense, monsterTemplate.MagicDefense, magicDefence, true);

            //速度
            Speed.SetActive(true);
            // These four rows show localisation keys rather than numbers and are always visible;
            // each needs a child named Value with a UILocalize component.
            Speed.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(monsterTemplate.SpeedKey);

            //距离
            Range.SetActive(true);
            Range.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(monsterTemplate.RangeKey);

            //喜好
            FavoriteTarget.SetActive(true);
            FavoriteTarget.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(monsterTemplate.FavoriteTargetText);

            


            DamageType.SetActive(true);
            DamageType.transform.FindChild("Value").GetComponent<UILocalize>().SetKey(monsterTemplate.ExtendTemplate.AttackTypeInfoKey);


            // Only upgradable monsters show an upgrade time and may get the research button.
            if (monsterTemplate.UpdateTo != 0)
            {
                TimeObject.SetActive(true);
                //时间
                TimeValue.text = GameWorld.GetTimeString(monsterTemplate.UpgradeTime, false);
                // The button appears only for an unlocked monster while the laboratory is idle;
                // the currency check in this block is what sets mIsEnoughCurrency for the click
                // handler.
                if (!isLock && !GameApp.GameWorld.CurrentTown.Laboratory.IsResearching)//判断权限
                {
                    ButtonResearch.gameObject.SetActive(true);

                    //研究价格类型
                    ResearchType.spriteName = monsterTemplate.UpgradeCurrencyType.ToString();

                    if (monsterTemplate.UpgradeCosts == 0)//判断价格 是不是0 ，如果是0用FREE
                    {
                        ResearchValue.SetKey("Free");
                    }
                    else
                    {
                        ResearchValue.SetKey(monsterTemplate.UpgradeCosts.ToString());
                    }

                    if (GameApp.GameWorld.CurrentTown.IsEnoughCurrency(monsterTemplate.UpgradeCurrencyType, monsterTemplate.UpgradeCosts))
                    {
                        mIsEnoughCurrency = true;
                        ResearchValue.GetComponent<UILabel>().color = Color.white;
                    }
                    else
                    {
                        mIsEnoughCurrency = false;
                        ResearchValue.GetComponent<UILabel>().color = CommonSettings.ColorLess;
                    }
                   

                }
                else
                {
                    ButtonResearch.gameObject.SetActive(false);
                }
            }
            else
            {
                TimeObject.SetActive(false);
                ButtonResearch.gameObject.SetActive(false);


            }
            // Called only in the monster branch, as it reads mMonsterTemplate's type.
            UpdateTechButton();

        }


        if (mMagicTemplate != null)//不是兵就是魔法
        {
            MonsterNode.SetActive(false);
            MagicNode.SetActive(true);

            Name.SetKey(mMagicTemplate.NameKey);
            MagicIcon.spriteName = mMagicTemplate.Face;
            MagicLevelInfo.SetKey(mMagicTemplate.InfoKey, mMagicTemplate.InfoParam);
            MagicLevel.text = mMagicTemplate.Level + string.Empty;


            if (magicTemplate.UpdateTo != 0)
            {
                // Shown here, then set again at once by the lock and idle check below.
                ButtonResearch.gameObject.SetActive(true);
                MagicUpgradeTime.parent.gameObject.SetActive(true);
                MagicUpgradeTime.text = GameWorld.GetTimeString(mMagicTemplate.UpgradeTime, false);
                if (!isLock && !GameApp.GameWorld.CurrentTown.Laboratory.IsResearching)//判断权限
                {
                    ButtonResearch.gameObject.SetActive(true);

                    //研究价格类型
                    ResearchType.spriteName = mMagicTemplate.UpgradeCurrencyType.ToString();

                  
                    ResearchValue.SetKey(mMagicTemplate.UpgradeCosts.ToString());
                    if (GameApp.GameWorld.CurrentTown.IsEnoughCurrency(mMagicTemplate.UpgradeCurrencyType, mMagicTemplate.UpgradeCosts))
                    {
                        mIsEnoughCurrency = true;
                        ResearchValue.GetComponent<UILabel>().color = Color.white;
                    }
                    else
                    {
                        mIsEnoughCurrency = false;
                        ResearchValue.GetComponent<UILabel>().color = CommonSettings.ColorLess;
                    }


                }
                else
                {
                    ButtonResearch.gameObject.SetActive(false);
                }

                // Whenever UpdateTo is non-zero, LevelNextMagicTemplate must exist, because its
                // description is read directly.
                MagicTemplate nextMagicTemplate = mMagicTemplate.LevelNextMagicTemplate;
                MagicNextLevelInfo.gameObject.SetActive(true);
                MagicNextLevelInfo.SetKey(nextMagicTemplate.InfoKey, nextMagicTemplate.InfoParam);

            }
            else
            {
                ButtonResearch.gameObject.SetActive(false);
                MagicUpgradeTime.parent.gameObject.SetActive(false);
                MagicNextLevelInfo.gameObject.SetActive(false);
            }


        }
        

    }

    /// <summary>
    /// Hides the row when both the value and the gain are 0. Otherwise it writes the value, plus
    /// the gain with a "+" prefix when it is non-zero: value 5 with gain 2 gives "5" and "+2".
    /// </summary>
    private void SetValue(GameObject obj,int value,int addValue,bool bGood)
    {
        if (value == 0 && addValue == 0)
        {
            obj.SetActive(false);
        }
        else
        {
            if (addValue == 0)
            {
                this.SetValue(obj, value + string.Empty, string.Empty, bGood);
            }
            else
            {
                this.SetValue(obj, value + string.Empty, "+" + addValue, bGood);
            }
        }
    }

    /// <summary>
    /// String-value overload with the same gain formatting; unlike the int overload it never hides
    /// the row.
    /// </summary>
    private void SetValue(GameObject obj, string value, int addValue, bool bGood)
    {
        if (addValue == 0)
        {
            this.SetValue(obj, value, string.Empty, bGood);
        }
        else
        {
            this.SetValue(obj, value, "+" + addValue, bGood);
        }
    }

    /// <summary>
    /// Needs children named Value and AddValue with UILabel components. Both labels get the same
    /// colour: normal when there is no gain, otherwise good or bad according to bGood.
    /// </summary>
    private void SetValue(GameObject obj, string value, string addValue, bool bGood)
    {
        obj.SetActive(true);
        UILabel valueLable = obj.transform.FindChild("Value").GetComponent<UILabel>();
        UILabel addValueLable = obj.transform.FindChild("AddValue").GetComponent<UILabel>();

        valueLable.text = value;
        addValueLable.text = addValue;

        //加号不能显示灰色，灰色的话也没有数值
        if (string.IsNullOrEmpty(addValue))
        {
            addValueLable.color = AttrColor.NormalColor;
            valueLable.color = AttrColor.NormalColor;
        }
        else
        {
            if (bGood)
            {
                addValueLable.color = AttrColor.GoodColor;
                valueLable.color = AttrColor.GoodColor;
            }
            else
            {
                addValueLable.color = AttrColor.BadColor;
                valueLable.color = AttrColor.BadColor;
            }
        }
        

    }

   

    /// <summary>
    /// Writes the level number as text into LevelValue.
    /// </summary>
    private void InitStar(int number)
    {
        
        LevelValue.text = number + string.Empty;
    }

    /// <summary>
    /// With the entry unlocked and enough currency, research starts unless the template is at max
    /// level. When currency is short, the crystal window opens with the shortfall from
    /// ResourcesDvalue and with SureResearch as its callback. A locked entry with enough currency
    /// does nothing.
    /// </summary>
    private void OnlickResearch()
    {
       
        if (!mIsLock && mIsEnoughCurrency)
        {
            // && binds tighter than ||, so this reads as "monster at max level" or "magic at max
            // level".
            if (mMonsterTemplate != null && mMonsterTemplate.UpdateTo == 0 || mMagicTemplate != null && mMagicTemplate.UpdateTo == 0)
                return;
            SureResearch();
        }
        else
        {
            if (!mIsEnoughCurrency)
            {
                int currencyType = 0;//货币类型
                int currencyValue = 0;//货币数量
                int templateId = 0;
                if (mMonsterTemplate != null)
                {
                    currencyType = (int)mMonsterTemplate.UpgradeCurrencyType;
                    currencyValue = mMonsterTemplate.UpgradeCosts;
                    templateId = mMonsterTemplate.TemplateID;
                }
                else if (mMagicTemplate != null)
                {
                    currencyType = (int)mMagicTemplate.UpgradeCurrencyType;
                    currencyValue = mMagicTemplate.UpgradeCosts;
                    // Magic template IDs are passed negated, while monster IDs stay positive.
                    templateId = -mMagicTemplate.TemplateID;
                }
                XTable param = new XTable();
                param["Type"] = 1;
                param["Meat"] = GameApp.GameWorld.PlayerTown.ResourcesDvalue((ECurrencyType)currencyType,currencyValue);
                param["Action"] = 2;
                param["TemplateId"] = templateId;
                GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, param,SureResearch);
            }
        }

        
    }

    /// <summary>
    /// Indexes mMonsterTechs by the shown monster's type, so a monster must be displayed when the
    /// weapon button is clicked.
    /// </summary>
    private void OnclickWeapon()
    {
        XTable param = new XTable();

        param["Tech"] = GameApp.GameWorld.PlayerTown.mMonsterTechs[mMonsterTemplate.MonsterType];
        GameApp.GameGui.OpenUI(EUiPanel.Weapon, param);
    }

    /// <summary>
    /// Starts the laboratory upgrade for the stored template, using the magic one when no monster
    /// is stored, then plays the button animations and refreshes the research controller.
    /// </summary>
    private void  SureResearch()
    {
        Laboratory laboratory = GameApp.GameWorld.CurrentTown.Laboratory;
        if (mMonsterTemplate == null)
        {
            laboratory.LevelUpStart(mMagicTemplate);

           
        }
        else
        {
            laboratory.LevelUpStart(mMonsterTemplate);

            // For Orc upgrades, sets the LaboratoryClick local-save flag from 0 to 1.
            if (mMonsterTemplate.MonsterType == EMonsterType.Orc)
            {
                //兽族单独的新手引导
                if (LocalSaved.Instance.LaboratoryClick == 0)
                {
                    LocalSaved.Instance.LaboratoryClick = 1;
                }
            }
        }

        BackToResearch();
    }

    /// <summary>
    /// Also the StartResearchMonster handler; the cast requires GetUI to return a
    /// ResearchController for the Research panel.
    /// </summary>
    private void BackToResearch()
    {
        foreach (var ani in mResearchAnimations)
        {
            ani.Play(true, false);
        }


        ResearchController researchController = (ResearchController)GameApp.GameGui.GetUI(EUiPanel.Research);
        researchController.UpdateInfo();
    }

    /// <summary>
    /// Reacts only to tech changes for the displayed monster's type, and only while a preview model
    /// exists, reapplying the tech view to the model and refreshing the weapon button.
    /// </summary>
    private void ChangeTechView(EMonsterType monsterType)
    {
        if (mMonsterTemplate == null)
        {
            return;
        }
        if (mMonsterTemplate.Type != (int)monsterType)
        {
            return;
        }
        if (PhotoModel == null)
        {
            return;
        }

        Town town = GameApp.GameWorld.PlayerTown;

        town.ChangeTechView(PhotoModel, monsterType, false);

        UpdateTechButton();
       
    }

    /// <summary>
    /// The button shows only when the monster type has tech templates and the palace level reaches
    /// the tech start level; a start level of 5 with palace level 4 hides it. If the button is
    /// shown but the town has no tech entry for the type, an error is logged and the icon keeps its
    /// previous sprite.
    /// </summary>
    private void UpdateTechButton()
    {
        bool has = TechTemplate.MonsterTypesDic.ContainsKey(mMonsterTemplate.MonsterType);
        int startLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Tech);
        bool islevelOk = GameApp.GameWorld.PlayerTown.PalaceLevel >= startLevel;
        WeaponButton.gameObject.SetActive(has && islevelOk);

        if (!has || !islevelOk)
        {
            return;
        }
        if (!GameApp.GameWorld.PlayerTown.mMonsterTechs.ContainsKey(mMonsterTemplate.MonsterType))
        {
            Debug.LogError("monsterTechs is not contains " +mMonsterTemplate.MonsterType);
            return;
        }
        Tech tech = GameApp.GameWorld.PlayerTown.mMonsterTechs[mMonsterTemplate.MonsterType];
        TechTemplate template = tech.GetTechTemplateUse();
        WeaponIcon.atlas = template.AtlasIcon;
        WeaponIcon.spriteName = template.Icon;
    }
}
