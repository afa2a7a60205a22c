using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// For the tests that start the game again: the account file and the saved settings kept and put back, and the
/// relaunch.
/// </summary>
public partial class GameRun
{
    /// <summary>The file the account (uid and token) is saved in.</summary>
    public static string AccountFile
    {
        get { return Path.Combine(Application.persistentDataPath, "Account/AccountInfo.data"); }
    }

    /// <summary>Keeps the account file and the saved settings (LocalSaved) as they are now; the action returned puts
    /// them back and starts the game again on them.</summary>
    public Action KeepAccount()
    {
        string account = File.ReadAllText(AccountFile);
        FieldInfo[] fields = typeof(LocalSaved).GetFields(BindingFlags.Public | BindingFlags.Instance);
        object[] saved = fields.Select(f => f.GetValue(LocalSaved.Instance)).ToArray();
        return () =>
        {
            File.WriteAllText(AccountFile, account);
            for (int i = 0; i < fields.Length; i++) fields[i].SetValue(LocalSaved.Instance, saved[i]);
            LocalSaved.Instance.SavedFile();
            Relaunch();
        };
    }

    /// <summary>Starts the game again as a relaunch does (GameApp.ReloadLevel) and waits for its town.</summary>
    public void Relaunch()
    {
        StartsAgain(GameApp.ReloadLevel);
    }

    /// <summary>Does what starts the game again and waits for the town it loads.</summary>
    public void StartsAgain(Action start)
    {
        GameWorld world = GameApp.GameWorld;
        int m = Mark();
        start();
        WaitForRequest<Sproto.SprotoTypeBase>(Protocol.LoadTown.Tag, m, 60);
        Assert.True(RunUntil(() => GameApp.GameWorld != world && GameApp.GameWorld.PlayerTown != null, 60));
        Frame();
    }

    /// <summary>Runs the body as a new player (the game started with no account saved), then starts the game again on the
    /// run's own account with its saved settings (the guide's place among them) put back.</summary>
    public void AsNewPlayer(Action body)
    {
        Action putBack = KeepAccount();
        long guest = GameApp.GameWorld.PlayerTown.PlayerId;
        try
        {
            File.Delete(AccountFile);
            Relaunch();
            Assert.NotEqual(guest, GameApp.GameWorld.PlayerTown.PlayerId);
            body();
        }
        finally
        {
            putBack();
            Assert.Equal(guest, GameApp.GameWorld.PlayerTown.PlayerId);
        }
    }
}
