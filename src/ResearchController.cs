/*
 * Drives the laboratory panel: a grid of research icons for monsters and magic, and a status area
 * for the upgrade now in progress. The icons are cloned from MonsterIconModel on the first
 * BeforeShow and kept in two dictionaries. Each showing refreshes them from PlayerTown's
 * templates, and the laboratory's LevelUpFinish hook refreshes them again when an upgrade
 * completes. PresentData checks for a monster upgrade, then magic, then tech, and fills the
 * slider, time and crystal price for the first one it finds. The finish-now button parses that
 * price back from the FinishNowPrice label.
 */
using System.Collections.Generic;
using System;

public class ResearchController : GuiController {
    public UIButton ButtonClose;
    public UIButton ButtonFinishNow;
    public UILabel FinishNowPrice;


    public ResearchMonsterIcon MonsterIconModel;
    public ResearchMonsterInfo mResearchMonsterInfo;


    public UISprite  ResearchIconFace;	
    public UILabel TextFinishResearching;
    public UILabel TextSelect;
    public UILabel TextTotalTime;
    public UILabel TextUpgradeing;
    public UILocalize LocalizeUpgradingName;
    public UILabel LabelUpgradingLevel;

    public UILabel TotalTime;
    public UISlider SliderTime;
    
    /// <summary>
    /// Both dictionaries stay null until the first BeforeShow builds them, so UpdateInfo called
    /// before then throws a NullReferenceException.
    /// </summary>
    private Dictionary<EMonsterType, ResearchMonsterIcon> ResearchMonsterIcons;    // 研究所中的ICON
    private Dictionary<EMagicType, ResearchMonsterIcon> ResearchMagicIcons;

    public UILabel UnLockLabel;
    public UISprite UnLockTechFace;

    private void Start() {
        this.ButtonFinishNow.onClick.Add(new EventDelegate(this.OnlickFinishNow));
    }
    
    /// <summary>
    /// The template is hidden so only clones appear. The icons are built only while the dictionary
    /// is null, so they are created once per controller, while their data is refreshed on every
    /// showing.
    /// </summary>
    public override void BeforeShow() {
        GameApp.GameGui.OpenedUI(gameObject);
        MonsterIconModel.gameObject.SetActive(false);
        
        if (null == ResearchMonsterIcons) {
            this.InitResearchMonster();
        }

        this.InitResearchMonsterInfo();
        
        // Assigned only when empty, so an existing handler is not replaced and reopening the panel
        // changes nothing.
        if (null == GameApp.GameWorld.CurrentTown.Laboratory.LevelUpFinish) {
            GameApp.GameWorld.CurrentTown.Laboratory.LevelUpFinish = this.OnLevelUpFinish;
        }
    }

