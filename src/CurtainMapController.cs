using System.Collections;

/// <summary>
/// The cover shown while going between the town and the maps: "BattleType" PveLevel opens the
/// world map, UnionActivity the guild's domain map, and GuildSingleBattle (a map being left) goes
/// back to the town, to the guild screen when "BackType" is ECurtainBackType.GuildSingleBattle.
/// The change runs a frame after opening, once the opener has taken its map down.
/// </summary>
public class CurtainMapController : GuiController
{
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        StartCoroutine(Change(Attribute.Int("BattleType")));
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    /// <summary>
    /// Back is taken by the cover while the scene changes.
    /// </summary>
    public override bool ReturnBack()
    {
        return true;
    }

    private IEnumerator Change(int type)
    {
        yield return null;
        GameGui gui = GameApp.GameGui;
        GuildSystem guild = GameApp.GuildSystem;
        if (type == (int)EBattleType.PveLevel)
        {
            LeaveTown();
            if (guild.PveLevelManager.Map == null)
            {
                guild.PveLevelManager.LoadPvelevelMap();
            }
            guild.PveLevelManager.ShowPveLevel();
            gui.OpenUI(EUiPanel.PveMenu);
        }
        else if (type == (int)EBattleType.UnionActivity)
        {
            LeaveTown();
            if (guild.UnionActivityControl.Map == null)
            {
                guild.UnionActivityControl.LoadGuildMap();
            }
            guild.CheckLordWarInfo(guild.UnionActivityControl.BattleId, guild.UnionActivityControl.ShowUnionActivityMap);
        }
        else
        {
            gui.CloseUI(EUiPanel.PveMenu);
            guild.PveLevelManager.HidePveLevel();
            guild.UnionActivityControl.HideUnionActivityMap();
            gui.OpenUI(EUiPanel.MainMenu);
            gui.OpenUI(EUiPanel.Chat);
            gui.OpenDynamicPanel();
            GameApp.PlayMusic("Music_Home", true);
            if (Attribute.Int("BackType") == (int)ECurtainBackType.GuildSingleBattle)
            {
                gui.OpenUI(EUiPanel.Guild);
            }
        }
        gui.CloseUI(EUiPanel.CurtainMap);
    }

    private static void LeaveTown()
    {
        GameGui gui = GameApp.GameGui;
        gui.OnSaveFacilityNewLocation();
        gui.StopMoveCameraInertia();
        gui.CloseUI(EUiPanel.Arrows);
        gui.CloseUI(EUiPanel.BuildFunction);
        gui.CloseUI(EUiPanel.MainMenu);
        gui.CloseUI(EUiPanel.Chat);
        gui.CloseUI(EUiPanel.Guild);
        gui.CloseDynamicPanel();
    }
}
