/*
 * Quest panel that plays its "New" or "Complete" animation through InitInfo and sets a playing
 * flag. Each frame, PresentData clears that flag once the Animation component stops, but only
 * after either town reports that its initialisation is finished.
 */
using UnityEngine;

public class DailyQuestController : GuiController {
	public UISprite Icon;
	public UILocalize Direction;
	public UISlider ProgressBar;
	public UILabel ProgressValue;

	public UILabel MeatValue;
	public UILabel GoldValue;
	public UILabel CrystalValue;
	public UILabel ExpValue;

	public GameObject NewGet;
	public GameObject Complete;

	private bool mIsStartPlay = false;

	/// <summary>
	/// Returns early while either town is missing, so the flag stays set until both towns exist.
	/// </summary>
	public override void PresentData (float elapsed)
	{
		if (GameApp.GameWorld.PlayerTown == null || GameApp.GameWorld.CurrentTown == null){
			return;
		}

		if (GameApp.GameWorld.PlayerTown.mIsInitOver || GameApp.GameWorld.CurrentTown.mIsInitOver){
			if (mIsStartPlay){
				if (!this.GetComponent<Animation>().isPlaying){
					mIsStartPlay = false;
				}
			}
		}
	}

	public override bool ReturnBack ()
	{
		GameApp.GameGui.CloseUI (EUiPanel.DailyQuest);
		return true;
	}

	private void InitInfo(int id,bool isNew)
	{
		if(isNew)
		{
			this.GetComponent<Animation>().PlayQueued("New",QueueMode.PlayNow);
		}
		else
		{
			this.GetComponent<Animation>().PlayQueued("Complete",QueueMode.PlayNow);
		}
		mIsStartPlay = true;
	}
}
