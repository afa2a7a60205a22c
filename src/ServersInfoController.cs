/*
 * Shows the message stored in the "OopsCode" attribute. When the panel was opened with a "Reload"
 * attribute, it reloads the level as it hides.
 */
using UnityEngine;

/// <summary>
/// Servers info UI, all-in-one locale window problem and loading error handle.
/// </summary>
public class ServersInfoController : GuiController
{
	public UILabel _text_label;
	public UIButton _close_button;

	/// <summary>
	/// Set on each BeforeShow and read in BeforeHidden, so it applies only to the current showing.
	/// </summary>
	private bool mReload;

	void Start()
	{
		if (null != _close_button)
		{
			_close_button.onClick.Add(new EventDelegate(() =>
				{
				}));
		}
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(this.gameObject);
		string text = Attribute.String("OopsCode");
		SetText(text);
		mReload = Attribute.Contains("Reload");
	}

	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(this.gameObject);
		if (mReload)
		{
			GameApp.ReloadLevel();
		}
	}

	/// <summary>
	/// Returns true without closing anything itself.
	/// </summary>
	public override bool ReturnBack()
	{
		return true;
	}

	public void SetText(string s)
	{
		if (null != _text_label)
		{
			_text_label.text = s;
		}
	}
}
