using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SprotoType;
using UnityEngine;
using Xunit;

// Activity notices and the events panel, the hidden developer options (server address, replay by id) with the replay
// (a fight's replay uploaded and played back by its id), the GM console and switches, the GM dump of raw towns,
// the feedback form (its send is unjoined: only the check and the cooldown are there).
[Collection("game")]
public class ToolTests
{
    readonly GameRun mRun;

    public ToolTests(GameRun run)
    {
        mRun = run;
    }

    /// <summary>A GM command typed in the main menu (GmDebug 1020): the GM panel the server opens for it (GmNotify
    /// 1022), once its output (LuaOut 1021) is there.</summary>
    GMController Gm(string command)
    {
        MainMenuController menu = GameRun.Menu();
        GameRun.Type(menu.InputGMCommand.gameObject, command);
        int lines = GameApp.GMSystem.ListStr.Count;
        int m = mRun.Mark();
        GameRun.Click(menu.ButtonGMCommand);
        Assert.Equal(command, mRun.WaitForRequest<GmDebug.request>(Protocol.GmDebug.Tag, m).args);
        Assert.True(GameRun.RunUntil(() => GameApp.GMSystem.ListStr.Count > lines, 10));
        GameRun.Frame();
        return GameObject.Find("UI Root/UIPanel").transform.Find("GM").GetComponent<GMController>();
    }

    // A GM command typed in the main menu goes out as GmDebug 1020; the server opens the GM panel with its switches
    // and prints the command's output in its list. A switch tapped sends its toggled state ("switch_jim 0"): the server
    // closes the Jim challenge (its PvE button goes) and tapped again opens it. "close" closes the panel.
    [Fact]
    public void GmCommandPrintsItsOutputAndItsSwitchesTurnAnEventOffAndOn()
    {
        ChallengeJim jim = GameApp.ActivitiesSystem.ChallengeJim;
        int lines = GameApp.GMSystem.ListStr.Count;
        try
        {
            GMController gm = Gm("help");
            Assert.True(gm != null && gm.IsOpen);
            Assert.Contains("switch_jim", gm.TextList.textLabel.text);
            Assert.True(gm.JimChallengeEnable);
            Assert.True(jim.mIsOpen);

            int m = mRun.Mark();
            GameRun.Click(gm.jimChallengeButton);
            Assert.Equal("switch_jim 0", mRun.WaitForRequest<GmDebug.request>(Protocol.GmDebug.Tag, m).args);
            Assert.True(GameRun.RunUntil(() => !jim.mIsOpen, 10));
            Assert.False(gm.JimChallengeEnable);
            Assert.True(GameRun.RunUntil(() => gm.TextList.textLabel.text.EndsWith("switch_jim = 0"), 10));
            GameRun.Click(gm.jimChallengeButton);
            Assert.True(GameRun.RunUntil(() => jim.mIsOpen && gm.TextList.textLabel.text.EndsWith("switch_jim = 1"), 10));

            Gm("close");
            Assert.False(gm.IsOpen);
        }
        finally
        {
            if (!jim.mIsOpen) Gm("switch_jim 1");
            Gm("close");
            GameApp.GMSystem.ListStr.RemoveRange(lines, GameApp.GMSystem.ListStr.Count - lines);
        }
    }

    // The GM panel's (as the server opens it for a GM command) load-town button asks VisitRawTown 1013 for each id of the list in turn (the next when the
    // answer came) and writes each town as JSON {uid, data: Base64 of the town's bytes} to a file named by the uid.
    [Fact]
    public void GmDumpAsksEachTownInTurnAndWritesItsBytes()
    {
        Town home = GameApp.GameWorld.PlayerTown;
        // The tool writes to the developer's fixed path "d:\town\<uid>"; where that is no drive, it is a file of that name
        // in the working folder.
        string file = Path.Combine(Environment.CurrentDirectory, "d:\\town\\" + home.PlayerId);
        if (File.Exists(file)) File.Delete(file);
        int asked = 0;
        Action<int, Sproto.SprotoTypeBase> count = (id, body) =>
        {
            if (id == Protocol.VisitRawTown.Tag && ((VisitRawTown.request)body).uid == home.PlayerId) Interlocked.Increment(ref asked);
        };
        mRun.Server.Received += count;
        try
        {
            GMController gm = Gm("help");
            GameRun.Type(gm.LoadTownID.gameObject, home.PlayerId + "," + home.PlayerId);
            GameRun.Click(gm.LoadTownButton);
            Assert.True(GameRun.RunUntil(() => asked == 2 && File.Exists(file), 10));
            GameRun.RunUntil(() => false, 0.3); // the second answer is written too

            LitJson.JsonData json = LitJson.JsonMapper.ToObject(File.ReadAllText(file));
            Assert.Equal(home.PlayerId, (int)json["uid"]);
            town.SvrTown dumped = new town.SvrTown(Convert.FromBase64String((string)json["data"]));
            Assert.Equal(home.PlayerId, dumped.uid);
            Assert.Equal(home.NickName, dumped.profile.name);
        }
        finally
        {
            mRun.Server.Received -= count;
            Gm("close");
            if (File.Exists(file)) File.Delete(file);
        }
    }

