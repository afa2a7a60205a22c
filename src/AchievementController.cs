/*
 * Drives a three-tab panel for achievements, grouped tasks and daily quests, plus daily and like
 * sections. BeforeShow rebuilds each list from the game systems by cloning a hidden template row
 * per entry, and achievement and task rows are cached so later openings reuse them. It then
 * selects the first tab whose news badge is visible. Claiming an achievement fills the completion
 * fields from its next-level template, and the Get button then refreshes that row and the
 * counters. Claiming a task group destroys its row, grants the reward and rebuilds the task list
 * after a short delay, while PresentData keeps the daily refresh countdown ticking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementController : GuiController
{
	#region UIAchievementComplete
	/// <summary>
	/// Completion fields filled by OnClickAchievementGet from the claimed achievement's template;
	/// BeforeShow hides ObjAchComplete on each opening.
	/// </summary>
	public GameObject ObjAchComplete;
	public UIButton ButtonShare;
	public UILabel LabelShareReward;
	public UIButton ButtonGet;
	public UILabel Crystal;
	public UILabel Exp;
	public UILocalize Name;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	#endregion
	public UIToggle ToggleAch;
	public UILabel AchNumber;
    public UITable TableAchievement;

    /// <summary>
    /// Hidden template row; UpdateAchievementInfoes clones it once per achievement type.
    /// </summary>
    public AchievementInfo AchievementModel;

    public UILabel NewsAchValue;
	
	public DailyInfo DailyInfo;
	public UILabel NewsDailyRewardValue;
	
	public LikeMeInfo LikeMeInfo;

    public UIToggle ToggleTask;
    public UITable TableGroup;
    /// <summary>
    /// Hidden in Start and cloned once per task group by UpdateTaskInfo.
    /// </summary>
    public TaskGroupInfo TaskGroupInfoModel;
	public UILabel NewsTaskValue;

    public UIToggle ToggleDaily;
	public UILabel NewsDailyTaskValue;
	public UILocalize LocalizeUnlock;

	public GameObject ObjRewards;
	public DailyQuestRewardInfo RewardInfo_1;
	public DailyQuestRewardInfo RewardInfo_2;
	public DailyQuestRewardInfo RewardInfo_3;
    public UITable TableDailyQuest;
    /// <summary>
    /// Hidden template; UpdateDailyQuest destroys its clones and recreates them on every call.
    /// </summary>
    public DailyQuestInfo DailyQuestInfoModel;
    public UILabel LableRefreshTimeLeft;

    private enum PanelType
    {
        Achievement,
        Task,
        Daily,
    }

    /// <summary>
    /// Row whose reward was last claimed, used by OnclickGet; while it is null, OnclickGet does
    /// nothing.
    /// </summary>
    private AchievementInfo mCurrentInfo;
    /// <summary>
    /// Task group id to its row; entries persist between openings, so UpdateTaskInfo updates
    /// existing rows and clones only new ones.
    /// </summary>
    private Dictionary<int, TaskGroupInfo> mGroupList = new Dictionary<int, TaskGroupInfo>();
    private List<DailyQuestInfo> mDailyQuestInfoes = new List<DailyQuestInfo>();
    /// <summary>
    /// One row per achievement type, created the first time that type is seen and reused
    /// afterwards.
    /// </summary>
    private Dictionary<EAchievementType, AchievementInfo> mInfoes = new Dictionary<EAchievementType, AchievementInfo>();

    void Start()
    {
        // Hides the task-group template so only its clones appear in TableGroup.
        TaskGroupInfoModel.gameObject.SetActive(false);
        ButtonShare.onClick.Add(new EventDelegate(OnclickShare));
        ButtonGet.onClick.Add(new EventDelegate(OnclickGet));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(this.gameObject);
        ObjAchComplete.SetActive(false);
		// Count label is achieved points over the total number of templates, for example 12/40.
		AchNumber.text = GameApp.AchievementSystem.mAchievementPointCount.ToString()+ "/" + AchievementTemplate.msTemplates.Count;
        UpdateAchievementInfoes();        
        // UpdateTaskInfo waits 0.2 s before setting its badge, so the task badge checked below
        // still has the state left from an earlier update.
        StartCoroutine(UpdateTaskInfo());
        UpdateDailyQuest();
        InitDaily();
        InitLike();
		ButtonShare.gameObject.SetActive(CommonSettings.IsOpenShare);

        // Tab priority is achievements, then daily, then tasks, picked by whichever badge is
        // active in the hierarchy; if none is, the toggles stay as they were.
        if (NewsAchValue.parent.gameObject.activeInHierarchy)
        {
            InitToggle(PanelType.Achievement);
        }
        else if (NewsDailyTaskValue.parent.gameObject.activeInHierarchy)
        {
            InitToggle(PanelType.Daily);
        }
        else if (NewsTaskValue.parent.gameObject.activeInHierarchy)
        {
            InitToggle(PanelType.Task);
        }

        // Enabled and repositioned here to lay out the rows UpdateDailyQuest has just created.
        TableDailyQuest.enabled = true;
        TableDailyQuest.Reposition();
    }

    void InitToggle(PanelType type)
    {
        // All three toggles are cleared first so that only the chosen tab ends up set.
        ToggleAch.Set(false);
        ToggleTask.Set(false);
        ToggleDaily.Set(false);

        switch (type) 
        {
            case PanelType.Achievement:
                ToggleAch.Set(true);
                break;

            case PanelType.Task:
                ToggleTask.Set(true);
                break;

            case PanelType.Daily:
                ToggleDaily.Set(true);
                break;
        }
    }


	public override void PresentData(float elapsed)
	{
        // The countdown refreshes only while daily quests are unlocked, the same condition
        // UpdateDailyQuest uses to show the label; the remaining time is mNextTime minus the
        // current game time.
        if(GameApp.DailyQuestSystem.mIsHasQuest && GameApp.GameWorld.PlayerTown.PalaceLevel >= 3)
        {
            LableRefreshTimeLeft.text = GameWorld.GetTimeString(GameApp.GameWorld.mDaily.mNextTime - GameApp.GameSystemTime, false);
        }
    }
    

    public override void BeforeHidden()
    {
		// Plays the Get button's UIPlayAnimation before closing the panel and unregistering it
		// from the opened-UI list.
		ButtonGet.GetComponent<UIPlayAnimation>().Play(true);
        GameApp.GameGui.CloseUI(EUiPanel.Achievement);
        GameApp.GameGui.ClosedUI(this.gameObject);
    }

	public override bool ReturnBack()
	{
		// Triggers the Get button's onClick delegates, including OnclickGet added in Start, before
		// closing.
		ButtonGet.OnClick();
		GameApp.GameGui.CloseUI(EUiPanel.Achievement);
		return true;
	}

	#region InitAchievement

	void UpdateAchievementInfoes()
    {
        AchievementModel.gameObject.SetActive(false);
        UpdateNewsAch();

        // Iterates every enum value, so a row exists even for types that have no recorded point.
        foreach (EAchievementType singleType in System.Enum.GetValues(typeof(EAchievementType)))
        {
            AchievementPoint tempPoint = null;
            if (!GameApp.AchievementSystem.mAchievementPointList.ContainsKey(singleType))
            {
                // A type with no stored point gets a fresh AchievementPoint of that type so its
                // row can still be initialised.
                tempPoint = new AchievementPoint();
                tempPoint.mType = singleType;                
            }
            else
            {
                tempPoint = GameApp.AchievementSystem.mAchievementPointList[singleType];
            }
            
            if (!mInfoes.ContainsKey(singleType))
            {
                // The clone goes under the template's parent with the template's scale so
                // TableAchievement lays it out with the others; the claim callback is wired only
                // once, at creation.
                AchievementInfo tempInfo = Instantiate(AchievementModel, AchievementModel.transform.position, Quaternion.identity);
                tempInfo.transform.parent = AchievementModel.transform.parent;
                tempInfo.transform.localScale = AchievementModel.transform.localScale;
                tempInfo.gameObject.SetActive(true);
                tempInfo.mOnClickAchievementGet = OnClickAchievementGet;
                mInfoes.Add(singleType, tempInfo);
            }
            
            // Runs on every show, so existing rows pick up changed progress.
            mInfoes[singleType].InitInfo(tempPoint);
        }
        TableAchievement.Reposition();
    }

    void UpdateNewsAch()
    {
        // The badge shows the count of unreceived achievement points and is hidden when that count
        // is zero or less.
        int NewsNumber = GameApp.AchievementSystem.mUnReceivePoint;
        if (NewsNumber > 0)
        {
            NewsAchValue.transform.parent.gameObject.SetActive(true);
            NewsAchValue.text = NewsNumber + string.Empty;
        }
        else
        {
            NewsAchValue.transform.parent.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Same star rule as the completion notice: N from 1 to 3 lights the first N stars, and
	/// anything else hides all three.
	/// </summary>
	private void InitCompleteStar(int number)
	{
		if (number == 3)
		{
			Star1.SetActive(true);
			Star2.SetActive(true);
			Star3.SetActive(true);
		}
		else if (number == 2)
		{
			Star1.SetActive(true);
			Star2.SetActive(true);
			Star3.SetActive(false);
		}
		else if (number == 1)
		{
			Star1.SetActive(true);
			Star2.SetActive(false);
			Star3.SetActive(false);
		}
		else
		{
			Star1.SetActive(false);
			Star2.SetActive(false);
			Star3.SetActive(false);
		}
	}

	#endregion

    #region UpdateTaskMain
    /// <summary>
    /// Waits 0.2 s, then walks every task group, updating cached rows or cloning new ones;
    /// CheckProcess runs once per group inside the loop.
    /// </summary>
    public IEnumerator UpdateTaskInfo()
    {
        yield return new WaitForSeconds(0.2f);

        foreach (int singleKey in GameApp.TaskSystem.mTaskGroups.Keys)
        {
            if (mGroupList.ContainsKey(singleKey))
            {
                mGroupList[singleKey].UpdateInfo();
            }
            else
            {
                TaskGroup group = GameApp.TaskSystem.mTaskGroups[singleKey];
                TaskGroupInfo tempInfo = Instantiate(TaskGroupInfoModel, TaskGroupInfoModel.transform.position, Quaternion.identity);
                tempInfo.transform.parent = TaskGroupInfoModel.transform.parent;
                tempInfo.transform.localScale = TaskGroupInfoModel.transform.localScale;
                tempInfo.gameObject.SetActive(true);
                // Appends the zero-padded id to the clone's name; for example, id 7 adds "07",
                // while ids of three or more digits are left unpadded.
                tempInfo.gameObject.name += singleKey.ToString().PadLeft(2, '0');
                // Claiming from a row calls back with its group id so the row is removed and the
                // reward granted.
                tempInfo.ActionGet = (gid) =>
                {
                    RemoveTaskMainGroup(gid);
                };
                tempInfo.InitInfo(group);
                mGroupList.Add(singleKey, tempInfo);
            }
            GameApp.TaskSystem.CheckProcess();
        }

        TableGroup.enabled = true;
        TableGroup.Reposition();
        // UpdateNewsTask reads TaskSystem.mFinishPoint for the badge after UpdatePoint has run.
        GameApp.TaskSystem.UpdatePoint();
        UpdateNewsTask();
    }

    /// <summary>
    /// Unknown ids are ignored, so a second call for the same group grants nothing.
    /// </summary>
    public void RemoveTaskMainGroup(int groupId)
    {
        if (mGroupList.ContainsKey(groupId))
        {
            // Detaching first takes the row out of the table's children at once, since Destroy
            // takes effect only at the end of the frame.
            mGroupList[groupId].gameObject.transform.parent = null;
            Destroy(mGroupList[groupId].gameObject);
            mGroupList.Remove(groupId);
            GameApp.TaskSystem.GetReward(groupId);
            // The list is rebuilt through the delayed coroutine, so the table repositions 0.2 s
            // later.
            StartCoroutine(UpdateTaskInfo());
        }
    }

    void UpdateNewsTask()
    {
        int NewsNumber = GameApp.TaskSystem.mFinishPoint;
        if (NewsNumber > 0)
        {
            NewsTaskValue.transform.parent.gameObject.SetActive(true);
            NewsTaskValue.text = NewsNumber + string.Empty;
        }
        else
        {
            NewsTaskValue.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Daily rows are rebuilt from scratch on every call. They are created only when the system has
    /// quests and PalaceLevel is at least 3; otherwise the unlock hint shows with 3 as its
    /// argument, and the countdown and rewards are hidden.
    /// </summary>
    public void UpdateDailyQuest()
    {
        DailyQuestInfoModel.gameObject.SetActive(false);
        foreach (DailyQuestInfo singleInfo in mDailyQuestInfoes)
        {
            Destroy(singleInfo.gameObject);
        }
        mDailyQuestInfoes.Clear();

        if (GameApp.DailyQuestSystem.mIsHasQuest && GameApp.GameWorld.PlayerTown.PalaceLevel >= 3)
        {
            LocalizeUnlock.gameObject.SetActive(false);
            LableRefreshTimeLeft.parent.gameObject.SetActive(true);
            foreach (DailyQuest single in GameApp.DailyQuestSystem.DailyQuestList.Values)
            {
                DailyQuestInfo tempInfo = Instantiate(DailyQuestInfoModel, DailyQuestInfoModel.transform.position, Quaternion.identity);
                tempInfo.transform.parent = DailyQuestInfoModel.transform.parent;
                tempInfo.transform.localScale = DailyQuestInfoModel.transform.localScale;
                tempInfo.gameObject.SetActive(true);
                // The clone's name gets the quest template's id as a suffix.
                tempInfo.gameObject.name += single.mTemplate.TemplateID;
                tempInfo.InitInfo(single);
                mDailyQuestInfoes.Add(tempInfo);
            }
            LableRefreshTimeLeft.text = GameWorld.GetTimeString(GameApp.GameWorld.mDaily.mNextTime - GameApp.GameSystemTime, false);
            TableDailyQuest.Reposition();

            // The three reward tiers show only when at least one quest row was created, and each
            // label gets a fixed argument, 2, 4 and 6 in tier order.
            if (mDailyQuestInfoes.Count > 0)
            {
                ObjRewards.SetActive(true);
                RewardInfo_1.InitInfo(GameApp.DailyQuestSystem.Reward_1);
                RewardInfo_2.InitInfo(GameApp.DailyQuestSystem.Reward_2);
                RewardInfo_3.InitInfo(GameApp.DailyQuestSystem.Reward_3);
				RewardInfo_1.LocalizeContent.SetKey("daily_quest_rewards", new object[] { "2" });
				RewardInfo_2.LocalizeContent.SetKey("daily_quest_rewards", new object[] { "4" });
				RewardInfo_3.LocalizeContent.SetKey("daily_quest_rewards", new object[] { "6" });
            }
            else
            {
                ObjRewards.SetActive(false);
            }
        }
        else
        {
            LocalizeUnlock.gameObject.SetActive(true);
			LocalizeUnlock.SetKey("DailyQuestLoukLevel", new object[] { 3 + string.Empty });
            LableRefreshTimeLeft.parent.gameObject.SetActive(false);
            ObjRewards.SetActive(false);
        }
        // The daily badge is refreshed on both branches, locked or not.
        UpdateNewsDaily();
    }

    public void UpdateNewsDaily()
    {
        // The badge shows DailyQuestSystem.mFinishPoint and is hidden when that value is zero or
        // less.
        int NewsNumber = GameApp.DailyQuestSystem.mFinishPoint;
        if (NewsNumber > 0)
        {
            NewsDailyTaskValue.transform.parent.gameObject.SetActive(true);
            NewsDailyTaskValue.text = NewsNumber + string.Empty;
        }
        else
        {
            NewsDailyTaskValue.transform.parent.gameObject.SetActive(false);
        }
    }

	
    #endregion

    #region InitDaily
    void InitDaily()
    {
        // Hands the world's daily data to the DailyInfo section.
        DailyInfo.Show(GameApp.GameWorld.mDaily);
    }
    #endregion

	#region InitLike
	void InitLike()
	{
		// An already-liked town hides the like section; otherwise its visibility is left unchanged
		// and it only gets the crystal amount from GameWorld.GetFBLikeCrystal.
		if (GameApp.GameWorld.PlayerTown.mIsLike)
		{
			LikeMeInfo.gameObject.SetActive(false);
		}
		else
		{
			LikeMeInfo.CrystalNumber.text = GameWorld.GetFBLikeCrystal() + string.Empty;
		}
	}
	#endregion

	#region OnEvent
	void OnClickAchievementGet(AchievementInfo info)
	{
		// The template is looked up before ReceiveReward is called, using mReceiveLevel + 1; for
		// example, a point at received level 0 reads the level-1 template.
		AchievementTemplate template = AchievementTemplate.AchievementDic[info.mPoint.mType][info.mPoint.mReceiveLevel + 1];
		GameApp.AchievementSystem.ReceiveReward(info.mPoint);
		// Share button visibility is reset for each claim, since a successful share hides it.
		ButtonShare.gameObject.SetActive(CommonSettings.IsOpenShare);
		InitCompleteStar(template.Level);
		Crystal.text = template.Crystals + string.Empty;
		Exp.text = template.Exp + string.Empty;
		Name.SetKey(template.Names[1]);
		mCurrentInfo = info;
		// The share reward label shows the Crystal value of social share template 10.
		LabelShareReward.text = SocialShareTemplate.GetTemplate(10).Crystal+ string.Empty;
        UpdateNewsAch();
	}
	
	void OnclickShare()
	{
		// In kakao we hide the button
        if (CommonSettings.IsKakaoChannel)
        {
            ButtonShare.gameObject.SetActive(false);
        }
        // The completion name label's text is passed as the share's last argument.
        GameApp.ActivitiesSystem.Share(EShareType.GetAchievements, string.Empty, (result) =>
        {
            // hide the button.
            if (result)
            {
                ButtonShare.gameObject.SetActive(false);
            }
        }, Name.transform.GetComponent<UILabel>().text);
	}
	
	void OnclickGet()
	{
        // Re-initialises the last claimed row from its point and recomputes the
        // points-over-templates label and the achievement badge.
        if (mCurrentInfo != null)
        {
            mCurrentInfo.InitInfo(mCurrentInfo.mPoint);
            AchNumber.text = GameApp.AchievementSystem.mAchievementPointCount.ToString() + "/" + AchievementTemplate.msTemplates.Count;
            UpdateNewsAch();
        }
	}
	#endregion
}
