/*
 * Shows the action panel for the facility chosen in the town view, with buttons, costs and timers
 * for that facility, and sends button clicks to other windows or to the facility. Start wires
 * every button's click once. BeforeShow copies GameGui.ChoisedFacility into the facility field,
 * hides every button, then shows only the buttons in the list that GetFacilityShowPanels returns.
 * PresentData then refreshes prices, the mine yield label and timers, but only for buttons that
 * are currently active. Several refresh and click paths cast facility to a subtype, so they rely
 * on each button being shown only for a facility of the matching type.
 */
using UnityEngine;

public class BuildFunctionController : GuiController {
    public UITable Table;

    public UIButton Boost;
    public UIButton Collect;
    public UISprite CollectBackGround;
    public UISprite CollectIcon;
    public UIButton Create;
    public UIButton Defense;
    public UIButton Info;
    public UIButton Mail;
    public UIButton MyLeague;
    public UIButton Packing;
    public UIButton PlayNow;
    public UIButton PlayWithLeague;
    public UIButton RecruitHero;
    public UIButton RequestNow;
    public UIButton RequestTroops;
    public UIButton Research;
    public UIButton Station;
    public UIButton Technology;
    public UIButton Train;
    public UIButton Upgrade;
    public UISprite UpgradeCostCurrencyType;
    public UILabel UpgradeCost;
    public UILabel UpgradeCostBlood;
    public UIButton UpgradeCancel;
    public UIButton UpgradeFinishNow;
    public UILabel UpgradeFinishNowPrice;
    public UIButton FullNow;
    public UILabel FullNowPrice;
    public UIButton Hero;
    public UISprite SpriteHeroIcon;
    public UILocalize LabelHeroName;
    public GameObject ObjArrows;
    public UILabel LabelSpiritTimeLeft;
    public UIButton StationHero;
    public UIButton ChangeHero;
    public UIButton BoostUpgrade;
    public UILabel BoostUpgradePrice;
    public UIButton Heal;
    public UILabel HealPrice;
    public UIButton ButtonUseBlood;
    public UILabel LabelSpiritNumber;
    public UILabel Level;
    public UILocalize Name;
    public UILabel ResourceAdd;

    public UIButton hatchButton; // 孵化按钮
    public UIButton feedingButton;//喂食按钮
    public UILabel hatchCostLabel;
    public UILabel feedingCostLabel;

    /// <summary>
    /// Facility whose buttons are shown. BeforeShow refreshes it from GameGui.ChoisedFacility, and
    /// every handler and PresentData reads it back.
    /// </summary>
    public Facility facility;
    /// <summary>
    /// True only while the Collect button was shown during the current BeforeShow. PresentData uses
    /// it to decide whether to refresh the mine display each frame.
    /// </summary>
    private bool mHasCollect;
    /// <summary>
    /// Row of the chosen location when the mine display was last computed. UpdateCollect compares
    /// against it so it only recomputes when the row changes or a refresh is forced.
    /// </summary>
    private int mCollectFloor;

    public UIButton ButtonMagicBeanWater;
    public UIButton ButtonMagicBeanHunt;
    public UIButton ButtonMagicBeanHarvest;

    public UIButton ButtonHuntFinishNow;
    public UILabel HuntFinishNowPrice;

    public UIButton ButtonTech;
    public UIButton alchemyRoom;

    public GameObject TechNew; // 科技新按钮