    // The feedback form refuses an empty text (its tip shows); a text is taken (the input is cleared), reaches the
    // server with the player's name and id, and starts the 10 s cooldown, during which the send button takes nothing.
    [Fact]
    public void FeedbackRefusesEmptyTextAndCoolsDownAfterASend()
    {
        GameGui gui = GameApp.GameGui;
        gui.OpenUI(EUiPanel.Feedback);
        try
        {
            FeedbackController screen = (FeedbackController)gui.GetUI(EUiPanel.Feedback);
            GameRun.Frame();
            Assert.True(screen.TextSend.activeSelf);
            screen.InputValue.value = "";
            GameRun.Click(screen.ButtonSend);
            Assert.True(screen.Tips.activeSelf);

            screen.InputValue.value = "The bridge is too narrow";
            Assert.False(screen.Tips.activeSelf); // typing hides the tip
            GameRun.Click(screen.ButtonSend);
            Assert.Equal("", screen.InputValue.value);
            System.Collections.Generic.List<string> kept = mRun.Server.Feedback; // the server's web side keeps the text
            string line = GameApp.GameWorld.PlayerTown.NickName + " (" + GameApp.AccountSystem.mAccountId + "): The bridge is too narrow";
            Assert.True(GameRun.RunUntil(() => { lock (kept) return kept.Contains(line); }, 5));
            Assert.True(GameRun.RunUntil(() => !screen.TextSend.activeSelf, 3)); // the screen updates every second
            Assert.True(screen.TextTime.transform.parent.gameObject.activeSelf);

            screen.InputValue.value = "Once more";
            GameRun.Click(screen.ButtonSend);
            Assert.Equal("Once more", screen.InputValue.value);
        }
        finally
        {
            gui.CloseUI(EUiPanel.Alert);
            gui.CloseUI(EUiPanel.Feedback);
        }
    }

