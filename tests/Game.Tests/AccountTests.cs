using System.IO;
using SprotoType;
using UnityEngine;
using Xunit;

// A wrong saved token, third-party login and account bind (Facebook, Google Play), back to login / clearing the bindings (with the
// way in to the loading screen's feedback), hearts and free crystals by video ad. Deactivation (deactivate, account
// lock) is unjoined: nothing sends Deactivate and nothing opens the lock screen, so it has no test.
[Collection("game")]
public class AccountTests
{
    readonly GameRun mRun;

    public AccountTests(GameRun run)
    {
        mRun = run;
    }

    // The settings' Facebook and Google Play buttons sign in (the stand-ins' local user) and send Bind 21 with
    // the account type and the platform id; the server's answer shows the bound tip and turns the Facebook button
    // into its logout, and a guest account takes the first bound platform as its login type.
    [Fact]
    public void BindingFacebookAndGooglePlayInTheSettingsSendsBind()
    {
        GameGui gui = GameApp.GameGui;
        LocalSaved saved = LocalSaved.Instance;
        int type = saved.AccountType, fb = saved.LoginFB, gp = saved.LoginGP;
        try
        {
            saved.AccountType = 0;
            SettingController screen = GameRun.OpenSettings();
            Assert.True(screen.ButtonFBLogin.gameObject.activeSelf);

            int m = mRun.Mark();
            GameRun.Click(screen.ButtonFBLogin);
            Bind.request bind = mRun.WaitForRequest<Bind.request>(Protocol.Bind.Tag, m);
            Assert.Equal(1, bind.account_type);
            Assert.Equal(Facebook.Unity.FB.UserId, bind.account_id);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.WindowOneButton), 10));
            WindowOneButtonController tip = (WindowOneButtonController)gui.GetUI(EUiPanel.WindowOneButton);
            Assert.Equal("Bind_Tip_1", tip.LocalizeContent.key);
            Assert.True(screen.ButtonFBLogout.gameObject.activeSelf);
            Assert.False(screen.ButtonFBLogin.gameObject.activeSelf);
            Assert.Equal(1, saved.AccountType);
            gui.CloseUI(EUiPanel.WindowOneButton);

            m = mRun.Mark();
            GameRun.Click(screen.ButtonGPGSLogin);
            bind = mRun.WaitForRequest<Bind.request>(Protocol.Bind.Tag, m);
            Assert.Equal(2, bind.account_type);
            Assert.Equal(zalsatra.GooglePlayGameController.LocalPlayerId, bind.account_id);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.WindowOneButton), 10));
            Assert.Equal(1, saved.LoginGP);
            Assert.Equal(1, saved.AccountType);
            gui.CloseUI(EUiPanel.WindowOneButton);

            // The logout buttons sign out of their platform (the Facebook account type keeps offering its logout).
            GameRun.Click(screen.ButtonGPGSLogout);
            Assert.Equal(0, saved.LoginGP);
            Assert.True(screen.ButtonGPGSLogin.gameObject.activeSelf);
            GameRun.Click(screen.ButtonFBLogout);
            Assert.Equal(0, saved.LoginFB);
            Assert.False(Facebook.Unity.FB.IsLoggedIn);
        }
        finally
        {
            FBController.Logout();
            ThridManager.Ins.GPLogout();
            saved.AccountType = type;
            saved.LoginFB = fb;
            saved.LoginGP = gp;
            saved.SavedFile();
            gui.CloseUI(EUiPanel.WindowOneButton);
            gui.CloseUI(EUiPanel.BoxColliderWaitting);
            gui.CloseUI(EUiPanel.Setting);
        }
    }

    // A Facebook account another player has bound is refused (the client's -1: Bind_Tip_2), not bound.
    [Fact]
    public void AnAccountBoundToAnotherPlayerIsRefused()
    {
        GameGui gui = GameApp.GameGui;
        LocalSaved saved = LocalSaved.Instance;
        int type = saved.AccountType, fb = saved.LoginFB;
        string user = System.Environment.GetEnvironmentVariable("FB_USER");
        try
        {
            System.Environment.SetEnvironmentVariable("FB_USER", "someone_else");
            using (GameRun.Peer other = mRun.NewPeer())
                other.Call<Bind.response>(Protocol.Bind.Tag, new Bind.request { account_type = 1, account_id = Facebook.Unity.FB.UserId });
            saved.AccountType = 0;
            GameRun.Click(GameRun.OpenSettings().ButtonFBLogin);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.WindowOneButton), 10));
            Assert.Equal("Bind_Tip_2", ((WindowOneButtonController)gui.GetUI(EUiPanel.WindowOneButton)).LocalizeContent.key);
            Assert.Equal(0, saved.LoginFB);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("FB_USER", user);
            FBController.Logout();
            saved.AccountType = type;
            saved.LoginFB = fb;
            saved.SavedFile();
            gui.CloseUI(EUiPanel.WindowOneButton);
            gui.CloseUI(EUiPanel.Setting);
        }
    }

    // The settings' Facebook button binds the guest account (Bind 21); "back to login" then drops the
    // login type and the Facebook binding (signing out of it) and starts the game again; with no login type the loading
    // screen offers the login buttons, and its Facebook button logs in as that platform account (PlatformLogin 6, type
    // 1) into the town it was bound to. The run is put back on its guest account after.
    [Fact]
    public void BackToLoginClearsTheBindingsAndFacebookLogsInAgain()
    {
        System.Action restore = mRun.KeepAccount();
        GameWorld world = GameApp.GameWorld;
        long guest = world.PlayerTown.PlayerId;
        try
        {
            LocalSaved.Instance.AccountType = 0;
            SettingController screen = GameRun.OpenSettings();
            int bound = mRun.Mark();
            GameRun.Click(screen.ButtonFBLogin);
            mRun.WaitForRequest<Bind.request>(Protocol.Bind.Tag, bound);
            Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.WindowOneButton), 10));
            GameApp.GameGui.CloseUI(EUiPanel.WindowOneButton);
            Assert.False(screen.ButtonFBLogin.gameObject.activeSelf); // a bound account is offered the logout
            GameRun.Click(screen.ButtonBackLogin);
            Assert.Equal(-1, LocalSaved.Instance.AccountType);
            Assert.Equal(0, LocalSaved.Instance.LoginFB);
            Assert.False(Facebook.Unity.FB.IsLoggedIn);

            LoadingController loading = null;
            Assert.True(GameRun.RunUntil(() => GameApp.GameWorld != world
                && (loading = UnityEngine.Object.FindObjectOfType<LoadingController>()) != null && loading.ObjLoginSelf.activeSelf, 60));
            // Waiting for the login, the loading screen's feedback label opens the feedback form, for a player
            // with no town yet.
            GameRun.Click(loading.feedbackMail);
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.Feedback));
            Assert.Equal("Anonymous", ((FeedbackController)GameApp.GameGui.GetUI(EUiPanel.Feedback)).PlayerName.text);
            GameApp.GameGui.CloseUI(EUiPanel.Feedback);
            int m = mRun.Mark();
            GameRun.Click(loading.m_button_facebook);
            PlatformLogin.request login = mRun.WaitForRequest<PlatformLogin.request>(Protocol.PlatformLogin.Tag, m);
            Assert.Equal(1, login.account_type);
            Assert.Equal(Facebook.Unity.FB.UserId, login.account_id);
            Assert.True(GameRun.RunUntil(() => GameApp.GameWorld.PlayerTown != null, 60));
            Assert.Equal(guest, GameApp.GameWorld.PlayerTown.PlayerId);
            Assert.Equal(1, LocalSaved.Instance.LoginFB);
        }
        finally
        {
            FBController.Logout();
            restore();
            Assert.Equal(guest, GameApp.GameWorld.PlayerTown.PlayerId);
        }
    }

    // With ads switched on by the server (icon switch 1, pushed after the login) the crystal window offers the
    // free crystals; a tap plays the ad between StartVideoAds 318 and EndVideoAds 319, and the ad watched gives the
    // sheet's 5 crystals and counts toward the day's limit.
    [Fact]
    public void FreeCrystalsByVideoAdComeForTheAdWatched()
    {
        GameGui gui = GameApp.GameGui;
        Town home = GameApp.GameWorld.PlayerTown;
        bool enabled = GameApp.EnableFreeResourceFromAD;
        ushort count = GameApp.GetFreeCrystalCount;
        int crystals = home.CrystalNumber;
        try
        {
            Assert.True(GameApp.EnableFreeResourceFromAD);   // the server's switch after the login
            gui.OpenUI(EUiPanel.WindowGetCrystal);
            WindowGetCrystalController window = (WindowGetCrystalController)gui.GetUI(EUiPanel.WindowGetCrystal);
            GameRun.Frame();
            Assert.True(window.freeButton.gameObject.activeSelf);
            int m = mRun.Mark();
            GameRun.Click(window.freeButton);
            Assert.Equal(1, mRun.WaitForRequest<StartVideoAds.request>(Protocol.StartVideoAds.Tag, m).vtype);
            EndVideoAds.request end = mRun.WaitForRequest<EndVideoAds.request>(Protocol.EndVideoAds.Tag, m);
            Assert.Equal(1, end.vtype);
            Assert.Equal(1, end.finish);
            Assert.Equal(crystals + 5, home.CrystalNumber);
            Assert.Equal(count + 1, GameApp.GetFreeCrystalCount);
        }
        finally
        {
            gui.CloseUI(EUiPanel.WindowGetCrystal);
            GameApp.EnableFreeResourceFromAD = enabled;
            GameApp.GetFreeCrystalCount = count;
            home.CrystalNumber = crystals;
        }
    }

    // Below 5 hearts a heart comes back once the refill time has passed since the refill start; the town tells
    // the server the new count and start (FinishHeart 150).
    [Fact]
    public void AHeartComesBackWhenItsRefillTimeHasPassed()
    {
        Town home = GameApp.GameWorld.PlayerTown;
        int hearts = home.HeartNumber, start = home.HeartStartTime;
        try
        {
            home.HeartNumber = 3;
            home.HeartStartTime = GameApp.GameSystemTime - (int)CommonSettings.HeartTime - 1;
            int m = mRun.Mark();
            FinishHeart.request finish = mRun.WaitForRequest<FinishHeart.request>(Protocol.FinishHeart.Tag, m);
            Assert.Equal(4, home.HeartNumber);
            Assert.Equal(4, finish.point);
            Assert.Equal(home.HeartStartTime, finish.start_ts);
        }
        finally
        {
            home.HeartNumber = hearts;
            home.HeartStartTime = start;
        }
    }

    // The server takes a guest's login only with the token its Create gave: a game started with another token saved
    // shows the login error window (OopsCode 1002, the wrong account code). The run is put back on its own account after.
    [Fact]
    public void AWrongSavedTokenShowsTheLoginError()
    {
        string account = File.ReadAllText(GameRun.AccountFile);
        string token = GameApp.AccountSystem.mToken;
        long uid = GameApp.GameWorld.PlayerTown.PlayerId;
        try
        {
            File.WriteAllText(GameRun.AccountFile, account.Replace(token, "wrong" + token));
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
            File.WriteAllText(GameRun.AccountFile, account);
            LocalSaved.Instance.AccountType = 0;
            LocalSaved.Instance.SavedFile();
            mRun.Relaunch();
            Assert.Equal(uid, GameApp.GameWorld.PlayerTown.PlayerId);
        }
    }
}