    /// <summary>
    /// Binds each button's click handler once. The magic bean buttons are guarded as a group by
    /// checking only the water button, and the hatch, feeding and alchemy buttons are optional.
    /// Every other button must be assigned, or binding fails on it.
    /// </summary>
    public void Start() {
        this.Boost.onClick.Add(new EventDelegate(this.OnclickBoost));
        this.Collect.onClick.Add(new EventDelegate(this.OnclickCollect));
        this.Create.onClick.Add(new EventDelegate(this.OnclickCreate));
        this.Defense.onClick.Add(new EventDelegate(this.OnclickDefense));
        this.Info.onClick.Add(new EventDelegate(this.OnclickInfo));
        this.Mail.onClick.Add(new EventDelegate(this.OnclickMail));
        this.MyLeague.onClick.Add(new EventDelegate(this.OnclickMyLeague));
        this.Packing.onClick.Add(new EventDelegate(this.OnclickPacking));
        this.PlayNow.onClick.Add(new EventDelegate(this.OnclickPlayNow));
        this.PlayWithLeague.onClick.Add(new EventDelegate(this.OnclickPlayWithLeague));
        this.RecruitHero.onClick.Add(new EventDelegate(this.OnclickRecruitHero));
        this.RequestNow.onClick.Add(new EventDelegate(this.OnclickRequestNow));
        this.RequestTroops.onClick.Add(new EventDelegate(this.OnclickRequestTroops));
        this.Research.onClick.Add(new EventDelegate(this.OnclickResearch));
        this.Station.onClick.Add(new EventDelegate(this.OnclickStation));
        this.Technology.onClick.Add(new EventDelegate(this.OnclickTechnology));
        this.Train.onClick.Add(new EventDelegate(this.OnclickTrain));
        this.Upgrade.onClick.Add(new EventDelegate(this.OnclickUpgrade));
        this.UpgradeCancel.onClick.Add(new EventDelegate(this.OnclickUpgradeCancel));
        this.UpgradeFinishNow.onClick.Add(new EventDelegate(this.OnclickUpgradeFinishNow));
        this.FullNow.onClick.Add(new EventDelegate(this.OnclickFullNow));
        this.Hero.onClick.Add(new EventDelegate(this.OnclickHero));
        this.StationHero.onClick.Add(new EventDelegate(this.OnclickStationHero));
        this.ChangeHero.onClick.Add(new EventDelegate(this.OnclickChangeHero));
        this.BoostUpgrade.onClick.Add(new EventDelegate(this.OnclickBoostUpgrade));
        this.Heal.onClick.Add(new EventDelegate(this.OnclickHeal));
        this.ButtonUseBlood.onClick.Add(new EventDelegate(this.OnclickUserBlood));
        this.ButtonHuntFinishNow.onClick.Add(new EventDelegate(this.OnclickHuntFinishNow));
        this.ButtonTech.onClick.Add(new EventDelegate(this.OnclickTech));
        if (this.ButtonMagicBeanWater != null) {
            this.ButtonMagicBeanWater.onClick.Add(new EventDelegate(this.OnclickMagicBeanWater));
            this.ButtonMagicBeanHunt.onClick.Add(new EventDelegate(this.OnclickMagicBeanHunt));
            this.ButtonMagicBeanHarvest.onClick.Add(new EventDelegate(this.OnclickMagicBeanHarvest));
        }

        if (null != this.hatchButton) {
            this.hatchButton.onClick.Add(new EventDelegate(this.OnClickHatchButton));
        }

        if (null != this.feedingButton) {
            this.feedingButton.onClick.Add(new EventDelegate(this.OnClickFeedingButton));
        }

        // 打开炼魔炉界面
        if (null != this.alchemyRoom) {
            this.alchemyRoom.onClick.Add(new EventDelegate(this.OnClickAlchemyRoom));
        }
    }

    /// <summary>
    /// The order matters. mHasCollect is cleared and facility refreshed before CloseButtons hides
    /// everything. ShowButtons can then set the collect flag again, and no button from the
    /// previously shown facility stays visible.
    /// </summary>
    public override void BeforeShow() {
        GameApp.GameGui.OpenedUI(gameObject);
        this.mHasCollect = false;
        this.facility = GameApp.GameGui.ChoisedFacility;
        this.CloseButtons();
        this.ShowButtons();
    }

    /// <summary>
    /// Runs on every refresh. Each block is gated on its button being active, which also stops the
    /// casts below from running for facilities of another type.
    /// </summary>
    public override void PresentData(float elapsed) {
        // Finish-now price for an upgrade: the crystal cost of the time left, or the localized
        // "Free" text when the cost reaches 0. UpgradeSubType 0 is passed to TimeCostCrystal as
        // the isOrder flag.
        if (this.UpgradeFinishNowPrice.gameObject.activeInHierarchy) {
            var building = (Building) this.facility;
            var isOrder = building.UpgradeSubType == 0;
            var cost = GameWorld.TimeCostCrystal(building.GetFinishUpgradeLeftTime(), isOrder);
            this.UpgradeFinishNowPrice.text = cost > 0 ? cost.ToString() : Localization.Get("Free");
        }

        // Once the fill-now cost drops to 0, the FullNow button hides itself. That makes this
        // block inactive on later refreshes.
        if (this.FullNowPrice.gameObject.activeInHierarchy)
        {
            var magicRoom = (MagicRoom) this.facility;
            var cost = GameWorld.TimeCostCrystal(magicRoom.GetTimeLeftTotal(), false);
            this.FullNowPrice.text = cost + string.Empty;
            if (cost == 0)
            {
                this.FullNow.gameObject.SetActive(false);
            }
        }

        if (this.ButtonHuntFinishNow.gameObject.activeInHierarchy) {
            var building = this.facility as MagicBeanBuilding;
            var cost = GameWorld.TimeCostCrystal(building.GetFinishUpgradeLeftTime(), false);
            this.HuntFinishNowPrice.text = cost > 0 ? cost.ToString() : Localization.Get("Free");
        }

        // The mine yield is refreshed only while the Collect button is shown. UpdateCollect then
        // skips the work unless the chosen row has changed.
        if (this.mHasCollect) {
            this.UpdateCollect();
        }
        // The spirit timer label appears while time remains and is hidden once GetSpiritTimeLeft
        // reaches 0. Nothing happens when no hero is stationed.
        if (this.Hero.gameObject.activeInHierarchy) {
            var hero = (HeroThrone) this.facility;
            if (hero.mStationHero != null) {
                var spiritTimeLeft = hero.mStationHero.GetSpiritTimeLeft();
                if (spiritTimeLeft > 0) {
                    this.LabelSpiritTimeLeft.parent.gameObject.SetActive(true);
                    this.LabelSpiritTimeLeft.text = GameWorld.GetTimeString(spiritTimeLeft) + string.Empty;
                } else {
                    this.LabelSpiritTimeLeft.parent.gameObject.SetActive(false);
                }
            }
        }

        // The heal price is recomputed from the heal time left with the extra argument 1. This
        // assumes a hero is stationed whenever Heal is shown.
        if (this.Heal.gameObject.activeInHierarchy) {
            var hero = (HeroThrone) this.facility;
            this.HealPrice.text = GameWorld.TimeCostCrystal(hero.mStationHero.GetHealTimeLeft(), false, 1) + string.Empty;
        }

        // 更新科技新信息
        if (this.ButtonTech.gameObject.activeInHierarchy) {
            this.CheckTechNew();
        }

    }