    // The notice query (QueryBulletin 341) carries the language; the server's answer (its bulletins) builds the
    // notices, fetches their pictures from the activity image address (the server's web side: blank pictures), shows
    // the banner (whose tap opens the events board with the first notice) and the board's OK follows the notice's
    // "mc://store/..." link to the shop. A city buff change (180) is taken and confirmed with its session
    // (ConfirmCityFactorChange 103).
    [Fact]
    public void NoticesShowOnTheEventsBoardAndItsLinkOpensTheShop()
    {
        GameGui gui = GameApp.GameGui;
        ActivitiesSystem activities = GameApp.ActivitiesSystem;
        MainMenuController menu = GameRun.Menu();
        string automatic = LocalSaved.Instance.ActivityAutomaticTime;
        try
        {
            // The login's own notice request may still be answered: its answer, which replaces the notices, comes first.
            GameRun.RunUntil(() => false, 1);
            ActivityInfo notices = activities.ActivityInfo;
            int m = mRun.Mark();
            activities.InitNoticeRequest();
            Assert.Equal(LocalSaved.Instance.Language, mRun.WaitForRequest<QueryBulletin.request>(Protocol.QueryBulletin.Tag, m).lang);
            Assert.True(GameRun.RunUntil(() => activities.ActivityInfo != notices, 10));
            ActivityNotice notice = activities.ActivityInfo.Data[0];
            Assert.Equal("Castle intrude week", notice.Title);
            Assert.Equal("mc://store/crystal", notice.Link);
            Assert.True(GameRun.RunUntil(() => menu.TextureEvent.gameObject.activeSelf, 10));
            Assert.True(GameRun.RunUntil(() => notice.TextureBig != null && notice.TextureSmall != null, 20));

            m = mRun.Mark();
            GameRun.Click(menu.TextureEvent);
            EventController board = (EventController)gui.GetUI(EUiPanel.Event);
            Assert.True(board.IsOpen);
            Assert.Equal(notice.Title, board.LabelTitle.text);
            mRun.WaitForRequest<Sproto.SprotoTypeBase>(Protocol.QueryTxActivity.Tag, m);
            GameRun.Click(board.ButtonOK);
            Assert.True(gui.IsOpenUi(EUiPanel.Build));
            Assert.False(board.IsOpen);

            ActivityBuff buff = activities.ActivityBuff;
            float production = buff.GetBuffValue(EPlayerBuffType.ResourceAddition);
            m = mRun.Mark();
            buff.OnCityFactorChangeNotify(new CityFactorChangeNotify.request { factors = new town.Factors { session = 41,
                factor = new town.TownFactor { res_addition = 25 } } });
            Assert.Equal(41, mRun.WaitForRequest<ConfirmCityFactorChange.request>(Protocol.ConfirmCityFactorChange.Tag, m).session);
            Assert.Equal(production + 0.25f, buff.GetBuffValue(EPlayerBuffType.ResourceAddition), 4);
            buff.InitBuff(new town.Factors { session = 0, factor = new town.TownFactor() });
        }
        finally
        {
            gui.CloseUI(EUiPanel.Build);
            gui.CloseUI(EUiPanel.Event);
            LocalSaved.Instance.ActivityAutomaticTime = automatic;
        }
    }

    // Ten taps on the settings' hidden entry show the server view; its OK drops the account and the saved
    // settings, keeps the typed "ip*port*version" as LocalSaved.IP and starts the game again on that address (here a
    // second server stand-in on this machine), as a new guest. The run is put back on its server and account after.
    [Fact]
    public void TheHiddenServerViewStartsTheGameOnTheTypedAddress()
    {
        Action restore = mRun.KeepAccount();
        string ip = GameApp.IP;
        int port = GameApp.Port;
        GameServer.Server other = new GameServer.Server(GameServer.Sheets.FindDataFolder());
        other.Start(0);
        List<int> otherIds = new List<int>();
        other.Received += (id, body) => { lock (otherIds) otherIds.Add(id); };
        GameWorld world = GameApp.GameWorld;
        try
        {
            SettingController screen = GameRun.OpenSettings();
            for (int i = 0; i < 9; i++) GameRun.Click(screen.EnterChangeView);
            Assert.False(GameRun.RunUntil(() => screen.View.activeSelf, 1.5)); // the screen updates every second
            GameRun.Click(screen.EnterChangeView);
            Assert.True(GameRun.RunUntil(() => screen.View.activeSelf, 3));

            string address = "127.0.0.1*" + other.Port + "*" + CommonSettings.ClientVer;
            GameRun.Type(screen.Info.transform.parent.gameObject, address);
            GameRun.Click(screen.ClickOK);
            Assert.Equal(address, LocalSaved.Instance.IP);
            Assert.True(GameRun.RunUntil(() => GameApp.GameWorld != world && GameApp.GameWorld.PlayerTown != null, 60));
            Assert.Equal(other.Port, GameApp.Port);
            lock (otherIds)
            {
                Assert.Contains(Protocol.Create.Tag, otherIds);
                Assert.Contains(Protocol.LoadTown.Tag, otherIds);
            }
        }
        finally
        {
            GameApp.IP = ip;
            GameApp.Port = port;
            restore();
            other.Stop();
        }
    }

