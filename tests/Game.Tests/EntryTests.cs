using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SprotoType;
using UnityEngine;
using Xunit;

// The ways in that the screens and requests had none of: the layouts, the black market,
// cancelling an upgrade, the start scene from the main menu and its skip, the language choice
// and the push service's token. The mail list and the GM mail form are in MailTests and
// VisitTests, attacking a friend in FriendTests.
[Collection("game")]
public class EntryTests
{
    readonly GameRun mRun;

    public EntryTests(GameRun run)
    {
        mRun = run;
    }

    static Town Town
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    // The main menu's formation button gives its place to the layouts screen. A layout not saved yet, chosen by its
    // icon, puts the buildings the dock holds into it (the palace keeps its place); in its edit state "finish later"
    // sends it as it stands (SaveLayout 701), and the back button brings the menu back on the town of the layout in use.
    [Fact]
    public void FormationButtonOpensTheLayoutsWhoseSaveIsSentAndBackBringsTheMenu()
    {
        GameGui gui = GameApp.GameGui;
        MainMenuController menu = GameRun.Menu();
        Facility palace = Town.Facilities.Values.First(f => f.FacilityTemplate.BuildType == EBuildingType.Palace);
        try
        {
            GameRun.Click(menu.ButtonFormation);
            Assert.True(gui.IsOpenUi(EUiPanel.Formation));
            Assert.False(gui.IsOpenUi(EUiPanel.MainMenu));
            FormationController screen = (FormationController)gui.GetUI(EUiPanel.Formation);
            Assert.Equal(FormationController.EFormationState.Normal, screen.State);
            GameRun.Frame();
            GameRun.Click(screen.FormationIcons[1]);
            Assert.Equal(1, screen.CurFormationId);
            Assert.True(Town.Facilities.Values.Count(f => f.IsInClearedLocation()) > 1);
            Assert.False(palace.IsInClearedLocation());
            screen.ButtonEdit.gameObject.SetActive(true); // as the palace's level 3 unlocks the layout
            GameRun.Click(screen.ButtonEdit);
            GameRun.Frame();

            int m = mRun.Mark();
            GameRun.Click(screen.ButtonFinishLater);
            SaveLayout.request save = mRun.WaitForRequest<SaveLayout.request>(Protocol.SaveLayout.Tag, m);
            Assert.Equal(1, save.layout_id);
            Assert.Equal(palace.LocationColumns, save.layout[palace.FacilityId].y);
            GameRun.Click(screen.ButtonBack);
            Assert.True(gui.IsOpenUi(EUiPanel.MainMenu));
            Assert.DoesNotContain(Town.Facilities.Values, f => f.IsInClearedLocation());
        }
        finally
        {
            gui.CloseUI(EUiPanel.Formation);
            GameRun.Menu();
        }
    }

