using System.Linq;
using SprotoType;
using Xunit;

// A campaign level (tapped on the level map: the level screen's Battle enters the level's battle through the
// Curtain, StartPve goes at the start, units are put down by taps and EndPve goes with the new progress at the end,
// the chapter's star chest next;
// without an army or a heart it is refused; a defence level is fought in the player's town) and a consumable (
// used from the Combat screen's item panel: UseItem to the server, its magic points, its units sent once).
[Collection("game")]
public class CampaignTests
{
    const int AttackLevel = 5;          // level 2-2: an attack on NPC castle 1 (1-2 is held by the guide)
    const int OrcBand = 20001;          // the consumable that brings five orcs and one magic point

    readonly GameRun mRun;

    public CampaignTests(GameRun run)
    {
        mRun = run;
    }

    /// <summary>The main menu's Battle button opens the level map; once its camera has come to the level played next,
    /// the level's marker is tapped (the map takes taps as the guide's OpenPve step lets it), which opens the level's
    /// screen; its Battle button is tapped.</summary>
    static PveBattleController TapBattle(int templateId)
    {
        if (!GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu))
        {
            GameRun.TownOnTop();
            GameRun.Click(((MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu)).ButtonBattle);
        }
        Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu) && CameraMoveControl.Instance != null
            && CameraMoveControl.Instance.CameraStage == CameraMoveControl.CameraStatus.Near && !CameraMoveControl.Instance.IsCameraStatusChange, 10));
        PveLevelManager.Instances.StartRayHit();
        GameRun.Tap(PveLevelManager.Instances.LevelList[templateId]);
        Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.PveBattle), 5));
        PveBattleController screen = Assert.IsType<PveBattleController>(GameApp.GameGui.GetUI(EUiPanel.PveBattle));
        Assert.Equal(templateId, screen.Attribute.Int("templateId"));
        GameRun.Frame();
        EventDelegate.Execute(screen.ButtonBattle.onClick);
        return screen;
    }

    /// <summary>The campaign cleared up to 2-1 (2-2 is the next level); the returned action gives back what it was.</summary>
    static System.Action ClearedTo21()
    {
        NpcManager npc = GameApp.GameWorld.PlayerTown.mNpcManager;
        string progress = npc.GetProcessString();
        int big = npc.mBigLevelMax, small = npc.mSmallLevelMax, unbattle = npc.mCurrentUnbattleLevel;
        npc.InitNpcProcess("2,1");
        return () =>
        {
            npc.InitNpcProcess(progress);
            npc.mBigLevelMax = big;
            npc.mSmallLevelMax = small;
            npc.mCurrentUnbattleLevel = unbattle;
        };
    }

    /// <summary>Back from the level map to the town by the map's home button (a battle is left first).</summary>
    static void LeaveMap()
    {
        GameRun.GoHome();
        GameGui gui = GameApp.GameGui;
        if (gui.IsOpenUi(EUiPanel.PveMenu))
            GameRun.Click(((PveMenuController)gui.GetUI(EUiPanel.PveMenu)).ButtonBackHome);
        Assert.True(GameRun.RunUntil(() => !gui.IsOpenUi(EUiPanel.CurtainMap) && !PveLevelManager.Instances.PveLevel.activeSelf, 10));
        PveLevelManager.Instances.CloseRayHit();
    }

    [Fact]
    public void AnAttackLevelStartsWithStartPveAndItsEndSendsTheNewProgress()
    {
        BattleSystem battle = GameApp.BattleSystem;
        Town home = GameApp.GameWorld.PlayerTown;
        NpcManager npc = home.mNpcManager;
        int shareMax = GameApp.ActivitiesSystem.SharePVEMaxId;
        NGController guide = GameApp.msInstance.GetNGController();
        bool guideAttackEnd = guide.mIsBattleAttackEnd;
        home.Monsters[EMonsterType.Orc] = 6;
        home.CountMonsterPopula();
        System.Action progress = ClearedTo21();
        try
        {
            int mark = mRun.Mark();
            TapBattle(AttackLevel);
            StartPve.request start = mRun.WaitForRequest<StartPve.request>(Protocol.StartPve.Tag, mark);
            Assert.Equal(AttackLevel, start.pve_level);
            Assert.Equal((int)EBattleType.NpcAttack, start.mode);
            Assert.True(GameRun.RunUntil(() => GameApp.GameGui.IsOpenUi(EUiPanel.Combat), 10));
            BattleSettlement settlement = battle.Context.Settlement;
            Assert.Equal(EBattleType.NpcAttack, settlement.BattleType);
            Assert.Same(npc.mTown, GameApp.GameWorld.CurrentTown);

            GameRun.Frame();
            GameRun.PutDownUnits(6);
            mark = mRun.Mark();
            Assert.True(GameRun.RunUntil(() => battle.CurrentStage.Name == BattleStageNames.Finish, 90));
            EndPve.request end = mRun.WaitForRequest<EndPve.request>(Protocol.EndPve.Tag, mark);
            Assert.True(settlement.StarGrade > 0);
            Assert.Equal(settlement.StarGrade, npc.GetStar(2, 2));
            Assert.Equal(npc.GetProcessString(), end.pve);
            Assert.Equal(LevelType.Collect, LevelTemplate.GetTemplate(npc.mCurrentUnbattleLevel).LevelType);   // the chapter's chest
        }
        finally
        {
            home.Monsters.Remove(EMonsterType.Orc);
            home.CountMonsterPopula();
            progress();
            GameApp.ActivitiesSystem.SharePVEMaxId = shareMax;
            guide.mIsBattleAttackEnd = guideAttackEnd;
            GameApp.GameGui.CloseUI(EUiPanel.PveBattle);
            LeaveMap();
        }
    }

    [Fact]
    public void ALevelIsRefusedWithoutAnArmyOrAHeart()
    {
        GameGui gui = GameApp.GameGui;
        Town home = GameApp.GameWorld.PlayerTown;
        var monsters = home.Monsters.ToList();
        int hearts = home.HeartNumber, heartStart = home.HeartStartTime;
        System.Action progress = ClearedTo21();
        try
        {
            home.Monsters.Clear();
            home.CountMonsterPopula();
            Assert.Empty(home.GetBattleHero());
            TapBattle(AttackLevel);
            Assert.True(gui.IsOpenUi(EUiPanel.WindowNoMonster));
            gui.CloseUI(EUiPanel.WindowNoMonster);
            gui.CloseUI(EUiPanel.PveBattle);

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
            progress();
            gui.CloseUI(EUiPanel.WindowGetEnergy);
            gui.CloseUI(EUiPanel.WindowNoMonster);
            gui.CloseUI(EUiPanel.PveBattle);
            LeaveMap();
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
        System.Action progress = ClearedTo21();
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

            // The band's icon on the Combat screen, then a tap on the battlefield: its five orcs come, the first time
            // only.
            GameRun.Frame();
            GameRun.Click(combat.CombatButtonItemIconModel.ButtonIcon);
            GameRun.PutDownUnits(2);
            Assert.Equal(5, UnityEngine.Object.FindObjectsOfType(typeof(Monster)).Cast<Monster>().Count(m => m.isPropCreat));
        }
        finally
        {
            home.Monsters.Remove(EMonsterType.Orc);
            home.CountMonsterPopula();
            Item left = GameApp.ItemSystem.GetItem(OrcBand);
            if (left != null && left.mCount > bands)
                GameApp.ItemSystem.DeleteItem(OrcBand, left.mCount - bands);
            progress();
            gui.CloseUI(EUiPanel.CombatPlus);
            gui.CloseUI(EUiPanel.PveBattle);
            LeaveMap();
        }
    }

    /// <summary>A defence level (1-1, the level's troops come at the player's town) is fought in the player's town built
    /// again for battle, so the troops can hit it and the battle ends; Combat's Attack brings them, the end sends EndPve,
    /// and the end screen's home button goes back to the map with the town built again as home.</summary>
    [Fact]
    public void ADefenceLevelIsFoughtInTheTownBuiltForBattleWhichIsHomeAgainAfter()
    {
        GameGui gui = GameApp.GameGui;
        BattleSystem battle = GameApp.BattleSystem;
        Town home = GameApp.GameWorld.PlayerTown;
        System.Action progress = ClearedTo21();
        try
        {
            TapBattle(1);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.Combat) && !gui.IsOpenUi(EUiPanel.Curtain), 10));
            Assert.Equal(EBattleType.NpcDefense, battle.Context.Settlement.BattleType);
            Assert.Same(home, GameApp.GameWorld.CurrentTown);
            Assert.False(home.mIsControlAnimation);
            Assert.False(gui.IsOpenUi(EUiPanel.PveBattle));

            GameRun.Frame();
            GameRun.Click(((CombatController)gui.GetUI(EUiPanel.Combat)).ButtonAttack);
            int mark = mRun.Mark();
            Assert.True(GameRun.RunUntil(() => battle.CurrentStage.Name == BattleStageNames.Finish, 60));
            mRun.WaitForRequest<EndPve.request>(Protocol.EndPve.Tag, mark);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.CombatEnd), 10));
            GameRun.Frame();
            GameRun.Click(((CombatEndController)gui.GetUI(EUiPanel.CombatEnd)).ButtonGoHome);
            Assert.True(GameRun.RunUntil(() => gui.IsOpenUi(EUiPanel.PveMenu) && !gui.IsOpenUi(EUiPanel.Curtain), 10));
            Assert.Same(home, GameApp.GameWorld.CurrentTown);
            Assert.True(home.mIsControlAnimation);
        }
        finally
        {
            progress();
            gui.CloseUI(EUiPanel.PveBattle);
            LeaveMap();
        }
    }
}
