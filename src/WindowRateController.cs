/*
 * Asks the player to rate the game. It shows the crystal reward returned by the "RateCrystal"
 * function, plus an award panel when GameGui.mIsShowRateAward is set. Never records a decline,
 * marks the town as rated and saves NeverRate, while Later and back only close. Rate opens the
 * rating URL, grants the crystals locally, records the action and sends a Praise request carrying
 * the same amount as a gift.
 */
using UnityEngine;

public class WindowRateController : GuiController
{
	public UIButton ButtonNever;
	public UIButton ButtonLater;
	public UIButton ButtonRate;

	public UILabel LabelNumber;

	public GameObject AwardPanel;

	void Start()
	{
		ButtonNever.onClick.Add (new EventDelegate (OnclickNever));
		ButtonLater.onClick.Add (new EventDelegate (OnclickLater));
		ButtonRate.onClick.Add (new EventDelegate (OnclickRate));
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);

		double rate = (double)GameApp.InvokeFunction("RateCrystal");

		// The double is truncated, so 12.7 shows as 12. OnclickRate truncates the same way for the
		// grant and the gift amount.
		LabelNumber.text = (int)rate + "";

		if (GameApp.GameGui.mIsShowRateAward)
		{
			AwardPanel.SetActive(true);
		}
		else
		{
			AwardPanel.SetActive(false);
		}
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
	}
	public override bool ReturnBack()
	{
		OnclickLater();
		return true;
	}
	
	void OnclickNever()
	{
		GameApp.GameWorld.AddRecordAction(ERecordAction.Rate, 0);

		GameApp.GameWorld.PlayerTown.mIsRate = true;
		GameApp.GameGui.CloseUI(EUiPanel.WindowRate);

		LocalSaved.Instance.NeverRate = 1;
		LocalSaved.Instance.SavedFile();
	}

	void OnclickLater()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowRate);
	}

	void OnclickRate()
	{
		Application.OpenURL(CommonSettings.RateURL);

		GameApp.GameWorld.mIsRate = true;
			
		// The function is invoked again instead of reusing the shown value, so the grant uses what
		// it returns at click time.
		double rate = (double)GameApp.InvokeFunction("RateCrystal");

		GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Crystal, (int)rate, true, "rate_reward");

		GameApp.GameWorld.AddRecordAction(ERecordAction.Rate, 1);
		
		GameApp.GameWorld.PlayerTown.mIsRate = true;
		GameApp.GameGui.CloseUI(EUiPanel.WindowRate);

		System.Collections.Generic.List<SprotoType.common.GiftReward> giftList = new System.Collections.Generic.List<SprotoType.common.GiftReward>();
		SprotoType.common.GiftReward giftgold = new SprotoType.common.GiftReward();
		giftgold.type = 2;
		giftgold.amount = (long)rate;
		giftList.Add(giftgold);
		
		SprotoType.Praise.request request = new SprotoType.Praise.request();
		request.gifts = giftList;
		// The checksum is generated after AddResources has run.
		request.checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum();
		GameApp.SendToServer(request, Protocol.Praise.Tag);
	}
}