    public override void PresentData(float elapsed) {
        Laboratory laboratory = GameApp.GameWorld.CurrentTown.Laboratory;
        if (null != laboratory.CurrentLevelUpMonster) {
            // Progress is the share of upgrade time already spent: with UpgradeTime 600 and 150
            // left, the slider shows 0.75.
            SliderTime.value = 1.0f - laboratory.LevelUpTimeLeft / laboratory.CurrentLevelUpMonster.UpgradeTime;
            TotalTime.text = GameWorld.GetTimeString((int)laboratory.LevelUpTimeLeft);

            // The price is stored as plain digits because OnlickFinishNow reads it back with
            // int.Parse.
            FinishNowPrice.text = GameWorld.TimeCostCrystal(laboratory.LevelUpTimeLeft) + string.Empty;

            ResearchIconFace.spriteName = laboratory.CurrentLevelUpMonster.ExtendTemplate.Face;
            ResearchIconFace.atlas = GameGui.GetAtlas(2);
            LocalizeUpgradingName.SetKey(laboratory.CurrentLevelUpMonster.ExtendTemplate.NameKey);
            LabelUpgradingLevel.text = laboratory.CurrentLevelUpMonster.Level.ToString();

            SliderTime.gameObject.SetActive(true);
            TextSelect.gameObject.SetActive(false);
            TextFinishResearching.gameObject.SetActive(true);
            TextTotalTime.gameObject.SetActive(true);
            TextUpgradeing.gameObject.SetActive(true);
            ButtonFinishNow.gameObject.SetActive(true);
            UnLockTechFace.gameObject.SetActive(false);
            UnLockLabel.gameObject.SetActive(false);
            ResearchIconFace.gameObject.SetActive(true);
            LabelUpgradingLevel.gameObject.SetActive(true);
        } else if(null != laboratory.CurrentLevelUpMagic) {
            SliderTime.value = 1.0f - laboratory.LevelUpTimeLeft / laboratory.CurrentLevelUpMagic.UpgradeTime;
            TotalTime.text = GameWorld.GetTimeString((int)laboratory.LevelUpTimeLeft);

            FinishNowPrice.text = GameWorld.TimeCostCrystal(laboratory.LevelUpTimeLeft) + string.Empty;

            ResearchIconFace.spriteName = laboratory.CurrentLevelUpMagic.Face;
            ResearchIconFace.atlas = GameGui.GetAtlas(2);
            LocalizeUpgradingName.SetKey(laboratory.CurrentLevelUpMagic.NameKey);
            LabelUpgradingLevel.text = laboratory.CurrentLevelUpMagic.Level.ToString();

            SliderTime.gameObject.SetActive(true);
            TextSelect.gameObject.SetActive(false);
            TextFinishResearching.gameObject.SetActive(true);
            TextTotalTime.gameObject.SetActive(true);
            TextUpgradeing.gameObject.SetActive(true);
            ButtonFinishNow.gameObject.SetActive(true);
            UnLockTechFace.gameObject.SetActive(false);
            UnLockLabel.gameObject.SetActive(false);
            ResearchIconFace.gameObject.SetActive(true);
            LabelUpgradingLevel.gameObject.SetActive(true);
        } else if (null != laboratory.CurrenLevelUpTech) {
            SliderTime.value = 1.0f - laboratory.LevelUpTimeLeft / laboratory.CurrenLevelUpTech.UpgradeTime;
            TotalTime.text = GameWorld.GetTimeString((int)laboratory.LevelUpTimeLeft);

            FinishNowPrice.text = GameWorld.TimeCostCrystal(laboratory.LevelUpTimeLeft) + string.Empty;


            // Tech upgrades use UnLockTechFace with the tech's own atlas instead of
            // ResearchIconFace.
            UnLockTechFace.spriteName = laboratory.CurrenLevelUpTech.Icon;
            UnLockTechFace.atlas = laboratory.CurrenLevelUpTech.AtlasIcon;
            LocalizeUpgradingName.SetKey(laboratory.CurrenLevelUpTech.NameKey);

            // Level 0 shows the unlock label in place of a level number.
            if (laboratory.CurrenLevelUpTech.Level == 0) {
                UnLockLabel.gameObject.SetActive(true);
                LabelUpgradingLevel.gameObject.SetActive(false);
                
            } else {
                UnLockLabel.gameObject.SetActive(false);
                LabelUpgradingLevel.text = laboratory.CurrenLevelUpTech.Level.ToString();
                LabelUpgradingLevel.gameObject.SetActive(true);
            }

            SliderTime.gameObject.SetActive(true);
            TextSelect.gameObject.SetActive(false);
            TextFinishResearching.gameObject.SetActive(true);
            TextTotalTime.gameObject.SetActive(true);
            TextUpgradeing.gameObject.SetActive(true);
            ButtonFinishNow.gameObject.SetActive(true);
            UnLockTechFace.gameObject.SetActive(true);
            ResearchIconFace.gameObject.SetActive(false);
        }
        else {
            //如果研究完，则隐藏研究升级条，条隐藏以后，时间文字也自动隐藏
            TotalTime.text = string.Empty;
            FinishNowPrice.text = string.Empty;
            ResearchIconFace.spriteName = string.Empty;

            // Hiding ButtonFinishNow here matters, because FinishNowPrice is now empty and
            // int.Parse on it would throw.
            SliderTime.gameObject.SetActive(false);
            TextFinishResearching.gameObject.SetActive(false);
            TextTotalTime.gameObject.SetActive(false);
            TextUpgradeing.gameObject.SetActive(false);
            ButtonFinishNow.gameObject.SetActive(false);
            TextSelect.gameObject.SetActive(true);
        }
    }

    public override void BeforeHidden() {
        GameApp.GameGui.ClosedUI(gameObject);

        GameApp.GameGui.CloseUI( EUiPanel.Research );
    }
    public override bool ReturnBack() {
            
            
        GameApp.GameGui.CloseUI( EUiPanel.Research );
        
        return true;
    }


    /// <summary>
    /// Refreshes every monster and magic icon through InitOrtherInfo.
    /// </summary>
    public void UpdateInfo()
    {
        foreach (ResearchMonsterIcon modle in this.ResearchMonsterIcons.Values)
        {
            modle.InitOrtherInfo();
        }
        
        foreach (ResearchMonsterIcon modle in this.ResearchMagicIcons.Values)
        {
            modle.InitOrtherInfo();
        }
    }

