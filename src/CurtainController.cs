using System.Collections;
using UnityEngine;

/// <summary>
/// The cover shown while the scene changes between the town, a battle, a visit and a replay. Its
/// "BattleType" says what comes next: a battle (the enemy town is fetched first, then the battle
/// is entered and the Combat screen opens), a visit (the Visit screen), a replay (the Replay
/// screen), or the way back ("BackType": 1 the town, 2 the world map, 3 the domain map). The
/// change runs a frame after opening, so the opener finishes its own clean-up first; the cover
/// closes when the next screen is up.
/// </summary>
public class CurtainController : GuiController
{
    // Plain "BattleType" numbers the callers pass.
    private const int TypeSearch = 1;
    private const int TypeGoHome = 3;
    private const int TypeBattleEndHome = 4;
    private const int TypeReplay = 5;
    private const int TypeReplayCurrent = 8;
    private const int TypeTest = 9;
    private const int TypeVisit = 11;
    private const int TypeSamHero = 20;

    // "BackType" numbers.
    private const int BackTown = 1;
    private const int BackWorldMap = 2;
    private const int BackDomain = 3;

    private int mBattleType;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        mBattleType = Attribute.Int("BattleType");
        StartCoroutine(Change());
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    /// <summary>
    /// Back is taken by the cover while the scene changes.
    /// </summary>
    public override bool ReturnBack()
    {
        return true;
    }

    private IEnumerator Change()
    {
        yield return null;
        int type = mBattleType;
        bool wasInBattle = GameApp.BattleSystem.CurrentStage != null;
        LeaveBattle();
        LeaveTown();
        if (type == (int)EBattleType.GoHome || type == (int)BattleExpand.GoBackTypes.HomeIsland
            || type == (int)BattleExpand.GoBackTypes.ReplayHome || type == TypeGoHome || type == TypeBattleEndHome)
        {
            GoHome(Attribute.Contains("BackType") ? Attribute.Int("BackType") : BackTown, wasInBattle);
        }
        else if (type == (int)BattleExpand.GoBackTypes.Replay || type == TypeReplay || type == TypeReplayCurrent)
        {
            // ReplaySystem.Play sets both; after a battle mCurrentReplay is that battle's record.
            PlayReplay(GameApp.ReplaySystem.mCurrentReplay ?? GameApp.ReplaySystem.mPlayReplay);
        }
        else if (type == (int)EBattleType.VisitCity || type == (int)EBattleType.VisitMember || type == TypeVisit)
        {
            yield return StartCoroutine(Visit());
        }
        else if (type == (int)EPveBattleType.CastleIntrude)
        {
            yield return StartCoroutine(Challenge(GameApp.ActivitiesSystem.CastleIntrude.Challenge, EBattleType.CastleIntrude));
        }
        else if (type == (int)EPveBattleType.ChallengeJimHard || type == TypeTest)
        {
            yield return StartCoroutine(Challenge(GameApp.ActivitiesSystem.ChallengeJim.Challenge, EBattleType.ChallengeJim));
        }
        else if (type == (int)EPveBattleType.ChallengeWorldBoss)
        {
            yield return StartCoroutine(Challenge(GameApp.ActivitiesSystem.ChallengeWorldBoss.Challenge, EBattleType.WorldBoss));
        }
        else if (type == TypeSamHero)
        {
            yield return StartCoroutine(Challenge(GameApp.ActivitiesSystem.SamHeroTreasure.Challenge, EBattleType.ChallengeHeroSam));
        }
        else if (type == (int)EBattleType.GuildBattle)
        {
            int warId = Attribute.Int("WarId");
            int playerId = Attribute.Int("PlayerId");
            yield return StartCoroutine(Challenge(action => GameApp.GuildSystem.SearchPlayerTown(warId, playerId, action), EBattleType.DomainBattle));
        }
        else if (type == (int)EBattleType.AttackFriend)
        {
            int playerId = Attribute.Int("PlayerId");
            yield return StartCoroutine(Challenge(action => GameApp.GameWorld.SendAttackFriend(playerId, action), EBattleType.AttackFriend));
        }
        else if (type == (int)EBattleType.GuildInternalChallengeBuild)
        {
            // The challenge was accepted before: its town is already the enemy town.
            StartBattle(EBattleType.GuildInternalChallenge, GameApp.GameWorld.mEnemyTown, null);
        }
        else if (type == (int)EBattleType.NGBattle || type == (int)BattleType.eNGBattle)
        {
            StartNpcBattle(Attribute.Int("BattleId"), EBattleType.NGAttack);
        }
        else if (type == (int)BattleType.Npc)
        {
            StartNpcBattle(Attribute.Int("TemplateId"), EBattleType.NpcAttack);
        }
        else if (type == TypeSearch)
        {
            yield return StartCoroutine(Search());
        }
        else
        {
            Debug.LogError("Curtain: unknown BattleType " + type);
            GoHome(BackTown);
        }
    }

