using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;

// What the screens' prefabs hold that the jobs rest on: the troop pane and its weapon button, the hero's evolution
// buttons, the black market trader, and the Google Play channel's sign-in button in the main menu.
[Collection("game")]
public class ScreenStateTests
{
    readonly GameRun mRun;

    public ScreenStateTests(GameRun run)
    {
        mRun = run;
    }

    static Town PlayerTown
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    // The training page shows no troop pane until a troop's info button is pressed; the pane then shows that troop,
    // and from the palace level that shows tech its weapon button opens the troop's weapon screen.
    [Fact]
    public void ATroopsInfoButtonShowsItsPaneWhoseWeaponButtonOpensItsWeaponScreen()
    {
        GameGui gui = GameApp.GameGui;
        int palace = PlayerTown.PalaceLevel;
        PlayerTown.PalaceLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Tech);
        MainMenuController menu = (MainMenuController)gui.GetUI(EUiPanel.MainMenu);
        GameRun.Frame(); // the menu's Start has wired its buttons
        GameRun.Click(menu.ButtonBattlePrepare);
        try
        {
            BattlePrepareController screen = (BattlePrepareController)gui.GetUI(EUiPanel.BattlePrepare);
            GameRun.Frame();
            GameRun.Click(screen.BattlePrepareToggle_train_1.ToggleButton);
            GameRun.Frame(); // the troops' icons have wired their buttons
            TrainingMonsterInfo pane = screen.TrainController.TrainingInfo;
            Assert.False(pane.gameObject.activeInHierarchy);

            MonsterIcon orc = screen.TrainController.GetComponentsInChildren<MonsterIcon>()
                .First(i => i.MonsterTemplate != null && i.MonsterTemplate.MonsterType == EMonsterType.Orc);
            GameRun.Click(orc.ButtonInfo);
            Assert.True(pane.gameObject.activeInHierarchy);
            Assert.Same(orc.MonsterTemplate, pane.mMonsterTemplate);
            GameRun.Frame(); // the pane has wired its button
            GameRun.Click(pane.WeaponButton);
            Assert.True(gui.IsOpenUi(EUiPanel.Weapon));
            Assert.Same(PlayerTown.mMonsterTechs[EMonsterType.Orc], gui.GetUI(EUiPanel.Weapon).Attribute.Node("Tech"));
        }
        finally
        {
            gui.CloseUI(EUiPanel.Weapon);
            gui.CloseUI(EUiPanel.BattlePrepare);
            PlayerTown.PalaceLevel = palace;
        }
    }

    // The hero screen shows the evolve button only while the hero can evolve and the finish-now button only while it
    // evolves, so a hero below its evolution level has neither to press.
    [Fact]
    public void AHeroBelowItsEvolutionLevelHasNoEvolveOrFinishNowButton()
    {
        GameGui gui = GameApp.GameGui;
        Hero hero = PlayerTown.Heroes.Values.First(h => h.GetEvolutionState() == EHeroEvolutionStateType.LessLevel);
        gui.OpenUI(EUiPanel.Hero, new XTable(), hero);
        try
        {
            HeroController screen = (HeroController)gui.GetUI(EUiPanel.Hero);
            GameRun.Frame();
            Assert.False(screen.ButtonEvolution.gameObject.activeInHierarchy);
            Assert.False(screen.ButtonFinishEvolutioning.gameObject.activeInHierarchy);
        }
        finally
        {
            gui.CloseUI(EUiPanel.Hero);
        }
    }

    // The black market trader stands in the town once the palace reaches the market's level (Palace's level-up
    // hands the level on), and its trader is hidden while the market has no goods.
    [Fact]
    public void TheTraderStandsFromTheMarketsPalaceLevelAndHidesWithoutGoods()
    {
        Town town = PlayerTown;
        town.PalaceLevelupProcess(GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.BlackMarketIcon));
        try
        {
            GameObject market = Assert.Single(Object.FindObjectsOfType<BlackMarketTraderAnim>()).gameObject;
            GameRun.Frame();
            Transform trader = market.transform.Cast<Transform>().Single(t => t.name == "Trader");
            Assert.Equal(GameApp.BlackMarketSystem.GoodsCount > 0, trader.gameObject.activeSelf);
        }
        finally
        {
            town.PalaceLevelupProcess(town.PalaceLevel);
        }
    }

    // On the Google Play channel (the host's --channel Self_Android): the main menu shows the Google Play sign-in
    // button while no account is signed in (on PC it stays hidden); it signs in the local user and binds it (Bind 21 with
    // the channel and account type 2), and the signed-in mark takes its place.
    [Fact]
    public void OnTheGooglePlayChannelTheMenusSignInButtonBindsTheAccount()
    {
        GameGui gui = GameApp.GameGui;
        MainMenuController menu = (MainMenuController)gui.GetUI(EUiPanel.MainMenu);
        LocalSaved saved = LocalSaved.Instance;
        int type = saved.AccountType, gp = saved.LoginGP;
        Assert.False(GameRun.RunUntil(() => menu.ButtonGPGSSignIn.gameObject.activeSelf, 1.5));
        CommonSettings.ServerType = EChannelType.Self_Android;
        try
        {
            Assert.True(GameRun.RunUntil(() => menu.ButtonGPGSSignIn.gameObject.activeSelf, 3));
            int m = mRun.Mark();
            GameRun.Click(menu.ButtonGPGSSignIn);
            Bind.request bind = mRun.WaitForRequest<Bind.request>(Protocol.Bind.Tag, m);
            Assert.Equal((long)EChannelType.Self_Android, bind.channel_type);
            Assert.Equal(2, bind.account_type);
            Assert.True(GameRun.RunUntil(() => menu.ObjGPGSSigned.activeSelf && !menu.ButtonGPGSSignIn.gameObject.activeSelf, 3));
        }
        finally
        {
            CommonSettings.ServerType = EChannelType.PC;
            ThridManager.Ins.GPLogout();
            saved.AccountType = type;
            saved.LoginGP = gp;
            saved.SavedFile();
            gui.CloseUI(EUiPanel.WindowOneButton);
            GameRun.RunUntil(() => !menu.ObjGPGSSigned.activeSelf, 3);
        }
    }
}
