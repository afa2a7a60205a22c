/*
 * Each test drives the player's town in the one running game that the "game" collection shares, so
 * whatever an earlier test left in the town is still there when the next one runs. A test takes
 * mRun.Mark() just before its action, then waits for the request of the expected kind and number
 * recorded after that mark. It then compares the request's fields and the town's resources with
 * values read before the action. Screens opened through taps are closed again in finally blocks,
 * so the next test finds the town on top even when an assertion fails.
 */
using System.Collections.Generic;
using System.Linq;
using SprotoType;
using Xunit;

// Troops (train, disband, research, spell mana, sentry) and heroes (summon, unlock and station, devour,
// evolution) in the player's town, through the buildings tapped, the screens' buttons and their own calls.
[Collection("game")]
public class ArmyTests
{
    /// <summary>
    /// The collection fixture: xUnit hands every test class in the "game" collection the same
    /// instance and runs those tests one at a time, so marks and waits never overlap.
    /// </summary>
    readonly GameRun mRun;

    public ArmyTests(GameRun run)
    {
        mRun = run;
    }

    /// <summary>
    /// Read on every use, so it follows whichever town GameWorld holds at that moment.
    /// </summary>
    static Town Town
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    /// <summary>The town's building of this kind; one is given to the town (as a mail gift) when it has none.</summary>
    static T Own<T>(EBuildingType type) where T : Building
    {
        foreach (Facility facility in Town.Facilities.Values)
            if (facility is T)
                return (T)facility;
        // The building type offset by 256 is the gift id handed over. The second search finds the
        // building that gift placed, and the assertion fails the test when none was placed.
        Town.AddFacilityFromMailGift(256 + (int)type);
        foreach (Facility facility in Town.Facilities.Values)
            if (facility is T)
                return (T)facility;
        Assert.Fail("the town has no room for a " + type);
        return null;
    }

    /// <summary>
    /// Runs the button's onClick delegates directly, with no frame and no finger, unlike
    /// GameRun.Click, which the menu taps use.
    /// </summary>
    static void Tap(UIButton button)
    {
        EventDelegate.Execute(button.onClick);
    }

    /// <summary>Confirms the crystal window when the action asked for it (its button is joined at its first frame).</summary>
    static void ConfirmCrystal()
    {
        GameRun.RunUntil(() => true, 1);
        // When the action needed no crystals the window is not open and nothing is tapped, so the
        // helper can follow any action that might ask.
        if (GameApp.GameGui.IsOpenUi(EUiPanel.WindowUseCrystal))
            Tap(((WindowUseCrystalController)GameApp.GameGui.GetUI(EUiPanel.WindowUseCrystal)).ButtonYes);
    }

    [Fact]
    public void TrainingQueuesAMonsterForItsCostAndCancellingGivesItBack()
    {
        Barracks barracks = Own<Barracks>(EBuildingType.Barracks);
        MonsterTemplate orc = GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, Town);
        // Read before training, so the cost shows as the drop; the request's checksum must already
        // carry the amount left after paying.
        int meat = Town.GetResourcesNumber(orc.EnlistCurrencyType);
        // Marking before the call keeps an UpdateTraining request from an earlier test from
        // satisfying the wait.
        int m = mRun.Mark();
        barracks.ProductOneMonster(orc);
        UpdateTraining.request update = mRun.WaitForRequest<UpdateTraining.request>(140, m);
        Assert.Equal(meat - orc.EnlistCosts, Town.GetResourcesNumber(orc.EnlistCurrencyType));
        Assert.Equal(barracks.FacilityId, update.ubid);
        common.Troop troop = Assert.Single(update.troops);
        Assert.Equal((int)EMonsterType.Orc, troop.troop_type);
        Assert.Equal(1, troop.amount);
        Assert.Equal(meat - orc.EnlistCosts, update.checksum.meat);