    /// <summary>
    /// An online attack: the next opponent, the given player, or the attacker of a defence log
    /// ("RevengeId"). A search costs gold; a chosen player has no "next" button.
    /// </summary>
    private IEnumerator Search()
    {
        int playerId = Attribute.Int("PlayerId");
        bool? found = null;
        if (Attribute.Contains("RevengeId"))
        {
            GameApp.GameWorld.SendRevenge(Attribute.Int("RevengeId"), playerId, ok => found = ok);
        }
        else if (playerId != 0)
        {
            GameApp.GameWorld.SendSearchAttack(playerId, ok => found = ok);
        }
        else
        {
            Town town = GameApp.GameWorld.PlayerTown;
            town.ReductResources(ECurrencyType.Gold, GameWorld.FindMachCost(town.PalaceLevel), "match");
            GameApp.GameWorld.SendSearchEnemy(ok => found = ok);
        }
        while (found == null)
        {
            yield return null;
        }
        if (!found.Value)
        {
            XTable table = new XTable();
            table["Type"] = 1;
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
            GoHome(BackWorldMap);
            yield break;
        }
        XTable combat = new XTable();
        if (playerId != 0)
        {
            combat["Type"] = 1;
        }
        StartBattle(EBattleType.Online, GameApp.GameWorld.mEnemyTown, combat);
    }

