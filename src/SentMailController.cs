/*
 * Builds a mail from the form fields and sends it to the server as a CS_MAIL packet. Start wires
 * the send button, BeforeShow and BeforeHidden register the panel with GameGui, and ReturnBack
 * closes the SentMail panel.
 */
using UnityEngine;

public class SentMailController : GuiController
{
	public UIToggle ToAll;
	public UIToggle ToLive;
	public UILabel Receiver;
	public UILabel Title;
	public UILabel Content;
	public UILabel Gold;
	public UILabel Meat;
	public UILabel Crystal;
	public UILabel Heat;
	public UILabel Blood1;
	public UILabel Blood2;
	public UILabel Blood3;
	public UILabel Blood4;
	public UILabel Spirite;
	public UILabel SendName;
	public UIButton ButtonSend;

	void Start()
	{
		ButtonSend.onClick.Add(new EventDelegate(OnclickSendMail));
	}
	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
	}
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.SentMail);
		return true;
	}

	void OnclickSendMail()
	{
		XTable data = new XTable();
		// The send type is 0 when neither toggle is on, 1 for ToAll and 2 for ToLive; ToLive wins
		// if both are on because it is checked last.
		int type = 0;
		if (ToAll.value)
		{
			type = 1;
		}
		if (ToLive.value)
		{
			type = 2;
		}
		string goldStr = Gold.text.Trim();
		string meatStr = Meat.text.Trim();
		string crystalStr = Crystal.text.Trim();
		string heatStr = Heat.text.Trim();

		data["SendType"] = type;
		// Receiver is trimmed, but Title and Content are sent exactly as typed.
		data["Receivers"] = Receiver.text.Trim();
		data["Title"] = Title.text;
		data["Content"] = Content.text;
		// An empty field sends 0, and any other text goes through int.Parse.
		data["Gold"] = goldStr.Length > 0 ? int.Parse(goldStr) : 0;
		data["Meat"] = meatStr.Length > 0 ? int.Parse(meatStr) : 0;
		data["Crystal"] = crystalStr.Length > 0 ? int.Parse(crystalStr) : 0;
		data["Heart"] = heatStr.Length > 0 ? int.Parse(heatStr) : 0;
		// monsters
		data["Monsters0"] = string.Empty;
		data["Sender1"] = SendName.text;
		GameApp.SendServerXtable(data.ToObject<CS_MAIL>(), ECaslteProtoID.PT_CS_MAIL);
	}
}
