using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The user's finger: a tap or a drag reaches the game through the engine's Input, with the host's own mechanics
/// (GameHost.Program), on the point of the screen where the object shows.
/// </summary>
public partial class GameRun
{
    /// <summary>Closes the screens earlier tests left over the town, so that the town's own screens are on top: only then
    /// does a finger reach the town (GameInputControl).</summary>
    public static void TownOnTop()
    {
        GameGui gui = GameApp.GameGui;
        for (int i = 0; i < 20 && gui.ActiveUIPanel != EUiPanel.MainMenu && gui.ActiveUIPanel != EUiPanel.Arrows
            && gui.ActiveUIPanel != EUiPanel.BuildFunction; i++)
            gui.CloseUI(gui.ActiveUIPanel);
        Frame();
    }

    /// <summary>A tap on the object, as the host's "tap PATH".</summary>
    public static void Tap(GameObject go)
    {
        GameHost.Program.Tap(PointOf(go));
    }

    /// <summary>A finger put down on the object, moved to the screen point and lifted, as the host's "drag PATH X Y".</summary>
    public static void Drag(GameObject from, Vector2 to)
    {
        GameHost.Program.Drag(PointOf(from), to);
    }

    /// <summary>Taps the tiles where the battle lets units down, once per unit and a tile after another, as a player
    /// spreads them: the unit chosen on the Combat screen goes down there each time.</summary>
    public static void PutDownUnits(int count)
    {
        GameObject[] tiles = System.Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(),
            t => t.name == "Latticegow2(Clone)" && t.gameObject.activeInHierarchy).Select(t => t.gameObject).ToArray();
        Assert.NotEmpty(tiles);
        for (int i = 0; i < count; i++)
            Tap(tiles[i % tiles.Length]);
    }

    /// <summary>Where the main camera shows a point of the world.</summary>
    public static Vector2 ScreenPoint(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return new Vector2(p.x, p.y);
    }

    static Vector2 PointOf(GameObject go)
    {
        Vector2? point = GameHost.Program.PointOf(go);
        Assert.True(point != null, go.name + " is not on the screen");
        return point.Value;
    }
}