    public override void BeforeHidden() {
        GameApp.GameGui.ClosedUI(gameObject);
        this.Table.enabled = true;
    }

    /// <summary>
    /// Dims the collect icon and background to 0.3 alpha when the mine's stock of its product is
    /// zero; otherwise it shows them at full alpha. It also shows the yield at the chosen row. With
    /// active false it runs only when the chosen row differs from mCollectFloor.
    /// </summary>
    private void UpdateCollect(bool active = false) {
        var mine = (Mine) this.facility;
        if (active || this.mCollectFloor != GameApp.GameGui.ChoisedLocation.Rows) {
            this.mCollectFloor = GameApp.GameGui.ChoisedLocation.Rows;
            // Only gold and meat products set the alpha. For any other product type the alpha is
            // left as it was, and the yield text below is still updated.
            if (mine.FacilityTemplate.ProductCurrencyType == ECurrencyType.Gold) {
                if (mine.GoldStock != 0) {
                    this.CollectIcon.alpha = 1;
                    this.CollectBackGround.alpha = 1;
                } else {
                    this.CollectIcon.alpha = 0.3f;
                    this.CollectBackGround.alpha = 0.3f;
                }
            } else if (mine.FacilityTemplate.ProductCurrencyType == ECurrencyType.Meat) {
                if (mine.MeatStock != 0) {
                    this.CollectIcon.alpha = 1;
                    this.CollectBackGround.alpha = 1;
                } else {
                    this.CollectIcon.alpha = 0.3f;
                    this.CollectBackGround.alpha = 0.3f;
                }
            }
            // The efficiency is taken for Rows + 1, one higher than the stored row index.
            var eff = mine.GetMineEfficiency(GameApp.GameGui.ChoisedLocation.Rows + 1, true);
            // Rounds to three decimals, half up. For example, 1.23456 becomes 1234.56 + 0.5 =
            // 1235.06, which truncates to 1235 and divides to 1.235, so the label reads 123.5%.
            eff = ((int) (eff * 1000 + 0.5f)) / 1000f;
            this.ResourceAdd.text = eff * 100 + "%";
            // Maps efficiency linearly onto the green channel: 0.5 gives 0, 2.0 gives 1 and 1.25
            // gives 0.5. Values outside 0.5 to 2.0 fall outside the 0 to 1 range. The red and blue
            // channels keep their current values.
            var g = (eff - 0.5f) / (2.0f - 0.5f);
            this.ResourceAdd.color = new Color(this.ResourceAdd.color.r, g, this.ResourceAdd.color.b);
        }
    }

