using System.Linq;
using UnityEngine;
using Xunit;

// Building, upgrading, workers, moving, the palace level-up, collecting, buying resources and the shield,
// in the player's town as the screens' buttons and the finger drive it.
[Collection("game")]
public class TownTests
{
    readonly GameRun mRun;

    public TownTests(GameRun run)
    {
        mRun = run;
    }

    static Town Town
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    // A building chosen in the shop is placed (CreateVirtualBuilding) and its OK button builds it (ConfirmBuild):
    // the price is paid, a free worker starts the construction and the server gets Build 110.
    [Fact]
    public void ConfirmedNewBuildingIsPaidBuiltByAWorkerAndSent()
    {
        WorkerHut hut = FreeWorkerHut();
        BuildTemplate shop = BuildTemplate.BuildDic[EBuildingType.Barracks];
        EnsureGold(shop.Price);
        int gold = Town.GoldStockTotal;
        int count = Town.Facilities.Count;

        int m = mRun.Mark();
        Town.CreateVirtualBuilding(shop);
        Assert.True(GameApp.GameGui.IsBuild);
        Assert.Equal(count, Town.Facilities.Count);
        ((BuildOKorNoController)GameApp.GameGui.GetUI(EUiPanel.BuildOKorNo)).OnclickOK();

        var req = mRun.WaitForRequest<SprotoType.Build.request>(110, m);
        Building building = (Building)Town.GetFacilityByID((int)req.bid);
        Assert.Equal(count + 1, Town.Facilities.Count);
        Assert.Equal(shop.Building, building.FacilityTemplate.TemplateID);
        Assert.Equal(EBuildingState.Upgrade, building.BuildingState);
        Assert.Equal(hut.FacilityId, req.worker_id);
        Assert.Equal(building.FacilityId, hut.BuildingId);
        Assert.Equal(building.LocationRows, req.x);
        Assert.Equal(building.LocationColumns, req.y);
        Assert.Equal(gold - shop.Price, Town.GoldStockTotal);
        Assert.False(GameApp.GameGui.IsBuild);

        // The construction's time runs out: the building stands at level 1 and the worker is free again.
        RunOutUpgradeTime(building);
        Assert.Equal(1, building.FacilityTemplate.Level);
        Assert.Equal(0, hut.BuildingId);
    }

