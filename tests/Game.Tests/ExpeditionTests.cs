using Sproto;
using SprotoType;
using Xunit;

// J76 (castle intrude: the PveMenu button opens the event's screen, Attack opens the Curtain, which asks StartChallenge
// 205 for the level's castle and fights in it; the end sends EndChallenge 206 with the stars and pays their rewards)
// and J77 (Jim challenge: the same with StartJim 207 / EndJim 208, the level's cost paid when the attack starts).
// The server stand-in answers StartChallenge and StartJim with the player's own town, as it answers Match.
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

    /// <summary>The ChallengeNotify push (383) of the event's state, as its handler takes it.</summary>
    static void NotifyCastleIntrude(long endTime, int level, int maxLevel, int star)
    {
        GameApp.ActivitiesSystem.CastleIntrude.OnSC_STARTCHALLENGE(
            new ChallengeNotify.request { end_time = endTime, level = level, max_level = maxLevel, star = star });
    }

    /// <summary>The JimNotify push (385) of the event's state, as its handler takes it.</summary>
    static void NotifyJim(long endTime, int level, int maxLevel, int star)
    {
        GameApp.ActivitiesSystem.ChallengeJim.OnStartJimChallenge(
            new JimNotify.request { end_time = endTime, level = level, max_level = maxLevel, star = star });
    }

    [Fact]
    public void CastleIntrudeFightsTheLevelsCastleAndThreeStarsPayTheirRewardsAndMoveOn()
    {
        CastleIntrude intrude = GameApp.ActivitiesSystem.CastleIntrude;
        BattleSystem battle = GameApp.BattleSystem;
        Home.Monsters[EMonsterType.Orc] = 4;   // the army: four orcs
        Home.CountMonsterPopula();
        int[] before = { intrude.mCurrentLevel, intrude.mMaxLevel, intrude.mCurrentStar };
        NotifyCastleIntrude(GameApp.GameSystemTime + 3600, 1, 3, 0);   // open at level 1 of 3
        try
        {
            // PveMenu's castle button opens the event's screen; its Attack opens the Curtain, which asks for the castle.
            Gui.OpenUI(EUiPanel.PveMenu);
            GameRun.Frame();
            GameRun.Click(((PveMenuController)Gui.GetUI(EUiPanel.PveMenu)).ButtonCastleIntrude);
            Assert.True(Gui.IsOpenUi(EUiPanel.ActivityCastleIntrude));
            GameRun.Frame();
            int mark = mRun.Mark();
            GameRun.Click(((ActivityCastleIntrudeController)Gui.GetUI(EUiPanel.ActivityCastleIntrude)).ButtonAttack);
            mRun.WaitForRequest<SprotoTypeBase>(Protocol.StartChallenge.Tag, mark);
            Assert.True(GameRun.RunUntil(() => Gui.IsOpenUi(EUiPanel.Combat), 10));
            BattleSettlement settlement = battle.Context.Settlement;
            Assert.Equal(EBattleType.CastleIntrude, settlement.BattleType);
            ExpeditionaryRewardTemplate level = ExpeditionaryRewardTemplate.GetTemplate(1);
            Town castle = GameApp.GameWorld.CurrentTown;
            Assert.NotSame(Home, castle);
            Assert.Equal(string.Format(Localization.Get(level.CastleName), Home.NickName), castle.NickName);

            // The orcs raze the castle: three stars give the rewards of stars 1 to 3 and move on to level 2.
            int crystal = Home.GetResourcesNumber(ECurrencyType.Crystal);
            MonsterTemplate orc = GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, Home);
            for (int i = 0; i < 4; i++)
                Assert.True(settlement.SendAUnit(ECombatUnitType.Monster, orc, 1));
            EndChallenge.request end = mRun.WaitForRequest<EndChallenge.request>(Protocol.EndChallenge.Tag, mark, 90);
            Assert.Equal(3, end.star);
            Assert.Equal(2, intrude.mCurrentLevel);
            Assert.Equal(0, intrude.mCurrentStar);
            Assert.Equal(level.GetReward(1).mGold, intrude.mReward.mGold);
            Assert.Equal(level.GetReward(3).mCrystal, intrude.mReward.mCrystal);
            Assert.Equal(crystal + intrude.mReward.mCrystal, Home.GetResourcesNumber(ECurrencyType.Crystal));
            Assert.True(GameRun.RunUntil(() => Gui.IsOpenUi(EUiPanel.CombatEnd), 10));
        }
        finally
        {
            Home.Monsters.Remove(EMonsterType.Orc);
            Home.CountMonsterPopula();
            NotifyCastleIntrude(0, before[0], before[1], before[2]);
            Gui.CloseUI(EUiPanel.ActivityCastleIntrude);
            GameRun.GoHome();
        }
    }

    [Fact]
    public void JimChallengePaysItsCostOnAttackAndAGivenUpFightEndsWithNoStar()
    {
        ChallengeJim jim = GameApp.ActivitiesSystem.ChallengeJim;
        Home.Monsters[EMonsterType.Orc] = 4;
        Home.CountMonsterPopula();
        int[] before = { jim.mCurrentLevel, jim.mMaxLevel, jim.mCurrentStar };
        NotifyJim(GameApp.GameSystemTime + 3600, 1, 3, 0);   // open at level 1 of 3
        int cost = JimTreasureTemplate.GetTemplate(1).GetCost().mGold;
        int gold = Home.GetResourcesNumber(ECurrencyType.Gold);
        // The new guest is in the guide, whose battles have no Go home button; a player past it has one.
        bool guide = NGController.mIsNGing;
        NGController.mIsNGing = false;
        try
        {
            Gui.OpenUI(EUiPanel.PveMenu);
            GameRun.Frame();
            GameRun.Click(((PveMenuController)Gui.GetUI(EUiPanel.PveMenu)).ButtonChallengeJim);
            Assert.True(Gui.IsOpenUi(EUiPanel.ActivityCastleIntrude2));
            GameRun.Frame();
            int mark = mRun.Mark();
            GameRun.Click(((ActivityCastleIntrude2Controller)Gui.GetUI(EUiPanel.ActivityCastleIntrude2)).ButtonAttack);
            mRun.WaitForRequest<SprotoTypeBase>(Protocol.StartJim.Tag, mark);
            Assert.True(GameRun.RunUntil(() => Gui.IsOpenUi(EUiPanel.Combat), 10));
            Assert.Equal(EBattleType.ChallengeJim, GameApp.BattleSystem.Context.Settlement.BattleType);
            Assert.Equal(gold - cost, Home.GetResourcesNumber(ECurrencyType.Gold));

            // Combat's Go home, confirmed, right after the first orc lands gives the fight up: EndJim with no star,
            // the level stays.
            GameRun.Frame();
            CombatController combat = (CombatController)Gui.GetUI(EUiPanel.Combat);
            Assert.True(GameApp.BattleSystem.Context.Settlement.SendAUnit(ECombatUnitType.Monster,
                GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, Home), 1));
            GameRun.Click(combat.ButtonGoHome);
            GameRun.Frame();
            GameRun.Click(((WindowTwoButtonController)Gui.GetUI(EUiPanel.WindowTwoButton)).ButtonYes);
            EndJim.request end = mRun.WaitForRequest<EndJim.request>(Protocol.EndJim.Tag, mark);
            Assert.Equal(0, end.star);
            Assert.Equal(1, jim.mCurrentLevel);
            Assert.Equal(0, jim.mCurrentStar);
            Assert.True(GameRun.RunUntil(() => Gui.IsOpenUi(EUiPanel.CombatEnd), 10));
        }
        finally
        {
            Home.Monsters.Remove(EMonsterType.Orc);
            Home.CountMonsterPopula();
            NGController.mIsNGing = guide;
            NotifyJim(0, before[0], before[1], before[2]);
            Gui.CloseUI(EUiPanel.ActivityCastleIntrude2);
            GameRun.GoHome();
        }
    }
}
