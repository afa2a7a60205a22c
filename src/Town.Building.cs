using System;
using System.Collections.Generic;
using UnityEngine;
using SprotoType;

/// <summary>
/// Building, upgrading and finishing work in the town: the building being placed from the shop,
/// buildings given whole (gifts, purchases), the workers' jobs (upgrades, the dragon's hatching,
/// the magic bean hunt), the palace level-up, and the rest of the loading helpers.
/// </summary>
public partial class Town
{
    /// <summary>
    /// The building being placed from the shop; it is not in Facilities and holds no room until it
    /// is confirmed.
    /// </summary>
    private Building mVirtualBuilding;

    private BuildTemplate mVirtualBuildTemplate;

    #region Placing a new building

    /// <summary>
    /// The first room, from the lowest floor and the left, where a facility of this template fits
    /// with nothing else in its rooms; null when the town has no such place.
    /// </summary>
    public Room GetVirtualBuildingBirthLocation(FacilityTemplate facilityTemplate)
    {
        for (int row = 0; row < RowsNumber; row++)
        {
            for (int column = 0; column + facilityTemplate.Tile <= ColumnsNumber; column++)
            {
                Room room = GetRoomByLocation(row, column);
                if (IsCanMoveToNewLocation(room, facilityTemplate, 0))
                {
                    return room;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A building of the shop's template shown at the first free place; it follows the finger
    /// and its OK and cancel buttons (EUiPanel.BuildOKorNo) end the placing.
    /// </summary>
    public void CreateVirtualBuilding(BuildTemplate buildTemplate)
    {
        if (mVirtualBuilding != null)
        {
            CancelBuild();
        }
        FacilityTemplate facilityTemplate = FacilityTemplate.GetTemplate(buildTemplate.Building);
        Room room = GetVirtualBuildingBirthLocation(facilityTemplate);
        if (room == null)
        {
            GameApp.GameGui.AddTips(ETipsType.NoSpace);
            return;
        }
        GameApp.GameGui.OnSaveFacilityNewLocation();
        mVirtualBuilding = NewBuilding(facilityTemplate, room.Rows, room.Columns);
        mVirtualBuildTemplate = buildTemplate;
        mVirtualBuilding.CreateGameObject();
        GameApp.GameGui.IsBuild = true;
        GameApp.GameGui.SetCholiseFacilityActive(mVirtualBuilding);
    }

    /// <summary>
    /// Builds the building being placed where it stands now: the shop price is paid (a shortfall
    /// of gold, meat or stone can be bought with crystals first), and a free worker starts the
    /// construction (a worker hut is ready at once). The server is told (Build).
    /// </summary>
    public void ConfirmBuild()
    {
        Building building = mVirtualBuilding;
        BuildTemplate buildTemplate = mVirtualBuildTemplate;
        if (building == null)
        {
            GameApp.GameGui.CancelVirtualBuilding();
            return;
        }
        if (!GameApp.GameGui.IsCanMoveNow)
        {
            GameApp.GameGui.AddTips(ETipsType.WrongPostion);
            return;
        }
        FacilityLocation location = GameApp.GameGui.ChoisedLocation;
        if (location != null)
        {
            building.LocationRows = location.Rows;
            building.LocationColumns = location.Columns;
        }

        bool isWorker = building.FacilityTemplate.BuildType == EBuildingType.Worker;
        WorkerHut hut = null;
        ECurrencyType costType = buildTemplate.CurrencyType;
        int cost = buildTemplate.Price;
        int stone = buildTemplate.Stone;
        if (isWorker)
        {
            costType = ECurrencyType.Crystal;
            cost = (int)(double)GameApp.InvokeFunction(EClientConfig_FuncName.WorkerHurtCrystal.ToString(), WorkerMaxNumber, buildTemplate.Price);
            stone = 0;
        }
        else
        {
            hut = GetFreeWorkerHut();
            if (hut == null)
            {
                GameApp.GameGui.OpenUI(EUiPanel.Builder);
                return;
            }
        }
        if (!IsEnoughToPay(costType, cost, stone, ConfirmBuild))
        {
            return;
        }
        ReductResources(costType, cost, "build", 1);
        ReductResources(ECurrencyType.Blood1, stone, "build", 1);

        mVirtualBuilding = null;
        mVirtualBuildTemplate = null;
        GameApp.GameGui.CancelVirtualBuilding();

        if (isWorker && building.FacilityTemplate != FacilityTemplate.BuildingDic[EBuildingType.Worker][1])
        {
            // A worker hut is built whole: it stands at once at its first level.
            building.FacilityTemplate = FacilityTemplate.BuildingDic[EBuildingType.Worker][1];
            building.CreateGameobjctWithNewModel(true);
        }
        Room room = GetRoomByLocation(building.LocationRows, building.LocationColumns);
        building.SetPosition(room.Position);
        PutFacility(building);

        if (!isWorker)
        {
            hut.BuildingId = building.FacilityId;
            building.StartUpGrade();
            AddUpGradeBuilding(building);
            CountWorker();
        }
        DeleteBuildNews(buildTemplate);

        GameApp.SendToServer(new Build.request()
        {
            bid = building.FacilityId,
            worker_id = isWorker ? 0 : hut.FacilityId,
            x = building.LocationRows,
            y = building.LocationColumns,
            checksum = GenResourceCheckSum()
        }, Protocol.Build.Tag);
    }

    /// <summary>
    /// Drops the building being placed; its facility id is free again.
    /// </summary>
    public void CancelBuild()
    {
        Building building = mVirtualBuilding;
        mVirtualBuilding = null;
        mVirtualBuildTemplate = null;
        GameApp.GameGui.CancelVirtualBuilding();
        if (building == null)
        {
            return;
        }
        if (building.GameObject != null)
        {
            RemoveFacilityGameObjects(building);
            UnityEngine.Object.Destroy(building.GameObject);
            building.GameObject = null;
        }
        ResetFacilityId(building.FacilityId);
    }

    #endregion

    #region Buildings given whole

    /// <summary>
    /// Adds a finished building of this template at the first free place (a purchase, an item, a
    /// gift); null, with a tip, when the town has no room for it.
    /// </summary>
    public Building AddBuilding(FacilityTemplate facilityTemplate)
    {
        Room room = GetVirtualBuildingBirthLocation(facilityTemplate);
        if (room == null)
        {
            GameApp.GameGui.AddTips(ETipsType.NoSpace);
            return null;
        }
        Building building = NewBuilding(facilityTemplate, room.Rows, room.Columns);
        if (mIsInitOver && this == GameApp.GameWorld.CurrentTown)
        {
            building.CreateGameObject();
        }
        PutFacility(building);
        return building;
    }

    /// <summary>
    /// A building from a mail's rewards: the id packs the level over the building type (level *
    /// 256 + type), as the mail shows it.
    /// </summary>
    public void AddFacilityFromMailGift(int facilityId)
    {
        int level = Mathf.Clamp(facilityId / 256, 1, int.MaxValue);
        EBuildingType type = (EBuildingType)(facilityId % 256);
        FacilityTemplate facilityTemplate = FacilityTemplate.GetTemplateFromLevelAndType(type, level);
        if (facilityTemplate == null)
        {
            Debug.LogError("Can NOT get FacilityTemplate from facilityId:" + facilityId);
            return;
        }
        AddBuilding(facilityTemplate);
    }

    /// <summary>
    /// A new building of this template at this place, not yet in the town.
    /// </summary>
    private Building NewBuilding(FacilityTemplate facilityTemplate, int rows, int columns)
    {
        Building building = Building.NewChildClass(facilityTemplate.BuildType);
        building.mTown = this;
        building.FacilityTemplate = facilityTemplate;
        building.FacilityId = GetFacilityId(facilityTemplate.Type);
        building.InstanceId = 0;
        building.LocationRows = rows;
        building.LocationColumns = columns;
        building.InitBuildingState(0, 0, 0, 0);
        return building;
    }

    /// <summary>
    /// Puts a building into the town at its place and counts what it changes.
    /// </summary>
    private void PutFacility(Building building)
    {
        building.SaveRoomId(this);
        Facilities[building.FacilityId] = building;
        if (building.GameObject != null)
        {
            AddFacilityGameObjects(building);
            if (building.FacilityTemplate.BuildType == EBuildingType.Worker)
            {
                ((WorkerHut)building).ShowWorker();
            }
        }
        CheckChangeBuilding(building);
    }

    #endregion

    #region Workers' jobs

    /// <summary>
    /// A free worker starts upgrading the building (hatching, for the dragon's egg): the cost is
    /// paid (a shortfall of gold, meat or stone can be bought with crystals first) and the server
    /// is told (Upgrade, or HatchDragon).
    /// </summary>
    public void StartUpGradeBuilding(Building building)
    {
        if (building == null || building.BuildingState == EBuildingState.Upgrade)
        {
            return;
        }
        DragonLair dragon = building as DragonLair;
        if (dragon == null && building.FacilityTemplate.UpdateTo <= 0)
        {
            return;
        }
        if (dragon == null && PalaceLevel < building.FacilityTemplate.UpgradeConditions)
        {
            GameApp.GameGui.AddTips(ETipsType.PalaceLevelLess);
            return;
        }
        WorkerHut hut = GetFreeWorkerHut();
        if (hut == null)
        {
            GameApp.GameGui.OpenUI(EUiPanel.Builder);
            return;
        }

        ECurrencyType costType = dragon != null ? dragon.UpgradeCostType : building.FacilityTemplate.UpGradeCurrencyType;
        int cost = dragon != null ? dragon.UpgradeCost : building.FacilityTemplate.UpgradeCosts;
        int stone = dragon != null ? 0 : building.FacilityTemplate.UpgradeStone;
        if (!IsEnoughToPay(costType, cost, stone, () => StartUpGradeBuilding(building)))
        {
            return;
        }
        ReductResources(costType, cost, "upgrade", 1);
        ReductResources(ECurrencyType.Blood1, stone, "upgrade", 1);

        hut.BuildingId = building.FacilityId;
        building.StartUpGrade();
        AddUpGradeBuilding(building);
        CountWorker();

        if (dragon != null)
        {
            hut.HatchDragonEggStart(dragon.HatchPosition, dragon.UpgradeStartTime + dragon.UpgradeTime);
            GameApp.SendToServer(new HatchDragon.request()
            {
                ubid = hut.FacilityId,
                dragon_bid = dragon.FacilityId
            }, Protocol.HatchDragon.Tag);
        }
        else
        {
            GameApp.SendToServer(new Upgrade.request()
            {
                ubid = hut.FacilityId,
                working_bid = building.FacilityId,
                checksum = GenResourceCheckSum()
            }, Protocol.Upgrade.Tag);
        }

        if (GameApp.GameGui.ChoisedFacility == building)
        {
            GameApp.GameGui.ReOpen(EUiPanel.BuildFunction);
        }
    }

    /// <summary>
    /// The worker leaves the building's upgrade unfinished and is free again; the server is told
    /// (CancelUpgrade). A building cancelled in its construction (level 0) is taken down. Nothing
    /// paid comes back.
    /// </summary>
    public void CancelUpGradeBuilding(Building building)
    {
        if (!UpGradeBuildings.Contains(building))
        {
            return;
        }
        UpGradeBuildings.Remove(building);
        bool construction = building.FacilityTemplate.Level == 0;
        building.FinishUpGrade(false);
        FreeWorker(building.FacilityId);
        CountWorker();
        if (construction)
        {
            GameApp.GameGui.CloseUI(EUiPanel.Arrows);
            GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
            GameApp.GameGui.ChoisedFacility = null;
            building.ClearRoomId();
            Facilities.Remove(building.FacilityId);
            RemoveFacilityGameObjects(building);
            UnityEngine.Object.Destroy(building.GameObject);
            CheckChangeBuilding(building);
        }
        else if (GameApp.GameGui.ChoisedFacility == building)
        {
            GameApp.GameGui.ReOpen(EUiPanel.BuildFunction);
        }
    }

    /// <summary>
    /// Ends the worker's job on this building at once for the crystals its time left costs: an
    /// upgrade or a tech upgrade (FinishnowUpgrade, then the usual finish), the dragon's hatching
    /// (FinishnowHatchDragon), or the magic bean hunt.
    /// </summary>
    public void FinishWorkeNow(Building building)
    {
        if (building == null)
        {
            return;
        }
        if (building is MagicBeanBuilding)
        {
            GameApp.MagicBeanSystem.FinishMagicBeanHunt();
            return;
        }
        int timeLeft = building.GetFinishUpgradeLeftTime();
        if (building.BuildingState != EBuildingState.Upgrade)
        {
            // The time ran out while asking; the job has finished by itself.
            return;
        }
        bool isOrder = building.UpgradeSubType == 0;
        int crystal = GameWorld.TimeCostCrystal(timeLeft, isOrder);
        if (!ReductResources(ECurrencyType.Crystal, crystal, "finish_upgrade", 1))
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            return;
        }
        int workerId = GetWorkerIdFromFacilityId(building.FacilityId);
        if (building.UpgradeSubType == 1)
        {
            if (mBuildingTechs.ContainsKey(building.FacilityId))
            {
                mBuildingTechs[building.FacilityId].FinishUpgrade(true);
            }
            return;
        }
        if (building is DragonLair)
        {
            GameApp.SendToServer(new FinishnowHatchDragon.request()
            {
                ubid = workerId
            }, Protocol.FinishnowHatchDragon.Tag);
        }
        else
        {
            GameApp.SendToServer(new FinishnowUpgrade.request()
            {
                ubid = workerId,
                crystal = crystal,
                checksum = GenResourceCheckSum()
            }, Protocol.FinishnowUpgrade.Tag);
        }
        FinishUpGradeBuilding(building);
    }

    /// <summary>
    /// A free worker leaves for the magic bean hunt, until endTime.
    /// </summary>
    public WorkerHut StartHunt(Building building, int endTime)
    {
        WorkerHut hut = GetFreeWorkerHut();
        if (hut == null)
        {
            return null;
        }
        hut.StartHunt(building.FacilityId, endTime);
        AddUpGradeBuilding(building);
        CountWorker();
        return hut;
    }

    /// <summary>
    /// The hunter of this hut is free again once the hunt's reward is collected.
    /// </summary>
    public void FreeHuntAfterCollectHunt(int workerHutId)
    {
        WorkerHut hut = GetWorkerHut(workerHutId);
        if (hut != null)
        {
            hut.FreeHuntAfterCollectHunt();
        }
        CountWorker();
    }

    /// <summary>
    /// Whether cost (and stone, as Blood1) can be paid. When not, crystals are offered for the
    /// missing gold, meat or stone (EUiPanel.WindowUseCrystal, which then calls onBought), and a
    /// lack of crystals leads to the crystal shop.
    /// </summary>
    private bool IsEnoughToPay(ECurrencyType costType, int cost, int stone, OnClickYes onBought)
    {
        bool enoughCost = IsEnoughCurrency(costType, cost);
        bool enoughStone = IsEnoughCurrency(ECurrencyType.Blood1, stone);
        if (enoughCost && enoughStone)
        {
            return true;
        }
        if (!enoughCost && costType != ECurrencyType.Gold && costType != ECurrencyType.Meat && costType != ECurrencyType.Blood1)
        {
            if (costType == ECurrencyType.Crystal)
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
            else if (costType == ECurrencyType.HeroPiece)
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreHeroPiece);
            }
            return false;
        }
        XTable table = new XTable();
        table["Type"] = 1;
        if (!enoughCost)
        {
            table[costType.ToString()] = ResourcesDvalue(costType, cost);
        }
        if (!enoughStone)
        {
            table[ECurrencyType.Blood1.ToString()] = ResourcesDvalue(ECurrencyType.Blood1, stone);
        }
        table["Action"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, table, onBought);
        return false;
    }

    #endregion

    #region Changes

    /// <summary>
    /// A building's level or tech changed: the lists and totals that depend on the buildings are
    /// counted again, its look of stock is redone, and a new trap gets its default tech.
    /// </summary>
    public void CheckChangeBuilding(Building building)
    {
        switch (building.FacilityTemplate.BuildType)
        {
            case EBuildingType.Barracks:
                mIsBarracksChange = true;
                break;
            case EBuildingType.HeroThrone:
                mIsHeroThronesChange = true;
                break;
            case EBuildingType.SentryRoom:
                mIsSentryRoomsChange = true;
                break;
            case EBuildingType.Laboratory:
                mLaboratory = null;
                break;
            case EBuildingType.MagicRoom:
                mMagicRoom = null;
                break;
            case EBuildingType.AlchemyRoom:
                m_alchemyRoom = null;
                break;
            case EBuildingType.Palace:
                mPlace = null;
                break;
        }
        if (Facilities.ContainsKey(building.FacilityId) && building.GameObject != null)
        {
            building.Init();
        }
        CountWorker();
        CountGoldAndMeatMax();
        CountProductHour();
        CheckReloadTech();
    }

    /// <summary>
    /// What opens with the new palace level: the black market trader and the dragon (the guide for
    /// that level starts when the level-up screen closes: LevelUpController).
    /// </summary>
    public void PalaceLevelupProcess(int level)
    {
        if (mBlackMargetGameObject != null)
        {
            int blackMarketLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.BlackMarketIcon);
            mBlackMargetGameObject.SetActive(level >= blackMarketLevel && mIsControlAnimation);
        }
        if (m_dragonLairs != null && m_dragonLairs.Count > 0)
        {
            int dragonLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.DragonLair);
            bool isShow = level >= dragonLevel && !GameApp.ActivitiesSystem.ChallengeWorldBoss.IsInBossWar;
            foreach (DragonLair lair in m_dragonLairs)
            {
                lair.ActiveDragon(isShow);
            }
            if (isShow)
            {
                GameApp.GameGui.OpenUI(EUiPanel.DragonInfo);
            }
            else
            {
                GameApp.GameGui.CloseUI(EUiPanel.DragonInfo);
            }
        }
    }

    /// <summary>
    /// Storage full: the storage of that resource with the lowest level (the palace when there is
    /// none) is chosen, with its upgrade button.
    /// </summary>
    public void OpenUpgradeStorage(ECurrencyType currencyType)
    {
        EBuildingType storageType = currencyType == ECurrencyType.Gold ? EBuildingType.GoldStorage : EBuildingType.MeatStorage;
        Building storage = null;
        foreach (Facility facility in Facilities.Values)
        {
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building
                && facility.FacilityTemplate.BuildType == storageType
                && (storage == null || facility.FacilityTemplate.Level < storage.FacilityTemplate.Level))
            {
                storage = (Building)facility;
            }
        }
        if (storage == null)
        {
            storage = Palace;
        }
        if (storage != null)
        {
            GameApp.GameGui.SetCholiseFacilityActive(storage);
        }
    }

    /// <summary>
    /// The experience of a finished upgrade flies from the building to the experience bar.
    /// </summary>
    private void FlyExp(Building building)
    {
        // The dragon's hatching gives no experience (FinishUpGradeBuilding).
        if (building.BuildingType == EBuildingType.DragonLair || building.FacilityTemplate.ExperienceValue <= 0
            || building.GameObject == null || this != GameApp.GameWorld.CurrentTown)
        {
            return;
        }
        MainMenuController mainMenu = GameApp.GameGui.GetUI(EUiPanel.MainMenu) as MainMenuController;
        if (mainMenu == null || mainMenu.ExpValue == null)
        {
            return;
        }
        GameObject fly = GameApp.InstantiatePrefab("Effect/Prefabs/Expfly");
        if (fly == null)
        {
            return;
        }
        Vector3 center = building.GetFacilityCenterPostion();
        fly.transform.position = center;
        GoldFlyFx fx = fly.AddComponent<GoldFlyFx>();
        fx.EmitterPos = center;
        fx.UITargetTrans = mainMenu.ExpValue.transform;
    }

    #endregion

    #region Loading

    /// <summary>
    /// The stage progress of the campaign (the npc manager's progress string).
    /// </summary>
    private void InitNpcInfo(string process)
    {
        mNpcManager = new NpcManager();
        mNpcManager.InitNpcProcess(process);
    }

    /// <summary>
    /// A town kept as an XTable (an NPC castle's data) in the SCTOWN form; the keys and the list
    /// strings are those GetTownXTable writes.
    /// </summary>
    public static SCTOWN GetSCTownByXTable(XTable table)
    {
        SCTOWN town = new SCTOWN();
        if (table == null)
        {
            return town;
        }
        town.Level = (short)table.Int("Level");
        town.Experience = table.Int("Experience");
        town.CastleLevel = (short)table.Int("CastleLevel");
        town.CrystalNumber = table.Int("CrystalNumber");
        town.HeartNumber = (short)table.Int("HeartNumber");
        town.HeartStartTime = table.Int("HeartStartTime");
        town.Medal = (short)table.Int("Medal");
        town.ProtectStartTime = table.Int("ProtectStartTime");
        town.ProtectTime = table.Int("ProtectTime");
        town.PlayerId = table.Int("PlayerId");
        town.NickName = table.String("NickName");
        town.PveInfoes = table.String("PveInfoes");
        town.AchievementInfo = table.String("AchievementInfo");
        town.Blood1 = table.Int("Blood1");
        town.Blood2 = table.Int("Blood2");
        town.Blood3 = table.Int("Blood3");
        town.Blood4 = table.Int("Blood4");
        town.SpiritNum = table.Int("SpiritNum");
        town.TaskInfo = table.String("TaskInfo");
        town.HeroPiece = table.Int("HeroPiece");
        town.CastleStyle = table.String("CastleStyle");

        // Troops are "type/count*type/count", as MonsterListToString writes them.
        string monsters = table.String("Monsters");
        if (monsters.Length > 0)
        {
            foreach (string monster in monsters.Split('*'))
            {
                string[] parts = monster.Split('/');
                MonsterInformation info = new MonsterInformation();
                info.MonsterType = short.Parse(parts[0]);
                info.Number = short.Parse(parts[1]);
                town.Monsters.Add(info);
            }
        }
        HeroStringToList(table.String("Heroes"), town.Heroes);
        FacilityStringToList(table.String("Facilities"), town.Facilities);
        return town;
    }

    #endregion

    #region VIP

    /// <summary>
    /// VIP points added, up to the points of the highest VIP level.
    /// </summary>
    private void VipPointAdd(int vipPoint)
    {
        VipPoint = Mathf.Min(VipPoint + vipPoint, VIPTemplate.GetTemplateMaxVIPPoint());
    }

    /// <summary>
    /// The active VIP time left, in whole days and the hours beyond them; written to the log when
    /// isLog is set.
    /// </summary>
    public void VIPActiveCalculateLogBack(bool isLog, out int days, out int hours)
    {
        int timeLeft = ActiveTimeLeft;
        days = timeLeft / 86400;
        hours = timeLeft % 86400 / 3600;
        if (isLog)
        {
            Debug.Log("VIP level " + VIPLevel + ", points " + VipPoint + ", active " + days + "d " + hours + "h");
        }
    }

    #endregion
}
