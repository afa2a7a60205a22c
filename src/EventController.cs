/*
 * Activity notice panel. On first show it clones EventIconModel once per ActivityNotice, lays the
 * icons out in TableEvent and selects the first; later shows keep the existing icons. Selecting an
 * icon fills the title, content, progress rows, countdown, link button and big image, and
 * registers load callbacks for images not yet loaded. PresentData updates the countdown each
 * frame. The OK button follows the notice link to an in-game panel or a web page.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活动界面
/// </summary>
public class EventController : GuiController
{
	public UITexture TextureBig;

	public UIButton ButtonOK;

	public UILabel LabelTitle;

	public UILabel LabelContent;

	public UILabel LabelTime;
	
	public UILocalize LocalizeEnd;

	public UITable TableEvent;
	
	public EventIcon EventIconModel;
	
	public GameObject Tips;

	private EventIcon mCurrentIcon;	
	
	public UITable TabelContent;
	
	public UILocalize LocalizeProgressModel;

	private List<EventIcon> mEventIcons = new List<EventIcon> ();
	private List<UILocalize> mProgress = new List<UILocalize> ();

	private void Start ()
	{
		ButtonOK.onClick.Add(new EventDelegate(OnclickOK));
	}

	public override void BeforeShow ()
	{
		GameApp.GameGui.OpenedUI (this.gameObject);

		EventIconModel.gameObject.SetActive (false);

		// Icons are built only while the list is empty, so later shows do not rebuild them.
		if (mEventIcons.Count == 0) {
			foreach (ActivityNotice activityNotice in GameApp.ActivitiesSystem.ActivityInfo.Data) {
				EventIcon icon = Object.Instantiate (EventIconModel, EventIconModel.transform.position, Quaternion.identity);
				icon.transform.parent = EventIconModel.transform.parent;
				icon.transform.localScale = EventIconModel.transform.localScale;
				icon.gameObject.SetActive (true);
				icon.InitIcon (activityNotice, new System.Action<EventIcon>(OnchoiseIcon));
				mEventIcons.Add (icon);
			}
			
			TableEvent.Reposition ();
			
			if (mEventIcons.Count > 0) {
				OnchoiseIcon (mEventIcons [0]);
			}
		}
		// The activity query is sent on every show, whether or not icons were just built.
		GameApp.ActivitiesSystem.SendQueryTencentActivity ();
	}

	/// <summary>
	/// Runs only when CountdownVisible is 1. If the icon's mTimeOver is set, the end label replaces
	/// the timer; otherwise it shows the remaining time, e.g. EndTime 1000 at system time 940
	/// passes 60 to GetTimeString.
	/// </summary>
	public override void PresentData (float elapsed)
	{
		if (mCurrentIcon != null) {
			if(mCurrentIcon.mNotice != null)
			{
				if(mCurrentIcon.mNotice.CountdownVisible == 1)
				{
					if (mCurrentIcon.mTimeOver) {
						LocalizeEnd.gameObject.SetActive (true);
						if(LabelTime.transform.parent.gameObject.activeInHierarchy)
						{
							LabelTime.transform.parent.gameObject.SetActive (false);
						}
					}
					else
					{
						LocalizeEnd.gameObject.SetActive (false);
						if(!LabelTime.transform.parent.gameObject.activeInHierarchy)
						{
							LabelTime.transform.parent.gameObject.SetActive (true);
						}
						LabelTime.text = GameWorld.GetTimeString (mCurrentIcon.mNotice.EndTime - GameApp.GameSystemTime, false);
					}
				}
			}
		}
	}

	public override void BeforeHidden ()
	{
		GameApp.GameGui.ClosedUI (this.gameObject);
		this.GetComponent<Animation> ().enabled = true;
	}

	public override bool ReturnBack ()
	{
		GameApp.GameGui.CloseUI(EUiPanel.Event);
		return true;
	}

	/// <summary>
	/// Content is updated only when the refreshed notice is the one currently selected.
	/// </summary>
	public void RefreshNotice(ActivityNotice notice)
	{
		if(mCurrentIcon.mNotice.Id == notice.Id)
		{
			SetUILabelContent (LabelContent, notice.Content);
		}
	}

	public void RefreshIcon ()
	{
		OnchoiseIcon(mCurrentIcon);
	}

	/// <summary>
	/// RefreshIcon also calls this to redraw the current selection.
	/// </summary>
	void OnchoiseIcon (EventIcon icon)
	{
		mCurrentIcon = icon;
		ActivityNotice notice = mCurrentIcon.mNotice;
		
		LabelTitle.text = notice.Title;
		LabelContent.text = notice.Content;
		
		this.TabelContent.transform.parent.GetComponent<UIScrollView> ().ResetPosition ();

		LocalizeProgressModel.gameObject.SetActive (false);
		// Rows are detached before Destroy, which takes effect later in the frame; otherwise the
		// Reposition below would still lay them out.
		foreach (UILocalize obj in mProgress) {
			obj.transform.parent = null;
			Object.Destroy (obj.gameObject);
		}
		mProgress.Clear ();

		foreach (ActivityProgress _progress in notice.Progress) {
			UILocalize localize = Object.Instantiate (LocalizeProgressModel, LocalizeProgressModel.transform.position, Quaternion.identity);
			localize.transform.parent = LocalizeProgressModel.transform.parent;
			localize.transform.localScale = LocalizeProgressModel.transform.localScale;
			localize.gameObject.SetActive (true);
			localize.SetKey (_progress.Key);

			// The "LabelNum" child shows Progress_1/Progress_2, e.g. "3/10".
			localize.transform.FindChild ("LabelNum").GetComponent<UILabel> ().text = _progress.Progress_1 + "/" + _progress.Progress_2;

			mProgress.Add (localize);
		}

		TabelContent.Reposition ();

		LabelTime.transform.parent.gameObject.SetActive (mCurrentIcon.mNotice.CountdownVisible == 1);

		LocalizeEnd.gameObject.SetActive (false);

		// The OK button shows only for a non-null, non-empty link.
		if (notice.Link == null) {
			ButtonOK.gameObject.SetActive (false);
		}
		else {
			ButtonOK.gameObject.SetActive (notice.Link.Length > 0);
		}
		
		TextureBig.mainTexture = notice.TextureBig;
		// If the big image is not loaded yet, ActionLoadBig assigns it later; the small icon image
		// gets the same treatment.
		if (notice.TextureBig == null) {
			notice.ActionLoadBig = delegate() {
				TextureBig.mainTexture = notice.TextureBig;	
			};
		}

		if (null == icon.TextureSmall.mainTexture) {
			notice.ActionLoadSmall = delegate() {
				icon.TextureSmall.mainTexture = notice.TextureSmall;
			};
		}

		TextureBig.gameObject.SetActive (true);
			
	}

	private void OnclickOK ()
	{
		if (string.IsNullOrEmpty (mCurrentIcon.mNotice.Link)) {
			return;
		}

		string [] separator = new string [1]{ "://" };

		// Splits at "://": the "mc" scheme passes the remainder, e.g. "store/x", to OpenTargetUI,
		// while an http or https link goes unchanged to Application.OpenURL. Fewer than two parts
		// is logged as an error.
		string[] strLink = mCurrentIcon.mNotice.Link.Split (separator, System.StringSplitOptions.RemoveEmptyEntries);

		if (strLink.Length < 2) {
			Debug.LogError ("Invalid link format");
			return;
		}

		switch (strLink[0].ToLower ()) {
			case "mc":
				OpenTargetUI (strLink[1]);
				break;
			case "http":
			case "https":
				Application.OpenURL (mCurrentIcon.mNotice.Link);
				break;
			default:
				Debug.LogError ("Invalid link format");
				break;
		}
	}

	private void OpenTargetUI(string str)
	{
		if (string.IsNullOrEmpty (str))
			return;

		char [] separator = new char [1]{ '/' };
		string [] strInfo = str.Split (separator);

		if (strInfo.Length < 1)
			return;

		// "map" sends OnClickBattle to the main menu. "store" opens the Build panel with the
		// lowercased second segment as targetUI. Any first segment then closes this panel.
		switch(strInfo[0].ToLower())
		{
			case "map":
				GuiController mainGuiController = GameApp.GameGui.GetUI(EUiPanel.MainMenu);
				mainGuiController.SendMessage("OnClickBattle",SendMessageOptions.DontRequireReceiver);

				break;
			case "store":
				XTable table = new XTable();
				table["targetUI"] = strInfo[1].ToLower();
				GameApp.GameGui.OpenUI(EUiPanel.Build, table);
				break;
		}

		Close ();
	}
}
