/*
 * Tracks the daily quest set. The server sends quest ids and a status string. From these the
 * system builds DailyQuest progress objects, fills up to three tiered reward slots from the
 * templates, and restores progress and reward states from the string. Game events report through
 * AddPoint, which advances matching quests and unlocks tiers at 2, 4 and 6 finished quests. Each
 * change is serialized by GetState and sent through SaveFile, which holds back while
 * mWaitSendServer is set until SendServerInfo flushes it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Sproto;
using SprotoType;

/// <summary>
/// Progress on one quest, clamped to the template's TargetNumber. Once finished, it no longer
/// changes.
/// </summary>
public class DailyQuest
{
    public DailyQuestTemplate mTemplate;

    public int mValue = 0;

    public bool mIsFinish = false;

    public DailyQuest(int questId, int value)
    {
        // An id with no template throws, which aborts the whole quest setup in Init.
        mTemplate = DailyQuestTemplate.GetTemplate(questId);
        if (mTemplate == null)
            throw new Exception("Not Found DailyQuestTemplate By Id :" + questId);
        mValue = value;
        mIsFinish = mValue >= mTemplate.TargetNumber;
    }

    /// <summary>
    /// Adds to the progress. Calling it with 0 just re-applies the clamp and the finished check,
    /// which LoadFile relies on after writing mValue directly.
    /// </summary>
    public void AddValue(int number)
    {
        if (mIsFinish)
        {
            return;
        }
        int target = mTemplate.TargetNumber;
        mValue += number;
        if (mValue >= target)
        {
            mValue = target;
            mIsFinish = true;
        }
    }

    /// <summary>
    /// Keeps the higher of the current and reported values. Example: with target 5 and value 2, a
    /// report of 4 gives 4, and a later report of 3 leaves it at 4.
    /// </summary>
    public void UpdateValue(int number)
    {
        if (mIsFinish)
        {
            return;
        }
        int target = mTemplate.TargetNumber;
        if (number > mValue)
        {
            mValue = number;
            if (mValue >= target)
            {
                mValue = target;
                mIsFinish = true;
            }
        }
    }
}

/// <summary>
/// One reward tier. Its State moves from UnFinish to UnGet through SetFinish, and to WasGet in
/// GetReward.
/// </summary>
public class DailyQuestReward
{
    public NpcReward Reward;

    public EDailyQuestState State;

    public int TemplateId;

    public DailyQuestReward(int templateid)
    {
        TemplateId = templateid;
        Reward = new NpcReward(DailyQuestTemplate.GetTemplate(TemplateId).Rewards);
        State = EDailyQuestState.UnFinish;
    }

    public void SetFinish()
    {
        // Only an unfinished reward becomes claimable, so a claimed reward is not reset when
        // AddPoint passes the threshold again.
        if (State == EDailyQuestState.UnFinish)
        {
            State = EDailyQuestState.UnGet;
        }
    }
}

public class DailyQuestSystem : KernelSystem
{
    public DailyQuestReward Reward_1;
    public DailyQuestReward Reward_2;
    public DailyQuestReward Reward_3;

    public Dictionary<int, DailyQuest> DailyQuestList = new Dictionary<int, DailyQuest>();

    public int mFinishPoint = 0;

    public float RefreshTimeLeft = 0;
    public bool mIsHasQuest = false;

    /// <summary>
    /// Seconds between recounts of claimable tiers. mUpdateTimeLeft starts at 0, so the first
    /// Update recounts at once.
    /// </summary>
    private float mUpdateTime = 2;
    private float mUpdateTimeLeft = 0;

    public int FinishCount
    {
        get
        {
            int count = 0;
            foreach (var item in DailyQuestList.Values)
            {
                if (item.mIsFinish)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public bool Init()
    {
        mIsHasQuest = false;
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

    public void Quit()
    {
    }

    /// <summary>
    /// mFinishPoint counts the tiers whose reward is ready to claim (UnGet), from 0 to 3. A null
    /// slot counts as not ready.
    /// </summary>
    public void UpdatePoint()
    {
        int point = 0;
        if (Reward_1 != null && Reward_1.State == EDailyQuestState.UnGet)
        {
            point++;
        }
        if (Reward_2 != null && Reward_2.State == EDailyQuestState.UnGet)
        {
            point++;
        }
        if (Reward_3 != null && Reward_3.State == EDailyQuestState.UnGet)
        {
            point++;
        }
        mFinishPoint = point;
    }

    /// <summary>
    /// Order matters here. Quests start at 0 and the reward slots are created fresh as UnFinish.
    /// LoadFile then overwrites progress and reward states, and only after that are monster counts
    /// added and the result sent back.
    /// </summary>
    private void Init(List<long> infoes, int QuestDate, string saveInfo)
    {
        if (infoes != null && infoes.Count > 0)
        {
            mIsHasQuest = true;

            // The foreach casts each long id to int, and a repeated id makes Dictionary.Add throw.
            foreach (int id in infoes)
            {
                DailyQuest quest = new DailyQuest(id, 0);
                DailyQuestList.Add(id, quest);
            }

            UpdateReward();
            LoadFile(saveInfo);

            Dictionary<EMonsterType, int> beforeMonster = new Dictionary<EMonsterType, int>();
            // The saved baseline has the form "type,count;type,count", parsed with int.Parse, so a
            // malformed entry throws.
            if (LocalSaved.Instance.TrainingMonster.Length > 0)
            {
                string[] infos = LocalSaved.Instance.TrainingMonster.Split(';');

                foreach (string str in infos)
                {
                    string[] _d = str.Split(',');
                    beforeMonster.Add((EMonsterType)int.Parse(_d[0]), int.Parse(_d[1]));
                }
            }

            // Each TrainingMonster quest gains the town's current count minus the saved count,
            // floored at 0. Example: 10 now and 7 saved adds 3.
            UpdateTrainingMonster(beforeMonster);

            SaveFile();
        }
        else
        {
            mIsHasQuest = false;
            Debug.Log("NULLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLL");
        }
    }

    /// <summary>
    /// Each quest whose template has rewards and a RewardsLevel of 1, 2 or 3 fills that slot. If
    /// two quests share a level, the one enumerated later wins, and slots for absent levels keep
    /// their earlier object.
    /// </summary>
    public void UpdateReward()
    {
        foreach (var item in DailyQuestList.Values)
        {
            if (item.mTemplate.Rewards.Length > 0 && item.mTemplate.RewardsLevel > 0)
            {
                DailyQuestReward reward = new DailyQuestReward(item.mTemplate.TemplateID);
                if (item.mTemplate.RewardsLevel == 1)
                {
                    Reward_1 = reward;
                }
                else if (item.mTemplate.RewardsLevel == 2)
                {
                    Reward_2 = reward;
                }
                else if (item.mTemplate.RewardsLevel == 3)
                {
                    Reward_3 = reward;
                }
            }
        }
    }

    public void UpdateTrainingMonster(Dictionary<EMonsterType, int> beforeMonster)
    {
        Town town = GameApp.GameWorld.PlayerTown;
        foreach (var item in DailyQuestList.Values)
        {
            if (item.mTemplate.QuestEType == ETaskType.TrainingMonster && !item.mIsFinish)
            {
                EMonsterType type = (EMonsterType)item.mTemplate.TargetUnit;
                if (town.Monsters.ContainsKey(type))
                {
                    int beforeNum = 0;
                    if (beforeMonster.ContainsKey(type))
                    {
                        beforeNum = beforeMonster[type];
                    }
                    int number = town.Monsters[type] - beforeNum;
                    if (number < 0)
                        number = 0;
                    item.AddValue(number);
                }
            }
        }
    }

    /// <summary>
    /// 添加进度(可能会因为任务还未初始化我找不到任务而失效)
    /// </summary>
    /// <param name="type"></param>
    /// <param name="targetUnit"></param>
    /// <param name="targetNumber"></param>
    public void AddPoint(ETaskType type, int targetUnit, int targetNumber)
    {
        // Progress is ignored until the palace reaches level 3.
        if (GameApp.GameWorld.PlayerTown.PalaceLevel < 3)
        {
            return;
        }
        int finishCount = 0;
        foreach (var item in DailyQuestList.Values)
        {
            if (item.mTemplate.QuestEType == type && !item.mIsFinish)
            {
                switch (type)
                {
                    // Star quests count when the reported unit meets or exceeds the template's
                    // TargetUnit, not only on an exact match.
                    case ETaskType.GetStarByPVP:
                    case ETaskType.GetStarByPVE:
                        if (targetUnit >= item.mTemplate.TargetUnit)
                        {
                            item.AddValue(targetNumber);
                            SaveFile();
                        }
                        break;
                    // These types report an absolute value, so UpdateValue keeps the highest
                    // report instead of summing.
                    case ETaskType.UpgradeBuildingTo:
                    case ETaskType.StorageResources:
                    case ETaskType.UpgradePassiveSkill:
                        if (item.mTemplate.TargetUnit == targetUnit)
                        {
                            item.UpdateValue(targetNumber);
                            SaveFile();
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
                    case ETaskType.Rename:
                    case ETaskType.JoinGuild:
                    case ETaskType.BindAccount:
                        if (item.mTemplate.TargetUnit == targetUnit)
                        {
                            item.AddValue(targetNumber);
                            SaveFile();
                        }
                        break;
                    // These types accept any unit and add the reported number.
                    case ETaskType.ShareFB:
                    case ETaskType.IviteFriend:
                    case ETaskType.PlaySPVE:
                    case ETaskType.UpgradeBuildingCount:
                    case ETaskType.ReplacePassiveSkill:
                    case ETaskType.DestroyAnyBuilding:
                    case ETaskType.HeroExpAdd:
                    case ETaskType.GetPVPStar:
                    case ETaskType.FeedDragon:
                    case ETaskType.WaterMagicBean:
                        item.AddValue(targetNumber);
                        SaveFile();
                        break;

                    default:
                        break;
                }
            }

            // finishCount covers every finished quest, not only those of the reported type.
            if (item.mIsFinish)
                finishCount++;
        }

        // Tiers unlock at 2, 4 and 6 finished quests. UpdateReward must have filled the slots
        // before a threshold is reached.
        if (finishCount >= 2)
        {
            Reward_1.SetFinish();
        }
        if (finishCount >= 4)
        {
            Reward_2.SetFinish();
        }
        if (finishCount >= 6)
        {
            Reward_3.SetFinish();
        }
            
    }

    //领取收获
    public void GetReward(DailyQuestReward reward)
    {
        // Resources are added locally before the request is built, so the checksum sent already
        // includes the claimed reward.
        GameApp.GameWorld.PlayerTown.AddNpcResource(reward.Reward, "daily_quest_reward");
        reward.State = EDailyQuestState.WasGet;
        GameApp.GameWorld.AddRecordAction(ERecordAction.ReceiveRewardDailyQuest, new int[] { reward.TemplateId });
        GameApp.AchievementSystem.AddPoint(EAchievementType.TaskMaster, 1, true);
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("PalaceLevel", GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
        dict.Add("RewardLevel", DailyQuestTemplate.GetTemplate(reward.TemplateId).RewardsLevel.ToString("00"));
        GameApp.SendToServer(new ClaimDailyQuest.request { gifts = reward.Reward.GetGiftRewards(), checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(), task_num = DailyQuestTemplate.GetTemplate(reward.TemplateId).RewardsLevel, status = GetState() }, Protocol.ClaimDailyQuest.Tag);

        SaveFile();
        UpdatePoint();
    }

	/// <summary>
    /// (RewardState,)*3;(templateId,value)*n
	/// </summary>
    /// <returns></returns>
    private string GetState()
    {
        // Example: tier states 1,0,0 with quest 101 at 3 and quest 102 at 5 give
        // "1,0,0;101,3;102,5". The prefix always ends with ';', so the trim removes only the final
        // separator. All three slots must be set.
        string saveString = string.Format("{0},{1},{2};", (int)Reward_1.State, (int)Reward_2.State, (int)Reward_3.State);
        foreach (var item in DailyQuestList.Values)
        {
            saveString += string.Format("{0},{1};", item.mTemplate.TemplateID, item.mValue);
        }
        if (saveString.Length > 0)
        {
            saveString = saveString.Substring(0, saveString.Length - 1);
        }
        return saveString;
    }

    #region NetWork

    public void InitDailyQuestSend(stat.DailyQuests info)
    {
        // The list is emptied even when info is null, which leaves no quests for AddPoint.
        DailyQuestList.Clear();
        if (info == null)
            return;
        RefreshTimeLeft = info.refresh_time;
        Init(info.quests, (int)info.recv_time, info.status);
    }

    public void On_DailyTaskNotify(SprotoTypeBase msg)
    {
        if (msg == null)
            return;
        Debug.Log("<color=Red>服务器发起重置命令重置7天签到</color>");
        var message = (DailyTaskNotify.request)msg;
        // Handles the server's daily reset. Share limits, medal gift, quests, black market and
        // sign-in are reinitialized. The reset is confirmed with the notify's tid, and the town's
        // daily counters return to 0.
        GameApp.ActivitiesSystem.ShareMaxCount = (int)message.share;
        GameApp.ActivitiesSystem.SharePVPBattle = (int)message.pvp_share;

        GameApp.GameWorld.InitDailyMedalGift(message.daily_medal);
        InitDailyQuestSend(message.daily_quests);
        GameApp.BlackMarketSystem.InitGoodsInfo(message.black_market);
        GameApp.SignSystem.Reset7DayInfo(message.continue_sign);
        GameApp.SendToServer(new ConfirmDailyTask.request { tid = message.tid }, Protocol.ConfirmDailyTask.Tag);

        GameApp.GameWorld.PlayerTown.DailyAttackCount = 0;
        GameApp.GameWorld.PlayerTown.DailyGivedCount = 0;
        GameApp.GameWorld.PlayerTown.DailyInvitedCount = 0;
    }

    /// <summary>
    /// 发送服务器存储
    /// </summary>
    public bool mWaitSendServer = false;
    bool mHasInfoToSend = false;
    public void SaveFile()
    {
        // While mWaitSendServer is set, only a flag is kept, so several changes collapse into one
        // later send.
        if (!mWaitSendServer)
            GameApp.SendToServer(new SprotoType.RefeshDailyQuest.request { status = GetState() }, Protocol.RefeshDailyQuest.Tag);
        else
            mHasInfoToSend = true;
    }

    public void LoadFile(string saveString)
    {
        if (saveString != null && saveString.Length > 0)
        {
            string[] infoes = saveString.Split(';');
            Dictionary<int, int> dict = new Dictionary<int, int>();
            // Index 0 holds the reward states, so quest entries start at 1. A malformed entry or a
            // repeated id throws.
            for (int i = 1; i < infoes.Length; i++)
            {
                string[] info = infoes[i].Split(',');
                int templateId = int.Parse(info[0]);
                int value = int.Parse(info[1]);
                dict.Add(templateId, value);
            }

            // If any saved id is not among the current quests, the whole string is ignored, reward
            // states included.
            foreach (var item in dict.Keys)
            {
                if (!DailyQuestList.ContainsKey(item))
                {
                    return;
                }
            }

            foreach (var item in dict.Keys)
            {
                if (DailyQuestList.ContainsKey(item))
                {
                    DailyQuestList[item].mValue = dict[item];
                    // mValue was just overwritten directly, so AddValue(0) clamps it to the target
                    // and sets the finished flag.
                    DailyQuestList[item].AddValue(0);
                }
            }

            string[] rewardState = infoes[0].Split(',');
            Reward_1.State = (EDailyQuestState)int.Parse(rewardState[0]);
            Reward_2.State = (EDailyQuestState)int.Parse(rewardState[1]);
            Reward_3.State = (EDailyQuestState)int.Parse(rewardState[2]);
        }
    }

    /// <summary>
    /// Flushes a deferred save. The wait flag is cleared only for this one SaveFile call and then
    /// set again, so later saves stay deferred.
    /// </summary>
    public void SendServerInfo()
    {
        if (mHasInfoToSend)
        {
            mWaitSendServer = false;
            SaveFile();
            mWaitSendServer = true;
            mHasInfoToSend = false;
        }
    }
    #endregion
}
