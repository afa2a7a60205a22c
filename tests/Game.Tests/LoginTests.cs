using System.IO;
using UnityEngine;
using Xunit;

// J07: the server takes a guest's login only with the token its Create gave: a game started with another token saved
// shows the login error window (OopsCode 1002, the wrong account code). The run is put back on its own account after.
[Collection("game")]
public class LoginTests
{
    readonly GameRun mRun;

    public LoginTests(GameRun run)
    {
        mRun = run;
    }

    [Fact]
    public void AWrongSavedTokenShowsTheLoginError()
    {
        string accountFile = Path.Combine(Application.persistentDataPath, "Account/AccountInfo.data");
        string account = File.ReadAllText(accountFile);
        string token = GameApp.AccountSystem.mToken;
        long uid = GameApp.GameWorld.PlayerTown.PlayerId;
        GameWorld world = GameApp.GameWorld;
        try
        {
            File.WriteAllText(accountFile, account.Replace(token, "wrong" + token));
            int m = mRun.Mark();
            GameApp.ReloadLevel();   // the game started again
            Assert.Equal("wrong" + token, mRun.WaitForRequest<SprotoType.PlatformLogin.request>(Protocol.PlatformLogin.Tag, m, 60).token);
            Assert.True(GameRun.RunUntil(() => GameApp.GameGui != null && GameApp.GameGui.IsOpenUi(EUiPanel.WindowOneButton), 30));
            WindowOneButtonController window = (WindowOneButtonController)GameApp.GameGui.GetUI(EUiPanel.WindowOneButton);
            Assert.Equal("(1002)", window.LabelCode.text);
            Assert.Equal("AccountCodeWrong", window.LocalizeContent.key);
            Assert.Null(GameApp.GameWorld.PlayerTown);
        }
        finally
        {
            File.WriteAllText(accountFile, account);
            LocalSaved.Instance.AccountType = 0;
            LocalSaved.Instance.SavedFile();
            world = GameApp.GameWorld;
            int m = mRun.Mark();
            GameApp.ReloadLevel();
            mRun.WaitForRequest<Sproto.SprotoTypeBase>(Protocol.LoadTown.Tag, m, 60);
            Assert.True(GameRun.RunUntil(() => GameApp.GameWorld != world && GameApp.GameWorld.PlayerTown != null, 60));
            GameRun.Frame();
            Assert.Equal(uid, GameApp.GameWorld.PlayerTown.PlayerId);
        }
    }
}