        // The training icon's delete button.
        m = mRun.Mark();
        // Cancelling sends a fresh UpdateTraining whose troop list is empty, which is the queue
        // the barracks now holds.
        barracks.DeleteOneProducting(orc);
        update = mRun.WaitForRequest<UpdateTraining.request>(140, m);
        Assert.Empty(update.troops);
        Assert.Empty(barracks.ProductingList);
        // Given back up to what the storage holds.
        Assert.Equal(System.Math.Min(meat, Town.MeatMax), Town.GetResourcesNumber(orc.EnlistCurrencyType));
    }

    [Fact]
    public void DisbandingAllOfATypeTakesItOutOfTheTownAndTellsTheServer()
    {
        // Setting the gnolls to exactly 2 and removing the bats makes the outcome certain: the bat
        // entry names a type the town lacks, and the gnoll entry takes all 2.
        Town.Monsters[EMonsterType.Gnoll] = 2;
        Town.Monsters.Remove(EMonsterType.Bat);
        int m = mRun.Mark();
        // A type the town does not have is left out.
        Town.DeleteArmy(new Dictionary<EMonsterType, int> { { EMonsterType.Bat, 1 }, { EMonsterType.Gnoll, 2 } });
        DestroySoldierList.request request = mRun.WaitForRequest<DestroySoldierList.request>(149, m);
        // Disbanding a type's whole count removes its key instead of leaving a zero, and the
        // request lists only the gnolls.
        Assert.False(Town.Monsters.ContainsKey(EMonsterType.Gnoll));
        common.Soldier soldier = Assert.Single(request.soldiers);
        Assert.Equal((int)EMonsterType.Gnoll, soldier.troop_type);
        Assert.Equal(2, soldier.amount);
    }

    /// <summary>A tap on the building in the town, then its menu's button.</summary>
    static void TapAndChoose(Building building, System.Func<BuildFunctionController, UIButton> button)
    {
        // The town must be on top so the tap reaches the building rather than a screen over it.
        GameRun.TownOnTop();
        GameRun.Tap(building.GameObject);
        // The tap has to make this building the chosen facility, or the menu's buttons would act
        // on another.
        Assert.Same(building, GameApp.GameGui.ChoisedFacility);
        BuildFunctionController menu = (BuildFunctionController)GameApp.GameGui.GetUI(EUiPanel.BuildFunction);
        // A frame runs before and after the click, so the menu is live when clicked and the screen
        // it opens has run before the test reads it.
        GameRun.Frame();
        GameRun.Click(button(menu));
        GameRun.Frame();
    }

    static void PutDown(EUiPanel screen)
    {
        // The tap also left the building chosen with its menu and arrows open; saving its location
        // and closing both returns the town to its usual state for the next test.
        GameApp.GameGui.CloseUI(screen);
        GameApp.GameGui.OnSaveFacilityNewLocation();
        GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
        GameApp.GameGui.CloseUI(EUiPanel.Arrows);
    }

    // The laboratory tapped in the town, its Research button, the orc's icon and the research button start the
    // orc's research for its cost (Research 143); a second one waits until the first is done.
    [Fact]
    public void ResearchStartsForItsCostAndASecondOneWaits()
    {
        Laboratory lab = Own<Laboratory>(EBuildingType.Laboratory);
        Assert.False(lab.IsResearching);
        MonsterTemplate orc = GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, Town);
        // Tops up the upgrade currency only when short, so the research is affordable whatever
        // earlier tests spent.
        if (Town.GetResourcesNumber(orc.UpgradeCurrencyType) < orc.UpgradeCosts)
            Town.AddResources(orc.UpgradeCurrencyType, orc.UpgradeCosts, false);
        int gold = Town.GetResourcesNumber(orc.UpgradeCurrencyType);
        int m = mRun.Mark();
        // The finally block closes the screens even when a click throws, so the shared game is not
        // left with them open.
        try
        {
            TapAndChoose(lab, menu => menu.Research);
            ResearchController screen = (ResearchController)GameApp.GameGui.GetUI(EUiPanel.Research);
            // The orc's icon is picked by a name ending in "Orc"; First throws when the screen
            // shows none.
            GameRun.Click(screen.GetComponentsInChildren<ResearchMonsterIcon>().First(i => i.name.EndsWith("Orc")).ButtonIcon);
            GameRun.Frame();
            GameRun.Click(screen.mResearchMonsterInfo.ButtonResearch);
        }
        finally
        {
            PutDown(EUiPanel.Research);
        }
        // The mark was taken before the taps, so this is the request the Research button sent.
        Research.request research = mRun.WaitForRequest<Research.request>(143, m);
        Assert.Equal(lab.FacilityId, research.ubid);
        Assert.Equal(1, research.main_type);
        Assert.Equal((int)EMonsterType.Orc, research.sub_type);
        Assert.Equal(gold - orc.UpgradeCosts, Town.GetResourcesNumber(orc.UpgradeCurrencyType));
        Assert.True(lab.IsResearching);

        // Gold is read again after the first charge, so any charge by the second start would show
        // as a difference.
        gold = Town.GetResourcesNumber(orc.UpgradeCurrencyType);
        lab.LevelUpStart(GameWorld.GetMonsterTemplateByType(EMonsterType.Gnoll, Town));
        Assert.Equal(gold, Town.GetResourcesNumber(orc.UpgradeCurrencyType));
        Assert.Same(orc, lab.CurrentLevelUpMonster);
    }

    [Fact]
    public void FillingTheManaNowPaysCrystalsAndTellsTheServer()
    {
        MagicRoom room = Own<MagicRoom>(EBuildingType.MagicRoom);
        // Waits up to 5 for the room to fill; spending one point afterwards leaves it exactly one
        // short, so FinishNow has something to fill.
        Assert.True(GameRun.RunUntil(() => room.PointNumber == room.PointMaxNumber, 5));
        Assert.True(Town.ReductResources(ECurrencyType.Point, 1));
        int crystal = Town.GetResourcesNumber(ECurrencyType.Crystal);
        int m = mRun.Mark();
        room.FinishNow();
        ConfirmCrystal();
        FillMagic.request fill = mRun.WaitForRequest<FillMagic.request>(153, m);
        Assert.Equal(room.PointMaxNumber, room.PointNumber);
        // The crystals charged are whatever the request states, at least one, and the town and the
        // checksum must both drop by that same amount.
        Assert.True(fill.crystal >= 1);
        Assert.Equal(crystal - fill.crystal, Town.GetResourcesNumber(ECurrencyType.Crystal));
        Assert.Equal(crystal - fill.crystal, fill.checksum.crystal);
    }

    [Fact]
    public void ManaComesBackAPointARecoveryPeriod()
    {
        MagicRoom room = Own<MagicRoom>(EBuildingType.MagicRoom);
        Assert.True(GameRun.RunUntil(() => room.PointNumber == room.PointMaxNumber, 5));
        // A condition that is never true makes RunUntil simply run out its 0.5 limit.
        GameRun.RunUntil(() => false, 0.5);
        Assert.True(Town.ReductResources(ECurrencyType.Point, 1));
        // One recovery period has passed since the point was spent.
        room.PointStartTime = GameApp.GameSystemTime - room.PointRecoverTime;
        // Captured after backdating. For example, with GameSystemTime 1000 and a period of 60,
        // start is 940 and the request must carry start_ts 1000 and the full point count.
        int start = room.PointStartTime;
        int m = mRun.Mark();
        FinishMagic.request finish = mRun.WaitForRequest<FinishMagic.request>(152, m);
        Assert.Equal(room.PointMaxNumber, finish.point);
        Assert.Equal(start + room.PointRecoverTime, finish.start_ts);
    }

    // The sentry room tapped in the town, its Station button and the ghost's icon on the station screen move the
    // ghost from the town into the room (StationSentry 162).
    [Fact]
    public void StationingAMonsterMovesItFromTheTownToTheSentryRoom()
    {
        SentryRoom sentry = Own<SentryRoom>(EBuildingType.SentryRoom);
        // One ghost, so the station screen has a ghost icon to click and its whole count can be
        // checked moving.
        Town.Monsters[EMonsterType.Ghost] = 1;
        int m = mRun.Mark();
        try
        {
            TapAndChoose(sentry, menu => menu.Station);
            MonsterStationController screen = (MonsterStationController)GameApp.GameGui.GetUI(EUiPanel.MonsterStation);
            // Skips the screen's template icon MyMonsterIconModel and any icon with no monster
            // template, and keeps the ghost's.
            GameRun.Click(screen.GetComponentsInChildren<MonsterStationIcon>()
                .First(i => i != screen.MyMonsterIconModel && i.mMonsterTemplate != null && i.mMonsterTemplate.MonsterType == EMonsterType.Ghost).ButtonIcon);
        }
        finally
        {
            PutDown(EUiPanel.MonsterStation);
        }
        StationSentry.request station = mRun.WaitForRequest<StationSentry.request>(162, m);
        // The whole count moves: the town loses the ghost's key and the room holds exactly 1.
        Assert.False(Town.Monsters.ContainsKey(EMonsterType.Ghost));
        Assert.Equal(1, sentry.mMonsters[EMonsterType.Ghost]);
        Assert.Equal(sentry.FacilityId, station.ubid);
        Assert.Contains(station.troops, troop => troop.troop_type == (int)EMonsterType.Ghost && troop.amount == 1);
    }

    /// <summary>The server's summon prices (QuerySummonConf 332, asked as the summon button asks; a normal summon costs 10
    /// crystals), the summon screen that its answer opens closed again.</summary>
    static void SetSummonCosts()
    {
        // Once the normal price is known the query is skipped, so only the first summon test in a
        // run pays for the round trip.
        if (CommonSettings.HeroSummons.ContainsKey(ESummonType.Normal))
            return;
        GameApp.HeroSystem.QuerySummonAnimationInfo();
        // The answer opens the summon screen; waiting up to 10 for it means the prices are set
        // before the screen is closed.
        Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.HeroSummon), 10));
        GameApp.GameGui.CloseUI(EUiPanel.HeroSummon);
    }

    [Fact]
    public void SummoningChargesTheCostAndTellsTheServer()
    {
        SetSummonCosts();
        int crystal = Town.GetResourcesNumber(ECurrencyType.Crystal);
        bool answered = false;
        int m = mRun.Mark();
        // The callback only records that the answer arrived; the request is checked as soon as it
        // is sent.
        GameApp.HeroSystem.SendSummonHero((int)ESummonType.Normal, 1, (awards, heroes) => answered = true);
        SummonHero.request summon = mRun.WaitForRequest<SummonHero.request>(155, m);
        Assert.Equal((int)ESummonType.Normal, summon.type);
        Assert.Equal(1, summon.subtype);
        // The checksum already carries the crystals left after the 10 are paid, before any answer
        // comes back.
        Assert.Equal(crystal - 10, summon.checksum.crystal);
        Assert.True(GameRun.RunUntil(() => answered, 10));
        Assert.Equal(crystal - 10, Town.GetResourcesNumber(ECurrencyType.Crystal));
    }

    [Fact]
    public void TheTenSummonCostsNineSinglesAndTheFreeOneNothing()
    {
        SetSummonCosts();
        int crystal = Town.GetResourcesNumber(ECurrencyType.Crystal);
        bool answered = false;
        // Subtype 3 is the ten summon here. For example, 500 crystals become 410, nine singles'
        // worth.
        GameApp.HeroSystem.SendSummonHero((int)ESummonType.Normal, 3, (awards, heroes) => answered = true);
        Assert.True(GameRun.RunUntil(() => answered, 10));
        Assert.Equal(crystal - 90, Town.GetResourcesNumber(ECurrencyType.Crystal));
        answered = false;
        // Subtype 2 is the free summon: after it the count must still be the 410 of the example.
        GameApp.HeroSystem.SendSummonHero((int)ESummonType.Normal, 2, (awards, heroes) => answered = true);
        Assert.True(GameRun.RunUntil(() => answered, 10));
        Assert.Equal(crystal - 90, Town.GetResourcesNumber(ECurrencyType.Crystal));
    }

    [Fact]
    public void TheSummonsGiftsAreAddedUpAndTheHeroesHandedToTheScreen()
    {
        SetSummonCosts();
        List<SummonAward> awards = null;
        List<EHeroType> heroes = null;
        // The request goes out, but the reply is built and handed in before the server's own
        // answer arrives.
        GameApp.HeroSystem.SendSummonHero((int)ESummonType.Normal, 1, (a, h) => { awards = a; heroes = h; });
        int crystal = Town.GetResourcesNumber(ECurrencyType.Crystal);
        SummonHero.response reply = new SummonHero.response();
        reply.gifts = new List<common.GiftReward>
        {
            new common.GiftReward { type = (int)ECurrencyType.Crystal, amount = 30 },
            new common.GiftReward { type = (int)ECurrencyType.Crystal, amount = 20 },
            new common.GiftReward { type = (int)ECurrencyType.Hero, amount = (int)EHeroType.Yeti }
        };
        // The two crystal gifts are summed, 30 + 20 = 50. The hero gift's amount carries the hero
        // type, which comes out as the one hero in the list.
        GameApp.HeroSystem.OnSC_SummonHero(reply);
        Assert.Equal(3, awards.Count);
        Assert.Equal(new List<EHeroType> { EHeroType.Yeti }, heroes);
        Assert.Equal(crystal + 50, Town.GetResourcesNumber(ECurrencyType.Crystal));
        // The server's own answer to the request comes after: it is not counted again.
        GameRun.RunUntil(() => false, 1);
        Assert.Equal(crystal + 50, Town.GetResourcesNumber(ECurrencyType.Crystal));
    }

    [Fact]
    public void UnlockingAHeroTakesItsPiecesAndItCanBeStationedOnTheThrone()
    {
        MonsterTemplate alien = MonsterTemplate.HeroDic[EHeroType.Alien][1];
        // Adds the recruit price in pieces, so the unlock is affordable whatever the town held.
        Town.AddResources(ECurrencyType.HeroPiece, alien.ExtendTemplate.RecruitPiece, false);
        int pieces = Town.GetResourcesNumber(ECurrencyType.HeroPiece);
        XTable table = new XTable();
        // The panel learns which hero to show from HeroId in the table it is opened with.
        table["HeroId"] = alien.TemplateID;
        GameApp.GameGui.OpenUI(EUiPanel.NewHero, table);
        GameRun.RunUntil(() => true, 1);
        NewHeroController panel = (NewHeroController)GameApp.GameGui.GetUI(EUiPanel.NewHero);
        int m = mRun.Mark();
        // Tapping unlock must close the panel, send the hero and its piece price, and take those
        // pieces from the town.
        Tap(panel.ButtonUnlock);
        UnlockHero.request unlock = mRun.WaitForRequest<UnlockHero.request>(154, m);
        Assert.False(GameApp.GameGui.IsOpenUi(EUiPanel.NewHero));
        Assert.Equal((int)EHeroType.Alien, unlock.hero_type);
        Assert.Equal(alien.ExtendTemplate.RecruitPiece, unlock.hero_piece);
        Assert.Equal(pieces - alien.ExtendTemplate.RecruitPiece, Town.GetResourcesNumber(ECurrencyType.HeroPiece));
        Hero hero = Town.Heroes[EHeroType.Alien];

        HeroThrone throne = Own<HeroThrone>(EBuildingType.HeroThrone);
        // SendStationedHero is given only the hero type, and the request must name the throne's
        // id, so the throne is made the chosen facility for the call and unchosen in finally.
        GameApp.GameGui.ChoisedFacility = throne;
        try
        {
            Assert.True(throne.StationHero(EHeroType.Alien));
            m = mRun.Mark();
            GameApp.GameWorld.SendStationedHero((int)hero.mMonsterTemplate.MonsterType);
            StationedHero.request station = mRun.WaitForRequest<StationedHero.request>(160, m);
            Assert.Equal(throne.FacilityId, station.ubid);
            Assert.Equal((int)EHeroType.Alien, station.hero_type);
            Assert.Same(hero, throne.mStationHero);
            Assert.Equal(throne.FacilityId, hero.ThroneId);
        }
        finally
        {
            GameApp.GameGui.ChoisedFacility = null;
        }
    }

    [Fact]
    public void DevouringAPotionTakesItAndGivesTheHeroExperience()
    {
        Hero hero = Town.RecruitHero(EHeroType.Boar, false);
        int item = CommonSettings.HeroConfigs.Upgrade1ItemID;
        int cost = GameApp.HeroSystem.GetUpgradeCost(EDevourType.Normal);
        int exp = GameApp.HeroSystem.GetUpgradeExp(EDevourType.Normal);
        // Exactly one devour's cost of the upgrade item is added, so the button can pay for it.
        GameApp.ItemSystem.AddItem(item, cost, false);
        int items = GameApp.ItemSystem.GetItemCount(item);
        int used = GameApp.HeroSystem.UsedHeroUpgradeCount;
        GameApp.GameGui.OpenUI(EUiPanel.Hero, new XTable(), hero);
        try
        {
            HeroController panel = (HeroController)GameApp.GameGui.GetUI(EUiPanel.Hero);
            int m = mRun.Mark();
            Tap(panel.ButtonExpAdd_1);
            DevourHero.request devour = mRun.WaitForRequest<DevourHero.request>(157, m);
            Assert.Equal((int)EHeroType.Boar, devour.hero_type);
            Assert.Equal((int)EDevourType.Normal, devour.type);
            // Waits up to 10 for the answer, seen as UsedHeroUpgradeCount rising by one.
            Assert.True(GameRun.RunUntil(() => GameApp.HeroSystem.UsedHeroUpgradeCount == used + 1, 10));
            Assert.Equal(items - cost, GameApp.ItemSystem.GetItemCount(item));
            // The check accepts either a level-up or exactly one devour's experience, since this
            // devour might be enough for a level.
            Assert.True(hero.mMonsterTemplate.Level > 1 || hero.mExperience == exp);
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.Hero);
        }
    }

    [Fact]
    public void AHeroAtItsStagesTopLevelEvolvesForItsPriceAndFinishesNowForCrystals()
    {
        Hero hero = Town.RecruitHero(EHeroType.Centaur, false);
        // The large experience takes the hero to its stage's top level, where its evolution state
        // reads Ready once the price is there.
        hero.AddExp(1000000);
        HeroEvolution evolution = CommonSettings.HeroEvolutions[hero.EvolutionLevel];
        Town.AddResources(evolution.CurrencyType, evolution.Price, false);
        Assert.Equal(EHeroEvolutionStateType.Ready, hero.GetEvolutionState());
        int level = hero.mMonsterTemplate.Level;
        int price = Town.GetResourcesNumber(evolution.CurrencyType);
        GameApp.GameGui.OpenUI(EUiPanel.Hero, new XTable(), hero);
        try
        {
            HeroController panel = (HeroController)GameApp.GameGui.GetUI(EUiPanel.Hero);
            int m = mRun.Mark();
            Tap(panel.ButtonEvolution);
            EvolutionHero.request evolve = mRun.WaitForRequest<EvolutionHero.request>(156, m);
            Assert.Equal((int)EHeroType.Centaur, evolve.hero_type);
            Assert.Equal(EHeroEvolutionStateType.Evolutioning, hero.GetEvolutionState());
            Assert.Equal(price - evolution.Price, Town.GetResourcesNumber(evolution.CurrencyType));

            int crystal = Town.GetResourcesNumber(ECurrencyType.Crystal);
            // The crystal cost is worked out from the time left before tapping, so it matches what
            // the finish-now tap charges.
            int cost = GameWorld.TimeCostCrystal(hero.GetEvolutionTimeLeft());
            m = mRun.Mark();
            Tap(panel.ButtonFinishEvolutioning);
            ConfirmCrystal();
            FinishnowEvolution.request finish = mRun.WaitForRequest<FinishnowEvolution.request>(148, m);
            Assert.Equal((int)EHeroType.Centaur, finish.hero_type);
            // Finishing now completes the evolution at once, raising the level by one.
            Assert.Equal(level + 1, hero.mMonsterTemplate.Level);
            Assert.Equal(crystal - cost, Town.GetResourcesNumber(ECurrencyType.Crystal));
        }
        finally
        {
            GameApp.GameGui.CloseUI(EUiPanel.Hero);
        }
    }

    [Fact]
    public void TheArmyScreenClosesByItsCloseButton()
    {
        GameGui gui = GameApp.GameGui;
        GameRun.TownOnTop();
        // Opens the army screen through the main menu's button, as the player does.
        GameRun.Click(((MainMenuController)gui.GetUI(EUiPanel.MainMenu)).ButtonBattlePrepare);
        try
        {
            Assert.True(gui.IsOpenUi(EUiPanel.BattlePrepare));
            GameRun.Click(((BattlePrepareController)gui.GetUI(EUiPanel.BattlePrepare)).ButtonClose);
            Assert.False(gui.IsOpenUi(EUiPanel.BattlePrepare));
        }
        finally
        {
            // Closes it again when the close button failed, so later tests find the town on top.
            gui.CloseUI(EUiPanel.BattlePrepare);
        }
    }
}
