using System.Collections.Generic;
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

    /// <summary>Puts the building back to a level on the server (no request lowers one); the palace's is the castle's, and
    /// the stairs of the floors that level has not go.</summary>
    public void SetLevelOnServer(long bid, long level)
    {
        SprotoType.town.Town home = HomeOnServer();
        lock (home)
        {
            home.layout[bid].level = level;
            if (bid % 256 == (long)EBuildingType.Palace)
            {
                home.profile.castle_level = level;
                foreach (SprotoType.town.BuildingProfile stair in new List<SprotoType.town.BuildingProfile>(home.layout.Values))
                    if (stair.bid % 256 == (long)EBuildingType.Staircase && stair.x >= CastleTemplate.GetTemplateByLevel((int)level).FloorsQuantity)
                        home.layout.Remove(stair.bid);
            }
        }
    }

    SprotoType.town.Town HomeOnServer()
    {
        FieldInfo players = typeof(GameServer.Server).GetField("mPlayers", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((GameServer.Players)players.GetValue(Server)).Get(GameApp.GameWorld.PlayerTown.PlayerId).Town;
    }
}
