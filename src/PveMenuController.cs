/*
 * Drives the PvE map menu: Start wires the button clicks, BeforeShow refreshes values that change
 * between visits (medal, activity levels, match cost, multiplayer button), and PresentData updates
 * per-frame values (hearts, activity countdowns, troop count). Click handlers mostly open other
 * panels through GameApp.GameGui.OpenUI, often passing parameters in an XTable. Several entry
 * points first require the town to have monsters or battle heroes. State is read from
 * GameApp.GameWorld.PlayerTown and GameApp.ActivitiesSystem; the controller itself keeps only a
 * cached palace level, match cost and last heart count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PveMenuController : GuiController
{
	public UILabel MedalValue;

	public UISprite MedalDan;

	public UILabel LabelTrainNumber;

	public UIButton ButtonTrainAdd;

	public UIButton ButtonBackHome;

	public UIButton ButtonFindNew;

	public UIButton ButtonFriends;

	public UIButton ButtonAddHeart;

	public UILabel ExtraHeart;

	public UILabel TextMax;

	public UILabel TimeLeft;

	public GameObject Heart_1;

	public GameObject Heart_2;

	public GameObject Heart_3;

	public GameObject Heart_4;

	public GameObject Heart_5;

	public UIButton ButtonCastleIntrude;

	public UILabel LabelCastleIntrudeTimeLeft;

	public UILabel LabelCastleIntrudeLevel;

	public UIButton ButtonChallengeJim;

	public UILabel LabelChallengeJimTimeLeft;

	public UILabel LabelChallengeJimLevel;

	public UIButton ButtonSamHero;

	public UILabel LableSamHeroLevel;

	public UILabel LabelSamHeroTime;

	public UIButton ButtonWorldBoss;

	public UILabel LabelWorldBossTimeLeft;

	public UIButton ButtonAttack;

	public UILabel LabelCostValue;

	/// <summary>
	/// Palace level for which mCostValue and the cost label were last computed; starts at 0, so the
	/// first BeforeShow with any other level fills them.
	/// </summary>
	private int mCurrentLevel;

	/// <summary>
	/// Gold cost cached from GameWorld.FindMachCost; BeforeShow uses it to colour the cost label.
	/// </summary>
	private int mCostValue;

	/// <summary>
	/// Starts at -1 so the first PresentData call never matches a real heart count and always runs
	/// InitHeart.
	/// </summary>
	private int mBeforHearNumber = -1;

	public GameObject CastleIntrude;

	public GameObject Multiplayer;

	/// <summary>
	/// True until the first BeforeHidden, so the friends-button check in BeforeShow only acts on
	/// later shows.
	/// </summary>
	private bool isFristIn = true;

	private void Start()
	{
		// Registers each click handler once for the lifetime of this component; BeforeShow and
		// PresentData only change visibility and text.
		ButtonTrainAdd.onClick.Add(new EventDelegate(OnclickTrainAdd));
		ButtonAddHeart.onClick.Add(new EventDelegate(OnclickAddHeart));
		ButtonBackHome.onClick.Add(new EventDelegate(OnclickBackHome));
		ButtonFindNew.onClick.Add(new EventDelegate(OnclickFindNew));
		ButtonFriends.onClick.Add(new EventDelegate(OnclickFriends));
		ButtonCastleIntrude.onClick.Add(new EventDelegate(OnclickCastleIntrude));
		ButtonAttack.onClick.Add(new EventDelegate(OnclickAttack));
		ButtonChallengeJim.onClick.Add(new EventDelegate(OnclickChallengeJim));
		ButtonSamHero.onClick.Add(new EventDelegate(OnclickSamHero));
		ButtonWorldBoss.onClick.Add(new EventDelegate(OnClickWroldBoss));
	}

	public override void BeforeShow()
	{
		// On shows after the first one, turns the friends button back on if it is inactive.
		if (!ButtonFriends.gameObject.activeSelf && !isFristIn)
		{
			ButtonFriends.gameObject.SetActive(true);
			isFristIn = false;
		}
		GameApp.GameGui.OpenedUI(base.gameObject);
		GameApp.GameGui.OpenUI(EUiPanel.Chat);
		// Activity button visibility is set here for the first frame and then refreshed every
		// frame in PresentData.
		ButtonCastleIntrude.gameObject.SetActive(GameApp.ActivitiesSystem.CastleIntrude.mIsOpen);
		LabelCastleIntrudeLevel.text = GameApp.ActivitiesSystem.CastleIntrude.mCurrentLevel.ToString();
		LabelChallengeJimLevel.text = GameApp.ActivitiesSystem.ChallengeJim.mCurrentLevel.ToString();
		LableSamHeroLevel.text = GameApp.ActivitiesSystem.SamHeroTreasure.CurrentLevel.ToString();
		// Compares gold against mCostValue as cached so far; the refresh for a changed palace
		// level happens below this line.
		LabelCostValue.color = ((!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Gold, mCostValue)) ? CommonSettings.ColorLess : Color.white);
		MedalValue.text = GameApp.GameWorld.PlayerTown.Medal.ToString();
		MedalDan.atlas = GameGui.NGUIBig2;
		// The sprite name is "medal" followed by the dan info that MedalDanSystem returns for the
		// current medal count.
		MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(GameApp.GameWorld.PlayerTown.Medal);
		// Recomputes the cost only when the palace level changed; for example, a level going from
		// 3 to 4 runs FindMachCost(4), then updates the label and both caches.
		if (mCurrentLevel != GameApp.GameWorld.PlayerTown.PalaceLevel)
		{
			mCurrentLevel = GameApp.GameWorld.PlayerTown.PalaceLevel;
			int cost = GameWorld.FindMachCost(GameApp.GameWorld.PlayerTown.PalaceLevel);
			LabelCostValue.text = cost.ToString();
			mCostValue = cost;
		}
		CheckMultiplayerVisible();
	}

	public IEnumerator ShowRankIcon()
	{
		yield return new WaitForSeconds(6f);
		ButtonFriends.gameObject.SetActive(true);
	}

	public override void PresentData(float elapsed)
	{
		// Nothing is updated until the player town exists.
		Town playerTown = GameApp.GameWorld.PlayerTown;
		if (playerTown == null)
		{
			return;
		}
		// Three heart displays: 7 hearts shows " +2", exactly 5 shows the max text, and under 5
		// shows the refill countdown from mHeartTimeLeft, truncated to an int.
		if (playerTown.HeartNumber > 5)
		{
			ExtraHeart.gameObject.SetActive(true);
			TextMax.gameObject.SetActive(false);
			TimeLeft.gameObject.SetActive(false);
			ExtraHeart.text = " +" + (playerTown.HeartNumber - 5);
		}
		else if (playerTown.HeartNumber == 5)
		{
			ExtraHeart.gameObject.SetActive(false);
			TextMax.gameObject.SetActive(true);
			TimeLeft.gameObject.SetActive(false);
		}
		else
		{
			ExtraHeart.gameObject.SetActive(false);
			TextMax.gameObject.SetActive(false);
			TimeLeft.gameObject.SetActive(true);
			TimeLeft.text = GameWorld.GetTimeString((int)playerTown.mHeartTimeLeft, false);
		}
		// Runs InitHeart only when the count changed, so the five heart objects aren't toggled
		// every frame.
		if (mBeforHearNumber != playerTown.HeartNumber)
		{
			InitHeart(playerTown.HeartNumber);
		}
		mBeforHearNumber = playerTown.HeartNumber;
		// Each activity follows the same pattern: while open, show its button and countdown;
		// otherwise hide the button.
		if (GameApp.ActivitiesSystem.CastleIntrude.mIsOpen)
		{
			LabelCastleIntrudeTimeLeft.text = GameWorld.GetTimeString((int)GameApp.ActivitiesSystem.CastleIntrude.mTimeLeft, false);
			ButtonCastleIntrude.gameObject.SetActive(true);
		}
		else
		{
			ButtonCastleIntrude.gameObject.SetActive(false);
		}
		if (GameApp.ActivitiesSystem.ChallengeJim.mIsOpen)
		{
			LabelChallengeJimTimeLeft.text = GameWorld.GetTimeString((int)GameApp.ActivitiesSystem.ChallengeJim.mTimeLeft, false);
			ButtonChallengeJim.gameObject.SetActive(true);
		}
		else
		{
			ButtonChallengeJim.gameObject.SetActive(false);
		}
		if (GameApp.ActivitiesSystem.SamHeroTreasure.IsOpen)
		{
			LabelSamHeroTime.text = GameWorld.GetTimeString(GameApp.ActivitiesSystem.SamHeroTreasure.TimeLeft, false);
			ButtonSamHero.gameObject.SetActive(true);
		}
		else
		{
			ButtonSamHero.gameObject.SetActive(false);
		}
		if (GameApp.ActivitiesSystem.ChallengeWorldBoss.IsOpen)
		{
			LabelWorldBossTimeLeft.text = GameWorld.GetTimeString(GameApp.ActivitiesSystem.ChallengeWorldBoss.ActivityEndTimeLeft, false);
			ButtonWorldBoss.gameObject.SetActive(true);
		}
		else
		{
			ButtonWorldBoss.gameObject.SetActive(false);
		}
		// Shows current over maximum population, e.g. "12/30".
		LabelTrainNumber.text = playerTown.MonsterPopula + "/" + GameApp.GameWorld.PlayerTown.MaxCapacityPopulation;
	}

	public override void BeforeHidden()
	{
		isFristIn = false;
		GameApp.GameGui.ClosedUI(base.gameObject);
	}

	public override bool ReturnBack()
	{
		// Back is ignored while a story is running, yet the method still returns true.
		if (!StoryController.mIsStorying)
		{
			OnclickBackHome();
		}
		return true;
	}

	/// <summary>
	/// Activates hearts 1 through number and deactivates the rest. For example, 3 turns on Heart_1
	/// to Heart_3 and turns off 4 and 5; any value of 5 or more shows all five, and 0 or less shows
	/// none.
	/// </summary>
	private void InitHeart(int number)
	{
		if (number >= 5)
		{
			Heart_5.SetActive(true);
		}
		else
		{
			Heart_5.SetActive(false);
		}
		if (number >= 4)
		{
			Heart_4.SetActive(true);
		}
		else
		{
			Heart_4.SetActive(false);
		}
		if (number >= 3)
		{
			Heart_3.SetActive(true);
		}
		else
		{
			Heart_3.SetActive(false);
		}
		if (number >= 2)
		{
			Heart_2.SetActive(true);
		}
		else
		{
			Heart_2.SetActive(false);
		}
		if (number >= 1)
		{
			Heart_1.SetActive(true);
		}
		else
		{
			Heart_1.SetActive(false);
		}
	}

	private void OnclickTrainAdd()
	{
		// Does nothing without a barracks; otherwise it leaves the PvE map for the main menu,
		// selects the first barracks and opens the base battle preparation.
		if (GameApp.GameWorld.PlayerTown.Barracks.Count > 0)
		{
			GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
			GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
			GameApp.GuildSystem.PveLevelManager.HidePveLevel();
			GameApp.GameGui.OpenDynamicPanel();
			Barracks facility = GameApp.GameWorld.PlayerTown.Barracks[0];
			GameApp.GameGui.SetCholiseFacilityActive(facility);
			GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Base, 0);
		}
	}

	private void OnclickCrystal()
	{
		// Opens the Build panel with BuildType 1; OnclickAddHeart does the same with BuildType 5.
		XTable xTable = new XTable();
		xTable["BuildType"] = 1;
		GameApp.GameGui.OpenUI(EUiPanel.Build, xTable);
	}

	private void OnclickAddHeart()
	{
		XTable xTable = new XTable();
		xTable["BuildType"] = 5;
		GameApp.GameGui.OpenUI(EUiPanel.Build, xTable);
	}

	private void OnclickBackHome()
	{
		// Skipped while the curtain map is already open, so repeated clicks don't destroy the PvE
		// map twice or stack curtains.
		if (!GameApp.GameGui.IsOpenUi(EUiPanel.CurtainMap))
		{
			Debug.Log("OnclickBackHome:" + NGController.CanRay);
			GameApp.GuildSystem.PveLevelManager.DestoryPveMap();
			XTable xTable = new XTable();
			xTable["BattleType"] = 16;
			xTable["BackType"] = 1;
			GameApp.GameGui.OpenUI(EUiPanel.CurtainMap, xTable);
		}
	}

	private void OnclickFindNew()
	{
		GameApp.GuildSystem.PveLevelManager.CameraToCurrentProcess();
	}

	private void OnclickFriends()
	{
		XTable xTable = new XTable();
		// The Rank panel gets Type 1 on the WP_WFK channel and 2 on any other.
		if (CommonSettings.ServerType == EChannelType.WP_WFK)
		{
			xTable["Type"] = 1;
		}
		else
		{
			xTable["Type"] = 2;
		}
		GameApp.GameGui.OpenUI(EUiPanel.Rank, xTable);
	}

	private void OnclickCastleIntrude()
	{
		// Entering needs at least one monster or one battle hero; otherwise the no-monster window
		// opens. The world boss handler and SureFind use the same check.
		if (GameApp.GameWorld.PlayerTown.MonsterPopula == 0 && GameApp.GameWorld.PlayerTown.GetBattleHero().Count == 0)
		{
			GameApp.GameGui.OpenUI(EUiPanel.WindowNoMonster);
		}
		else
		{
			GameApp.ActivitiesSystem.CastleIntrude.OnEnterCastleIntrude();
		}
	}

	private void OnclickChallengeJim()
	{
		if (GameApp.GameWorld.PlayerTown.MonsterPopula == 0 && GameApp.GameWorld.PlayerTown.GetBattleHero().Count == 0)
		{
			GameApp.GameGui.OpenUI(EUiPanel.WindowNoMonster);
		}
		else
		{
			GameApp.ActivitiesSystem.ChallengeJim.OnEnterChallengeJim();
		}
	}

	private void OnclickSamHero()
	{
		// This activity instead requires at least one hero and shows a tip when there is none.
		if (GameApp.GameWorld.PlayerTown.Heroes.Count == 0)
		{
			GameApp.GameGui.AddTips(ETipsType.HeroAdventure_Unready);
		}
		else
		{
			GameApp.GameGui.OpenUI(EUiPanel.ActivityCastleIntrude3);
		}
	}

	private void OnClickWroldBoss()
	{
		if (GameApp.GameWorld.PlayerTown.MonsterPopula == 0 && GameApp.GameWorld.PlayerTown.GetBattleHero().Count == 0)
		{
			GameApp.GameGui.OpenUI(EUiPanel.WindowNoMonster);
		}
		else
		{
			GameApp.GameGui.OpenUI(EUiPanel.ActivityWorldBoss);
		}
	}

	private void OnclickAttack()
	{
		// Ignored while NGController.mIsNGing is set. With an active shield, the shield window
		// gets this method as its yes callback, so confirming runs all the checks again.
		if (!NGController.mIsNGing)
		{
			if (GameApp.GameWorld.PlayerTown.ProtectStartTime != 0)
			{
				GameApp.GameGui.OpenUI(EUiPanel.WindowShieldIsActive, null, new OnClickYes(OnclickAttack));
				return;
			}
			// Recomputes the cost from the palace level rather than using mCostValue. With enough
			// gold it searches at once; otherwise the crystal window receives the cost and calls
			// SureFind on confirmation.
			int cost = GameWorld.FindMachCost(GameApp.GameWorld.PlayerTown.PalaceLevel);
			if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Gold, cost))
			{
				SureFind();
				return;
			}
			XTable xTable = new XTable();
			xTable["Type"] = 1;
			xTable["Gold"] = cost;
			xTable["Action"] = 1;
			xTable["TemplateId"] = 0;
			GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, xTable, new OnClickYes(SureFind));
		}
	}

	private void SureFind()
	{
		// Repeats the troop check because this method is also reached through the crystal window's
		// callback.
		if (GameApp.GameWorld.PlayerTown.MonsterPopula == 0 && GameApp.GameWorld.PlayerTown.GetBattleHero().Count == 0)
		{
			GameApp.GameGui.OpenUI(EUiPanel.WindowNoMonster);
			return;
		}
		XTable xTable = new XTable();
		xTable["BattleType"] = 1;
		GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);
	}

	/// <summary>
	/// Hides Multiplayer only while NGController.mIsLoadOver is false and the guide PvE level isn't
	/// cleared. For example, with guide level 5: process 4 hides it, process 5 with saved GuidePve
	/// 4 hides it, and process 5 with saved 5 shows it. A null Multiplayer is skipped.
	/// </summary>
	private void CheckMultiplayerVisible()
	{
		bool visible = true;
		int currentProcess = PveLevelManager.Instances.CurrentProcess;
		int guidePveLevel = GameApp.msInstance.GetNGController().GetGuidePveLevel();
		if (!NGController.mIsLoadOver)
		{
			if (currentProcess < guidePveLevel)
			{
				visible = false;
			}
			if (currentProcess == guidePveLevel && LocalSaved.Instance.GuidePve < currentProcess)
			{
				visible = false;
			}
		}
		if (Multiplayer != null)
		{
			Multiplayer.SetActive(visible);
		}
	}
}
