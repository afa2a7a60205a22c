using SprotoType;
using Xunit;

// The dragon's egg hatched from the build-function screen's hatch button.
[Collection("game")]
public class DragonTests
{
    readonly GameRun mRun;

    public DragonTests(GameRun run)
    {
        mRun = run;
    }

    static Town Town
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    // The town's egg is chosen and its hatch button tapped: a free worker goes to it for the egg row's price
    // (HatchDragon 122 with the hut and the dragon) and the egg is hatching for the row's time.
    [Fact]
    public void TheHatchButtonSendsAWorkerToTheEggForItsPrice()
    {
        DragonLair dragon = Town.CurrentDragonRoom;
        Assert.NotNull(dragon);
        Assert.True(dragon.IsDragonEgg);
        WorkerHut hut = Town.GetFreeWorkerHut();
        Assert.NotNull(hut);
        ECurrencyType costType = dragon.UpgradeCostType;
        int before = Town.GetResourcesNumber(costType);
        if (before < dragon.UpgradeCost)
            Town.AddResources(costType, dragon.UpgradeCost - before, false);
        int paid = Town.GetResourcesNumber(costType);
        GameApp.GameGui.SetCholiseFacilityActive(dragon);
        try
        {
            GameRun.Frame();
            BuildFunctionController panel = (BuildFunctionController)GameApp.GameGui.GetUI(EUiPanel.BuildFunction);
            Assert.True(panel.hatchButton.gameObject.activeSelf);
            int m = mRun.Mark();
            GameRun.Click(panel.hatchButton);
            HatchDragon.request hatch = mRun.WaitForRequest<HatchDragon.request>(122, m);
            Assert.Equal(hut.FacilityId, hatch.ubid);
            Assert.Equal(dragon.FacilityId, hatch.dragon_bid);
            Assert.True(dragon.IsHatchingNow);
            Assert.Equal(3600, dragon.UpgradeTime);
            Assert.Equal(dragon.FacilityId, hut.BuildingId);
            Assert.Contains(dragon, Town.UpGradeBuildings);
            Assert.Equal(paid - dragon.UpgradeCost, Town.GetResourcesNumber(costType));
        }
        finally
        {
            GameApp.GameGui.OnSaveFacilityNewLocation();
            GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
            GameApp.GameGui.CloseUI(EUiPanel.Arrows);
            // The worker comes home and the egg is an egg again.
            if (hut.BuildingId == dragon.FacilityId)
                hut.HatchDragonEggDone();
            Town.UpGradeBuildings.Remove(dragon);
            dragon.LoadBuildingInfo(new town.Dragon { bid = dragon.FacilityId, level = 0 });
            Town.CountWorker();
            Town.ReductResources(costType, Town.GetResourcesNumber(costType));
            Town.AddResources(costType, before, false);
        }
    }
}
