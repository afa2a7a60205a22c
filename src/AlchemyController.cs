/*
 * Drives the alchemy crafting panel. Awake reads the alchemy config to decide which of the four
 * recipe pages exist and how many items a multi craft makes, then wires the buttons and page
 * toggles. BeforeShow fills a pooled list per page from every enabled AlchemistTemplate and
 * selects the recipe the room is already making, or else the current page's first entry.
 * OnClickItem is the shared refresh path that redraws the detail area, materials and buttons for
 * one recipe; the start, finish-now, page-switch and craft-done handlers all end by calling it.
 * PresentData then moves the progress slider while the shown recipe is in progress, and
 * BeforeHidden returns the pooled entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlchemyController : GuiController
{
	#region Defines
	/// <summary>
	/// Page order matches the toggles and template arrays and the recipe Type field minus one, so
	/// Type 1 lands on Mineral and Type 4 on Unique; MaxCount sizes every per-page array.
	/// </summary>
	internal enum AlchemyPage
	{
		Mineral = 0,     
		BattleSupport,
		SkillBook,
		Unique,
		MaxCount         
	}

	/// <summary>
	/// Craft modes passed to IsMaterialEnough, IsDisableStatus and StartMaking; MULTI_MODE scales
	/// material needs by m_multiMadeCount.
	/// </summary>
	private const ushort ONE_MODE = 1;
	private const ushort MULTI_MODE = 2;

	/// <summary>
	/// Bit flags OR-ed into m_pageStatus by SetPageStatus; GetPageStatus maps a page index back to
	/// its flag.
	/// </summary>
	private const int MASK_Mineral = 1;
	private const int MASK_BattleSupport = 1 << 1;
	private const int MASK_SkillBook = 1 << 2;
	private const int MASK_Unique = 1 << 3;
	#endregion

	#region Policy

	/// <summary>
	/// Page whose pool OnClickItem, OnSwitchPage and the start handlers search for the selected
	/// recipe.
	/// </summary>
	private AlchemyPage m_currentPage;
    private UIGrid m_cachedMaterialGrid;
    private AlchemyRoom m_alchemyRoom;
	/// <summary>
	/// Batch size of a multi craft, read from the config key MadeNum.
	/// </summary>
	private int m_multiMadeCount;
	private int m_pageStatus;

	#endregion

	#region Properties

	public UIButton closeButton;
	public UIButton finishNowButton;

	public UIButton alchemyStartButton;
	public UILabel alchemyMadeTimeLabel;

	public UIButton alchemyStart10Button;
	public UILabel alchemyModeMultiTimeLabel;

	public UILabel finishNowTimeLabel;

	public UILabel alchemyMultiCountLabel;

	public UISlider timeSlider;
	public UILabel timeValueLabel;

	public UILabel itemNameLabel;

	public UISprite itemIconSprite;

	public UILabel itemCountLabel;

	public GameObject consumableGameObject;
	public UISprite consumableFaceSprite;
	public UISprite consumableIconSprite;

	public UILabel lockDescLabel;
	public UILabel totalTimeLabel;
	public UISprite lootIconSprite;

	public AlchemyMaterialItem materialTemplate;
	public GameObject[] materialBackgroundGameObject;

	public GameObject lootDescLabelGameObject;

	/// <summary>
	/// One pool per page; an entry stays null when its page is disabled in config, and the loops
	/// over pages check for that.
	/// </summary>
	private PooledUIItemContainer<AlchemyItem>[] m_itemSet = new PooledUIItemContainer<AlchemyItem>[(int)AlchemyPage.MaxCount];
    private PooledUIItemContainer<AlchemyMaterialItem> m_materials = new PooledUIItemContainer<AlchemyMaterialItem>();
    
	// Tables in Bottom
	private UIGrid[] m_alchemyItemTables = new UIGrid[(int)AlchemyPage.MaxCount];

	public UIToggleEvent[] toggles = new UIToggleEvent[(int)AlchemyPage.MaxCount];

	/// <summary>
	/// Template Items in bottom left banner list.
	/// </summary>
	public AlchemyItem[] template = new AlchemyItem[(int)AlchemyPage.MaxCount];

	#endregion
	#region Funcs

	/// <summary>
	/// Template id of the recipe shown in the detail area; PresentData only animates when it equals
	/// the room's MakingId.
	/// </summary>
	private int m_currentId = 0;

	void Awake()
	{
		// The config comes from a script function; if it is missing Awake stops before any button,
		// pool or toggle is wired.
		XTable cfg = (XTable)GameApp.InvokeFunction(EClientConfig_FuncName.GetAlchemyConfig.ToString());
        if (cfg == null)
        {
            Debug.LogError("Can NOT get alchemy config from script");
            return;
        }

		m_multiMadeCount = cfg.Int("MadeNum");
		// Copied to the static AlchemyRoom.MultiMadeCount so the room class sees the same batch
		// size as this panel.
		AlchemyRoom.MultiMadeCount = m_multiMadeCount;

		// true means on
		SetPageStatus(MASK_Mineral, cfg.Int("page1"));
		SetPageStatus(MASK_BattleSupport, cfg.Int("page2"));
		SetPageStatus(MASK_SkillBook, cfg.Int("page3"));
		SetPageStatus(MASK_Unique, cfg.Int("page4"));

		// materials
        m_cachedMaterialGrid = materialTemplate.transform.parent.GetComponent<UIGrid>();
		// Material slots come from a pool on materialTemplate; its parent grid is cached so
		// OnClickItem can re-layout after regenerating them.
		m_materials.Initialize(materialTemplate, 5);

		// finish now button
		if (null != finishNowButton)
		{
			finishNowButton.onClick.Add(new EventDelegate(OnFinishNowButtonClicked));
			finishNowButton.gameObject.SetActive(false);
		}

		// alchemy buttons
		if (null != alchemyStartButton)
		{
			alchemyStartButton.onClick.Add(new EventDelegate(OnAlchemyStartButtonClicked));
		}

		// multi times made buttons
		if (null != alchemyStart10Button)
		{
			alchemyStart10Button.onClick.Add(new EventDelegate(OnAlchemyStart10ButtonClicked));
		}

		// Close upper right corner 
		if (null != closeButton)
		{
			closeButton.onClick.Add(new EventDelegate(Close));
		}

		// Toggle.
		for (int i = 0; i < (int)AlchemyPage.MaxCount; i++)
		{
            // A disabled page hides its toggle and skips pool creation, leaving m_itemSet[i] and
            // m_alchemyItemTables[i] null; a page with no toggle assigned still gets a pool.
            if (null != toggles[i])
            {
                if (GetPageStatus(i))
                {
                    toggles[i].Id = i;
                    toggles[i].OnChoise = OnHandleToggle;
                }
                else
                {
                    toggles[i].gameObject.SetActive(false);
                    continue;
                }
            }

			// items
			m_itemSet[i] = new PooledUIItemContainer<AlchemyItem>();
			// Each page pool is built on that page's template entry, whose parent grid becomes the
			// page's table for repositioning.
			m_itemSet[i].Initialize(template[i], 10);

			// tables
			m_alchemyItemTables[i] = template[i].transform.parent.GetComponent<UIGrid>();
		}

		// Zero hides every material background slot until a recipe is clicked.
		ShowMaterialBackground(0);
		if (null != timeSlider)
		{
			timeSlider.value = 0.0f;
			timeSlider.gameObject.SetActive(false);
		}

		if (null != consumableGameObject)
		{
		   consumableGameObject.SetActive(false);
		}

		if (null != lootDescLabelGameObject)
		{
			lootDescLabelGameObject.SetActive(false);
		}
	}

	public override void BeforeShow()
	{
		// The room is read from the panel's Attribute table under the key alchemyRoom; if absent,
		// nothing is filled and PresentData returns early.
		m_alchemyRoom = (AlchemyRoom)Attribute["alchemyRoom"];
		if (m_alchemyRoom == null)
		{
			Debug.LogError("Invalid target alchemy room.");
			return;
		}

		// Fill up all the items.
		// init the default show item.
		AlchemyItem firstSelected = null; int firstSelectedTypeIndex = 0;
        // Every enabled recipe goes into its page's pool; FillUpItem also reports the entry being
        // made so it becomes the first selection.
        Dictionary<int, AlchemistTemplate> dict = AlchemistTemplate.msTemplates;
        foreach (AlchemistTemplate alchemist in dict.Values)
        {
            if (!alchemist.Enable)
            {
                continue;
            }

            FillUpItem(alchemist, ref firstSelected, ref firstSelectedTypeIndex);
        }

		// When enter the alchemy page, the bottom grid should be updated.
		for (int i = 0; i < (int)AlchemyPage.MaxCount; i++)
		{
			if (null != m_alchemyItemTables[i])
			{
				// The pools gained new children, so each grid is told to lay them out again.
				m_alchemyItemTables[i].repositionNow = true;
			}
		}

		// find the target page item.
		if (null == firstSelected && null != m_itemSet[(int)m_currentPage])
		{
			// With nothing in progress, the selection falls back to the first entry of the page
			// last shown.
			int currentType = (int)m_currentPage;
			firstSelected = m_itemSet[currentType].GetFirst();
			firstSelectedTypeIndex = currentType;
		}

		// the toggle status should be updated manually.
		toggles[(int)m_currentPage].Toggle.Set(false);
		toggles[firstSelectedTypeIndex].Toggle.Set(true);

		OnClickItem(firstSelected);
	}

    /// <summary>
    /// Creates one entry for a recipe on the page given by Type - 1 and styles it: localized name,
    /// loot icon, lock label when RequireLevel exceeds the facility level, icon greyed or restored
    /// by lock, and a count badge. A Type outside 1 to 4, or a disabled page, creates nothing. If
    /// the recipe is the room's MakingId the entry flickers and is written back through the ref
    /// parameters.
    /// </summary>
    void FillUpItem(AlchemistTemplate template, ref AlchemyItem firstSelected, ref int firstSelectedTypeIndex)
    {
        int itemId = template.TemplateID;
        for (int typeIndex = 0; typeIndex < (int)AlchemyPage.MaxCount; typeIndex++)
        {
            int alchemistType = template.Type - 1;
            if (alchemistType == typeIndex && null != m_itemSet[typeIndex])
            {
                AlchemyItem item = m_itemSet[typeIndex].Gen();
                item.id = itemId;

                // for localization {0} parameters
                string ALCHEMIST_NAME = Localization.Get(template.Name);
                bool addALCHEMIST_PARAM;
                // Names with a {0} placeholder get the localized NameParams substituted; names
                // without one are shown as is.
                if (addALCHEMIST_PARAM = ALCHEMIST_NAME.Contains("{0}"))
                { ALCHEMIST_NAME = string.Format(ALCHEMIST_NAME, Localization.Get(template.NameParams)); }

                // Fill up the name
                GuiController.SetUILabelContent(item.itemNameLabel, ALCHEMIST_NAME);

                // Loot icon start
                if (null != item.lootIconSprite)
                {
                    item.lootIconSprite.cachedGameObject.SetActive(template.RobItem);
                }
                // Loot icon end

                // set item's lock status.
                bool lockStatus = template.RequireLevel > m_alchemyRoom.FacilityTemplate.Level;
                if (null != item.lockInfoLabel)
                {
                    item.lockInfoLabel.cachedGameObject.SetActive(lockStatus);
                    if (lockStatus)
                    {
                        item.lockInfoLabel.text = string.Format(Localization.Get("Alchemy_Condition"), template.RequireLevel.ToString());
                    }
                }

                // get the item icon basic informations.
                ClientItemTemplate classItemTemplate = ClientItemTemplate.GetTemplate(template.ItemType);
                if (null == classItemTemplate)
                {
                    Debug.LogError("Can NOT get client item config from id: " + template.ItemType);
                    // Without a client item config the entry keeps its name and lock state but
                    // gets no icon setup, and the loop moves on.
                    continue;
                }

                bool isConsumable = (classItemTemplate.ItemType == EItemType.Consumable);
                if (null != item.consumableGameObject)
                { item.consumableGameObject.SetActive(isConsumable); }

                if (null != item.itemIconSprite)
                { item.itemIconSprite.cachedGameObject.SetActive(!isConsumable); }

                UISprite itemSprite = item.GetComponent<UISprite>();

                if (isConsumable)
                {
                    ConsumablesTemplate consTemplate = ConsumablesTemplate.GetTemplate(classItemTemplate.CSubTypeID);
                    if (null == consTemplate)
                    {
                        Debug.LogError("Can NOT get consumable config from id: " + classItemTemplate.CSubTypeID);
                    }

                    UISprite consumableGround = item.consumableGameObject.GetComponent<UISprite>();
                    consumableGround.spriteName = consTemplate.BGName;
                    SetUISpriteName(GameGui.GetAtlas("NGUI2"), item.consumableFaceSprite, consTemplate.Icon);

                    // Pooled entries are reused, so both the gray and normal atlases are set
                    // explicitly each time rather than only when locked.
                    if (lockStatus)
                    {
                        GameGui.AtlasToGray(consumableGround);
                        GameGui.AtlasToGray(item.consumableFaceSprite);
                        GameGui.AtlasToGray(item.consumableIconSprite);

                        if (null != itemSprite)
                        {
                            itemSprite.atlas = GameGui.AtlasToGray(itemSprite.atlas);
                        }
                    }
                    else
                    {
                        GameGui.AtlasBack(consumableGround);
                        GameGui.AtlasBack(item.consumableFaceSprite);
                        GameGui.AtlasBack(item.consumableIconSprite);

                        if (null != itemSprite)
                        {
                            itemSprite.atlas = GameGui.AtlasBack(itemSprite.atlas);
                        }
                    }
                }
                else
                {
                    SetUISpriteName(classItemTemplate.Atlas, item.itemIconSprite, classItemTemplate.SmallIcon);

                    if (lockStatus)
                    {
                        GameGui.AtlasToGray(item.itemIconSprite);
                        if (null != itemSprite)
                        {
                            itemSprite.atlas = GameGui.AtlasToGray(itemSprite.atlas);
                        }
                    }
                    else
                    {
                        GameGui.AtlasBack(item.itemIconSprite);
                        if (null != itemSprite)
                        {
                            itemSprite.atlas = GameGui.AtlasBack(itemSprite.atlas);
                        }
                    }
                }

                // The count badge only appears when one craft yields more than one item.
                bool needCount = template.ItemNum > 1;
                if (null != item.countLabel)
                {
                    item.countLabel.gameObject.SetActive(needCount);
                }

                if (needCount)
                {
                    GuiController.SetUILabelContent(item.countLabel, template.ItemNum.ToString());
                }

                // Flicker marks the recipe the room is making; OnClickItem compares it with the
                // slider's visibility to detect a change of state.
                item.flickerObject.gameObject.SetActive(m_alchemyRoom.MakingId == template.TemplateID);

                item.clickHandler = OnClickItem;

                // for init.
                if (m_alchemyRoom.MakingId == template.TemplateID)
                {
                    firstSelected = item;
                    firstSelectedTypeIndex = typeIndex;
                }
            }
        }
    }

	/// <summary>
	/// Only acts while the shown recipe is the one in progress, setting the slider to one minus
	/// TimeLeftPercent and the label from EndTimeLeft.
	/// </summary>
	public override void PresentData(float elapsed)
	{
		if (null == m_alchemyRoom)
		{
			return;
		}

		// it's the current page.
		if (m_alchemyRoom.MakingId == m_currentId)
		{
			AlchemistTemplate selectedTemplate = AlchemistTemplate.GetTemplate(m_currentId);
			if (null != selectedTemplate)
			{
				timeSlider.value = 1.0f - m_alchemyRoom.TimeLeftPercent;
				timeValueLabel.text = GameWorld.GetTimeString((int)m_alchemyRoom.EndTimeLeft);
			}
		}
	}

	public override void BeforeHidden()
	{
		// -1 clears the selection so a reopened panel does not take OnClickItem's
		// unchanged-selection shortcut with a stale id.
		m_currentId = -1;

		// release items in containers.
		for (int i = 0; i < (int)AlchemyPage.MaxCount; i++)
		{
			if (null != m_itemSet[i])
			{
				// Pooled entries are returned so the next BeforeShow regenerates them from current
				// recipe data.
				m_itemSet[i].Release();
			}
		}

        m_materials.Release();
	}

	/// <summary>
	/// Called when finish now button has been clicked.
	/// </summary>
	private void OnFinishNowButtonClicked()
	{
		// Only an active craft can be rushed.
		if (!m_alchemyRoom.IsMaking)
		{
			return;
		}

		// The crystal cost is derived from the remaining time; without enough crystals the
		// buy-crystal window opens instead of the confirmation.
		int crystalCount = GameWorld.TimeCostCrystal(m_alchemyRoom.EndTimeLeft, false, 4);
		if (GameApp.ItemSystem.GetResource(ECurrencyType.Crystal) < crystalCount)
		{
			GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
			return;
		}

        AlchemistTemplate selectedTemplate = AlchemistTemplate.GetTemplate(m_alchemyRoom.MakingId);
        string itemName = Localization.Get(selectedTemplate.Name);
        bool addALCHEMIST_PARAM;
        if (addALCHEMIST_PARAM = itemName.Contains("{0}"))
        { itemName = string.Format(itemName, Localization.Get(selectedTemplate.NameParams)); }

        XTable param = new XTable();
        param["Type"] = 2;
        param["Crystal"] = crystalCount;
        param["Name"] = itemName;
        // The window gets Type 2, the cost and the localized recipe name; the delegate completes
        // the craft with GameWorld, tells the room, deducts the crystalCount fixed at click time,
        // clears the flicker and refreshes the panel.
        GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, param, delegate()
        {
			GameWorld.FinishAlchemyMakingImmediate(m_alchemyRoom.FacilityId, m_alchemyRoom.MakingId, GameApp.GameWorld.PlayerTown.CurrentAlchemyRoom.FinalMakingNumber);
            m_alchemyRoom.OnMakingDoneImmediately();
			GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, crystalCount, "FinishAlchemy");

            AlchemyItem item = m_itemSet[(int)m_currentPage].Find(x => x.id == m_currentId);
            if (null != item)
            {
                item.flickerObject.gameObject.SetActive(false);
            }
			OnClickItem(item);
        });
	}

	/// <summary>
	/// when start alchemy button has been clicked.
	/// </summary>
	private void OnAlchemyStartButtonClicked()
	{
		// Checks run in order: valid selection, idle room, materials for one craft, daily limit;
		// any failure shows a tip or logs and stops before anything is sent or spent.
		AlchemistTemplate selectedTemplate = AlchemistTemplate.GetTemplate(m_currentId);
		if (null == selectedTemplate)
		{
			Debug.LogError("Invalid template id when click made button in AlchemyController.");
			return;
		}

		if (m_alchemyRoom.IsMaking)
		{
			// When busy, the tip names the recipe being made and picks the weapon or consumable
			// wording from its item category.
			AlchemistTemplate template = AlchemistTemplate.GetTemplate(m_alchemyRoom.MakingId);
			if (null != template)
			{
				ClientItemTemplate itemTemplate = ClientItemTemplate.GetTemplate(template.ItemType);
				ETipsType tips = (itemTemplate.CTypeID == (int)EItemType.Equipment) ? ETipsType.AlchemyWeaponBusy : ETipsType.AlchemyConsumableBusy; 
				GameApp.GameGui.AddTips(tips, template.Name);
			}
			return;
		}

		if (!IsMaterialEnough(m_currentId, ONE_MODE))
		{
			GameApp.GameGui.AddTips(ETipsType.AlchemyMaterialNotEnough);
            return;
        }

		// Check for the alchemy count if it's a finite item.
		if (-1 != selectedTemplate.DailyNum)
		{
			// DailyNum -1 marks an unlimited recipe; otherwise, e.g., DailyNum 3 with 3 made today
			// leaves 0 and blocks the craft.
			int leftCount = selectedTemplate.DailyNum - m_alchemyRoom.GetAlchemyDailyMadeCount(m_currentId);

			if (leftCount <= 0)
			{
				GameApp.GameGui.AddTips(ETipsType.AlchemyCountOutLimit);
				return;
			}
		}

		// GameWorld is told of the craft in mode 1, then the room starts its timer with
		// OnMakingDone as the completion callback, then the daily count and materials are applied.
		GameWorld.AlchemyMakingItems(m_alchemyRoom.FacilityId, m_currentId, 1);
		m_alchemyRoom.StartMaking(m_currentId, ONE_MODE, selectedTemplate.CostTime, OnMakingDone);

		// One daily count is added per craft: one here, the multi count for a multi craft.
		if (-1 != selectedTemplate.DailyNum)
		{
			m_alchemyRoom.AddAlchemyDailyMadeCount(m_currentId);
		}

		CostMaterials(m_currentId, 1);

        // Only the current page's pool is searched, since it holds the selected recipe; the
        // refresh then shows the slider and finish-now button.
        AlchemyItem item = m_itemSet[(int)m_currentPage].Find(x => x.id == m_currentId);
        if (null != item)
        {
			item.flickerObject.gameObject.SetActive(m_alchemyRoom.MakingId == selectedTemplate.TemplateID);
        }

		OnClickItem(item);
	}

	/// <summary>
	/// Handle made more alchemy event function.
	/// </summary>
	private void OnAlchemyStart10ButtonClicked()
	{
		// Same checks as the single craft, but materials must cover a full batch; the daily check
		// here only requires one craft left, while OnClickItem disables the button unless more
		// than a batch remains.
		AlchemistTemplate selectedTemplate = AlchemistTemplate.GetTemplate(m_currentId);
		if (null == selectedTemplate)
		{
			Debug.LogError("Invalid template id when click multi-made button in AlchemyController.");
			return;
		}

		if (m_alchemyRoom.IsMaking)
		{
			AlchemistTemplate template = AlchemistTemplate.GetTemplate(m_alchemyRoom.MakingId);
			if (null != template)
			{
				ClientItemTemplate itemTemplate = ClientItemTemplate.GetTemplate(template.ItemType);
				ETipsType tips = (itemTemplate.CTypeID == (int)EItemType.Equipment) ? ETipsType.AlchemyWeaponBusy : ETipsType.AlchemyConsumableBusy; 
				GameApp.GameGui.AddTips(tips, template.Name);
			}
			return;
		}

		if (!IsMaterialEnough(m_currentId, MULTI_MODE))
		{
			GameApp.GameGui.AddTips(ETipsType.AlchemyMaterialNotEnough);
            return;
        }

		// Check for the alchemy count if it's a finite item.
		if (-1 != selectedTemplate.DailyNum)
		{
			int leftCount = selectedTemplate.DailyNum - m_alchemyRoom.GetAlchemyDailyMadeCount(m_currentId);

			if (leftCount <= 0)
			{
				GameApp.GameGui.AddTips(ETipsType.AlchemyCountOutLimit);
				return;
			}
		}

		GameWorld.AlchemyMakingItems(m_alchemyRoom.FacilityId, m_currentId, 2);
		// Duration scales with the batch, e.g. CostTime 60 and a batch of 10 give 600, and the
		// daily count rises by the whole batch.
		m_alchemyRoom.StartMaking(m_currentId, MULTI_MODE, m_multiMadeCount * selectedTemplate.CostTime, OnMakingDone);

		if (-1 != selectedTemplate.DailyNum)
		{
			m_alchemyRoom.AddAlchemyDailyMadeCount(m_currentId, m_multiMadeCount);
		}

		CostMaterials(m_currentId, m_multiMadeCount);

        AlchemyItem item = m_itemSet[(int)m_currentPage].Find(x => x.id == m_currentId);
        if (null != item)
        {
			item.flickerObject.gameObject.SetActive(m_alchemyRoom.MakingId == selectedTemplate.TemplateID);
        }

		OnClickItem(item);
	}

	/// <param name="uiEvent"></param>
	private void OnHandleToggle(UIToggleEvent uiEvent)
	{
        // Re-selecting the current page does nothing; otherwise the page changes and OnSwitchPage
        // picks the entry to show.
        if (null == uiEvent)
        { return; }

		AlchemyPage toggledType = (AlchemyPage)uiEvent.Id;
		if (toggledType == m_currentPage)
		{
			return;
		}

		m_currentPage = toggledType;
		OnSwitchPage();
	}

	/// <summary>
	/// Handle in one of the list. You can change the current exposed alchemy info.
	/// </summary>
	/// <param name="item"></param>
	private void OnClickItem(AlchemyItem item)
	{
		// A null item only logs and leaves the panel as it was.
		if (null == item)
		{
			Debug.LogError("invalid alchemy item");
			return;
		}

		AlchemistTemplate selectedTemplate = AlchemistTemplate.GetTemplate(item.id);
		if (null == selectedTemplate)
		{
			Debug.LogError("Invalid alchemy template id: " + item.id);
			return;
		}

        // Skips the redraw when the same recipe is shown and the slider's visibility already
        // matches its flicker; when a craft ends the flicker turns off while the slider is still
        // on, so the panel redraws.
        if (m_currentId == item.id && timeSlider.gameObject.activeSelf == item.flickerObject.activeSelf)
        {
            return;
        }

		m_currentId = item.id;

		ClientItemTemplate classItemTemplate = ClientItemTemplate.GetTemplate(selectedTemplate.ItemType);
		if (null == classItemTemplate)
		{
			Debug.LogError("Can NOT get client item config from id: " + selectedTemplate.ItemType);
			return;
		}

        // choice flag
		m_itemSet[(int)m_currentPage].HandleEachItem(obj =>
		{
			if (null != obj.choiceFlagGameObject)
			{
				obj.choiceFlagGameObject.SetActive(obj == item);
			}
		});

		// item name
        string ALCHEMIST_NAME = Localization.Get(selectedTemplate.Name);
        bool addALCHEMIST_PARAM;
        if (addALCHEMIST_PARAM = ALCHEMIST_NAME.Contains("{0}"))
        { ALCHEMIST_NAME = string.Format(ALCHEMIST_NAME, Localization.Get(selectedTemplate.NameParams));}

		GuiController.SetUILabelContent(itemNameLabel, ALCHEMIST_NAME);

		// item icon
		bool isConsumable = (classItemTemplate.ItemType == EItemType.Consumable);
		if (null != consumableGameObject)
		{ consumableGameObject.SetActive(isConsumable); }

		if (null != item.itemIconSprite)
		{ itemIconSprite.cachedGameObject.SetActive(!isConsumable); }

		if (isConsumable)
		{
			ConsumablesTemplate consTemplate = ConsumablesTemplate.GetTemplate(classItemTemplate.CSubTypeID);
			if (null == consTemplate)
			{
				Debug.LogError("Can NOT get consumable config from id: " + classItemTemplate.CSubTypeID);
			}
			consumableGameObject.GetComponent<UISprite>().spriteName = consTemplate.BGName;
            SetUISpriteName(GameGui.GetAtlas("NGUI2"), consumableFaceSprite, consTemplate.Icon);
        }
		else
		{
			SetUISpriteName(classItemTemplate.Atlas, itemIconSprite, classItemTemplate.SmallIcon);
		}

        SetUILabelContent(itemCountLabel, selectedTemplate.ItemNum.ToString());

		// loot icon
		bool requireLootIcon = selectedTemplate.RobItem;
		if (null != lootIconSprite)
		{
			lootIconSprite.cachedGameObject.SetActive(requireLootIcon);
		}

		// lock desc
		bool lockStatus = selectedTemplate.RequireLevel > m_alchemyRoom.FacilityTemplate.Level;
		if (null != lockDescLabel)
		{
			lockDescLabel.cachedGameObject.SetActive(lockStatus);
			if (lockStatus)
			{
				lockDescLabel.text = string.Format(Localization.Get("Alchemy_Condition"), selectedTemplate.RequireLevel.ToString());
			}
		}

		// get daily info
		int leftCount = selectedTemplate.DailyNum - m_alchemyRoom.GetAlchemyDailyMadeCount(selectedTemplate.TemplateID);
		// For unlimited recipes DailyNum is -1 so leftCount goes negative; Clamp raises any
		// negative value to 0, and the label is hidden for those recipes.
		leftCount = Mathf.Clamp(leftCount, 0, leftCount);
        bool isFinite = (-1 != selectedTemplate.DailyNum);
        if (null != totalTimeLabel)
        {
            totalTimeLabel.cachedGameObject.SetActive(isFinite);
            if (isFinite)
            {
                totalTimeLabel.text = Localization.Get("Alchemy_DailyNum") + leftCount.ToString();
            }
        }

		// Make button
		bool isMakingBeMaking = (m_alchemyRoom.MakingId == selectedTemplate.TemplateID);
		// isMakingBeMaking is true when this recipe is in progress; then, or when locked, the
		// start button is hidden.
		if (null != alchemyStartButton)
		{
			bool buttonVisible = (!lockStatus && !isMakingBeMaking);
			alchemyStartButton.gameObject.SetActive(buttonVisible);

            if (buttonVisible)
            {
                // Only a visible button is re-evaluated; a hidden one keeps its last sprite and
                // collider state.
                bool disableStatus = IsDisableStatus(isFinite, selectedTemplate.TemplateID, ONE_MODE, leftCount);
                SetMakingButtonStatus(alchemyStartButton, !disableStatus);
            }
		}

        if (!lockStatus)
        {
            // alchemy time
            SetUILabelContent(alchemyMadeTimeLabel, GameWorld.GetTimeString(selectedTemplate.CostTime));
        }

		// begin material
		m_materials.Clear();
		// Materials are listed only for an unlocked recipe not in progress; slots with type 0 are
		// unused, e.g. A and C set give two entries and two backgrounds.
		if (!isMakingBeMaking && !lockStatus)
		{
			int materialAmount = 0;
			if (selectedTemplate.MaterialTypeA != 0)
			{
				SetMaterialInfo(selectedTemplate.MaterialTypeA, selectedTemplate.MaterialNumA);
				materialAmount++;
			}

			if (selectedTemplate.MaterialTypeB != 0)
			{
				SetMaterialInfo(selectedTemplate.MaterialTypeB, selectedTemplate.MaterialNumB);
				materialAmount++;
			}

			if (selectedTemplate.MaterialTypeC != 0)
			{
				SetMaterialInfo(selectedTemplate.MaterialTypeC, selectedTemplate.MaterialNumC);
				materialAmount++;
			}

			if (selectedTemplate.MaterialTypeD != 0)
			{
				SetMaterialInfo(selectedTemplate.MaterialTypeD, selectedTemplate.MaterialNumD);
				materialAmount++;
			}

			ShowMaterialBackground(materialAmount);

            if (null != m_cachedMaterialGrid)
            {
                m_cachedMaterialGrid.repositionNow = true;
            }
		}

		// Make more button
		if (null != alchemyStart10Button)
		{
			// The multi button also needs the recipe's MoreItem flag.
			bool isClickable = (selectedTemplate.MoreItem && !lockStatus && !isMakingBeMaking);
			alchemyStart10Button.gameObject.SetActive(isClickable);

            if (isClickable)
            {
                SetUILabelContent(alchemyMultiCountLabel, string.Format(Localization.Get("Alchemy_MadeMore"), m_multiMadeCount));
                SetUILabelContent(alchemyModeMultiTimeLabel, GameWorld.GetTimeString(m_multiMadeCount * selectedTemplate.CostTime));

                // disable status
                bool disableStatus = IsDisableStatus(isFinite, selectedTemplate.TemplateID, MULTI_MODE, leftCount);

                // A finite recipe must have more than a full batch left: with a batch of 10,
                // leftCount 10 disables the button and 11 enables it.
                if (!disableStatus && isFinite)
                {
                    disableStatus = m_multiMadeCount >= leftCount;
                }

                SetMakingButtonStatus(alchemyStart10Button, !disableStatus);
            }
		}

		// finish now button
		if (null != finishNowButton)
		{
			finishNowButton.gameObject.SetActive(isMakingBeMaking);
			if (isMakingBeMaking)
			{
				// Shows the current rush cost, computed the same way as in
				// OnFinishNowButtonClicked.
				int cost = GameWorld.TimeCostCrystal(m_alchemyRoom.EndTimeLeft, false, 4);
				finishNowTimeLabel.text = cost.ToString();
			}
		}

        // slider info...
        if (null != timeSlider)
        {
            // Slider, time label and loot note appear only while this recipe is in progress.
            timeSlider.gameObject.SetActive(isMakingBeMaking);
            if (isMakingBeMaking)
            {
                timeSlider.value = m_alchemyRoom.TimeLeftPercent;
                timeValueLabel.text = GameWorld.GetTimeString((int)m_alchemyRoom.EndTimeLeft);
            }
        }

		if (null != lootDescLabelGameObject)
		{
			lootDescLabelGameObject.SetActive(isMakingBeMaking && selectedTemplate.RobItem);
		}
	}

	/// <summary>
	/// Handle the event when making an item done.
	/// </summary>
	/// <param name="cfgId"></param>
	/// <param name="mode"></param>
	/// <param name="makingCount"></param>
	private void OnMakingDone(int cfgId, int mode, int makingCount)
	{
		// Callback given to StartMaking: reports completion to GameWorld with the mode and count
		// passed back, then clears the flicker on the first entry with that id across the pages.
		GameWorld.FinishAlchemyMaking(m_alchemyRoom.FacilityId, cfgId, mode, makingCount);

        AlchemyItem item = null;
        int typeIndex = -1;
		// Disable the item flicker effect.
		for (int i = 0; i < (int)AlchemyPage.MaxCount; i++)
        {
            if (null == m_itemSet[i])
            { continue; }

            AlchemyItem alItem = m_itemSet[i].Find(x => x.id == cfgId);
            if (null != alItem)
            {
                alItem.flickerObject.SetActive(false);
                item = alItem;
                typeIndex = i;
                break;
            }
        }

		// The panel is refreshed only when that entry is on the page shown.
		if (typeIndex == (int)m_currentPage && null != item)
		{
			OnClickItem(item);
		}
	}


	/// <summary>
	/// Handle toggle event.
	/// </summary>
	private void OnSwitchPage()
	{
		// find top item
		AlchemyItem expectedItem = null;
		// Keeps the selected recipe if the new page has it, otherwise falls back to the page's
		// first entry.
		if (0 != m_currentId)
		{
			expectedItem = m_itemSet[(int)m_currentPage].Find(x => x.id == m_currentId);
		}
		if (null == expectedItem)
		{
			expectedItem = m_itemSet[(int)m_currentPage].GetFirst();
		}

		OnClickItem(expectedItem);
	}
    
	/// <summary>
	/// Get the current alchemy disable status.
	/// </summary>
	/// <param name="finite"></param>
	/// <param name="id"></param>
	/// <returns></returns>
	private bool IsDisableStatus(bool finite, int id, ushort mode, int makingCountLeft)
	{
		// Disabled only while the room is idle and either materials fall short for the mode or a
		// finite recipe has no crafts left; while busy the button stays enabled so a click shows
		// the busy tip.
		bool disableStatus = (!m_alchemyRoom.IsMaking && !IsMaterialEnough(id, mode));

		disableStatus |= (finite && !m_alchemyRoom.IsMaking && makingCountLeft <= 0);

		return disableStatus;
	}

	/// <summary>
	/// Set the making button disable.
	/// </summary>
	/// <param name="btn"></param>
	/// <param name="enableStatus"></param>
	private void SetMakingButtonStatus(UIButton btn, bool enableStatus)
	{
		if (enableStatus)
		{
			// The collider decides whether the button receives clicks; the sprite switches between
			// green and gray to match.
			btn.gameObject.GetComponent<Collider>().enabled = true;
			btn.GetComponent<UISprite>().spriteName = "but_green";
		}
		else
		{
			btn.gameObject.GetComponent<Collider>().enabled = false;
			btn.GetComponent<UISprite>().spriteName = "but_gray";
		}
	}

	private void ShowMaterialBackground(int count)
	{
		if (null == materialBackgroundGameObject)
		{
			return;
		}

		// Slots below count are shown and the rest hidden, e.g. count 2 with four slots shows the
		// first two.
		for (int i = 0; i < materialBackgroundGameObject.Length; i++)
		{
			bool showStatus = (i < count);
			materialBackgroundGameObject[i].SetActive(showStatus);
		}
	}
    
	// Check the material count.
	// mode 1 means one time make requirements.
	// mode 2 means multi times make requirements.
	private bool IsMaterialEnough(int type, int num, ushort mode)
	{
		ClientItemTemplate materialTemplate = ClientItemTemplate.GetTemplate(type);
		if (null == materialTemplate)
		{
			Debug.LogError("Can NOT find client item with id: " + type);
			return false;
		}
		int count = GameApp.ItemSystem.GetItemCount(materialTemplate.TemplateID);
        // Multi mode needs the per-craft amount times the batch, e.g. 3 per craft with a batch of
        // 10 needs 30.
        return (mode == ONE_MODE) ? (count >= num) : (count >= (num * m_multiMadeCount));
	}
	private bool IsMaterialEnough(int cfgId, ushort mode)
	{
		AlchemistTemplate template = AlchemistTemplate.GetTemplate(cfgId);
		if (null == template)
		{
			Debug.LogError("Invalid template id when click multi-made button in AlchemyController.");
			return false;
		}
		
		// isEnough starts false and B to D are ANDed onto it, so a recipe with no A material
		// yields false; with A set, every set slot must be covered.
		bool isEnough = false;
		if (template.MaterialTypeA != 0)
		{
			isEnough = IsMaterialEnough(template.MaterialTypeA, template.MaterialNumA, mode);
		}
		
		if (template.MaterialTypeB != 0)
		{
			isEnough = isEnough && IsMaterialEnough(template.MaterialTypeB, template.MaterialNumB, mode);
		}
		
		if (template.MaterialTypeC != 0)
		{
			isEnough = isEnough && IsMaterialEnough(template.MaterialTypeC, template.MaterialNumC, mode);
		}
		
		if (template.MaterialTypeD != 0)
		{
			isEnough = isEnough && IsMaterialEnough(template.MaterialTypeD, template.MaterialNumD, mode);
		}
		return isEnough;
	}
	private void CostMaterials(int cfgId, int makingCount)
	{
		AlchemistTemplate template = AlchemistTemplate.GetTemplate(cfgId);
		if (null == template)
		{
			Debug.LogError("Invalid template id when click multi-made button in AlchemyController.");
			return;
		}
		
		// Deletes each set material times makingCount, e.g. 2 per craft and a batch of 10 removes
		// 20.
		if (template.MaterialTypeA != 0)
		{
			GameApp.ItemSystem.DeleteItem(template.MaterialTypeA, template.MaterialNumA * makingCount);
		}
		
		if (template.MaterialTypeB != 0)
		{
			GameApp.ItemSystem.DeleteItem(template.MaterialTypeB, template.MaterialNumB * makingCount);
		}
		
		if (template.MaterialTypeC != 0)
		{
			GameApp.ItemSystem.DeleteItem(template.MaterialTypeC, template.MaterialNumC * makingCount);
		}
		
		if (template.MaterialTypeD != 0)
		{
			GameApp.ItemSystem.DeleteItem(template.MaterialTypeD, template.MaterialNumD * makingCount);
		}
	}

	/// <summary>
	/// Set the making item material detail.
	/// </summary>
	/// <param name="type"></param>
	/// <param name="num"></param>
	private void SetMaterialInfo(int type, int num)
	{
		ClientItemTemplate itemTemplate = ClientItemTemplate.GetTemplate(type);
		if (null == itemTemplate)
		{
			Debug.LogError("Can NOT find client item with id: " + type);
			return;
		}

        // Each call takes a slot from the material pool and fills it with the item config and the
        // count needed for one craft.
        AlchemyMaterialItem materialGameObject = m_materials.Gen();
		materialGameObject.Init(itemTemplate, num);
	}

	/// <param name="value"></param>
	/// <param name="status"></param>
	private void SetPageStatus(int value, int status)
	{
		// Only a status of exactly 1 sets the flag; e.g. page1=1, page3=1 and the others 0 give
		// m_pageStatus 1|4 = 5.
		if (status == 1)
		{
			m_pageStatus |= value;
		}
	}

	/// <param name="index"></param>
	/// <returns></returns>
	private bool GetPageStatus(int index)
	{
        // With m_pageStatus 5, index 1 checks flag 2 and returns false; an index outside the enum
        // checks 0 and also returns false.
        int value = 0;
        if (index == (int)AlchemyPage.Mineral)
        { value = MASK_Mineral; }
        else if (index == (int)AlchemyPage.BattleSupport)
        { value = MASK_BattleSupport; }
        else if (index == (int)AlchemyPage.SkillBook)
        { value = MASK_SkillBook; }
        else if (index == (int)AlchemyPage.Unique)
        { value = MASK_Unique; }

		return ((m_pageStatus & value) != 0);
	}
	#endregion
}
