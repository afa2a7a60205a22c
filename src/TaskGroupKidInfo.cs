/*
 * Shows one task row. InitInfo stores the task and sets its localized description. UpdateInfo
 * shows progress as value/target (for example "3/10") and shows the completed marker when the task
 * is finished.
 */
using UnityEngine;

public class TaskGroupKidInfo : MonoBehaviour
{
    public UILocalize LocalizeContent;

    public UILabel LabelProcess;

    public GameObject ObjComplate;

    Task mTask;

    public void UpdateInfo()
    {
        LabelProcess.text = mTask.mValue + "/" + mTask.mTemplate.TargetNumber;
        ObjComplate.SetActive(mTask.mIsFinish);
    }

    public void InitInfo(Task task)
    {
        mTask = task;
        LocalizeContent.SetKey(task.mTemplate.Info, task.mTemplate.InfoParam);
        UpdateInfo();
    }
}
