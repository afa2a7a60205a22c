using System;
using System.IO;
using System.Globalization;
using System.Text;
using UnityEngine;
using Xunit;

// The version check (the data list's version goes to the game server; maintenance and a forced update stop
// there; a failed check or data list is asked again), login notices, hot update of the data files (MD5-checked)
// and the default language. GameApp asks the check-version address as the loading screen does; the server
// stand-in's web side answers.
[Collection("game")]
public class StartupTests
{
    readonly GameRun mRun;

    public StartupTests(GameRun run)
    {
        mRun = run;
    }

    /// <summary>
    /// Runs the version check against the web side at this address, then puts back the address, the data list and the
    /// loading state, letting the data reload that the game server's CheckVersion answer starts end.
    /// </summary>
    static void CheckVersion(string url, Action check)
    {
        GameWorld world = GameApp.GameWorld;
        ConfigUpdateList list = world.ConfigList;
        ELodingState state = world.mLoadingState;
        string checkUrl = CommonSettings.CheckVersionUrl;
        world.ConfigList = new ConfigUpdateList { version = "0" };
        world.ConfigList.data["Old.dat"] = "0";
        CommonSettings.CheckVersionUrl = url;
        try
        {
            GameApp.msInstance.StartCheckConfigVersion();
            check();
        }
        finally
        {
            CommonSettings.CheckVersionUrl = checkUrl;
            int frames = 0;
            GameRun.RunUntil(() => ++frames > 150, 20);
            world.ConfigList = list;
            world.SaveConfigList();
            world.mLoadingState = state;
        }
    }

    /// <summary>Whether the widget shows when its screen does: it and each object above it, up to the screen, are active.</summary>
    static bool Shown(Component widget, Component screen)
    {
        for (Transform t = widget.transform; t != screen.transform; t = t.parent)
            if (!t.gameObject.activeSelf) return false;
        return true;
    }

    [Fact]
    public void MaintenanceShowsItsCodeAndAnUpdateOpensTheClientAddress()
    {
        LoadingController loading = GameApp.GameGui.LoadingController;
        GameServer.Server server = mRun.Server;
        try
        {
            server.Maintenance = 2;
            CheckVersion(CommonSettings.CheckVersionUrl, () =>
            {
                Assert.True(GameRun.RunUntil(() => loading.MaintenaceCode.text == "2", 20), "no maintenance window");
                Assert.True(loading.WindowObj.activeSelf);
                Assert.True(loading.ServersMaintenace.activeSelf);
                Assert.False(loading.UpdateObj.activeSelf);
                Assert.True(Shown(loading.ServersMaintenaceYes, loading)); // the window's buttons show with their part
                Assert.False(Shown(loading.UpdateYes, loading));
                Assert.Equal("0", GameApp.GameWorld.ConfigList.version);
                Assert.NotEmpty(GameApp.GameWorld.ConfigList.data);
            });
            server.Maintenance = 0;
            server.UpdateUrl = "http://127.0.0.1/new-client";
            CheckVersion(CommonSettings.CheckVersionUrl, () =>
            {
                Assert.True(GameRun.RunUntil(() => loading.UpdateObj.activeSelf, 20), "no update window");
                Assert.False(loading.ServersMaintenace.activeSelf);
                Assert.True(Shown(loading.UpdateYes, loading));
                Assert.False(Shown(loading.MaintenaceCode, loading));
                Assert.Equal(server.UpdateUrl, loading.UpdateUrl);
                Assert.Equal("0", GameApp.GameWorld.ConfigList.version);
            });
        }
        finally
        {
            server.Maintenance = 0;
            server.UpdateUrl = null;
            UnityEngine.Object.Destroy(loading.gameObject);
        }
    }

    // The stand-in's Notices.json: two notices for every channel, in English, weights 1 and 2.
    [Fact]
    public void LoginNoticesShowLowestWeightFirst()
    {
        LocalSaved saved = LocalSaved.Instance;
        int day = saved.NoticeDay;
        WindowAnnouncements window = GameApp.msInstance.WindowAnnouncements;
        bool shown = window.gameObject.activeSelf;
        string text = window.NoticeModel.LabelContent.text;
        window.NoticeModel.LabelContent.text = string.Empty;
        window.gameObject.SetActive(false); // as the screen's prefab has it: the notices show it
        saved.NoticeDay = 0;
        try
        {
            CheckVersion(CommonSettings.CheckVersionUrl, () =>
            {
                Assert.True(GameRun.RunUntil(() => window.NoticeModel.LabelContent.text.Length > 0, 20), "no notices shown");
                Assert.True(window.gameObject.activeSelf);
                Assert.Equal("Welcome to the test server on this machine.", window.NoticeModel.LabelContent.text);
                Assert.True(window.ButtonNext.gameObject.activeSelf);
                GameRun.Frame();
                GameRun.Click(window.ButtonNext);
                Assert.Equal("The notices of this server are kept in its Notices.json.", window.NoticeModel.LabelContent.text);
                Assert.False(window.ButtonNext.gameObject.activeSelf);
            });
        }
        finally
        {
            window.NoticeModel.LabelContent.text = text;
            window.gameObject.SetActive(shown);
            saved.NoticeDay = day;
            saved.SavedFile();
        }
    }