    /// <summary>
    /// Clones one icon for every EMonsterType except the five skipped below, then loads five magic
    /// types. Each clone takes the template's parent and scale, gets its type appended to its name
    /// and sends clicks to OnclickResearchIcon.
    /// </summary>
    private void InitResearchMonster() {
        ResearchMonsterIcons = new Dictionary<EMonsterType, ResearchMonsterIcon>();
        foreach (EMonsterType monsterType in Enum.GetValues(typeof(EMonsterType))) {
            if (EMonsterType.FlyBoom == monsterType
                || EMonsterType.Skeleton == monsterType
                || EMonsterType.Present == monsterType
                || EMonsterType.MokeySummon == monsterType
                || EMonsterType.MokeyKingSummon == monsterType
            ) {
                continue;
            }

            ResearchMonsterIcon monsterIcon = UnityEngine.Object.Instantiate(MonsterIconModel, MonsterIconModel.transform.position, UnityEngine.Quaternion.identity);
            monsterIcon.transform.parent = MonsterIconModel.transform.parent;
            monsterIcon.transform.localScale = MonsterIconModel.transform.localScale;
            monsterIcon.gameObject.SetActive(true);
            monsterIcon.gameObject.name += monsterType;

            monsterIcon.mOnlickIcon = this.OnclickResearchIcon;
            ResearchMonsterIcons.Add(monsterType, monsterIcon);
        }
       
        ResearchMagicIcons = new Dictionary<EMagicType, ResearchMonsterIcon>();

        LoadMagicIcon(EMagicType.LightningStorm);
        LoadMagicIcon(EMagicType.FreezingSpell);
        LoadMagicIcon(EMagicType.EnergeticShield);

        LoadMagicIcon(EMagicType.Summon);

        LoadMagicIcon(EMagicType.RemoveTrap);
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each magic type can be loaded only once per
    /// dictionary.
    /// </summary>
    private void LoadMagicIcon(EMagicType magicType) {
        ResearchMonsterIcon magicIcon = UnityEngine.Object.Instantiate(MonsterIconModel, MonsterIconModel.transform.position, UnityEngine.Quaternion.identity);
        magicIcon.transform.parent = MonsterIconModel.transform.parent;
        magicIcon.transform.localScale = MonsterIconModel.transform.localScale;
        magicIcon.gameObject.SetActive(true);
        magicIcon.gameObject.name += magicType;

        magicIcon.mOnlickIcon = this.OnclickResearchIcon;
        ResearchMagicIcons.Add(magicType, magicIcon);
    }

    /// <summary>
    /// Looks up each icon's template by type in PlayerTown and gives it PlayerTown's laboratory.
    /// </summary>
    private void InitResearchMonsterInfo() {
        foreach (EMonsterType monsterType in ResearchMonsterIcons.Keys) {
            MonsterTemplate monsterTemplate = GameWorld.GetMonsterTemplateByType(monsterType, GameApp.GameWorld.PlayerTown);
            ResearchMonsterIcons[monsterType].InitMonster(monsterTemplate, GameApp.GameWorld.PlayerTown.Laboratory);
        }

        foreach(EMagicType magicType in ResearchMagicIcons.Keys) {
            MagicTemplate magicTemplate = GameWorld.GetMagicTemplateByType(magicType, GameApp.GameWorld.PlayerTown);
            ResearchMagicIcons[magicType].InitMagic(magicTemplate, GameApp.GameWorld.PlayerTown.Laboratory);
        }
    }

    public void OnLevelUpFinish() {
        this.InitResearchMonsterInfo();
    }
    /// <summary>
    /// The price comes from the label that PresentData filled. A price of 1 or more opens the
    /// confirmation window with SureFinishNow as its callback; for example, "12" asks to confirm 12
    /// crystals. A lower price, such as "0", checks the crystal balance and either finishes at once
    /// or opens the get-crystal window.
    /// </summary>
    private void OnlickFinishNow() {
        int needCrystal = int.Parse(FinishNowPrice.text);
        if (needCrystal >= 1) {
       //需花费大于等于1水晶
            XTable xTable = new XTable();
            xTable["Type"] = 3; //type=3为研究
            xTable["Crystal"] = needCrystal;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, xTable,this.SureFinishNow);
        }
        else {
         //需花费少于1水晶
            if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, needCrystal)) {
                this.SureFinishNow();
            }
            else {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
        }
    }
    private void SureFinishNow() {
			
		// Completes the current upgrade on CurrentTown's laboratory.
		GameApp.GameWorld.CurrentTown.Laboratory.LevelUpNow();
    }

    /// <summary>
    /// Forwards the clicked icon's monster or magic template and its lock state to the info panel.
    /// </summary>
    private void OnclickResearchIcon(MonsterTemplate monsterTemplate, MagicTemplate magicTemplate, bool isLock) {
        this.mResearchMonsterInfo.UpdateInfo(monsterTemplate, magicTemplate, isLock);
    }
}