    /// <summary>
    /// First sets the name and level labels for the facility kind, then shows one button per entry
    /// in the facility's panel list. A null facility leaves everything hidden. A null template
    /// skips the labels but still processes panels. A null panel list shows no buttons.
    /// </summary>
    public void ShowButtons() {
        if (this.facility == null) {
            return;
        }
        if (this.facility.FacilityTemplate != null) {
            // Magic bean buildings take their name and shown level from ExtendFacilityTemplate
            // instead of FacilityTemplate.
            if (this.facility.FacilityTemplate.BuildType == EBuildingType.MagicBean) {
                var building = this.facility as MagicBeanBuilding;
                this.Name.SetKey(building.ExtendFacilityTemplate.Name);
                this.Level.text = GameApp.GetGameTip(EGameTip.Level.ToString()) + "  " + building.ExtendFacilityTemplate.ShowLevel;
            } else if (this.facility.FacilityTemplate.BuildType == EBuildingType.DragonLair) {
                var lair = (DragonLair) this.facility;
                var label = this.Name.GetComponent<UILabel>();
                // A custom lair name is written straight into the label, with UILocalize disabled
                // so a localization refresh cannot overwrite it. Otherwise UILocalize is
                // re-enabled and given ShowName as its key.
                if (lair.HasCustomName) {
                    this.Name.enabled = false;
                    label.text = lair.ShowName;
                } else {
                    this.Name.enabled = true;
                    this.Name.SetKey(lair.ShowName);
                }

                this.Level.text = GameApp.GetGameTip(EGameTip.Level.ToString()) + "  " + lair.ShowLevel;
            } else {
                this.Name.SetKey(this.facility.FacilityTemplate.Names[1]);
                // A level of 0, or a stair facility, leaves the level label blank instead of
                // showing "Level 0".
                if (this.facility.FacilityTemplate.Level != 0 && this.facility.FacilityTemplate.FacilityCase != EFacilityCase.Stair) {
                    this.Level.text = GameApp.GetGameTip(EGameTip.Level.ToString()) + "  " + this.facility.FacilityTemplate.Level;
                } else {
                    this.Level.text = string.Empty;
                }
            }
            // Outside the player's own town the method stops after the labels, so no action
            // buttons are shown there.
            if (!GameApp.GameWorld.IsPlayersTown) {
                return;
            }
            // The yield percentage label is shown only for gold and meat mine buildings.
            if (this.facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                (this.facility.FacilityTemplate.BuildType == EBuildingType.GoldMine ||
                 this.facility.FacilityTemplate.BuildType == EBuildingType.MeatMine)) {
                this.ResourceAdd.gameObject.SetActive(true);
            } else {
                this.ResourceAdd.gameObject.SetActive(false);
            }
        }

        var panels = this.facility.GetFacilityShowPanels();
        if (panels == null) {
            return;
        }

        // Panels are handled in list order, and duplicate entries just show the same button again.
        // Values with no case are ignored.
        foreach (var panel in panels) {
            switch (panel) {
                case EUIPanelBuildFunction.Boost:
                    this.ShowButtonBoost();
                    break;
                case EUIPanelBuildFunction.Collect:
                    this.ShowButtonCollect();
                    break;
                case EUIPanelBuildFunction.Create:
                    this.ShowButtonCreat();
                    break;
                case EUIPanelBuildFunction.Defense:
                    this.ShowButtonDefense();
                    break;
                case EUIPanelBuildFunction.Info:
                    this.ShowButtonInfo();
                    break;
                case EUIPanelBuildFunction.Mail:
                    this.ShowButtonMail();
                    break;
                case EUIPanelBuildFunction.MyLeague:
                    this.ShowButtonMyLeague();
                    break;
                case EUIPanelBuildFunction.Packing:
                    this.ShowButtonPacking();
                    break;
                case EUIPanelBuildFunction.PlayNow:
                    this.ShowButtonPlayNow();
                    break;
                case EUIPanelBuildFunction.PlayWithLeague:
                    this.ShowButtonPlayWithLeague();
                    break;
                case EUIPanelBuildFunction.RecruitHero:
                    this.ShowButtonRecruitHero();
                    break;
                case EUIPanelBuildFunction.RequestNow:
                    this.ShowButtonRequestNow();
                    break;
                case EUIPanelBuildFunction.RequestTroops:
                    this.ShowButtonRequestTroops();
                    break;
                case EUIPanelBuildFunction.Research:
                    this.ShowButtonResearch();
                    break;
                case EUIPanelBuildFunction.Station:
                    this.ShowButtonStation();
                    break;
                case EUIPanelBuildFunction.Technology:
                    this.ShowButtonTechnology();
                    break;
                case EUIPanelBuildFunction.Train:
                    this.ShowButtonTrain();
                    break;
                case EUIPanelBuildFunction.Upgrade:
                    this.ShowButtonUpgrade();
                    break;
                case EUIPanelBuildFunction.UpgradeCancel:
                    this.ShowButtonUpgradeCancel();
                    break;
                case EUIPanelBuildFunction.UpgradeFinishNow:
                    this.ShowButtonUpgradeFinishNow();
                    break;
                case EUIPanelBuildFunction.FullNow:
                    this.ShowButtonFullNow();
                    break;
                case EUIPanelBuildFunction.Hero:
                    this.ShowButtonHero();
                    break;
                case EUIPanelBuildFunction.StationHero:
                    this.ShowButtonStationHero();
                    break;
                case EUIPanelBuildFunction.ChangeHero:
                    this.ShowButtonChangeHero();
                    break;
                case EUIPanelBuildFunction.BoostUpgrade:
                    this.ShowButtonBoostUpgrade();
                    break;
                case EUIPanelBuildFunction.Heal:
                    this.ShowButtonHeal();
                    break;
                case EUIPanelBuildFunction.Spirit:
                    this.ShowButtonBlood();
                    break;
                case EUIPanelBuildFunction.Water:
                    this.ShowButtonMagicBeanWater();
                    break;
                case EUIPanelBuildFunction.Hunt:
                    this.ShowButtonMagicBeanHunt();
                    break;
                case EUIPanelBuildFunction.Harvest:
                    this.ShowButtonMagicBeanHarvest();
                    break;
                case EUIPanelBuildFunction.HuntFinishNow:
                    this.ShowButtonHuntFinishNow();
                    break;
                case EUIPanelBuildFunction.DragonHatch:
                    this.ShowDragonHatch();
                    break;
                case EUIPanelBuildFunction.DragonFeed:
                    this.ShowDragonFeed();
                    break;
                case EUIPanelBuildFunction.Tech:
                    this.ShowButtonTech();
                    break;
                case EUIPanelBuildFunction.AlchemyComposite:
                    this.ShowAlchemyRoom();
                    break;
            }
        }
    }

