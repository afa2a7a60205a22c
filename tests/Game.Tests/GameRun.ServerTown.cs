using System.Reflection;

/// <summary>
/// The player's town as the server stand-in keeps it, for a test that must take back there what no request can.
/// </summary>
public partial class GameRun
{
    /// <summary>Takes the building out of the server's record of the player's town (no request takes one down).</summary>
    public void ForgetOnServer(long bid)
    {
        SprotoType.town.Town home = HomeOnServer();
        lock (home)
        {
            home.layout.Remove(bid);
            home.buildings.worker_dorms.Remove(bid);
        }
    }

    SprotoType.town.Town HomeOnServer()
    {
        FieldInfo players = typeof(GameServer.Server).GetField("mPlayers", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((GameServer.Players)players.GetValue(Server)).Find(GameApp.GameWorld.PlayerTown.PlayerId).Town;
    }
}