    // A second stand-in serves two sheets of its own; the one changed after it started no longer matches its list.
    [Fact]
    public void HotUpdateKeepsTheFileWhoseMd5MatchesAndRefusesTheOther()
    {
        string folder = Path.Combine(Path.GetTempPath(), "hot-update-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "TechnologyTemplate.dat"), "TemplateID,Name1\n");
        File.WriteAllText(Path.Combine(folder, "TipsTemplate.dat"), "TemplateID,Tip\n");
        GameServer.Server web = new GameServer.Server(folder);
        web.Start(0);
        File.WriteAllText(Path.Combine(folder, "TipsTemplate.dat"), "changed on the way");
        string kept = XFile.GetStreamingAssetsTempAssetURI("TechnologyTemplate.dat", EStreamingAssetType.Datasheet);
        string refused = XFile.GetStreamingAssetsTempAssetURI("TipsTemplate.dat", EStreamingAssetType.Datasheet);
        GameGui gui = GameApp.GameGui;
        int mark = mRun.Mark();
        try
        {
            CheckVersion("http://127.0.0.1:" + web.WebPort + "/check_version", () =>
            {
                string version = mRun.WaitForRequest<SprotoType.CheckVersion.request>(3, mark).data_ver;
                Assert.NotEqual("0", version);
                Assert.Equal(version, GameApp.GameWorld.ConfigList.version);
                Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.WindowOneButton), 20), "no refusal shown");
                Assert.Equal(1001, gui.GetUI(EUiPanel.WindowOneButton).Attribute.Int("OopsCode"));
                Assert.Equal("TemplateID,Name1\n", GameApp.ResLoader.GetDataSheetFile("TechnologyTemplate.dat"));
                Assert.Equal(CLZF2.Compress(Encoding.UTF8.GetBytes("TemplateID,Name1\n")), File.ReadAllBytes(kept));
                Assert.False(File.Exists(refused));
            });
        }
        finally
        {
            gui.CloseUI(EUiPanel.WindowOneButton);
            web.Stop();
            File.Delete(kept);
            Directory.Delete(folder, true);
        }
    }

    // A web side of the test's own: the version address busy once (503), and the data list it names at an address not
    // up at first (the connection refused), then passed on to the stand-in's list; each is asked again and the check
    // goes on to the game server with the list's version.
    [Fact]
    public void ABusyVersionCheckAndAnUnreachableDataListAreAskedAgain()
    {
        string web = CommonSettings.CheckVersionUrl.Replace("check_version", ""), root, later = null;
        int versions = 0;
        System.Net.HttpListener flaky = GameRun.Web(context =>
        {
            byte[] body = Encoding.UTF8.GetBytes("{\"code\":0,\"data_ver\":\"1\",\"data_list_url\":\"" + later + "data_list\",\"data_root_url\":\"" + web + "data/\"}");
            if (context.Request.Url.AbsolutePath != "/check_version") context.Response.Redirect(web + "data_list");
            else if (versions++ == 0) context.Response.StatusCode = 503;
            else context.Response.OutputStream.Write(body, 0, body.Length);
        }, out root);
        later = "http://127.0.0.1:" + GameRun.FreePort() + "/";
        int mark = mRun.Mark();
        try
        {
            CheckVersion(root + "check_version", () =>
            {
                Assert.True(GameRun.RunUntil(() => versions == 2, 20), "the version check was not asked again");
                GameRun.RunUntil(() => false, 1); // the data list asked while its address is not up
                flaky.Prefixes.Add(later);
                string version = mRun.WaitForRequest<SprotoType.CheckVersion.request>(3, mark, 20).data_ver;
                Assert.NotEqual("0", version);
                Assert.Equal(version, GameApp.GameWorld.ConfigList.version);
            });
        }
        finally
        {
            flaky.Close();
        }
    }

    [Fact]
    public void DefaultLanguageComesFromTheDeviceOnceAndIsKept()
    {
        LocalSaved saved = LocalSaved.Instance;
        int language = saved.Language;
        LanguageType current = GameApp.msLanguage;
        bool kakao = CommonSettings.IsKakaoChannel;
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("fr-FR"); // a French device (LANG=fr_FR)
            saved.Language = 0;
            GameApp.msInstance.LoadLanguage();
            Assert.Equal(LanguageType.French, GameApp.msLanguage);
            Assert.Equal((int)LanguageType.French, saved.Language);

            CommonSettings.IsKakaoChannel = true; // would start a first run in Korean
            GameApp.msInstance.LoadLanguage();
            Assert.Equal(LanguageType.French, GameApp.msLanguage);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
            CommonSettings.IsKakaoChannel = kakao;
            saved.Language = language;
            saved.SavedFile();
            GameApp.msLanguage = current;
        }
    }
}
