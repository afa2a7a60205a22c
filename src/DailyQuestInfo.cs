/*
 * Fills one daily-quest row with the localized description and its parameter, progress as value
 * over target (for example "3/5"), and a completion marker when the quest is finished.
 */
using UnityEngine;

public class DailyQuestInfo : MonoBehaviour 
{
	public UILocalize LocalizecContent;
	public UILabel LabelValue;
	public GameObject ObjComplete;

	public void InitInfo(DailyQuest quest)
	{
		LocalizecContent.SetKey(quest.mTemplate.Info,quest.mTemplate.InfoParam);
		LabelValue.text=quest.mValue+"/"+quest.mTemplate.TargetNumber;
		ObjComplete.SetActive(quest.mIsFinish);

	}
}
