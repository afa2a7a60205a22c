using System.Collections.Generic;
using Sproto;
using SprotoType;
using Xunit;

// J78 (the hero adventure's attack: the screen's Attack pays the level's cost and goes through the Curtain, which asks
// for the castle with StartHeroSam; the chosen heroes fight it and the end sends the stars with EndHeroSam).
// The server stand-in answers StartHeroSam with the player's own town.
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
        int level = sam.CurrentLevel, star = sam.CurrentStar;
        int gold = home.GetResourcesNumber(ECurrencyType.Gold), meat = home.GetResourcesNumber(ECurrencyType.Meat);
        int pieces = home.HeroPiece;
        // The server's HeroSamNotify push (386): the adventure is open a day, at level 1 of 2, no star yet.
        sam.OnHeroSamNotify(new HeroSamNotify.request { end_time = GameApp.GameSystemTime + 86400, star = 0, level = 1, max_level = 2 });
        sam.HeroList = new List<int> { (int)type };
        hero.mHpLife = 1f;
        int cost = sam.GetCurrentTemplate().GetCost().mMeat;
        if (meat < cost)
            home.AddResources(ECurrencyType.Meat, cost - meat, false);
        try
        {
            SamHeroPreparController screen = (SamHeroPreparController)gui.GetUI(EUiPanel.ActivityCastleIntrude3);
            if (screen.Stars.Length == 0)   // the prefab's three stars (a blank screen has none)
                screen.Stars = new[] { new UnityEngine.GameObject("Star1"), new UnityEngine.GameObject("Star2"), new UnityEngine.GameObject("Star3") };
            gui.OpenUI(EUiPanel.ActivityCastleIntrude3);
            int before = home.GetResourcesNumber(ECurrencyType.Meat);
            int m = mRun.Mark();
            GameRun.Click(screen.ButtonAttack);
            mRun.WaitForRequest<SprotoTypeBase>(Protocol.StartHeroSam.Tag, m);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat), 10));
            Assert.Equal(before - cost, home.GetResourcesNumber(ECurrencyType.Meat));
            Assert.Equal(EBattleType.ChallengeHeroSam, battle.Context.Settlement.BattleType);

            // The chosen hero is the whole army; it is sent and fights until the battle ends.
            BattleSettlement settlement = battle.Context.Settlement;
            Assert.True(settlement.SendAUnit(ECombatUnitType.Hero, template, 1));
            m = mRun.Mark();
            Assert.True(GameRun.RunUntil(() => battle.CurrentStage.Name == BattleStageNames.Finish, 120));
            EndHeroSam.request end = mRun.WaitForRequest<EndHeroSam.request>(Protocol.EndHeroSam.Tag, m);
            Assert.Equal(settlement.StarGrade, end.star);
            Assert.True(end.star > 0);
            Assert.Equal(end.star == 3 ? 2 : 1, sam.CurrentLevel);
        }
        finally
        {
            GameRun.GoHome();
            sam.OnHeroSamNotify(new HeroSamNotify.request { end_time = 0, star = star, level = level, max_level = 0 });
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
