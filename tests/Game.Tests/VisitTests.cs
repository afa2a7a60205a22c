using System.Collections.Generic;
using SprotoType;
using Xunit;

// J44 (a rank row's Visit goes through the Curtain to the other player's town and the Visit screen's home button
// comes back), J43 (a defence log's revenge asks for the attacker's town and enters the battle there), J78 (the hero
// adventure's heal pays crystals, sends FillHeroHpList and heals the chosen heroes). J79, the world boss, is in
// ExpeditionTests.
// The server stand-in answers VisitTown and Revenge with the town of the uid asked for.
[Collection("game")]
public class VisitTests
{
    readonly GameRun mRun;

    public VisitTests(GameRun run)
    {
        mRun = run;
    }

    static Town PlayerTown
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    [Fact]
    public void VisitFromTheRankListShowsTheOtherTownAndHomeGoesBack()
    {
        GameGui gui = GameApp.GameGui;
        // A row of the world list (src has no code that lays the rows: it stands for the prefab's).
        RankTop100Kid row = gui.GetUI(EUiPanel.Rank).transform.Find("VisitRow").GetComponent<RankTop100Kid>();
        row.InitKid(new RankKid { mRank = 1, mPlayerId = 30011, mName = "Neighbour", mRegionName = "", mLevel = 5, mMedal = 100, mCountryFlag = 1 });
        try
        {
            int m = mRun.Mark();
            EventDelegate.Execute(row.ButtonVisit.onClick);   // the row sits in the Rank screen, not opened here
            VisitTown.request req = mRun.WaitForRequest<VisitTown.request>(Protocol.VisitTown.Tag, m);
            Assert.Equal(30011, req.uid);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Visit) && !gui.IsOpenUi(EUiPanel.Curtain), 10));
            Town visited = GameApp.GameWorld.CurrentTown;
            Assert.NotSame(PlayerTown, visited);
            Assert.Equal(30011, visited.PlayerId);
            Assert.True(GameApp.GameWorld.IsVisitingTown);
            VisitController visit = (VisitController)gui.GetUI(EUiPanel.Visit);
            Assert.Equal(visited.NickName, visit.Name.text);
            Assert.False(gui.IsOpenUi(EUiPanel.MainMenu));

            GameRun.Frame();   // the screen's Start binds the button
            GameRun.Click(visit.ButtonGoHome);
            Assert.True(GameRun.RunUntil(() => !gui.IsOpenUi(EUiPanel.Visit) && !gui.IsOpenUi(EUiPanel.Curtain), 10));
            Assert.True(GameApp.GameWorld.IsPlayersTown);
            Assert.True(gui.IsOpenUi(EUiPanel.MainMenu));
        }
        finally
        {
            GameRun.GoHome();
        }
    }

    [Fact]
    public void RevengeFromADefenceLogAttacksTheAttackersTown()
    {
        GameGui gui = GameApp.GameGui;
        Town home = PlayerTown;
        home.Monsters[EMonsterType.Orc] = 1;   // an army, else the log asks for troops first
        home.CountMonsterPopula();
        int shield = home.ProtectStartTime;
        home.ProtectStartTime = 0;
        MailLog log = new MailLog { Id = 42, EnemyId = 30012, Type = EMailType.Defense, Revenge = 1,
            BattleTime = GameApp.GameSystemTime, ReplayId = "", Version = "" };
        MailNormalInfo info = gui.GetUI(EUiPanel.Mail).transform.Find("NormalMailInfo").GetComponent<MailNormalInfo>();
        info.InitInfo(log);
        try
        {
            int m = mRun.Mark();
            EventDelegate.Execute(info.ButtonRevenge.onClick);   // the row sits in the Mail screen, not opened here
            Revenge.request req = mRun.WaitForRequest<Revenge.request>(Protocol.Revenge.Tag, m);
            Assert.Equal(42, req.lid);
            Assert.Equal(30012, req.uid);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat), 10));
            Town enemy = GameApp.GameWorld.CurrentTown;
            Assert.Equal(30012, enemy.PlayerId);
            Assert.Equal(42, enemy.mRevengeId);
            Assert.Equal(EBattleType.Online, GameApp.BattleSystem.Context.Settlement.BattleType);
        }
        finally
        {
            home.Monsters.Remove(EMonsterType.Orc);
            home.CountMonsterPopula();
            home.ProtectStartTime = shield;
            GameRun.GoHome();
        }
    }

    [Fact]
    public void HeroAdventureHealPaysCrystalsAndHealsTheChosenHeroes()
    {
        GameGui gui = GameApp.GameGui;
        SamHeroTreasure sam = GameApp.ActivitiesSystem.SamHeroTreasure;
        EHeroType type = new List<EHeroType>(PlayerTown.Heroes.Keys)[0];   // the starting town's hero
        Hero hero = PlayerTown.Heroes[type];
        List<int> chosen = sam.HeroList;
        int crystal = PlayerTown.CrystalNumber;
        sam.HeroList = new List<int> { (int)type };
        float hp = hero.mHpLife;
        hero.mHpLife = 0.5f;
        SamHeroPreparController screen = PrepareScreen();
        gui.OpenUI(EUiPanel.ActivityCastleIntrude3);
        try
        {
            GameRun.Frame();
            Assert.True(screen.ButtonHeal.gameObject.activeSelf);
            int cost = sam.GetHealCost();
            Assert.True(cost > 0);
            int m = mRun.Mark();
            GameRun.Click(screen.ButtonHeal);
            FillHeroHpList.request req = mRun.WaitForRequest<FillHeroHpList.request>(Protocol.FillHeroHpList.Tag, m);
            Assert.Equal(new List<long> { (long)type }, req.heros);
            Assert.Equal(cost, req.crystal);
            Assert.Equal(crystal - cost, PlayerTown.CrystalNumber);
            Assert.Equal(1f, hero.mHpLife);
            Assert.True(GameRun.RunUntil(() => !screen.ButtonHeal.gameObject.activeSelf, 3));
        }
        finally
        {
            gui.CloseUI(EUiPanel.ActivityCastleIntrude3);
            hero.mHpLife = hp;
            PlayerTown.CrystalNumber = crystal;
            sam.HeroList = chosen;
        }
    }

    /// <summary>The hero adventure screen with its three stars (the prefab's; a blank screen has none).</summary>
    static SamHeroPreparController PrepareScreen()
    {
        SamHeroPreparController screen = (SamHeroPreparController)GameApp.GameGui.GetUI(EUiPanel.ActivityCastleIntrude3);
        if (screen.Stars.Length == 0)
            screen.Stars = new[] { new UnityEngine.GameObject("Star1"), new UnityEngine.GameObject("Star2"), new UnityEngine.GameObject("Star3") };
        return screen;
    }
}
