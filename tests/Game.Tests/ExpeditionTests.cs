using System.Linq;
using Sproto;
using SprotoType;
using Xunit;

// Castle intrude (the PveMenu button opens the event's screen, Attack opens the Curtain, which asks StartChallenge
// 205 for the level's castle and fights in it; the end sends EndChallenge 206 with the stars and pays their rewards;
// the fight's hero, hurt and with the experience it got, is loaded so after a relaunch),
// Jim challenge (the same with StartJim 207 / EndJim 208, the level's cost paid when the attack starts) and the world boss
// (its screen asks the boss's health, a declaration starts the fight, StartBoss 216 gives the boss's
// castle, the end sends EndBoss 217 with the score). The events are open as the server pushes them after the login
// (ChallengeNotify 383, JimNotify 385, BossNotify 388); the server answers each start with the castle of the player's
// level (NPCCastleTemplate) and keeps the stars the end sends.
[Collection("game")]
public class ExpeditionTests
{
    readonly GameRun mRun;

    public ExpeditionTests(GameRun run)
    {
        mRun = run;
    }

    static GameGui Gui
    {
        get { return GameApp.GameGui; }
    }

    static Town Home
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    /// <summary>The fight in the event's castle, as its screen's Attack opens it (the screen closed with the town's); the
    /// castle fought.</summary>
    Town Attack(UIButton attack, int start)
    {
        int mark = mRun.Mark();
        GameRun.Click(attack);
        mRun.WaitForRequest<SprotoTypeBase>(start, mark);
        Assert.True(GameRun.RunUntil(() => Gui.IsOpenUi(EUiPanel.Combat) && !Gui.IsOpenUi(EUiPanel.Curtain), 10));
        Assert.NotSame(Home, GameApp.GameWorld.CurrentTown);
        Assert.False(Gui.IsOpenUi(EUiPanel.ActivityCastleIntrude) || Gui.IsOpenUi(EUiPanel.ActivityCastleIntrude2) || Gui.IsOpenUi(EUiPanel.ActivityWorldBoss));
        return GameApp.GameWorld.CurrentTown;
    }