    private IEnumerator Visit()
    {
        bool? found = null;
        GameApp.GameWorld.SendVisitTown(Attribute.Int("PlayerId"), ok => found = ok);
        while (found == null)
        {
            yield return null;
        }
        if (!found.Value)
        {
            GoHome(BackTown);
            yield break;
        }
        GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.mEnemyTown);
        XTable visit = new XTable();
        visit["VisitType"] = Attribute.Int("VisitType");
        GameApp.GameGui.OpenUI(EUiPanel.Visit, visit);
        Finish();
    }

    /// <summary>
    /// Activity, guild and friend battles: the request asks for the town and calls back when it is
    /// the enemy town. Back on failure goes to the map (or the town) the battle was chosen from.
    /// </summary>
    private IEnumerator Challenge(System.Action<System.Action<bool>> request, EBattleType battleType)
    {
        bool? found = null;
        request(ok => found = ok);
        while (found == null)
        {
            yield return null;
        }
        if (!found.Value)
        {
            GoHome(battleType == EBattleType.DomainBattle ? BackDomain : battleType == EBattleType.AttackFriend ? BackTown : BackWorldMap);
            yield break;
        }
        StartBattle(battleType, GameApp.GameWorld.mEnemyTown, null);
    }

    /// <summary>
    /// A level of the world map (or the guide's first battle): an attack level is fought in the
    /// level's own town, a defence level in the player's town.
    /// </summary>
    private void StartNpcBattle(int templateId, EBattleType attackType)
    {
        NpcManager npcManager = GameApp.GameWorld.PlayerTown.mNpcManager;
        if (attackType == EBattleType.NGAttack)
        {
            npcManager.InitBattle(templateId);
        }
        bool isDefense = npcManager.mCurrentLevel != null && npcManager.mCurrentLevel.LevelType == LevelType.PlayerDefense;
        EBattleType battleType = isDefense ? (attackType == EBattleType.NGAttack ? EBattleType.NGDefense : EBattleType.NpcDefense) : attackType;
        Town town = isDefense ? GameApp.GameWorld.PlayerTown : GameApp.GameWorld.mEnemyTown;
        XTable combat = new XTable();
        if (Attribute.Contains("AutoSender"))
        {
            combat["AutoSender"] = Attribute.String("AutoSender");
        }
        StartBattle(battleType, town, combat);
        if (attackType == EBattleType.NpcAttack)
        {
            npcManager.SendStartPve(templateId, battleType);
        }
    }

    /// <summary>
    /// The army is counted for the battle, the enemy town is put in the scene, the battle is
    /// entered and the Combat screen opens with combatMsg.
    /// </summary>
    private void StartBattle(EBattleType battleType, Town enemyTown, XTable combatMsg)
    {
        if (enemyTown == null)
        {
            GoHome(BackTown);
            return;
        }
        Town myTown = GameApp.GameWorld.PlayerTown;
        myTown.StartForBattle(battleType);
        // The player's own town, fought in by a defence, is built again for battle.
        if (GameApp.GameWorld.CurrentTown != enemyTown || enemyTown == myTown)
        {
            GameApp.GameWorld.SetCurrentTown(enemyTown, true);
        }
        GameApp.BattleSystem.EnterBattle(myTown);
        GameApp.GameGui.OpenUI(EUiPanel.Combat, combatMsg);
        Finish();
    }

    private void PlayReplay(Replay replay)
    {
        if (replay == null)
        {
            GoHome(BackTown);
            return;
        }
        GameApp.ReplaySystem.mPlayReplay = replay;
        GameApp.BattleSystem.PlayReplay(replay);
        if (GameApp.BattleSystem.CurrentStage == null)
        {
            // The record could not be read.
            XTable table = new XTable();
            table["Type"] = 5;
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
            GoHome(BackTown);
            return;
        }
        GameApp.GameGui.OpenUI(EUiPanel.Replay);
        Finish();
    }

    /// <summary>
    /// Shows the place given by backType; the player's town is built again after a battle.
    /// </summary>
    private void GoHome(int backType, bool wasInBattle = false)
    {
        GameWorld world = GameApp.GameWorld;
        world.mEnemyTown = null;
        // The player's town is built again after a battle, which may have been fought in it.
        if (world.PlayerTown != null && (world.CurrentTown != world.PlayerTown || wasInBattle))
        {
            world.SetCurrentTown(world.PlayerTown);
        }
        GuildSystem guild = GameApp.GuildSystem;
        if (backType == BackWorldMap && guild.PveLevelManager != null)
        {
            if (guild.PveLevelManager.Map == null)
            {
                guild.PveLevelManager.LoadPvelevelMap();
            }
            guild.PveLevelManager.ShowPveLevel();
            GameApp.GameGui.OpenUI(EUiPanel.PveMenu);
        }
        else if (backType == BackDomain && guild.UnionActivityControl != null)
        {
            if (guild.UnionActivityControl.Map == null)
            {
                guild.UnionActivityControl.LoadGuildMap();
            }
            guild.UnionActivityControl.ShowUnionActivityMap();
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            GameApp.GameGui.OpenUI(EUiPanel.Chat);
            GameApp.GameGui.OpenDynamicPanel();
            GameApp.PlayMusic("Music_Home", true);
        }
        Finish();
    }

    /// <summary>
    /// Closes the screens of the town and the maps and puts down the chosen facility.
    /// </summary>
    private static void LeaveTown()
    {
        GameGui gui = GameApp.GameGui;
        gui.OnSaveFacilityNewLocation();
        gui.StopMoveCameraInertia();
        gui.CloseUI(EUiPanel.Arrows);
        gui.CloseUI(EUiPanel.BuildFunction);
        gui.CloseUI(EUiPanel.MainMenu);
        gui.CloseUI(EUiPanel.Chat);
        gui.CloseUI(EUiPanel.PveMenu);
        gui.CloseUI(EUiPanel.PveBattle);
        gui.CloseUI(EUiPanel.ActivityCastleIntrude);
        gui.CloseUI(EUiPanel.ActivityCastleIntrude2);
        gui.CloseUI(EUiPanel.ActivityWorldBoss);
        gui.CloseUI(EUiPanel.GuildBattleMenu);
        gui.CloseUI(EUiPanel.Guild);
        gui.CloseDynamicPanel();
        GuildSystem guild = GameApp.GuildSystem;
        if (guild.PveLevelManager != null)
        {
            guild.PveLevelManager.HidePveLevel();
        }
        if (guild.UnionActivityControl != null)
        {
            guild.UnionActivityControl.HideUnionActivityMap();
        }
    }

    /// <summary>
    /// Leaves a battle or replay still on and closes its screens.
    /// </summary>
    private static void LeaveBattle()
    {
        // Before its end a battle is first given up (it finishes), then left.
        for (int i = 0; i < 2 && GameApp.BattleSystem.CurrentStage != null; i++)
        {
            GameApp.BattleSystem.ExitBattle();
        }
        GameGui gui = GameApp.GameGui;
        gui.CloseUI(EUiPanel.Combat);
        gui.CloseUI(EUiPanel.CombatEnd);
        gui.CloseUI(EUiPanel.Replay);
        gui.CloseUI(EUiPanel.ReplayEnd);
        gui.CloseUI(EUiPanel.Visit);
    }

    private void Finish()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Curtain);
    }
}
