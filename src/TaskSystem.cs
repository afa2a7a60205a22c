/*
 * Tracks main quest progress as groups of tasks, where each task counts toward a template target
 * and finishes on reaching it. TaskSystem restores groups from a string delimited by '+', ';' and
 * ',', applies game events through AddPoint and UpdateTrainingMonster, re-derives state-based
 * tasks through CheckProcess, and serializes back with GetMessageString. Setting mIsChange to true
 * pushes that string to the server. GetReward claims a finished group: it grants the rewards,
 * removes the group, adds follow-up groups and reports the claim, while Update recounts finished
 * groups into mFinishPoint every two seconds.
 */
using System;
using System.Collections.Generic;
using SprotoType;
using UnityEngine;

/// <summary>
/// One quest task: its template, its current progress toward TargetNumber and the group it belongs
/// to.
/// </summary>
public class Task
{
    public TaskTemplate mTemplate;
    public int mValue;
    public bool mIsFinish;

    public TaskGroup mGroup;

    /// <summary>
    /// An unknown template ID logs an error and leaves mValue at 0 and mGroup null; callers check
    /// mTemplate before keeping the task.
    /// </summary>
    public Task(int templateId, int value, TaskGroup group)
    {
        mTemplate = TaskTemplate.GetTemplate(templateId);
        if (mTemplate == null)
        {
            Debug.LogError("没有tasktemplate:" + templateId);
            return;
        }
        mValue = value;
        mGroup = group;
        // Restored progress is clamped, so a saved 12 against a target of 10 becomes 10 and the
        // task starts finished.
        if (mValue >= mTemplate.TargetNumber)
        {
            mValue = mTemplate.TargetNumber;
            mIsFinish = true;
        }
    }

    /// <summary>
    /// Adds to progress for counting tasks, and finished tasks ignore further input: a target of 10
    /// at 7 plus 5 clamps to 10 and finishes.
    /// </summary>
    public void AddValue(int number)
    {
        if (!mIsFinish)
        {
            int targetNumber = mTemplate.TargetNumber;

            mValue += number;
            if (mValue >= targetNumber)
            {
                mValue = targetNumber;
                mIsFinish = true;
            }
        }
    }

    /// <summary>
    /// Keeps the highest value seen instead of adding: at 7, UpdateValue(5) changes nothing and
    /// UpdateValue(9) sets 9.
    /// </summary>
    public void UpdateValue(int number)
    {
        if (!mIsFinish)
        {
            int targetNumber = mTemplate.TargetNumber;

            if (number > mValue)
            {
                mValue = number;
                if (mValue >= targetNumber)
                {
                    mValue = targetNumber;
                    mIsFinish = true;
                }
            }
        }
    }

