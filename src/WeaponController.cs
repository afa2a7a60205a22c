/*
 * Runs the tech selection screen for one Tech node. It lists the node's techs as icons, shows the
 * selected tech's stats and costs, and sends use, unlock, upgrade and instant-finish requests.
 * BeforeShow loads the node, fills the icons and subscribes to tech-unlock events, and
 * BeforeHidden removes that subscription. Clicking an icon sets mPreChoisedIcon and calls
 * UpdateTechInfo, which decides which of the Use, Unlock, Upgrade and Finish buttons appear.
 * PresentData refreshes resource counts and, while Finish is showing, the remaining time and
 * crystal cost. Unlock and upgrade share one path that first checks costs and may offer a crystal
 * top-up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponController : GuiController
{
	/// <summary>
	/// Tech node loaded from Attribute in BeforeShow. Every other method reads it, so they all
	/// assume BeforeShow has already run.
	/// </summary>
	private Tech mTech;
	/// <summary>
	/// Icon whose tech fills the info pane and is the target of Use, Unlock, Upgrade and Finish.
	/// UpdateTechInfo and the click handlers dereference it, so an icon must already be pre-chosen
	/// when they run.
	/// </summary>
	private WeaponIcon mPreChoisedIcon;
	/// <summary>
	/// Tech type marked as in use on the icons. It can differ from the pre-chosen icon the player
	/// is previewing.
	/// </summary>
	private int mChoisedType;
	/// <summary>
	/// Set by UpdateFinishButton while the previewed tech is the one upgrading. While it is set,
	/// PresentData recomputes the countdown and the crystal price.
	/// </summary>
	bool IsUpdateFinishTime;
	
	/// <summary>
	/// Fixed pool of icon slots; slots beyond the number of techs are hidden.
	/// </summary>
	public WeaponIcon[] WeaponIcons;
	
	public UILocalize LocalizeTechName;
	public UILocalize LocalizeTechInfo;
	public UISprite SpriteTechIcon;
	public GameObject ObjTips;
	public UILocalize LocalizeLockTips;
	
	public UIButton ButtonUse;
	public GameObject ButtonUseGray;
	
	public UIButton ButtonUnlock;
	public UISprite SpriteUnlockIcon_1;
	public UILabel LabelUnlockCost_1;
	public UISprite SpriteUnlockIcon_2;
	public UILabel LabelUnlockCost_2;
    public GameObject ButtonUnlockGray;
	public UILabel LabelUnlockTime;
	
	public UIButton ButtonUpgrade;
	public UISprite SpriteUpgradeIcon_1;
	public UILabel LabelUpgradeCost_1;
	public UISprite SpriteUpgradeIcon_2;
	public UILabel LabelUpgradeCost_2;
	public UILabel LabelUpgradeTime;
	
	public UIButton ButtonFinish;
	public UILabel LabelFinishTimes;
	public UILabel LbaleFinishCost;
	
	/// <summary>
	/// Confirmation panel comparing the current and next level. It is hidden on each show and again
	/// after an upgrade is sent.
	/// </summary>
	public GameObject ObjUpgradePanel;
	public UILocalize LocalizeNameCurrentLevel;
	public UILocalize LocalizeInfoCurrentLevel;
	public UISprite SpriteTechIconCurrentLevel;
	public UILocalize LocalizeNameNextLevel;
	public UILocalize LocalizeInfoNextLevel;
	public UISprite SpriteTechIconNextLevel;
	public UIButton ButtonUpgradeOK;
	public UIButton ButtonUpgradeCancel;
	public UITable ResTable;
	/// <summary>
	/// Resource counters in the fixed order gold, meat, white iron mineral and white iron ingot, as
	/// RefreshRes fills them.
	/// </summary>
	public UILabel[] ResLabels;
	/// <summary>
	/// Copies of the upgrade cost widgets shown inside the confirmation panel; UpdateUpgradeButton
	/// keeps them in step with the main button's widgets.
	/// </summary>
	public UISprite SpriteUpgradeIcon1;
	public UISprite SpriteUpgradeIcon2;
	public UILabel LabelUpgradeCost1;
	public UILabel LabelUpgradeCost2;
	public UILabel LabelUpgradeTime1;
	public UILocalize LocalizeLockTips1;
	
	public GameObject NowDamage;
	public UILabel NowDamageValue;
	public UILabel NowDamageAdd;
	public GameObject NowDamageInfo;
    public GameObject NowHealInfo;
	public GameObject NextDamage;
	public UILabel NextDamageValue;
	public UILabel NextDamageAdd;
	public GameObject NextDamageInfo;
    public GameObject NextHealInfo;
	
	public GameObject NowHealth;
	public UILabel NowHealthValue;
	public UILabel NowHealthAdd;
	public GameObject NextHealth;
	public UILabel NextHealthValue;
	public UILabel NextHealthAdd;

    public GameObject Damage;
	public UILabel DamageValue;
	public UILabel DamageAdd;
	public GameObject DamageInfo;
    public GameObject HealInfo;
	public GameObject Health;
	public UILabel HealthValue;
	public UILabel HealthAdd;
	
	public UIGrid HealthDamageGrid;
	public UIGrid NowGrid;
	public UIGrid NextGrid;
	
	/// <summary>
	/// Wires each click handler once. The Unlock button and the panel's OK button both go to
	/// OnclickUnlockOrUpgrade, because both end in mTech.UpgradeTech with the current template's
	/// cost.
	/// </summary>
	void Start()
	{
		for (int i = 0; i < WeaponIcons.Length; i++)
		{
			UIEventListener.Get(WeaponIcons[i].ToggleIcon.gameObject).onClick = OnClickWeaponIcon;
		}
		
		ButtonUse.onClick.Add(new EventDelegate(OnclickUse));
		ButtonUnlock.onClick.Add(new EventDelegate(OnclickUnlockOrUpgrade));
		ButtonUpgrade.onClick.Add(new EventDelegate(OnclickUpgrade));
		ButtonFinish.onClick.Add(new EventDelegate(OnclickFinish));
		
		ButtonUpgradeOK.onClick.Add(new EventDelegate(OnclickUnlockOrUpgrade));
		ButtonUpgradeCancel.onClick.Add(new EventDelegate(OnclickUpgradeCancel));
	}
	
	/// <summary>
	/// Sorts tech types by current level, ascending, and counts a type with no template as level 0.
	/// Slots are then filled in that order. Example: types at levels 2, none and 1 are placed as
	/// none, 1, 2.
	/// </summary>
	private void RefreshWeaponIcons()
	{
		List<int> techList = mTech.GetTechList();
		techList.Sort((typea, typeb) =>
		{
			TechTemplate templatea = mTech.GetCurrentTechTemplate(typea);
			TechTemplate templateb = mTech.GetCurrentTechTemplate(typeb);
			int levela = templatea != null ? templatea.LevelID : 0;
			int levelb = templateb != null ? templateb.LevelID : 0;
			return levela.CompareTo(levelb);
        });

        for (int i = 0; i < WeaponIcons.Length; i++)
		{
			WeaponIcon uiIcon = WeaponIcons[i];
			// Extra slots get InvalidTech, so the type comparisons in SetChoised never match them.
			if (i >= techList.Count)
			{
				uiIcon.mTechType = Tech.InvalidTech;
				uiIcon.gameObject.SetActive(false);
				continue;
			}
			
			int iconType = techList[i];
			bool locked = mTech.IsLockedTech(iconType);
			uiIcon.gameObject.SetActive(true);
			uiIcon.InitIcon(mTech.GetCurrentTechTemplate(iconType), locked, mTech.mDefaultTechType == iconType);
			// mTechType is read after InitIcon, so the icon for the tech in use becomes pre-chosen
			// and fills the info pane.
			if (uiIcon.mTechType == mTech.mTechUsed)
			{
				SetPreChoised(uiIcon);
			}
		}
	}
	
	/// <summary>
	/// Order matters here. mTech must be set before RefreshWeaponIcons and SetChoised read it. The
	/// TechUnlock subscription is matched by the removal in BeforeHidden, so repeated opens do not
	/// stack handlers.
	/// </summary>
	public override void BeforeShow()
	{
		ObjUpgradePanel.SetActive(false);
		
		GameApp.GameGui.OpenedUI(gameObject);

        mTech = Attribute.Node<Tech>("Tech");
        int defaultTechType = mTech.GetDefaultTech();
        RefreshWeaponIcons();
		
		int techused = defaultTechType;
		if (mTech != null)
		{
		    techused = mTech.mTechUsed;
		}
		SetChoised(techused);
		
		RefreshRes();
		
		GlobalEvent.TechUnlock += TechUnlock;
		
		// Tells the town which building or monster tech is being viewed. The cast relies on
		// mObjectType matching the concrete Tech subclass.
		if (mTech.mObjectType == EObjectType.Building)
		{
			GameApp.GameWorld.PlayerTown.ViewBuildTech(((BuildingTech)mTech).mBuildingType);
        }
		else
		{
			GameApp.GameWorld.PlayerTown.ViewMonsterTech(((MonsterTech)mTech).mMonsterType);
		}
	}
	
	/// <summary>
	/// Ignores unlocks on other Tech nodes. For this node it rebuilds the icons and marks the
	/// unlocked type as chosen.
	/// </summary>
	void TechUnlock(Tech tech, int techType)
	{
		if (tech != mTech) return;
		
		RefreshWeaponIcons();
		SetChoised(techType);
	}
	
	void RefreshRes()
	{
		ResLabels[0].text = GameApp.GameWorld.PlayerTown.GoldStockTotal.ToString();
		ResLabels[1].text = GameApp.GameWorld.PlayerTown.MeatStockTotal.ToString();
		ResLabels[2].text = GameApp.ItemSystem.GetResource(ECurrencyType.WhiteIronMineral).ToString();
		ResLabels[3].text = GameApp.ItemSystem.GetResource(ECurrencyType.WhiteIronIngot).ToString();
    }
	
	/// <summary>
	/// Called on each GUI update. Resources are redrawn every time, so changed stock shows without
	/// reopening the screen.
	/// </summary>
	public override void PresentData(float elapsed)
	{
		if (IsUpdateFinishTime)
		{
			UpdateFinishCost();
		}
		
		RefreshRes();
	}
	
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
		GlobalEvent.TechUnlock -= TechUnlock;
    }
	
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.Weapon);
        return true;
	}
	
	/// <summary>
	/// Moves the selection highlight to exactly one icon, or to none if the icon matches no slot,
	/// then redraws the info pane for it.
	/// </summary>
	void SetPreChoised(WeaponIcon icon)
	{
		mPreChoisedIcon = icon;
		for (int i = 0; i < WeaponIcons.Length; i++)
		{
			WeaponIcons[i].SetPreChoise(icon == WeaponIcons[i]);
		}
		
		UpdateTechInfo();
	}
	
	/// <summary>
	/// Marks the in-use tech on the icons; a type that matches no slot clears every mark.
	/// </summary>
	void SetChoised(int type)
	{
		mChoisedType = type;
		for (int i = 0; i < WeaponIcons.Length; i++)
		{
			WeaponIcons[i].SetChoised(mChoisedType == WeaponIcons[i].mTechType);
		}
	}
	
	/// <summary>
	/// Central refresh for the pre-chosen tech, called after each action. A locked tech shows only
	/// an unlock button. An unlocked tech shows Use, active unless it is already in use, plus an
	/// upgrade button.
	/// </summary>
	void UpdateTechInfo()
	{
		TechTemplate techTemplate = mTech.GetCurrentTechTemplate(mPreChoisedIcon.mTechType);
		
		LocalizeTechName.SetKey(techTemplate.NameKey);
		SetTechInfo(LocalizeTechInfo, techTemplate);
		int damage;
		int health;
		mTech.GetBaseAttribute(out damage, out health);
        // GetBaseAttribute yields (damage, health) but SetDetailInfo takes health before damage,
        // so they are passed here as (health, damage).
        SetDetailInfo(Health, Damage, HealthDamageGrid, HealthValue, HealthAdd, DamageValue, DamageAdd, DamageInfo, HealInfo, techTemplate, health, damage);

        SpriteTechIcon.atlas = techTemplate.AtlasIcon;
		SpriteTechIcon.spriteName = techTemplate.Icon;
		
		ObjTips.SetActive(false);
		LocalizeLockTips1.gameObject.SetActive(false);
		int upgradeObjectType = mTech.mTechUpgradeType;
		bool isLocked = mTech.IsLockedTech(techTemplate.TechType);
		// For a locked tech, Unlock is hidden while this very tech is being unlocked. It is greyed
		// with a level requirement tip when the owning object's level is below UpgradeTargetLevel,
		// and enabled otherwise.
		if (isLocked)
		{
			UpdateUseButton(false, true);
			UpdateUpgradeButton(false, true);
			if (upgradeObjectType == techTemplate.TechType)
			{
				UpdateUnlockButton(false, true);
			}
			else if (mTech.GetObjectLevel() < techTemplate.UpgradeTargetLevel)
			{
				UpdateUnlockButton(true, false);
				ObjTips.SetActive(true);
				LocalizeLockTips1.gameObject.SetActive(true);
				SetLockInfo(techTemplate);
			}
			else
			{
				UpdateUnlockButton(true, true);
			}
		}
		else
		{
			UpdateUseButton(true, mTech.mTechUsed != techTemplate.TechType);
			UpdateUnlockButton(false, true);
			
			// Any upgrade in progress on this node, not only this tech, hides Upgrade, because
			// upgradeObjectType holds the single type being upgraded. Reaching max level also
			// hides it.
			if (upgradeObjectType != Tech.InvalidTech)
			{
				UpdateUpgradeButton(false, true);
			}
			else if (techTemplate.IsMaxLevel)
			{
				UpdateUpgradeButton(false, true);
			}
			else if (mTech.GetObjectLevel() < techTemplate.UpgradeTargetLevel)
			{
				UpdateUpgradeButton(true, false);
				LocalizeLockTips1.gameObject.SetActive(true);
				SetLockInfo(techTemplate);
			}
			else
			{
				UpdateUpgradeButton(true, true);
			}
		}
		
		// Finish appears only while this tech is the one upgrading, and showing it also starts the
		// per-update countdown.
		UpdateFinishButton(upgradeObjectType == techTemplate.TechType);
    }

    void SetDetailInfo(GameObject healthGo, GameObject damageGo, UIGrid grid, UILabel health, UILabel healthAdd, UILabel damage, UILabel damageAdd, 
        GameObject damageInfo, GameObject healInfo, TechTemplate template, int baseHealth, int baseDamage)
    {
        // The damage row shows only when the template changes damage (direct plus AOE) and the
        // base damage is nonzero. For example, AddDamage 5 and AddAOEDamage -5 sum to 0 and hide
        // the row.
        int addDamages = template.AddDamage + template.AddAOEDamage;
        if (addDamages != 0 && baseDamage != 0)
        {
            damageGo.SetActive(true);
            damage.text = baseDamage.ToString();

            EMonsterType type = (EMonsterType)template.TargetTypeId;
            damageInfo.SetActive(false);
            healInfo.SetActive(false);
            // For a Shaman target the row is relabelled as healing, and its sign and colours are
            // inverted. For example, addDamages -4 shows +4 in the good colour.
            if (type == EMonsterType.Shaman)
            {
                damageAdd.text = string.Empty;
                    
                damageGo.GetComponent<UISprite>().spriteName = "Heal";
                damageAdd.text = string.Format("{0}{1}", addDamages > 0 ? "-" : "+", -addDamages);
                Color color = addDamages > 0 ? AttrColor.BadColor : AttrColor.GoodColor;
                damage.color = damageAdd.color = color;

                healInfo.SetActive(true);
            }
            else
            {
                damageGo.GetComponent<UISprite>().spriteName = "PhysicalAttacks";
                damageAdd.text = string.Format("{0}{1}", addDamages > 0 ? "+" : string.Empty, addDamages);
                Color color = addDamages > 0 ? AttrColor.GoodColor : AttrColor.BadColor;
                damage.color = damageAdd.color = color;

                damageInfo.SetActive(true);
            }
        }
        else
        {
            damageGo.SetActive(false);
        }

        // The health row follows the same sign and colour rule; for example, AddHealth -20 shows
        // -20 in the bad colour.
        if (template.AddHealth != 0)
        {
            healthGo.SetActive(true);

            health.text = baseHealth.ToString();
            healthAdd.text = string.Format("{0}{1}", template.AddHealth > 0 ? "+" : string.Empty, template.AddHealth);

            Color color = template.AddHealth > 0 ? AttrColor.GoodColor : AttrColor.BadColor;
            healthAdd.color = health.color = color;
        }
        else
        {
            healthGo.SetActive(false);
        }        
        
        // Rows were toggled above, so the grid is repositioned to close any gaps.
        grid.Reposition();
    }

    /// <summary>
    /// Builds the level requirement message from the first template registered for the target type;
    /// a building uses Names[1]. Both tip labels get the same text, so the main pane and the
    /// upgrade panel agree.
    /// </summary>
    void SetLockInfo(TechTemplate template)
    {
        string objName = string.Empty;
        if (template.ObjectType == EObjectType.Monster)
        {
            MonsterTemplate monsterTemplate = MonsterTemplate.MonsterDic[(EMonsterType)template.TargetTypeId].Values.First();
            objName = monsterTemplate.ExtendTemplate.NameKey;
        }
        else if (template.ObjectType == EObjectType.Building)
        {
            FacilityTemplate facilityTemplate = FacilityTemplate.BuildingDic[(EBuildingType)template.TargetTypeId].Values.First();
            objName = facilityTemplate.Names[1];
        }
		
		LocalizeLockTips.SetKey("Tech_BuildingCondition", new object[]{template.UpgradeTargetLevel.ToString(), objName});
		LocalizeLockTips1.SetKey("Tech_BuildingCondition", new object[]{template.UpgradeTargetLevel.ToString(), objName});
    }
	
	/// <summary>
	/// When showGameObject is false, both variants are hidden; otherwise exactly one of the active
	/// and greyed buttons shows.
	/// </summary>
	void UpdateUseButton(bool showGameObject, bool showButton = true)
	{
		if (showGameObject)
		{
			ButtonUse.gameObject.SetActive(showButton);
			ButtonUseGray.gameObject.SetActive(!showButton);
		}
		else
		{
			ButtonUse.gameObject.SetActive(false);
			ButtonUseGray.gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Level 0 shows the brief text with no parameters. Higher levels pass only parameters that are
    /// non-empty and parse above zero, so 10, empty, 0, 2.5 become 10 and 2.5. Non-empty entries
    /// must parse as floats, or float.Parse throws.
    /// </summary>
    static public void SetTechInfo(UILocalize localizeInfo, TechTemplate template)
    {
        if (template.Level == 0)
        {
            localizeInfo.SetKey(template.InfoKey + "_brief");
        }
        else
        {
            List<string> param = new List<string>();
            for (int i = 0; i < template.InfoParams.Count; ++i)
            {
                if (!string.IsNullOrEmpty(template.InfoParams[i])
                    && float.Parse(template.InfoParams[i]) > 0)
                {
                    param.Add(template.InfoParams[i]);
                }
            }

            localizeInfo.SetKey(template.InfoKey, param.ToArray());
        }        
    }
	
	/// <summary>
	/// Costs are filled only for the active button. The cost string must yield at least one item,
	/// and the second slot shows only when there is a second item. Amounts the player cannot afford
	/// use CommonSettings.ColorLess.
	/// </summary>
	void UpdateUnlockButton(bool showGameObject, bool showButton = true)
	{
		if (showGameObject)
		{
			ButtonUnlock.gameObject.SetActive(showButton);
			ButtonUnlockGray.gameObject.SetActive(!showButton);
			
			if (showButton)
			{
				TechTemplate template = mTech.GetCurrentTechTemplate(mPreChoisedIcon.mTechType);
				List<Item> items = Item.LoadItemByString(template.UpgradeCost);
				
				Item item = items[0];
				SpriteUnlockIcon_1.atlas = item.mTemplate.Atlas;
				SpriteUnlockIcon_1.spriteName = item.mTemplate.SmallIcon;
				LabelUnlockCost_1.text = item.mCount.ToString();
                bool isenough = GameApp.ItemSystem.IsEnoughItemToCost(item.mItemId, item.mCount);
                LabelUnlockCost_1.color = isenough ? Color.white : CommonSettings.ColorLess;
				
				if (items.Count > 1)
				{
					SpriteUnlockIcon_2.gameObject.SetActive(true);
					
					Item item2 = items[1];
					SpriteUnlockIcon_2.atlas = item2.mTemplate.Atlas;
					SpriteUnlockIcon_2.spriteName = item2.mTemplate.SmallIcon;
					LabelUnlockCost_2.text = item2.mCount.ToString();
					bool isenough2 = GameApp.ItemSystem.IsEnoughItemToCost(item2.mItemId, item2.mCount);
					LabelUnlockCost_2.color = isenough2 ? Color.white : CommonSettings.ColorLess;
				}
				else
				{
					SpriteUnlockIcon_2.gameObject.SetActive(false);
				}
				
				LabelUnlockTime.text = GameWorld.GetTimeString(template.UpgradeTime);
			}
		}
		else
		{
			ButtonUnlock.gameObject.SetActive(false);
			ButtonUnlockGray.gameObject.SetActive(false);
		}
    }
	
	/// <summary>
	/// Unlike Use and Unlock, the Upgrade button stays visible whenever this is called with
	/// showGameObject true. showButton instead enables or greys the panel's OK button by swapping
	/// its atlas. Cost widgets are filled on the button and mirrored into the panel.
	/// </summary>
	void UpdateUpgradeButton(bool showGameObject, bool showButton = true)
	{
		if (showGameObject)
		{
			ButtonUpgrade.gameObject.SetActive(true);
			UISprite uispriteUpgradeOk = ButtonUpgradeOK.GetComponent<UISprite>();
			if (showButton)
			{
				ButtonUpgradeOK.isEnabled = true;
				uispriteUpgradeOk.atlas = GameGui.AtlasBack(uispriteUpgradeOk.atlas);
			}
			else
			{
				ButtonUpgradeOK.isEnabled = false;
                uispriteUpgradeOk.atlas = GameGui.AtlasToGray(uispriteUpgradeOk.atlas);
			}
			
			TechTemplate template = mTech.GetCurrentTechTemplate(mPreChoisedIcon.mTechType);
			List<Item> items = Item.LoadItemByString(template.UpgradeCost);
			Item item = items[0];
			SpriteUpgradeIcon_1.atlas = item.mTemplate.Atlas;
			SpriteUpgradeIcon_1.spriteName = item.mTemplate.SmallIcon;
			LabelUpgradeCost_1.text = item.mCount.ToString();
			bool isenough = GameApp.ItemSystem.IsEnoughItemToCost(item.mItemId, item.mCount);
			LabelUpgradeCost_1.color = isenough ? Color.white : CommonSettings.ColorLess;
			SpriteUpgradeIcon1.atlas = SpriteUpgradeIcon_1.atlas;
			SpriteUpgradeIcon1.spriteName = SpriteUpgradeIcon_1.spriteName;
			LabelUpgradeCost1.text = LabelUpgradeCost_1.text;
			LabelUpgradeCost1.color = LabelUpgradeCost_1.color;
			
			if (items.Count > 1)
			{
				SpriteUpgradeIcon_2.gameObject.SetActive(true);
				
				Item item2 = items[1];
				SpriteUpgradeIcon_2.atlas = item2.mTemplate.Atlas;
				SpriteUpgradeIcon_2.spriteName = item2.mTemplate.SmallIcon;
				LabelUpgradeCost_2.text = item2.mCount.ToString();
				bool isenough2 = GameApp.ItemSystem.IsEnoughItemToCost(item2.mItemId, item2.mCount);
				LabelUpgradeCost_2.color = isenough2 ? Color.white : CommonSettings.ColorLess;
				
				SpriteUpgradeIcon2.gameObject.SetActive(true);
				SpriteUpgradeIcon2.atlas = SpriteUpgradeIcon_2.atlas;
				SpriteUpgradeIcon2.spriteName = SpriteUpgradeIcon_2.spriteName;
				LabelUpgradeCost2.text = LabelUpgradeCost_2.text;
				LabelUpgradeCost2.color = LabelUpgradeCost_2.color;
			}
			else
			{
				SpriteUpgradeIcon_2.gameObject.SetActive(false);
				SpriteUpgradeIcon2.gameObject.SetActive(false);
			}
			
			LabelUpgradeTime.text = GameWorld.GetTimeString(template.UpgradeTime);
		}
		else
		{
			ButtonUpgrade.gameObject.SetActive(false);
		}
    }
	
	void UpdateFinishButton(bool showGameObject)
	{
		ButtonFinish.gameObject.SetActive(showGameObject);
		IsUpdateFinishTime = showGameObject;
	}
	
	/// <summary>
	/// Recomputes the remaining time and its crystal price on each update while Finish is shown. At
	/// zero it redraws the pane, which hides Finish once the node stops reporting this tech as
	/// upgrading. It also reinitialises the icon as unlocked.
	/// </summary>
	void UpdateFinishCost()
	{
		int timeleft = mTech.GetUpgradeTimeLeft();
		LabelFinishTimes.text = GameWorld.GetTimeString(timeleft);
		LbaleFinishCost.text = GameWorld.TimeCostCrystal(timeleft).ToString();
		
		if (timeleft <= 0)
		{
			UpdateTechInfo();
			mPreChoisedIcon.InitIcon(mTech.GetCurrentTechTemplate(mPreChoisedIcon.mTechType), false, 
				mTech.mDefaultTechType == mPreChoisedIcon.mTechType);
		}
    }
	
	/// <summary>
	/// Fills the current and next level side by side. Both use the same base attributes, so only
	/// the template deltas differ. It needs a next-level template, and UpdateTechInfo hides Upgrade
	/// at max level.
	/// </summary>
	void ShowUpgradePanel()
	{
		ObjUpgradePanel.SetActive(true);
		
		TechTemplate ctemplate = mTech.GetCurrentTechTemplate(mPreChoisedIcon.mTechType);
		TechTemplate ntemplate = ctemplate.NextLevelTemplate;
		LocalizeNameCurrentLevel.SetKey(ctemplate.NameKey);
        SetTechInfo(LocalizeInfoCurrentLevel, ctemplate);
		SpriteTechIconCurrentLevel.atlas = ctemplate.AtlasIcon;
		SpriteTechIconCurrentLevel.spriteName = ctemplate.Icon;
		int damage;
		int health;
		mTech.GetBaseAttribute(out damage, out health);
        SetDetailInfo(NowHealth, NowDamage, NowGrid, NowHealthValue, NowHealthAdd, NowDamageValue, NowDamageAdd, NowDamageInfo, NowHealInfo, ctemplate, health, damage);

        LocalizeNameNextLevel.SetKey(ntemplate.NameKey);
        SetTechInfo(LocalizeInfoNextLevel, ntemplate);
		SpriteTechIconNextLevel.atlas = ntemplate.AtlasIcon;
		SpriteTechIconNextLevel.spriteName = ntemplate.Icon;
        SetDetailInfo(NextHealth, NextDamage, NextGrid, NextHealthValue, NextHealthAdd, NextDamageValue, NextDamageAdd, NextDamageInfo, NextHealInfo, ntemplate, health, damage); 
    }
	
	void HiddenUpgradePanel()
	{
		ObjUpgradePanel.SetActive(false);
	}

	/// <summary>
	/// Sends the choice to the server, then moves the in-use marker to this icon and redraws the
	/// pane.
	/// </summary>
	void OnclickUse()
	{
        mTech.UseTechAndSendToServer(mPreChoisedIcon.mTechType);
		SetChoised(mPreChoisedIcon.mTechType);
		UpdateTechInfo();
	}
	
	/// <summary>
	/// Collects only gold and meat shortfalls, recording the full cost amount rather than the
	/// difference. Any other short item clears onlyNeedGoldMeat. For example, gold 100 (have 50)
	/// and ore 5 (have 2) give {Gold: 100} with the flag false.
	/// </summary>
	Dictionary<ECurrencyType, int> GetLackRes(List<Item> items, out bool onlyNeedGoldMeat)
	{
		onlyNeedGoldMeat = true;
		Dictionary<ECurrencyType, int> res = new Dictionary<ECurrencyType, int>();
		foreach (Item item in items)
		{
			ECurrencyType type = GameApp.ItemSystem.GetCurrencyType(item.mItemId);
			if (!GameApp.ItemSystem.IsEnoughItemToCost(item.mItemId, item.mCount))
			{
				if (type == ECurrencyType.Gold || type == ECurrencyType.Meat)
				{
					res.Add(type, item.mCount);
                }
				else
				{
					onlyNeedGoldMeat = false;
				}
			}
		}
		
		return res;
	}
	
	/// <summary>
	/// Shared by the Unlock button and the panel's OK button. When the player is short only of gold
	/// and meat, it opens the crystal window with per-currency values from ResourcesDvalue and
	/// UnlockOrUpgradeTech as the callback. Any other shortfall just shows a tip.
	/// </summary>
	void OnclickUnlockOrUpgrade()
	{
		TechTemplate template = mTech.GetCurrentTechTemplate(mPreChoisedIcon.mTechType);
		List<Item> items = Item.LoadItemByString(template.UpgradeCost);
		
		if (!GameApp.ItemSystem.IsEnoughItems(items))
		{
			bool onlyNeedGoldMeat = true;
			Dictionary<ECurrencyType, int> res = GetLackRes(items, out onlyNeedGoldMeat);
			if (res.Count > 0 && onlyNeedGoldMeat)
			{
				XTable param = new XTable();
				param["Type"] = 1;
				foreach (var kv in res)
				{
					param[kv.Key.ToString()] = GameApp.GameWorld.PlayerTown.ResourcesDvalue(kv.Key, kv.Value);
				}
				param["Action"] = 1;
				param["TemplateId"] = 0;
				GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, param, UnlockOrUpgradeTech);
			}
			else
			{
				GameApp.GameGui.AddTips(ETipsType.JimTreasureCastle_NeedResources);
			}
			
			return;
		}
		
		UnlockOrUpgradeTech();
	}
	
	/// <summary>
	/// If mTech reports its building busy, no upgrade is sent. Instead the tip names the
	/// laboratory's current job, checking monster, then magic, then tech, and the pane is redrawn.
	/// </summary>
	void UnlockOrUpgradeTech()
	{
		if (mTech.IsBuildingBusy())
		{
			string objName = string.Empty;
			Laboratory lab = GameApp.GameWorld.PlayerTown.Laboratory;
			if (lab.CurrentLevelUpMonster != null)
			{
				objName = lab.CurrentLevelUpMonster.ExtendTemplate.NameKey;
			}
			else if (lab.CurrentLevelUpMagic != null)
			{
				objName = lab.CurrentLevelUpMagic.NameKey;
			}
            else if (lab.CurrenLevelUpTech != null)
            {
                objName = lab.CurrenLevelUpTech.NameKey;
            }
			GameApp.GameGui.AddTips(ETipsType.Tech_FullTip, new object[]{objName});
			UpdateTechInfo();

            return;
		}
		
		// After the request, the panel closes and the pane redraws to reflect the new upgrade
		// state.
		mTech.UpgradeTech(mPreChoisedIcon.mTechType);

        ObjUpgradePanel.SetActive(false);
		
		UpdateTechInfo();
	}
	
	void OnclickUpgrade()
	{
		ShowUpgradePanel();
    }
	
	/// <summary>
	/// The price comes from the remaining time. With enough crystals, a price of 1 or more asks for
	/// confirmation (window Type 2) and a price of 0 finishes at once. Without enough crystals, the
	/// get-crystal window opens.
	/// </summary>
	void OnclickFinish()
	{
		int Crystal = GameWorld.TimeCostCrystal(mTech.GetUpgradeTimeLeft());
		if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, Crystal))
		{
            if (Crystal >= 1)
            {
                XTable param = new XTable();
                param["Type"] = 2;
                param["Crystal"] = Crystal;
                GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, param, SureFinishNow);
            }
            else if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, Crystal))
            {
                SureFinishNow();
            }
            else
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
	}
	/// <summary>
	/// Building techs finish through mTech; other techs finish through the current town's
	/// laboratory.
	/// </summary>
	void SureFinishNow()
	{
		if(mTech.GetTechTemplateUse().ObjectType == EObjectType.Building)
		{
            mTech.FinishUpgradeNow();
		}
		else
		{
			GameApp.GameWorld.CurrentTown.Laboratory.LevelUpNow();
        }
	}
	
	void OnclickUpgradeCancel()
	{
		HiddenUpgradePanel();
	}
	
	/// <summary>
	/// Selects whichever visible icon now has its toggle on, whichever object was actually clicked.
	/// </summary>
	void OnClickWeaponIcon(GameObject go)
	{
		for (int i = 0; i < WeaponIcons.Length; i++)
		{
			if (WeaponIcons[i].gameObject.activeInHierarchy && WeaponIcons[i].ToggleIcon.value)
			{
				SetPreChoised(WeaponIcons[i]);
			}
		}
	}
}
