/*
 * Runs a barracks that trains soldiers in a queue: ProductingList keeps the order in which soldier
 * types were first queued, MonstersProducting holds how many of each type are waiting, and a
 * countdown tracks the soldier at the head of the queue. The queue is loaded from server data,
 * FixedUpdate moves the countdown on, and FinishProductingOne moves each finished soldier into the
 * town's Monsters. Finished soldiers are gathered and sent to the server in one CreateSoldierList
 * request per tick. Adding or cancelling soldiers sends a full UpdateTraining snapshot. The class
 * also keeps a MonsterFree scene object for each finished soldier and reshapes those objects when
 * a tech applies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SprotoType;
using Sproto;

public class Barracks : Building
{
    /// <summary>
    /// 已完成的
    /// </summary>
    public Dictionary<EMonsterType, int> Monsters;
    /// <summary>
    /// 训练中的
    /// </summary>
    public Dictionary<EMonsterType, int> MonstersProducting;

    /// <summary>
    /// 士兵的训练类型顺序排列
    /// </summary>
    public List<EMonsterType> ProductingList;
    /// <summary>
    /// 训练过队列中第一个士兵剩余的时间
    /// </summary>
    private float mCurrentProductingTimeLeft = 0;
    /// <summary>
    /// 从服务器获得的上次队列中第一个士兵训练完毕的时间
    /// </summary>
    private int mStartTime = 0;
    /// <summary>
    /// 正在训练的士兵的人口数
    /// </summary>
    public int MonsterProductingPopula = 0;
    public float CurrentProductingTimeLeft
    {
        get
        {
            return mCurrentProductingTimeLeft;
        }
        set
        {
            mCurrentProductingTimeLeft = value;
        }
    }
    /// <summary>
    /// Free training capacity, in population. Example: FacilityTemplate.Training 20 with 12
    /// population in the queue gives 8.
    /// </summary>
    public int MonsterProductingLeft { get { return FacilityTemplate.Training - MonsterProductingPopula; } }
    /// <summary>
    /// FinishProductingOne sets this when the town has no room for the head soldier.
    /// FinishUpGrade(true) clears it, and so does DeleteOneProducting when it removes a whole type.
    /// </summary>
    public bool IsPauseProducting = false;


    /// <summary>
    /// Icon of the head soldier type; GetCurrentTrainFace returns it only while the queue is not
    /// empty.
    /// </summary>
    private string mCurrentTrainFace = null;
    /// <summary>
    /// Full training time of one head soldier, EnlistTime * (1 - MonsterBuildAddition buff).
    /// Example: EnlistTime 60 with buff 0.25 gives 45.
    /// </summary>
    private float mCurrentTrainTotalTime = 0;

    /// <summary>
    /// Spawned display objects for finished soldiers, one list per type. ShowMonster keeps each
    /// list's length in step with Monsters, and ChangeTechView may then reshape it.
    /// </summary>
    Dictionary<EMonsterType, List<MonsterFree>> MonsterGameObjects = null;
    /// <summary>
    /// Holds the template while the crystal window is open, so that SureProduct can retry the same
    /// purchase.
    /// </summary>
    MonsterTemplate mMonsterTemplate;
    private bool mShowMonster = true;

    /// <summary>
    /// Soldiers finished since the last FixedUpdate, one troop per type with a running amount.
    /// FixedUpdate sends them and then empties the dictionary.
    /// </summary>
    private Dictionary<EMonsterType, common.Troop> mFinishCreateMonster = new Dictionary<EMonsterType, common.Troop>();
    public Barracks()
    {
        Monsters = new Dictionary<EMonsterType, int>();
        MonstersProducting = new Dictionary<EMonsterType, int>();
        ProductingList = new List<EMonsterType>();
        MonsterGameObjects = new Dictionary<EMonsterType, List<MonsterFree>>();
    }
    /// <summary>
    /// 加载后端传来的建筑定义好的训练队列
    /// </summary>
    /// <param name="info"></param>
    public override void LoadBuildingInfo(SprotoTypeBase info)
    {
        // The cast throws if info is not a town.Barrack.
        town.Barrack baseInfo = (town.Barrack)info;
        if (baseInfo.HasProduce && baseInfo.produce.HasTroops)
        {
            town.TrainingProduce trainingProduce = baseInfo.produce;
            for (int i = 0; i < trainingProduce.troops.Count; i++)
            {
                common.Troop troop = trainingProduce.troops[i];
                // Zero amounts and repeated types are skipped, so each type sits in ProductingList
                // at most once and both collections hold the same keys. Entries are appended to
                // whatever the collections already hold.
                if (troop.amount > 0 && !MonstersProducting.ContainsKey((EMonsterType)troop.troop_type))
                {
                    MonstersProducting.Add((EMonsterType)troop.troop_type, (int)troop.amount);
                    ProductingList.Add((EMonsterType)troop.troop_type);
                }
            }
        }
        if (ProductingList.Count > 0)
        {
            mCurrentTrainFace = GameWorld.GetMonsterTemplateByType(ProductingList[0],mTown).ExtendTemplate.Face;
            mCurrentTrainTotalTime = GameWorld.GetMonsterTemplateByType(ProductingList[0],mTown).EnlistTime * (1 - GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.MonsterBuildAddition)); ;
            // The server timestamp marks when the head soldier started. Time left = start - now +
            // full time. Example: start 1000, now 1030, full 45 gives 15. A negative result makes
            // the next UpdateTraining finish soldiers at once.
            mStartTime = (int)baseInfo.produce.timestamp;
            CurrentProductingTimeLeft = mStartTime - GameApp.GameSystemTime + mCurrentTrainTotalTime;
        }
        CountPopula();
    }
    public override void ConstructBuildingInfo(SprotoTypeBase info)
    {
        
    }
    /// <summary>
    /// 加载rpc中建筑的各种状态信息
    /// </summary>
    /// <param name="information"></param>
    public override void LoadBuildingInfo(FacilityInformation information)
    {
        foreach (var item in information.ProducingMonsters)
        {
            if(item.Number>0 && !MonstersProducting.ContainsKey((EMonsterType)item.MonsterType))
            {
                MonstersProducting.Add((EMonsterType)item.MonsterType, item.Number);
                ProductingList.Add((EMonsterType)item.MonsterType);
            }
        }

        if (ProductingList.Count > 0)
        {
            mCurrentTrainFace = GameWorld.GetMonsterTemplateByType(ProductingList[0], mTown).ExtendTemplate.Face;
            mCurrentTrainTotalTime = GameWorld.GetMonsterTemplateByType(ProductingList[0], mTown).EnlistTime * (1 - GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.MonsterBuildAddition));
            mStartTime = information.ProduceStartTime;
            CurrentProductingTimeLeft = mStartTime - GameApp.GameSystemTime + mCurrentTrainTotalTime;
        }
        CountPopula();
    }

    /// <summary>
    /// 将训练队列信息写入rpc中的建筑信息
    /// </summary>
    /// <param name="information"></param>
    public override void ConstructBuildingInfo(FacilityInformation information)
    {
        foreach(EMonsterType type in ProductingList)
        {
            MonsterInformation monsterInformation = new MonsterInformation();
            monsterInformation.MonsterType = (short)type;
            monsterInformation.Number = (short)MonstersProducting[type];
            information.ProducingMonsters.Add(monsterInformation);
        }
        if(ProductingList.Count > 0)
            information.ProduceStartTime = GameApp.GameSystemTime + (int)(CurrentProductingTimeLeft - mCurrentTrainTotalTime);
    }
    /// <summary>
    /// 获得按钮显示面板
    /// </summary>
    /// <returns></returns>
    public override System.Collections.Generic.List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> panels = new List<EUIPanelBuildFunction>();
        // Info is always the first button; the building state decides the rest.
        panels.Add(EUIPanelBuildFunction.Info);
        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:

                if (FacilityTemplate.UpdateTo > 0)
                {
                    panels.Add(EUIPanelBuildFunction.Upgrade);
                }
                // Training opens only above palace level 1. Tech opens at the palace level that
                // GameWorld reports for the tech icon.
                if (mTown.PalaceLevel > 1)
                    panels.Add(EUIPanelBuildFunction.Train);
                int viewOpenLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Tech);
                if (mTown.PalaceLevel >= viewOpenLevel)
                    panels.Add(EUIPanelBuildFunction.Tech);
                break;
            case EBuildingState.Upgrade:
                panels.Add(EUIPanelBuildFunction.UpgradeCancel);
                panels.Add(EUIPanelBuildFunction.UpgradeFinishNow);

                break;
            case EBuildingState.Destroyed:
                break;
        }
        return panels;
    }
    public override void FixedUpdate(float elapsed)
    {
        // UpdateTraining runs first, so soldiers finished in this tick go out in the same request
        // below.
        UpdateTraining(elapsed);
        if (mFinishCreateMonster.Count > 0)
        {
            CreateSoldierList.request crl = new CreateSoldierList.request();
            crl.ubid = FacilityId;
            List<common.Troop> troops = new List<common.Troop>();
            foreach(common.Troop t in mFinishCreateMonster.Values)
            {
                troops.Add(t);
            }
            crl.troops = troops;
            // The start time reflects the new head soldier after the completions; 0 tells the
            // server that the queue is empty.
            if (ProductingList.Count > 0)
                crl.start_ts = GetCurrentStartTime();
            else
                crl.start_ts = 0;
            GameApp.SendToServer(crl, Protocol.CreateSoldierList.Tag);
            mFinishCreateMonster.Clear();
        }
    }

    /// <summary>
    /// 更新训练队列
    /// </summary>
    /// <param name="elapsed"></param>
    void UpdateTraining(float elapsed)
    {
        // Recurses so that one large elapsed value can finish several soldiers in one call.
        // Example: left 2, elapsed 5 gives -3; FinishProductingOne returns 45; the recursive call
        // with 3 leaves 42. When paused, the countdown is held at 0 and nothing is finished.
        if (ProductingList.Count > 0)
        {
            CurrentProductingTimeLeft -= elapsed;
            if (CurrentProductingTimeLeft <= 0)
            {
                if (IsPauseProducting)
                    CurrentProductingTimeLeft = 0;
                else
                {
                    float elapsedLeft = -CurrentProductingTimeLeft;
                    CurrentProductingTimeLeft = FinishProductingOne();
                    UpdateTraining(elapsedLeft);
                }
            }
        }
    }

    /// <summary>
    /// 升级完成，是否升级完成标志
    /// </summary>
    /// <param name="isLevelUp">升级完成标志或升级标志</param>
    public override void FinishUpGrade(bool isLevelUp)
    {
        // A finished level-up resumes training that was paused for lack of room.
        base.FinishUpGrade(isLevelUp);
        if (isLevelUp)
        {
            IsPauseProducting = false;
        }
    }
    /// <summary>
    /// 生产一个怪物
    /// </summary>
    public void ProductOneMonster(MonsterTemplate monsterTemplate)
    {
        // Deducts the enlist cost first and queues the soldier only if that succeeds. Otherwise it
        // opens the crystal window with the value from ResourcesDvalue for the cost, and
        // SureProduct runs if the player confirms.
        if (GameApp.GameWorld.CurrentTown.ReductResources(monsterTemplate.EnlistCurrencyType, monsterTemplate.EnlistCosts, "train_monster"))
        {
            AddMonstersProducting(monsterTemplate.MonsterType);
        }
        else
        {
            mMonsterTemplate = monsterTemplate;
            ECurrencyType costType = monsterTemplate.EnlistCurrencyType;
            int haveResource = monsterTemplate.EnlistCosts;
            XTable data = new XTable();
            data["Type"] = 1;
            data["Meat"] = GameApp.GameWorld.CurrentTown.ResourcesDvalue(costType, haveResource);
            data["Action"]=3;
            data["TemplateId"] = monsterTemplate.TemplateID;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, data, SureProduct); 
        }
    }
    void SureProduct()
	{
        // Retries the deduction on confirm; mMonsterTemplate is cleared only when the purchase
        // succeeds.
        if (GameApp.GameWorld.CurrentTown.ReductResources(mMonsterTemplate.EnlistCurrencyType, mMonsterTemplate.EnlistCosts, "train_monster"))
		{
	        AddMonstersProducting(mMonsterTemplate.MonsterType);
	        mMonsterTemplate = null;
		}
	}

    /// <summary>
    /// Estimated seconds left for the whole queue, used to price FinishNow. Example with no buff:
    /// the head type has 3 queued, EnlistTime 45 and countdown 15.7, giving 15 + 90; a second type
    /// with 2 queued and EnlistTime 30 adds 60, for 165 in total.
    /// </summary>
    public int GetTimeLeftTotal()
    {
        int toTime = 0;
        foreach (EMonsterType monsterType in ProductingList)
        {
            MonsterTemplate template = GameWorld.GetMonsterTemplateByType(monsterType, mTown);
            int queued = MonstersProducting[monsterType];
            // Only the head type's first soldier is partly trained, so it counts the live
            // countdown plus (queued - 1) full times; every other type counts queued full times. Each
            // int cast rounds down, so the total can be a few seconds under the real time.
            if (monsterType == ProductingList[0])
            {
                toTime += (int)CurrentProductingTimeLeft;
                toTime += (int)((queued - 1) * template.EnlistTime * (1 - GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.MonsterBuildAddition)));
            }
            else
                toTime += (int)(queued * template.EnlistTime * (1 - GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.MonsterBuildAddition)));
        }
        return toTime;
    }

    /// <summary>
    /// The head soldier's start time, sent to the server; 0 when nothing is queued.
    /// </summary>
    int GetCurrentStartTime()
    {
        if (ProductingList.Count > 0)
        {
            return GameApp.GameSystemTime + (int)(CurrentProductingTimeLeft - mCurrentTrainTotalTime);
        }
        return 0;
    }
    /// <summary>
    /// Moves every queued soldier into the town's Monsters without charging. It sends
    /// FinishnowTraining with crystal 0 and the negated FacilityId. Unlike SureFinishNow, it adds
    /// no task points and does not call SaveTrainingMonster.
    /// </summary>
    public void FinishNowNG()
    {
        Dictionary<EMonsterType, int> monsters = GameApp.GameWorld.CurrentTown.Monsters;
        foreach (EMonsterType monsterType in this.MonstersProducting.Keys)
        {
            if (!monsters.ContainsKey(monsterType))
                monsters.Add(monsterType, 0);
            monsters[monsterType] += this.MonstersProducting[monsterType];
			if(this.MonstersProducting[monsterType]==0){
			Debug.LogError(monsterType);
			}
        }
        ProductingList.Clear();
        MonstersProducting.Clear();
        mTown.mIsMonsterChanged = true;
        CountPopula();
        mTown.CountMonsterPopula();
        mTown.ResetMonstersObject();
        CurrentProductingTimeLeft = 0;
        
        FinishnowTraining.request msg = new FinishnowTraining.request();
        msg.crystal = 0;
        msg.ubid = -FacilityId;
        GameApp.SendToServer(msg, Protocol.FinishnowTraining.Tag);
    }
    /// <summary>
    /// Prices the remaining time in crystals. A price of 1 or more asks for confirmation first.
    /// Otherwise the queue finishes at once if the town has enough crystal, and if not, the
    /// get-crystal window opens.
    /// </summary>
    public void FinishNow()
    {
        int toTime = GetTimeLeftTotal();

        int crystal = GameWorld.TimeCostCrystal(toTime, false, 2);
        if (crystal >= 1)
        {
            XTable data = new XTable();
            data["Type"] = 3;
            data["Crystal"] = crystal;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, data, SureFinishNow);
        }
        else if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, crystal))
        {
            SureFinishNow();
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
        
    }
    private void SureFinishNow()
    {
        // Recomputes the price at confirmation, because the countdown may have moved while the
        // window was open.
        int toTime = GetTimeLeftTotal();
        int crystal = GameWorld.TimeCostCrystal(toTime, false, 2);

        Dictionary<EMonsterType, int> monsters = GameApp.GameWorld.CurrentTown.Monsters;

        // The queue is emptied only if the crystals are deducted. The population recount and
        // object reset after this block run either way.
        if (GameApp.GameWorld.CurrentTown.ReductResources(ECurrencyType.Crystal, crystal, "finish_train"))
        {
            GameApp.GameWorld.AddRecordAction(ERecordAction.FinishTaining, new int[] { toTime, 2, 0, GameApp.GameSystemTime });
            // Each type's whole queued count goes to the town and to the TrainingMonster task in
            // one step.
            foreach (EMonsterType monsterType in this.MonstersProducting.Keys)
            {
                if (!monsters.ContainsKey(monsterType))
                    monsters.Add(monsterType, 0);
                monsters[monsterType] += this.MonstersProducting[monsterType];
				if(this.MonstersProducting[monsterType]==0){
				Debug.LogError(monsterType);
				}
                    GameApp.TaskSystem.AddPoint(ETaskType.TrainingMonster, (int)monsterType, MonstersProducting[monsterType]);
            }
            ProductingList.Clear();
            MonstersProducting.Clear();
            mTown.mIsMonsterChanged = true;

            GameApp.GameWorld.SaveTrainingMonster();
            SendMsgFinishNow(crystal);
            CurrentProductingTimeLeft = 0;
        }
        CountPopula();
        mTown.CountMonsterPopula();
        mTown.ResetMonstersObject();
    }
    /// <summary>
    /// 取消训练一个兵种
    /// </summary>
    /// <param name="template"></param>
    public void DeleteOneProducting(MonsterTemplate template)
    {
        // Removes one soldier of this type and refunds its full enlist cost, whatever part of it
        // was already trained. Nothing happens to the queue if the type is not queued.
        EMonsterType monsterType = template.MonsterType;
        if (MonstersProducting.ContainsKey(monsterType))
        {
            MonstersProducting[monsterType]--;
            if (MonstersProducting[monsterType] <= 0)
            {
                // This must be read before the removal, because it decides whether the countdown
                // restarts.
                bool isRemovingFirstOne = ProductingList[0] == monsterType;
                MonstersProducting.Remove(monsterType);
                ProductingList.Remove(monsterType);
                // If the head type is removed, the next type starts over with its full time. If a
                // later type is removed, the head's countdown is kept and only its full time is
                // recomputed.
                if (ProductingList.Count > 0)
                {
                    mCurrentTrainTotalTime = GameWorld.GetMonsterTemplateByType(ProductingList[0], mTown).EnlistTime * (1 - GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.MonsterBuildAddition)); ;
                    if (isRemovingFirstOne)
                        CurrentProductingTimeLeft = mCurrentTrainTotalTime;
                    mCurrentTrainFace = GameWorld.GetMonsterTemplateByType(ProductingList[0], mTown).ExtendTemplate.Face;
                }
                else
                    CurrentProductingTimeLeft = 0;
                // Clearing the pause lets UpdateTraining try the head soldier again on the next
                // tick.
                IsPauseProducting = false;

            }
            // The refund, the record action and the UpdateTraining snapshot all happen for each
            // soldier removed, not only when a whole type is removed.
            GameApp.GameWorld.CurrentTown.AddResources(template.EnlistCurrencyType, template.EnlistCosts, true, "cancel_train");
            GameApp.GameWorld.ActionDeleteProducting(template.TemplateID);
            mIsChanged = true;
            SendMsgUpdate();
        }
        CountPopula();
    }



    #region 新方法
    /// <summary>
    /// Makes the display object count per type match Monsters. Missing objects are created with the
    /// current visibility, extra objects are destroyed from the front of the list, and types no
    /// longer in Monsters lose all their objects. Tech reshaping then runs only while soldiers are
    /// visible.
    /// </summary>
    public void ShowMonster()
    {
        foreach (EMonsterType type in Monsters.Keys)
        {
            int monsterCount = Monsters[type];
            if (!MonsterGameObjects.ContainsKey(type))
                MonsterGameObjects.Add(type, new List<MonsterFree>());
            int monsterOldCount = MonsterGameObjects[type].Count;
            if (monsterCount > monsterOldCount)
            {
                for (int i = 0; i < monsterCount - monsterOldCount; i++)
                {
                    var monsterTemplate = GameWorld.GetMonsterTemplateByType(type, mTown);
                    MonsterFree animator = MonsterFree.CreatMonsterFree(monsterTemplate, 0,
                        this);
                    MonsterGameObjects[type].Add(animator);
                    animator.gameObject.SetActive(mShowMonster);
                }
            }
            else if (monsterCount < monsterOldCount)
            {
                for (int i = 0; i < monsterOldCount - monsterCount; i++)
                {
                    MonsterFree animator = MonsterGameObjects[type][0];
                    GameObject.Destroy(animator.gameObject);
                    MonsterGameObjects[type].Remove(animator);
                }
                if (MonsterGameObjects[type].Count == 0)
                {
                    MonsterGameObjects.Remove(type);
                }
            }
        }
        // Types are gathered first and removed afterwards, because a Dictionary cannot change
        // while its keys are being enumerated.
        List<EMonsterType> removeTypes = new List<EMonsterType>();
        foreach (EMonsterType type in MonsterGameObjects.Keys)
        {
            if (!Monsters.ContainsKey(type))
            {
                List<MonsterFree> monsters = MonsterGameObjects[type];
                foreach (MonsterFree player in monsters)
                    GameObject.Destroy(player.gameObject);
                removeTypes.Add(type);
            }
        }
        foreach (EMonsterType type in removeTypes)
            MonsterGameObjects.Remove(type);
        if (mShowMonster)
            ChangeAllTechView();
    }
    /// <summary>
    /// 设置技能物理效果
    /// </summary>
    void ChangeAllTechView()
    {
        foreach (var kv in MonsterGameObjects)
        {
            if (kv.Value.Count == 0)
            {
                continue;
            }
            ChangeTechView(kv.Key);
        }
    }
    /// <summary>
    /// 清空士兵
    /// </summary>
    public void ClearMonster()
    {
        // Destroys the scene objects before dropping the lists, so no objects are left behind.
        foreach (EMonsterType type in MonsterGameObjects.Keys)
        {
            List<MonsterFree> monsters = MonsterGameObjects[type];
            foreach (MonsterFree player in monsters)
                GameObject.Destroy(player.gameObject);
        }
        MonsterGameObjects.Clear();
    }
    /// <summary>
    /// 怪物开心
    /// </summary>
    void MonsterPlayHappy()
    {
        foreach (List<MonsterFree> animators in this.MonsterGameObjects.Values)
        {


            foreach (MonsterFree animator in animators)
            {
                animator.Happy();
            }


        }
    }
    /// <summary>
    /// 怪物销毁
    /// </summary>
    public void MonsterDestroy()
    {
        foreach (List<MonsterFree> animators in this.MonsterGameObjects.Values)
        {


            foreach (MonsterFree animator in animators)
                GameObject.Destroy(animator.gameObject);

        }
        this.MonsterGameObjects.Clear();
    }
    /// <summary>
    /// Reshapes one type's display objects for its tech. A bigger tech keeps the first half of the
    /// objects, flags the middle one when the count is odd, and destroys the rest from the end.
    /// Example: 5 soldiers keep objects 0 and 1, the middle one at 2, and destroy 2, leaving 3. A
    /// free-count tech first scales the count, for example 4 * (1 + 0.5) rounded up to 6, and
    /// creates objects past the list's end.
    /// </summary>
    void ChangeTechView(EMonsterType monsterType)
    {
        if (mTown == null)
        {
            return;
        }
        if (!mTown.mMonsterTechs.ContainsKey(monsterType))
        {
            return;
        }
		int techUsed = mTown.mMonsterTechs[monsterType].mTechUsed;

        List<MonsterFree> monsters;
        Tech tech = mTown.mMonsterTechs[monsterType];
        if (MonsterGameObjects.TryGetValue(monsterType, out monsters))
        {
            // This reads Monsters directly, so the type must be in Monsters, as ShowMonster
            // ensures before calling ChangeAllTechView.
            int monsterCount = Monsters[monsterType];
			bool isBiger = Tech.IsBiggerTech(techUsed);
            bool isFree = Tech.IsFreeCountTech(techUsed);
            if (isFree)
            {
                monsterCount = Mathf.CeilToInt(monsterCount * (1 + tech.GetFreeCountPercent()));
            }
			for (int i = 0; i < monsterCount; i++) {
				bool useMiddle = false;
				MonsterFree monster = null;
                if (isBiger)
                {
					if (i < monsterCount / 2) {
						monster = monsters[i];
					} else if (monsterCount % 2 == 1 && i == monsterCount / 2) {
						monster = monsters[i];
						useMiddle = true;
					} else {
						monster = monsters[monsters.Count - 1];
						monsters.Remove(monster);
						GameObject.Destroy(monster.gameObject);
						monster = null;
					}
                }
                else
                {
					if (i < monsters.Count) {
						monster = monsters[i];
					} else {
                        monster = MonsterFree.CreatMonsterFree(GameWorld.GetMonsterTemplateByType(monsterType, mTown), 0, this);
                        MonsterGameObjects[monsterType].Add(monster);
					}
                }
				if (monster != null) {
					mTown.ChangeTechView(monster.gameObject, monsterType, isBiger&&useMiddle);
				}
            }
        }
    }
    #endregion
	/// <summary>
	/// Returns 0 while upgrading, paused, or idle with the town full. It returns 1 when idle with
	/// room for a population-1 soldier, and 2 while actively training.
	/// </summary>
	public int GetState(){
		int state = 0;
		if(BuildingState == EBuildingState.Upgrade){
			return state;
		}
		if (ProductingList.Count == 0) {
			if(!mTown.IsFullMonsters(1)){
				state = 1;
			}
		} else if(!IsPauseProducting){
			state = 2;
		}
		return state;
	}
	public string GetCurrentTrainFace(){
		if(ProductingList.Count == 0){
			return string.Empty;
		}
		return mCurrentTrainFace;
	}
	public float GetCurrentTrainPercent(){
		if(ProductingList.Count == 0){
			return 1;
		}
		// Goes from 1 down toward 0 as the head soldier trains. Example: 15 left of 45 gives 0.33.
		// It returns 1 for an empty queue.
		return CurrentProductingTimeLeft / mCurrentTrainTotalTime;
	}
    /// <summary>
    /// 一次性计算训练的士兵的人口
    /// </summary>
    void CountPopula()
    {
        // Sums population times queued count over every type. Example: 3 soldiers of population 2
        // plus 2 of population 1 gives 8.
        int count = 0;
        foreach (EMonsterType type in MonstersProducting.Keys)
        {
            count += GameWorld.GetMonsterTemplateByType(type,mTown).ExtendTemplate.Population * MonstersProducting[type];
        }
        MonsterProductingPopula = count;
    }
    #region 开始或停止训练
    /// <summary>
    /// 增加训练队列
    /// </summary>
    /// <param name="monsterType"></param>
    /// <param name="number"></param>
    void AddMonstersProducting(EMonsterType monsterType, int number = 1)
    {
        MonsterTemplate monsterTemplate = GameWorld.GetMonsterTemplateByType(monsterType,mTown);
        GameApp.GameWorld.AddRecordActionTrainingMonster(monsterTemplate.TemplateID);

        if (MonstersProducting.ContainsKey(monsterType))
        {
            MonstersProducting[monsterType] += number;
        }
        else
        {
            MonstersProducting.Add(monsterType, number);
            if (MonstersProducting.Count == 1)
            {
                mCurrentTrainFace = monsterTemplate.ExtendTemplate.Face;
                mCurrentTrainTotalTime = monsterTemplate.EnlistTime * (1 - GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.MonsterBuildAddition)); ;
            }
        }
            
        if (!ProductingList.Contains(monsterType))
        {
            
			ProductingList.Add(monsterType);
            if (ProductingList.Count == 1)
            {
                MonsterTemplate template = GameWorld.GetMonsterTemplateByType(ProductingList[0],mTown);
                mCurrentTrainFace = template.ExtendTemplate.Face;
                mCurrentTrainTotalTime = template.EnlistTime * (1 - GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.MonsterBuildAddition));
                CurrentProductingTimeLeft = mCurrentTrainTotalTime;
            }
        }
        CountPopula();
        mIsChanged = true;
        SendMsgUpdate();
    }
    /// <summary>
    /// 完成一个士兵的训练
    /// </summary>
    /// <returns></returns>
    float FinishProductingOne()
    {
        // Finishes the head soldier only if the player's town has room for its population.
        // Otherwise it sets the pause and returns 0 without using up the soldier.
        EMonsterType monsterType = ProductingList[0];
        MonsterTemplate monsterTemplate = GameWorld.GetMonsterTemplateByType(monsterType,mTown);
        IsPauseProducting = GameApp.GameWorld.PlayerTown.IsFullMonsters(monsterTemplate.ExtendTemplate.Population);
        if (!IsPauseProducting)
        {
            Dictionary<EMonsterType, int> monsters = GameApp.GameWorld.CurrentTown.Monsters;

            if (!monsters.ContainsKey(monsterType)) monsters.Add(monsterType, 0);
            monsters[monsterType] += 1;
            GameApp.TaskSystem.AddPoint(ETaskType.TrainingMonster, (int)monsterType, 1);
			
            // Decrements in place and removes the head type once its count reaches 0, which moves
            // the next type to the front.
            if ((MonstersProducting[monsterType] -= 1) <= 0)
            {
                ProductingList.RemoveAt(0);
                MonstersProducting.Remove(monsterType);
            }
            // Soldiers of one type finished within a tick are merged into one troop for the
            // CreateSoldierList request.
            if (mFinishCreateMonster.ContainsKey(monsterType))
            {
                mFinishCreateMonster[monsterType].amount++;
            }
            else
            {
                common.Troop troop = new common.Troop();
                troop.amount = 1;
                troop.level = monsterTemplate.Level;
                troop.troop_type = (int)monsterType;
                mFinishCreateMonster.Add(monsterType, troop);
            }
            

            CountPopula();
            mTown.CountMonsterPopula();
            mTown.ResetMonstersObject();
            mIsChanged = true;
            mTown.mIsMonsterChanged = true;
            GameApp.GameWorld.SaveTrainingMonster();
            // The return value becomes the new countdown: the next head's full time, or 0 when the
            // queue is now empty.
            if (ProductingList.Count > 0)
            {
                monsterType = ProductingList[0];
                monsterTemplate = GameWorld.GetMonsterTemplateByType(monsterType,mTown);
                mCurrentTrainFace = monsterTemplate.ExtendTemplate.Face;
                mCurrentTrainTotalTime = monsterTemplate.EnlistTime * (1 - GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.MonsterBuildAddition));
                return mCurrentTrainTotalTime;
            }
        }
        return 0;
    }
	#endregion
	#region 发送后端协议
	/// <summary>
	/// Sends the whole queue in order, with the head soldier's start time and the town's resource
	/// checksum, rather than only the change.
	/// </summary>
	void SendMsgUpdate()
	{
        SprotoType.UpdateTraining.request msg = new SprotoType.UpdateTraining.request();
        msg.ubid = FacilityId;
        msg.start_ts = GetCurrentStartTime();
        msg.troops = new List<common.Troop>();
        for (int i = 0; i < ProductingList.Count; i++)
        {
            EMonsterType monsterType = ProductingList[i];
            common.Troop troop = new common.Troop();
            troop.troop_type = (int)monsterType;
            troop.amount = MonstersProducting[monsterType];
            msg.troops.Add(troop);
        }
        msg.checksum = mTown.GenResourceCheckSum();
        GameApp.SendToServer(msg, Protocol.UpdateTraining.Tag);
    }

    /// <summary>
    /// Reports an instant finish with the crystals charged for this building.
    /// </summary>
    void SendMsgFinishNow(int crystal)
    {
        FinishnowTraining.request msg = new FinishnowTraining.request();

        msg.crystal = crystal;
        msg.ubid = FacilityId;
        GameApp.SendToServer(msg, Protocol.FinishnowTraining.Tag);

    }
    #endregion

	#region 士兵显示
	/// <summary>
	/// The stored flag also sets the active state of objects created later in ShowMonster; null
	/// entries are skipped.
	/// </summary>
	public void SetMonsterVisible(bool visible)
	{
		mShowMonster = visible;
		foreach (var kv in MonsterGameObjects)
		{

			foreach (var m in kv.Value)
			{
				if (m != null)
				{
					m.gameObject.SetActive(visible);
				}
			}
		}
	}
	#endregion

}
