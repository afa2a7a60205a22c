/*
 * Rotates a main-menu tip through unfinished tasks and daily quests. The caller feeds elapsed time
 * to PlayAnimation, which plays the TaskIn animation and shows the next entry, then waits 10
 * seconds before doing so again; SetContent chooses the entry after mTaskId and switches between
 * the two sources when one runs out.
 */
using UnityEngine;

public class MainMenuTaskTips : MonoBehaviour
{
	public GameObject ObjNoTask;

	public UILocalize LocalizeName;

	public UILabel LabelValue;

	private Animation mAnimation;

	/// <summary>
	/// Template ID of the entry shown; 0 means start from the first unfinished entry.
	/// </summary>
	private int mTaskId;

	private float mTimeLeft;

	private bool mNeedPlay = true;

	private bool mIsPlayTask = true;

	/// <summary>
	/// On the first call and on the call after the timer runs out, plays TaskIn and advances; other
	/// calls only count down, e.g. an elapsed of 0.5 takes 20 calls to use up the 10 seconds.
	/// </summary>
	public void PlayAnimation(float elapsed)
	{
		if (mNeedPlay)
		{
			Animation component = GetComponent<Animation>();
			if (component != null)
			{
				component.Play("TaskIn");
			}
			SetContent();
			mNeedPlay = false;
			mTimeLeft = 10f;
		}
		else
		{
			mTimeLeft -= elapsed;
			if (mTimeLeft <= 0f)
			{
				mNeedPlay = true;
			}
			else if (mAnimation != null && !mAnimation.IsPlaying("TaskIn"))
			{
				mNeedPlay = true;
			}
		}
	}

	/// <summary>
	/// step counts source switches in a row: with nothing left in either source, step reaches 2 and
	/// the no-task object is shown instead. For unfinished IDs 10 and 20 with mTaskId 10, ID 20 is
	/// picked; from 20 nothing follows, so it moves to daily quests from the start.
	/// </summary>
	private void SetContent(int step = 0)
	{
		if (mIsPlayTask)
		{
			Task task = null;
			bool passedCurrent = false;
			foreach (TaskGroup group in GameApp.TaskSystem.mTaskGroups.Values)
			{
				foreach (Task candidate in group.mTaskList)
				{
					if (candidate.mIsFinish)
					{
						continue;
					}
					if (mTaskId == 0)
					{
						task = candidate;
						break;
					}
					if (passedCurrent)
					{
						task = candidate;
						break;
					}
					if (mTaskId == candidate.mTemplate.TemplateID)
					{
						passedCurrent = true;
					}
				}
				if (task != null)
				{
					break;
				}
			}
			if (task == null)
			{
				if (step == 2)
				{
					ObjNoTask.SetActive(true);
					LocalizeName.transform.parent.gameObject.SetActive(false);
				}
				else if (step == 1)
				{
					mIsPlayTask = false;
					mTaskId = 0;
					SetContent(2);
				}
				else
				{
					mIsPlayTask = false;
					mTaskId = 0;
					SetContent(1);
				}
				return;
			}
			mTaskId = task.mTemplate.TemplateID;
			ObjNoTask.SetActive(false);
			LocalizeName.transform.parent.gameObject.SetActive(true);
			LocalizeName.SetKey(task.mTemplate.Info, task.mTemplate.InfoParam);
			LabelValue.text = task.mValue + "/" + task.mTemplate.TargetNumber;
		}
		else
		{
			DailyQuest dailyQuest = null;
			bool passedCurrentQuest = false;
			// Daily quests are searched only at PalaceLevel 3 or above; otherwise this source
			// counts as empty.
			if (GameApp.GameWorld.PlayerTown.PalaceLevel >= 3)
			{
				foreach (DailyQuest quest in GameApp.DailyQuestSystem.DailyQuestList.Values)
				{
					if (quest.mIsFinish)
					{
						continue;
					}
					if (mTaskId == 0)
					{
						dailyQuest = quest;
						break;
					}
					if (passedCurrentQuest)
					{
						dailyQuest = quest;
						break;
					}
					if (mTaskId == quest.mTemplate.TemplateID)
					{
						passedCurrentQuest = true;
					}
				}
			}
			if (dailyQuest == null)
			{
				if (step == 2)
				{
					ObjNoTask.SetActive(true);
					LocalizeName.transform.parent.gameObject.SetActive(false);
				}
				else if (step == 1)
				{
					mIsPlayTask = true;
					mTaskId = 0;
					SetContent(2);
				}
				else
				{
					mIsPlayTask = true;
					mTaskId = 0;
					SetContent(1);
				}
				return;
			}
			mTaskId = dailyQuest.mTemplate.TemplateID;
			ObjNoTask.SetActive(false);
			LocalizeName.transform.parent.gameObject.SetActive(true);
			LocalizeName.SetKey(dailyQuest.mTemplate.Info, dailyQuest.mTemplate.InfoParam);
			LabelValue.text = dailyQuest.mValue + "/" + dailyQuest.mTemplate.TargetNumber;
		}
	}

	public void OnHidden()
	{
		SetContent();
		mTimeLeft = 10f;
	}
}
