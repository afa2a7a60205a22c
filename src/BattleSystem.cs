using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a battle fought in the current town and the replay of a recorded one. A battle is entered
/// (EnterBattle) after the Curtain has put the enemy town in the scene, and then passes through the
/// stages Ready, Fight and Finish, advanced by Update: the fight starts when the player sends the
/// first unit, casts the first spell or presses attack (StartBattle), or when the ready time runs
/// out; it finishes when the fight time runs out, the town is razed or the attackers are all sent
/// and dead, or when the player leaves it (ExitBattle). ExitBattle in the Finish stage, or
/// ConfirmBattleResult, leaves the battle.
/// The units tick themselves; this system drives the attack objects they cast, the recorder, the
/// replay player and the battle assistant, makes the units, spells and dragon breaths of the
/// battle, and keeps the kill, destruction and loot counts the settlement reads.
/// </summary>
public class BattleSystem : KernelSystem
{
    /// <summary>
    /// Heroes whose attack class is named after the skill rather than the hero. Every other hero's
    /// class is "HeroAttack" followed by its kind.
    /// </summary>
    private static readonly Dictionary<EHeroType, string> msHeroAttackNames = new Dictionary<EHeroType, string>
    {
        { EHeroType.Captain, "HeroAttackTaunt" },
        { EHeroType.Duke, "HeroAttackPowerGeyser" },
        { EHeroType.MK2, "HeroAttackDragonfly" },
        { EHeroType.Teddy, "HeroAttackMissile" },
    };

    /// <summary>
    /// Namespace of the hero attack classes kept apart from the others.
    /// </summary>
    private const string HeroAttackNamespace = "Glory_of_King_A_Sheep_Battle.";

    private readonly Dictionary<string, BattleStage> mStages = new Dictionary<string, BattleStage>();
    private readonly List<AttackObject> mAttacks = new List<AttackObject>();
    private readonly HashSet<int> mPlunderedFacilities = new HashSet<int>();
    private bool mIsReplay;

    public BattleSystem()
    {
        foreach (string name in new string[] { BattleStageNames.Ready, BattleStageNames.Fight, BattleStageNames.Finish })
        {
            mStages.Add(name, new BattleStage(name, this));
        }
        Context = new BattleContext();
        Recorder = new BattleRecorder();
        Player = new BattlePlayer();
        Assist = new BattleAssist();
        EventGetResource = OnGetResource;
        EventGetManaNum = OnGetManaNum;
    }

    #region State

    /// <summary>
    /// The stage the battle is in; null when no battle or replay is on.
    /// </summary>
    public BattleStage CurrentStage { get; private set; }

    public BattleContext Context { get; private set; }

    public BattleRecorder Recorder { get; private set; }

    public BattlePlayer Player { get; private set; }

    public BattleAssist Assist { get; private set; }

    /// <summary>
    /// Recorder time of the first unit of the battle; the record times count from it.
    /// </summary>
    public float StartTime;

    /// <summary>
    /// Set by the first unit made with isStart (Monster.Create).
    /// </summary>
    public bool IsStartRecord;

    /// <summary>
    /// The kind of battle a replay shows; None in a live battle.
    /// </summary>
    public EBattleType ReplayBattleTpye = EBattleType.None;

    /// <summary>
    /// Defending units killed, and defending buildings destroyed.
    /// </summary>
    public int EnemyTargetKilled;
    public int EnemyBuildingKilled;

    public bool IsEnemyPalaceDamaged;

    /// <summary>
    /// Called each time the enemy palace is hit.
    /// </summary>
    public Action PalaceDamagedAction;

    /// <summary>
    /// Instance ids of the attacking monsters whose death has been counted.
    /// </summary>
    public Dictionary<int, int> MonsterDic = new Dictionary<int, int>();

    /// <summary>
    /// The hero death blast has gone off for the attacker's and for the defender's side.
    /// </summary>
    public bool HeroDeathAttackA;
    public bool HeroDeathAttackD;

    /// <summary>
    /// GM switch: every spell kills what it hits.
    /// </summary>
    public bool IsStartLightGm;

