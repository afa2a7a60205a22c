using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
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

    /// <summary>Runs the body as a new player (the game started with no account saved), then starts the game again on the
    /// run's own account with its saved settings (the guide's place among them) put back.</summary>
    public void AsNewPlayer(Action body)
    {
        string accountFile = Path.Combine(Application.persistentDataPath, "Account/AccountInfo.data");
        string account = File.ReadAllText(accountFile);
        FieldInfo[] fields = typeof(LocalSaved).GetFields(BindingFlags.Public | BindingFlags.Instance);
        object[] saved = fields.Select(f => f.GetValue(LocalSaved.Instance)).ToArray();
        long guest = GameApp.GameWorld.PlayerTown.PlayerId;
        try
        {
            File.Delete(accountFile);
            Relaunch();
            Assert.NotEqual(guest, GameApp.GameWorld.PlayerTown.PlayerId);
            body();
        }
        finally
        {
            File.WriteAllText(accountFile, account);
            for (int i = 0; i < fields.Length; i++) fields[i].SetValue(LocalSaved.Instance, saved[i]);
            LocalSaved.Instance.SavedFile();
            Relaunch();
            Assert.Equal(guest, GameApp.GameWorld.PlayerTown.PlayerId);
        }
    }
}
