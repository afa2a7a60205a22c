/*
 * Models a gold or meat producer that fills its own stock over time, hands that stock to the town
 * on collect, and shows its fill level by toggling children of a "Stock" object. FixedUpdate
 * drives a two-state cycle: Free clamps stock at capacity or else switches to Work, and Work adds
 * one batch per production period until reaching capacity sends it back to Free. Stock is loaded
 * from either server data or FacilityInformation, and both paths reset mLevel so that UpdateLevel
 * redraws. Collect moves stock into the town, notifies the server, records the action and launches
 * coin effects toward the top-right UI counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 农场、铁矿
/// </summary>
public class Mine : Building
{
    /// <summary>
    /// Seconds accumulated toward the next production batch; it is set back to zero whenever a
    /// batch is added.
    /// </summary>
    private float mTimeLeft;    //工作时间
    public SecureFloat GoldStock;
    public SecureFloat MeatStock;
    private GameObject mLevelObject = null;
    private bool mIsCanShowPanle = true;
    public int mLevel = -1;
    
    /// <summary>
    /// Start time of the current production span. It is set on load, used as the start stamp when a
    /// collect is recorded, and then reset to the game time.
    /// </summary>
    private int CollectTime = GameApp.GameSystemTime;

    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
        SprotoType.town.Mine properties = (SprotoType.town.Mine)info;
        // The low 8 bits of the building id give the type. Only the matching stock is overwritten,
        // and the other keeps its previous value.
        EBuildingType type = (EBuildingType)(int)(properties.bid % 256);
        if (type == EBuildingType.GoldMine)
        {
            GoldStock = properties.amount;
        }
        else if (type == EBuildingType.MeatMine)
        {
            MeatStock = properties.amount;
        }
        CollectTime = (int)properties.timestamp;

        // No level equals -1, so UpdateLevel is forced to re-find the Stock object and redraw.
        mLevel = -1;
        UpdateLevel();
    }

    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void LoadBuildingInfo(FacilityInformation information)
    {
        GoldStock = information.Gold;
        MeatStock = information.Meat;
        
        CollectTime = information.ProduceStartTime;
        
        mLevel = -1;
        UpdateLevel();
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
        information.Gold = (int)GoldStock;
        information.Meat = (int)MeatStock;

        information.ProduceStartTime = CollectTime;
    }

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();
        list.Add(EUIPanelBuildFunction.Info);

        // Collect is offered while Free or Work, and Upgrade only when the template's UpdateTo is
        // positive. During Upgrade only cancel and finish-now follow Info.
        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:
                if (FacilityTemplate.UpdateTo > 0)
                    list.Add(EUIPanelBuildFunction.Upgrade);
                list.Add(EUIPanelBuildFunction.Collect);
                break;
            case EBuildingState.Upgrade:
                list.Add(EUIPanelBuildFunction.UpgradeCancel);
                list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;
            case EBuildingState.Destroyed:
            default:
                break;
        }
        return list;
    }

    public override void FixedUpdate(float elapsed)
    {
        switch (BuildingState)
        {
            case EBuildingState.Free:
                {
                    // Free also catches stock loaded above capacity and clamps it, while any stock
                    // below capacity restarts production. Currency types other than gold or meat
                    // leave the state unchanged.
                    switch (FacilityTemplate.ProductCurrencyType)
                    {
                        case ECurrencyType.Gold:
                            if (GoldStock >= FacilityTemplate.CapacityGold)
                            {
                                GoldStock = FacilityTemplate.CapacityGold;
                            }
                            else
                            {
                                BuildingState = EBuildingState.Work;
                            }
                            break;

                        case ECurrencyType.Meat:
                            if (MeatStock >= FacilityTemplate.CapacityMeat)
                            {
                                MeatStock = FacilityTemplate.CapacityMeat;
                            }
                            else
                            {
                                BuildingState = EBuildingState.Work;
                            }
                            break;
                    }
                }
                break;
            case EBuildingState.Work:
                {
                    mTimeLeft += elapsed;
                    // The timer is set to zero rather than reduced by ProductionTime, so any
                    // overshoot is dropped. At most one batch is added per call, however large
                    // elapsed is.
                    if (mTimeLeft >= FacilityTemplate.ProductionTime)//生产速度
                    {
                        mTimeLeft = 0;

                        switch (FacilityTemplate.ProductCurrencyType)
                        {
                            case ECurrencyType.Gold:
                                {
                                    // One batch is ProductionRate times the row efficiency, so
                                    // rate 20 with efficiency 1.2 adds 24. A mine with capacity
                                    // 1000 holding 990 is then clamped to 1000 and set to Free.
                                    GoldStock += FacilityTemplate.ProductionRate * GetMineEfficiency();
                                    if (GoldStock >= FacilityTemplate.CapacityGold)
                                    {
                                        GoldStock = FacilityTemplate.CapacityGold;
                                        SetBuildingState(EBuildingState.Free);
                                    }
                                    UpdateLevel();
                                }
                                break;

                            case ECurrencyType.Meat:
                                {
                                    MeatStock += FacilityTemplate.ProductionRate * GetMineEfficiency();
                                    if (MeatStock >= FacilityTemplate.CapacityMeat)
                                    {
                                        MeatStock = FacilityTemplate.CapacityMeat;
                                        SetBuildingState(EBuildingState.Free);
                                    }
                                    UpdateLevel();
                                }
                                break;
                        }
                    }
                }
                break;
        }
    }

    public override void FinishUpGrade(bool isLevelUp)
    {
        base.FinishUpGrade(isLevelUp);
        // The new template changes production, so the town's hourly totals are recounted before
        // the sprite is forced to redraw.
        GameApp.GameWorld.CurrentTown.CountProductHour();
        mLevel = -1;    //刷新图片
        UpdateLevel();
    }

    public void Collect()
    {
        MainMenuController mainMenu = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);

        int collected = 0;
        float sendCount = 0;
        Transform UITargetTrans = null;

        ECurrencyType type = FacilityTemplate.ProductCurrencyType;
        if (type == ECurrencyType.Gold && GoldStock > 0)
        {
            int cano = (int)GoldStock;
            // CollectGold receives the whole integer stock and returns what the town could not
            // take, which becomes the new stock.
            GoldStock = GameApp.GameWorld.CurrentTown.CollectGold(cano);
            UITargetTrans = GameObject.Find("UI Root/UIPanel/MainMenu/TopRight/Container_TR/Gold/Sprite").transform;

            // When the town took nothing, the flag is cleared so that IsShowCollectPanel keeps the
            // panel hidden until the town has room again.
            if (cano == GoldStock)
                mIsCanShowPanle = false;
            else
                mIsCanShowPanle = true;

            // collected is the amount actually moved. For example, 850 in stock with 300 returned gives
            // collected = 550.
            collected = cano - (int)GoldStock;
            // The server is sent the stock left in the mine, together with the amount moved.
            sendCount = GoldStock;

            mainMenu.GoldValue.transform.parent.GetComponent<NumberTrance>().UpdateAnimation();
        }
        else if (type == ECurrencyType.Meat && MeatStock > 0)
        {
            int cano = (int)MeatStock;
            MeatStock = GameApp.GameWorld.CurrentTown.CollectMeat(cano);
            UITargetTrans = GameObject.Find("UI Root/UIPanel/MainMenu/TopRight/Container_TR/Meat/Sprite").transform;

            if (cano == MeatStock)
                mIsCanShowPanle = false;
            else
                mIsCanShowPanle = true;

            collected = cano - (int)MeatStock;
            sendCount = MeatStock;

            mainMenu.MeatValue.transform.parent.GetComponent<NumberTrance>().UpdateAnimation();
        }

        // A collect that moved less than one unit sends nothing, records nothing and keeps
        // CollectTime.
        if (collected >= 1)
        {
            GameApp.TaskSystem.AddPoint(ETaskType.CollectResource, (int)FacilityTemplate.BuildType, 1);

            Vector3 postion = GameObject.transform.position;
            postion.z = -(350f);
            // CoinNumber turns the amount into an effect count, so 550 collected spawns 5 coins.
            CreateBezierCoin(postion, UITargetTrans, CoinNumber(collected), FacilityTemplate.ProductCurrencyType);
            // The action is recorded with the previous CollectTime as its start, and only then is
            // the stamp moved to now.
            GameApp.GameWorld.AddRecordAction(ERecordAction.Collect, FacilityId, CollectTime, collected);
            CollectTime = GameApp.GameSystemTime;
            mIsChanged = true;
            
            GameApp.SendToServer(new SprotoType.Collect.request()
            {
                ubid = FacilityId,
                amount = (int)sendCount,
                count = collected,                
            }, Protocol.Collect.Tag);
            
        }

        // The storage-full tip depends only on the town totals, so it also appears when nothing
        // was collected.
        if (((type == ECurrencyType.Gold) && (mTown.GoldMax == mTown.GoldStockTotal)) ||
            ((type == ECurrencyType.Meat) && (mTown.MeatMax == mTown.MeatStockTotal)))
        {
            GameApp.GameGui.AddTips(ETipsType.StorageFull, type == ECurrencyType.Gold ? "GoldStorage" : "MeatStorage");
        }
        UpdateLevel();
    }

    public int CountProductHour()
    {
        // Ignores efficiency and buffs: ProductionTime 10 and ProductionRate 20 give 360 batches
        // of 20, or 7200 per hour.
        return (int)((3600 / FacilityTemplate.ProductionTime) * FacilityTemplate.ProductionRate);
    }

    public int CountProductHourMax()
    {
        // Uses the highest-level template and stretches its period by the row factor LocationRows
        // + 1. With ProductionTime 10 and LocationRows 1 this gives 3600 / 20 = 180 batches, times
        // that template's rate.
        return (int)((3600 / (FacilityTemplate.LevelMaxTemplate.ProductionTime * (LocationRows + 1))) * FacilityTemplate.LevelMaxTemplate.ProductionRate);
    }

    public bool IsShowCollectPanel()
    {
        // The panel needs at least 100 in stock and no running upgrade. After a collect that took
        // nothing, it reappears only once the player town is no longer full of that currency.
        if (BuildingState == EBuildingState.Upgrade)
            return false;

        switch (FacilityTemplate.ProductCurrencyType)
        {
            case ECurrencyType.Gold:
                if (GoldStock >= 100)
                {
                    if (mIsCanShowPanle)
                        return true;
                    else if (!GameApp.GameWorld.PlayerTown.IsFullCurrency(ECurrencyType.Gold))
                        return true;
                    else
                        return false;
                }
                else
                    return false;

            case ECurrencyType.Meat:
                if (MeatStock >= 100)
                {
                    if (mIsCanShowPanle)
                        return true;
                    else if (!GameApp.GameWorld.PlayerTown.IsFullCurrency(ECurrencyType.Meat))
                        return true;
                    else
                        return false;
                }
                else
                    return false;

            default:
                return false;
        }
    }

    public void MultiCollect()
    {
        SprotoType.MultiCollect.request request = new SprotoType.MultiCollect.request();
        request.units = new List<SprotoType.town.CollectUnit>();
    }

    public void UpdateLevel()
    {
        // Nothing is redrawn while the player has this mine selected or before it has a
        // GameObject.
        if (GameApp.GameGui.ChoisedFacility == this || GameObject == null)
            return;
        int newLevel = 0;
        float storage = 0;
        float storageMax = 0;
        // Any currency other than gold is measured against the meat stock and capacity.
        ECurrencyType type = FacilityTemplate.ProductCurrencyType;

        if (type == ECurrencyType.Gold)
        {
            storage = (float)GoldStock;
            storageMax = FacilityTemplate.CapacityGold;
        }
        else
        {
            storage = (float)MeatStock;
            storageMax = FacilityTemplate.CapacityMeat;
        }

        // The fill ratio maps to levels: above 0.1 is 1, above 0.3 is 2, above 0.6 is 3 and above
        // 0.8 is 4. So 700 of 1000 gives level 3, while exactly 0.1 stays at 0.
        float itemBound = storage / storageMax;
        if (itemBound > 0.1)
            newLevel = 1;
        if (itemBound > 0.3)
            newLevel = 2;
        if (itemBound > 0.6)
            newLevel = 3;
        if (itemBound > 0.8)
            newLevel = 4;

        if (mLevel != newLevel)
        {
            // The Stock object is looked up again when it is not cached or after mLevel was reset
            // to -1.
            if (mLevelObject == null || mLevel == -1)
            {
                mLevelObject = XUtility.FindGameObjectInChildrenRecursively(GameObject, "Stock");
            }
            // Children are named by level number, and only the one named after the new level stays
            // active.
            for (int i = 0; i < mLevelObject.transform.childCount; i++)
            {
                Transform child = mLevelObject.transform.GetChild(i);
                if (child.name.Equals(newLevel + ""))
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            mLevel = newLevel;
        }
    }

    private int CoinNumber(int number)
    {
        // One coin per 100 units, capped at 50 and never fewer than 1: 99 gives 1, 550 gives 5 and
        // 9000 gives 50.
        int coins = number / 100;
        if (coins > 50)
            coins = 50;

        return coins == 0 ? 1 : coins;
    }

    private void CreateCoin(Transform Emitter, Transform Collector, int number, ECurrencyType type)
    {
        for (int i = 0; i < number; i++)
        {
            string coinFx = type == ECurrencyType.Gold ? "Goldwine" : "Liqueur";

            // Random.Range with integer bounds excludes the upper bound, so the prefab suffix is
            // 1, 2 or 3.
            coinFx = coinFx + UnityEngine.Random.Range(1, 4);

            GameObject fxObj = GameApp.InstantiatePrefab("Effect/Prefabs/" + coinFx);

            if (fxObj != null)
            {
                // Each effect starts 5 units below the emitter and carries a CoinFx component.
                fxObj.transform.position = new Vector3(Emitter.position.x, Emitter.position.y - 5f, Emitter.position.z);
                fxObj.AddComponent<CoinFx>();
            }
        }
    }


    private void CreateBezierCoin(Vector3 Emitter, Transform Collector, int number, ECurrencyType type)
    {
        for (int i = 0; i < number; i++)
        {
            string coinFx = type == ECurrencyType.Gold ? "Goldwine" : "Liqueur";

            coinFx = coinFx + UnityEngine.Random.Range(1, 4);

            GameObject fxObj = GameApp.InstantiatePrefab("Effect/Prefabs/" + coinFx);

            if (fxObj != null)
            {
                fxObj.transform.position = new Vector3(Emitter.x, Emitter.y - 5f, Emitter.z);
                // GoldFlyFx is handed the spawn point and the UI target transform taken from
                // Collect.
                GoldFlyFx fx = fxObj.AddComponent<GoldFlyFx>();
                fx.EmitterPos = Emitter;
                fx.UITargetTrans = Collector;
            }
        }
    }

    public float GetMineEfficiency(bool isAdd = true)
    {
        // The row is LocationRows + 1, so a building on row 0 uses the table entry for 1.
        return GetMineEfficiency(LocationRows + 1, isAdd);
    }
    public float GetMineEfficiency(int row, bool isAdd = true)
    {
        float curEfficiency = 0;
        if( !CommonSettings.MineEfficiencys.ContainsKey(row) )
        {
            // A row missing from the table falls back to a base efficiency of 0.5.
            curEfficiency = 0.5f;
        }
        else
        {
            curEfficiency = CommonSettings.MineEfficiencys[row].EfficiencyFloat;
        }
        float buffValue = 0;
        // Buffs apply only when requested and only to mines in the player's own town. They are
        // added rather than multiplied, so base 1.0 with 0.2 total buff gives 1.2.
        if (isAdd && mTown == GameApp.GameWorld.PlayerTown)
        {
            if (FacilityTemplate.ProductCurrencyType == ECurrencyType.Gold)
            {
                buffValue = BufferManager.GetInstance().GetResValue_Glod();
            }
            else if (FacilityTemplate.ProductCurrencyType == ECurrencyType.Meat)
            {
                buffValue = BufferManager.GetInstance().GetResValue_Meat();
            }

            buffValue += GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.ResourceAddition);
        }

        return curEfficiency + buffValue;
    }
}