    /// <summary>Combat's Go home, confirmed, once the fight has begun: the fight is given up.</summary>
    static void GiveUp()
    {
        GameRun.Frame();
        CombatController combat = (CombatController)Gui.GetUI(EUiPanel.Combat);
        Assert.True(GameApp.BattleSystem.Context.Settlement.SendAUnit(ECombatUnitType.Monster,
            GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, Home), 1));
        Assert.True(GameRun.RunUntil(() => GameApp.BattleSystem.Context.IsStarted, 10));
        GameRun.Click(combat.ButtonGoHome);
        GameRun.Frame();
        GameRun.Click(((WindowTwoButtonController)Gui.GetUI(EUiPanel.WindowTwoButton)).ButtonYes);
    }

    static void Army(int orcs)
    {
        if (orcs > 0) Home.Monsters[EMonsterType.Orc] = orcs;
        else Home.Monsters.Remove(EMonsterType.Orc);
        Home.CountMonsterPopula();
    }

    [Fact]
    public void CastleIntrudeFightsTheLevelsCastleAndThreeStarsPayTheirRewardsAndMoveOn()
    {
        CastleIntrude intrude = GameApp.ActivitiesSystem.CastleIntrude;
        BattleSystem battle = GameApp.BattleSystem;
        Army(12);
        try
        {
            // The server's push opened the event at level 1: PveMenu shows its button, which opens the event's screen.
            Assert.Equal(1, intrude.mCurrentLevel);
            PveMenuController menu = GameRun.PveMenu();
            Assert.True(GameRun.RunUntil(() => menu.ButtonCastleIntrude.gameObject.activeSelf, 3));   // the menu shows it as it updates
            GameRun.Click(menu.ButtonCastleIntrude);
            Assert.True(Gui.IsOpenUi(EUiPanel.ActivityCastleIntrude));
            GameRun.Frame();
            ActivityCastleIntrudeController screen = (ActivityCastleIntrudeController)Gui.GetUI(EUiPanel.ActivityCastleIntrude);
            // The throne's hero goes with the army, at half health.
            if (Home.HeroThrones.Count == 0) Home.AddFacilityFromMailGift(256 + (int)EBuildingType.HeroThrone);
            Assert.True(Home.HeroThrones[0].StationHero(EHeroType.Alien));
            Home.Heroes[EHeroType.Alien].mHpLife = 0.5f;
            int mark = mRun.Mark();
            Town castle = Attack(screen.ButtonAttack, Protocol.StartChallenge.Tag);
            BattleSettlement settlement = battle.Context.Settlement;
            Assert.Equal(EBattleType.CastleIntrude, settlement.BattleType);
            ExpeditionaryRewardTemplate level = ExpeditionaryRewardTemplate.GetTemplate(1);
            Assert.Equal(Localization.Get(level.CastleName), castle.NickName);
            Assert.Equal(1, castle.PalaceLevel);   // the first NPC castle

            // The orcs raze the castle: three stars give the rewards of stars 1 to 3 and move on to level 2.
            int crystal = Home.GetResourcesNumber(ECurrencyType.Crystal);
            MonsterTemplate orc = GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, Home);
            for (int i = 0; i < 12; i++)
                Assert.True(settlement.SendAUnit(ECombatUnitType.Monster, orc, 1));
            EndChallenge.request end = mRun.WaitForRequest<EndChallenge.request>(Protocol.EndChallenge.Tag, mark, 120);
            Assert.Equal(3, end.star);
            Assert.Equal(2, intrude.mCurrentLevel);
            Assert.Equal(0, intrude.mCurrentStar);
            Assert.Equal(level.GetReward(1).mGold, intrude.mReward.mGold);
            Assert.Equal(level.GetReward(3).mCrystal, intrude.mReward.mCrystal);
            Assert.Equal(crystal + intrude.mReward.mCrystal, Home.GetResourcesNumber(ECurrencyType.Crystal));
            Assert.True(GameRun.RunUntil(() => Gui.IsOpenUi(EUiPanel.CombatEnd), 10));

            // The server kept the hero as the fight left it, with the experience it got: a relaunch loads it hurt.
            Hero hero = Home.Heroes[EHeroType.Alien];
            GameRun.GoHome();
            mRun.Relaunch();
            Hero kept = Home.Heroes[EHeroType.Alien];
            Assert.True(kept.mHpLife < 1);
            Assert.Equal(hero.mMonsterTemplate.Level, kept.mMonsterTemplate.Level);
            Assert.Equal(hero.mExperience, kept.mExperience);

            // The server kept the stars: the next attack is at level 2, in the second castle.
            Gui.OpenUI(EUiPanel.ActivityCastleIntrude);
            GameRun.Frame();
            castle = Attack(((ActivityCastleIntrudeController)Gui.GetUI(EUiPanel.ActivityCastleIntrude)).ButtonAttack, Protocol.StartChallenge.Tag);
            Assert.Equal(Localization.Get(ExpeditionaryRewardTemplate.GetTemplate(2).CastleName), castle.NickName);
            Assert.Equal(2, castle.PalaceLevel);
        }
        finally
        {
            Army(0);
            Gui.CloseUI(EUiPanel.ActivityCastleIntrude);
            GameRun.LeavePveMenu();
        }
    }

    [Fact]
    public void JimChallengePaysItsCostOnAttackAndAGivenUpFightEndsWithNoStar()
    {
        ChallengeJim jim = GameApp.ActivitiesSystem.ChallengeJim;
        Army(4);
        int cost = JimTreasureTemplate.GetTemplate(jim.mCurrentLevel).GetCost().mGold;
        int gold = Home.GetResourcesNumber(ECurrencyType.Gold);
        // The new guest is in the guide, whose battles have no Go home button; a player past it has one.
        bool guide = NGController.mIsNGing;
        try
        {
            PveMenuController menu = GameRun.PveMenu();
            NGController.mIsNGing = false;
            Assert.True(GameRun.RunUntil(() => menu.ButtonChallengeJim.gameObject.activeSelf, 3));   // the menu shows it as it updates
            GameRun.Click(menu.ButtonChallengeJim);
            Assert.True(Gui.IsOpenUi(EUiPanel.ActivityCastleIntrude2));
            GameRun.Frame();
            int mark = mRun.Mark();
            Town castle = Attack(((ActivityCastleIntrude2Controller)Gui.GetUI(EUiPanel.ActivityCastleIntrude2)).ButtonAttack, Protocol.StartJim.Tag);
            Assert.Equal(EBattleType.ChallengeJim, GameApp.BattleSystem.Context.Settlement.BattleType);
            Assert.Equal(Localization.Get(JimTreasureTemplate.GetTemplate(1).CastleName), castle.NickName);
            Assert.Equal(gold - cost, Home.GetResourcesNumber(ECurrencyType.Gold));

            // Going home right after the first orc lands gives the fight up: EndJim with no star, the level stays.
            GiveUp();
            EndJim.request end = mRun.WaitForRequest<EndJim.request>(Protocol.EndJim.Tag, mark);
            Assert.Equal(0, end.star);
            Assert.Equal(1, jim.mCurrentLevel);
            Assert.Equal(0, jim.mCurrentStar);
            Assert.True(GameRun.RunUntil(() => Gui.IsOpenUi(EUiPanel.CombatEnd), 10));
        }
        finally
        {
            Army(0);
            NGController.mIsNGing = guide;
            Home.AddResources(ECurrencyType.Gold, cost, false);
            Gui.CloseUI(EUiPanel.ActivityCastleIntrude2);
            GameRun.LeavePveMenu();
        }
    }

    // The world boss shows from the palace level the client's config names (here the palace is put there); its
    // screen shows the boss's health the server keeps, a declaration starts the fight in the boss's castle, and the
    // fight given up sends its score, which the server keeps for the next health query and for the ranks that the
    // screen's rank button opens.
    [Fact]
    public void WorldBossFightsTheBossCastleAndItsScoreIsKept()
    {
        ChallengeWorldBoss boss = GameApp.ActivitiesSystem.ChallengeWorldBoss;
        int palace = Home.PalaceLevel;
        Home.PalaceLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.WorldBoss);
        Army(4);
        bool guide = NGController.mIsNGing;
        try
        {
            PveMenuController menu = GameRun.PveMenu();
            NGController.mIsNGing = false;
            Assert.True(GameRun.RunUntil(() => menu.ButtonWorldBoss.gameObject.activeSelf, 3));   // the menu shows it as it updates
            int mark = mRun.Mark();
            GameRun.Click(menu.ButtonWorldBoss);
            ActivityWorldBossController screen = (ActivityWorldBossController)Gui.GetUI(EUiPanel.ActivityWorldBoss);
            mRun.WaitForRequest<SprotoTypeBase>(Protocol.QueryBossHp.Tag, mark);
            Assert.True(GameRun.RunUntil(() => screen.BossHpPercent.text == "100%", 10));
            if (boss.GetState() != ChallengeWorldBoss.State.Declared)   // a fight declared before (the server keeps it) goes on
            {
                GameRun.Click(screen.DeclareWarButton);
                GameRun.Click(screen.DeclareWarDialogConfirmBt);
                mRun.WaitForRequest<SprotoTypeBase>(Protocol.DeclareBoss.Tag, mark);
            }
            Assert.Equal(ChallengeWorldBoss.State.Declared, boss.GetState());
            Town castle = Attack(screen.WarButton, Protocol.StartBoss.Tag);
            Assert.Equal(EBattleType.WorldBoss, GameApp.BattleSystem.Context.Settlement.BattleType);
            Assert.True(castle.PalaceLevel > 3);   // the boss's castle, bigger than a player's

            // A dragon's breath razes one of its buildings (not the palace), a hero's skill another, a unit's blow and a
            // spell two more: the war log counts each destroyed once.
            GameRun.Frame();
            System.Collections.Generic.List<Building> razed = castle.Buildings.FindAll(b => b.FacilityTemplate.BuildType != EBuildingType.Palace && b.GameObject.GetComponent<AttackTarget>() != null);
            AttackTarget target = razed[0].GameObject.GetComponent<AttackTarget>();
            UnityEngine.GameObject dragon = new UnityEngine.GameObject("Dragon");
            dragon.AddComponent<DragonAttack>().CastDamage(target, (int)(target.HealthMax + target.ExtraHealth) * 10);
            UnityEngine.Object.Destroy(dragon);
            Assert.True(target.Health <= 0);
            Monster hero = Monster.Create(MonsterTemplate.HeroDic[EHeroType.Teddy].Values.First(), BattleUnitSide.SideB, CommonSettings.MonsterPosz, isStart: false);
            target = razed[1].GameObject.GetComponent<AttackTarget>();
            hero.GetComponent<HeroAttack>().CastDamage(target, (target.HealthMax + target.ExtraHealth + target.PhysicalDefense) * 10, 0);
            UnityEngine.Object.Destroy(hero.gameObject);
            Assert.True(target.Health <= 0);
            target = razed[2].GameObject.GetComponent<AttackTarget>();
            target.CastDamage(new Damage { PhysicalDamage = (target.HealthMax + target.ExtraHealth + target.PhysicalDefense) * 10, DeathAnim = "Death1" });
            Assert.True(target.Health <= 0);
            UnityEngine.GameObject spell = new UnityEngine.GameObject("Spell");
            target = razed[3].GameObject.GetComponent<AttackTarget>();
            spell.AddComponent<Magic>().CastDamage(target, (int)(target.HealthMax + target.ExtraHealth + target.MagicalDefense) * 10);
            UnityEngine.Object.Destroy(spell);
            Assert.True(target.Health <= 0);

            GiveUp();
            EndBoss.request end = mRun.WaitForRequest<EndBoss.request>(Protocol.EndBoss.Tag, mark);
            SubmitWarLog.request log = mRun.WaitForRequest<SubmitWarLog.request>(Protocol.SubmitWarLog.Tag, mark, l => l.ruined_town != null && l.ruined_town.ruined_buildings != null);
            for (int i = 0; i < 4; i++)
                Assert.Equal(1, log.ruined_town.ruined_buildings.Single(b => b.ubid == razed[i].FacilityId).count);
            GameRun.GoHome();
            mark = mRun.Mark();
            boss.SendQueryBossHp();
            mRun.WaitForRequest<SprotoTypeBase>(Protocol.QueryBossHp.Tag, mark);
            Assert.True(GameRun.RunUntil(() => boss.BossScoreList != null && boss.BossScoreList.Contains(end.score), 10));

            // The screen's rank button (the screen opened again from the menu: the fight closed it): the ranks on the
            // world boss's lists (BossUserRank 342), the player's row with the score kept.
            GameRun.Click(GameRun.PveMenu().ButtonWorldBoss);
            GameApp.RankSystem.mRankBossPlayerInfo = null;   // the list an earlier showing got
            GameRun.Click(screen.RankButton);
            RankController ranks = (RankController)Gui.GetUI(EUiPanel.Rank);
            Assert.True(Gui.IsOpenUi(EUiPanel.Rank));
            Assert.True(GameRun.RunUntil(() => ranks.SelfPlyerKidModel.gameObject.activeSelf && ranks.SelfPlyerKidModel.LabelName.text == Home.NickName, 10));
            Assert.Equal(boss.BossScoreList.Sum().ToString(), ranks.SelfPlyerKidModel.LabelScore.text);
        }
        finally
        {
            Gui.CloseUI(EUiPanel.Rank);
            Home.PalaceLevel = palace;
            Army(0);
            NGController.mIsNGing = guide;
            Gui.CloseUI(EUiPanel.ActivityWorldBoss);
            GameRun.LeavePveMenu();
        }
    }
}
