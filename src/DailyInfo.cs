/*
 * Shows one daily medal reward. Show rebuilds the reward icons by cloning a hidden template
 * sprite. Update shows a countdown to the next reset. The Get button grants the reward locally,
 * reports it to the server and refreshes the mail news. Show returns true only when the daily
 * record exists and has not been claimed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyInfo : MonoBehaviour 
{
	public UIButton ButtonGet;
	public UILabel MedalValue;
	public UILabel LabelNextTime;

	private GameWorld.Daily mDaily;
	public UITable TabelRewards;
	public UISprite SpriteReward;
	public GameObject ObjGetGray;
	private List<UISprite> mCopyList=new List<UISprite>();


	void Start () 
	{
		ButtonGet.onClick.Add(new EventDelegate(OnclickButtonGet));
	}
	
	void Update () 
	{
		if(mDaily!=null)
		{
			// The countdown is mNextTime minus the current game time, formatted by
			// GameWorld.GetTimeString.
			LabelNextTime.text = GameWorld.GetTimeString(mDaily.mNextTime-GameApp.GameSystemTime,false);
		}
	}

	public bool Show(GameWorld.Daily dailty)
	{
		bool isShow = false;
		mDaily=dailty;
		// Clones are detached before Destroy because Destroy takes effect at the end of the frame.
		// Without detaching, the table's Reposition would still lay out the old clones in this
		// frame.
		foreach(UISprite sprite in mCopyList)
		{
			sprite.transform.parent=null;
			GameObject.Destroy(sprite.gameObject);
		}
		mCopyList.Clear();
		// The template stays hidden; only its clones show rewards.
		SpriteReward.gameObject.SetActive(false);

		if(dailty!=null  && !dailty.mIsGet)
		{
			MedalValue.transform.parent.gameObject.SetActive(true);
			MedalValue.text=dailty.mMedal+string.Empty;
			ButtonGet.gameObject.SetActive(true);
			ObjGetGray.SetActive(false);

			if(dailty.mReward.mItems.Count>0)
			{
				foreach(ClientItemTemplate templage in dailty.mReward.mItems.Keys)
				{
					// Items with a count of zero or less get no icon.
					if(dailty.mReward.mItems[templage]>0)
					{
						UISprite sprite=CopyRewardSprite();
						sprite.spriteName=templage.SmallIcon;
						sprite.atlas=templage.Atlas;
						sprite.transform.FindChild("Num").GetComponent<UILabel>().text=dailty.mReward.mItems[templage]+string.Empty;
					}
				}
			}
			isShow=true;
			// Reposition runs after all clones exist so the table lays out the new set.
			TabelRewards.Reposition();
		}
		else
		{
			Hidden();
		}
		return isShow;
	}

	private UISprite CopyRewardSprite()
	{
		UISprite reward=GameObject.Instantiate(SpriteReward,SpriteReward.transform.position,Quaternion.identity);
		reward.transform.parent = SpriteReward.transform.parent;
		reward.transform.localScale = SpriteReward.transform.localScale;
		reward.gameObject.SetActive(true);
		mCopyList.Add(reward);
		return reward;
	}

	public void Hidden()
	{
		ButtonGet.gameObject.SetActive(false);
		ObjGetGray.SetActive(true);
		MedalValue.transform.parent.gameObject.SetActive(false);
		foreach(UISprite sprite in mCopyList)
		{
			sprite.gameObject.SetActive(false);
		}
	}

	private void OnclickButtonGet()
	{
		// Guards against a click with no record, or a second click after claiming.
		if(mDaily==null || mDaily.mIsGet)
		{
			return;
		}

		Town town=GameApp.GameWorld.PlayerTown;
		// With nothing to grant, the method only hides the panel and refreshes the mail news; the
		// claimed flag stays unset.
		if(mDaily.mReward.HasReward())
		{
			// Resources are added before the request is built, so the checksum is computed over
			// the post-claim totals.
			town.AddNpcResource(mDaily.mReward,"unknow");
			GameApp.SendToServer
				(
					new SprotoType.ClaimDailyMedal.request()
					{
						gifts=mDaily.mReward.GetGiftRewards(),
						checksum=GameApp.GameWorld.PlayerTown.GenResourceCheckSum()
					},Protocol.ClaimDailyMedal.Tag
				);
			// Cleared only after the request has read GetGiftRewards.
			mDaily.mReward.Clear();
			GameApp.GameWorld.mDaily.mIsGet=true;
		}
		Hidden();
		MailController ma=GameApp.GameGui.GetUI(EUiPanel.Mail) as MailController;
		ma.UpdateSystemNews();
	}
}
