using System.Collections.Generic;
using Sproto;
using SprotoType;
using Xunit;

// PvP (the search pays, matches and enters the enemy town; Next leaves it for another match), the fight (the units
// put down by taps on the battlefield fight through the stages, the settlement's result goes to the server) and the record
// (the battle's record decodes back to its kind and town).
// The server stand-in answers Match with the player's own town, so the enemy town is the player's town loaded again.
[Collection("game")]
public class BattleTests
{
    readonly GameRun mRun;

    public BattleTests(GameRun run)
    {
        mRun = run;
    }

    /// <summary>What PveMenu SureFind and MainMenu SureSearchTarget open: the Curtain with BattleType 1.</summary>
    Town Search(out int mark)
    {
        XTable search = new XTable();
        search["BattleType"] = 1;
        mark = mRun.Mark();
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, search);
        mRun.WaitForRequest<SprotoTypeBase>(Protocol.Match.Tag, mark);
        Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.Combat), 10));
        return GameApp.GameWorld.CurrentTown;
    }

    [Fact]
    public void SearchPaysGoldAndEntersTheMatchedTownAndNextLeavesItForAnotherMatch()
    {
        GameGui gui = GameApp.GameGui;
        BattleSystem battle = GameApp.BattleSystem;
        Town home = GameApp.GameWorld.PlayerTown;
        int cost = GameWorld.FindMachCost(home.PalaceLevel);
        int gold = home.GetResourcesNumber(ECurrencyType.Gold);
        try
        {
            int mark;
            Town enemy = Search(out mark);

            Assert.NotSame(home, enemy);
            Assert.Equal(gold - cost, home.GetResourcesNumber(ECurrencyType.Gold));
            Assert.Equal(BattleStageNames.Ready, battle.CurrentStage.Name);
            Assert.Equal(EBattleType.Online, battle.Context.Settlement.BattleType);
            Assert.Same(home, battle.Context.MyTown);

            // Combat's Next before the fight: the castle is left and the next opponent is matched.
            CombatController combat = Assert.IsType<CombatController>(gui.GetUI(EUiPanel.Combat));
            mark = mRun.Mark();
            combat.ButtonNext.gameObject.SendMessage("OnClick");
            LeaveCastle.request leave = mRun.WaitForRequest<LeaveCastle.request>(Protocol.LeaveCastle.Tag, mark);
            Assert.Equal(enemy.PlayerId, leave.uid);
            Assert.False(battle.Context.IsStarted);
            mRun.WaitForRequest<SprotoTypeBase>(Protocol.Match.Tag, mark);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat) && GameApp.GameWorld.CurrentTown != enemy, 10));
            Assert.Equal(BattleStageNames.Ready, battle.CurrentStage.Name);
            Assert.Equal(gold - 2 * cost, home.GetResourcesNumber(ECurrencyType.Gold));
        }
        finally
        {
            GameRun.GoHome();
        }
    }

    // The fight's mana is the magic room's (the combat screen's points, which a cast spends).
    [Fact]
    public void TheBattleStartsWithTheMagicRoomsMana()
    {
        Town home = GameApp.GameWorld.PlayerTown;
        if (home.MagicRoom == null)
            home.AddFacilityFromMailGift(256 + (int)EBuildingType.MagicRoom);
        MagicRoom room = home.MagicRoom;
        Assert.True(GameRun.RunUntil(() => room.PointNumber > 0, 5));
        try
        {
            int mark;
            Search(out mark);
            Assert.Equal(room.PointNumber, GameApp.BattleSystem.Context.Settlement.MagicPoints);
        }
        finally
        {
            GameRun.GoHome();
        }
    }

    [Fact]
    public void TheRecordOfABattleDecodesBackToItsKindAndTown()
    {
        BattleSystem battle = GameApp.BattleSystem;
        try
        {
            int mark;
            Town enemy = Search(out mark);
            battle.ExitBattle();

            Assert.True(battle.Recorder.IsRecordOver);
            string record = battle.Recorder.Result;
            Assert.StartsWith(battle.Recorder.RecordVersion, record);
            BattlePlayer player = new BattlePlayer();
            Assert.True(player.Load(record));
            Assert.Equal(EBattleType.Online, player.BattleType);
            SCTOWN town = Town.GetSCTownByXTable(XDataExchange.Lua.GetTable(player.TownText));
            Assert.Equal(enemy.PlayerId, town.PlayerId);
            Assert.Equal(enemy.Facilities.Count, town.Facilities.Count);

        }
        finally
        {
            GameRun.GoHome();
        }
    }

    [Fact]
    public void UnitsPutDownByTapsRazeTheTownAndTheResultCountsIt()
    {
        BattleSystem battle = GameApp.BattleSystem;
        Town home = GameApp.GameWorld.PlayerTown;
        home.Monsters[EMonsterType.Orc] = 4;   // the army: four orcs
        try
        {
            int mark;
            Search(out mark);
            BattleSettlement settlement = battle.Context.Settlement;
            MonsterTemplate orc = GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, home);
            GameRun.Frame();
            GameRun.PutDownUnits(4);
            Assert.Equal(BattleStageNames.Fight, battle.CurrentStage.Name);
            Assert.Equal(0, settlement.ExpeditionsArmy[ECombatUnitType.Monster][orc.TemplateID].Count);

            // The orcs strike over frames until the palace falls and the town is razed; the end screen then counts
            // the result and sends it.
            mark = mRun.Mark();
            Assert.True(GameRun.RunUntil(() => battle.CurrentStage.Name == BattleStageNames.Finish, 90));
            Assert.True(battle.IsEnemyPalaceDestroyed);
            Assert.Equal(3, settlement.StarGrade);
            mRun.WaitForRequest<EndWar.request>(Protocol.EndWar.Tag, mark);
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.CombatEnd));
            Replay replay = GameApp.ReplaySystem.mCurrentReplay;
            Assert.Contains(orc.TemplateID + "", replay.AttackUnits);
            Assert.Equal(100, replay.DestroyPercent);
            Assert.Equal(3, replay.Star);
        }
        finally
        {
            home.Monsters.Remove(EMonsterType.Orc);
            GameRun.GoHome();
        }
    }

    /// <summary>A hero's model carries no attack class: each hero kind gets its own by name, those kept in a
    /// namespace of their own too.</summary>
    [Fact]
    public void EveryHeroKindGetsItsOwnAttackClass()
    {
        List<Monster> made = new List<Monster>();
        try
        {
            int mark;
            Search(out mark);
            foreach (KeyValuePair<EHeroType, Dictionary<int, MonsterTemplate>> hero in MonsterTemplate.HeroDic)
            {
                MonsterTemplate template = new List<MonsterTemplate>(hero.Value.Values)[0];
                Monster monster = Monster.Create(template, BattleUnitSide.SideB, CommonSettings.MonsterPosz);
                made.Add(monster);
                HeroAttack attack = monster.GetComponent<HeroAttack>();
                Assert.True(attack != null && attack.GetType() != typeof(HeroAttack), hero.Key + " has no attack class");
            }
        }
        finally
        {
            foreach (Monster monster in made)
                UnityEngine.Object.Destroy(monster.gameObject);
            GameRun.GoHome();
        }
    }

    /// <summary>A hero killed during its skill's wind-up (the missile hero's 1.8 s) stays stopped: its AI and movement are
    /// not turned back on when the wind-up ends.</summary>
    [Fact]
    public void AHeroKilledDuringItsSkillsWindUpStaysStopped()
    {
        Monster hero = null;
        try
        {
            int mark;
            Search(out mark);
            hero = Monster.Create(new List<MonsterTemplate>(MonsterTemplate.HeroDic[EHeroType.Teddy].Values)[0], BattleUnitSide.SideB, CommonSettings.MonsterPosz);
            GameRun.Frame();
            GameApp.BattleSystem.CheckSkillTypeAndAddSkill(hero, 2);
            float cast = UnityEngine.Time.time;
            GameRun.RunUntil(() => UnityEngine.Time.time - cast > 1.2f, 10);
            AttackTarget target = hero.AttackTargetComp;
            target.CastDamage(new Damage { PhysicalDamage = target.Health + target.PhysicalDefense + 1000, DeathAnim = "Death1" });
            Assert.True(target.Health <= 0);
            GameRun.RunUntil(() => UnityEngine.Time.time - cast > 2f, 10);
            Assert.False(hero.AIAgentComp.enabled);
            Assert.False(hero.MovementAgentComp.enabled);
        }
        finally
        {
            if (hero != null)
                UnityEngine.Object.Destroy(hero.gameObject);
            GameRun.GoHome();
        }
    }

    /// <summary>A hit smaller than the unit's shield (its extra health) is taken by the shield alone: health stays.</summary>
    [Fact]
    public void AHitSmallerThanTheShieldLeavesHealthAsItIs()
    {
        try
        {
            int mark;
            Town town = Search(out mark);
            AttackTarget palace = town.Palace.GameObject.GetComponent<AttackTarget>();
            palace.Health = palace.HealthMax - 100;
            palace.ExtraHealth = 50;
            palace.CastDamage(new Damage { PhysicalDamage = palace.PhysicalDefense + 20, DeathAnim = "Death1" });
            Assert.Equal(palace.HealthMax - 100, palace.Health);
            Assert.Equal(30, palace.ExtraHealth);
        }
        finally
        {
            GameRun.GoHome();
        }
    }

    /// <summary>A heal-blocking buff (the cannon's follow-up) lasts its time: the unit can be healed again after it.</summary>
    [Fact]
    public void AUnitMadeUnhealableCanBeHealedAgainWhenTheBuffEnds()
    {
        Monster orc = null;
        try
        {
            int mark;
            Search(out mark);
            orc = Monster.Create(GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, GameApp.GameWorld.PlayerTown), BattleUnitSide.SideA, CommonSettings.MonsterPosz);
            GameRun.Frame();
            AttackTarget target = orc.GetComponent<AttackTarget>();
            target.gameObject.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.CanNotBeCure, 1f, target);
            Assert.False(target.battleUnit.canBeCure);
            Assert.True(GameRun.RunUntil(() => target.battleUnit.canBeCure, 5));
        }
        finally
        {
            if (orc != null)
                UnityEngine.Object.Destroy(orc.gameObject);
            GameRun.GoHome();
        }
    }

    /// <summary>A spell's hit smaller than a unit's shield is taken by the shield: the unit's health stays.</summary>
    [Fact]
    public void ASpellsHitSmallerThanTheShieldLeavesTheHealth()
    {
        Monster orc = null;
        UnityEngine.GameObject spell = null;
        try
        {
            int mark;
            Search(out mark);
            orc = Monster.Create(GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, GameApp.GameWorld.PlayerTown), BattleUnitSide.SideB, CommonSettings.MonsterPosz);
            GameRun.Frame();
            AttackTarget target = orc.GetComponent<AttackTarget>();
            target.Health = target.HealthMax - 100;
            target.ExtraHealth = 500;
            spell = new UnityEngine.GameObject("Spell");
            spell.AddComponent<Magic>().CastDamage(target, 50);
            Assert.Equal(target.HealthMax - 100, target.Health);
            Assert.Equal(450, target.ExtraHealth);
        }
        finally
        {
            if (orc != null)
                UnityEngine.Object.Destroy(orc.gameObject);
            if (spell != null)
                UnityEngine.Object.Destroy(spell);
            GameRun.GoHome();
        }
    }
}