    /// <summary>
    /// Recomputes progress from the current town state instead of from events; AddNewGroup calls it
    /// so that tasks already met when created finish at once.
    /// </summary>
    public void CheckProcess()
    {
        switch (mTemplate.TaskType)
        {
            case ETaskType.PassPVELevel:
            {
                LevelTemplate levelTemplate = LevelTemplate.GetTemplate(mTemplate.TargetUnit);
                // For player attack and defense levels, TargetUnit is a level template ID compared
                // with the template ID of the furthest big and small level reached; no progress
                // counts as 0.
                if (levelTemplate.LevelType == LevelType.PlayerAttack || levelTemplate.LevelType == LevelType.PlayerDefense)
                {
                    //玩家PVE关卡比较关卡顺序
                    NpcManager nm = GameApp.GameWorld.PlayerTown.mNpcManager;
                    int id = 0;
                    if (nm.mBigLevelMax != 0 && 
                        nm.mSmallLevelMax != 0)
                    {
                        id = LevelTemplate.LevelDic[nm.mBigLevelMax][nm.mSmallLevelMax].TemplateID;   
                    }
                    if (id >= mTemplate.TargetUnit)
                    {
                        mValue = 1;
                        mIsFinish = true;
                    }
                }
                else
                {
                    // Other level types finish only once the current unbattle level is strictly
                    // above TargetUnit.
                    if (GameApp.GameWorld.PlayerTown.mNpcManager.mCurrentUnbattleLevel > mTemplate.TargetUnit)
                    {
                        mValue = 1;
                        mIsFinish = true;
                    }
                }
            }
                break;
            case ETaskType.StorageResources:
            {
                // TargetUnit picks the stock: 3 for gold, 4 for meat, or the medal type; any other
                // unit keeps the existing mValue before the target check.
                if (mTemplate.TargetUnit == 3)
                {
                    mValue = GameApp.GameWorld.PlayerTown.GoldStockTotal;
                }
                else if(mTemplate.TargetUnit == 4)
                {
                    mValue = GameApp.GameWorld.PlayerTown.MeatStockTotal;
                }else if (mTemplate.TargetUnit==(int) EMedalType.Medal )
                {
                    mValue = GameApp.GameWorld.PlayerTown.Medal;
                }
                if (mValue >= mTemplate.TargetNumber)
                {
                    mValue = mTemplate.TargetNumber;
                    mIsFinish = true;
                }
            }
                break;
            case ETaskType.UpgradeBuildingTo:
            {
                EBuildingType buildingType = (EBuildingType)mTemplate.TargetUnit;

                // Reset first so the value becomes the highest level among facilities of the
                // target building type, or 0 if there are none.
                mValue = 0;
                foreach (Facility sortItem in GameApp.GameWorld.PlayerTown.Facilities.Values)
                {
                    if (sortItem.FacilityTemplate.BuildType == buildingType && sortItem.FacilityTemplate.Level > mValue)
                    {
                        mValue = sortItem.FacilityTemplate.Level;
                    }
                }
                if (mValue >= mTemplate.TargetNumber)
                {
                    mValue = mTemplate.TargetNumber;
                    mIsFinish = true;
                }

            }
                break;
            case ETaskType.UpgradeHeroTo:
            {
                // Unlike the building case, mValue is not reset, so progress never drops below
                // what was recorded.
                foreach (Hero sortItem in GameApp.GameWorld.PlayerTown.Heroes.Values)
                {
                    if (sortItem.mMonsterTemplate.Level > mValue)
                    {
                        mValue = sortItem.mMonsterTemplate.Level;
                    }
                }
                if (mValue >= mTemplate.TargetNumber)
                {
                    mValue = mTemplate.TargetNumber;
                    mIsFinish = true;
                }
            }
                break;
            case ETaskType.EvolutionHeroTo:
            {
                foreach (Hero sortItem in GameApp.GameWorld.PlayerTown.Heroes.Values)
                {
                    // Tracks the highest star count among heroes, again starting from the recorded
                    // value.
                    if (sortItem.mStar > mValue)
                    {
                        mValue = sortItem.mStar;
                    }
                }
                if (mValue >= mTemplate.TargetNumber)
                {
                    mValue = mTemplate.TargetNumber;
                    mIsFinish = true;
                }
            }
                break;
            case ETaskType.HasHero:
            {
                // Progress is the current hero count, clamped to the target.
                mValue = GameApp.GameWorld.PlayerTown.Heroes.Count;
                if (mValue >= mTemplate.TargetNumber)
                {
                    mValue = mTemplate.TargetNumber;
                    mIsFinish = true;
                }
            }
                break;
            case ETaskType.UpgradePassiveSkill:
            {
                int maxLevel = 0;
                foreach (Hero hero in GameApp.GameWorld.PlayerTown.Heroes.Values)
                {
                    foreach (int skill in hero.GetSkillsAll())
                    {
                        // Empty skill slots are skipped; the value becomes the highest passive
                        // skill level across all heroes.
                        if (skill > 0)
                        {
                            PassiveSkillTemplate ts = PassiveSkillTemplate.GetTemplate(skill);
                            int level = ts.Level;
                            if (level > maxLevel)
                            {
                                maxLevel = level;
                            }
                        }
                    }
                }

                mValue = maxLevel;
                if (mValue >= mTemplate.TargetNumber)
                {
                    mValue = mTemplate.TargetNumber;
                    mIsFinish = true;
                }
            }
                break;
            case ETaskType.Rename:
            {
                // Rename, JoinGuild and BindAccount are one-shot: once finished they are not
                // re-evaluated and their value is 1.
                if (!mIsFinish)
                {
                    mIsFinish = GameApp.AccountSystem.ChangeNameNum > 0;

                    if (mIsFinish)
                    {
                        mValue = 1;
                    }
                }
            }
                break;

            case ETaskType.JoinGuild:
            {
                if (!mIsFinish)
                {
                    mIsFinish = GameApp.GameWorld.PlayerTown.GuildId != 0;

                    if (mIsFinish)
                    {
                        mValue = 1;
                    }
                }
            }
                break;
            case ETaskType.BindAccount:
            {
                if (!mIsFinish)
                {
                    // On the Self_Android channel either the LoginFB or the LoginGP flag completes
                    // it, and on Self_Ios LoginFB or LoginGC; every other channel completes it at
                    // once.
                    if (CommonSettings.ServerType == EChannelType.Self_Android)
                    {
                        mIsFinish = LocalSaved.Instance.LoginFB != 0 || LocalSaved.Instance.LoginGP != 0;
                    }
                    else if (CommonSettings.ServerType == EChannelType.Self_Ios)
                    {
                        mIsFinish = LocalSaved.Instance.LoginFB != 0 || LocalSaved.Instance.LoginGC != 0;
                    }
                    else
                    {
                        mIsFinish = true;
                    }

                    if (mIsFinish)
                    {
                        mValue = 1;
                    }
                }
            }
                break;
        }
    }
}

