using System.Linq;
using UnityEngine;
using Xunit;

// GameGui: a screen opened through OpenUI gets its controller, shows with the message it
// was opened with, runs the callback given to OpenUI and closes through CloseUI; the main menu's
// buttons open their screens; the Curtain takes the player back to the town; tips show.
[Collection("game")]
public class ScreenTests
{
    readonly GameRun mRun;

    public ScreenTests(GameRun run)
    {
        mRun = run;
    }

    [Fact]
    public void OpenUIShowsTheControllerWithItsMessageAndTheYesButtonRunsTheCallback()
    {
        GameGui gui = GameApp.GameGui;
        XTable msg = new XTable();
        msg["Type"] = 3;
        int yes = 0;
        gui.OpenUI(EUiPanel.WindowTwoButton, msg, () => yes++);
        GameRun.RunUntil(() => false, 0.1);

        WindowTwoButtonController window = Assert.IsType<WindowTwoButtonController>(gui.GetUI(EUiPanel.WindowTwoButton));
        Assert.True(gui.IsOpenUi(EUiPanel.WindowTwoButton));
        Assert.Same(msg, window.PanelMsg);
        Assert.Equal("TextCancelUp", window.LocalizeText.key);

        window.ButtonYes.gameObject.SendMessage("OnClick");

        Assert.Equal(1, yes);
        Assert.False(gui.IsOpenUi(EUiPanel.WindowTwoButton));
    }

    [Fact]
    public void MainMenusShieldButtonOpensTheShieldTabOfTheShop()
    {
        GameGui gui = GameApp.GameGui;
        if (!gui.IsOpenUi(EUiPanel.MainMenu)) gui.OpenUI(EUiPanel.MainMenu); // another test of the shared game may have left it
        MainMenuController menu = Assert.IsType<MainMenuController>(gui.GetUI(EUiPanel.MainMenu));
        GameRun.RunUntil(() => false, 0.1); // the menu's Start wires its buttons before its first frame

        // The new guest is in the guide, which picks the shop's tab itself; a player past it gets
        // the tab the button asks for.
        bool guide = NGController.mIsNGing;
        NGController.mIsNGing = false;
        try
        {
            menu.ButtonShield.gameObject.SendMessage("OnClick");

            Assert.True(gui.IsOpenUi(EUiPanel.Build));
            BuildController build = Assert.IsType<BuildController>(gui.GetUI(EUiPanel.Build));
            Assert.True(build.APShieldPanel.value);
            Assert.False(build.TreasurePanel.value);

            gui.CloseUI(EUiPanel.Build);
            Assert.False(gui.IsOpenUi(EUiPanel.Build));
        }
        finally
        {
            NGController.mIsNGing = guide;
            gui.CloseUI(EUiPanel.Build);
        }
    }

    [Fact]
    public void CurtainGoHomeReturnsToTheTownWithItsMenus()
    {
        GameGui gui = GameApp.GameGui;
        GameWorld world = GameApp.GameWorld;
        gui.CloseUI(EUiPanel.MainMenu);

        XTable msg = new XTable();
        msg["BattleType"] = 3;
        msg["BackType"] = 1;
        gui.OpenUI(EUiPanel.Curtain, msg);
        Assert.True(gui.IsOpenUi(EUiPanel.Curtain));

        Assert.True(GameRun.RunUntil(() => !gui.IsOpenUi(EUiPanel.Curtain), 10), "the curtain did not close");
        Assert.True(gui.IsOpenUi(EUiPanel.MainMenu));
        Assert.True(gui.IsOpenUi(EUiPanel.Chat));
        Assert.Same(world.PlayerTown, world.CurrentTown);
    }

    // Back key: the GM mail form opened from the main menu's mail button, the main menu then shown again under it (as
    // back from the map): Escape closes the form, not the main menu.
    [Fact]
    public void EscapeClosesTheMailFormOverTheMainMenuShownAgain()
    {
        GameGui gui = GameApp.GameGui;
        bool guide = NGController.mIsNGing;
        try
        {
            NGController.mIsNGing = false;
            GameRun.Click(GameRun.Menu().ButtonMail);
            Assert.True(gui.IsOpenUi(EUiPanel.SentMail));
            gui.CloseUI(EUiPanel.MainMenu);
            gui.OpenUI(EUiPanel.MainMenu);
            GameHost.Program.Key(KeyCode.Escape);
            Assert.False(gui.IsOpenUi(EUiPanel.SentMail));
            Assert.False(gui.IsOpenUi(EUiPanel.WindowTwoButton));
        }
        finally
        {
            NGController.mIsNGing = guide;
            gui.CloseUI(EUiPanel.SentMail);
            gui.CloseUI(EUiPanel.WindowTwoButton);
        }
    }

    [Fact]
    public void AddTipsShowsTheTipOfItsType()
    {
        GameGui gui = GameApp.GameGui;
        gui.AddTips(ETipsType.NoMoreGold);
        try
        {
            Assert.True(gui.IsOpenUi(EUiPanel.Alert));
            AlertController alert = Assert.IsType<AlertController>(gui.GetUI(EUiPanel.Alert));
            TipsInfo shown = null;
            foreach (TipsInfo tips in alert.GetComponentsInChildren<TipsInfo>())
                if (tips != alert.ModelTipsInfo && tips.gameObject.activeSelf) shown = tips;
            Assert.NotNull(shown);
            Assert.True(shown.LocalizeRed.gameObject.activeSelf);
            Assert.Equal("Alert" + (int)ETipsType.NoMoreGold, shown.LocalizeRed.key);
        }
        finally
        {
            gui.CloseUI(EUiPanel.Alert);
        }
    }

    /// <summary>Every tip a type shows names a key that has its text, so no tip comes out as its key.</summary>
    [Fact]
    public void EveryTipTypeShowsAKeyThatHasItsText()
    {
        GameGui gui = GameApp.GameGui;
        try
        {
            foreach (ETipsType type in System.Enum.GetValues(typeof(ETipsType)))
            {
                if (type == ETipsType.GetRewards) continue; // an icon and an amount, no text of its own
                gui.AddTips(type, "1");
                AlertController alert = Assert.IsType<AlertController>(gui.GetUI(EUiPanel.Alert));
                TipsInfo shown = alert.GetComponentsInChildren<TipsInfo>().Last(t => t != alert.ModelTipsInfo);
                string[] keys = new[] { shown.LocalizeRed, shown.LocalizeGreen, shown.localizeHeroTip }
                    .Select(l => l.key).Where(k => !string.IsNullOrEmpty(k)).ToArray();
                Assert.NotEmpty(keys);
                foreach (string key in keys)
                    Assert.True(Localization.Exists(key), type + " shows " + key + ", which has no text");
            }
        }
        finally
        {
            gui.CloseUI(EUiPanel.Alert);
        }
    }
}