    // Short of gold: the OK button offers the missing gold for crystals and builds nothing; once that is bought in
    // the crystal window the building is paid and built.
    [Fact]
    public void BuildingShortOfGoldIsBuiltAfterTheShortfallIsBoughtWithCrystals()
    {
        FreeWorkerHut();
        BuildTemplate shop = BuildTemplate.BuildDic[EBuildingType.Barracks];
        EnsureGold(shop.Price);
        Town.ReductResources(ECurrencyType.Gold, Town.GoldStockTotal - (shop.Price - 300));
        int shortfall = GameWorld.ResourceCostCrystal(300);
        EnsureCrystal(shortfall);
        int crystals = Town.CrystalNumber;
        int count = Town.Facilities.Count;

        Town.CreateVirtualBuilding(shop);
        ((BuildOKorNoController)GameApp.GameGui.GetUI(EUiPanel.BuildOKorNo)).OnclickOK();
        Assert.Equal(count, Town.Facilities.Count);
        Assert.Equal(shop.Price - 300, Town.GoldStockTotal);
        Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.WindowUseCrystal));

        var window = (WindowUseCrystalController)GameApp.GameGui.GetUI(EUiPanel.WindowUseCrystal);
        EngineLoop.RunFrame();
        int m = mRun.Mark();
        window.ButtonYes.gameObject.SendMessage("OnClick");

        var req = mRun.WaitForRequest<SprotoType.Build.request>(110, m);
        Building building = (Building)Town.GetFacilityByID((int)req.bid);
        Assert.Equal(count + 1, Town.Facilities.Count);
        Assert.Equal(0, Town.GoldStockTotal);
        Assert.Equal(crystals - shortfall, Town.CrystalNumber);
        Assert.False(GameApp.GameGui.IsBuild);
        RunOutUpgradeTime(building);
    }

    // A free worker starts the upgrade (Upgrade 111, price paid) and finish-now ends it for crystals
    // (FinishnowUpgrade 114): the building is at the next level and the worker is free.
    [Fact]
    public void UpgradeFinishedNowCostsCrystalsAndRaisesTheLevel()
    {
        WorkerHut hut = FreeWorkerHut();
        Building barracks = Town.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.Barracks][1]);
        Assert.NotNull(barracks);
        FacilityTemplate level1 = barracks.FacilityTemplate;
        EnsureGold(level1.UpgradeCosts);
        int gold = Town.GoldStockTotal;

        int m = mRun.Mark();
        Town.StartUpGradeBuilding(barracks);
        var up = mRun.WaitForRequest<SprotoType.Upgrade.request>(111, m);
        Assert.Equal(hut.FacilityId, up.ubid);
        Assert.Equal(barracks.FacilityId, up.working_bid);
        Assert.Equal(EBuildingState.Upgrade, barracks.BuildingState);
        Assert.Equal(gold - level1.UpgradeCosts, Town.GoldStockTotal);

        int crystal = GameWorld.TimeCostCrystal(barracks.GetFinishUpgradeLeftTime(), true);
        Assert.True(crystal > 0);
        EnsureCrystal(crystal);
        int crystals = Town.CrystalNumber;
        m = mRun.Mark();
        Town.FinishWorkeNow(barracks);
        var now = mRun.WaitForRequest<SprotoType.FinishnowUpgrade.request>(114, m);
        Assert.Equal(hut.FacilityId, now.ubid);
        Assert.Equal(crystal, now.crystal);
        Assert.Equal(crystals - crystal, Town.CrystalNumber);
        Assert.Equal(level1.UpdateTo, barracks.FacilityTemplate.TemplateID);
        Assert.NotEqual(EBuildingState.Upgrade, barracks.BuildingState);
        Assert.Equal(0, hut.BuildingId);
    }

    // A building tapped, then dragged by the finger to another free room, takes that room, leaves its old one
    // and the server gets Move 120. The guide, which may be on, lets the town move (its CanMoveCamera step).
    [Fact]
    public void DraggedBuildingTakesItsNewRoomAndIsSent()
    {
        Building barracks = Town.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.Barracks][1]);
        Assert.NotNull(barracks);
        int oldRow = barracks.LocationRows, oldColumn = barracks.LocationColumns;
        FacilityLocation target = null;
        for (int row = 0; row < Town.RowsNumber && target == null; row++)
            for (int column = 0; column < Town.ColumnsNumber && target == null; column++)
                if ((row != oldRow || column != oldColumn) && Town.IsCanMoveToNewLocation(barracks, new FacilityLocation(row, column)))
                    target = new FacilityLocation(row, column);
        Assert.NotNull(target);
        bool canMove = NGController.CanMoveCamera;
        NGController.CanMoveCamera = true;
        try
        {
            GameRun.TownOnTop();
            GameRun.Tap(barracks.GameObject);
            Assert.Same(barracks, GameApp.GameGui.ChoisedFacility);
            Vector2 shift = GameRun.ScreenPoint(Town.GetRoomByLocation(target.Rows, target.Columns).Position)
                - GameRun.ScreenPoint(Town.GetRoomByLocation(oldRow, oldColumn).Position);
            int m = mRun.Mark();
            GameRun.Drag(barracks.GameObject, GameHost.Program.PointOf(barracks.GameObject).Value + shift);

            var req = mRun.WaitForRequest<SprotoType.Move.request>(120, m);
            Assert.Equal(barracks.FacilityId, req.ubid);
            Assert.Equal(target.Rows, req.x);
            Assert.Equal(target.Columns, req.y);
            Assert.Equal(target.Rows, barracks.LocationRows);
            Assert.Equal(target.Columns, barracks.LocationColumns);
            Assert.Equal(barracks.FacilityId, Town.GetRoomByLocation(target.Rows, target.Columns).Floor);
            Assert.NotEqual(barracks.FacilityId, Town.GetRoomByLocation(oldRow, oldColumn).Floor);
        }
        finally
        {
            NGController.CanMoveCamera = canMove;
            GameApp.GameGui.OnSaveFacilityNewLocation();
            GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
            GameApp.GameGui.CloseUI(EUiPanel.Arrows);
        }
    }

    // The dragon's way in: a tap off the rooms picks the model under the finger: the dragon's egg on the castle's roof (shown
    // from palace level 3 on, here shown for the test, the view on it) is chosen and its menu offers the hatch.
    [Fact]
    public void TapOnTheEggOnTheRoofChoosesIt()
    {
        DragonLair dragon = Town.CurrentDragonRoom;
        Assert.NotNull(dragon);
        bool shown = dragon.GameObject.activeSelf;
        Vector3 view = Camera.main.transform.position;
        dragon.ActiveDragon(true);
        Camera.main.transform.position = new Vector3(dragon.HatchPosition.x, dragon.HatchPosition.y, view.z);
        try
        {
            GameRun.TownOnTop();
            GameRun.Tap(dragon.GameObject);
            Assert.Same(dragon, GameApp.GameGui.ChoisedFacility);
            BuildFunctionController menu = (BuildFunctionController)GameApp.GameGui.GetUI(EUiPanel.BuildFunction);
            GameRun.Frame();
            Assert.True(menu.hatchButton.gameObject.activeSelf);
        }
        finally
        {
            GameApp.GameGui.OnSaveFacilityNewLocation();
            GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
            GameApp.GameGui.CloseUI(EUiPanel.Arrows);
            dragon.ActiveDragon(shown);
            Camera.main.transform.position = view;
        }
    }

    // A gold pack from the shop is confirmed in the crystal window: crystals are spent, the gold is added and the
    // server gets BuyResource 170.
    [Fact]
    public void GoldBoughtWithCrystalsIsAddedAndSent()
    {
        ShopTemplate pack = ShopTemplate.msTemplates.Values.First(t => t.ShopType == EShopType.Resource && t.GetCurrencyType == ECurrencyType.Gold && t.Value < 100);
        int amount = Town.GoldMax * pack.Value / 100;
        int price = GameWorld.ResourceCostCrystal(amount);
        MakeRoomForGold(amount);
        EnsureCrystal(price);
        int gold = Town.GoldStockTotal;
        int crystals = Town.CrystalNumber;

        GameApp.ShopSystem.BuyPruduct(pack);
        var window = (WindowUseCrystalController)GameApp.GameGui.GetUI(EUiPanel.WindowUseCrystal);
        Assert.NotNull(window);
        EngineLoop.RunFrame();
        int m = mRun.Mark();
        window.ButtonYes.gameObject.SendMessage("OnClick");

        var req = mRun.WaitForRequest<SprotoType.BuyResource.request>(170, m);
        Assert.Equal((int)ECurrencyType.Gold, req.resource);
        Assert.Equal(amount, req.amount);
        Assert.Equal(price, req.crystal);
        Assert.Equal(gold + amount, Town.GoldStockTotal);
        Assert.Equal(crystals - price, Town.CrystalNumber);
        Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.WindowUseCrystal));
    }

    // Storage full: the crystal window refuses a purchase that does not fit in the storages and charges nothing.
    [Fact]
    public void GoldThatDoesNotFitIsNotBought()
    {
        ShopTemplate pack = ShopTemplate.msTemplates.Values.First(t => t.ShopType == EShopType.Resource && t.GetCurrencyType == ECurrencyType.Gold && t.Value < 100);
        EnsureGold(Town.GoldMax);
        EnsureCrystal(GameWorld.ResourceCostCrystal(Town.GoldMax * pack.Value / 100));
        int gold = Town.GoldStockTotal;
        int crystals = Town.CrystalNumber;

        GameApp.ShopSystem.BuyPruduct(pack);
        var window = (WindowUseCrystalController)GameApp.GameGui.GetUI(EUiPanel.WindowUseCrystal);
        EngineLoop.RunFrame();
        window.ButtonYes.gameObject.SendMessage("OnClick");

        Assert.Equal(gold, Town.GoldStockTotal);
        Assert.Equal(crystals, Town.CrystalNumber);
        Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.WindowUseCrystal));
    }

    // A shield bought for crystals protects the town for the shield's time and the server gets ExchangeRes 172.
    [Fact]
    public void ShieldBoughtForCrystalsProtectsTheTown()
    {
        ShopTemplate shield = ShopTemplate.msTemplates.Values.First(t => t.ShopType == EShopType.Shield);
        EnsureCrystal(shield.PurchasePrice);
        int crystals = Town.CrystalNumber;
        int protect = Town.ProtectTime;

        int m = mRun.Mark();
        Town.AddProtect(shield);

        var req = mRun.WaitForRequest<SprotoType.ExchangeRes.request>(172, m);
        Assert.Equal(shield.TemplateID, req.tid);
        Assert.Equal(crystals - shield.PurchasePrice, Town.CrystalNumber);
        Assert.Equal(protect + shield.Value, Town.ProtectTime);
        Assert.True(Town.ProtectStartTime > 0 && Town.ProtectStartTime <= GameApp.GameSystemTime);
    }

    /// <summary>A free worker hut; when every worker is busy one is given to the town (as a gift would).</summary>
    static WorkerHut FreeWorkerHut()
    {
        WorkerHut hut = Town.GetFreeWorkerHut();
        if (hut == null)
            hut = (WorkerHut)Town.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.Worker][1]);
        Assert.NotNull(hut);
        return hut;
    }

    /// <summary>The running upgrade's time is taken as spent; the building finishes it by itself.</summary>
    static void RunOutUpgradeTime(Building building)
    {
        building.UpgradeStartTime -= building.UpgradeTime;
        Assert.True(GameRun.RunUntil(() => building.BuildingState != EBuildingState.Upgrade, 5));
    }

    static void EnsureGold(int amount)
    {
        if (Town.GoldStockTotal < amount)
            Town.AddResources(ECurrencyType.Gold, amount - Town.GoldStockTotal, false);
        Assert.True(Town.GoldStockTotal >= amount);
    }

    static void EnsureCrystal(int amount)
    {
        if (Town.CrystalNumber < amount)
            Town.AddResources(ECurrencyType.Crystal, amount - Town.CrystalNumber, false);
    }

    /// <summary>Spends gold until the storages have this much room.</summary>
    static void MakeRoomForGold(int room)
    {
        int over = Town.GoldStockTotal - (Town.GoldMax - room);
        if (over > 0)
            Town.ReductResources(ECurrencyType.Gold, over);
        Assert.True(Town.GoldMax - Town.GoldStockTotal >= room);
    }
}
