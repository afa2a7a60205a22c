/*
 * Runs the build shop screen. On the first show it clones hidden template widgets into grids for
 * building templates, crystal packs, resource, heart and shield offers, and theme ornaments. On
 * each show it refreshes the news badges, the icon data and the grid layouts, then picks which tab
 * to open. PresentData refreshes the resource counters every frame. Shield cooldowns live in a
 * dictionary on GameApp.ShopSystem, keyed by template ID: AddShieldCD creates or extends entries,
 * and UpdateTreasureANDAPshield counts them down and removes them once expired.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides the GuiController hooks BeforeShow, PresentData, BeforeHidden and ReturnBack, which
/// drive the refresh cycle described above.
/// </summary>
public class BuildController : GuiController
{
    /// <summary>
    /// For gold and meat, UpdateData only writes the current stock through a NumberTrance on the
    /// label's parent; without one, only the max labels change.
    /// </summary>
    public UILabel LabelGold;
    public UILabel LabelGoldMax;
    public UILabel LabelMeat;
    public UILabel LabelMeatMax;

    /// <summary>
    /// Crystal and blood labels fall back to plain text when their parent has no NumberTrance.
    /// </summary>
    public UILabel LabelCrystal;
    public UILabel LabelBlood;
    public UILabel LabelBlood2;
    public UILabel LabelBlood3;
    public UILabel LabelBlood4;

    /// <summary>
    /// Each tab is a UIToggle; InitPanel turns all five off, then turns the chosen one on.
    /// </summary>
    public UIToggle TreasurePanel;
    public UIGrid GridTreasure;
    /// <summary>
    /// Icon models act as templates: Start hides them, and InitBuildInfoes clones them under the
    /// same parent.
    /// </summary>
    public ShopCrystalIcon CrystalIconModel;
    public ShopResourceIcon ResourceIconModel;
    public ShopBloodIcon BloodIconModel;

    public UIToggle ThemePanel;
    public UIGrid GridTheme;
    /// <summary>
    /// A theme icon is cloned from the castle model or the background model, depending on the
    /// ornament's TargetType.
    /// </summary>
    public ShopThemeIcon ThemeIconCastleModel;
    public ShopThemeIcon ThemeIconBackgroundModel;
    public UILabel LabelThemeNewsValue;

    public UIToggle BuildingPanel;
    /// <summary>
    /// Building item templates are chosen by BuildCase: 1 resources, 2 army, 3 defenses.
    /// </summary>
    public ItemAnimation ArmyItem;
    public ItemAnimation ResourcesItem;
    public UIGrid GridBuilding;
    /// <summary>
    /// The news badge is this label's parent object; BeforeShow reads its active state to pick a
    /// fallback tab.
    /// </summary>
    public UILabel BuildingNewsValue;

    public UIToggle DefensePanel;
    public ItemAnimation DefensesItem;
    public UIGrid GridDefenses;
    public UILabel DefensesNewsValue;

    public UIToggle APShieldPanel;
    public UIGrid GridAPShield;
    public ShopShieldIcon ShieldIconModel;
    public ShopHeartIcon HeartIconModel;

    /// <summary>
    /// Stays null until the first BeforeShow, so it doubles as the "already built" flag for
    /// InitBuildInfoes.
    /// </summary>
    List<ItemAnimation> mItems;
    /// <summary>
    /// Starts at Treasure and keeps its last value between shows, because the tab is only
    /// re-applied in branches that call InitPanel.
    /// </summary>
    EBuildType mBuilType = EBuildType.Treasure;

    /// <summary>
    /// These icon lists are filled once by InitBuildInfoes and then reused on every refresh.
    /// </summary>
    List<ShopCrystalIcon> mCrystalIcons = new List<ShopCrystalIcon>();
    List<ShopResourceIcon> mResourceIcons = new List<ShopResourceIcon>();
    List<ShopBloodIcon> mBloodIcons = new List<ShopBloodIcon>();
    List<ShopHeartIcon> mHeratIcons = new List<ShopHeartIcon>();
    List<ShopShieldIcon> mShieldIcons = new List<ShopShieldIcon>();
    List<ShopThemeIcon> mThemeIcons = new List<ShopThemeIcon>();
    /// <summary>
    /// Hiding the models means only the clones appear in the grids, which is why every icon clone
    /// is explicitly set active.
    /// </summary>
    void Start()
    {
        CrystalIconModel.gameObject.SetActive(false);
        ResourceIconModel.gameObject.SetActive(false);
        ShieldIconModel.gameObject.SetActive(false);
        HeartIconModel.gameObject.SetActive(false);
        BloodIconModel.gameObject.SetActive(false);
        ThemeIconCastleModel.gameObject.SetActive(false);
        ThemeIconBackgroundModel.gameObject.SetActive(false);
        TreasurePanel.onChange.Add(new EventDelegate(OnchangeTreasure));
        // Handler on the inherited mEvent that reruns the treasure and shield refresh whenever the
        // base class raises that event.
        mEvent += () =>
        {
            UpdateTreasureANDAPshield();
        };
    }

    /// <summary>
    /// Refreshes in a fixed order: build widgets if needed, update news badges, refresh items and
    /// icons, lay out the grids, then choose the tab.
    /// </summary>
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        if (mItems == null)
        {
            InitBuildInfoes();
        }
        // Must run before the tab choice, since the final fallback branch reads the badge objects'
        // active state that this call sets.
        UpdateNews();
        foreach (ItemAnimation item in mItems)
        {
            item.UpdateInfo();
        }      
        GridTheme.enabled = true;
        GridTheme.Reposition();
        GridDefenses.enabled = true;
        GridDefenses.Reposition();
        GridBuilding.enabled = true;
        GridBuilding.Reposition();
        foreach (ShopResourceIcon icon in mResourceIcons)
        {
            icon.UpdateInfo();
        }
        GridTreasure.Reposition();
        foreach (var icon in mThemeIcons)
        {
            icon.UpdateInfo();
        }
        GridTheme.Reposition();
        UpdateTreasureANDAPshield();
        // Tab priority: an active tutorial, then a "BuildType" attribute, then a "targetUI"
        // attribute, then the news badges. Only the BuildType branch clears Attribute.
        if (NGController.mIsNGing)
        {
            mBuilType = GameApp.msInstance.gameObject.GetComponent<NGController>().mBuildType;
            InitPanel();
        }
        else if (Attribute.Contains("BuildType"))
        {
            mBuilType = (EBuildType)Attribute.Int("BuildType");
            InitPanel();

            Attribute.Clear();
        }
        else if (Attribute.Contains("targetUI"))
        {
            // An unrecognised value is only logged, so InitPanel reopens whatever mBuilType held
            // before.
            switch (Attribute.String("targetUI"))
            {
                case "resource":
                    mBuilType = EBuildType.Treasure;
                    break;
                case "economy":
                    mBuilType = EBuildType.Theme;
                    break;
                case "military":
                    mBuilType = EBuildType.Building;
                    break;
                case "defence":
                    mBuilType = EBuildType.Defense;
                    break;
                case "stamina_and_shield":
                    mBuilType = EBuildType.APShield;
                    break;
                default:
                    Debug.LogError("Unknown target ui.");
                    break;
            }
            InitPanel();
        }
        else
        {
            // Example: 0 building news and 2 defense news hide the building badge and show the
            // defense badge, so the Defense tab opens. With no badges showing, InitPanel is not
            // called and the toggles keep their previous state.
            if (BuildingNewsValue.transform.parent.gameObject.activeInHierarchy)
            {
                mBuilType = EBuildType.Building;
                InitPanel();
            }
            else if (DefensesNewsValue.transform.parent.gameObject.activeInHierarchy)
            {
                mBuilType = EBuildType.Defense;
                InitPanel();
            }
        }
    }

    public override void PresentData(float elapsed)
    {
        UpdateData();
    }    

    /// <summary>
    /// Reads PlayerTown, whereas UpdateNews reads CurrentTown, and does nothing while PlayerTown is
    /// null.
    /// </summary>
    public void UpdateData()
    {
        if (GameApp.GameWorld.PlayerTown != null)
        {
            Town town = GameApp.GameWorld.PlayerTown;
            NumberTrance crystalTrance = LabelCrystal.transform.parent.GetComponent<NumberTrance>();
            if (crystalTrance == null)
            {
                LabelCrystal.text = town.CrystalNumber + "";
            }
            else
            {
                crystalTrance.SetLabel(town.CrystalNumber);
            }

            NumberTrance bloodTrance = LabelBlood.transform.parent.GetComponent<NumberTrance>();
            if (bloodTrance == null)
            {
                LabelBlood.text = town.Blood1 + "";
            }
            else
            {
                bloodTrance.SetLabel(town.Blood1);
            }

            bloodTrance = LabelBlood2.transform.parent.GetComponent<NumberTrance>();
            if (bloodTrance == null)
            {
                LabelBlood2.text = town.Blood2 + "";
            }
            else
            {
                bloodTrance.SetLabel(town.Blood2);
            }

            bloodTrance = LabelBlood3.transform.parent.GetComponent<NumberTrance>();
            if (bloodTrance == null)
            {
                LabelBlood3.text = town.Blood3 + "";
            }
            else
            {
                bloodTrance.SetLabel(town.Blood3);
            }

            bloodTrance = LabelBlood4.transform.parent.GetComponent<NumberTrance>();
            if (bloodTrance == null)
            {
                LabelBlood4.text = town.Blood4 + "";
            }
            else
            {
                bloodTrance.SetLabel(town.Blood4);
            }

            NumberTrance valueTrance = LabelMeat.transform.parent.GetComponent<NumberTrance>();
            if (valueTrance != null)
            {
                valueTrance.SetLabel(town.MeatStockTotal);
                // The cast makes this a float division: 300 meat with MeatMax 1000 gives 0.3. A
                // MeatMax of zero yields infinity or NaN instead of an exception.
                valueTrance.SetSlider((float)town.MeatStockTotal / town.MeatMax);
            }
            valueTrance = LabelGold.transform.parent.GetComponent<NumberTrance>();
            if (valueTrance != null)
            {
                valueTrance.SetSlider((float)town.GoldStockTotal / town.GoldMax);
                valueTrance.SetLabel(town.GoldStockTotal);
            }
            
            LabelGoldMax.text = town.GoldMax + "";
            LabelMeatMax.text = town.MeatMax + "";
           
        }
    }
    /// <summary>
    /// Re-enables the TweenAlpha on this object as the panel is hidden.
    /// </summary>
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        transform.GetComponent<TweenAlpha>().enabled = true;
    }

    /// <summary>
    /// Closes the build panel through GameGui and returns true.
    /// </summary>
    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Build);
        return true;
    }

    /// <summary>
    /// Iterates the build templates in dictionary order. A template whose BuildCase is not 1, 2 or
    /// 3 produces no item and does not consume a sortID.
    /// </summary>
    void InitBuildInfoes()
    {
        int sortID = 1;
        mItems = new List<ItemAnimation>();
        foreach (var template in BuildTemplate.msTemplates.Values)
        {
            ItemAnimation item = null;
            switch (template.BuildCase)
            {
                case 2:
                    item = GameObject.Instantiate(ArmyItem, ArmyItem.transform.position, Quaternion.identity);
                    // Assigning transform.parent keeps the world transform, so the model's
                    // localScale is copied afterwards to match its siblings.
                    item.transform.parent = ArmyItem.transform.parent;
                    item.transform.localScale = ArmyItem.transform.localScale;
                    mItems.Add(item);
                    break;
                case 3:
                    item = GameObject.Instantiate(DefensesItem, DefensesItem.transform.position, Quaternion.identity);
                    item.gameObject.transform.parent = DefensesItem.gameObject.transform.parent;
                    item.transform.localScale = DefensesItem.transform.localScale;
                    mItems.Add(item);
                    break;
                case 1:
                    item = GameObject.Instantiate(ResourcesItem, ResourcesItem.transform.position, Quaternion.identity);
                    item.gameObject.transform.parent = ResourcesItem.gameObject.transform.parent;
                    item.transform.localScale = ResourcesItem.transform.localScale;
                    mItems.Add(item);
                    break;
                default:
                    break;
            }
            if (item != null)
            {
                // Prefixes the clone's name with a running number; for example, the third item
                // created is named "3" followed by its clone name.
                item.name = sortID++ + item.name;
                item.InitInfo(template);
            }
        }
        // The models are hidden only after the loop, so the clones, copied while the models were
        // still active, stay visible.
        ArmyItem.gameObject.SetActive(false);
        DefensesItem.gameObject.SetActive(false);
        ResourcesItem.gameObject.SetActive(false);
        GridTreasure.Reposition();
        GridDefenses.Reposition();
        GridBuilding.Reposition();

        foreach (var template in PayTemplate.PayCrystalList.Values)
        {
            ShopCrystalIcon icon = GameObject.Instantiate(CrystalIconModel, CrystalIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = CrystalIconModel.transform.parent;
            icon.transform.localScale = CrystalIconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            // Crystal clones get their Order appended to the name, and resource and heart clones
            // get their TemplateID; shield and theme clones keep the clone name.
            icon.gameObject.name += template.Order;
            icon.InitInfo(template);
            mCrystalIcons.Add(icon);
        }
        foreach (var template in ShopTemplate.ShopDic[EShopType.Resource])
        {
            ShopResourceIcon icon = GameObject.Instantiate(ResourceIconModel, ResourceIconModel.transform.position, Quaternion.identity);
            icon.gameObject.transform.parent = ResourceIconModel.gameObject.transform.parent;
            icon.transform.localScale = ResourceIconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.gameObject.name += template.TemplateID;
            icon.InitIcon(template);
            mResourceIcons.Add(icon);
        }
        GridTreasure.Reposition();
        foreach (var template in ShopTemplate.ShopDic[EShopType.Heart])
        {
            ShopHeartIcon icon = GameObject.Instantiate(HeartIconModel, HeartIconModel.transform.position, Quaternion.identity);
            icon.gameObject.transform.parent = HeartIconModel.gameObject.transform.parent;
            icon.transform.localScale = HeartIconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.gameObject.name += template.TemplateID;
            icon.InitIcon(template);
            mHeratIcons.Add(icon);
        }
        foreach (var template in ShopTemplate.ShopDic[EShopType.Shield])
        {
            ShopShieldIcon icon = GameObject.Instantiate(ShieldIconModel, ShieldIconModel.transform.position, Quaternion.identity);
            icon.gameObject.transform.parent = ShieldIconModel.gameObject.transform.parent;
            icon.transform.localScale = ShieldIconModel.transform.localScale;
            // Passes AddShieldCD as the shield icon's callback, so the icon can start or extend
            // that template's cooldown.
            icon.InitIcon(template, AddShieldCD);
            icon.gameObject.SetActive(true);
            mShieldIcons.Add(icon);
        }
        GridAPShield.Reposition();
        UpdateTreasureANDAPshield();
        foreach (var template in OrnamentTemplate.msTemplates.Values)
        {
            ShopThemeIcon model = (template.TargetType == EOrnamentTargetType.Castle ? ThemeIconCastleModel : ThemeIconBackgroundModel);
            // Keeps ornaments that are AnyTime or match the current activity theme. Because this
            // method runs once, the theme set reflects the activity at first show.
            if (template.ThemeType == EThemeType.AnyTime || GameApp.ActivitiesSystem.ActivityBuff.mThemeType == template.ThemeType)
            {
                ShopThemeIcon item = GameObject.Instantiate(model, model.transform.position, Quaternion.identity);
                item.gameObject.transform.parent = model.gameObject.transform.parent;
                item.transform.localScale = model.transform.localScale;
                item.InitInfo(template);
                item.gameObject.SetActive(true);
                mThemeIcons.Add(item);
            }
        }
        GridTheme.Reposition();
    }

    /// <summary>
    /// Refreshes all treasure icons and shield state, then re-lays out both grids; it is called
    /// from BeforeShow, InitBuildInfoes and the mEvent handler.
    /// </summary>
    void UpdateTreasureANDAPshield()
    {
        foreach (var icon in mCrystalIcons)
        {
            icon.UpdateInfo();
        }
        foreach (var icon in mResourceIcons)
        {
            icon.UpdateInfo();
        }
        foreach (var icon in mBloodIcons)
        {
            icon.UpdateInfo();
        }
        GridTreasure.Reposition();

        foreach (var icon in mHeratIcons)
        {
            icon.UpdateInfo();
        }
        foreach (var icon in mShieldIcons)
        {
            icon.UpdateIcon();
            // Remaining time is mTime minus the time elapsed since mStartTime. Example: start 1000
            // and mTime 600 give 300 at time 1300; at 1600, elapsed 600 is at least 600, so the
            // entry is removed and 0 is shown.
            if (GameApp.ShopSystem.ShieldCD.ContainsKey(icon.mTemplate.TemplateID))
            {
                ShieldCDInfo info = GameApp.ShopSystem.ShieldCD[icon.mTemplate.TemplateID];
                if (GameApp.GameSystemTime - info.mStartTime >= info.mTime)
                {
                    GameApp.ShopSystem.ShieldCD.Remove(icon.mTemplate.TemplateID);
                    icon.UpdateShieldCD(0);
                }
                else
                {
                    icon.UpdateShieldCD(info.mTime - (GameApp.GameSystemTime - info.mStartTime));
                }
                
            }
            else
            {
                // A shield with no dictionary entry shows no cooldown.
                icon.UpdateShieldCD(0);
            }
        }
        GridAPShield.Reposition();
    }

    /// <summary>
    /// Totals new-build counts per category: BuildCase 1 and 2 go to the building badge, and 3 goes
    /// to the defense badge; other cases are ignored.
    /// </summary>
    void UpdateNews()
    {
        Town town = GameApp.GameWorld.CurrentTown;
        int bul = 0;
        int def = 0;
        foreach (var template in town.mBuildNews.Keys)
        {
            switch (template.BuildCase)
            {
                case 1:
                    bul += town.mBuildNews[template];
                    break;
                case 2:
                    bul += town.mBuildNews[template];
                    break;
                case 3:
                    def += town.mBuildNews[template];
                    break;
            }
        }
        // A badge is shown only for a positive total; zero hides its parent object, which also
        // removes that tab as a BeforeShow fallback.
        if (bul > 0)
        {
            BuildingNewsValue.transform.parent.gameObject.SetActive(true);
            BuildingNewsValue.text = bul + "";
        }
        else
        {
            BuildingNewsValue.transform.parent.gameObject.SetActive(false);
        }
        if (def > 0)
        {
            DefensesNewsValue.transform.parent.gameObject.SetActive(true);
            DefensesNewsValue.text = def + "";
        }
        else
        {
            DefensesNewsValue.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clearing every toggle first leaves exactly one tab on; an enum value not listed here leaves
    /// all five off.
    /// </summary>
    void InitPanel()
    {
        ThemePanel.Set(false);
        BuildingPanel.Set(false);
        DefensePanel.Set(false);
        TreasurePanel.Set(false);
        APShieldPanel.Set(false);
        switch (mBuilType)
        {
            case EBuildType.Treasure:
                TreasurePanel.Set(true);
                break;
            case EBuildType.Theme:
                ThemePanel.Set(true);
                break;
            case EBuildType.Building:
                BuildingPanel.Set(true);
                break;
            case EBuildType.Defense:
                DefensePanel.Set(true);
                break;
            case EBuildType.APShield:
                APShieldPanel.Set(true);
                break;
        }
    }
    void OnchangeResources()
    {

    }
    void OnchangeAmyPanel()
    {
    }
    void OnchangeDefense()
    {
    }
    /// <summary>
    /// Registered in Start on the treasure toggle; it re-lays out the treasure grid only when the
    /// toggle turns on.
    /// </summary>
    void OnchangeTreasure()
    {
        if (TreasurePanel.value)
            GridTreasure.Reposition();
    }
    void OnchangeAPShield()
    {
    }

    /// <summary>
    /// An existing entry keeps its start time and gains another CoolingTime. Example: start 1000
    /// and mTime 600, bought again with a CoolingTime of 600, give mTime 1200, so it expires at
    /// 2200. A new entry starts at the current GameSystemTime.
    /// </summary>
    void AddShieldCD(ShopShieldIcon icon)
    {
        if (GameApp.ShopSystem.ShieldCD.ContainsKey(icon.mTemplate.TemplateID))
        {
            GameApp.ShopSystem.ShieldCD[icon.mTemplate.TemplateID].mTime += icon.mTemplate.CoolingTime;
        }
        else
        {
            ShieldCDInfo info = new ShieldCDInfo();
            info.mId = icon.mTemplate.TemplateID;
            info.mStartTime = GameApp.GameSystemTime;
            info.mTime = icon.mTemplate.CoolingTime;
            GameApp.ShopSystem.ShieldCD.Add(icon.mTemplate.TemplateID, info);
        }
    }
}
