using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Buying an extra worker slot, the palace level-up and collecting a mine, as the screens drive them.
// Each test puts the town back as it found it (the bought hut is taken out, the palace level is put back).
[Collection("game")]
public class WorkTests : IDisposable
{
    readonly GameRun mRun;
    Building mAdded;    // a building the test put into the town, taken out again at its end

    public WorkTests(GameRun run)
    {
        mRun = run;
    }

    public void Dispose()
    {
        if (mAdded == null)
            return;
        // The bought hut is on the server too: it goes there as well, or the next town load puts it back in its room
        // under what was built there since.
        mRun.ForgetOnServer(mAdded.FacilityId);
        TakeOut(mAdded);
    }

    static Town Town
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    // An empty card of the builder screen is bought after the confirmation: the crystals are paid, a worker hut
    // stands in the town and the server gets Build 110 for it with worker 0.
    [Fact]
    public void BoughtWorkerSlotIsPaidAddsAHutAndIsSent()
    {
        BuildTemplate worker = BuildTemplate.BuildDic[EBuildingType.Worker];
        int palaceLevel = Town.PalaceLevel;
        int huts = Town.WorkerMaxNumber;
        // The screen offers as many empty cards as the palace level allows more huts.
        while (worker.GetMaxNumber(Town.PalaceLevel) <= huts && Town.PalaceLevel < worker.NumberMaxs.Count)
            Town.PalaceLevel++;
        int price = (int)(double)GameApp.InvokeFunction(EClientConfig_FuncName.WorkerHurtCrystal.ToString(), huts, worker.Price);
        if (Town.CrystalNumber < price)
            Town.AddResources(ECurrencyType.Crystal, price - Town.CrystalNumber, false);
        int crystals = Town.CrystalNumber;
        GameApp.GameGui.OpenUI(EUiPanel.Builder);
        try
        {
            GameRun.Frame();
            BuilderController screen = (BuilderController)GameApp.GameGui.GetUI(EUiPanel.Builder);
            Builder empty = screen.GetComponentsInChildren<Builder>().First(b => b != screen.BuilderModel && b.ObjHasNot.activeSelf);
            GameRun.Click(empty.ButtonBuy);
            GameRun.Frame();
            WindowTwoButtonController confirm = (WindowTwoButtonController)GameApp.GameGui.GetUI(EUiPanel.WindowTwoButton);
            int m = mRun.Mark();
            GameRun.Click(confirm.ButtonYes);

            var req = mRun.WaitForRequest<SprotoType.Build.request>(110, m);
            WorkerHut hut = Town.GetFacilityByID((int)req.bid) as WorkerHut;
            Assert.NotNull(hut);
            mAdded = hut;
            Assert.Equal(0, req.worker_id);
            Assert.Equal(hut.LocationRows, req.x);
            Assert.Equal(hut.LocationColumns, req.y);
            Assert.Equal(crystals - price, Town.CrystalNumber);
            Assert.Equal(huts + 1, Town.WorkerMaxNumber);
            Assert.Equal(hut.FacilityId, Town.GetRoomByLocation(hut.LocationRows, hut.LocationColumns).Floor);
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.WindowTwoButton);
            GameApp.GameGui.CloseUI(EUiPanel.Builder);
            Town.PalaceLevel = palaceLevel;
        }
    }

    // A tap on the palace opens its building menu; its upgrade, confirmed on the building's card (Upgrade 111),
    // finished now for crystals, raises the town to the next palace level: the castle gets the floors of that level,
    // the level is saved, the server gets FinishUpgrade 113 and the LevelUP screen shows the new level; its Go home
    // closes it and gives back the camera. Afterwards the palace, the level, the VIP start it gave and the screens are
    // put back; the castle keeps its new floors (rooms are only ever added).
    [Fact]
    public void FinishedPalaceUpgradeRaisesThePalaceLevelAndShowsIt()
    {
        Palace palace = Town.Palace;
        FacilityTemplate before = palace.FacilityTemplate;
        Assert.True(before.UpdateTo > 0);
        FacilityTemplate next = FacilityTemplate.GetTemplate(before.UpdateTo);
        int saved = LocalSaved.Instance.PalaceLevel;
        int vipLevel = Town.VIPLevel, vipPoint = Town.VipPoint, loginPoint = Town.CurrentLoginPoint;
        GameObject vip = Town.mVIPGameObject;
        Vector3 camera = Camera.main.transform.position;
        float size = Camera.main.orthographicSize;
        EUiPanel[] open = Enum.GetValues(typeof(EUiPanel)).Cast<EUiPanel>().Where(GameApp.GameGui.IsOpenUi).ToArray();
        if (Town.GetFreeWorkerHut() == null)
            mAdded = Town.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.Worker][1]);
        if (Town.GoldStockTotal < before.UpgradeCosts)
            Town.AddResources(ECurrencyType.Gold, before.UpgradeCosts - Town.GoldStockTotal, false);
        Town.AddResources(ECurrencyType.Crystal, GameWorld.TimeCostCrystal(before.UpgradeTime, true), false);
        int m = mRun.Mark();
        try
        {
            GameRun.TownOnTop();
            GameRun.Tap(palace.GameObject);
            BuildFunctionController menu = (BuildFunctionController)GameApp.GameGui.GetUI(EUiPanel.BuildFunction);
            Assert.Same(palace, GameApp.GameGui.ChoisedFacility);
            GameRun.Frame();
            GameRun.Click(menu.Upgrade);
            GameRun.Frame();
            GameRun.Click(((BuildingInfoController)GameApp.GameGui.GetUI(EUiPanel.BuildingInfo)).ButtonUpgrade);
            Assert.Equal(palace.FacilityId, mRun.WaitForRequest<SprotoType.Upgrade.request>(111, m).working_bid);
            GameRun.Click(menu.UpgradeFinishNow);
            GameRun.Frame();
            GameRun.Click(((WindowUseCrystalController)GameApp.GameGui.GetUI(EUiPanel.WindowUseCrystal)).ButtonYes);

            mRun.WaitForRequest<SprotoType.FinishUpgrade.request>(113, m);
            Assert.Same(next, palace.FacilityTemplate);
            Assert.Equal(next.Level, Town.PalaceLevel);
            Assert.Equal(next.Level, LocalSaved.Instance.PalaceLevel);
            Assert.Equal(CastleTemplate.GetTemplateByLevel(next.Level).FloorsQuantity, Town.RowsNumber);
            Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.LevelUP), 5));
            LevelUpController screen = (LevelUpController)GameApp.GameGui.GetUI(EUiPanel.LevelUP);
            Assert.Equal(next.Level, screen.Attribute.Int("level"));

            // Go home: the screen goes out, closes and gives the town its camera back.
            GameRun.Click(screen.ButtonGoHome);
            Assert.True(GameRun.RunUntil(() => !GameApp.GameGui.IsOpenUi(EUiPanel.LevelUP), 5));
            Assert.Equal(camera, Camera.main.transform.position);
        }
        finally
        {
            GameApp.GameGui.OnSaveFacilityNewLocation();
            GameApp.GameGui.CloseUI(EUiPanel.LevelUP);
            foreach (EUiPanel panel in Enum.GetValues(typeof(EUiPanel)))
                if (GameApp.GameGui.IsOpenUi(panel) && !open.Contains(panel))
                    GameApp.GameGui.CloseUI(panel);
            palace.FacilityTemplate = before;
            Town.PalaceLevel = before.Level;
            Town.CountGoldAndMeatMax();
            LocalSaved.Instance.PalaceLevel = saved;
            LocalSaved.Instance.SavedFile();
            GameApp.msInstance.GetNGController().UpdatePalaceRule(before.Level);
            Town.VIPLevel = vipLevel;
            Town.VipPoint = vipPoint;
            Town.CurrentLoginPoint = loginPoint;
            if (Town.mVIPGameObject != vip)
            {
                UnityEngine.Object.Destroy(Town.mVIPGameObject);
                Town.mVIPGameObject = vip;
            }
            // The screen moved the camera to its own scene; if it did not close, the camera is put back here.
            Camera.main.transform.position = camera;
            Camera.main.orthographicSize = size;
        }
    }

    // Up to the top: upgrade after upgrade, each finished now, a new player's palace rises until it has no next
    // level; the castle has its floors at every level, and the top is the last level the building counts run to
    // (BuildTemplate's NumberMax columns). The run's own town is loaded again after.
    [Fact]
    public void PalaceIsRaisedLevelByLevelToTheTopLevel()
    {
        mRun.AsNewPlayer(() =>
        {
            Palace palace = Town.Palace;
            if (Town.GetFreeWorkerHut() == null)
                Town.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.Worker][1]);
            try
            {
                while (palace.FacilityTemplate.UpdateTo > 0)
                {
                    FacilityTemplate level = palace.FacilityTemplate;
                    Town.AddResources(ECurrencyType.Gold, Math.Max(0, level.UpgradeCosts - Town.GoldStockTotal), false);
                    Town.AddResources(ECurrencyType.Crystal, GameWorld.TimeCostCrystal(level.UpgradeTime, true), false);
                    int m = mRun.Mark();
                    Town.StartUpGradeBuilding(palace);
                    Town.FinishWorkeNow(palace);
                    mRun.WaitForRequest<SprotoType.FinishUpgrade.request>(113, m);
                    Assert.Equal(level.UpdateTo, palace.FacilityTemplate.TemplateID);
                    Assert.Equal(level.Level + 1, Town.PalaceLevel);
                    Assert.Equal(CastleTemplate.GetTemplateByLevel(Town.PalaceLevel).FloorsQuantity, Town.RowsNumber);
                }
                Assert.Equal(BuildTemplate.BuildDic[EBuildingType.Worker].NumberMaxs.Count, Town.PalaceLevel);
            }
            finally
            {
                mRun.SetLevelOnServer(palace.FacilityId, 1);    // other players' fights are matched with this town
            }
        });
    }

    // The Collect button of a tapped gold mine moves its stock into the storages and the server gets Collect 130.
    [Fact]
    public void CollectedGoldMovesIntoStorageAndIsSent()
    {
        Mine mine = GoldMine();
        int gold = Town.GoldStockTotal;
        if (Town.GoldMax - gold < 500)
            Town.ReductResources(ECurrencyType.Gold, 500 - (Town.GoldMax - gold));
        gold = Town.GoldStockTotal;

        var req = Collect(mine, 500, out _);
        Assert.Equal(mine.FacilityId, req.ubid);
        Assert.Equal(500, req.count);
        Assert.Equal(0, req.amount);
        Assert.Equal(gold + 500, Town.GoldStockTotal);
        Assert.Equal(0f, (float)mine.GoldStock);
    }

    // Storage full: only what fits is collected, the rest stays in the mine and the StorageFull tip shows.
    [Fact]
    public void GoldThatDoesNotFitStaysInTheMineWithATip()
    {
        Mine mine = GoldMine();
        if (Town.GoldStockTotal < Town.GoldMax - 200)
            Town.AddResources(ECurrencyType.Gold, Town.GoldMax - 200 - Town.GoldStockTotal, false);
        else
            Town.ReductResources(ECurrencyType.Gold, Town.GoldStockTotal - (Town.GoldMax - 200));
        string tip;
        var req = Collect(mine, 500, out tip);
        Assert.Equal(200, req.count);
        Assert.Equal(300, req.amount);
        Assert.Equal(300f, (float)mine.GoldStock);
        Assert.Equal(Town.GoldMax, Town.GoldStockTotal);
        Assert.Equal("Alert" + (int)ETipsType.StorageFull, tip);
    }

    /// <summary>The town's gold mine; a town without one is given one for the test.</summary>
    Mine GoldMine()
    {
        Facility mine = Town.Facilities.Values.FirstOrDefault(f => f.FacilityTemplate.FacilityCase == EFacilityCase.Building
            && f.FacilityTemplate.BuildType == EBuildingType.GoldMine);
        if (mine == null)
            mine = mAdded = Town.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.GoldMine][1]);
        Assert.NotNull(mine);
        return (Mine)mine;
    }

    /// <summary>The mine, holding this much gold, is tapped in the town and its Collect button is tapped; the request
    /// sent and the tip shown at the tap (a tip goes at the next frame, once its animation has played).</summary>
    SprotoType.Collect.request Collect(Mine mine, int stock, out string tip)
    {
        GameRun.TownOnTop();
        GameRun.Tap(mine.GameObject);
        GameRun.Frame();    // the menu's buttons take their handlers as it starts, before a finger can reach them
        try
        {
            Assert.Same(mine, GameApp.GameGui.ChoisedFacility);
            BuildFunctionController panel = (BuildFunctionController)GameApp.GameGui.GetUI(EUiPanel.BuildFunction);
            mine.GoldStock = stock;
            int m = mRun.Mark();
            GameRun.Click(panel.Collect);
            AlertController alert = (AlertController)GameApp.GameGui.GetUI(EUiPanel.Alert);
            TipsInfo shown = alert.GetComponentsInChildren<TipsInfo>().LastOrDefault(t => t != alert.ModelTipsInfo);
            tip = shown != null ? shown.LocalizeRed.key : null;
            return mRun.WaitForRequest<SprotoType.Collect.request>(130, m);
        }
        finally
        {
            GameApp.GameGui.OnSaveFacilityNewLocation();
            GameApp.GameGui.CloseUI(EUiPanel.Alert);
            GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
            GameApp.GameGui.CloseUI(EUiPanel.Arrows);
        }
    }

    /// <summary>Takes a building out of the town again: its rooms, its objects, its id and the counts.</summary>
    static void TakeOut(Building building)
    {
        if (building is WorkerHut)
            ((WorkerHut)building).CloseWorker();
        building.ClearRoomId();
        Town.Facilities.Remove(building.FacilityId);
        if (building.GameObject != null)
        {
            Town.RemoveFacilityGameObjects(building);
            UnityEngine.Object.Destroy(building.GameObject);
        }
        Town.ResetFacilityId(building.FacilityId);
        Town.CheckChangeBuilding(building);
    }
}
