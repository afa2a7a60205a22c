/*
 * Shows one guild technology card and reacts to its buttons. InitIcon stores the tech and draws it
 * through UpdateIcon, and every method after that reads mGuildTech, so InitIcon must run first.
 * Update polls the tech's cooldown every frame, keeping the countdown and the crystal price for
 * finishing it now up to date, and redraws the card once when the cooldown ends. Upgrade and info
 * clicks are handed to other objects, while finish-now asks for crystals through a confirm window
 * and redraws the card after it.
 */
using System;
using UnityEngine;

public class GuildTechnologyIcon : MonoBehaviour 
{
    public UIButton                 ButtonUpgrade;
    public UISprite                 SpriteUpgradeCostType;
    public UILabel                  LabelUpgradeCostValue;
    public UILocalize               LabelName;
    public UILocalize               LabelDescription;
    public UILocalize               LabelNextDescription;
    public UISprite                 SpriteIcon;
    public UILabel                  LabelLevel;
    public UISlider                 SliderPoint;
    public UILabel                  LabelPointValue;
    public UIButton                 ButtonInfo;
    public GameObject               ObjNextInfo;
    public UIButton                 ButtonFinishNow;
    public UILabel                  LabelFinishValue;
    public UILabel                  LabelCDTimeLeft;
    public UILocalize               LocalizeLock;
    public UILocalize               TechLevelMax; 

	/// <summary>
	/// Optional callback run with the tech after its ranking data has loaded; InitIcon sets it to
	/// null when not given.
	/// </summary>
	public Action<GuildTech> 		mActionInfo;
	public GuildTech 				mGuildTech;   
    /// <summary>
    /// Latch so the card is redrawn only once when the cooldown ends: any frame with time left arms
    /// it again.
    /// </summary>
    private bool                    mIsCheckTimes = true;

    void Start()
    {
        ButtonUpgrade.onClick.Add(new EventDelegate(OnclickUpgrade));
        ButtonInfo.onClick.Add(new EventDelegate(OnclickInfo));
        ButtonFinishNow.onClick.Add(new EventDelegate(OnclickFinishNow));
    }

