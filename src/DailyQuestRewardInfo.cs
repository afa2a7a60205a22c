/*
 * Shows one daily-quest reward tier in one of three states. InitInfo first hides every part, then
 * shows the ones the state needs. Clicking Get asks DailyQuestSystem to grant the reward. It then
 * redraws this row from the reward's new state and refreshes the news on the achievement panel.
 */
using UnityEngine;

public class DailyQuestRewardInfo : MonoBehaviour 
{
	public UILocalize LocalizeContent;
	public UIButton ButtonGet;
	public GameObject ObjComplete;
	public UILabel LabelProgress;
	public PveBattleRewardIcon RewardIcon;


	private DailyQuestReward mReward;

	/// <summary>
	/// The click handler is added once here; InitInfo can run many times without adding more
	/// handlers.
	/// </summary>
	void Start () 
	{
		ButtonGet.onClick.Add(new EventDelegate(OnclickGet));	
	}

	public void InitInfo(DailyQuestReward reward)
	{
		mReward=reward;
		ButtonGet.gameObject.SetActive(false);
		ObjComplete.SetActive(false);
		LabelProgress.gameObject.SetActive(false);
		RewardIcon.gameObject.SetActive(false);

		// A state matching none of the three cases leaves every part hidden.
		switch(reward.State)
		{
		case EDailyQuestState.UnFinish:
			LabelProgress.gameObject.SetActive(true);
			// The target is RewardsLevel × 2, so RewardsLevel 3 with 4 finished quests shows
			// "4/6".
			LabelProgress.text=GameApp.DailyQuestSystem.FinishCount+"/"
									+DailyQuestTemplate.GetTemplate(reward.TemplateId).RewardsLevel*2
									;
			InitReward(reward.Reward);
			break;

		case EDailyQuestState.UnGet:
			ButtonGet.gameObject.SetActive(true);
			InitReward(reward.Reward);
			break;

		case EDailyQuestState.WasGet:
			ObjComplete.SetActive(true);
			break;
		}

	}

	/// <summary>
	/// Each positive resource amount, then each item, is passed in turn to the same RewardIcon.
	/// Resources use the NGUI atlas; items use the atlas named by their template. Unlike the
	/// resources, items are not filtered by count.
	/// </summary>
	private void InitReward(NpcReward reward)
	{
		RewardIcon.gameObject.SetActive(true);
		if(reward.mGold>0)
		{
			RewardIcon.InitInfo("Gold",reward.mGold,GameGui.NGUI);
		}
		if(reward.mMeat>0)
		{
			RewardIcon.InitInfo("Meat",reward.mMeat,GameGui.NGUI);
		}
		if(reward.mCrystal>0)
		{
			RewardIcon.InitInfo("Crystal",reward.mCrystal,GameGui.NGUI);
		}
		if(reward.mBoold_1>0)
		{
			RewardIcon.InitInfo("Blood1",reward.mBoold_1,GameGui.NGUI);
		}
		if(reward.mBoold_2>0)
		{
			RewardIcon.InitInfo("Blood2",reward.mBoold_2,GameGui.NGUI);
		}
		if(reward.mBoold_3>0)
		{
			RewardIcon.InitInfo("Blood3",reward.mBoold_3,GameGui.NGUI);
		}
		if(reward.mBoold_4>0)
		{
			RewardIcon.InitInfo("Blood4",reward.mBoold_4,GameGui.NGUI);
		}
		if(reward.mSpirit>0)
		{
			RewardIcon.InitInfo("Spirit",reward.mSpirit,GameGui.NGUI);
		}
		if(reward.mHeroPiece>0)
		{
			RewardIcon.InitInfo("HeroPiece",reward.mHeroPiece,GameGui.NGUI);
		}
		if(reward.mItems.Count>0)
		{
			foreach(ClientItemTemplate template in reward.mItems.Keys)
			{
				RewardIcon.InitInfo(template.SmallIcon,reward.mItems[template],GameGui.GetAtlas(template.AtlasName));
			}
		}
	}

	private void OnclickGet()
	{
		GameApp.DailyQuestSystem.GetReward(mReward);
		// Redraws from mReward.State, so the row reflects what GetReward changed.
		InitInfo(mReward);

		AchievementController achieve=GameApp.GameGui.GetUI(EUiPanel.Achievement) as AchievementController;
		achieve.UpdateNewsDaily();
	}
}
