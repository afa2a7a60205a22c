/// <summary>
/// The main menu, the way in to most screens.
/// </summary>
public partial class GameRun
{
    /// <summary>The main menu as the town shows it (opened again if a test left it closed), its buttons wired.</summary>
    public static MainMenuController Menu()
    {
        GameGui gui = GameApp.GameGui;
        if (!gui.IsOpenUi(EUiPanel.MainMenu)) gui.OpenUI(EUiPanel.MainMenu);
        Frame();
        return (MainMenuController)gui.GetUI(EUiPanel.MainMenu);
    }

    /// <summary>The settings, opened from the main menu's settings button.</summary>
    public static SettingController OpenSettings()
    {
        Click(Menu().ButtonSetting);
        Frame();
        return (SettingController)GameApp.GameGui.GetUI(EUiPanel.Setting);
    }
}
