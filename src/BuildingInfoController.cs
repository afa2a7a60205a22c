/*
 * Fills the building details panel from GameGui.ChoisedFacility each time it is shown, and runs
 * the upgrade from its button. When the panel's Attribute sets isUpgrade, BeforeShow also shows
 * the costs, coloured by whether the player town can pay them. OnclickUpgrade checks the level
 * rule, a free worker hut, blood stones and the main currency, in that order. Only then does it
 * call StartUpgrade, either directly or from the crystal window's callback.
 */
using UnityEngine;

/// <summary>
/// Details of the chosen building; opened with "isUpgrade" true it also shows what the next level
/// costs and starts the upgrade.
/// </summary>
public class BuildingInfoController : GuiController
{
    public UILocalize LocalizeName;
    public UILabel LabelLevel;
    public UILocalize LocalizeInfo;
    public GameObject ObjUpgrade;
    public UISprite CostCurrencyType;
    public UILabel CostValue;
    public UILabel CostBlood;
    public UILabel LabelUpgradeTime;
    public UIButton ButtonUpgrade;
    public UIButton ButtonClose;

    /// <summary>
    /// Set on every BeforeShow; the upgrade button acts on the facility of the latest showing.
    /// </summary>
    private Facility mFacility;

    void Start()
    {
        ButtonUpgrade.onClick.Add(new EventDelegate(OnclickUpgrade));
        ButtonClose.onClick.Add(new EventDelegate(OnclickClose));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        mFacility = GameApp.GameGui.ChoisedFacility;
        // Without a facility or template the method stops here, so the labels keep what they
        // showed last time.
        if (mFacility == null || mFacility.FacilityTemplate == null)
        {
            return;
        }
        FacilityTemplate template = mFacility.FacilityTemplate;
        // Names needs at least two entries; index 1 is the key shown.
        LocalizeName.SetKey(template.Names[1]);
        LabelLevel.text = GameApp.GetGameTip(EGameTip.Level.ToString()) + "  " + template.Level;
        if (template.Informations.Count > 0)
        {
            LocalizeInfo.SetKey(template.Informations[0]);
        }

        // Contains is checked first, so a panel opened without the key shows no cost block.
        bool isUpgrade = Attribute.Contains("isUpgrade") && Attribute.Bool("isUpgrade");
        ObjUpgrade.SetActive(isUpgrade);
        if (isUpgrade)
        {
            Town town = GameApp.GameWorld.PlayerTown;
            CostCurrencyType.spriteName = template.UpGradeCurrencyType.ToString();
            CostValue.text = template.UpgradeCosts.ToString();
            // White when the town can pay, CommonSettings.ColorLess when it cannot; the blood line
            // below is coloured the same way.
            CostValue.color = town.IsEnoughCurrency(template.UpGradeCurrencyType, template.UpgradeCosts) ? Color.white : CommonSettings.ColorLess;
            // No blood stones are needed when UpgradeStone is 0, so that row is hidden.
            CostBlood.parent.gameObject.SetActive(template.UpgradeStone != 0);
            CostBlood.text = template.UpgradeStone.ToString();
            CostBlood.color = town.IsEnoughCurrency(ECurrencyType.Blood1, template.UpgradeStone) ? Color.white : CommonSettings.ColorLess;
            LabelUpgradeTime.text = GameWorld.GetTimeString(template.UpgradeTime);
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        OnclickClose();
        return true;
    }

    /// <summary>
    /// The upgrade needs the palace level, a free builder, the blood stones and the cost; missing
    /// currency can be made up with crystals, after which the upgrade starts.
    /// </summary>
    private void OnclickUpgrade()
    {
        Building building = mFacility as Building;
        if (building == null)
        {
            return;
        }
        int level;
        // A false answer is reported as the PalaceLevelLess tip.
        if (!building.IsCanUpGrade(out level))
        {
            GameApp.GameGui.AddTips(ETipsType.PalaceLevelLess);
            return;
        }
        Town town = GameApp.GameWorld.PlayerTown;
        // With no free worker hut, the Builder panel opens instead and the upgrade does not start.
        if (town.GetFreeWorkerHut() == null)
        {
            GameApp.GameGui.OpenUI(EUiPanel.Builder);
            return;
        }
        FacilityTemplate template = building.FacilityTemplate;
        // Blood stones are checked before the main currency and have no crystal path here: too few
        // only shows a tip.
        if (!town.IsEnoughCurrency(ECurrencyType.Blood1, template.UpgradeStone))
        {
            GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
            return;
        }
        ECurrencyType type = template.UpGradeCurrencyType;
        if (!town.IsEnoughCurrency(type, template.UpgradeCosts))
        {
            // The crystal window gets Type 1, Action 1 and TemplateId 0, plus the amount
            // town.ResourcesDvalue gives for the cost under the currency's name. The upgrade runs
            // only if that window calls back, and the callback keeps this building rather than
            // reading mFacility again.
            XTable input = new XTable();
            input["Type"] = 1;
            input[type.ToString()] = town.ResourcesDvalue(type, template.UpgradeCosts);
            input["Action"] = 1;
            input["TemplateId"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, input, () => StartUpgrade(building));
            return;
        }
        StartUpgrade(building);
    }

    private void StartUpgrade(Building building)
    {
        GameApp.GameWorld.CurrentTown.StartUpGradeBuilding(building);
        GameApp.GameGui.CloseUI(EUiPanel.BuildingInfo);
        GameApp.GameGui.SetCholiseFacilityActive(building);
    }

    private void OnclickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BuildingInfo);
    }
}
