/*
 * Drives the town-formation screen, where each formation id maps facilities to room rows and
 * columns. ChangeTown loads one formation into the player town, placing listed facilities and
 * moving the rest into the building dock grouped by type and level. The state field switches icon
 * clicks between loading a formation and choosing a copy target. Update polls the dock and the
 * chosen facility every frame to toggle the save, finish-later and delete buttons. Save reads
 * positions back from the town into a profile list and stores it through FormationSystem, and
 * hiding the screen reloads the formation in use.
 */
using System.Collections.Generic;
using UnityEngine;

public class FormationController : GuiController
{
	public enum EFormationState
	{
		Normal,
		Copy,
		Edit
	}

	/// <summary>
	/// Read by OnClickFormationIcon to decide whether a click loads a formation or copies into it.
	/// </summary>
	private FormationController.EFormationState mState;

	private Town mTown;

	/// <summary>
	/// Holds the facilities not placed in the town; InitTown rebuilds it and Remove adds to it.
	/// </summary>
	private BuildingDock mBuildingDock = new BuildingDock();

	/// <summary>
	/// Shown formation id, -1 until BeforeShow calls ChangeTown; FormationIcons is indexed with it,
	/// so ids match icon positions.
	/// </summary>
	private int mCurId = -1;

	public UIButton ButtonBack;

	public FormationIcon[] FormationIcons;

	public GameObject ObjCopyTips;

	public UIButton ButtonEdit;

	public UIButton ButtonCopy;

	public UIButton ButtonCopyCancel;

	public UIButton ButtonUse;

	public GameObject ObjBuildingList;

	public UIButton ButtonDelete;

	public UITable TableBuildings;

	public FormationBuildingIcon BuildingIcon;

	public GameObject ObjSelectTips;

	public GameObject ObjButtonsEdit;

	public UIButton ButtonDeleteAll;

	public UIButton ButtonDetect;

	public UIButton ButtonNormal;

	public UIButton ButtonHide;

	public UIButton ButtonDisplay;

	public UIButton ButtonSave;

	public UIButton ButtonFinishLater;

	public UIButton ButtonCancelEdit;

	public Camera FormationCamera;

	public GameObject BuildingIconListBg;

	public UIScrollView BuildingIconSV;

	private bool mIsDetectFreeRoom;

	private FreeRoomEffect mFreeRoomEffect = new FreeRoomEffect();

	private ScreenShots mScreenShots = new ScreenShots();

	public FormationController.EFormationState State
	{
		get
		{
			return this.mState;
		}
	}

	public int CurFormationId
	{
		get
		{
			return this.mCurId;
		}
	}

	public bool IsDetectFreeRoom
	{
		get
		{
			return this.mIsDetectFreeRoom;
		}
	}

	/// <summary>
	/// True only when the dock is empty, no facility is chosen while IsCanMoveNow is false, and
	/// FormationSystem accepts the layout from GetCurFormation; Update reads it twice per frame,
	/// rebuilding the list each time.
	/// </summary>
	private bool isPlaceAll
	{
		get
		{
			bool notAllPlaced = !this.mBuildingDock.IsPlacedAllBuilding();
			bool result;
			if (notAllPlaced)
			{
				result = false;
			}
			else
			{
				if (GameApp.GameGui.ChoisedFacility != null && !GameApp.GameGui.IsCanMoveNow)
				{
					result = false;
				}
				else
				{
					List<BuildingProfile> curFormation = this.GetCurFormation();
					result = GameApp.FormationSystem.IsValidFormation(curFormation, true);
				}
			}
			return result;
		}
	}

	public void Awake()
	{
		// The dock gets the table and the BuildingIcon object as its prefab, and the template
		// object itself is hidden below.
		this.mBuildingDock.BuildingTable = this.TableBuildings;
		this.mBuildingDock.mBuildingPrefab = this.BuildingIcon.gameObject;
		this.mScreenShots.Init(this);
		this.BuildingIcon.gameObject.SetActive(false);
		this.ButtonDetect.gameObject.SetActive(true);
		this.ButtonNormal.gameObject.SetActive(false);
		// These two buttons are null-checked because they may be left unassigned, unlike the rest.
		if (this.ButtonHide != null)
		{
			this.ButtonHide.gameObject.SetActive(false);
		}
		if (this.ButtonDisplay != null)
		{
			this.ButtonDisplay.gameObject.SetActive(false);
		}
		this.ButtonDelete.gameObject.SetActive(false);
		this.ButtonFinishLater.gameObject.SetActive(false);
		this.ObjCopyTips.SetActive(false);
	}

