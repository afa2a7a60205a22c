using System.Collections.Generic;
using System.Linq;
using SprotoType;
using Xunit;

// The search (with another player there the search matches another town; the search by id enters the town of the
// id typed, an id of no player ends in the error window), the logs (another player's attack comes as a defence log,
// kept on the device for the defences' pop-up and a row of the mail list the main menu's new-mail badge opens, whose
// revenge asks for the attacker's town by the log and enters the battle there; that battle's result comes back as
// the player's attack log), the hero adventure's heal (
// pays crystals, sends FillHeroHpList and heals the chosen heroes). The world boss is in ExpeditionTests.
// The other player is a client of the test's own (GameRun.Peer) logged in to the same server stand-in.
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
    public void SearchMatchesAnotherTownAndSearchByIdEntersThatPlayersTown()
    {
        GameGui gui = GameApp.GameGui;
        int gold = PlayerTown.GetResourcesNumber(ECurrencyType.Gold);
        int shield = PlayerTown.ProtectStartTime;
        bool guide = NGController.mIsNGing;
        PlayerTown.Monsters[EMonsterType.Orc] = 1;   // an army, else the search asks for troops first
        PlayerTown.CountMonsterPopula();
        PlayerTown.ProtectStartTime = 0;
        using (GameRun.Peer peer = mRun.NewPeer())
        {
            try
            {
                // The PvE menu's attack (past the guide, its gold paid): a search, which matches another town (Match 212).
                PveMenuController pve = GameRun.PveMenu();
                NGController.mIsNGing = false;
                PlayerTown.AddResources(ECurrencyType.Gold, GameWorld.FindMachCost(PlayerTown.PalaceLevel), false);
                int m = mRun.Mark();
                GameRun.Click(pve.ButtonAttack);
                mRun.WaitForRequest<Sproto.SprotoTypeBase>(Protocol.Match.Tag, m);
                Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat), 10));
                Assert.NotEqual(PlayerTown.PlayerId, GameApp.GameWorld.CurrentTown.PlayerId);
                GameRun.LeavePveMenu();

                // The main menu's search field, by the other player's id (Attack 250).
                MainMenuController menu = GameRun.Menu();
                GameRun.Type(menu.InputSearchTarget.gameObject, peer.Uid.ToString());
                m = mRun.Mark();
                GameRun.Click(menu.ButtonSearchTarget);
                Assert.Equal(peer.Uid, mRun.WaitForRequest<Attack.request>(Protocol.Attack.Tag, m).uid);
                Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat), 10));
                Assert.Equal(peer.Uid, GameApp.GameWorld.CurrentTown.PlayerId);
                Assert.Equal(EBattleType.Online, GameApp.BattleSystem.Context.Settlement.BattleType);
                GameRun.GoHome();

                // An id of no player: the error window, and home again.
                menu = GameRun.Menu();
                GameRun.Type(menu.InputSearchTarget.gameObject, "99999999");
                GameRun.Click(menu.ButtonSearchTarget);
                Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.WindowOneButton), 10));
                Assert.True(GameRun.RunUntil(() => !gui.IsOpenUi(EUiPanel.Curtain), 10));
                Assert.True(GameApp.GameWorld.IsPlayersTown);
            }
            finally
            {
                gui.CloseUI(EUiPanel.WindowOneButton);
                GameRun.LeavePveMenu();
                NGController.mIsNGing = guide;
                PlayerTown.Monsters.Remove(EMonsterType.Orc);
                PlayerTown.CountMonsterPopula();
                PlayerTown.ProtectStartTime = shield;
                PlayerTown.AddResources(ECurrencyType.Gold, gold - PlayerTown.GetResourcesNumber(ECurrencyType.Gold), false, "test");
            }
        }
    }

    [Fact]
    public void AnotherPlayersAttackComesAsADefenceLogWhoseRevengeAttacksTheAttacker()
    {
        GameGui gui = GameApp.GameGui;
        MailSystem mails = GameApp.MailSystem;
        Town home = PlayerTown;
        home.Monsters[EMonsterType.Orc] = 1;   // an army, else the log asks for troops first
        home.CountMonsterPopula();
        int shield = home.ProtectStartTime;
        home.ProtectStartTime = 0;
        MailLog log = null, revenge = null;
        int defenceNews = mails.mDefenseNewMails, attackNews = mails.mAttackNewMails;
        using (GameRun.Peer peer = mRun.NewPeer())
        {
            try
            {
                // The other player's battle result against this town (SubmitWarLog 220, sent anew as the battle goes);
                // it then has one attack log.
                for (int i = 0; i < 2; i++)
                    peer.Call<Sproto.SprotoTypeBase>(Protocol.SubmitWarLog.Tag, new SubmitWarLog.request
                    {
                        opponent = home.PlayerId, mode = (int)EBattleType.Online, replay_id = "battle" + peer.Uid,
                        loot = new fight.Loot { star = 2, damage = 60, gold = 300, meat = 200 },
                    });
                fight.WarLog attack = peer.Call<GetAttackLog.response>(Protocol.GetAttackLog.Tag, new GetAttackLog.request()).logs.Single();
                Assert.Equal(home.PlayerId, attack.defender.uid);

                int m = mRun.Mark();
                mails.SendGetAttackLog();   // as the login and the end of a battle ask for the logs
                mRun.WaitForRequest<Sproto.SprotoTypeBase>(Protocol.GetAttackLog.Tag, m);
                Assert.True(GameRun.RunUntil(() => (log = mails.mDefenseMails.Select(id => mails.mMailLogs[id])
                    .FirstOrDefault(l => l.Id == attack.lid)) != null, 10));
                Assert.Equal(peer.Uid, log.EnemyId);
                Assert.Equal(300, log.AwardGold);
                Assert.Equal(2, log.Star);
                Assert.Contains(log, mails.MailsPop);   // for the pop-up of the defences
                Assert.Contains("^" + log.Id + "^", LocalSaved.Instance.MailLogs);   // kept on the device

                // The new-mail badge opens the mail list, with a row for the log.
                MainMenuController menu = GameRun.Menu();
                Assert.True(GameRun.RunUntil(() => menu.MailNew.activeSelf, 3));   // the menu updates every second
                GameRun.Click(menu.MailNew.GetComponent<UIButton>());
                MailNormalInfo info = gui.GetUI(EUiPanel.Mail).GetComponentsInChildren<MailNormalInfo>().Single(r => r.mMail == log);
                Assert.Equal("Guest" + peer.Uid, info.Name.text);
                Assert.True(info.ButtonRevenge.gameObject.activeSelf);
                m = mRun.Mark();
                GameRun.Click(info.ButtonRevenge);
                Revenge.request req = mRun.WaitForRequest<Revenge.request>(Protocol.Revenge.Tag, m);
                Assert.Equal(attack.lid, req.lid);
                Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat), 10));
                Town enemy = GameApp.GameWorld.CurrentTown;
                Assert.Equal(peer.Uid, enemy.PlayerId);
                Assert.Equal(log.Id, enemy.mRevengeId);
                Assert.Equal(EBattleType.Online, GameApp.BattleSystem.Context.Settlement.BattleType);

                // The revenge given up: its result is the player's attack log, handed with the next logs asked for.
                GameRun.Frame();
                Assert.True(GameApp.BattleSystem.Context.Settlement.SendAUnit(ECombatUnitType.Monster,
                    GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, home), 1));
                Assert.True(GameRun.RunUntil(() => GameApp.BattleSystem.Context.IsStarted, 10));
                m = mRun.Mark();
                GameRun.Click(((CombatController)gui.GetUI(EUiPanel.Combat)).ButtonGoHome);
                GameRun.Frame();
                GameRun.Click(((WindowTwoButtonController)gui.GetUI(EUiPanel.WindowTwoButton)).ButtonYes);
                Assert.Equal(peer.Uid, mRun.WaitForRequest<SubmitWarLog.request>(Protocol.SubmitWarLog.Tag, m).opponent);
                mails.SendGetAttackLog();
                Assert.True(GameRun.RunUntil(() => (revenge = mails.mAttackMails.Select(id => mails.mMailLogs[id])
                    .FirstOrDefault(l => l.EnemyId == peer.Uid)) != null, 10));
                Assert.Equal(EMailType.Attack, revenge.Type);
            }
            finally
            {
                home.Monsters.Remove(EMonsterType.Orc);
                home.CountMonsterPopula();
                home.ProtectStartTime = shield;
                gui.CloseUI(EUiPanel.Mail);
                GameRun.GoHome();
                if (log != null)
                {
                    mails.mDefenseMails.Remove(log.Id);
                    mails.mMailLogs.Remove(log.Id);
                    mails.MailsPop.Remove(log);
                    mails.mDefenseNewMails = defenceNews;
                }
                if (revenge != null)
                {
                    mails.mAttackMails.Remove(revenge.Id);
                    mails.mMailLogs.Remove(revenge.Id);
                    mails.mAttackNewMails = attackNews;
                }
                mails.SaveMails();
            }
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
        bool guide = NGController.mIsNGing;
        try
        {
            // The PvE menu's button (the event is open as the server pushed it).
            PveMenuController menu = GameRun.PveMenu();
            NGController.mIsNGing = false;
            Assert.True(GameRun.RunUntil(() => menu.ButtonSamHero.gameObject.activeSelf, 3));   // the menu shows it as it updates
            hero.mHpLife = 0.5f;
            hero.HpRecoverStartTime = GameApp.GameSystemTime;   // hurt just now: its recovery starts now
            GameRun.Click(menu.ButtonSamHero);
            SamHeroPreparController screen = (SamHeroPreparController)gui.GetUI(EUiPanel.ActivityCastleIntrude3);
            Assert.True(GameRun.RunUntil(() => screen.ButtonHeal.gameObject.activeSelf, 3));   // the screen updates every second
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
            NGController.mIsNGing = guide;
            GameRun.LeavePveMenu();
            hero.mHpLife = hp;
            PlayerTown.CrystalNumber = crystal;
            sam.HeroList = chosen;
        }
    }
}
