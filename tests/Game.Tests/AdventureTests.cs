using System.Collections.Generic;
using Sproto;
using SprotoType;
using Xunit;

// The hero adventure (open as the server's HeroSamNotify 386 after the login tells: the PvE menu's button opens
// its screen, its hero choice puts the chosen heroes on it, its Attack pays the level's cost and goes through the
// Curtain, which asks for the level's castle with StartHeroSam 203; the chosen heroes fight it and the end, here the
// fight given up, sends the stars with EndHeroSam 204).
[Collection("game")]
public class AdventureTests
{
    readonly GameRun mRun;

    public AdventureTests(GameRun run)
    {
        mRun = run;
    }

    [Fact]
    public void AttackFightsTheAdventureCastleWithTheChosenHeroesAndSendsTheStars()
    {
        GameGui gui = GameApp.GameGui;
        BattleSystem battle = GameApp.BattleSystem;
        SamHeroTreasure sam = GameApp.ActivitiesSystem.SamHeroTreasure;
        Town home = GameApp.GameWorld.PlayerTown;
        EHeroType type = new List<EHeroType>(home.Heroes.Keys)[0];   // the starting town's hero
        Hero hero = home.Heroes[type];
        MonsterTemplate template = hero.mMonsterTemplate;
        int exp = hero.mExperience;
        float hp = hero.mHpLife;
        List<int> chosen = sam.HeroList;
        int gold = home.GetResourcesNumber(ECurrencyType.Gold), meat = home.GetResourcesNumber(ECurrencyType.Meat);
        int pieces = home.HeroPiece;
        sam.HeroList = new List<int>();
        hero.mHpLife = 1f;
        int cost = sam.GetCurrentTemplate().GetCost().mMeat;
        bool guide = NGController.mIsNGing;
        if (meat < cost)
            home.AddResources(ECurrencyType.Meat, cost - meat, false);
        try
        {
            // The PvE menu's button (the event is open at level 1), then the hero choice: the hero tapped, OK.
            PveMenuController menu = GameRun.PveMenu();
            NGController.mIsNGing = false;   // past the guide, whose battles have no Go home button
            Assert.True(GameRun.RunUntil(() => menu.ButtonSamHero.gameObject.activeSelf, 3));   // the menu shows it as it updates
            Assert.Equal("1", menu.LableSamHeroLevel.text);
            GameRun.Click(menu.ButtonSamHero);
            SamHeroPreparController screen = (SamHeroPreparController)gui.GetUI(EUiPanel.ActivityCastleIntrude3);
            GameRun.Frame();
            GameRun.Click(screen.ButtonChooseHero);
            SamHeroChooseHeroController choice = (SamHeroChooseHeroController)gui.GetUI(EUiPanel.ActivityCastleIntrude3Heros);
            GameRun.Frame();
            SamHeroSmallIcon icon = UnityEngine.Object.FindObjectOfType<SamHeroSmallIcon>();
            Assert.Same(hero, icon.Hero);
            GameRun.Click(icon);
            GameRun.Click(choice.ButtonOk);
            Assert.Equal(new List<int> { (int)type }, sam.HeroList.FindAll(one => one != 0));
            Assert.True(screen.IsOpen);

            int before = home.GetResourcesNumber(ECurrencyType.Meat);
            int m = mRun.Mark();
            GameRun.Click(screen.ButtonAttack);
            mRun.WaitForRequest<SprotoTypeBase>(Protocol.StartHeroSam.Tag, m);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat), 10));
            Assert.Equal(before - cost, home.GetResourcesNumber(ECurrencyType.Meat));
            Assert.Equal(EBattleType.ChallengeHeroSam, battle.Context.Settlement.BattleType);
            Assert.Equal(Localization.Get(sam.GetCurrentTemplate().CastleName), GameApp.GameWorld.CurrentTown.NickName);

            // The chosen hero is the whole army: sent, and the fight given up (Combat's Go home, confirmed), the end
            // sends the stars it has.
            BattleSettlement settlement = battle.Context.Settlement;
            Assert.True(settlement.SendAUnit(ECombatUnitType.Hero, template, 1));
            Assert.True(GameRun.RunUntil(() => battle.Context.IsStarted, 10));
            m = mRun.Mark();
            GameRun.Click(((CombatController)gui.GetUI(EUiPanel.Combat)).ButtonGoHome);
            GameRun.Frame();
            GameRun.Click(((WindowTwoButtonController)gui.GetUI(EUiPanel.WindowTwoButton)).ButtonYes);
            EndHeroSam.request end = mRun.WaitForRequest<EndHeroSam.request>(Protocol.EndHeroSam.Tag, m);
            Assert.Equal(settlement.StarGrade, end.star);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.CombatEnd), 10));
        }
        finally
        {
            NGController.mIsNGing = guide;
            GameRun.LeavePveMenu();
            sam.HeroList = chosen;
            hero.mMonsterTemplate = template;
            hero.mExperience = exp;
            hero.mHpLife = hp;
            home.HeroPiece = pieces;
            Restore(home, ECurrencyType.Gold, gold);
            Restore(home, ECurrencyType.Meat, meat);
        }
    }

    static void Restore(Town home, ECurrencyType type, int number)
    {
        int more = home.GetResourcesNumber(type) - number;
        if (more > 0)
            home.ReductResources(type, more);
        else
            home.AddResources(type, -more, false);
    }
}
