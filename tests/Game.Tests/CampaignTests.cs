using System.Linq;
using SprotoType;
using Xunit;

// J42 (a campaign level: the level screen's Battle enters the level's battle through the Curtain, StartPve goes at the
// start and EndPve with the new progress at the end; without an army or a heart it is refused) and J41 (a consumable
// used from the Combat screen's item panel: UseItem to the server, its magic points, its units sent once).
[Collection("game")]
public class CampaignTests
{
    const int AttackLevel = 4;          // level 2-2: an attack on NPC castle 1 (1-2 is held by the guide)
    const int OrcBand = 20001;          // the consumable that brings five orcs and one magic point

    readonly GameRun mRun;

    public CampaignTests(GameRun run)
    {
        mRun = run;
    }

    /// <summary>What a tap on the level map opens: the level's screen; its Battle button tapped.</summary>
    static PveBattleController TapBattle(int templateId)
    {
        XTable level = new XTable();
        level["templateId"] = templateId;
        GameApp.GameGui.OpenUI(EUiPanel.PveBattle, level);
        PveBattleController screen = Assert.IsType<PveBattleController>(GameApp.GameGui.GetUI(EUiPanel.PveBattle));
        GameRun.Frame();
        EventDelegate.Execute(screen.ButtonBattle.onClick);
        return screen;
    }

