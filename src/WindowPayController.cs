/*
 * Sets up a payment chooser with store, PayPal, point card and quit buttons. The store, PayPal and
 * point card buttons and the back action each close the WindowPay panel. BeforeShow and
 * BeforeHidden are empty here, so, unlike the other windows, this one does not call OpenedUI or
 * ClosedUI on GameGui.
 */
using UnityEngine;

public class WindowPayController : GuiController
{
	public UITable TablePayList;
	public UIButton ButtonWPStore;
	public UIButton ButtonPaypal;
	public UIButton ButtonPointCard;
	public UIButton ButtonQuit;
	
	void Start()
	{
		ButtonWPStore.onClick.Add (new EventDelegate (OnclickWPStore));
		ButtonPaypal.onClick.Add (new EventDelegate (OnclickPaypal));
		ButtonPointCard.onClick.Add (new EventDelegate (OnclickPointCard));
		ButtonQuit.onClick.Add (new EventDelegate (OnclickQuit));
	}
	
	public override void BeforeShow()
	{
	}
	public override void BeforeHidden()
	{
	}
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowPay);
		return true;
	}
	
	void OnclickWPStore()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowPay);
	}
	void OnclickPaypal()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowPay);
	}
	void OnclickPointCard()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowPay);
	}
	void OnclickQuit()
	{
	}
}
