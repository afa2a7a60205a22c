using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// J02 (check-version answer: the data version goes to the game server; maintenance stops there), J03 (login
// notices), J04 (hot update of a data file, MD5-checked), J06 (default language). GameApp asks the check-version
// and notice addresses as the loading screen does; the answers are served here on 127.0.0.1, the data files
// from a file:// folder.
[Collection("game")]
public class StartupTests
{
    readonly GameRun mRun;

    public StartupTests(GameRun run)
    {
        mRun = run;
    }

    /// <summary>Answers each GET on 127.0.0.1 with the text kept for its path (the query is not looked at).</summary>
    sealed class Web : IDisposable
    {
        readonly HttpListener mListener = new HttpListener();
        public readonly Dictionary<string, string> Pages = new Dictionary<string, string>();
        public readonly string Root;

        public Web()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            mListener.Prefixes.Add(Root);
            mListener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = mListener.GetContext(); }
                catch (Exception) { return; }
                string text;
                lock (Pages) Pages.TryGetValue(context.Request.Url.AbsolutePath, out text);
                byte[] body = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.StatusCode = text == null ? 404 : 200;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            mListener.Close();
        }
    }

    /// <summary>
    /// Serves the check-version answer and lets GameApp ask for it, runs the check, then puts back the address, the
    /// data list and the loading state, letting the data reload that the game server's CheckVersion answer starts end.
    /// </summary>
    static void CheckVersion(Web web, string answer, Action check)
    {
        GameWorld world = GameApp.GameWorld;
        ConfigUpdateList list = world.ConfigList;
        ELodingState state = world.mLoadingState;
        world.ConfigList = new ConfigUpdateList { version = "0" };
        world.ConfigList.data["Old.dat"] = "0";
        web.Pages["/check_version"] = answer;
        CommonSettings.CheckVersionUrl = web.Root + "check_version";
        try
        {
            GameApp.msInstance.StartCheckConfigVersion();
            check();
        }
        finally
        {
            CommonSettings.CheckVersionUrl = string.Empty;
            int frames = 0;
            GameRun.RunUntil(() => ++frames > 150, 20);
            world.ConfigList = list;
            world.SaveConfigList();
            world.mLoadingState = state;
        }
    }

    [Fact]
    public void CheckVersionAnswerWithoutDataListSendsTheBundledDataVersionToTheServer()
    {
        int mark = mRun.Mark();
        using (Web web = new Web())
            CheckVersion(web, "{\"code\":0,\"data_ver\":\"9\"}", () =>
            {
                SprotoType.CheckVersion.request sent = mRun.WaitForRequest<SprotoType.CheckVersion.request>(3, mark);
                Assert.Equal(CommonSettings.ConfigVer, sent.data_ver);
                Assert.Equal(CommonSettings.ClientVer, sent.client_version);
                Assert.Empty(GameApp.GameWorld.ConfigList.data);
                // The server's answer starts loading the data files.
                Assert.True(GameRun.RunUntil(() => GameApp.GameWorld.mLoadingState == ELodingState.LoadResources, 10));
            });
    }

    [Fact]
    public void ServerMaintenanceShowsItsCodeAndGoesNoFurther()
    {
        LoadingController loading = GameApp.GameGui.LoadingController;
        using (Web web = new Web())
            CheckVersion(web, "{\"code\":0,\"server_status\":2,\"data_ver\":\"9\"}", () =>
            {
                Assert.True(GameRun.RunUntil(() => loading.MaintenaceCode.text == "2", 10), "no maintenance window");
                Assert.True(loading.WindowObj.activeSelf);
                Assert.True(loading.ServersMaintenace.activeSelf);
                Assert.False(loading.UpdateObj.activeSelf);
                Assert.Equal("0", GameApp.GameWorld.ConfigList.version);
                Assert.NotEmpty(GameApp.GameWorld.ConfigList.data);
            });
        UnityEngine.Object.Destroy(loading.gameObject);
    }

    [Fact]
    public void LoginNoticesOfThisChannelShowLowestWeightFirst()
    {
        LocalSaved saved = LocalSaved.Instance;
        int day = saved.NoticeDay;
        string lang = ((int)GameApp.msLanguage).ToString();
        WindowAnnouncements window = GameApp.msInstance.WindowAnnouncements;
        bool shown = window.gameObject.activeSelf;
        string text = window.NoticeModel.LabelContent.text;
        window.NoticeModel.LabelContent.text = string.Empty;
        window.gameObject.SetActive(false); // as the screen's prefab has it: the notices show it
        using (Web web = new Web())
        {
            web.Pages["/notices_" + lang] = "{\"root\":\"" + web.Root + "n/\",\"notices\":["
                + "{\"id\":1,\"channel\":-1,\"country\":-1,\"notice_id\":11,\"weight\":2,\"link\":\"\"},"
                + "{\"id\":2,\"channel\":-1,\"country\":" + saved.Flag + ",\"notice_id\":12,\"weight\":1,\"link\":\"http://127.0.0.1/news\"},"
                + "{\"id\":3,\"channel\":" + (saved.PlatformLoginChannel + 1) + ",\"country\":-1,\"notice_id\":13,\"weight\":0,\"link\":\"\"}]}";
            web.Pages["/n/11/" + lang + ".txt"] = "Second";
            web.Pages["/n/12/" + lang + ".txt"] = "First";
            web.Pages["/n/13/" + lang + ".txt"] = "Another channel's";
            saved.NoticeDay = 0;
            try
            {
                CheckVersion(web, "{\"code\":0,\"notice_url\":\"" + web.Root + "notices_{0}\",\"data_ver\":\"9\"}", () =>
                {
                    Assert.True(GameRun.RunUntil(() => window.NoticeModel.LabelContent.text.Length > 0, 10), "no notices shown");
                    Assert.True(window.gameObject.activeSelf);
                    Assert.Equal("First", window.NoticeModel.LabelContent.text);
                    Assert.True(window.ButtonOk.gameObject.activeSelf);
                    Assert.True(window.ButtonNext.gameObject.activeSelf);
                    GameRun.Frame();
                    GameRun.Click(window.ButtonNext);
                    Assert.Equal("Second", window.NoticeModel.LabelContent.text);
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
    }

    [Fact]
    public void HotUpdateKeepsTheFileWhoseMd5MatchesAndRefusesTheOther()
    {
        string folder = Path.Combine(Path.GetTempPath(), "hot-update-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        byte[] good = CLZF2.Compress(Encoding.UTF8.GetBytes("TemplateID,Name1\n"));
        File.WriteAllBytes(Path.Combine(folder, "TechnologyTemplate.dat"), good);
        File.WriteAllBytes(Path.Combine(folder, "TipsTemplate.dat"), CLZF2.Compress(Encoding.UTF8.GetBytes("changed on the way")));
        string goodMd5 = Convert.ToHexString(MD5.HashData(good)); // upper case: the loader lower-cases the list's sums
        string kept = XFile.GetStreamingAssetsTempAssetURI("TechnologyTemplate.dat", EStreamingAssetType.Datasheet);
        string refused = XFile.GetStreamingAssetsTempAssetURI("TipsTemplate.dat", EStreamingAssetType.Datasheet);
        GameGui gui = GameApp.GameGui;
        int mark = mRun.Mark();
        try
        {
            using (Web web = new Web())
            {
                web.Pages["/list"] = "{\"intact\":true,\"version\":\"7\",\"data\":{\"TechnologyTemplate.dat\":\"" + goodMd5
                    + "\",\"TipsTemplate.dat\":\"" + goodMd5 + "\"}}";
                CheckVersion(web, "{\"code\":0,\"data_ver\":\"7\",\"data_list_url\":\"" + web.Root + "list\",\"data_root_url\":\"file://"
                    + folder + "/\"}", () =>
                {
                    Assert.Equal("7", mRun.WaitForRequest<SprotoType.CheckVersion.request>(3, mark).data_ver);
                    Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.WindowOneButton), 10), "no refusal shown");
                    Assert.Equal(1001, gui.GetUI(EUiPanel.WindowOneButton).Attribute.Int("OopsCode"));
                    Assert.Equal("TemplateID,Name1\n", GameApp.ResLoader.GetDataSheetFile("TechnologyTemplate.dat"));
                    Assert.Equal(good, File.ReadAllBytes(kept));
                    Assert.False(File.Exists(refused));
                });
            }
        }
        finally
        {
            gui.CloseUI(EUiPanel.WindowOneButton);
            File.Delete(kept);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void DefaultLanguageComesFromTheDeviceOnceAndIsKept()
    {
        LocalSaved saved = LocalSaved.Instance;
        int language = saved.Language;
        LanguageType current = GameApp.msLanguage;
        bool kakao = CommonSettings.IsKakaoChannel;
        try
        {
            saved.Language = 0;
            GameApp.msInstance.LoadLanguage();
            Assert.Equal(LanguageType.English, GameApp.msLanguage); // the engine stand-in's device language
            Assert.Equal((int)LanguageType.English, saved.Language);

            CommonSettings.IsKakaoChannel = true; // would start a first run in Korean
            GameApp.msInstance.LoadLanguage();
            Assert.Equal(LanguageType.English, GameApp.msLanguage);
        }
        finally
        {
            CommonSettings.IsKakaoChannel = kakao;
            saved.Language = language;
            saved.SavedFile();
            GameApp.msLanguage = current;
        }
    }
}
