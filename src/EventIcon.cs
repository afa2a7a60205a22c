/*
 * One entry in an activity notice list. InitIcon binds a notice and an optional click callback.
 * Update counts down to EndTime until it passes, then shows the time-over marker. A click passes
 * this icon back to the callback.
 */
using UnityEngine;

public class EventIcon : MonoBehaviour 
{
	public UITexture TextureSmall;
	public UILabel LabelTitle;
	public UILabel LabelTime;
	public GameObject ObjTimeOver;
	public ActivityNotice mNotice;
	public bool mTimeOver=false;

	private System.Action<EventIcon> mActionOnchoise;
	public GameObject Tips;

	void Start () 
	{
		GetComponent<UIButton>().onClick.Add(new EventDelegate(OnclickIcon));	
	}

	void Update()
	{
		// Counting runs only when the notice shows a countdown (value 1) and has not already
		// ended. Once mTimeOver is set, Update stops touching the label.
		if(mNotice!=null && mNotice.CountdownVisible==1 && !mTimeOver)
		{
			LabelTime.text=GameWorld.GetTimeString(mNotice.EndTime-GameApp.GameSystemTime,false);
			// Ends once EndTime is strictly earlier than now. With EndTime 1000, time 1000 still
			// counts and 1001 ends it.
			mTimeOver=mNotice.EndTime<GameApp.GameSystemTime;
			if(mTimeOver)
			{
				LabelTime.text=string.Empty;
				ObjTimeOver.gameObject.SetActive(true);
			}
		}
	}

	public void InitIcon(ActivityNotice notice,System.Action<EventIcon> actionOnchoise=null)
	{

		mNotice=notice;
		mActionOnchoise=actionOnchoise;
		LabelTitle.text = mNotice.Title;
		LabelTime.gameObject.SetActive(mNotice.CountdownVisible==1);
		ObjTimeOver.gameObject.SetActive(false);
		TextureSmall.mainTexture=mNotice.TextureSmall;
		if(mNotice.TextureSmall==null)
		{
			// When the small texture has not loaded yet, this callback assigns it once
			// ActionLoadSmall is invoked.
			mNotice.ActionLoadSmall=()=>{TextureSmall.mainTexture=mNotice.TextureSmall;};
		}
		TextureSmall.mainTexture=mNotice.TextureSmall;
		// Tips shows while less than 86400 units have passed since StartTime. With StartTime 0,
		// time 86399 shows it and 86400 hides it.
		if (GameApp.GameSystemTime - notice.StartTime<86400)
		{
			Tips.SetActive(true);
		}else{
			Tips.SetActive(false);
		}
	}
	
	private void OnclickIcon()
	{
		// A null callback makes clicks do nothing.
		if(mActionOnchoise!=null)
		{
			mActionOnchoise(this);
		}
	}

}
