/*
 * Tracks the player's magic bean facility: its level, experience, hunt task list and the one hunt
 * in progress. Init(town) loads it from the server town snapshot, and later changes send requests
 * while updating local state at once. Watering spends a cost parsed from the level template and
 * adds experience; a level gain runs the Level setter, which swaps the template and refreshes the
 * building. A hunt runs HuntMagicBean, then HuntBean, directly or as a purchase window callback,
 * and ends by an early crystal finish or a collect. GetState derives the phase from task id,
 * worker hut id and end time.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System;
using Sproto;
using SprotoType;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class MagicBeanSystem : KernelSystem
{
    /// <summary>
    /// Attached from outside; the Level setter pushes each new template to it and updates its model
    /// only when it is set.
    /// </summary>
    public MagicBeanBuilding MagicBeanBuilding;
        
    /// <summary>
    /// Server building id of the bean; Init matches worker huts to it through their working_bid.
    /// </summary>
    private int mBID;

    /// <summary>
    /// Experience toward the next level; WaterBean subtracts Template.UpgradeEXP once it is
    /// reached.
    /// </summary>
    private int mExp;
    /// <summary>
    /// Id of the hunt task in progress; 0 means no hunt, which GetState maps to one of the ready
    /// states.
    /// </summary>
    private int mTaskID;
    /// <summary>
    /// Task picked in HuntMagicBean, kept here because HuntBean takes no arguments when it runs
    /// later as the purchase window's callback.
    /// </summary>
    private int mTempTaskID;

    private int mLevel;

    /// <summary>
    /// Worker hut busy with the current hunt; 0 while idle, and GetState logs an error when a task
    /// exists without one.
    /// </summary>
    private int mWorkerhutBID;

    /// <summary>
    /// Hunt end in GameApp.GameSystemTime units; an early finish sets it to 0 so the state reads
    /// Hunted at once.
    /// </summary>
    private int mHuntEndTime;

    /// <summary>
    /// -1 marks the cached minimum ShowLevel as not yet computed.
    /// </summary>
    private int UnlockLv2 = -1;
    private int UnlockLv3 = -1;

    /// <summary>
    /// Phases from GetState: the first three occur with no active task, while Hunting and Hunted
    /// have a task before and after its end time.
    /// </summary>
    public enum BeanState
    {
        ReadyWater,
        ReadyHunt,
        OnlyHunt,

        Hunting,
        Hunted,
    }

    public ExtendFacilityTemplate Template;

    private Dictionary<int, ExtendFacilityTemplate> mTemplateMap;
    
    public int WaterCostValue;
    public ECurrencyType WaterCostType;

    public List<MagicBeanTask> ListTask = new List<MagicBeanTask>();

    public event Action ResourceChanged;
    /// <summary>
    /// Raised after watering with old level, old experience fraction, new level and new fraction.
    /// </summary>
    public event Action<int, float, int, float> WaterDataChanged;
  
    public event Action HuntDataChanged;
    
    public int GetMaigcBeanBID()
    {
        return mBID;
    }

    /// <summary>
    /// Time left until mHuntEndTime; negative once the end time has passed.
    /// </summary>
    private int HuntLeftTime
    {
        get { return mHuntEndTime - GameApp.GameSystemTime; }
    }

    private bool IsOpenHunt()
    {
        return Template.Type == 2;
    }

    public ExtendFacilityTemplate GetTemplate(int level)
    {
        return TemplateMap[level];
    }

    /// <summary>
    /// Built once on first use from every ExtendFacilityTemplate of Type 1 or 2, keyed by Level.
    /// Two such templates with the same Level would make Dictionary.Add throw, and GetTemplate
    /// throws for a level with no entry.
    /// </summary>
    private Dictionary<int, ExtendFacilityTemplate> TemplateMap
    {
        get
        {
            if (mTemplateMap == null)
            {
                mTemplateMap = new Dictionary<int, ExtendFacilityTemplate>();
                foreach (var data in ExtendFacilityTemplate.msTemplates.Values)
                {
                    if (data.Type == 1 || data.Type == 2)
                    {
                        mTemplateMap.Add(data.Level, data);
                    }
                    
                }
            }
            return mTemplateMap;
        }
    }

    public bool Init()
    {
        return true;
    }

    public void Update(float dt)
    {
    }

    public void Quit()
    {
    }

    public BeanState GetState()
    {
        if (Template == null)
        {
            Debug.LogError("Template is Null");
            return BeanState.ReadyWater;
        }
        // Without a task the choice rests only on the template: max level offers hunting only,
        // Type 2 offers hunting, anything else offers watering.
        if (mTaskID == 0)
        {
            if (IsMaxLevel())
                return BeanState.OnlyHunt;
            if (IsOpenHunt())
                return BeanState.ReadyHunt;
            return BeanState.ReadyWater;
        }

        if (mWorkerhutBID == 0)
        {
            Debug.LogError("in hunting but no worker");
            return BeanState.ReadyWater;
        }

        // Reached as soon as time hits the end, including after an early finish sets the end time
        // to 0.
        if (GameApp.GameSystemTime >= mHuntEndTime)
        {
            return BeanState.Hunted;
        }

        return BeanState.Hunting;
    }

    public int Level
    {
        set
        {
            mLevel = value;
            Template = GetTemplate(mLevel);

            // ResStringConvert overwrites both outputs and leaves Meat and 0 when UpgradeCosts is
            // not a two-part string. Example: "2,500" gives type (ECurrencyType)2 and value 500.
            WaterCostValue = 0;
            WaterCostType = ECurrencyType.Meat;
            ResStringConvert(Template.UpgradeCosts, out WaterCostType, out WaterCostValue);
            // The building may not be attached yet, for example while Init sets the level.
            if (MagicBeanBuilding != null)
            {
                MagicBeanBuilding.ExtendFacilityTemplate = Template;

                MagicBeanBuilding.CheckModel();
            }

        }
        get { return mLevel; }
    }
    
    public int GetLevelForAchievement()
    {
        ExtendFacilityTemplate templateLv = GetTemplate(Level);
        // Type 1 templates report 0 for achievements; others report their ShowLevel.
        if (templateLv.Type == 1)
        {
            return 0;
        }
        else
        {
            return templateLv.ShowLevel;
        }
    }

    public int GetUnlockLv2()
    {
        if (UnlockLv2 != -1)
            return UnlockLv2;

        // Lowest ShowLevel among templates with a non-empty BoxBA, cached in UnlockLv2. If no
        // template has one, Int16.MaxValue (32767) is cached and returned.
        int lv = Int16.MaxValue;
        foreach (var kv in TemplateMap)
        {
            if (string.IsNullOrEmpty(kv.Value.BoxBA))
                continue;

            if (lv > kv.Value.ShowLevel)
            {
                lv = kv.Value.ShowLevel;
            }
        }

        UnlockLv2 = lv;
        return lv;
    }
    
    public int GetUnlockLv3()
    {
        if (UnlockLv3 != -1)
            return UnlockLv3;

        // Same search as GetUnlockLv2 but over BoxCA, cached in UnlockLv3.
        int lv = Int16.MaxValue;
        foreach (var kv in TemplateMap)
        {
            if (string.IsNullOrEmpty(kv.Value.BoxCA))
                continue;

            if (lv > kv.Value.ShowLevel)
            {
                lv = kv.Value.ShowLevel;
            }
        }

        UnlockLv3 = lv;
        return lv;
    }

    public int GetExp()
    {
        return mExp;
    }

    public int GetTotalExp()
    {
        return Template.UpgradeEXP;
    }

    public bool IsMaxLevel()
    {
        // A template whose UpdateTo is 0 is treated as the last level.
        return Template.UpdateTo == 0;
    }
    
    /// <summary>
    /// Parses "type,count". A string that does not split into exactly two parts leaves Meat and 0,
    /// a part that fails int.TryParse becomes 0, and a null string throws at Split.
    /// </summary>
    private void ResStringConvert(string res, out ECurrencyType type, out int count)
    {
        type = ECurrencyType.Meat;
        count = 0;
        string[] res0 = res.Split(',');
        if (res0.Length == 2)
        {
            int tempType = 0;
            int.TryParse(res0[0], out tempType);
            type = (ECurrencyType) tempType;
            int.TryParse(res0[1], out count);
        }
    }

    public void WaterMagicBean()
    {
        // Checks run in order: palace level, worker count, then currency. Each failure shows UI
        // and stops without watering.
        int palaceLevel = GameApp.GameWorld.PlayerTown.PalaceLevel;
        if (palaceLevel < Template.UpgradeConditions)
        {
            GameApp.GameGui.AddTips(ETipsType.PalaceLevelLess);
            return;
        }

        if (GameApp.GameWorld.PlayerTown.WorkerNumber == 0)
        {
            GameApp.GameGui.OpenUI(EUiPanel.Builder);
            return;
        }

        int needCount = WaterCostValue;
        
        bool enough = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(WaterCostType, needCount);
        if (!enough)
        {
            // A crystal shortfall opens the crystal purchase window, and a blood shortfall shows a
            // tip; both stop here.
            if (WaterCostType == ECurrencyType.Crystal)
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
            else if(WaterCostType == ECurrencyType.Blood1)
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
                return;
            }
            else if(WaterCostType == ECurrencyType.Gold || WaterCostType == ECurrencyType.Meat)
            {
                // A gold or meat shortfall opens the window offering to cover the difference from
                // ResourcesDvalue. WaterBean is its callback, so watering resumes only through
                // that window.
                XTable dic = new XTable();
                dic["Type"] = 1;
                dic[WaterCostType.ToString()] = GameApp.GameWorld.PlayerTown.ResourcesDvalue(WaterCostType, needCount);
                dic["Action"] = 1;
                dic["TemplateId"] = 0;
                GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, dic, WaterBean);
                return;
            }
            return;
        }
        
        WaterBean();
        
    }

    private void WaterBean()
    {

        
        // The request names a free worker hut, and the cost is deducted locally straight after
        // sending, without waiting for a reply.
        GameApp.SendToServer(new UpgradeMagicBean.request
        {
            ubid = GameApp.GameWorld.PlayerTown.GetFreeWorkerHut().FacilityId
        }, Protocol.UpgradeMagicBean.Tag);

        GameApp.GameWorld.PlayerTown.ReductResources(WaterCostType, WaterCostValue, "water");
    
        if (ResourceChanged != null)
            ResourceChanged();
        
        // The old fraction uses the current template. Level++ runs the setter, which replaces
        // Template and the water cost, so newValue is measured against the next level's
        // UpgradeEXP.
        int oldLevel = Level;
        float oldValue = mExp/(float)Template.UpgradeEXP;
                
        // At most one level is gained per watering. Example: UpgradeEXP 100, mExp 90 and GetEXP 20
        // give 110, then 10 is carried over and the level rises by one.
        mExp += Template.GetEXP;
        if (mExp >= Template.UpgradeEXP)
        {
            mExp -= Template.UpgradeEXP;
            Level ++;
        }
        int newLevel = Level;
        // Reports a full bar when the new level has no experience target.
        float newValue = 1f;
        if (Template.UpgradeEXP != 0)
        {
            newValue = mExp/(float)Template.UpgradeEXP;
        }
        
        if (WaterDataChanged != null)
            WaterDataChanged(oldLevel, oldValue, newLevel, newValue);
        
        // Counts one watering toward WaterMagicBean tasks.
        GameApp.TaskSystem.AddPoint(ETaskType.WaterMagicBean,0, 1);
    }
    
   
    public void Init(SprotoType.town.Town town)
    {
        SprotoType.town.MagicBean data = town.buildings.magic_bean;
        if (data == null)
        {
            // Without bean data only the level is set; every other field keeps its value.
            Level = 0;
        }
        else
        {
            // Level is set before InitHuntTask because building the task list reads box times and
            // costs from Template.
            Level = (int)data.level;
            mBID = (int)data.bid;
            mExp = (int)data.exp;
            mTaskID = (int)data.task_id;
            // The end time is read only while a task is active.
            if (mTaskID != 0)
                mHuntEndTime = (int)data.task_end_ts;

            InitHuntTask(town.profile.magic_bean_tasks);

            // Finds the worker hut whose working_bid is this bean; stays 0 if there is none.
            mWorkerhutBID = 0;
            foreach (var hut in town.buildings.worker_dorms.Values)
            {
                if ((int)hut.working_bid == mBID)
                {
                    mWorkerhutBID = (int)hut.bid;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Linear search of ListTask; returns null when no task has the id, including id 0.
    /// </summary>
    private MagicBeanTask GetTask(int taskID)
    {
        foreach (var task in ListTask)
        {
            if (task.taskID == taskID)
                return task;
        }

        return null;
    }

    public MagicBeanTask GetDoingTask()
    {
        return GetTask(mTaskID);
    }
    
    public void HuntMagicBean(int taskID)
    {
        // A hunt may start only from the states with no active task that offer hunting.
        if (GetState() != BeanState.ReadyHunt && GetState() != BeanState.OnlyHunt)
        {
            Debug.LogError("cant hunt " + GetState());
            return;
        }

        if (GameApp.GameWorld.PlayerTown.WorkerNumber == 0)
        {
            GameApp.GameGui.OpenUI(EUiPanel.Builder);
            return;
        }

        // Stored before the currency check so HuntBean, possibly called later from the purchase
        // window, uses this task.
        mTempTaskID = taskID;
        MagicBeanTask task = GetTask(mTempTaskID);

        ECurrencyType needType = (ECurrencyType)task.Cost.type;
        int needCount = task.Cost.count;

        bool enough = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(needType, needCount);
        if (!enough)
        {
            // Shortfalls are handled as in WaterMagicBean, except that HuntBean is the purchase
            // window's callback.
            if (needType == ECurrencyType.Crystal)
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
            else if(needType == ECurrencyType.Blood1)
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
            }
            else if(needType == ECurrencyType.Gold || needType == ECurrencyType.Meat)
            {
                XTable dic = new XTable();
                dic["Type"] = 1;
                dic[needType.ToString()] = GameApp.GameWorld.PlayerTown.ResourcesDvalue(needType, needCount);
                dic["Action"] = 1;
                dic["TemplateId"] = 0;
                
                GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, dic, HuntBean);
            }
        }
        else
        {
            HuntBean();
        }
    }

    private WorkerHut GetWorkerHut()
    {
        Town town = GameApp.GameWorld.PlayerTown;
        return town.GetWorkerHut(mWorkerhutBID);
    }

    private void HuntBean()
    {
        mTaskID = mTempTaskID;
        Town town = GameApp.GameWorld.PlayerTown;
        MagicBeanTask task = GetTask(mTempTaskID);

        // The building's start time and duration mirror the hunt so it can show progress.
        // town.StartHunt returns the worker hut whose id goes into the request and into
        // mWorkerhutBID.
        mHuntEndTime = GameApp.GameSystemTime + task.taskTime;
        

        MagicBeanBuilding.UpgradeStartTime = GameApp.GameSystemTime;
        MagicBeanBuilding.UpgradeTime = task.taskTime;

        WorkerHut workerhut = town.StartHunt(MagicBeanBuilding, mHuntEndTime);
        mWorkerhutBID = workerhut.FacilityId;
        GameApp.SendToServer(new StartMagicBeanTask.request()
        {
            ubid = workerhut.FacilityId,
            task_id = mTempTaskID,
        }, Protocol.StartMagicBeanTask.Tag);

        // The task cost is deducted after the request is sent.
        ECurrencyType needType = (ECurrencyType)task.Cost.type;
        int needCount = task.Cost.count;
        GameApp.GameWorld.PlayerTown.ReductResources(needType, needCount, "hunt");

        if (ResourceChanged != null)
            ResourceChanged();

        GameApp.GameGui.CloseUI(EUiPanel.MagicBeansHunt);
        RefreshBuidFunction();
    }

    private void RefreshBuidFunction()
    {
        // Reopens the build function panel when it shows this bean building, so the panel redraws
        // for the new state. Panels for other buildings are left alone.
        if (GameApp.GameGui.IsOpenUi(EUiPanel.BuildFunction))
        {
            BuildFunctionController controller =
                GameApp.GameGui.GetUI(EUiPanel.BuildFunction).GetComponent<BuildFunctionController>();
            if (controller.facility == MagicBeanBuilding)
            {
                GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
                GameApp.GameGui.OpenUI(EUiPanel.BuildFunction);
            }
        }
    }
    
    public void OnSC_MagicBeanTaskNotify(SprotoTypeBase msg)
    {
        MagicBeanTaskNotify.request data = msg as MagicBeanTaskNotify.request;

        // Server push: replaces ListTask, notifies listeners, then acknowledges with the message's
        // tid.
        InitHuntTask(data.tasks);

        if (HuntDataChanged != null)
        {
            HuntDataChanged();
        }

        GameApp.SendToServer(new ConfirmMagicBeanTaskNotify.request()
        {
            tid = data.tid
        }, Protocol.ConfirmMagicBeanTaskNotify.Tag);
    }

    private void SureFinishMagicBeanHunt()
    {
        // The crystal cost comes from the time left and is deducted. Zeroing the end time makes
        // GetState report Hunted, and the building timer is cleared to match.
        int needCrystal = GameWorld.TimeCostCrystal(HuntLeftTime, false, 3);
        GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, needCrystal, "FinishHunt");
        mHuntEndTime = 0;

        MagicBeanBuilding.UpgradeStartTime = 0;
        MagicBeanBuilding.UpgradeTime = 0;

        GameApp.SendToServer(new FinishnowMagicBeanTask.request()
        {
            ubid = mWorkerhutBID
        }, Protocol.FinishnowMagicBeanTask.Tag);

        Town town = GameApp.GameWorld.CurrentTown;
        // The town releases the hunt through FinishHunt with the worker hut id.
        town.FinishHunt(MagicBeanBuilding, mWorkerhutBID);
        RefreshBuidFunction();
    }

    public void FinishMagicBeanHunt()
    {
        // A cost of at least one crystal goes through a confirmation window that calls
        // SureFinishMagicBeanHunt. Below that, the hunt finishes directly if the currency check
        // passes, and otherwise the crystal purchase window opens.
        int needCrystal = GameWorld.TimeCostCrystal(HuntLeftTime, false);
        if (needCrystal >= 1)
        {
            XTable data = new XTable();
            data["Type"] = 2;
            data["Crystal"] = needCrystal;
            data["Name"] = "BeanOpUI_Hunting";
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, data, SureFinishMagicBeanHunt);

            return;
        }

        bool enough = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, needCrystal);
        if (enough)
        {
            SureFinishMagicBeanHunt();
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
    }

    public void CollectMagicBeanTask()
    {
        

        Town town = GameApp.GameWorld.CurrentTown;

        // The current task's rewards are added locally, the claim is sent and the hut is freed.
        // Both ids are then reset to 0 so GetState returns to a ready state.
        MagicBeanTask task = GetDoingTask();
        task.AddRewardsToItemSystem();

        GameApp.SendToServer(new ClaimMagicBeanTask.request()
        {
            ubid = mWorkerhutBID
        }, Protocol.ClaimMagicBeanTask.Tag);

        town.FreeHuntAfterCollectHunt(mWorkerhutBID);

        mWorkerhutBID = 0;
        mTaskID = 0;

        RefreshBuidFunction();
    }
    
    private void InitHuntTask(List<stat.MagicBeanTask> tasks)
    {
        // Cleared first, so null input leaves the list empty. Template must already be set.
        ListTask.Clear();
        if (tasks == null)
            return;

        for (int i = 0; i < tasks.Count; i++)
        {
            stat.MagicBeanTask missionData = tasks[i];

            MagicBeanTask data = new MagicBeanTask();

            data.taskID = (int)missionData.task_id;

            //时间

            int taskTime = 0;
            string cost = String.Empty;
            // Position picks the box: index 0, 1 and 2 take time and cost from box A, B and C.
            // Later entries keep time 0 and an empty cost, which ResStringConvert turns into Meat
            // and 0.
            switch (i)
            {
                case 0:
                    taskTime = Template.BoxAFinishTime;
                    cost = Template.BoxACost;
                    break;
                case 1:
                    taskTime = Template.BoxBFinishTime;
                    cost = Template.BoxBCost;
                    break;
                case 2:
                    taskTime = Template.BoxCFinishTime;
                    cost = Template.BoxCCost;
                    break;
                default:
                    break;
            }

            data.taskTime = taskTime;

            int count = 0;
            ECurrencyType type = ECurrencyType.Meat;
            ResStringConvert(cost, out type, out count);
            data.Cost.count = count;
            data.Cost.type = (int) type;
            
            foreach (var rewardData in missionData.award)
            {
                
                MagicBeanGiftReward reward = new MagicBeanGiftReward();
                reward.count = (int)rewardData.award.amount;
                reward.type = (int)rewardData.award.type;
                // Any non-zero mask marks the reward as hidden.
                reward.hide = ((int)rewardData.mask == 0) ? false : true;
                data.listReward.Add(reward);
            }
            
            ListTask.Add(data);
        }
    }
}