/// <summary>
/// A quest group: its template, its tasks and the rewards built from the template's Rewards string.
/// </summary>
public class TaskGroup
{
    public TaskGroupTemplate mTemplate;
    public List<Task> mTaskList = new List<Task>();

    public NpcReward mRewards;

    public TaskGroup(int templateId)
    {
        mTemplate = TaskGroupTemplate.GetTemplate(templateId);
        mRewards = new NpcReward(mTemplate.Rewards);
    }

    /// <summary>
    /// True only when every task is finished, so a group with no tasks counts as finished.
    /// </summary>
    public bool mIsFinish
    {
        get
        {
            foreach (Task sortItem in mTaskList)
            {
                if (!sortItem.mIsFinish)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public void CheckProcess()
    {
        foreach (Task sortItem in mTaskList)
        {
            sortItem.CheckProcess();
        }
    }
}

public class TaskSystem : KernelSystem
{
    private bool pmIsChange;

//(容器 GroupId , TaskGroup)
    public Dictionary<int, TaskGroup> mTaskGroups = new Dictionary<int, TaskGroup>();

    public bool mIsChange
    {
        get { return pmIsChange; }
        // Each assignment of true sends a RefeshTask request with the full serialized task string,
        // even if the flag was already true; false sends nothing.
        set
        {
            pmIsChange = value;

            if (pmIsChange)
            {
                GameApp.SendToServer(new RefeshTask.request
                {
                    tasks = GetMessageString()
                }, Protocol.RefeshTask.Tag);
            }
        }
    }

    /// <summary>
    /// Number of finished groups, refreshed by UpdatePoint.
    /// </summary>
    public int mFinishPoint;


    /// <summary>
    /// Seconds between recounts of finished groups; mUpdateTimeLeft starts at 0, so the first
    /// Update with a positive elapsed recounts at once.
    /// </summary>
    public float mUpdateTime = 2f;

    public float mUpdateTimeLeft;

    public TaskSystem()
    {
    }

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        mUpdateTimeLeft -= elapsed;
        if (mUpdateTimeLeft < 0)
        {
            mUpdateTimeLeft = mUpdateTime;

            UpdatePoint();
        }
    }

    public void UpdatePoint()
    {
        int count = 0;
        foreach (TaskGroup sortItem in mTaskGroups.Values)
        {
            if (sortItem.mIsFinish)
            {
                ++count;
            }
        }
        mFinishPoint = count;
    }

    public void Quit()
    {
    }

    /// <summary>
    /// Parses groups separated by '+', each a group ID followed by ';'-separated 'taskId,value'
    /// pairs: 1;101,3;102,0+2;201,5 gives group 1 with two tasks and group 2 with one. Null or
    /// empty input adds nothing.
    /// </summary>
    public void InitInfo(string message)
    {
        if (message != null && message.Length > 0)
        {
            string[] parts = message.Split('+');
            foreach (string part in parts)
            {
                string[] data = part.Split(';');
                int groupId = int.Parse(data[0]);
                TaskGroup taskGroup = new TaskGroup(groupId);

                for (int i = 1; i < data.Length; ++i)
                {
                    string[] item = data[i].Split(',');
                    int TemplateId = int.Parse(item[0]);
                    int value = int.Parse(item[1]);

                    // Unknown task templates are dropped, and the Task constructor clamps restored
                    // values.
                    Task task = new Task(TemplateId, value, taskGroup);
                    if (task.mTemplate != null)
                    {
                        taskGroup.mTaskList.Add(task);
                    }
                }
                // A group ID already present makes Dictionary.Add throw, so this expects an empty
                // mTaskGroups or new IDs.
                mTaskGroups.Add(groupId, taskGroup);
            }
        }
    }

    /// <summary>
    /// Inverse of InitInfo: each group writes its ID and its tasks with a trailing ';', then its
    /// last ';' is cut and a '+' appended, and the final '+' is cut. Group 1 with tasks 101 at 3
    /// and 102 at 0 gives 1;101,3;102,0, a group with no tasks gives just its ID, and no groups
    /// give an empty string.
    /// </summary>
    public string GetMessageString()
    {
        string message = string.Empty;
        foreach (TaskGroup taskGroup in mTaskGroups.Values)
        {
            message += taskGroup.mTemplate.TemplateID + ";";
            foreach (Task task in taskGroup.mTaskList)
            {
                message += task.mTemplate.TemplateID + "," + task.mValue + ";";
            }
            message = message.Substring(0, message.Length - 1);
            message += "+";
        }
        if (message.Length > 0)
        {
            message = message.Substring(0, message.Length - 1);
        }
        return message;
    }

    /// <summary>
    /// Routes a game event to every unfinished task of this type; each match sets mIsChange, which
    /// sends one server refresh per matching task. The event is then always forwarded to the daily
    /// quest system.
    /// </summary>
    public void AddPoint(ETaskType type, int targetUnit, int targetNumber)
    {
        foreach (TaskGroup taskGroup in mTaskGroups.Values)
        {
            foreach (Task task in taskGroup.mTaskList)
            {
                if (task.mTemplate.TaskType == type && !task.mIsFinish)
                {
                    switch (type)
                    {
                        case ETaskType.GetStarByPVP:
                        case ETaskType.PlaySPVE:
                        case ETaskType.GetStarByPVE:
                            
                        {
                            // Star and SPVE tasks count only when the reported unit is at least
                            // the task's TargetUnit, so TargetUnit acts as a minimum.
                            if (targetUnit >= task.mTemplate.TargetUnit)
                            {
                                task.AddValue(targetNumber);
                                mIsChange = true;
                            }
                        }
                            break;
                        case ETaskType.UpgradeHeroTo:
                        case ETaskType.EvolutionHeroTo:
                        case ETaskType.HasHero:
                        case ETaskType.UpgradePassiveSkill:
                        case ETaskType.Rename:
                        case ETaskType.JoinGuild:
                        case ETaskType.BindAccount:
                        {
                            // These types report an absolute value, so the highest seen is kept
                            // and targetUnit is ignored.
                            task.UpdateValue(targetNumber);
                            mIsChange = true;
                        }
                            break;

                        case ETaskType.UpgradeBuildingTo:
                        case ETaskType.StorageResources:
                        {
                            // Building level and stored resource tasks need an exact unit match
                            // and keep the highest value.
                            if (task.mTemplate.TargetUnit == targetUnit)
                            {
                                task.UpdateValue(targetNumber);
                                mIsChange = true;
                            }
                        }
                            break;

                        case ETaskType.PassPVELevel:
                        case ETaskType.CollectResource:
                        case ETaskType.TrainingMonster:
                        case ETaskType.UseMagicPVP:
                        case ETaskType.UseMagicPVE:
                        case ETaskType.UseMagicAny:
                        case ETaskType.DestroyBuilding:
                        case ETaskType.CrossBuilding:
                        case ETaskType.TriggerTrap:
                        {
                            // Counting tasks need an exact unit match, such as a monster or
                            // building type, and add the reported amount.
                            if (task.mTemplate.TargetUnit == targetUnit)
                            {
                                task.AddValue(targetNumber);
                                mIsChange = true;
                            }
                        }
                            break;

                        case ETaskType.ShareFB:
                        case ETaskType.IviteFriend:
                        case ETaskType.UpgradeBuildingCount:
                        case ETaskType.ReplacePassiveSkill:
                        case ETaskType.DestroyAnyBuilding:
                        case ETaskType.HeroExpAdd:
                        case ETaskType.GetPVPStar:
                        case ETaskType.FeedDragon:
                        case ETaskType.WaterMagicBean:
                        {
                            // These types add the amount whatever unit is reported; any type not
                            // listed here is ignored.
                            task.AddValue(targetNumber);
                            mIsChange = true;
                        }
                            break;
                    }
                }
            }
        }

        GameApp.DailyQuestSystem.AddPoint(type, targetUnit, targetNumber);
    }

    public void GetReward(int groupId)
    {
        // Unknown or unfinished groups are ignored, and since a claimed group is removed, it
        // cannot be claimed twice.
        if (mTaskGroups.ContainsKey(groupId))
        {
            TaskGroup taskGroup = mTaskGroups[groupId];
            if (!taskGroup.mIsFinish)
            {
                return;
            }
            // Rewards are applied before the checksum is generated below.
            GameApp.GameWorld.PlayerTown.AddNpcResource(taskGroup.mRewards, "main_quest_reward");

            GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_MAINQUEST, groupId);

            ClaimTask.request request = new ClaimTask.request();
            // Gift rewards are read before the group is removed.
            request.gifts = taskGroup.mRewards.GetGiftRewards();
            mTaskGroups.Remove(groupId);
            // AfterGroup lists follow-up group IDs separated by commas; an empty string adds none,
            // and AddNewGroup skips IDs of 0 and groups already present.
            if (taskGroup.mTemplate.AfterGroup.Length > 0)
            {
                string[] parts = taskGroup.mTemplate.AfterGroup.Split(',');
                foreach (string part in parts)
                {
                    int nextGroup = int.Parse(part);
                    AddNewGroup(nextGroup);
                }
            }
            UpdatePoint();

            // The task string is built after the removal and the follow-up additions, so the
            // server receives the new quest set along with the claim.
            request.task = GetMessageString();
            request.checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum();
            request.task_id = groupId;
            GameApp.SendToServer(request, Protocol.ClaimTask.Tag);

            // Setting the flag after the claim sends a separate RefeshTask request with the same
            // task string.
            mIsChange = true;
        }
    }

    /// <summary>
    /// Creates a group with all its tasks at 0 from the template's comma-separated TaskList; an ID
    /// of 0 or an existing group is ignored, and mIsChange is not set.
    /// </summary>
    public void AddNewGroup(int groupNewId)
    {
        if (groupNewId == 0)
        {
            return;
        }
        if (!mTaskGroups.ContainsKey(groupNewId))
        {
            TaskGroup taskGroup = new TaskGroup(groupNewId);
            string[] parts = taskGroup.mTemplate.TaskList.Split(',');
            foreach (string part in parts)
            {
                int TemplateId = int.Parse(part);
                Task task = new Task(TemplateId, 0, taskGroup);
                if (task.mTemplate != null)
                {
                    taskGroup.mTaskList.Add(task);
                }
            }

            // Evaluated before insertion, so conditions already met, such as a building level
            // reached earlier, show as finished immediately.
            taskGroup.CheckProcess();
            mTaskGroups.Add(groupNewId, taskGroup);
        }
    }

    /// <summary>
    /// Credits training tasks with the growth of each target monster type between the beforeMonster
    /// snapshot and the town's current counts: 3 before and 8 now adds 5, a drop adds 0, and a type
    /// missing from the snapshot counts from 0. mIsChange is not set.
    /// </summary>
    public void UpdateTrainingMonster(Dictionary<EMonsterType, int> beforeMonster, Town playerTown)
    {
        foreach (TaskGroup taskGroup in mTaskGroups.Values)
        {
            foreach (Task task in taskGroup.mTaskList)
            {
                if (task.mTemplate.TaskType == ETaskType.TrainingMonster && !task.mIsFinish)
                {
                    EMonsterType monsterType = (EMonsterType)task.mTemplate.TargetUnit;
                    // Tasks whose monster type the town does not hold get nothing.
                    if (playerTown.Monsters.ContainsKey(monsterType))
                    {
                        int count = 0;
                        if (beforeMonster.ContainsKey(monsterType))
                        {
                            count = beforeMonster[monsterType];
                        }

                        int newCount = playerTown.Monsters[monsterType] - count;
                        if (newCount < 0)
                        {
                            newCount = 0;
                        }

                        task.AddValue(newCount);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Re-derives every state-based task in all groups from the current town.
    /// </summary>
    public void CheckProcess()
    {
        foreach (TaskGroup taskGroup in mTaskGroups.Values)
        {
            taskGroup.CheckProcess();
        }
    }
}