	public void Start()
	{
		this.ButtonBack.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickBack)));
		this.ButtonEdit.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickEdit)));
		this.ButtonCopy.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickCopy)));
		this.ButtonCopyCancel.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickCopyCancel)));
		this.ButtonUse.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickUse)));
		this.ButtonDelete.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickDelete)));
		this.ButtonDeleteAll.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickDeleteAll)));
		this.ButtonDetect.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickDetect)));
		this.ButtonNormal.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickNormal)));
		this.ButtonSave.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickSave)));
		this.ButtonFinishLater.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickFinishLater)));
		this.ButtonCancelEdit.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickCancelEdit)));
		for (int i = 0; i < this.FormationIcons.Length; i++)
		{
			// Every icon click goes to OnClickFormationIcon, which reads the FormationIcon
			// component from the clicked object.
			UIEventListener.Get(this.FormationIcons[i].gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickFormationIcon);
		}
	}

	public override void BeforeShow()
	{
		// Order matters: the pending facility move is saved and the in-use formation initialized
		// before ChangeTown loads CurrentUseID, and every slot then gets a screenshot and lock
		// color.
		this.mTown = GameApp.GameWorld.PlayerTown;
		this.mTown.SetMonsterVisible(false);
		GameApp.GameGui.OnSaveFacilityNewLocation();
		GameApp.GameGui.OpenedUI(base.gameObject);
		GameApp.GameGui.CloseDynamicPanel();
		GameApp.FormationSystem.InitUsingFormation(GameApp.GameWorld.PlayerTown);
		this.SetState(FormationController.EFormationState.Normal);
		this.ChangeTown(GameApp.FormationSystem.CurrentUseID);
		for (int i = 0; i < this.FormationIcons.Length; i++)
		{
			this.mScreenShots.GenScreenShots(i);
			this.RefreshFormationIconColor(i);
		}
		this.RefreshFormationIcons();
		this.ChooseFormationIcon(GameApp.FormationSystem.CurrentUseID);
		this.mFreeRoomEffect.Start();
	}

	public override void BeforeHidden()
	{
		GameApp.GameGui.CloseUI(EUiPanel.Arrows);
		GameApp.GameGui.ClosedUI(base.gameObject);
		GameApp.GameGui.OpenDynamicPanel();
		// Reloads the formation in use so the town leaves this screen in that layout rather than
		// the last one browsed; because mCurId now equals CurrentUseID, ReRangeStairs runs.
		this.ChangeTown(GameApp.FormationSystem.CurrentUseID);
		this.ReRangeStairs();
		this.mTown.SetMonsterVisible(true);
		GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
		GameApp.GameGui.OpenUI(EUiPanel.Chat);
		this.mFreeRoomEffect.Stop();
	}

	public override bool ReturnBack()
	{
		base.gameObject.SetActive(false);
		return true;
	}

	private void ChangeTown(int id)
	{
		// mCurId is set first because CheckButton reads it.
		this.mCurId = id;
		Dictionary<int, BuildingProfile> formation = GameApp.FormationSystem.GetFormation(id);
		this.InitTown(formation);
		this.CheckButton();
	}

	/// <summary>
	/// Every bid in BuildingClassList is either placed at its profile's row and column or hidden,
	/// cleared and grouped into the dock.
	/// </summary>
	private void InitTown(Dictionary<int, BuildingProfile> buildingProfiles)
	{
		this.mTown.ReloadRooms();
		List<BuildingClass> dockClasses = new List<BuildingClass>();
		foreach (BuildingClass current in GameApp.FormationSystem.BuildingClassList)
		{
			foreach (int bid in current.bids)
			{
				// The indexer throws if a listed bid has no facility in the town.
				Facility facility = this.mTown.Facilities[bid];
				if (buildingProfiles.ContainsKey(bid))
				{
					BuildingProfile buildingProfile = buildingProfiles[bid];
					facility.GameObject.SetActive(true);
					facility.LocationRows = buildingProfile.x;
					facility.LocationColumns = buildingProfile.y;
					// The room is looked up from the row and column just stored, so the facility's
					// position and saved room id agree.
					Room roomByLocation = this.mTown.GetRoomByLocation(facility.LocationRows, facility.LocationColumns);
					facility.SetPosition(roomByLocation.Position);
					facility.SaveRoomId();
					facility.NotInClearLocation();
				}
				else
				{
					facility.GameObject.SetActive(false);
					facility.ClearLocation();
					// Unplaced bids merge by matching type and level; for example, two level-2
					// bids of one type share one BuildingClass, while a level-3 bid of that type
					// gets its own.
					bool found = false;
					foreach (BuildingClass dockClass in dockClasses)
					{
						if (dockClass.type == current.type && dockClass.level == current.level)
						{
							dockClass.bids.Add(bid);
							found = true;
							break;
						}
					}
					if (!found)
					{
						BuildingClass buildingClass = new BuildingClass();
						buildingClass.bids = new List<int>();
						buildingClass.bids.Add(bid);
						buildingClass.type = current.type;
						buildingClass.level = current.level;
						dockClasses.Add(buildingClass);
					}
				}
			}
		}
		// The dock is rebuilt from scratch on every call, and the layout event lets listeners see
		// the new placement.
		this.mBuildingDock.Init(dockClasses);
		GlobalEvent.DispatchTownLayoutChanged();
	}

	/// <summary>
	/// Only Copy changes buttons, and Edit just records the state. Normal only hides the copy tip,
	/// so callers returning to Normal restore buttons via CheckButton or ChangeTown.
	/// </summary>
	private void SetState(FormationController.EFormationState state)
	{
		this.mState = state;
		switch (this.mState)
		{
		case FormationController.EFormationState.Normal:
			this.ObjCopyTips.SetActive(false);
			break;
		case FormationController.EFormationState.Copy:
			this.ObjCopyTips.SetActive(true);
			this.ButtonCopy.gameObject.SetActive(false);
			this.ButtonCopyCancel.gameObject.SetActive(true);
			this.ButtonEdit.gameObject.SetActive(false);
			this.ButtonUse.gameObject.SetActive(false);
			for (int i = 0; i < this.FormationIcons.Length; i++)
			{
				this.FormationIcons[i].RefreshCopy(this.mCurId);
			}
			break;
		case FormationController.EFormationState.Edit:
			break;
		}
	}

	private void Update()
	{
		// Finish-later and save are mutually exclusive on isPlaceAll; delete needs a chosen
		// facility, and the select tip shows while the dock still holds buildings.
		this.ButtonFinishLater.gameObject.SetActive(!this.isPlaceAll);
		this.ButtonSave.gameObject.SetActive(this.isPlaceAll);
		this.ButtonDelete.gameObject.SetActive(GameApp.GameGui.ChoisedFacility != null);
		this.ObjSelectTips.SetActive(!this.mBuildingDock.IsPlacedAllBuilding());
	}

	private void LateUpdate()
	{
		// With five or fewer dock buildings, the scroll view is snapped back every frame and the
		// background is shown; with more, or when the list is inactive, the background hides.
		if (this.BuildingIconSV.gameObject.activeInHierarchy && this.mBuildingDock.BuildingCount <= 5)
		{
			this.BuildingIconSV.ResetPosition();
			this.BuildingIconListBg.SetActive(true);
		}
		else
		{
			this.BuildingIconListBg.SetActive(false);
		}
	}

	private void OnclickBack()
	{
		GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
		GameApp.GameGui.OpenUI(EUiPanel.Chat);
		GameApp.GameGui.CloseUI(EUiPanel.Formation);
	}

	private void OnclickEdit()
	{
		this.SetState(FormationController.EFormationState.Edit);
	}

	private void OnclickCopy()
	{
		this.SetState(FormationController.EFormationState.Copy);
	}

	private void OnclickCopyCancel()
	{
		this.SetState(FormationController.EFormationState.Normal);
		this.CheckButton();
		this.RefreshFormationIcons();
	}

	private void OnclickUse()
	{
		// Yes means the formation is already in use, and Uncomplete means it is not fully placed;
		// any other state applies it and refreshes the icons and buttons.
		FormationUseState formationUseState = GameApp.FormationSystem.UseFormationState(this.mCurId);
		if (formationUseState == FormationUseState.Yes)
		{
			GameApp.GameGui.AddTips(ETipsType.Formation_BeingUsed, new object[0]);
		}
		else
		{
			if (formationUseState == FormationUseState.Uncomplete)
			{
				GameApp.GameGui.AddTips(ETipsType.Formation_FinishTip, new object[0]);
			}
			else
			{
				GameApp.FormationSystem.Use(this.mCurId);
				this.RefreshFormationIcons();
				this.CheckButton();
			}
		}
	}

	private void OnclickDelete()
	{
		GameApp.GameGui.RemoveFormation();
	}

	public void Remove(Facility facility)
	{
		this.mBuildingDock.Add(facility);
	}

	private void OnclickDeleteAll()
	{
		// The pending move is saved first. An empty map then sends every facility to the dock, so
		// the selection and arrow panel are cleared.
		GameApp.GameGui.OnSaveFacilityNewLocation();
		this.InitTown(new Dictionary<int, BuildingProfile>());
		GameApp.GameGui.ChoisedFacility = null;
		GameApp.GameGui.CloseUI(EUiPanel.Arrows);
	}

	private void OnclickDetect()
	{
		this.ButtonDetect.gameObject.SetActive(false);
		this.ButtonNormal.gameObject.SetActive(true);
		this.mIsDetectFreeRoom = true;
		GlobalEvent.DispatchTownLayoutChanged();
	}

	private void OnclickNormal()
	{
		this.ButtonDetect.gameObject.SetActive(true);
		this.ButtonNormal.gameObject.SetActive(false);
		// Effects are closed only here; turning detection on just dispatches the layout event.
		this.mFreeRoomEffect.CloseAllEffect();
		this.mIsDetectFreeRoom = false;
	}

	private void OnclickSave()
	{
		this.Save();
	}

	private void OnclickFinishLater()
	{
		// For the formation in use, an incomplete layout is refused with a tip; any other slot is
		// saved as it stands.
		if (this.mCurId == GameApp.FormationSystem.CurrentUseID)
		{
			GameApp.GameGui.AddTips(ETipsType.Formation_UseTip, new object[0]);
		}
		else
		{
			this.Save();
		}
	}

	private void Save()
	{
		// The pending move is committed before the read so it is included; the slot's screenshot
		// and icon are then refreshed and the state returns to Normal.
		GameApp.GameGui.OnSaveFacilityNewLocation();
		List<BuildingProfile> curFormation = this.GetCurFormation();
		GameApp.FormationSystem.Save(this.mCurId, curFormation);
		this.mScreenShots.GenScreenShots(this.mCurId);
		this.RefreshFormationIconColor(this.mCurId);
		this.SetState(FormationController.EFormationState.Normal);
		this.ButtonCancelEdit.GetComponent<UIPlayAnimation>().Play(true, false);
		this.FormationIcons[this.mCurId].InitFormation(this.mCurId);
		this.CheckButton();
	}

	private void ReRangeStairs()
	{
		// Each Stair is re-registered under its row, so a later stair on the same row replaces an
		// earlier one in mTown.Stairs.
		if (this.mCurId == GameApp.FormationSystem.CurrentUseID)
		{
			foreach (Facility current in this.mTown.Facilities.Values)
			{
				if (current is Stair)
				{
					Stair stair = current as Stair;
					this.mTown.Stairs[current.LocationRows] = stair;
					stair.SetGameobjectNormal();
				}
			}
		}
	}

	private List<BuildingProfile> GetCurFormation()
	{
		List<BuildingProfile> list = new List<BuildingProfile>();
		foreach (Facility current in this.mTown.Facilities.Values)
		{
			// Facilities in the cleared location are the docked ones and are left out of the
			// profile list.
			if (!current.IsInClearedLocation())
			{
				BuildingProfile buildingProfile = new BuildingProfile();
				buildingProfile.bid = current.FacilityId;
				buildingProfile.level = current.FacilityTemplate.Level;
				buildingProfile.x = current.LocationRows;
				buildingProfile.y = current.mLocationColumns;
				list.Add(buildingProfile);
			}
		}
		return list;
	}

	private void OnclickCancelEdit()
	{
		XTable xTable = new XTable();
		xTable["Key"] = "Formation_CancelConfirm";
		// After confirmation, reloading mCurId from FormationSystem discards unsaved placements.
		GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, xTable, new OnClickYes(delegate
		{
			GameApp.GameGui.OnSaveFacilityNewLocation();
			this.ChangeTown(this.mCurId);
			this.SetState(FormationController.EFormationState.Normal);
			this.ButtonCancelEdit.GetComponent<UIPlayAnimation>().Play(true, false);
		}));
	}

	public void OnClickFormationIcon(GameObject go)
	{
		FormationIcon component = go.GetComponent<FormationIcon>();
		// In Normal the clicked formation is loaded and highlighted, in Copy it becomes the
		// target, and in Edit a click does nothing.
		if (this.mState == FormationController.EFormationState.Normal)
		{
			this.ChangeTown(component.FormationId);
			this.ChooseFormationIcon(component.FormationId);
		}
		else
		{
			if (this.mState == FormationController.EFormationState.Copy)
			{
				this.CopyFormation(component.FormationId);
			}
		}
	}

	private void CopyFormation(int toID)
	{
		// Clicks on the shown slot or a locked slot are ignored, and an incomplete layout may not
		// overwrite the formation in use.
		if (this.mCurId != toID)
		{
			if (GameApp.FormationSystem.IsUnlocked(toID))
			{
				FormationUseState formationUseState = GameApp.FormationSystem.UseFormationState(toID);
				bool targetInUse = formationUseState == FormationUseState.Yes;
				if (targetInUse && GameApp.FormationSystem.UseFormationState(this.mCurId) == FormationUseState.Uncomplete)
				{
					GameApp.GameGui.AddTips(ETipsType.Formation_CannotCopyTip, new object[0]);
				}
				else
				{
					XTable xTable = new XTable();
					xTable["Key"] = "Formation_CopyConfirm";
					GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, xTable, new OnClickYes(delegate
					{
						GameApp.FormationSystem.CopyFormation(this.mCurId, toID);
						// Loading and selecting the target makes toID the shown formation.
						this.ChangeTown(toID);
						this.mScreenShots.GenScreenShots(toID);
						this.RefreshFormationIconColor(toID);
						this.ChooseFormationIcon(toID);
						this.SetState(FormationController.EFormationState.Normal);
						this.ButtonCancelEdit.GetComponent<UIPlayAnimation>().Play(true, false);
						this.RefreshFormationIcons();
					}));
				}
			}
		}
	}

	private void ChooseFormationIcon(int id)
	{
		for (int i = 0; i < this.FormationIcons.Length; i++)
		{
			this.FormationIcons[i].Choose.SetActive(this.FormationIcons[i].FormationId == id);
		}
	}

	private void CheckButton()
	{
		// Edit, copy and use follow the lock state of mCurId, and copy also hides when only one
		// slot is unlocked. The use sprite is grayed when the formation is in use or incomplete.
		bool unlocked = GameApp.FormationSystem.IsUnlocked(this.mCurId);
		this.ButtonEdit.gameObject.SetActive(unlocked);
		this.ButtonCopy.gameObject.SetActive(unlocked);
		this.ButtonCopyCancel.gameObject.SetActive(false);
		if (GameApp.FormationSystem.IsUnlockedOnlyOne())
		{
			this.ButtonCopy.gameObject.SetActive(false);
		}
		this.ButtonUse.gameObject.SetActive(unlocked);
		FormationUseState formationUseState = GameApp.FormationSystem.UseFormationState(this.mCurId);
		bool canUse = formationUseState != FormationUseState.Yes && formationUseState != FormationUseState.Uncomplete;
		UISprite componentInChildren = this.ButtonUse.GetComponentInChildren<UISprite>();
		if (componentInChildren != null)
		{
			if (canUse)
			{
				componentInChildren.atlas = GameGui.AtlasBack(componentInChildren.atlas);
			}
			else
			{
				componentInChildren.atlas = GameGui.AtlasToGray(componentInChildren.atlas);
			}
		}
	}

	private void RefreshFormationIcons()
	{
		for (int i = 0; i < this.FormationIcons.Length; i++)
		{
			this.FormationIcons[i].InitFormation(i);
		}
	}

	private void RefreshFormationIconColor(int id)
	{
		bool unlocked = GameApp.FormationSystem.IsUnlocked(id);
		// A locked slot's icon gets the alternate color; id indexes FormationIcons directly.
		this.FormationIcons[id].SetColor(!unlocked);
	}
}
