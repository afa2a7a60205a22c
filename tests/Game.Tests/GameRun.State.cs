using Xunit;

public partial class GameRun
{
    /// <summary>Starts the game anew (as a relaunch of the host does, the save folder kept), until its town is loaded.</summary>
    public void Relaunch()
    {
        GameWorld world = GameApp.GameWorld;
        int m = Mark();
        GameApp.ReloadLevel();
        WaitForRequest<Sproto.SprotoTypeBase>(Protocol.LoadTown.Tag, m, 60);
        Assert.True(RunUntil(() => GameApp.GameWorld != world && GameApp.GameWorld.PlayerTown != null, 60));
        Frame();
    }
}
