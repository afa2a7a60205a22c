using System.Linq;
using SprotoType;
using Xunit;

// The 30-day sign-in calendar, the magic bean's hunt (start, finish now, harvest) and the alchemy room
// crafting an item, through their screens' own buttons.
[Collection("game")]
public class ProductionTests
{
    readonly GameRun mRun;

    public ProductionTests(GameRun run)
    {
        mRun = run;
    }

    static Town Town
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    static void Tap(UIButton button)
    {
        EventDelegate.Execute(button.onClick);
    }

    /// <summary>Says yes in the crystal window that a button opened (its button is joined at its first frame).</summary>
    static void ConfirmCrystal()
    {
        Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.WindowUseCrystal));
        GameRun.Frame();
        Tap(((WindowUseCrystalController)GameApp.GameGui.GetUI(EUiPanel.WindowUseCrystal)).ButtonYes);
    }

    /// <summary>Sets the town's amount of a currency (what a test took or gave goes back).</summary>
    static void SetResource(ECurrencyType type, int amount)
    {
        Town.ReductResources(type, Town.GetResourcesNumber(type));
        Town.AddResources(type, amount, false);
    }

    // The calendar as login joined it (nothing signed: day 1 is today's); the get button gives day 1's reward,
    // sends DailySign 304, marks day 1 taken and day 2 next and starts the cooldown, during which a claim is refused.
    [Fact]
    public void SigningInGivesTheDaysRewardAndThenWaitsForTheCooldown()
    {
        GameGui gui = GameApp.GameGui;
        SignSystem sign = GameApp.SignSystem;
        Assert.Equal(1, sign.ProcessID);
        SignInfo day1 = sign.SignInfoDic[1];
        Assert.Equal(IconState.GetAble, day1.State);
        ECurrencyType currency = (ECurrencyType)day1.ResourceType;
        int had = Town.GetResourcesNumber(currency);
        try
        {
            Town.ReductResources(currency, had); // room in the storages
            gui.OpenUI(EUiPanel.DailyCheckIn);
            DailyCheckInController screen = (DailyCheckInController)gui.GetUI(EUiPanel.DailyCheckIn);
            GameRun.Frame();
            Assert.True(screen.ButtonGet.gameObject.activeSelf);

            int m = mRun.Mark();
            GameRun.Click(screen.ButtonGet);
            DailySign.request request = mRun.WaitForRequest<DailySign.request>(304, m);
            Assert.Equal(day1.NumberOrHeroTID, Town.GetResourcesNumber(currency));
            Assert.Equal(Town.GenResourceCheckSum().gold, request.checksum.gold);
            Assert.Equal(Town.GenResourceCheckSum().meat, request.checksum.meat);
            Assert.Equal(2, sign.ProcessID);
            Assert.Equal(IconState.Geted, day1.State);
            Assert.Equal(IconState.GetAble, sign.SignInfoDic[2].State);
            Assert.False(screen.ButtonGet.gameObject.activeSelf);
            Assert.True(sign.CountDownTime > 0);

            screen.OnClickGet();
            Assert.True(gui.IsOpenUi(EUiPanel.GuildOneButton));
            Assert.Equal(day1.NumberOrHeroTID, Town.GetResourcesNumber(currency));
            Assert.Equal(2, sign.ProcessID);
        }
        finally
        {
            sign.InitSignInfo(Town.DailySignLastIndex, Town.DailySignLastTime, Town.PalaceLevel);
            SetResource(currency, had);
            gui.CloseUI(EUiPanel.GuildOneButton);
            gui.CloseUI(EUiPanel.DailyCheckIn);
        }
    }

    // Day 60, the last day of a later cycle (as login joins it for a player who signed 59 days): its claim gives
    // day 30's reward and starts the calendar again, day 1 next.
    [Fact]
    public void AfterTheLastDayOfACycleTheCalendarStartsAgainAtDayOne()
    {
        GameGui gui = GameApp.GameGui;
        SignSystem sign = GameApp.SignSystem;
        sign.InitSignInfo(59, 0, Town.PalaceLevel);
        ECurrencyType reward = (ECurrencyType)sign.SignInfoDic[30].ResourceType;
        int amount = sign.SignInfoDic[30].NumberOrHeroTID;
        int had = GameApp.ItemSystem.GetResource(reward);
        try
        {
            Assert.Equal(60, sign.ProcessID);
            gui.OpenUI(EUiPanel.DailyCheckIn);
            DailyCheckInController screen = (DailyCheckInController)gui.GetUI(EUiPanel.DailyCheckIn);
            GameRun.Frame();
            int m = mRun.Mark();
            GameRun.Click(screen.ButtonGet);
            mRun.WaitForRequest<DailySign.request>(304, m);
            Assert.Equal(had + amount, GameApp.ItemSystem.GetResource(reward));
            Assert.Equal(61, sign.ProcessID);
            Assert.Equal(IconState.GetAble, sign.SignInfoDic[1].State);
        }
        finally
        {
            GameApp.ItemSystem.DeleteResource(reward, GameApp.ItemSystem.GetResource(reward) - had);
            sign.InitSignInfo(Town.DailySignLastIndex, Town.DailySignLastTime, Town.PalaceLevel);
            gui.CloseUI(EUiPanel.DailyCheckIn);
        }
    }

    // The bean at its first hunting level with the hunts the server pushed after the login (MagicBeanTaskNotify
    // 186, answered with ConfirmMagicBeanTaskNotify 136). The hunt bar's call sends a free worker (StartMagicBeanTask
    // 133) for the hunt's cost, the finish-now button's call (crystal window) sends FinishnowMagicBeanTask 134, and the
    // harvest button's call gives the reward, sends ClaimMagicBeanTask 135 and frees the worker; the server then pushes
    // the next hunts.
    [Fact]
    public void AHuntIsStartedFinishedNowAndHarvested()
    {
        MagicBeanSystem bean = GameApp.MagicBeanSystem;
        int level = bean.Level;
        int meat = Town.GetResourcesNumber(ECurrencyType.Meat);
        int gold = Town.GetResourcesNumber(ECurrencyType.Gold);
        int crystal = Town.CrystalNumber;
        WorkerHut hut = Town.GetFreeWorkerHut() ?? (WorkerHut)Town.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.Worker][1]);
        Assert.NotNull(hut);
        // The town's bean, as the town makes it when it loads one (the town's own is put back after).
        MagicBeanBuilding own = Town.CurrentMagicBeanBuilding;
        MagicBeanBuilding building = (MagicBeanBuilding)Building.NewChildClass(EBuildingType.MagicBean);
        building.mTown = Town;
        building.FacilityId = 256 + (int)EBuildingType.MagicBean;
        building.FacilityTemplate = FacilityTemplate.GetTemplateFromLevelAndType(EBuildingType.MagicBean, 0);
        bean.Level = 2;
        building.ExtendFacilityTemplate = bean.Template;
        building.CreateBean();
        Town.CurrentMagicBeanBuilding = building;
        bean.MagicBeanBuilding = building;
        try
        {
            Assert.Equal(MagicBeanSystem.BeanState.ReadyHunt, bean.GetState());
            Assert.True(mRun.WaitForRequest<ConfirmMagicBeanTaskNotify.request>(136, 0).tid > 0);
            Assert.Equal(3, bean.ListTask.Count);
            MagicBeanTask task = bean.ListTask[0];
            MagicBeanGiftReward reward = task.listReward.Find(reward => reward.type == (int)ECurrencyType.Gold);
            Assert.Equal(bean.Template.BoxAFinishTime, task.taskTime);
            Assert.Equal((int)ECurrencyType.Meat, task.Cost.type);
            SetResource(ECurrencyType.Meat, task.Cost.count);
            SetResource(ECurrencyType.Gold, 0);

            int m = mRun.Mark();
            bean.HuntMagicBean(task.taskID);
            StartMagicBeanTask.request start = mRun.WaitForRequest<StartMagicBeanTask.request>(133, m);
            Assert.Equal(hut.FacilityId, start.ubid);
            Assert.Equal(task.taskID, start.task_id);
            Assert.Equal(0, Town.GetResourcesNumber(ECurrencyType.Meat));
            Assert.Equal(MagicBeanSystem.BeanState.Hunting, bean.GetState());
            Assert.Equal(building.FacilityId, hut.BuildingId);

            int before = Town.CrystalNumber;
            m = mRun.Mark();
            bean.FinishMagicBeanHunt();
            ConfirmCrystal();
            Assert.Equal(hut.FacilityId, mRun.WaitForRequest<FinishnowMagicBeanTask.request>(134, m).ubid);
            Assert.True(Town.CrystalNumber < before);
            Assert.Equal(MagicBeanSystem.BeanState.Hunted, bean.GetState());

            m = mRun.Mark();
            bean.CollectMagicBeanTask();
            Assert.Equal(hut.FacilityId, mRun.WaitForRequest<ClaimMagicBeanTask.request>(135, m).ubid);
            Assert.Equal(reward.count, Town.GetResourcesNumber(ECurrencyType.Gold));
            mRun.WaitForRequest<ConfirmMagicBeanTaskNotify.request>(136, m);
            Assert.Equal(0, hut.BuildingId);
            Assert.Equal(MagicBeanSystem.BeanState.ReadyHunt, bean.GetState());
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.WindowUseCrystal);
            GameApp.GameGui.CloseUI(EUiPanel.MagicBeansHavestTips);
            Town.UpGradeBuildings.Remove(building);
            bean.MagicBeanBuilding = own;
            Town.CurrentMagicBeanBuilding = own;
            UnityEngine.Object.Destroy(building.GameObject);
            bean.Level = level;
            SetResource(ECurrencyType.Meat, meat);
            SetResource(ECurrencyType.Gold, gold);
            SetResource(ECurrencyType.Crystal, crystal);
        }
    }

    /// <summary>The town's alchemy room; one is given to the town (as a mail gift) when it has none.</summary>
    static AlchemyRoom OwnAlchemyRoom()
    {
        if (Town.CurrentAlchemyRoom == null)
            Town.AddFacilityFromMailGift(256 + (int)EBuildingType.AlchemyRoom);
        Assert.NotNull(Town.CurrentAlchemyRoom);
        return Town.CurrentAlchemyRoom;
    }

    // The alchemy room's screen shows the first recipe (and a tab only for the pages with recipes); its start
    // button sends StartSynthesis 127, takes the materials and their rows, and finishing now (crystal window) sends
    // FinishnowSynthesis 129, gives the made item and frees the room; a multi craft then counts all its crafts for the day.
    [Fact]
    public void TheAlchemyRoomMakesAnItemAndFinishesItForCrystals()
    {
        GameGui gui = GameApp.GameGui;
        AlchemyRoom room = OwnAlchemyRoom();
        AlchemistTemplate recipe = AlchemistTemplate.GetTemplate(1);
        ItemSystem items = GameApp.ItemSystem;
        items.AddItem(recipe.MaterialTypeA, recipe.MaterialNumA);
        int materialA = items.GetItemCount(recipe.MaterialTypeA);
        int materialB = items.GetItemCount(recipe.MaterialTypeB);
        int made = items.GetItemCount(recipe.ItemType);
        int crystal = Town.CrystalNumber;
        int gold = Town.GetResourcesNumber(ECurrencyType.Gold);
        try
        {
            XTable data = new XTable();
            data["alchemyRoom"] = room;
            gui.OpenUI(EUiPanel.AlchemyRoom, data);
            AlchemyController screen = (AlchemyController)gui.GetUI(EUiPanel.AlchemyRoom);
            GameRun.Frame();
            // only the pages that have recipes (their Type) show a tab
            Assert.Equal(AlchemistTemplate.msTemplates.Values.Select(t => t.Type).Distinct().Count(), screen.toggles.Count(t => t.gameObject.activeSelf));

            int m = mRun.Mark();
            Tap(screen.alchemyStartButton);
            Assert.Empty(screen.GetComponentsInChildren<AlchemyMaterialItem>()); // the materials' rows are taken off at once
            StartSynthesis.request start = mRun.WaitForRequest<StartSynthesis.request>(127, m);
            Assert.Equal(room.FacilityId, start.bid);
            Assert.Equal(recipe.TemplateID, start.tid);
            Assert.Equal(1, start.stype);
            Assert.True(room.IsMaking);
            Assert.Equal(materialA - recipe.MaterialNumA, items.GetItemCount(recipe.MaterialTypeA));
            Assert.Equal(materialB - recipe.MaterialNumB, items.GetItemCount(recipe.MaterialTypeB));
            Assert.Equal(1, room.GetAlchemyDailyMadeCount(recipe.TemplateID));
            Assert.True(screen.finishNowButton.gameObject.activeSelf);

            int before = Town.CrystalNumber;
            m = mRun.Mark();
            Tap(screen.finishNowButton);
            ConfirmCrystal();
            Assert.Equal(room.FacilityId, mRun.WaitForRequest<FinishnowSynthesis.request>(129, m).bid);
            Assert.False(room.IsMaking);
            Assert.Equal(made + recipe.ItemNum, items.GetItemCount(recipe.ItemType));
            Assert.True(Town.CrystalNumber < before);

            // The multi button's craft counts each of its crafts against the day's limit.
            int multi = AlchemyRoom.MultiMadeCount;
            items.AddItem(recipe.MaterialTypeA, recipe.MaterialNumA * multi);
            SetResource(ECurrencyType.Gold, recipe.MaterialNumB * multi);
            m = mRun.Mark();
            Tap(screen.alchemyStart10Button);
            Assert.Equal(2, mRun.WaitForRequest<StartSynthesis.request>(127, m).stype);
            Assert.Equal(1 + multi, room.GetAlchemyDailyMadeCount(recipe.TemplateID));
            Tap(screen.finishNowButton);
            ConfirmCrystal();
            Assert.False(room.IsMaking);
        }
        finally
        {
            gui.CloseUI(EUiPanel.WindowUseCrystal);
            gui.CloseUI(EUiPanel.AlchemyRoom);
            items.DeleteItem(recipe.ItemType, items.GetItemCount(recipe.ItemType) - made);
            SetResource(ECurrencyType.Crystal, crystal);
            SetResource(ECurrencyType.Gold, gold);
        }
    }
}