    // A fight's replay (an orc put down by a tap) goes to the server's web side when the battle ends; ten taps
    // on the settings' other hidden entry show the replay view, whose play button asks for the id typed in its box (with
    // the record version) and plays the record it gets: the recorded town becomes the current town of a replay battle
    // (an id never uploaded shows "no such replay").
    [Fact]
    public void AFightsReplayIsUploadedAndPlaysBackByItsIdFromTheHiddenReplayView()
    {
        GameGui gui = GameApp.GameGui;
        BattleSystem battle = GameApp.BattleSystem;
        Town home = GameApp.GameWorld.PlayerTown;
        Replay before = GameApp.ReplaySystem.mCurrentReplay;
        Dictionary<string, string> kept = mRun.Server.Replays;
        home.Monsters[EMonsterType.Orc] = 1;
        home.CountMonsterPopula();
        int gold = home.GetResourcesNumber(ECurrencyType.Gold), shield = home.ProtectStartTime;
        home.ProtectStartTime = 0;
        bool guide = NGController.mIsNGing;
        try
        {
            // A fight: the PvE menu's attack (past the guide, its gold paid) searches an enemy town; an orc sent, then
            // the Combat screen's way home.
            PveMenuController pve = GameRun.PveMenu();
            NGController.mIsNGing = false;
            home.AddResources(ECurrencyType.Gold, GameWorld.FindMachCost(home.PalaceLevel), false);
            GameRun.Click(pve.ButtonAttack);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat) && !gui.IsOpenUi(EUiPanel.Curtain), 10));
            Town enemy = GameApp.GameWorld.CurrentTown;
            GameRun.PutDownUnits(1);
            GameRun.RunUntil(() => false, 1); // the orc fights a moment
            GameRun.Click(((CombatController)gui.GetUI(EUiPanel.Combat)).ButtonGoHome);
            GameRun.Frame();
            GameRun.Click(((WindowTwoButtonController)gui.GetUI(EUiPanel.WindowTwoButton)).ButtonYes);
            Assert.True(GameRun.RunUntil(() =>
            {
                Replay fought = GameApp.ReplaySystem.mCurrentReplay;
                lock (kept) return fought != before && kept.ContainsKey(fought.ReplayId);
            }, 30), "no replay uploaded");
            string id = GameApp.ReplaySystem.mCurrentReplay.ReplayId;
            GameRun.LeavePveMenu();

            SettingController screen = GameRun.OpenSettings();
            for (int i = 0; i < 10; i++) GameRun.Click(screen.EnterReplayView);
            Assert.True(GameRun.RunUntil(() => screen.ReplayView.activeSelf, 3)); // the screen updates every second
            GameRun.Type(screen.ReplayId.transform.parent.gameObject, "nosuch"); // an id never uploaded: "no such replay"
            GameRun.Click(screen.ClickPlay);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.GuildOneButton), 10));
            Assert.Equal("NoReplayExist", ((GuildOneButtonController)gui.GetUI(EUiPanel.GuildOneButton)).LocalizeTips.key);
            gui.CloseUI(EUiPanel.GuildOneButton);
            // A download the server answers with its failure mark ("-1") ends the wait too, and the next play asks again.
            string download = CommonSettings.ReplayDownloadURL, failing;
            System.Net.HttpListener web = GameRun.Web(context => context.Response.OutputStream.Write(new byte[] { (byte)'-', (byte)'1' }, 0, 2), out failing);
            CommonSettings.ReplayDownloadURL = failing;
            try
            {
                GameRun.Click(screen.ClickPlay);
                Assert.True(gui.IsOpenUi(EUiPanel.BoxColliderWaitting));
                Assert.True(GameRun.RunUntil(() => !gui.IsOpenUi(EUiPanel.BoxColliderWaitting), 10), "still waiting for the replay");
            }
            finally
            {
                CommonSettings.ReplayDownloadURL = download;
                web.Close();
            }
            GameRun.Type(screen.ReplayId.transform.parent.gameObject, id);
            GameRun.Click(screen.ClickPlay);

            Assert.True(GameRun.RunUntil(() => battle.Context != null && battle.Context.Settlement.BattleType == EBattleType.Replay
                && GameApp.GameWorld.CurrentTown != GameApp.GameWorld.PlayerTown, 20));
            Assert.Equal(id, GameApp.ReplaySystem.mPlayReplay.ReplayId);
            Assert.Equal(home.NickName, GameApp.ReplaySystem.mPlayReplay.AttackName);
            Assert.Equal(enemy.PlayerId, GameApp.GameWorld.CurrentTown.PlayerId);
        }
        finally
        {
            home.Monsters.Remove(EMonsterType.Orc);
            home.CountMonsterPopula();
            home.ProtectStartTime = shield;
            NGController.mIsNGing = guide;
            GameRun.LeavePveMenu();
            gui.CloseUI(EUiPanel.Setting);
            home.AddResources(ECurrencyType.Gold, gold - home.GetResourcesNumber(ECurrencyType.Gold), false);
        }
    }
}