    /// <summary>
    /// Does nothing until InitIcon has set mGuildTech.
    /// </summary>
    void Update()
    {
        if (mGuildTech != null)
        {
            int timeLeft = mGuildTech.CDTimeLeft;
            if (timeLeft <= 0)
            {
                // When the cooldown reaches zero, CheckCDTime and UpdateIcon run once and the
                // latch closes, so frames 0, 0, 0 redraw only on the first; because the latch
                // starts armed, a tech already at zero is also checked once.
                if (mIsCheckTimes)
                {
                    mGuildTech.CheckCDTime();
                    UpdateIcon();
                    mIsCheckTimes = false;
                }
            }
            else
            {
                LabelCDTimeLeft.text = GameWorld.GetTimeString(timeLeft, false);
                // The finish-now price is recomputed from the remaining seconds every frame, and
                // its colour shows whether the player has enough crystals right now.
                int crystalCost = GameWorld.TimeCostCrystal(timeLeft, false, 0);

                LabelFinishValue.text = crystalCost + "";
                if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, crystalCost))
                {
                    LabelFinishValue.color = Color.white;
                }
                else
                {
                    LabelFinishValue.color = CommonSettings.ColorLess;
                }
                mIsCheckTimes = true;
            }
        }
    }

	public void InitIcon( GuildTech tech, Action<GuildTech> actionInfo = null ) 
    {
        mGuildTech = tech;
        mActionInfo = actionInfo;

        UpdateIcon();
    }

    /// <summary>
    /// Redraws the card for the tech's current template: a lock view when the guild level is too
    /// low, otherwise a progress view for upgradable techs or a use view for others.
    /// </summary>
    public void UpdateIcon()
    {
        LabelName.SetKey( mGuildTech.Template.NameKey );
        LabelDescription.SetKey(mGuildTech.Template.Description, mGuildTech.Template.DescParam);
        SpriteIcon.spriteName = mGuildTech.Template.Icon;
        LabelLevel.text = mGuildTech.Template.Level + "";

        // A CanBeUpgrade of 1 marks a tech that levels up; any other value marks a tech that is
        // used, and the main button's caption changes to match.
        if (mGuildTech.Template.CanBeUpgrade == 1)
        {
            ButtonUpgrade.transform.FindChild("Label").GetComponent<UILocalize>().SetKey( "HelpUp" );
        }
        else
        {
            ButtonUpgrade.transform.FindChild("Label").GetComponent<UILocalize>().SetKey( "UseGuildTech" );
        }

        // Without a guild only the name, description, icon, level and button caption are updated.
        if (GameApp.GuildSystem.MyGuild != null)
        {
            // The tech is locked while NeedGuildLevel is above the guild's level; at level 3 with
            // NeedGuildLevel 5 the card shows the unlock text with 5, hides its buttons and grays
            // its atlases.
            if (mGuildTech.Template.NeedGuildLevel > GameApp.GuildSystem.MyGuild.GuildBase.Level)
            {
                LabelLevel.text = string.Empty;
                SliderPoint.gameObject.SetActive(false);
                ButtonInfo.gameObject.SetActive(false);
                ButtonFinishNow.gameObject.SetActive(false);
                ButtonUpgrade.gameObject.SetActive(false);

                LocalizeLock.gameObject.SetActive(true);
                LocalizeLock.SetKey("GuildTechUnlockCondition", mGuildTech.Template.NeedGuildLevel.ToString());
                LabelNextDescription.gameObject.SetActive(false);

                UISprite spriteBG = transform.FindChild("BG").GetComponent<UISprite>();
                spriteBG.atlas = GameGui.AtlasToGray(spriteBG.atlas);
                SpriteIcon.atlas = GameGui.AtlasToGray(SpriteIcon.atlas);
            }
            else
            {
                // An unlocked card switches its atlases back with AtlasBack, which undoes any
                // earlier graying.
                UISprite spriteBG = transform.FindChild("BG").GetComponent<UISprite>();
                spriteBG.atlas = GameGui.AtlasBack(spriteBG.atlas);
                SpriteIcon.atlas = GameGui.AtlasBack(SpriteIcon.atlas);
                LocalizeLock.gameObject.SetActive(false);

                if (mGuildTech.Template.CanBeUpgrade == 1)
                {
                    GuildTechTemplate next = mGuildTech.Template.NextLevel;
                    if (next != null)
                    {
                        LabelNextDescription.gameObject.SetActive(true);
                        LabelNextDescription.SetKey(next.Description, next.DescParam);

                        // Progress is Point over UpdatePoint; 30 of 100 puts the slider at 0.3 and
                        // the label at "30/100".
                        SliderPoint.value = mGuildTech.Point / (float)mGuildTech.Template.UpdatePoint;
                        LabelPointValue.text = mGuildTech.Point + "/" + (float)mGuildTech.Template.UpdatePoint;

                        // A CDStartTime of 0 means no cooldown is running, so the upgrade button
                        // and its cost appear; otherwise the finish-now button replaces it.
                        if (mGuildTech.CDStartTime == 0)
                        {
                            ButtonFinishNow.gameObject.SetActive(false);
                            ButtonUpgrade.gameObject.SetActive(true);

                            SpriteUpgradeCostType.spriteName = mGuildTech.Template.CostEType.ToString();
                            LabelUpgradeCostValue.text = mGuildTech.Template.CostValue + "";
                            if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(mGuildTech.Template.CostEType, mGuildTech.Template.CostValue))
                            {
                                LabelUpgradeCostValue.color = Color.white;
                            }
                            else
                            {
                                LabelUpgradeCostValue.color = CommonSettings.ColorLess;
                            }
                        }
                        else
                        {
                            ButtonFinishNow.gameObject.SetActive(true);
                            ButtonUpgrade.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        // With no next level the tech is at its maximum, so the max marker shows
                        // and the progress and action controls are hidden.
                        TechLevelMax.gameObject.SetActive(true);
                        LabelNextDescription.gameObject.SetActive(false);

                        ButtonUpgrade.gameObject.SetActive(false);
                        ButtonFinishNow.gameObject.SetActive(false);
                        SliderPoint.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Techs that are used rather than upgraded hide level, progress and info, but
                    // keep the same cost or finish-now choice based on CDStartTime.
                    LabelLevel.text = string.Empty;
                    SliderPoint.gameObject.SetActive(false);
                    ButtonInfo.gameObject.SetActive(false);
                    LabelNextDescription.gameObject.SetActive(false);
                    if (mGuildTech.CDStartTime == 0)
                    {
                        ButtonFinishNow.gameObject.SetActive(false);
                        ButtonUpgrade.gameObject.SetActive(true);

                        SpriteUpgradeCostType.spriteName = mGuildTech.Template.CostEType.ToString();
                        LabelUpgradeCostValue.text = mGuildTech.Template.CostValue + "";
                        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(mGuildTech.Template.CostEType, mGuildTech.Template.CostValue))
                        {
                            LabelUpgradeCostValue.color = Color.white;
                        }
                        else
                        {
                            LabelUpgradeCostValue.color = CommonSettings.ColorLess;
                        }
                    }
                    else
                    {
                        ButtonFinishNow.gameObject.SetActive(true);
                        ButtonUpgrade.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only recolours the upgrade cost for the player's current currency, without redrawing the
    /// rest of the card.
    /// </summary>
    public void UpdatePrice()
    {
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(mGuildTech.Template.CostEType, mGuildTech.Template.CostValue))
        {
            LabelUpgradeCostValue.color = Color.white;
        }
        else
        {
            LabelUpgradeCostValue.color = CommonSettings.ColorLess;
        }
    }

    private void OnclickUpgrade()
    {
        GuildController GC = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        // The upgrade itself is done by the Guild panel's GuildMainPanel, which receives this
        // icon.
        GC.GuildMainPanel.UpgradeTechnology( this );
    }

    private void OnclickInfo()
    {
        // mActionInfo is called only after InitTechRank calls back, so the ranking data is ready
        // when the caller gets the tech.
        mGuildTech.InitTechRank( delegate() {
            if( mActionInfo != null ) {
                mActionInfo( mGuildTech );
            }
        });
    }

    private void OnclickFinishNow()
    {
        XTable tb = new XTable();
        tb["Type"] = 12;
        // The crystal price is taken from the remaining cooldown at the moment of the click.
        tb["Crystal"] = GameWorld.TimeCostCrystal(mGuildTech.CDTimeLeft, false, 0);

        GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, tb, delegate()
        {
            // Runs only after the crystal window calls back; it finishes the tech and redraws the
            // card.
            mGuildTech.FinishNow();
            UpdateIcon();
        });
    }
}