    /// <summary>
    /// Only makes the button visible. The callback argument is not used.
    /// </summary>
    public void ShowButton(UIButton button, EventDelegate.Callback call) {
        button.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides every button and the yield label so that ShowButtons starts from an empty panel.
    /// Optional buttons are guarded the same way as in Start.
    /// </summary>
    public void CloseButtons() {
        this.Boost.gameObject.SetActive(false);
        this.Collect.gameObject.SetActive(false);
        this.Create.gameObject.SetActive(false);
        this.Defense.gameObject.SetActive(false);
        this.Info.gameObject.SetActive(false);
        this.Mail.gameObject.SetActive(false);
        this.MyLeague.gameObject.SetActive(false);
        this.Packing.gameObject.SetActive(false);
        this.PlayNow.gameObject.SetActive(false);
        this.PlayWithLeague.gameObject.SetActive(false);
        this.RecruitHero.gameObject.SetActive(false);
        this.RequestNow.gameObject.SetActive(false);
        this.RequestTroops.gameObject.SetActive(false);
        this.Research.gameObject.SetActive(false);
        this.Station.gameObject.SetActive(false);
        this.Technology.gameObject.SetActive(false);
        this.Train.gameObject.SetActive(false);
        this.Upgrade.gameObject.SetActive(false);
        this.UpgradeCancel.gameObject.SetActive(false);
        this.UpgradeFinishNow.gameObject.SetActive(false);
        this.FullNow.gameObject.SetActive(false);
        this.Hero.gameObject.SetActive(false);
        this.StationHero.gameObject.SetActive(false);
        this.ChangeHero.gameObject.SetActive(false);
        this.BoostUpgrade.gameObject.SetActive(false);
        this.Heal.gameObject.SetActive(false);
        this.ButtonUseBlood.gameObject.SetActive(false);
        this.ResourceAdd.gameObject.SetActive(false);
        this.ButtonHuntFinishNow.gameObject.SetActive(false);
        this.ButtonTech.gameObject.SetActive(false);
        if (this.ButtonMagicBeanWater != null) {
            this.ButtonMagicBeanWater.gameObject.SetActive(false);
            this.ButtonMagicBeanHunt.gameObject.SetActive(false);
            this.ButtonMagicBeanHarvest.gameObject.SetActive(false);
        }

        if (null != this.hatchButton) {
            this.hatchButton.gameObject.SetActive(false);
        }

        if (null != this.feedingButton) {
            this.feedingButton.gameObject.SetActive(false);
        }

        if (null != this.alchemyRoom) {
            this.alchemyRoom.gameObject.SetActive(false);
        }
    }

    public void ShowButtonBoost() {
        this.Boost.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reads the mine from GameGui.ChoisedFacility rather than the facility field. It sets the icon
    /// sprite to the product currency's name. Setting mCollectFloor to -1 forces the next
    /// PresentData to recompute, as long as the chosen row is not -1.
    /// </summary>
    public void ShowButtonCollect() {
        this.Collect.gameObject.SetActive(true);
        var mine = (Mine) GameApp.GameGui.ChoisedFacility;
        this.CollectIcon.spriteName = mine.FacilityTemplate.ProductCurrencyType.ToString();
        this.mHasCollect = true;
        this.mCollectFloor = -1;
    }

    public void ShowButtonCreat() {
        this.Create.gameObject.SetActive(true);
    }

    public void ShowButtonDefense() {
        this.Defense.gameObject.SetActive(true);
    }

    public void ShowButtonInfo() {
        this.Info.gameObject.SetActive(true);
    }

    public void ShowButtonMail() {
        this.Mail.gameObject.SetActive(true);
    }

    public void ShowButtonMyLeague() {
        this.MyLeague.gameObject.SetActive(true);
    }

    public void ShowButtonPacking() {
        this.Packing.gameObject.SetActive(true);
    }

    public void ShowButtonPlayNow() {
        this.PlayNow.gameObject.SetActive(true);
    }

    public void ShowButtonPlayWithLeague() {
        this.PlayWithLeague.gameObject.SetActive(true);
    }

    public void ShowButtonRecruitHero() {
        this.RecruitHero.gameObject.SetActive(true);
    }

    public void ShowButtonRequestNow() {
        this.RequestNow.gameObject.SetActive(true);
    }

    public void ShowButtonRequestTroops() {
        this.RequestTroops.gameObject.SetActive(true);
    }

    public void ShowButtonResearch() {
        this.Research.gameObject.SetActive(true);
    }

    public void ShowButtonStation() {
        this.Station.gameObject.SetActive(true);
    }

    public void ShowButtonTechnology() {
        this.Technology.gameObject.SetActive(true);
    }

    public void ShowButtonTrain() {
        this.Train.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the upgrade cost in the template's currency and colours it white when affordable,
    /// otherwise CommonSettings.ColorLess. The main cost is checked against CurrentTown.
    /// </summary>
    public void ShowButtonUpgrade() {
        this.Upgrade.gameObject.SetActive(true);
        this.UpgradeCostCurrencyType.spriteName = this.facility.FacilityTemplate.UpGradeCurrencyType.ToString();
        this.UpgradeCost.text = this.facility.FacilityTemplate.UpgradeCosts + string.Empty;
        if (GameApp.GameWorld.CurrentTown.IsEnoughCurrency(this.facility.FacilityTemplate.UpGradeCurrencyType, this.facility.FacilityTemplate.UpgradeCosts)) {
            this.UpgradeCost.color = Color.white;
        } else {
            this.UpgradeCost.color = CommonSettings.ColorLess;
        }

        // A stone cost of 0 hides the Blood1 cost row entirely. Otherwise that row shows the stone
        // cost, checked against the PlayerTown's Blood1 stock.
        if (this.facility.FacilityTemplate.UpgradeStone == 0) {
            this.UpgradeCostBlood.parent.gameObject.SetActive(false);
        } else {
            this.UpgradeCostBlood.parent.gameObject.SetActive(true);
            this.UpgradeCostBlood.text = this.facility.FacilityTemplate.UpgradeStone + string.Empty;
            if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Blood1, this.facility.FacilityTemplate.UpgradeStone)) {
                this.UpgradeCostBlood.color = Color.white;
            } else {
                this.UpgradeCostBlood.color = CommonSettings.ColorLess;
            }
        }
    }

    public void ShowButtonUpgradeCancel() {
        this.UpgradeCancel.gameObject.SetActive(true);
    }

    public void ShowButtonUpgradeFinishNow() {
        this.UpgradeFinishNow.gameObject.SetActive(true);
    }

    public void ShowButtonFullNow() {
        this.FullNow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the stationed hero's face, name, evolution arrows and spirit timer. If no hero is
    /// stationed, only the button is shown and the other widgets keep their previous state.
    /// </summary>
    public void ShowButtonHero() {
        this.Hero.gameObject.SetActive(true);
        var hero = (HeroThrone) GameApp.GameGui.ChoisedFacility;
        if (hero.mStationHero != null) {
            this.SpriteHeroIcon.spriteName = hero.mStationHero.mMonsterTemplate.ExtendTemplate.Face;
            this.LabelHeroName.SetKey(hero.mStationHero.mMonsterTemplate.ExtendTemplate.NameKey);
            var state = hero.mStationHero.GetEvolutionState();
            // Arrows appear when evolution is Ready or blocked only by LessResource; they are
            // hidden for any other state.
            if (state == EHeroEvolutionStateType.LessResource || state == EHeroEvolutionStateType.Ready) {
                this.ObjArrows.SetActive(true);
            } else {
                this.ObjArrows.SetActive(false);
            }

            // The timer row is shown when a spirit start time is set. PresentData later hides it
            // once the time left reaches 0.
            if (hero.mStationHero.SpiritStartTime > 0) {
                this.LabelSpiritTimeLeft.parent.gameObject.SetActive(true);
                this.LabelSpiritTimeLeft.text = GameWorld.GetTimeString(hero.mStationHero.GetSpiritTimeLeft()) + string.Empty;
            } else {
                this.LabelSpiritTimeLeft.parent.gameObject.SetActive(false);
            }
        }
    }

    public void ShowButtonStationHero() {
        this.StationHero.gameObject.SetActive(true);
    }

    public void ShowButtonChangeHero() {
        this.ChangeHero.gameObject.SetActive(true);
    }

    public void ShowButtonBoostUpgrade() {
        this.BoostUpgrade.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets the heal price right away so it is correct before the first PresentData refresh. This
    /// requires a stationed hero.
    /// </summary>
    public void ShowButtonHeal() {
        this.Heal.gameObject.SetActive(true);
        var hero = (HeroThrone) this.facility;
        this.HealPrice.text = GameWorld.TimeCostCrystal(hero.mStationHero.GetHealTimeLeft(), false, 1) + string.Empty;
    }

    public void ShowButtonBlood() {
        this.ButtonUseBlood.gameObject.SetActive(true);
        // The spirit count label is always reset to 1 when the button is shown.
        this.LabelSpiritNumber.text = "1";
    }

    /// <summary>
    /// Finds the CostIcon and Value children by name anywhere under the button and fills them from
    /// the MagicBeanSystem's water cost. The value turns ColorLess when the player's town cannot
    /// pay it.
    /// </summary>
    private void ShowButtonMagicBeanWater() {
        if (null != ButtonMagicBeanWater) {
            ButtonMagicBeanWater.gameObject.SetActive(true);
            var leftIconSprite = XUtility.FindGameObjectInChildrenRecursively(ButtonMagicBeanWater.gameObject, "CostIcon")
                .GetComponent<UISprite>();
            var rightValueLabel = XUtility.FindGameObjectInChildrenRecursively(ButtonMagicBeanWater.gameObject, "Value")
                .GetComponent<UILabel>();
            var type = GameApp.MagicBeanSystem.WaterCostType;
            var cost = GameApp.MagicBeanSystem.WaterCostValue;
            leftIconSprite.spriteName = type.ToString();
            rightValueLabel.text = cost.ToString();
            if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(type, cost)) {
                rightValueLabel.color = Color.white;
            } else {
                rightValueLabel.color = CommonSettings.ColorLess;
            }
        }
    }

    private void ShowButtonMagicBeanHunt() {
        if (null != this.ButtonMagicBeanHunt) {
            this.ButtonMagicBeanHunt.gameObject.SetActive(true);
        }
    }

    private void ShowButtonMagicBeanHarvest() {
        if (null != this.ButtonMagicBeanHarvest) {
            this.ButtonMagicBeanHarvest.gameObject.SetActive(true);
        }
    }

    private void ShowButtonHuntFinishNow() {
        if (null != this.ButtonHuntFinishNow) {
            this.ButtonHuntFinishNow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The hatch cost label is filled from the lair's UpgradeCost even when no hatch button is
    /// assigned. The feeding button below uses the same UpgradeCost.
    /// </summary>
    private void ShowDragonHatch() {
        var lair = (DragonLair) facility;
        GuiController.SetUILabelContent(hatchCostLabel, lair.UpgradeCost.ToString());
        if (null != this.hatchButton) {
            this.hatchButton.gameObject.SetActive(true);
        }
    }

    private void ShowDragonFeed() {
        var lair = (DragonLair) facility;
        GuiController.SetUILabelContent(feedingCostLabel, lair.UpgradeCost.ToString());
        if (null != this.feedingButton) {
            this.feedingButton.gameObject.SetActive(true);
        }
    }

    private void ShowButtonTech() {
        CheckTechNew();
        ButtonTech.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets the new-tech marker from the building's HasTechTips. For a null facility or a
    /// non-Building, the marker is left unchanged.
    /// </summary>
    private void CheckTechNew() {
        if (facility == null) {
            return;
        }

        var building = facility as Building;

        if (building == null) {
            return;
        }

        TechNew.SetActive(building.HasTechTips);
    }

    private void ShowAlchemyRoom() {
        if (null != this.alchemyRoom) this.alchemyRoom.gameObject.SetActive(true);
    }

    // 事件处理
    public void OnclickBoost() {
    }

    /// <summary>
    /// Acts on GameGui.ChoisedFacility only if it is a gold or meat mine building. After
    /// collecting, it forces UpdateCollect so the icon dims at once if the stock is now empty.
    /// </summary>
    public void OnclickCollect() {
        var building = GameApp.GameGui.ChoisedFacility;
        if (building.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
            (building.FacilityTemplate.BuildType == EBuildingType.GoldMine ||
             building.FacilityTemplate.BuildType == EBuildingType.MeatMine)) {
            var mine = (Mine) building;
            mine.Collect();
            this.UpdateCollect(true);
        }
    }

    public void OnclickCreate() {
        GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Magic, 0);
    }

    public void OnclickDefense() {
    }

    /// <summary>
    /// Opens the building info window with isUpgrade false. The Upgrade handler opens the same
    /// window with true.
    /// </summary>
    public void OnclickInfo() {
        var input = new XTable();
        input["isUpgrade"] = false;
        GameApp.GameGui.OpenUI(EUiPanel.BuildingInfo, input);
    }

    public void OnclickMail() {
    }

    public void OnclickMyLeague() {
    }

    public void OnclickPacking() {
    }

    public void OnclickPlayNow() {
    }

    public void OnclickPlayWithLeague() {
    }

    public void OnclickRecruitHero() {
    }

    public void OnclickRequestNow() {
    }

    public void OnclickRequestTroops() {
    }

    public void OnclickResearch() {
        GameApp.GameGui.OpenUI(EUiPanel.Research);
    }

    public void OnclickStation() {
        GameApp.GameGui.OpenUI(EUiPanel.MonsterStation);
    }

    public void OnclickTechnology() {
        GameApp.GameGui.OpenUI(EUiPanel.Technology);
    }

    public void OnclickTrain() {
        GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Train, 0);
    }

    public void OnclickUpgrade() {
        var input = new XTable();
        input["isUpgrade"] = true;
        GameApp.GameGui.OpenUI(EUiPanel.BuildingInfo, input);
    }

    public void OnclickUpgradeCancel() {
        // Cancel only opens the speed-up window for a building, and does nothing for other
        // cases.
        if (this.facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
            GameApp.GameGui.OpenUI(EUiPanel.BuildSpeedy);
        }
    }

    /// <summary>
    /// Recomputes the finish cost the same way PresentData does. A cost of 1 or more opens the
    /// crystal confirmation, which calls SureUpgradeFinishNow on confirm. A lower cost finishes at
    /// once when the player's town can pay it, and otherwise opens the window for getting crystals.
    /// </summary>
    public void OnclickUpgradeFinishNow() {
        var isOrder = ((Building) this.facility).UpgradeSubType == 0;
        var cost = GameWorld.TimeCostCrystal(((Building) this.facility).GetFinishUpgradeLeftTime(), isOrder);
        if (cost >= 1) {
            var input = new XTable();
            input["Type"] = 2;
            input["Crystal"] = cost;
            input["Name"] = Localization.Get(this.facility.FacilityTemplate.Names[1]);
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, input, this.SureUpgradeFinishNow);
        } else if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, cost)) {
            this.SureUpgradeFinishNow();
        } else {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
    }

    private void OnclickHuntFinishNow() {
        GameApp.MagicBeanSystem.FinishMagicBeanHunt();
    }

    /// <summary>
    /// Finishes the building's work in the player's town. The palace is not passed to
    /// SetCholiseFacilityActive afterwards; every other building is.
    /// </summary>
    private void SureUpgradeFinishNow() {
        GameApp.GameWorld.PlayerTown.FinishWorkeNow((Building) this.facility);
        if (this.facility.FacilityTemplate.BuildType != EBuildingType.Palace) {
            GameApp.GameGui.SetCholiseFacilityActive(this.facility);
        }
    }

    /// <summary>
    /// Casts to MagicRoom, which matches PresentData's handling of FullNow.
    /// </summary>
    public void OnclickFullNow() {
        var magicRoom = (MagicRoom) this.facility;
        magicRoom.FinishNow();
    }

    /// <summary>
    /// Opens the hero window for the stationed hero, passing Hidden = 1 in the data table.
    /// </summary>
    public void OnclickHero() {
        var building = (HeroThrone) this.facility;
        var data = new XTable();
        data["Hidden"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Hero, data, building.mStationHero);
    }

    public void OnclickStationHero() {
        GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.HeroThrone, 0);
    }