    /// <summary>
    /// World boss battle: an attacker has come near the top of the town, the boss's last row is
    /// open and its troops come out.
    /// </summary>
    public bool IsWorldBossAIStart;

    /// <summary>
    /// World boss battle: the cover over the boss's rows until IsWorldBossAIStart.
    /// </summary>
    public GameObject WorldBossShalter;

    /// <summary>
    /// A building dropped a resource: (building, kind, amount).
    /// </summary>
    public Action<Facility, ECurrencyType, int> EventGetResource;

    /// <summary>
    /// A building dropped magic points.
    /// </summary>
    public Action<int> EventGetManaNum;

    public float DestoryPercent
    {
        get { return Context.DestoryPercent; }
        set { Context.DestoryPercent = value; }
    }

    public bool IsEnemyPalaceDestroyed
    {
        get { return Context.IsEnemyPalaceDestroyed; }
    }

    #endregion

    #region KernelSystem

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        Recorder.Update(elapsed);
        if (Player.IsRunning)
        {
            Player.Update(elapsed);
        }
        UpdateAttacks(elapsed);
        if (CurrentStage != null && !mIsReplay)
        {
            UpdateStage(elapsed);
        }
        if (!mIsReplay)
        {
            Assist.Update(elapsed);
        }
    }

    public void Quit()
    {
    }

    #endregion

    #region Stages

    public BattleStage FindStage(string name)
    {
        BattleStage stage;
        mStages.TryGetValue(name, out stage);
        return stage;
    }

    /// <summary>
    /// Enters a battle in the current town with the player's town, whose BattleSettlement
    /// (Town.StartForBattle) is the settlement of the battle, and begins the Ready stage.
    /// </summary>
    public void EnterBattle(Town myTown)
    {
        Town town = GameApp.GameWorld.CurrentTown;
        Context = new BattleContext();
        Context.MyTown = myTown;
        Context.Settlement = myTown.BattleSettlement;
        mIsReplay = false;
        ReplayBattleTpye = EBattleType.None;
        ResetCounts();
        CountDestroyWeight(town);
        EBattleType battleType = Context.Settlement.BattleType;
        // The battle's mana is the magic room's, for the battles whose points Town.EndForBattle writes back.
        if (battleType != EBattleType.GuildInternalChallenge && battleType != EBattleType.AttackFriend && myTown.MagicRoom != null)
        {
            Context.Settlement.MagicPoints = myTown.MagicRoom.PointNumber;
        }
        if (battleType == EBattleType.Online || battleType == EBattleType.WorldBoss)
        {
            SetLootAmounts(town);
        }
        foreach (Building building in town.Buildings)
        {
            AIAgent ai = building.GameObject != null ? FindComponent<AIAgent>(building.GameObject) : null;
            // Hidden traps are not seen until they strike.
            if (ai != null && ai.HiddenInBattle)
            {
                XUtility.SetVisibleRecursively(building.GameObject, false);
            }
            // The boss's own row stays closed until an attacker comes near it.
            BattleUnit unit = building.GameObject != null ? FindComponent<BattleUnit>(building.GameObject) : null;
            if (battleType == EBattleType.WorldBoss && building.LocationRows >= town.RowsNumber - 1 && unit != null)
            {
                unit.isProtected = true;
            }
        }
        if (battleType == EBattleType.WorldBoss)
        {
            WorldBossShalter = GameApp.InstantiatePrefab("Facilities/Movingcastle/Prefabs/Shelter");
            Room room = town.GetRoomByLocation(town.RowsNumber - 1, town.ColumnsNumber / 2);
            if (WorldBossShalter != null && room != null)
            {
                WorldBossShalter.transform.position = room.Position;
            }
        }
        if (BattleFactory.Instances != null)
        {
            BattleFactory.Instances.InitEffectPrefab();
            BattleFactory.Instances.InitAllMagicPrefab();
        }
        // The assistant hooks itself to the stages on its first update once a town exists; it
        // runs once here so it sees the Ready stage begin.
        Assist.Update(0);
        Recorder.Begin();
        EnterStage(BattleStageNames.Ready);
    }

    /// <summary>
    /// Begins the fight, once, from the Ready stage.
    /// </summary>
    public void StartBattle()
    {
        if (CurrentStage == null || mIsReplay || CurrentStage.Name != BattleStageNames.Ready)
        {
            return;
        }
        Context.IsStarted = true;
        Context.BattleStart = true;
        Context.IsMonsterColorChange = true;
        EnterStage(BattleStageNames.Fight);
    }

    /// <summary>
    /// Leaves the battle. Before the end the fight is given up: the Fight stage (if it had not
    /// begun) and the Finish stage follow at once. At the end, or in a replay, the battle is left.
    /// </summary>
    public void ExitBattle()
    {
        if (CurrentStage == null)
        {
            return;
        }
        if (mIsReplay || CurrentStage.Name == BattleStageNames.Finish)
        {
            LeaveBattle();
            return;
        }
        Context.VoluntarilyQuit = true;
        if (CurrentStage.Name == BattleStageNames.Ready)
        {
            EnterStage(BattleStageNames.Fight);
        }
        if (CurrentStage != null && CurrentStage.Name == BattleStageNames.Fight)
        {
            EnterStage(BattleStageNames.Finish);
        }
    }

    /// <summary>
    /// The result stands as it is: the battle is left.
    /// </summary>
    public void ConfirmBattleResult()
    {
        LeaveBattle();
    }

    /// <summary>
    /// The defending town's buildings take their battle pose.
    /// </summary>
    public void SetFacilityAnimation()
    {
        foreach (Building building in GameApp.GameWorld.CurrentTown.Buildings)
        {
            Animation animation = building.GameObject != null ? FindComponent<Animation>(building.GameObject) : null;
            if (animation != null)
            {
                animation.wrapMode = WrapMode.Loop;
                animation.Play("Stand");
            }
        }
    }

    private void EnterStage(string name)
    {
        CurrentStage = FindStage(name);
        if (name == BattleStageNames.Fight && !Context.VoluntarilyQuit)
        {
            StartTownAI(GameApp.GameWorld.CurrentTown);
        }
        else if (name == BattleStageNames.Finish)
        {
            Context.BattleStart = false;
            foreach (AIAgent ai in AIAgent.Instances.ToArray())
            {
                ai.enabled = false;
            }
            Recorder.End();
        }
        // The handlers may leave the battle, so nothing is done after them.
        CurrentStage.Init();
    }

    private void UpdateStage(float elapsed)
    {
        CurrentStage.Update(elapsed);
        BattleSettlement settlement = Context.Settlement;
        if (CurrentStage.Name == BattleStageNames.Ready)
        {
            if (CurrentStage.Timer >= CommonSettings.BattleTimeReady && HasReadyTime(settlement.BattleType))
            {
                StartBattle();
            }
        }
        else if (CurrentStage.Name == BattleStageNames.Fight)
        {
            // After the palace falls these battles raze the town and leave by themselves
            // (BattleExpand); only the fight time ends them before that.
            bool isRazing = Context.IsEnemyPalaceDestroyed && LeavesAfterRazing(settlement.BattleType);
            bool isRazed = Context.DestoryPercent >= 1f;
            bool isArmyGone = settlement.ExpeditionsArmy != null && settlement.IsSendOver() && CensusSurvivalsCountForSideBInScene() == 0;
            if (CurrentStage.Timer >= CommonSettings.BattleTimeFight || (!isRazing && (isRazed || isArmyGone)))
            {
                EnterStage(BattleStageNames.Finish);
            }
        }
    }

    /// <summary>
    /// The battles whose Combat screen counts the ready time down; the others wait for the player.
    /// </summary>
    private static bool HasReadyTime(EBattleType type)
    {
        return type == EBattleType.Online || type == EBattleType.CastleIntrude || type == EBattleType.DomainBattle
            || type == EBattleType.ChallengeJim || type == EBattleType.ChallengeHeroSam || type == EBattleType.GuildInternalChallenge
            || type == EBattleType.WorldBoss || type == EBattleType.AttackFriend;
    }

    /// <summary>
    /// The battles BattleExpand leaves after razing the town.
    /// </summary>
    private static bool LeavesAfterRazing(EBattleType type)
    {
        return type == EBattleType.Online || type == EBattleType.NpcDefense || type == EBattleType.NpcAttack
            || type == EBattleType.GuildInternalChallenge || type == EBattleType.AttackFriend;
    }

    /// <summary>
    /// The town's buildings begin to defend; a world boss's last row waits for IsWorldBossAIStart.
    /// </summary>
    private void StartTownAI(Town town)
    {
        bool isWorldBoss = Context.Settlement != null && Context.Settlement.BattleType == EBattleType.WorldBoss;
        foreach (Building building in town.Buildings)
        {
            if (building.GameObject == null || (isWorldBoss && building.LocationRows >= town.RowsNumber - 1))
            {
                continue;
            }
            AIAgent ai = FindComponent<AIAgent>(building.GameObject);
            if (ai != null)
            {
                ai.enabled = true;
            }
        }
    }

    private void LeaveBattle()
    {
        CurrentStage = null;
        Context.BattleStart = false;
        if (Player.IsRunning)
        {
            Player.Stop();
        }
        mIsReplay = false;
        mAttacks.Clear();
        Monster.DestroyAll();
        CommonSettings.DestoryAllBuildings = false;
        GameApp.NormalSpeed();
    }

    private void ResetCounts()
    {
        IsStartRecord = false;
        StartTime = 0;
        EnemyTargetKilled = 0;
        EnemyBuildingKilled = 0;
        IsEnemyPalaceDamaged = false;
        HeroDeathAttackA = false;
        HeroDeathAttackD = false;
        IsWorldBossAIStart = false;
        MonsterDic.Clear();
        mPlunderedFacilities.Clear();
        mAttacks.Clear();
        CommonSettings.DestoryAllBuildings = false;
    }

    private void CountDestroyWeight(Town town)
    {
        foreach (Building building in town.Buildings)
        {
            if (building.FacilityTemplate.CanBeAttacked)
            {
                Context.AllWightNum += building.FacilityTemplate.DestroyWeight;
            }
        }
        Context.AliveWightNum = Context.AllWightNum;
    }

    /// <summary>
    /// What the attacker can take from each mine, store and the palace: its stock times the loot
    /// ratio of the config formula GetLootRatio(attacker palace level, defender palace level).
    /// </summary>
    private void SetLootAmounts(Town town)
    {
        object ratio = GameApp.InvokeFunction(EClientConfig_FuncName.GetLootRatio.ToString(), GameApp.GameWorld.PlayerTown.PalaceLevel, town.PalaceLevel);
        float lootRatio = ratio == null ? 0f : (float)(double)ratio;
        foreach (Building building in town.Buildings)
        {
            AttackTarget target = building.GameObject != null ? FindComponent<AttackTarget>(building.GameObject) : null;
            if (target == null)
            {
                continue;
            }
            if (building is Storage)
            {
                target.GoldAmount = ((Storage)building).GoldStock;
                target.MeatAmount = ((Storage)building).MeatStock;
            }
            else if (building is Palace)
            {
                target.GoldAmount = ((Palace)building).GoldStock;
                target.MeatAmount = ((Palace)building).MeatStock;
            }
            else if (building is Mine)
            {
                target.GoldAmount = (int)(float)((Mine)building).GoldStock;
                target.MeatAmount = (int)(float)((Mine)building).MeatStock;
            }
            target.GoldRatio = lootRatio;
            target.MeatRatio = lootRatio;
        }
    }

    #endregion

    #region Replay

    /// <summary>
    /// Plays a recorded battle: its town is built from the record and made the current town, and
    /// the player acts the record out.
    /// </summary>
    public void PlayReplay(Replay replay)
    {
        if (!Player.Load(replay.ReplayInfo))
        {
            Debug.LogError("BattleSystem: the replay record cannot be read");
            return;
        }
        Context = new BattleContext();
        Context.MyTown = GameApp.GameWorld.PlayerTown;
        Context.Settlement = new BattleSettlement();
        Context.Settlement.BattleType = EBattleType.Replay;
        Context.Settlement.ExpeditionsArmy = new Dictionary<ECombatUnitType, Dictionary<int, CombatUnit>>();
        Context.IsStarted = true;
        Context.BattleStart = true;
        ReplayBattleTpye = Player.BattleType;
        ResetCounts();
        Town town = new Town();
        town.Playback = Player.AddActor;
        town.LoadTownInfo(Town.GetSCTownByXTable(XDataExchange.Lua.GetTable(Player.TownText)));
        GameApp.GameWorld.SetCurrentTown(town);
        town.Playback = null;
        CountDestroyWeight(town);
        mIsReplay = true;
        // The Fight stage stands for the replay; its handlers belong to the live battle.
        CurrentStage = FindStage(BattleStageNames.Fight);
        CurrentStage.Timer = 0;
        StartTownAI(town);
        Player.Start();
    }

    #endregion

    #region Units, spells, dragons and attacks

    /// <summary>
    /// Sends one unit of the battle's army (the player's, or the NPC's in a defence) into the
    /// town as an attacker, at the chosen room or at the town's gate. A unit kind the army has
    /// none left of is not sent (false); one the army does not hold (a scripted unit) is.
    /// </summary>
    public bool CreateCombatUnit(ECombatUnitType type, int templateId, LevelTemplate levelTemplate, float bloodPoint)
    {
        MonsterTemplate template = MonsterTemplate.GetTemplate(templateId);
        if (template == null)
        {
            return false;
        }
        CombatUnit unit = FindArmyUnit(type, templateId);
        if (unit != null && unit.Count <= 0 && unit.FreeCount <= 0)
        {
            return false;
        }
        bool isBigger = unit != null && type == ECombatUnitType.Monster && unit.IsSendBiggerMonster();
        StartBattle();
        Monster monster = SendMonster(template, levelTemplate, unit != null ? unit.HeroStar : 0,
            unit != null && unit.IsSpiriteUsed, isBigger, false);
        if (monster == null)
        {
            return false;
        }
        // Free units go first; a bigger monster is two units.
        if (unit != null)
        {
            if (isBigger)
            {
                unit.Count -= 2;
            }
            else if (unit.FreeCount > 0)
            {
                unit.FreeCount--;
            }
            else
            {
                unit.Count--;
            }
        }
        if (template.IsItHero)
        {
            monster.AttackTargetComp.HealthPercent = bloodPoint;
            monster.AttackTargetComp.SetHeroEnergy(unit != null ? unit.HeroManaPoint : 1f);
        }
        return true;
    }

    /// <summary>
    /// Sends the units of a used item: monster template, number.
    /// </summary>
    public void CreateCombatUniyByItem(Dictionary<MonsterTemplate, int> units)
    {
        StartBattle();
        foreach (KeyValuePair<MonsterTemplate, int> pair in units)
        {
            for (int i = 0; i < pair.Value; i++)
            {
                SendMonster(pair.Key, null, 0, false, false, true);
            }
        }
    }

    private CombatUnit FindArmyUnit(ECombatUnitType type, int templateId)
    {
        BattleSettlement settlement = Context.Settlement;
        Dictionary<int, CombatUnit> units;
        CombatUnit unit = null;
        if (settlement != null && settlement.ExpeditionsArmy != null && settlement.ExpeditionsArmy.TryGetValue(type, out units))
        {
            units.TryGetValue(templateId, out unit);
        }
        return unit;
    }

    private Monster SendMonster(MonsterTemplate template, LevelTemplate levelTemplate, int star, bool isHaveSprite, bool isBigger, bool isPropCreat)
    {
        Room room = GameApp.GameWorld.CurrentTown.BornCurrentRoom;
        Monster monster = Monster.Create(template, BattleUnitSide.SideB, CommonSettings.MonsterPosz,
            room != null ? room.Rows : 0, room != null ? room.Columns : -1, 0, star, levelTemplate, isHaveSprite, true, isBigger);
        if (monster == null)
        {
            return null;
        }
        monster.isPropCreat = isPropCreat;
        Recorder.Record_CreateMonster(monster, 0, isHaveSprite ? 1 : 0, star, 100);
        if (!Context.IsEnemyPalaceDestroyed)
        {
            monster.AIAgentComp.enabled = true;
            monster.MovementAgentComp.enabled = true;
        }
        return monster;
    }

    /// <summary>
    /// Casts a spell at a position. type is the spell's side (1 the attacker's, 2 the
    /// defender's); 0 takes it from who casts: the player (isPlayer) or the other side.
    /// </summary>
    public void CreatMagic(Vector3 pos, MagicTemplate template, int type, bool isPlayer = false)
    {
        if (template == null)
        {
            return;
        }
        if (type == 0)
        {
            type = isPlayer == IsPlayerAttacking() ? 1 : 2;
        }
        GameObject go = new GameObject("Magic_" + template.TemplateID);
        go.transform.position = pos;
        Magic magic = AddMagic(go, template.MagicType);
        if (magic == null)
        {
            UnityEngine.Object.Destroy(go);
            return;
        }
        magic.mTemplate = template;
        magic.mPostion = pos;
        magic.mType = type;
        magic.mOwnMagic = go;
        if (BattleFactory.Instances != null)
        {
            GameObject portal = BattleFactory.Instances.ShowMagicStartPrefab();
            if (portal != null)
            {
                portal.transform.position = pos;
            }
        }
        if (!mIsReplay)
        {
            Recorder.Record_CreateMagic(pos, template, type);
        }
    }

    private static Magic AddMagic(GameObject go, EMagicType magicType)
    {
        switch (magicType)
        {
            case EMagicType.LightningStorm:
                return go.AddComponent<MagicLightningStrom>();
            case EMagicType.FreezingSpell:
                return go.AddComponent<MagicFreezingSpell>();
            case EMagicType.RemoveTrap:
                return go.AddComponent<MagicRemoveTrap>();
            case EMagicType.EnergeticShield:
                return go.AddComponent<MagicEnergeticShield>();
            case EMagicType.Summon:
                return go.AddComponent<MagicSummon>();
        }
        return null;
    }

    /// <summary>
    /// A dragon flies along the row of pos breathing on it: the player's dragon from the left, a
    /// dragon tower's (isBuildingCreat) from the right. type and isPlayer as in CreatMagic.
    /// </summary>
    public void CreatDragon(Vector2 pos, ExtendFacilityTemplate template, int satiety, bool isBuildingCreat, int type = 0, bool isPlayer = false)
    {
        if (template == null)
        {
            return;
        }
        if (type == 0)
        {
            type = isPlayer == IsPlayerAttacking() ? 1 : 2;
        }
        Town town = GameApp.GameWorld.CurrentTown;
        Room room = town.GetRoomByWorldPosition(pos);
        if (room == null)
        {
            return;
        }
        GameObject go = GameApp.InstantiatePrefab(template.Model);
        if (go == null)
        {
            return;
        }
        // The dragon starts one room left of the row; Init moves a tower's dragon to the right.
        go.transform.position = new Vector3(-10f, room.Position.y, -550f);
        DragonAttack dragon = go.AddComponent<DragonAttack>();
        dragon.Template = template;
        dragon.Pos = pos;
        dragon.Side = type == 1 ? BattleUnitSide.SideB : BattleUnitSide.SideA;
        dragon.IsBuildingCreat = isBuildingCreat;
        dragon.mType = type;
        dragon.mSatiety = satiety;
        dragon.Init();
        if (BattleExpand.Instance != null)
        {
            BattleExpand.Instance.DragonObj.Add(go);
        }
        if (!mIsReplay)
        {
            Recorder.Record_DragonAttack(pos, template, isBuildingCreat, type);
        }
    }

    /// <summary>
    /// The player attacks in every battle but the defences.
    /// </summary>
    private bool IsPlayerAttacking()
    {
        EBattleType battleType = Context.Settlement != null ? Context.Settlement.BattleType : EBattleType.None;
        return battleType != EBattleType.NpcDefense && battleType != EBattleType.NGDefense;
    }

    /// <summary>
    /// Makes the attack an attack template names: its AttackName is the attack class. The attack
    /// then runs its stages each frame until it ends.
    /// </summary>
    public AttackObject CreateAttackObject(AttackCaster caster, AttackTarget target, AttackTemplate template, XTable attribute)
    {
        Type type = Type.GetType(template.AttackName);
        if (type == null || !typeof(AttackObject).IsAssignableFrom(type))
        {
            Debug.LogError("BattleSystem: no attack class " + template.AttackName + " (attack " + template.TemplateID + ")");
            return null;
        }
        AttackObject attack = (AttackObject)Activator.CreateInstance(type, caster, target);
        attack.Template = template;
        attack.Attribute = attribute;
        attack.Start();
        mAttacks.Add(attack);
        if (caster != null)
        {
            caster.AliveAttack++;
        }
        return attack;
    }

    private void UpdateAttacks(float elapsed)
    {
        foreach (AttackObject attack in mAttacks.ToArray())
        {
            bool isOver = false;
            try
            {
                switch (attack.Stage)
                {
                    case AttackStage.BeforeReady:
                        attack.BeforeReady(elapsed);
                        break;
                    case AttackStage.Ready:
                        attack.DoReady(elapsed);
                        break;
                    case AttackStage.BeforeFly:
                        attack.BeforeFly(elapsed);
                        break;
                    case AttackStage.Fly:
                        attack.DoFly(elapsed);
                        break;
                    case AttackStage.BeforeHit:
                        attack.BeforeHit(elapsed);
                        break;
                    case AttackStage.Hit:
                        attack.DoHit(elapsed);
                        break;
                    case AttackStage.BeforeEnd:
                        attack.BeforeStop();
                        break;
                    case AttackStage.End:
                        attack.DoStop();
                        isOver = true;
                        break;
                    default:
                        isOver = true;
                        break;
                }
            }
            catch (Exception e)
            {
                // An attack that fails is dropped; the others go on, as behaviours would.
                Debug.LogException(e);
                isOver = true;
            }
            if (isOver && mAttacks.Remove(attack) && attack.Caster != null)
            {
                attack.Caster.AliveAttack--;
            }
        }
    }

    /// <summary>
    /// Gives a hero its attack class (the hero's skill) when it is made.
    /// </summary>
    public HeroAttack AddHeroAttack(Monster monster)
    {
        string name;
        if (!msHeroAttackNames.TryGetValue(monster.Template.HeroType, out name))
        {
            name = "HeroAttack" + monster.Template.HeroType;
        }
        Type type = Type.GetType(name) ?? Type.GetType(HeroAttackNamespace + name);
        if (type == null)
        {
            Debug.LogError("BattleSystem: no attack class " + name + " for hero " + monster.Template.TemplateID);
            return null;
        }
        HeroAttack attack = (HeroAttack)monster.gameObject.AddComponent(type);
        attack.mTemplate = monster.Template.SkillTemplate;
        attack.mType = monster.BattleUnitComp.Side == BattleUnitSide.SideB ? 2 : 1;
        return attack;
    }

    /// <summary>
    /// A hero casts its skill. type is the caster's side as the skill takes it: 1 a defender, 2
    /// an attacker.
    /// </summary>
    public void CheckSkillTypeAndAddSkill(Monster monster, int type)
    {
        if (monster == null)
        {
            return;
        }
        // GetComponents finds only what is there; GetComponent on a placeholder would add a plain
        // HeroAttack.
        HeroAttack[] attacks = monster.GetComponents<HeroAttack>();
        HeroAttack attack = attacks.Length > 0 ? attacks[0] : AddHeroAttack(monster);
        if (attack == null)
        {
            return;
        }
        attack.mType = type;
        attack.CreatAttack();
    }

    /// <summary>
    /// The player casts the skill of a hero of the given kind: an attacking hero (2) or a
    /// defending one (1).
    /// </summary>
    public void CreatHeroSkill(EHeroType heroType, int type)
    {
        Dictionary<EHeroType, Monster> heroes = type == 2 ? Monster.AttackHeroDic : Monster.DefenceHeroDic;
        Monster hero;
        if (!heroes.TryGetValue(heroType, out hero) || hero == null)
        {
            return;
        }
        CheckSkillTypeAndAddSkill(hero, type);
        hero.AttackTargetComp.SetHeroEnergy(0);
        Recorder.RecordHeroSkill(heroType, type);
    }

    #endregion

    #region Counts

    /// <summary>
    /// The enemy palace is destroyed: the rest of the town falls with it (BattleExpand).
    /// </summary>
    public void DestoryPalace()
    {
        Context.IsEnemyPalaceDestroyed = true;
        Context.PalaceDestoryNum++;
        CommonSettings.DestoryAllBuildings = true;
    }

    /// <summary>
    /// A destroyed building gives up its loot: its gold and meat times the loot ratio go to the
    /// settlement, once per building.
    /// </summary>
    public void Plunder(AttackTarget target)
    {
        BattleSettlement settlement = Context.Settlement;
        Facility facility = target != null ? GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject) : null;
        if (settlement == null || facility == null || !mPlunderedFacilities.Add(facility.FacilityId))
        {
            return;
        }
        int gold = (int)(target.GoldAmount * target.GoldRatio);
        int meat = (int)(target.MeatAmount * target.MeatRatio);
        settlement.UpdateLootGold(facility.FacilityId, gold);
        settlement.UpdateLootMeat(facility.FacilityId, meat);
        settlement.AcquireGold += gold;
        settlement.AcquireMeat += meat;
    }

    /// <summary>
    /// World boss battle: a building of the boss's town fell. The palace counts for the score and
    /// stands again; every building gives up its loot once.
    /// </summary>
    public void AddWorldBossResource_Score(Facility facility)
    {
        if (facility == null)
        {
            return;
        }
        if (facility.FacilityTemplate.BuildType == EBuildingType.Palace)
        {
            Context.PalaceDestoryNum++;
        }
        if (facility.GameObject != null)
        {
            Plunder(FindComponent<AttackTarget>(facility.GameObject));
        }
    }

    private void OnGetResource(Facility facility, ECurrencyType type, int number)
    {
        BattleSettlement settlement = Context.Settlement;
        if (settlement == null || number <= 0)
        {
            return;
        }
        if (type == ECurrencyType.Gold)
        {
            settlement.AddLootGold(facility.FacilityId, number);
            settlement.AcquireGold += number;
        }
        else if (type == ECurrencyType.Meat)
        {
            settlement.AddLootMeat(facility.FacilityId, number);
            settlement.AcquireMeat += number;
        }
        else if (Context.MyTown != null)
        {
            Context.MyTown.AddResources(type, number, true, "pvp_loot");
        }
    }

    private void OnGetManaNum(int number)
    {
        if (Context.Settlement != null)
        {
            Context.Settlement.MagicPoints += number;
        }
    }

    /// <summary>
    /// Attacking units still alive on the field.
    /// </summary>
    public int CensusSurvivalsCountForSideBInScene()
    {
        int count = 0;
        foreach (Monster monster in Monster.Instances)
        {
            if (monster != null && monster.BattleUnitComp != null && monster.BattleUnitComp.Side == BattleUnitSide.SideB
                && monster.AttackTargetComp != null && monster.AttackTargetComp.Health > 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The standing door of the current town that covers the room (row, column), or null.
    /// </summary>
    public GameObject GetAliveDoor(int row, int column)
    {
        foreach (Building door in GameApp.GameWorld.CurrentTown.Doors)
        {
            if (door.GameObject == null || !door.GameObject.activeSelf || door.LocationRows != row
                || column < door.LocationColumns || column >= door.LocationColumns + door.FacilityTemplate.Tile)
            {
                continue;
            }
            AttackTarget target = FindComponent<AttackTarget>(door.GameObject);
            if (target != null && target.Health > 0)
            {
                return door.GameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The component of that kind the object has, or null. (GetComponent would give an object that
    /// stands in for a missing prefab a new one.)
    /// </summary>
    internal static T FindComponent<T>(GameObject go) where T : Component
    {
        T[] found = go.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }

    #endregion
}
