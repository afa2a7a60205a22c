/*
 * Shows the result screen after a replay ends, with the final destruction percent and stars, plus
 * replay, home and save-video buttons. BeforeShow clears the star flags so the result is drawn
 * again on each showing. When native recording is enabled, the replay button starts a recording
 * first and restarts the replay only in the recording-start callback, with a waiting overlay up in
 * between. The home button clears battle leftovers and discards the recording, and save-video
 * stops it and hides itself.
 */
using UnityEngine;

public class ReplayEndController : GuiController {
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;

	public UILabel ProgressValue;
	public UIButton ButtonReplay;
	public UIButton ButtonGoHome;
	public UIButton mSaveVideoButton;

	private bool StarShow1;
	private bool StarShow2;
	private bool StarShow3;


	/// <summary>
	/// The save-video handler is added only on devices with native replay; BeforeShow decides on
	/// each showing whether the button is visible.
	/// </summary>
	private void Start() {
		this.StarShow1 = false;
		this.StarShow2 = false;
		this.StarShow3 = false;

		this.ButtonReplay.onClick.Add(new EventDelegate(this.OnclickReplay));
		this.ButtonGoHome.onClick.Add(new EventDelegate(this.OnclickGoHome));

		bool isNativeRecord = iOSReplayKitBridge.IsNativeReplaySupported();
		if (isNativeRecord && null != mSaveVideoButton) {
			mSaveVideoButton.onClick.Add(new EventDelegate(this.OnClickSaveVideo));
		}
	}

	public override void BeforeShow() {
		//添加星星数量
		this.StarShow1 = false;
		this.StarShow2 = false;
		this.StarShow3 = false;
		// A destroyed enemy palace counts as full destruction: the label reads "100%" and
		// ShowStarNum(1) shows three stars, whatever the stored percent is.
		if (GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed) {
			this.ProgressValue.text = 100 + "%";
			this.ShowStarNum(1);
		}
		else {
			// For example, 0.83 gives "83%" and two stars.
			this.ProgressValue.text = (int)(GameApp.BattleSystem.Context.DestoryPercent * 100) + "%";
			this.ShowStarNum(GameApp.BattleSystem.Context.DestoryPercent);
		}

		// The save-video button is visible only while a native recording is running.
		bool isNativeRecord = iOSReplayKitBridge.IsNativeReplaySupported() 
		                      && LocalSaved.Instance.IsNativeReplayEnable == 0
		                      && iOSReplayKitBridge.IsNativeRecording(); 
		Debug.Log("Replay: current active save video button result:" + isNativeRecord);
		ActiveSaveVideoButton(isNativeRecord);
	}

	public override bool ReturnBack() {
		this.OnclickGoHome();
		return true;
	}

	/// <summary>
	/// The waiting overlay is closed either in the recording-start callback, after the replay
	/// restarts, or in the catch if StartNativeRecording throws. The callback ignores its argument.
	/// </summary>
	private void OnclickReplay() {
		var isNativeRecord =
			iOSReplayKitBridge.IsNativeReplaySupported() && LocalSaved.Instance.IsNativeReplayEnable == 0;
		if (isNativeRecord) {
			try {
				GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
				iOSReplayKitBridge.StartNativeRecording((x) => {
					Debug.Log("Replay: Recording start handle, now start replay.");
					StartReplay();
					GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
				}, true);
			}
			catch (iOSReplayException e) {
				Debug.LogError(e.Message);
				GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
			}
		}
		else {
			StartReplay();
		}
	}

	/// <summary>
	/// Tears down more than the in-replay home button does: it destroys all monsters and effect
	/// prefabs and calls ShakeCtl(true). It also opens the curtain with BattleType HomeIsland.
	/// </summary>
	private void OnclickGoHome() {
		Monster.DestroyAll();

		XTable xTable = new XTable();
		xTable["BattleType"] = (int)BattleExpand.GoBackTypes.HomeIsland;
		xTable["BackType"] =(int)(GameApp.BattleSystem.ReplayBattleTpye == EBattleType.DomainBattle ? BattleExpand.GoBackTypes.Domain : BattleExpand.GoBackTypes.Worldmap);
		GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);

		BattleExpand.Instance.ShakeCtl(true);
		BattleExpand.Instance.ClearDragon(); // 重置龙的挪移
		BattleExpand.Instance.ClearNeedDestoryObj(); // 重置需要销毁的物体
		//销毁boss出现战斗
		if (BattleExpand.Instance.WorldBossBornEffect != null)
			GameObject.Destroy(BattleExpand.Instance.WorldBossBornEffect);

		EffectControl.Instance.DestoryEffectPrefabs();
		if (null != GameApp.BattleSystem.Context.Settlement) {
			GameApp.BattleSystem.Context.Settlement.BattleType = EBattleType.None;
		}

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

	//添加星星显示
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
		else if (n == 1.0f && !StarShow3) {
			this.Star1.SetActive(true);
			this.Star2.SetActive(true);
			this.Star3.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the curtain in Replay mode and closes this panel.
	/// </summary>
	private void StartReplay() {
		Monster.DestroyAll();
		XTable xTable = new XTable();
		xTable["BattleType"] = (int)BattleExpand.GoBackTypes.Replay;
		GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);

		//关闭回放界面
		GameApp.GameGui.CloseUI(EUiPanel.ReplayEnd);

		BattleExpand.Instance.ShakeCtl(true);
	}

	private void ActiveSaveVideoButton(bool active) {
		if (null != mSaveVideoButton) {
			mSaveVideoButton.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Acts only while a recording is running. The button is hidden and the overlay closed only
	/// when the stop callback arrives, and the overlay is also closed if the call throws.
	/// </summary>
	private void OnClickSaveVideo() {
		bool isNativeRecord = iOSReplayKitBridge.IsNativeReplaySupported() 
		                      && LocalSaved.Instance.IsNativeReplayEnable == 0; 
		if (isNativeRecord) {
			try {
				if (iOSReplayKitBridge.IsNativeRecording()) {
					GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
					iOSReplayKitBridge.StopNativeRecording((x) => {
						ActiveSaveVideoButton(false);
						GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
					});
				}
			}
			catch (iOSReplayException e) {
				Debug.LogError(e.Message);
				GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
			}
		}
	}
}