    public void OnclickChangeHero() {
        GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.HeroThrone, 0);
    }

    public void OnclickBoostUpgrade() {
    }

    public void OnclickHeal() {
        var hero = (HeroThrone) this.facility;
        hero.mStationHero.HealthHero();
    }

    /// <summary>
    /// The stationed hero is read inside the callback when the window confirms, so it uses whatever
    /// facility is set at that moment.
    /// </summary>
    public void OnclickUserBlood() {
        GameApp.GameGui.OpenUI(EUiPanel.WindowUseHeroBlood,  null, () => {
            var hero = (HeroThrone) this.facility;
            hero.mStationHero.UseSprite();
        });
    }

    private void OnclickMagicBeanWater() {
        GameApp.GameGui.OpenUI(EUiPanel.MagicBeansWater);
    }

    private void OnclickMagicBeanHunt() {
        GameApp.GameGui.OpenUI(EUiPanel.MagicBeansHunt);
    }

    private void OnclickMagicBeanHarvest() {
        GameApp.GameGui.OpenUI(EUiPanel.MagicBeansHavest);
    }

    /// <summary>
    /// Checks in order: the exact type, whether the lair is still an egg, a free worker hut, the
    /// palace level, and the currency. The first failure stops the method. Without a free hut, the
    /// builder window opens instead. Subclasses of DragonLair fail the exact type check.
    /// </summary>
    private void OnClickHatchButton() {
        if (typeof(DragonLair) != facility.GetType()) {
            return;
        }

        var dragon = (DragonLair) facility;
        if (dragon.IsDragonEgg == false) {
            Debug.LogError("Dragon could NOT be hatched");
            return;
        }

        var hut = GameApp.GameWorld.PlayerTown.GetFreeWorkerHut();
        if (hut == null) {
            GameApp.GameGui.OpenUI(EUiPanel.Builder);
            return;
        }

        // Too low a palace level shows a tip and stops before the cost check and the
        // upgrade start.
        if (GameApp.GameWorld.PlayerTown.PalaceLevel < dragon.FacilityTemplate.UpgradeConditions) {
            GameApp.GameGui.AddTips(ETipsType.PalaceLevelLess);
            return;
        }

        var costType = dragon.UpgradeCostType;
        var cost = dragon.UpgradeCost;

        // When the town is short of currency, the crystal window receives the shortfall from
        // ResourcesDvalue, keyed by the currency type's name. Hatching starts only from that
        // window's callback.
        if (false == GameApp.GameWorld.PlayerTown.IsEnoughCurrency(costType, cost)) {
            // 资源不足，弹出提醒
            var input = new XTable();
            input["Type"] = 1;
            input[costType.ToString()] = GameApp.GameWorld.PlayerTown.ResourcesDvalue(costType, cost);
            input["Action"] = 1;

            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, input, () => {
                GameApp.GameWorld.CurrentTown.StartUpGradeBuilding(dragon);
            });
        } else {
            GameApp.GameWorld.CurrentTown.StartUpGradeBuilding(dragon);
        }
    }

    /// <summary>
    /// Opens the dragon window only for an exact DragonLair with feeding enabled. Every other case
    /// returns silently.
    /// </summary>
    private void OnClickFeedingButton() {
        if (null == facility) {
            return;
        }

        if (typeof(DragonLair) != facility.GetType()) {
            return;
        }

        var dragon = (DragonLair) facility;

        if (false == dragon.IsFeedingEnabled) {
            return;
        }

        var data = new XTable();
        data["dragon"] = dragon;
        GameApp.GameGui.OpenUI(EUiPanel.Dragon, data);
    }

    /// <summary>
    /// Barracks open the tech window with an empty table. Any other facility needs an entry in
    /// mBuildingTechs keyed by its FacilityId, which is passed to the weapon window.
    /// </summary>
    private void OnclickTech() {
        if (null == facility) {
            return;
        }

        if (facility.FacilityTemplate.BuildType == EBuildingType.Barracks) {
            var input = new XTable();
            GameApp.GameGui.OpenUI(EUiPanel.Tech, input);
        } else {
            var input1 = new XTable();
            var tech = GameApp.GameWorld.PlayerTown.mBuildingTechs[facility.FacilityId];
            input1["Tech"] = tech;
            GameApp.GameGui.OpenUI(EUiPanel.Weapon, input1);
        }
    }

    /// <summary>
    /// Opens the alchemy window with the room in the data table, only when facility is exactly an
    /// AlchemyRoom.
    /// </summary>
    private void OnClickAlchemyRoom() {
        if (null == facility) {
            return;
        }

        if (typeof(AlchemyRoom) != facility.GetType()) {
            return;
        }

        var data = new XTable();
        data["alchemyRoom"] = (AlchemyRoom) facility;
        GameApp.GameGui.OpenUI(EUiPanel.AlchemyRoom, data);
    }
}
