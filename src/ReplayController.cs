/*
 * Runs the panel shown while a recorded battle replays, and moves it through waiting, countdown
 * and hand-off phases. BeforeShow resets the phase flags, builds hero icons from the replay's
 * skill string and monster icons from the replay's unit list, and picks which recording label to
 * show. PresentData is then called repeatedly: it shows the home button once the battle player
 * first runs, updates the countdown while it runs, and opens the ReplayEnd panel a single time
 * after it stops. Leaving by the home button or back restores normal speed, opens the curtain with
 * its return targets, clears battle leftovers and discards any native recording.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReplayController : GuiController {
	public UISlider TimeSlider;
	public UILabel TimeText, ProgressValue;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	public UIButton ButtonGoHome;
	public ReplayHeroIcon HeroIconModel;
	public UITable TableHeroIcon;
	/// <summary>
	/// Holds the clones made by InitHeroSkills so the next call can destroy them; the HeroIconModel
	/// template itself is never added.
	/// </summary>
	private List<ReplayHeroIcon> mHeroIconModelList = new List<ReplayHeroIcon>();
	/// <summary>
	/// Set once the battle player is first seen running; without it a player that has not started
	/// yet would look like one that already finished.
	/// </summary>
	private bool mIsStart;
	/// <summary>
	/// Cleared when the end panel is opened, so later calls to PresentData do not open ReplayEnd
	/// again.
	/// </summary>
	private bool mIsPlay;
	private bool mIsAddSpeed;
	public UILabel mNativeRecordingLabel;
	public UILabel mGameRecordingLabel;

	/// <summary>
	/// Start runs once per component, so these click handlers are added a single time however often
	/// the panel is shown.
	/// </summary>
	private void Start() {
		this.StarShow1 = false;
		this.StarShow2 = false;
		this.StarShow3 = false;
		this.ButtonGoHome.onClick.Add(new EventDelegate(this.OnclickGoHome));
		this.Speed.onClick.Add(new EventDelegate(this.OnSpeedUp));
	}

	/// <summary>
	/// Puts the panel back in its waiting phase (not started, still playing, home button hidden) so
	/// each replay starts clean.
	/// </summary>
	public override void BeforeShow() {
		SpeedUpEffect.SetActive(false);
		GameApp.GameGui.OpenedUI(gameObject);
		this.mIsStart		= false;
		this.mIsPlay		= true;
		GameApp.PlayMusic("Music_Combat", true);
		this.ButtonGoHome.gameObject.SetActive(false);
		GameApp.GameWorld.CurrentTown.WorkerRun();
		// HeroSkills must not be null, because InitHeroSkills reads its Length.
		this.InitHeroSkills(GameApp.ReplaySystem.mPlayReplay.HeroSkills);
		this.UpdateSpeed(false);

		// True only when native replay is supported, the IsNativeReplayEnable setting is 0 and a
		// native recording is running; exactly one of the two labels is then shown.
		bool isNativeRecord = iOSReplayKitBridge.IsNativeReplaySupported() && LocalSaved.Instance.IsNativeReplayEnable == 0 && iOSReplayKitBridge.IsNativeRecording(); 
		if (null != mNativeRecordingLabel) {
			mNativeRecordingLabel.cachedGameObject.SetActive(isNativeRecord);	
		}
		if (null != mGameRecordingLabel) {
			mGameRecordingLabel.cachedGameObject.SetActive(!isNativeRecord);
		}
		// 初始化小兵信息
		InitMonsters();
	}

	public GameObject SpeedUpEffect;
	public UITable MonsterTable;

	/// <summary>
	/// Child 0 of MonsterTable is the template. Object.Destroy is deferred to the end of the frame,
	/// so childCount stays fixed while the old clones at index 1 and up are removed. For example,
	/// five units of which three are monsters give three clones at indices 1 to 3.
	/// </summary>
	public void InitMonsters() {
		if (MonsterTable.transform.childCount > 1)
			for (int i = 1; i < MonsterTable.transform.childCount; ++i) 
				GameObject.Destroy(MonsterTable.transform.GetChild(i).gameObject);
		
		List<MailBattleUnit> mailBattleUnits = GameApp.ReplaySystem.TranceAttackUnit();
		// With no units the table keeps only its template.
		if (null == mailBattleUnits || mailBattleUnits.Count == 0) return;
		List<MailBattleUnit> monsters = mailBattleUnits.Where(t => t.mUnitType == ECombatUnitType.Monster).ToList();
		for (int i = 0; i < monsters.Count(); ++i) { 
			GameObject clone = NGUITools.AddChild(MonsterTable.gameObject, MonsterTable.transform.GetChild(0).gameObject);
			ReplayMonsterIcon monsterIconModel = clone.GetComponent<ReplayMonsterIcon>();
			monsterIconModel.Init(monsters[i]);
			clone.SetActive(true); 
		}
		MonsterTable.repositionNow = true;
		MonsterTable.Reposition();
	}

	public override void PresentData(float elapsed) {
		//1 战斗开始
		if (!this.mIsStart && GameApp.BattleSystem.Player.IsRunning) {
			this.ButtonGoHome.gameObject.SetActive(true);
			this.mIsStart = true;
		}

		//2 战斗进行中
		if (this.mIsStart && GameApp.BattleSystem.Player.IsRunning) {
			// For example, Length 180 and Time 45 give 135 left, so the slider shows 0.75 and
			// empties as the replay runs. When timeLeft reaches 0 the slider and text keep their
			// last values.
			float timeLeft = GameApp.BattleSystem.Player.Length - GameApp.BattleSystem.Player.Time;
			float totalLength = (float)GameApp.BattleSystem.Player.Length;

			if (timeLeft > 0) {
				this.TimeSlider.value = timeLeft / totalLength;
				// Truncates the remaining time, so 135.7 is passed to GetTimeString as 135.
				int minute = (int)timeLeft;
				this.TimeText.text = GameWorld.GetTimeString(minute);
			}
		}
		//3 战斗结束
		else if (this.mIsStart && !GameApp.BattleSystem.Player.IsRunning && this.mIsPlay) {
			GameApp.GameGui.OpenUI(EUiPanel.ReplayEnd);
			GameApp.GameGui.CloseUI(EUiPanel.Replay);
			this.mIsPlay = false;
		}

		//设置摧毁度和星星个数
		this.ProgressValue.text = ((int)(GameApp.BattleSystem.DestoryPercent * 100)).ToString() + "%";
		this.ShowStarNum(GameApp.BattleSystem.Context.DestoryPercent);
	}

	public override void BeforeHidden() {
		GameApp.GameGui.ClosedUI(gameObject);
		GameApp.GameGui.CloseUI(EUiPanel.Replay);
	}

	public override bool ReturnBack() {
		this.OnclickGoHome();
		return true;
	}

	/// <summary>
	/// Each hero in the string is separated by '+' and has the form
	/// level-instanceId-skill-skill..., so "3-1021-5-7+2-1030" gives level 3 with id 1021 and
	/// skills [5, 7], then level 2 with id 1030 and no skills. A hero with fewer than two parts, or
	/// any part that is not a number, makes int.Parse throw. An empty string builds no icons.
	/// </summary>
	private void InitHeroSkills(string skillsStr) {
		foreach (var modle in this.mHeroIconModelList) {
			// The clone is detached before destroying it because Destroy is deferred; a clone
			// still under the table would be counted by this frame's Reposition.
			modle.transform.parent = null;
			GameObject.Destroy(modle.gameObject);
		}
		this.mHeroIconModelList.Clear();

		this.HeroIconModel.gameObject.SetActive(false);
		// Becomes false only when at least one hero carries a skill id, and this choice picks the
		// table's x position below.
		var isListNull = true;
		if (skillsStr.Length > 0) {
			var split = skillsStr.Split('+');
			foreach (var hero in split) {
				var arr = hero.Split('-');

				int level = int.Parse(arr[0]);
				int instanceId = int.Parse(arr[1]);

				var skillIds = new List<int>();
				for (int i = 2; i < arr.Length; i++) {
					isListNull = false;
					skillIds.Add(int.Parse(arr[i]));
				}

				// Each clone copies the template's parent, scale and local position, then
				// Reposition lays the clones out.
				var do_HeroIconModel = Object.Instantiate(this.HeroIconModel, this.HeroIconModel.transform.position,
					Quaternion.identity);
				do_HeroIconModel.transform.parent = this.HeroIconModel.transform.parent;
				do_HeroIconModel.transform.localScale = this.HeroIconModel.transform.localScale;
				do_HeroIconModel.transform.localPosition = this.HeroIconModel.transform.localPosition;
				do_HeroIconModel.InitHeroInfo(level, instanceId, skillIds);
				do_HeroIconModel.gameObject.SetActive(true);
				this.mHeroIconModelList.Add(do_HeroIconModel);
			}
			this.TableHeroIcon.Reposition();
		}

		if (!isListNull) {
			var pos = this.TableHeroIcon.transform.localPosition;
			this.TableHeroIcon.transform.localPosition = new Vector3(66f, pos.y, pos.z);
		}
		else {
			var pos = this.TableHeroIcon.transform.localPosition;
			this.TableHeroIcon.transform.localPosition = new Vector3(8f, pos.y, pos.z);
		}
	}

	private void UpdateSpeed(bool isAdd) {
		this.mIsAddSpeed = isAdd;

		GameApp.BattleSystem.Player.ReplayPlaySpeed(
			isAdd ? SpeedEnum.Double :
			SpeedEnum.Normal);
	}

	/// <summary>
	/// Restores normal playback speed. The curtain gets BackType Domain when the replayed battle
	/// was a domain battle and Worldmap otherwise.
	/// </summary>
	private void OnclickGoHome() {
		GameApp.BattleSystem.Player.ReplayPlaySpeed(SpeedEnum.Normal);

		XTable xTable = new XTable();
		xTable["BattleType"] = (int)BattleExpand.GoBackTypes.ReplayHome;
		xTable["BackType"] = (int)(GameApp.BattleSystem.ReplayBattleTpye == EBattleType.DomainBattle ? BattleExpand.GoBackTypes.Domain : BattleExpand.GoBackTypes.Worldmap);
		GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);

		BattleExpand.Instance.ClearDragon(); // 重置龙的挪移
		BattleExpand.Instance.ClearNeedDestoryObj(); // 重置需要销毁的物体
		//销毁boss出现战斗
		if (BattleExpand.Instance.WorldBossBornEffect != null)
			GameObject.Destroy(BattleExpand.Instance.WorldBossBornEffect);

		if (null != GameApp.BattleSystem.Context.Settlement) {
			GameApp.BattleSystem.Context.Settlement.BattleType = EBattleType.None;
		}

		// The recording is stopped and discarded whenever native replay is on, whether or not it
		// is recording now; failures are only logged.
		bool isNativeRecord = iOSReplayKitBridge.IsNativeReplaySupported() 
		                      && LocalSaved.Instance.IsNativeReplayEnable == 0;
		if (isNativeRecord) {
			try {
				Debug.Log("Replay: Stop and discard recording.");
				iOSReplayKitBridge.NativeStopAndDiscard();
			}
			catch (iOSReplayException e) {
				Debug.LogError(e.Message);
			}
		}
	}

	#region 两倍速 和 1倍速

	public UIButton Speed;

	/// <summary>
	/// SpeedUpEffect's active state is the toggle, and BeforeShow switches it off.
	/// </summary>
	private void OnSpeedUp() {
		if (!this.SpeedUpEffect.activeSelf) {
			this.SpeedUpEffect.SetActive(true);
			GameApp.DoubleSpeed();
		}
		else {
			this.SpeedUpEffect.SetActive(false);
			GameApp.NormalSpeed();
		}
	}

	private void OnclickSpeed() {
		this.UpdateSpeed(!this.mIsAddSpeed);
	}

	private bool StarShow1;
	private bool StarShow2;
	private bool StarShow3;

	/// <summary>
	/// Stars follow destruction: below 0.4 shows none, 0.4 up to 0.8 shows one, 0.8 up to 1.0 shows
	/// two, and exactly 1.0 shows three. Each flag lets its tier's SetActive calls run only once,
	/// so 0.55 on every call changes the stars on the first call only. Values below 0 or above 1
	/// match no branch.
	/// </summary>
	private void ShowStarNum(float n) {
		if (n < 0.4f && n >= 0 && !StarShow1) {
			this.StarShow1 = true;
			this.Star1.SetActive(false);
			this.Star2.SetActive(false);
			this.Star3.SetActive(false);
		}
		else if (n >= 0.4f && n < 0.8f && !StarShow2) {
			this.StarShow2 = true;
			this.Star1.SetActive(true);
			this.Star2.SetActive(false);
			this.Star3.SetActive(false);
		}
		else if (n >= 0.8f && n < 1.0f && !StarShow3) {
			this.StarShow3 = true;
			this.Star1.SetActive(true);
			this.Star2.SetActive(true);
			this.Star3.SetActive(false);
		}
		else if (n == 1.0f && !this.Star3.activeSelf) {
			this.Star1.SetActive(true);
			this.Star2.SetActive(true);
			this.Star3.SetActive(true);
		}
	}
	#endregion
}
