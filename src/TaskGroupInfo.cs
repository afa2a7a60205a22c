/*
 * Shows one task group and its claim button. InitInfo sets the localized group name, clones
 * KidInfoModel once per task and RewardModel once per positive reward amount, then shows the claim
 * button only when the group is finished. UpdateInfo refreshes the existing task rows and button
 * state without creating rows. Calling InitInfo again adds another set of clones. Clicking the
 * button passes the group's template ID to ActionGet.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TaskGroupInfo : MonoBehaviour
{
    public UILocalize LocalizeGroupName;

    public PveBattleRewardIcon RewardModel;

    public UITable TableTask;

    public TaskGroupKidInfo KidInfoModel;

    public UIButton ButtonGet;

    public Action<int> ActionGet;

    TaskGroup mGroup;

    List<TaskGroupKidInfo> mKidInfoes = new List<TaskGroupKidInfo>();

    void Start()
    {
        // Hides the template icon. InitRewardIcon activates each clone on its own.
        RewardModel.gameObject.SetActive(false);
        ButtonGet.onClick.Add(new EventDelegate(OnclickGet));
    }

    public void InitInfo(TaskGroup group)
    {
        mGroup = group;
        // The template row stays hidden, and only its clones are shown.
        KidInfoModel.gameObject.SetActive(false);
        LocalizeGroupName.SetKey(mGroup.mTemplate.GroupName, mGroup.mTemplate.GroupNameArg);
        foreach (var task in mGroup.mTaskList)
        {
            TaskGroupKidInfo kidInfo = GameObject.Instantiate(KidInfoModel,KidInfoModel.transform.position,Quaternion.identity);
            // Each clone takes the model's parent and scale, so it joins the same table at the
            // same size.
            kidInfo.transform.parent = KidInfoModel.transform.parent;
            kidInfo.transform.localScale = KidInfoModel.transform.localScale;
            kidInfo.gameObject.SetActive(true);
            // Adds the task's template ID to the clone's name; for template 12, "12" is appended.
            kidInfo.gameObject.name += task.mTemplate.TemplateID;
            kidInfo.InitInfo(task);
            mKidInfoes.Add(kidInfo);
        }
        NpcReward reward = mGroup.mRewards;
        InitRewardIcon("Crystal", reward.mCrystal);
        InitRewardIcon("Gold", reward.mGold);
        InitRewardIcon("Meat", reward.mMeat);
        InitRewardIcon("Spirit", reward.mSpirit);
        // Heart rewards use the sprite named defenseBut.
        InitRewardIcon("defenseBut", reward.mHeart);
        InitRewardIcon("Blood1", reward.mBoold_1);
        InitRewardIcon("Blood2", reward.mBoold_2);
        InitRewardIcon("Blood3", reward.mBoold_3);
        InitRewardIcon("Blood4", reward.mBoold_4);
        InitRewardIcon("HeroPiece", reward.mHeroPiece);
        ButtonGet.gameObject.SetActive(mGroup.mIsFinish);
        // Enabling the table and calling Reposition lays out the rows just added.
        TableTask.enabled = true;
        TableTask.Reposition();
    }

    public void UpdateInfo()
    {
        KidInfoModel.gameObject.SetActive(false);
        ButtonGet.gameObject.SetActive(mGroup.mIsFinish);
        foreach (var kidInfo in mKidInfoes)
        {
            kidInfo.UpdateInfo();
        }
        TableTask.enabled = true;
        TableTask.Reposition();
    }

    PveBattleRewardIcon InitRewardIcon(string icons, int number)
    {
        // An amount of zero or less creates no icon and returns null.
        if (number > 0)
        {
            PveBattleRewardIcon icon = GameObject.Instantiate(RewardModel, RewardModel.transform.position, Quaternion.identity);
            icon.transform.parent = RewardModel.transform.parent;
            icon.transform.localScale = RewardModel.transform.localScale;
            icon.SpriteIcon.spriteName = icons;
            // Converts the amount to text; 250 becomes "250".
            icon.LabelNumber.text = number + string.Empty;
            icon.gameObject.SetActive(true);
            return icon;
        }
        return null;
    }

    void OnclickGet()
    {
        // Reports the group by its template ID to the listener assigned to ActionGet.
        ActionGet(mGroup.mTemplate.TemplateID);
    }
}