    [Fact]
    public void AnAttackLevelStartsWithStartPveAndItsEndSendsTheNewProgress()
    {
        BattleSystem battle = GameApp.BattleSystem;
        Town home = GameApp.GameWorld.PlayerTown;
        NpcManager npc = home.mNpcManager;
        string progress = npc.GetProcessString();
        int big = npc.mBigLevelMax, small = npc.mSmallLevelMax, unbattle = npc.mCurrentUnbattleLevel;
        int shareMax = GameApp.ActivitiesSystem.SharePVEMaxId;
        NGController guide = GameApp.msInstance.GetNGController();
        bool guideAttackEnd = guide.mIsBattleAttackEnd;
        home.Monsters[EMonsterType.Orc] = 6;
        home.CountMonsterPopula();
        try
        {
            npc.InitNpcProcess("2,1");      // the levels up to 2-1 are cleared: 2-2 is the next one
            int mark = mRun.Mark();
            TapBattle(AttackLevel);
            StartPve.request start = mRun.WaitForRequest<StartPve.request>(Protocol.StartPve.Tag, mark);
            Assert.Equal(AttackLevel, start.pve_level);
            Assert.Equal((int)EBattleType.NpcAttack, start.mode);
            Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.Combat), 10));
            BattleSettlement settlement = battle.Context.Settlement;
            Assert.Equal(EBattleType.NpcAttack, settlement.BattleType);
            Assert.Same(npc.mTown, GameApp.GameWorld.CurrentTown);

            MonsterTemplate orc = GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, home);
            for (int i = 0; i < 6; i++)
                Assert.True(settlement.SendAUnit(ECombatUnitType.Monster, orc, 1));
            mark = mRun.Mark();
            Assert.True(GameRun.RunUntil(() => battle.CurrentStage.Name == BattleStageNames.Finish, 90));
            EndPve.request end = mRun.WaitForRequest<EndPve.request>(Protocol.EndPve.Tag, mark);
            Assert.True(settlement.StarGrade > 0);
            Assert.Equal(settlement.StarGrade, npc.GetStar(2, 2));
            Assert.Equal(npc.GetProcessString(), end.pve);
        }
        finally
        {
            home.Monsters.Remove(EMonsterType.Orc);
            home.CountMonsterPopula();
            npc.InitNpcProcess(progress);
            npc.mBigLevelMax = big;
            npc.mSmallLevelMax = small;
            npc.mCurrentUnbattleLevel = unbattle;
            GameApp.ActivitiesSystem.SharePVEMaxId = shareMax;
            guide.mIsBattleAttackEnd = guideAttackEnd;
            GameApp.GameGui.CloseUI(EUiPanel.PveBattle);
            GameRun.GoHome();
        }
    }

    [Fact]
    public void ALevelIsRefusedWithoutAnArmyOrAHeart()
    {
        GameGui gui = GameApp.GameGui;
        Town home = GameApp.GameWorld.PlayerTown;
        var monsters = home.Monsters.ToList();
        int hearts = home.HeartNumber, heartStart = home.HeartStartTime;
        try
        {
            home.Monsters.Clear();
            home.CountMonsterPopula();
            Assert.Empty(home.GetBattleHero());
            TapBattle(AttackLevel);
            Assert.True(gui.IsOpenUi(EUiPanel.WindowNoMonster));
            gui.CloseUI(EUiPanel.WindowNoMonster);

            home.Monsters[EMonsterType.Orc] = 1;
            home.CountMonsterPopula();
            home.HeartNumber = 0;
            home.HeartStartTime = GameApp.GameSystemTime;   // no heart comes back meanwhile
            TapBattle(AttackLevel);
            Assert.True(gui.IsOpenUi(EUiPanel.WindowGetEnergy));
            Assert.False(gui.IsOpenUi(EUiPanel.Curtain));
            Assert.Null(GameApp.BattleSystem.CurrentStage);
        }
        finally
        {
            home.Monsters.Clear();
            foreach (var pair in monsters)
                home.Monsters[pair.Key] = pair.Value;
            home.CountMonsterPopula();
            home.HeartNumber = hearts;
            home.HeartStartTime = heartStart;
            gui.CloseUI(EUiPanel.WindowGetEnergy);
            gui.CloseUI(EUiPanel.WindowNoMonster);
            gui.CloseUI(EUiPanel.PveBattle);
        }
    }

    [Fact]
    public void AConsumableUsedInBattleIsSentAndBringsItsUnitsOnce()
    {
        GameGui gui = GameApp.GameGui;
        Town home = GameApp.GameWorld.PlayerTown;
        home.Monsters[EMonsterType.Orc] = 1;
        home.CountMonsterPopula();
        Item had = GameApp.ItemSystem.GetItem(OrcBand);
        int bands = had == null ? 0 : had.mCount;
        GameApp.ItemSystem.AddItem(OrcBand, 1, false);
        try
        {
            int mark = mRun.Mark();
            TapBattle(AttackLevel);
            mRun.WaitForRequest<StartPve.request>(Protocol.StartPve.Tag, mark);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat), 10));
            BattleSettlement settlement = GameApp.BattleSystem.Context.Settlement;

            // The Combat screen's item button opens the panel; the band's Use button uses it.
            CombatController combat = Assert.IsType<CombatController>(gui.GetUI(EUiPanel.Combat));
            EventDelegate.Execute(combat.ButtonItem.onClick);
            CombatPlusController plus = Assert.IsType<CombatPlusController>(gui.GetUI(EUiPanel.CombatPlus));
            ItemIcon icon = plus.GetComponentsInChildren<ItemIcon>(true).First(i => i.gameObject.activeSelf && i.mItem.mItemId == OrcBand);
            GameRun.Frame();
            mark = mRun.Mark();
            GameRun.Click(icon.ButtonUse);
            UseItem.request use = mRun.WaitForRequest<UseItem.request>(Protocol.UseItem.Tag, mark);
            Assert.Equal(OrcBand, use.items[0].id);
            Assert.Equal(1, use.items[0].count);
            Assert.False(gui.IsOpenUi(EUiPanel.CombatPlus));
            Item left = GameApp.ItemSystem.GetItem(OrcBand);
            Assert.Equal(bands, left == null ? 0 : left.mCount);
            Assert.Equal(1, settlement.MagicPointAdd);
            Assert.True(settlement.ExpeditionsArmy[ECombatUnitType.Item].ContainsKey(OrcBand));

            // Its five orcs come the first time only.
            settlement.SendItem();
            settlement.SendItem();
            Assert.Equal(5, UnityEngine.Object.FindObjectsOfType(typeof(Monster)).Cast<Monster>().Count(m => m.isPropCreat));
        }
        finally
        {
            home.Monsters.Remove(EMonsterType.Orc);
            home.CountMonsterPopula();
            Item left = GameApp.ItemSystem.GetItem(OrcBand);
            if (left != null && left.mCount > bands)
                GameApp.ItemSystem.DeleteItem(OrcBand, left.mCount - bands);
            gui.CloseUI(EUiPanel.CombatPlus);
            gui.CloseUI(EUiPanel.PveBattle);
            GameRun.GoHome();
        }
    }
}
