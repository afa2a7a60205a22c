/*
 * Feedback form. It shows the player's name (or "Anonymous" when there is no town) and sends the
 * text through UploadFeedback. After a send, a 10-second cooldown applies; PresentData enforces it
 * each frame by greying the send button and showing the remaining time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 意见反馈窗口
/// </summary>
public class FeedbackController : GuiController
{
	public UIButton ButtonSend;
	
	public UIInput InputValue;
	
	public UILabel PlayerName;

	public UILabel TextTime;
	
	public GameObject TextSend;
	
	public GameObject Tips;
	
	private int mSendTime;
	
	private bool mIsCanSend;
	
	private int mSendTimeCD = 10;

	private string mDefaltContent = string.Empty;

	private List<UIPlayAnimation> mAnimations = new List<UIPlayAnimation> ();

	private void Start ()
	{
		ButtonSend.onClick.Add (new EventDelegate (OnclickSend));

		// The button's UIPlayAnimation components are disabled so they play only when OnclickSend
		// starts them after a send.
		foreach (UIPlayAnimation animation in ButtonSend.GetComponents<UIPlayAnimation>()) {
			mAnimations.Add (animation);
			animation.enabled = false;
		}
	}
	
	public override void BeforeShow ()
	{
		GameApp.GameGui.OpenedUI (this.gameObject);

		if(GameApp.GameWorld.PlayerTown != null)
		{
			PlayerName.text = GameApp.GameWorld.PlayerTown.NickName;
		}
		else
		{
			PlayerName.text = "Anonymous";
		}

		Tips.SetActive (false);

		// The first show stores the input's initial text as the default; later shows restore it.
		// Sending treats that default like empty input.
		if (mDefaltContent.Length == 0) {
			mDefaltContent = InputValue.value;
		} else {
			InputValue.value = mDefaltContent;
		}

		InputValue.onChange.Add (new EventDelegate (OnChangeContent));
	}
	
	public override void PresentData (float elapsed)
	{
		// Example: sent at 100, now 104 gives 4 < 10, so it shows 6 seconds and blocks sending;
		// from 110 on, sending is allowed again.
		if (GameApp.GameSystemTime - mSendTime < mSendTimeCD) {
			TextTime.transform.parent.gameObject.SetActive (true);
			TextTime.text = GameWorld.GetTimeString (mSendTimeCD - (GameApp.GameSystemTime - mSendTime), false);
			ButtonSend.GetComponent<UISprite> ().atlas = GameGui.AtlasToGray (ButtonSend.GetComponent<UISprite> ().atlas);
			mIsCanSend = false;
			TextSend.SetActive (false);
		} else {
			TextTime.transform.parent.gameObject.SetActive (false);
			ButtonSend.GetComponent<UISprite> ().atlas = GameGui.AtlasBack (ButtonSend.GetComponent<UISprite> ().atlas);
			mIsCanSend = true;
			TextSend.SetActive (true);
		}


	}
	
	public override void BeforeHidden ()
	{
		GameApp.GameGui.ClosedUI (this.gameObject);
	}
	
	public override bool ReturnBack ()
	{
		GameApp.GameGui.CloseUI (EUiPanel.Feedback);
		
		return true;
	}
	
	private void OnclickSend ()
	{
		if (mIsCanSend) {
			
			// Empty or default text shows the tip instead of sending. A successful send records
			// the time, plays the button animations and clears the input.
			if (InputValue.value.Length == 0 || InputValue.value.Equals (mDefaltContent)) {
				Tips.SetActive (true);
				return;
			}
			GameApp.WWWFileHandle.UploadFeedback (PlayerName.text, GameApp.AccountSystem.mAccountId.ToString (), InputValue.value);
			mSendTime = GameApp.GameSystemTime;
			foreach (UIPlayAnimation animation in mAnimations) {
				animation.Play (true);
			}
			InputValue.value = string.Empty;
		} else {
			GameApp.GameGui.AddTips (ETipsType.WaitMore);
		}
	}

	void OnChangeContent ()
	{
		// Any edit hides the empty-content tip.
		Tips.SetActive (false);
	}
}