    // The trader who stands in the town from palace level 3 opens the black market when tapped; it lists the
    // goods, and a tap on a goods bar buys it (BuyBlackMarket 330).
    [Fact]
    public void TraderOpensTheBlackMarketWhoseGoodsAreBought()
    {
        GameGui gui = GameApp.GameGui;
        GameObject trader = (GameObject)typeof(Town).GetField("mBlackMargetGameObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Town);
        bool shown = trader.activeSelf;
        int gold = Town.GoldStockTotal;
        if (trader.transform.Find("Trader") == null) // the model's trader, as the prefab holds it
            new GameObject("Trader").transform.parent = trader.transform;
        GameApp.BlackMarketSystem.InitGoodsInfo(new stat.BlackMarket
        {
            refresh_time = GameApp.GameSystemTime + 3600,
            items = new List<stat.BlackMarketItem>
            {
                new stat.BlackMarketItem { box_id = 1, item_id = 20001, item_amount = 3, res_id = (long)ECurrencyType.Gold,
                    res_amount = 100, buy_rate = 50, buy_count = 0, buy_limit = 3, buy_discount = 0 },
            },
        });
        try
        {
            trader.SetActive(true); // as the palace's level 3 shows it
            GameRun.Frame();
            trader.SendMessage("OnClick");
            Assert.True(gui.IsOpenUi(EUiPanel.BlackMarket));
            BlackMarketController screen = (BlackMarketController)gui.GetUI(EUiPanel.BlackMarket);
            GameRun.Frame();
            BlackMarketGoodsBar bar = screen.GetComponentsInChildren<BlackMarketGoodsBar>().Single();
            Assert.Equal("3", bar.Count.text);
            Assert.Equal("100", bar.PriceLabel.text);

            int m = mRun.Mark();
            bar.SendMessage("OnClick");
            Assert.Equal(20001, mRun.WaitForRequest<BuyBlackMarket.request>(330, m).item_id);
            Assert.Equal(gold - 100, Town.GoldStockTotal);
        }
        finally
        {
            gui.CloseUI(EUiPanel.BlackMarket);
            trader.SetActive(shown);
            GameApp.BlackMarketSystem.InitGoodsInfo(null);
            Town.AddResources(ECurrencyType.Gold, gold - Town.GoldStockTotal, false);
        }
    }

    // An upgrade under way is cancelled from the speed-up window its building's cancel button opens: asked to
    // confirm (TextCancelUp), the worker leaves it (CancelUpgrade 112 with the worker) and is free again; the
    // building stays at its level, its menu as for a building at rest.
    [Fact]
    public void UpgradeIsCancelledFromItsBuildingsMenu()
    {
        Building storage = Town.Facilities.Values.OfType<Building>().First(b => b.FacilityTemplate.BuildType == EBuildingType.GoldStorage && b.FacilityTemplate.UpdateTo > 0);
        FacilityTemplate level = storage.FacilityTemplate;
        int[] resources = Stock();
        int workers = Town.WorkerNumber;
        Town.AddResources(level.UpGradeCurrencyType, level.UpgradeCosts, false);
        Town.AddResources(ECurrencyType.Blood1, level.UpgradeStone, false);
        try
        {
            Town.StartUpGradeBuilding(storage);
            Assert.Equal(EBuildingState.Upgrade, storage.BuildingState);
            int hut = Town.GetWorkerIdFromFacilityId(storage.FacilityId);
            Assert.Equal(hut, CancelFromItsMenu(storage, "TextCancelUp").ubid);
            Assert.Equal(EBuildingState.Free, storage.BuildingState);
            Assert.Same(level, storage.FacilityTemplate);
            Assert.Equal(workers, Town.WorkerNumber);
            BuildFunctionController menu = (BuildFunctionController)GameApp.GameGui.GetUI(EUiPanel.BuildFunction);
            Assert.True(menu.Upgrade.gameObject.activeSelf);
            Assert.False(menu.UpgradeCancel.gameObject.activeSelf);
        }
        finally
        {
            LeaveBuilding(resources);
        }
    }

    // A building cancelled in its construction (TextCancelBuilt) is taken down: its place is free, the worker
    // too.
    [Fact]
    public void CancelledConstructionTakesTheBuildingDown()
    {
        BuildTemplate lab = BuildTemplate.BuildDic[EBuildingType.Laboratory];
        int[] resources = Stock();
        int workers = Town.WorkerNumber;
        Town.AddResources(lab.CurrencyType, lab.Price, false);
        try
        {
            int m = mRun.Mark();
            Town.CreateVirtualBuilding(lab);
            Town.ConfirmBuild();
            Building building = (Building)Town.GetFacilityByID((int)mRun.WaitForRequest<Build.request>(110, m).bid);
            Assert.Equal(0, building.FacilityTemplate.Level);
            Room room = Town.GetRoomByLocation(building.LocationRows, building.LocationColumns);
            Assert.Equal(building.FacilityId, room.Floor);

            CancelFromItsMenu(building, "TextCancelBuilt");
            Assert.False(Town.Facilities.ContainsKey(building.FacilityId));
            Assert.Equal(0, room.Floor);
            Assert.Equal(workers, Town.WorkerNumber);
            Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.BuildFunction));
        }
        finally
        {
            LeaveBuilding(resources);
        }
    }

    /// <summary>Chooses the building as a tap does, and cancels its work from its menu: the cancel button, the
    /// speed-up window's cancel, the question (its key) answered yes. The CancelUpgrade request sent.</summary>
    CancelUpgrade.request CancelFromItsMenu(Building building, string question)
    {
        GameGui gui = GameApp.GameGui;
        gui.SetCholiseFacilityActive(building);
        BuildFunctionController menu = (BuildFunctionController)gui.GetUI(EUiPanel.BuildFunction);
        GameRun.Frame();
        Assert.True(menu.UpgradeCancel.gameObject.activeSelf);
        GameRun.Click(menu.UpgradeCancel);
        BuildSpeedyController speedUp = (BuildSpeedyController)gui.GetUI(EUiPanel.BuildSpeedy);
        GameRun.Frame();
        GameRun.Click(speedUp.ButtonCancel);
        WindowTwoButtonController confirm = (WindowTwoButtonController)gui.GetUI(EUiPanel.WindowTwoButton);
        GameRun.Frame();
        Assert.Equal(question, confirm.LocalizeText.key);
        int m = mRun.Mark();
        GameRun.Click(confirm.ButtonYes);
        CancelUpgrade.request cancel = mRun.WaitForRequest<CancelUpgrade.request>(112, m);
        Assert.False(gui.IsOpenUi(EUiPanel.BuildSpeedy));
        return cancel;
    }

    static int[] Stock()
    {
        return new[] { Town.GoldStockTotal, Town.MeatStockTotal, Town.CrystalNumber, Town.Blood1 };
    }

    /// <summary>Closes the building's windows and puts the resources back.</summary>
    static void LeaveBuilding(int[] resources)
    {
        GameGui gui = GameApp.GameGui;
        gui.CloseUI(EUiPanel.WindowTwoButton);
        gui.CloseUI(EUiPanel.BuildSpeedy);
        gui.OnSaveFacilityNewLocation();
        gui.CloseUI(EUiPanel.Arrows);
        gui.CloseUI(EUiPanel.BuildFunction);
        Town.AddResources(ECurrencyType.Gold, resources[0] - Town.GoldStockTotal, false);
        Town.AddResources(ECurrencyType.Meat, resources[1] - Town.MeatStockTotal, false);
        Town.AddResources(ECurrencyType.Crystal, resources[2] - Town.CrystalNumber, false);
        Town.AddResources(ECurrencyType.Blood1, resources[3] - Town.Blood1, false);
    }

    // The main menu's second test button plays the start scene (the opening narration); its skip button
    // ends it and the main menu comes back.
    [Fact]
    public void StartSceneFromTheMenuIsSkippedBackToTheMenu()
    {
        GameGui gui = GameApp.GameGui;
        StoryController story = gui.StoryController;
        GameObject panel = GameObject.Find("UI Root/UIPanel");
        UIButton next = panel.transform.Find("Story/NPCtalk/Black").GetComponent<UIButton>();
        Assert.True(GameRun.RunUntil(() => LocalSaved.Instance.LNG >= 1, 120), "the guide is past the opening");
        string[] names = { "Story", "Story/NPCBlack", "Story/NPCtalk", "Story/NPCtalk2", "Story/NPCtalk3" };
        GameObject[] parts = names.Select(n => panel.transform.Find(n).gameObject).ToArray();
        bool[] shown = parts.Select(p => p.activeSelf).ToArray();
        UILocalize line = panel.transform.Find("Story/NPCtalk/Sprite/Label").GetComponent<UILocalize>();
        string said = line.key;
        var taps = next.onClick.ToList();
        try
        {
            GameRun.Click(GameRun.Menu().ButtonTest2);
            Assert.False(gui.IsOpenUi(EUiPanel.MainMenu));
            Assert.True(GameRun.RunUntil(() => story.ButtonSkip.gameObject.activeInHierarchy, 10), "the narration offers its skip");
            Assert.NotNull(GameApp.msInstance.GetNGController().mStartScene);
            GameRun.Click(story.ButtonSkip);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.MainMenu), 10), "the menu is back");
        }
        finally
        {
            next.onClick.Clear();
            next.onClick.AddRange(taps);
            for (int i = 0; i < parts.Length; i++) parts[i].SetActive(shown[i]);
            line.SetKey(said);
            GameRun.Menu();
        }
    }

    // The settings' language button shows the languages; a tap on one saves it and the game starts again in
    // it (its localization file); the same way back to English.
    [Fact]
    public void ChosenLanguageIsSavedAndTheGameStartsInIt()
    {
        Assert.Equal(LanguageType.English, GameApp.msLanguage);
        try
        {
            ChooseLanguage(LanguageType.Spanish);
            Assert.Equal(LanguageType.Spanish, GameApp.msLanguage);
            Assert.Equal((int)LanguageType.Spanish, LocalSaved.Instance.Language);
        }
        finally
        {
            ChooseLanguage(LanguageType.English);
        }
        Assert.Equal(LanguageType.English, GameApp.msLanguage);
        Assert.Equal("Feedback", Localization.Get("LoadingUI_Feedback"));
    }

    /// <summary>Taps the language in the settings' list (its options as the screen's prefab holds them) and waits
    /// for the game to start again with its town.</summary>
    void ChooseLanguage(LanguageType language)
    {
        SettingController settings = GameRun.OpenSettings();
        GameRun.Click(settings.ButtonLanguage);
        Assert.True(settings.ObjLanguageRoot.activeInHierarchy);
        foreach (LanguageType type in new[] { LanguageType.English, LanguageType.Spanish })
            if (!settings.ObjLanguageRoot.GetComponentsInChildren<LanguageChange>(true).Any(o => o.Type == type))
                settings.ObjLanguageRoot.transform.Find(type.ToString()).gameObject.AddComponent<LanguageChange>().Type = type;
        mRun.StartsAgain(() => settings.ObjLanguageRoot.GetComponentsInChildren<LanguageChange>().Single(o => o.Type == language).SendMessage("OnClick"));
    }

    // The push service hands the game this device's token, which the login binds (PushBind 10).
    [Fact]
    public void PushServiceTokenIsBoundAtLogin()
    {
        PushBind.request bind = mRun.WaitForRequest<PushBind.request>(10, 0, r => r.device_addr == PushService.Push.Token);
        Assert.Equal(((int)CommonSettings.ServerType).ToString(), bind.platform);
    }
}
