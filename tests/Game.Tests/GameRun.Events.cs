using UnityEngine;
using Xunit;

/// <summary>
/// The engine knows the project's untyped assets as the host does (the summon portal's materials); the PvE menu's way
/// in and out.
/// </summary>
public partial class GameRun
{
    static GameRun()
    {
        EngineLoop.AssetKind = GameHost.Program.AssetKind;
        EngineLoop.RequiredKind = GameHost.Program.RequiredKind;
    }

    /// <summary>The PvE menu as the main menu's battle button opens it (the level map).</summary>
    public static PveMenuController PveMenu()
    {
        GameGui gui = GameApp.GameGui;
        Click(Menu().ButtonBattle);
        Assert.True(RunUntil(() => gui.IsOpenUi(EUiPanel.PveMenu) && !gui.IsOpenUi(EUiPanel.CurtainMap), 10));
        Frame();
        return (PveMenuController)gui.GetUI(EUiPanel.PveMenu);
    }

    /// <summary>Back in the town from a battle or from the PvE menu's map (its Back home button).</summary>
    public static void LeavePveMenu()
    {
        GameGui gui = GameApp.GameGui;
        GoHome();
        if (gui.IsOpenUi(EUiPanel.PveMenu))
        {
            Click(((PveMenuController)gui.GetUI(EUiPanel.PveMenu)).ButtonBackHome);
            Assert.True(RunUntil(() => gui.IsOpenUi(EUiPanel.MainMenu) && !gui.IsOpenUi(EUiPanel.CurtainMap), 10));
        }
    }
}
