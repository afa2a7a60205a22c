/*
 * Collects the outcome of one battle and turns it into what is reported to the server. During
 * combat, StartMagic, SendAUnit, UseItem and the AddLoot/UpdateLoot, AddDefenseLose and
 * AddDestoryBuilding methods build up spending, loot and losses in this object's fields and
 * dictionaries. At the end, UpdateComleteness derives the star grade from the destroyed share, and
 * BattleEndCount turns stars and palace levels into medals and rewards through config functions.
 * SaveBattleingInfo or one of the Save...WarLog methods then packs everything into a SubmitWarLog
 * request and sends it. Each save path calls RebuildData, which first reruns CalCulateResult over
 * live monsters and facilities and then flattens the per-type statistics into lists ordered by the
 * recorded type lists. LoadReplay builds a replay record from the same state for the
 * player-versus-player style battle types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SprotoType;

/// <summary>
/// Several methods, such as StartMagic, CalCulateResult and the list converters, read or write
/// GameApp.BattleSystem.Context.Settlement instead of this. Their statistics land on this object
/// only when it is the settlement held by the battle context, so a second instance used on its own
/// would not see them.
/// </summary>
public class BattleSettlement
{
    public EBattleType BattleType;
    /// <summary>
    /// Army taken into battle, grouped by unit type and then by an int key. UseItem keys item
    /// entries by the item's mItemId. IsSendOver, GetAttackUnits, GetHeroSkills and the save
    /// methods read it, and none of them check it for null, so it must be assigned before they run.
    /// </summary>
    public Dictionary<ECombatUnitType, Dictionary<int, CombatUnit>> ExpeditionsArmy;
    public int AcquireGold;
    public int AcquireMeat;
    public int AttackMedal;
    public int DefenseMedal;
    public int AttackBlood1;
    public int AttackBlood2;
    public int AttackBlood3;
    public int AttackBlood4;
    public int AttackSpirite;
    public int AttackHeroExp;
    public int AttackActivityPoint;
    public int StarGrade;
    /// <summary>
    /// Set by UpdateComleteness from the battle system's destroyed share. It is forced to 1.0 when
    /// the enemy palace falls, and it is sent as an integer percentage: 0.63 becomes 63.
    /// </summary>
    public float BattleCompleteness;
    public float BattleTimeLeft;
    /// <summary>
    /// Holds the raw destroyed share even when BattleCompleteness has been forced to 1.0 by a
    /// destroyed palace.
    /// </summary>
    public float DestroyAll;
    /// <summary>
    /// Read only by UpdateComleteness, where it zeroes the star grade of an NpcDefense battle.
    /// </summary>
    public bool IsQuit;
    /// <summary>
    /// Only one room id is kept. Each AddLootItem or UpdateLootItem call overwrites it, and
    /// SaveBattleingInfo tags every looted item with this single value.
    /// </summary>
    int mAlchemyRoomId;
    public AttackTarget mPalaceAttackType;
    bool SendBattleUnitSymbol;
    public int MagicUsedPoint;
    public int BattleStartTime;
    public ConsumablesTemplate UseConsumablesTemplate;
    /// <summary>
    /// Bonus magic points granted by a used consumable. StartMagic spends these before MagicPoints
    /// and does not count them in MagicUsedPoint.
    /// </summary>
    public int MagicPointAdd;
    /// <summary>
    /// Main magic point pool. StartMagic checks MagicPoints + MagicPointAdd against the cost and
    /// takes from here only what the bonus does not cover.
    /// </summary>
    public int MagicPoints;
    /// <summary>
    /// Makes SendItem act once. No method in this class sets it back to false, and ClearBattleData
    /// leaves it alone.
    /// </summary>
    public bool mIsSend;
    public int ClientEndTime;

    //英雄--使用
    public List<int> UseHeroType = new List<int>();      //只要使用出战的英雄类型
    /// <summary>
    /// CalCulateResult overwrites each hero type's entry with 1 or 0 on every run instead of adding
    /// to it, so a type maps to one hero's state.
    /// </summary>
    public Dictionary<int, int> UseHeroSurvival = new Dictionary<int, int>();         //使用的英雄类型数量
    public Dictionary<int, int> UseHeroDeathCount = new Dictionary<int, int>();      //使用的英雄死亡数量
    public Dictionary<int, int> UseHeroInitHP = new Dictionary<int, int>();     //使用的英雄类型初始战斗血量
    public Dictionary<int, int> UseHeroEndHP = new Dictionary<int, int>();      //使用的英雄最终战斗血量
    public Dictionary<int, int> UseHeroTotalHealHP = new Dictionary<int, int>();        //总治疗量
    public Dictionary<int, int> UseHeroDamageTotal = new Dictionary<int, int>();       //总伤害
    public Dictionary<int, int> UseHeroAttackTotal1 = new Dictionary<int, int>();       //总打建筑伤害
    public Dictionary<int, int> UseHeroAttackTotal2 = new Dictionary<int, int>();       //总打英雄伤害
    public Dictionary<int, int> UseHeroAttackCount1 = new Dictionary<int, int>();       //被仇恨目标打次数
    public Dictionary<int, int> UseHeroAttackCount2 = new Dictionary<int, int>();       //被自动攻击目标打次数
    public Dictionary<int, int> UseHeroAddHealthTotal = new Dictionary<int, int>();     //加血量
    //士兵--使用
    public List<int> UseSoldiersType = new List<int>();     //使用的士兵类型
    /// <summary>
    /// Soldier maps differ from hero maps: CalCulateResult adds each living or dead unit onto the
    /// count, so these hold totals per type.
    /// </summary>
    public Dictionary<int, int> UseSoldiersNum = new Dictionary<int, int>();       //使用的士兵数量
    public Dictionary<int, int> UseSoldiersSurvival = new Dictionary<int, int>();       //使用的士兵类是的生存数
    public Dictionary<int, int> UseSoldiersDeathCount = new Dictionary<int, int>();     //使用的兵种死亡数量
    public Dictionary<int, int> UseSoldiersInitHP = new Dictionary<int, int>();     //使用的士兵类型初始战斗血量
    public Dictionary<int, int> UseSoldiersEndHP = new Dictionary<int, int>();      //使用的每一种士兵类型最终战斗血量
    public Dictionary<int, int> UseSoldiersTotalHealHP = new Dictionary<int, int>();        //总治疗量
    public Dictionary<int, int> UseSoldiersDamageTotal = new Dictionary<int, int>();        //总伤害
    public Dictionary<int, int> UseSoldiersAttackTotal = new Dictionary<int, int>();        //总打建筑伤害
    public Dictionary<int, int> UseSoldiersAttackCount = new Dictionary<int, int>();        //总打英雄伤害
    public Dictionary<int, int> UseSoldiersAddHealthTotal = new Dictionary<int, int>();     //加血量
    //魔法阵--使用
    public int MagicPointUse;       //魔法点使用
    public int UseMagicCount1;        //使用闪电风暴的次数
    public int UseMagicPointUse1;      //闪电风暴的魔法点消耗
    public int UseMagicDamage1;        //闪电风暴总伤害
    public int UseMagicCount2;        //冰冻卷轴使用次数
    public int UseMagicPointUse2;      //冰冻卷轴魔力点消耗
    public int UseMagicTime2;      //冰冻卷轴冰冻时间(秒)
    public int UseMagicCount3;      //使用能量盾牌的次数
    public int UseMagicPointUse3;   //能量盾牌魔法点消耗
    public int UseMagicTime3;       //能量盾牌持续时间(秒)
    public int UseMagicCount4;      //召唤次数统计
    public int UseMagicPointUse4;   //召唤魔法点消耗
    public int UseMagicNum4;        //召唤魔兽数量
    public int UseMagicCount5;      //播放地雷次数统计
    public int UseMagicPointUse5;   //地雷魔法点消耗
    public int UseMagicNum5;        //地雷引爆数量

    //建筑--使用
    public int DestroyEnemyBuildTotal;      //摧毁敌方建筑总数
    public int DestroyEnemyBuildCount1;     //摧毁敌方全部建筑数量
    public int DestroyEnemyBuildCount2;     //摧毁敌方金矿数量
    public int DestroyEnemyBuildCount3;     //摧毁敌方肉库数量
    public int DestroyEnemyBuildCount4;     //摧毁驻守英雄建筑数量
    public int DestroyEnemyBuildCount5;     //摧毁箭塔建筑数量
    public int BuildInitHP1;        //主城初始血量
    public int BuildEndHP1;     //主城最终血量
    public int BuildTotalDamageTotal1;      //主城总伤害
    public int BuildCount2;     //全部建筑数量(本次进攻)
    public int BuildEndCount2;      //全部建筑数量(本次进攻后)
    public int BuildInitHP2;        //全部建筑初始血量
    public int BuildEndHP2;     //全部建筑最终血量
    public int BuildTotalDamageTotal2;      //全部建筑总伤害
    //敌英雄
    public int EnemyHeroCount1;     //总敌英雄数
    /// <summary>
    /// Sets both which keys are sent and the order in which they are sent for every enemy-hero map,
    /// and for the two dragon maps, when RebuildData flattens them with ListEnemyHeroDicToLong.
    /// </summary>
    public List<int> RandomEnemyHeroType = new List<int>();     //按顺序统计时的英雄类型
    public Dictionary<int, int> EnemyHeroEndCount1 = new Dictionary<int, int>();     //敌英雄最终生存数量
    public Dictionary<int, int> EnemyHeroInitHP1 = new Dictionary<int, int>();       //敌英雄初始血量
    public Dictionary<int, int> EnemyHeroEndHP1 = new Dictionary<int, int>();        //敌英雄最终血量
    public Dictionary<int, int> EnemyHeroTotalHealHP1 = new Dictionary<int, int>();      //敌英雄总治疗量
    public Dictionary<int, int> EnemyHeroTotalDamageTotal1 = new Dictionary<int, int>();        //敌英雄总伤害
    public Dictionary<int, int> EnemyHeroTotalDamageCount1 = new Dictionary<int, int>();        //敌英雄打击总次数
    public Dictionary<int, int> EnemyHeroSkillCount1 = new Dictionary<int, int>();      //敌英雄释放技能总次数
    //工具兵使用
    public Dictionary<int, int> UseDragonCount = new Dictionary<int, int>();         //使用魔兽 key是@道具的Template.Level
    public Dictionary<int, int> UseDragonDamage = new Dictionary<int, int>();       //造成伤害 key是@道具的Template.Level
    //瞭望塔楼层
    public int EnemyBuildFloor1;
    public int EnemyBuildFloor2;
    public int EnemyBuildFloor3;
    //流程位置记录
    public int EnemyBuildPosition1;
    public int EnemyBuildPosition2;
    public int EnemyBuildPosition3;
    public int EnemyBuildPosition4;
    public int EnemyBuildPosition5;
    public int EnemyBuildPosition6;

    /// <summary>
    /// While true, CalCulateResult skips its facility pass and the building counters keep their
    /// last values. ClearBattleData sets it back to false.
    /// </summary>
    public bool DestoryPalaceStopCalculateSymbol = false;        //摧毁皇宫则停止计算数据

    /// <summary>
    /// Used only by SaveCastleIntrudeWarLog for ChallengeHeroSam battles, where it replaces the
    /// computed experience of each hero type it contains.
    /// </summary>
    public Dictionary<EHeroType, int> AttackHeroExpDic = new Dictionary<EHeroType, int>();

    /// <summary>
    /// Lazily builds a replay id once per instance: a two-character day part followed by a new GUID
    /// string. ClearBattleData does not reset mCurrentRID, so LoadReplay and SaveBattleingInfo on
    /// the same object share one id.
    /// </summary>
    public string CurrentRID
    {
        get
        {
            if (mCurrentRID.Length == 0)
            {
                // Whole days since time zero, modulo 30. For non-negative times this gives 0..29;
                // for example 1,000,000 / 86400 = 11, and 11 % 30 = 11, giving "11".
                int day = GameApp.GameSystemTime / 86400 % 30;
                // One-digit days are zero-padded, so day 2 becomes "02". The "99" branch only
                // applies to strings longer than two characters, which for C# % happens with a
                // negative time, for example day -12.
                if (day.ToString().Length == 1)
                {
                    mCurrentRID = "0" + day.ToString();
                }
                else if (day.ToString().Length > 2)
                {
                    mCurrentRID = "99";
                }
                else
                {
                    mCurrentRID = day.ToString();
                }
                // The GUID in its default hyphenated form is appended, so the id is the
                // two-character day followed by 36 characters.
                mCurrentRID += Guid.NewGuid().ToString();
            }
            return mCurrentRID;
        }
    }

    /// <summary>
    /// Registers a consumable for this battle: its template's MagicPoint becomes the bonus pool,
    /// and the item is added to ExpeditionsArmy as a single unit with BeforeCount 1.
    /// </summary>
    public void UseItem(Item useItem)
    {
        this.UseConsumablesTemplate = useItem.mTemplate.ConsumablesTemplate;
        this.MagicPointAdd = this.UseConsumablesTemplate.MagicPoint;

        // The combat panel is told about bonus points only when the item actually grants some. The
        // cast assumes the panel returned is a CombatController.
        if (this.MagicPointAdd > 0)
        {
            CombatController crlr = GameApp.GameGui.GetUI(EUiPanel.Combat) as CombatController;
            crlr.ShowMagicAdd();
        }

        CombatUnit itemUnit = new CombatUnit();
        itemUnit.CombatUnitType = ECombatUnitType.Item;
        itemUnit.Item = useItem;
        itemUnit.BeforeCount = 1;
        // Dictionary.Add throws when the Item key already exists, so UseItem can run only once per
        // ExpeditionsArmy. A second item in the same battle raises an ArgumentException.
        this.ExpeditionsArmy.Add(ECombatUnitType.Item, new Dictionary<int, CombatUnit>());
        this.ExpeditionsArmy[ECombatUnitType.Item].Add(itemUnit.Item.mItemId, itemUnit);
    }

    /// <summary>
    /// Spawns the units listed by the consumable recorded in UseItem and notifies the combat panel.
    /// The mIsSend flag makes later calls do nothing, so UseItem must have run first or
    /// UseConsumablesTemplate is null.
    /// </summary>
    public void SendItem()
    {
        if (!mIsSend)
        {
            GameApp.BattleSystem.CreateCombatUniyByItem(this.UseConsumablesTemplate.Units);
            this.mIsSend = true;

            CombatController crlr = GameApp.GameGui.GetUI(EUiPanel.Combat) as CombatController;
            crlr.UsedItem();
        }
    }

    /// <summary>
    /// Turns the battle system's destroyed share into a destroy grade from 0 to 3 and then into
    /// StarGrade. Attack-side battle types use the grade directly; every other type uses 3 minus
    /// the grade.
    /// </summary>
    public void UpdateComleteness()
    {
        int destroyGrade = 0;

        this.BattleCompleteness = GameApp.BattleSystem.DestoryPercent;
        this.DestroyAll = this.BattleCompleteness;

        // A destroyed enemy palace gives the top grade regardless of share and reports
        // completeness as 100%. Otherwise 0.8 and above gives 2, 0.4 and above gives 1, and below
        // that gives 0; for example, 0.55 gives grade 1.
        if (GameApp.BattleSystem.IsEnemyPalaceDestroyed)
        {
            destroyGrade = 3;
            this.BattleCompleteness = 1.0f;
        }
        else if (BattleCompleteness >= 0.8f)
        {
            destroyGrade = 2;
        }
        else if (BattleCompleteness >= 0.4f)
        {

            destroyGrade = 1;
        }
        else
        {
            destroyGrade = 0;
        }
        // The battle types listed here rate the attacker, so destroying more earns more stars.
        // This list must stay in step with the type lists in LoadReplay and StartMagic when a new
        // attack type is added.
        if (BattleType == EBattleType.Online || this.BattleType == EBattleType.NGAttack || this.BattleType == EBattleType.NpcAttack ||
            this.BattleType == EBattleType.CastleIntrude || this.BattleType == EBattleType.DomainBattle || this.BattleType == EBattleType.ChallengeJim ||
           this.BattleType == EBattleType.ChallengeHeroSam || this.BattleType == EBattleType.GuildInternalChallenge || this.BattleType == EBattleType.WorldBoss ||
           this.BattleType == EBattleType.AttackFriend)
        {
            this.StarGrade = destroyGrade;
        }
        else
        {
            // For types outside the list, such as NpcDefense and NGDefense, stars count how little
            // was destroyed: grade 1 (0.4 to 0.8 destroyed) gives 2 stars, and a destroyed palace
            // gives 0.
            this.StarGrade = 3 - destroyGrade;
            // Quitting an NpcDefense battle always ends with zero stars, even if little was
            // destroyed.
            if (this.IsQuit && this.BattleType == EBattleType.NpcDefense)
            {
                this.StarGrade = 0;
            }
        }
    }

    /// <summary>
    /// 世界 boss 单次计分
    /// </summary>
    public int GetWorldBossScore()
    {
        // A war flagged invalid by the world-boss activity scores nothing and skips the config
        // call.
        if (GameApp.ActivitiesSystem.ChallengeWorldBoss.IsInvalidWar)
        {
            return 0;
        }
        // The score comes from a config-side function given the normal and palace destruction
        // counts. The result is unboxed as double, so the function must return a double or the
        // cast throws, and the value is then truncated: 12.9 becomes 12.
        var score = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetWorldBossSingleBattleScore.ToString(),
            GameApp.BattleSystem.Context.NormalBuildingDestoryNum, GameApp.BattleSystem.Context.PalaceDestoryNum);
        var scoreInt = (int)score;
        return scoreInt;
    }
    #region 统计胜利清理的数据
    /// <summary>
    /// Resets the per-battle statistics that RebuildData sends: hero, soldier, magic, building,
    /// enemy-hero and dragon data, plus the tower-floor and position fields. Loot maps,
    /// MagicUsedCount, mDefenseLose, mDestoryBuildingMap, the star and reward fields, and the
    /// replay id are not touched here.
    /// </summary>
    public void ClearBattleData()
    {
        DestoryPalaceStopCalculateSymbol = false;

        //英雄数据清理
        UseHeroType.Clear();
        UseHeroSurvival.Clear();
        UseHeroDeathCount.Clear();
        UseHeroInitHP.Clear();
        UseHeroEndHP.Clear();
        UseHeroTotalHealHP.Clear();
        UseHeroDamageTotal.Clear();
        UseHeroAttackTotal1.Clear();
        UseHeroAttackTotal2.Clear();
        UseHeroAttackCount1.Clear();
        UseHeroAttackCount2.Clear();
        UseHeroAddHealthTotal.Clear();

        //士兵数据清理
        UseSoldiersType.Clear();
        UseSoldiersNum.Clear();
        UseSoldiersSurvival.Clear();
        UseSoldiersDeathCount.Clear();
        UseSoldiersInitHP.Clear();
        UseSoldiersEndHP.Clear();
        UseSoldiersTotalHealHP.Clear();
        UseSoldiersDamageTotal.Clear();
        UseSoldiersAttackTotal.Clear();
        UseSoldiersAttackCount.Clear();
        UseSoldiersAddHealthTotal.Clear();

        //魔法阵数据清理
        MagicPointUse = 0;
        UseMagicCount1 = 0;
        UseMagicPointUse1 = 0;
        UseMagicDamage1 = 0;
        UseMagicCount2 = 0;
        UseMagicPointUse2 = 0;
        UseMagicTime2 = 0;
        UseMagicCount3 = 0;
        UseMagicPointUse3 = 0;
        UseMagicTime3 = 0;
        UseMagicCount4 = 0;
        UseMagicPointUse4 = 0;
        UseMagicNum4 = 0;
        UseMagicCount5 = 0;
        UseMagicPointUse5 = 0;
        UseMagicNum5 = 0;

        //建筑数据清理
        DestroyEnemyBuildTotal = 0;
        DestroyEnemyBuildCount1 = 0;
        DestroyEnemyBuildCount2 = 0;
        DestroyEnemyBuildCount3 = 0;
        DestroyEnemyBuildCount4 = 0;
        DestroyEnemyBuildCount5 = 0;
        BuildInitHP1 = 0;
        BuildEndHP1 = 0;
        BuildTotalDamageTotal1 = 0;
        BuildCount2 = 0;
        BuildEndCount2 = 0;
        BuildInitHP2 = 0;
        BuildEndHP2 = 0;
        BuildTotalDamageTotal2 = 0;
        EnemyHeroCount1 = 0;
        EnemyHeroEndCount1.Clear();
        RandomEnemyHeroType.Clear();
        EnemyHeroInitHP1.Clear();
        EnemyHeroEndHP1.Clear();
        EnemyHeroTotalHealHP1.Clear();
        EnemyHeroTotalDamageTotal1.Clear();
        EnemyHeroTotalDamageCount1.Clear();
        EnemyHeroSkillCount1.Clear();
        UseDragonCount.Clear();
        UseDragonDamage.Clear();

        //瞭望塔楼层
        EnemyBuildFloor1 = 0;
        EnemyBuildFloor2 = 0;
        EnemyBuildFloor3 = 0;

        //流程位置记录
        EnemyBuildPosition1 = 0;
        EnemyBuildPosition2 = 0;
        EnemyBuildPosition3 = 0;
        EnemyBuildPosition4 = 0;
        EnemyBuildPosition5 = 0;
        EnemyBuildPosition6 = 0;
    }
    #endregion

    /// <summary>
    /// Builds a Replay from this settlement. Identities, medals, rewards, stars and unit or loot
    /// strings are filled only for the player-versus-player style types listed below; for any other
    /// type only mType is set.
    /// </summary>
    public Replay LoadReplay()
    {
        Replay replay = new Replay();
        List<LoseUnitGA> loseUnit = null;

        EBattleType battleType = this.BattleType;
        replay.mType = this.BattleType;
        // Reads both towns from GameWorld: PlayerTown is recorded as the attacker and CurrentTown
        // as the defender, so both must be loaded when this runs.
        if (battleType == EBattleType.Online || battleType == EBattleType.DomainBattle || battleType == EBattleType.CastleIntrude ||
            battleType == EBattleType.ChallengeJim || battleType == EBattleType.ChallengeHeroSam || battleType == EBattleType.GuildInternalChallenge ||
            battleType == EBattleType.WorldBoss ||
           battleType == EBattleType.AttackFriend)
        {
            replay.ReplayId = CurrentRID;
            replay.BattleTime = GameApp.GameSystemTime;
            replay.AttackId = GameApp.GameWorld.PlayerTown.PlayerId;
            replay.AttackName = GameApp.GameWorld.PlayerTown.NickName;
            replay.AttackMedal = GameApp.GameWorld.PlayerTown.Medal;
            replay.DefId = GameApp.GameWorld.CurrentTown.PlayerId;
            replay.DefLevel = GameApp.GameWorld.CurrentTown.PlayerLevel;
            replay.DefName = GameApp.GameWorld.CurrentTown.NickName;
            replay.DefMedal = GameApp.GameWorld.CurrentTown.Medal;
            replay.CanGetGold = 0;
            replay.CanGetMeat = 0;
            replay.GetGold = this.AcquireGold;
            replay.GetMeat = this.AcquireMeat;
            replay.GetBlood1 = this.AttackBlood1;
            replay.GetBlood2 = this.AttackBlood2;
            replay.GetBlood3 = this.AttackBlood3;
            replay.GetBlood4 = this.AttackBlood4;
            replay.AttackGetMedal = this.AttackMedal;
            replay.DefenseGetMedal = this.DefenseMedal;
            // Any star counts as an attack win, and the percentage is truncated: a completeness of
            // 0.857 is stored as 85.
            replay.IsAttackWin = this.StarGrade > 0 ? true : false;
            replay.DestroyPercent = (int)(this.BattleCompleteness * 100);
            replay.Star = this.StarGrade;
            // GetAttackUnits fills loseUnit as a side output while building the unit string.
            // Outside this block loseUnit stays null.
            replay.AttackUnits = GetAttackUnits(out loseUnit);
            replay.LootGod = GetLootGod();
            replay.LootMeat = GetLootMeat();
            replay.RevengeTimePoint = GameApp.GameWorld.CurrentTown.mRevengeId;
            replay.SurplusArmy = GameApp.GameWorld.CurrentTown.GetRemainingSoldiers();
            replay.HeroSkills = GetHeroSkills();
        }
        // This type list must match the one above. The loop dereferences loseUnit, which is
        // non-null only when the first block has run.
        if (battleType == EBattleType.Online || battleType == EBattleType.CastleIntrude || battleType == EBattleType.DomainBattle ||
            battleType == EBattleType.ChallengeHeroSam || battleType == EBattleType.GuildInternalChallenge || battleType == EBattleType.ChallengeJim ||
            battleType == EBattleType.WorldBoss || battleType == EBattleType.AttackFriend)
        {
            foreach (LoseUnitGA unit in loseUnit)
            {
				Dictionary<string, string> logContent = new Dictionary<string, string>();
                // Entries whose real (non-free) loss is zero are skipped. They can exist because
                // GetAttackUnits also reports units where only the free count changed.
                if (unit.Number > 0)
                {
					switch (unit.UnitType)
					{
						case ECombatUnitType.Hero:
							// Palace levels are formatted with "00", so level 7 becomes "07". Each
							// case maps unit.Type back to the enum for its unit type before
							// turning it into a string.
							logContent.Add("PalaceLevel",GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
							logContent.Add("OppPalaceLevel",GameApp.GameWorld.CurrentTown.PalaceLevel.ToString("00"));
							logContent.Add("MonsterType",((EHeroType)unit.Type).ToString());
							logContent.Add("MonsterNumber",unit.Number.ToString());
							break;
						case ECombatUnitType.Monster:
							logContent.Add("PalaceLevel",GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
							logContent.Add("OppPalaceLevel",GameApp.GameWorld.CurrentTown.PalaceLevel.ToString("00"));
							logContent.Add("MonsterType",((EMonsterType)unit.Type).ToString());
							logContent.Add("MonsterNumber",unit.Number.ToString());
							break;
						case ECombatUnitType.Magic:
							logContent.Add("PalaceLevel",GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
							logContent.Add("OppPalaceLevel",GameApp.GameWorld.CurrentTown.PalaceLevel.ToString("00"));
							logContent.Add("SpellType",((EMagicType)unit.Type).ToString());
							logContent.Add("SpellNumber",unit.Number.ToString());
							break;
						default:
							break;
					}
                }
            }
        }
        // Online battles get a second key/value set holding the two palace levels and the star
        // grade.
        if (battleType == EBattleType.Online)
        {
            Dictionary<string,string> logContent = new Dictionary<string, string>();
            logContent.Add("PalaceLevel",GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
            logContent.Add("Star",StarGrade.ToString());
            logContent.Add("OppPalaceLevel",GameApp.GameWorld.CurrentTown.PalaceLevel.ToString("00"));
        }
        return replay;
    }

    /// <summary>
    /// One loss record per unit kind, produced by GetAttackUnits and read by LoadReplay. Type holds
    /// a monster type for heroes and monsters, an item id for items, and a magic type for spells.
    /// </summary>
    class LoseUnitGA
    {
        /// <summary>
        /// 单元类型
        /// </summary>
        public ECombatUnitType UnitType;
        /// <summary>
        /// 英雄、士兵、道具、法术各自类型
        /// </summary>
        public int Type;
        /// <summary>
        /// 损失数量
        /// </summary>
        public int Number;

    }

    /// <summary>
    /// Fills the reward fields from StarGrade and both towns' palace levels, so UpdateComleteness
    /// must run first. Every value is computed by a config-side function, unboxed as double and
    /// truncated to int.
    /// </summary>
    public void BattleEndCount()
    {
        int attackMedal;
        int defenseMedal;
        // Medal changes for both sides come from the star grade and the two current medal totals,
        // through GameWorld.MedalCount.
        GameWorld.MedalCount(this.StarGrade, GameApp.GameWorld.PlayerTown.Medal, GameApp.GameWorld.CurrentTown.Medal, out attackMedal, out defenseMedal);
        this.AttackMedal = attackMedal;
        this.DefenseMedal = defenseMedal;

        // The four blood rewards are one config function called with index 1 to 4 as its first
        // argument. The star grade and the two palace levels follow as the remaining arguments.
        double attackBlood1 = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVPGetBlood.ToString(), 1, this.StarGrade, GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel);
        double attackBlood2 = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVPGetBlood.ToString(), 2, this.StarGrade, GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel);
        double attackBlood3 = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVPGetBlood.ToString(), 3, this.StarGrade, GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel);
        double attackBlood4 = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVPGetBlood.ToString(), 4, this.StarGrade, GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel);
        this.AttackBlood1 = (int)attackBlood1;
        this.AttackBlood2 = (int)attackBlood2;
        this.AttackBlood3 = (int)attackBlood3;
        this.AttackBlood4 = (int)attackBlood4;

        // Activity points are computed only while the activity drop buff is on. Otherwise
        // AttackActivityPoint keeps whatever value it already had.
        if (GameApp.ActivitiesSystem.ActivityBuff.mIsDropActivityPoint)
        {
            double activityPoint = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVPGetActivityPoint.ToString(), this.StarGrade, GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel);
            this.AttackActivityPoint = (int)activityPoint;
        }
        this.AttackSpirite = 0;

        // The argument order here is player palace level, enemy palace level, then stars, which
        // differs from the blood calls. SaveBattleingInfo repeats this call to get its base
        // experience.
        double heroExp = (double)GameApp.InvokeFunction(EClientConfig_FuncName.HeroGetExp.ToString(), GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel, this.StarGrade);
        this.AttackHeroExp = (int)heroExp;
    }

    /// <summary>
    /// Adds gold looted from one facility to its running total. A zero amount is ignored, so no
    /// entry is created for it and nothing about that facility reaches the replay or the war log.
    /// </summary>
    public void AddLootGold(int facilityId, int number)
    {
        if (number == 0)
        {
            return;
        }
        if (!this.mLootGold.ContainsKey(facilityId))
        {
            this.mLootGold.Add(facilityId, 0);
        }
        this.mLootGold[facilityId] += number;
    }

    /// <summary>
    /// Replaces the facility's gold total instead of adding to it, for callers that know the
    /// absolute amount. A zero amount is ignored, so it cannot clear an existing total.
    /// </summary>
    public void UpdateLootGold(int facilityId, int number)
    {
        if (number == 0)
        {
            return;
        }
        if (!this.mLootGold.ContainsKey(facilityId))
        {
            this.mLootGold.Add(facilityId, 0);
        }
        this.mLootGold[facilityId] = number;
    }

    /// <summary>
    /// Unlike gold, meat has no zero check: a zero amount still creates an entry with 0, which then
    /// appears in GetLootMeat's string and as a mugged-building record.
    /// </summary>
    public void AddLootMeat(int facilityId, int number)
    {
        if (!this.mLootMeat.ContainsKey(facilityId))
        {
            this.mLootMeat.Add(facilityId, 0);
        }
        this.mLootMeat[facilityId] += number;
    }

    /// <summary>
    /// Overwrites the facility's meat total; passing 0 sets an existing entry to 0 instead of
    /// leaving it unchanged.
    /// </summary>
    public void UpdateLootMeat(int facilityId, int number)
    {
        if (!this.mLootMeat.ContainsKey(facilityId))
        {
            this.mLootMeat.Add(facilityId, 0);
        }
        this.mLootMeat[facilityId] = number;
    }

    /// <summary>
    /// Amounts of zero or less are dropped before the room id is recorded, so an ignored call does
    /// not change mAlchemyRoomId.
    /// </summary>
    public void AddLootItem(int alchemyRoomId, int itemId, int number)
    {
        if (number <= 0)
        {
            return;
        }
        // The room id is kept only from the latest accepted call. Items looted from different
        // rooms are all later reported under this last id.
        this.mAlchemyRoomId = alchemyRoomId;
        if (!this.mLootItems.ContainsKey(itemId))
        {
            this.mLootItems.Add(itemId, 0);
        }
        this.mLootItems[itemId] += number;
    }

    public void UpdateLootItem(int alchemyRoomId, int itemId, int number)
    {
        if (number <= 0)
        {
            return;
        }
        this.mAlchemyRoomId = alchemyRoomId;
        if (!this.mLootItems.ContainsKey(itemId))
        {
            this.mLootItems.Add(itemId, 0);
        }
        this.mLootItems[itemId] = number;
    }

    /// <summary>
    /// Each earlier use of a spell in this battle raises its price by Increment. With Capacity 10,
    /// Increment 5 and two prior casts, the cost is 10 + 2 * 5 = 20.
    /// </summary>
    public int GetMagicCost(MagicTemplate template)
    {
        int cost = template.Capacity;
        if (this.MagicUsedCount.ContainsKey(template))
        {
            cost += this.MagicUsedCount[template] * template.Increment;
        }
        return cost;
    }

    /// <summary>
    /// Remaining monster sends for NpcAttack battles. -1 means no limit, because SendAUnit only
    /// refuses at exactly 0 and only decrements while above 0.
    /// </summary>
    public int mMonsterMax = -1;

    /// <summary>
    /// Gold looted per facility id, filled by AddLootGold and UpdateLootGold. It is serialized by
    /// GetLootGod and SaveBattleingInfo.
    /// </summary>
    Dictionary<int, int> mLootGold = new Dictionary<int, int>();

    Dictionary<int, int> mLootMeat = new Dictionary<int, int>();

    /// <summary>
    /// Item counts per item id. SaveBattleingInfo reports them only for Online battles.
    /// </summary>
    public Dictionary<int, int> mLootItems = new Dictionary<int, int>();

    /// <summary>
    /// 记录标识ID
    /// </summary>
    string mCurrentRID = string.Empty;

    /// <summary>
    /// Casts per spell template in this battle. It drives GetMagicCost's rising price and is
    /// written into the replay string and war logs as magic usage.
    /// </summary>
    public Dictionary<MagicTemplate, int> MagicUsedCount = new Dictionary<MagicTemplate, int>();

    /// <summary>
    /// Defender losses per facility id, then per monster type, filled by AddDefenseLose and sent as
    /// sentry-room data.
    /// </summary>
    Dictionary<int, Dictionary<EMonsterType, int>> mDefenseLose = new Dictionary<int, Dictionary<EMonsterType, int>>();

    /// <summary>
    /// Destruction count per Building object. Only SaveCastleIntrudeWarLog reads it, and only for
    /// WorldBoss battles.
    /// </summary>
    Dictionary<Building, int> mDestoryBuildingMap = new Dictionary<Building, int>();


    public Dictionary<int, AttackTarget> mAttackTargets = new Dictionary<int, AttackTarget>();

    /// <summary>
    /// Casts a spell at pos and charges for it. It returns -1 for a null template, -3 when bonus
    /// and pool points together fall short, and 0 after the spell is created and the cost and
    /// statistics are recorded.
    /// </summary>
    public int StartMagic(MagicTemplate magicTemplate, Vector3 pos)
    {
        if (magicTemplate == null) return -1;
        var magicCost = this.GetMagicCost(magicTemplate);

        // The cost is computed before this cast is counted in MagicUsedCount, so the current cast
        // pays the price that reflects earlier casts only.
        if (this.MagicPoints + this.MagicPointAdd < magicCost)
        {
            return -3;
        }
        // The battle is started before the spell is created, so casting a spell can itself begin
        // the fight.
        GameApp.BattleSystem.StartBattle();
        GameApp.BattleSystem.CreatMagic(pos, magicTemplate, 0, true);

        int usedCapacity = 0;
        // The bonus pool pays first. With cost 20, bonus 5 and pool 30: bonus becomes 0, the pool
        // pays 15 and drops to 15, and MagicUsedPoint grows by 15. When the bonus exceeds the
        // cost, only the bonus shrinks. A bonus equal to the cost takes the else branch with
        // usedCapacity 0.
        if (this.MagicPointAdd > magicCost)
        {
            this.MagicPointAdd -= magicCost;
        }
        else
        {
            usedCapacity = magicCost - this.MagicPointAdd;
            this.MagicPointAdd = 0;
            this.MagicPoints -= usedCapacity;
            this.MagicUsedPoint += usedCapacity;

        }

        // Per-spell statistics go to numbered slots: RemoveTrap uses slot 5, EnergeticShield slot
        // 3 and Summon slot 4. Spell types not named in the switch are charged but not counted in
        // any slot.
        switch (magicTemplate.MagicType)
        {
            case EMagicType.LightningStorm:
                GameApp.BattleSystem.Context.Settlement.UseMagicCount1++;
                GameApp.BattleSystem.Context.Settlement.UseMagicPointUse1 += magicCost;
                break;
            case EMagicType.FreezingSpell:
                GameApp.BattleSystem.Context.Settlement.UseMagicCount2++;
                GameApp.BattleSystem.Context.Settlement.UseMagicPointUse2 += magicCost;
                break;
            case EMagicType.RemoveTrap:
                GameApp.BattleSystem.Context.Settlement.UseMagicCount5++;
                GameApp.BattleSystem.Context.Settlement.UseMagicPointUse5 += magicCost;
                break;
            case EMagicType.EnergeticShield:
                GameApp.BattleSystem.Context.Settlement.UseMagicCount3++;
                GameApp.BattleSystem.Context.Settlement.UseMagicPointUse3 += magicCost;
                break;
            case EMagicType.Summon:
                GameApp.BattleSystem.Context.Settlement.UseMagicCount4++;
                GameApp.BattleSystem.Context.Settlement.UseMagicPointUse4 += magicCost;
                break;
        }
        // The reported total is MagicUsedPoint, which counts only points taken from the main pool
        // and leaves out bonus points.
        GameApp.BattleSystem.Context.Settlement.MagicPointUse = MagicUsedPoint;

        // Only these battle types raise the per-template use count, so for any other type
        // GetMagicCost stays at the base Capacity and no magic usage is reported.
        if (this.BattleType == EBattleType.Online || this.BattleType == EBattleType.NpcAttack ||
            this.BattleType == EBattleType.NpcDefense  || this.BattleType == EBattleType.CastleIntrude || this.BattleType == EBattleType.DomainBattle
            || this.BattleType == EBattleType.NGAttack || this.BattleType == EBattleType.NGDefense || this.BattleType == EBattleType.ChallengeJim ||
            this.BattleType == EBattleType.ChallengeHeroSam || this.BattleType == EBattleType.GuildInternalChallenge || this.BattleType == EBattleType.WorldBoss
            || this.BattleType == EBattleType.AttackFriend)
        {
            if (!this.MagicUsedCount.ContainsKey(magicTemplate))
            {
                this.MagicUsedCount.Add(magicTemplate, 0);
            }
            this.MagicUsedCount[magicTemplate]++;
        }

        return 0;
    }

    /// <summary>
    /// Deploys one unit through the battle system. For NpcAttack battles, monster sends are limited
    /// by mMonsterMax, and a failed creation shows the no-more-monster tip and returns false.
    /// </summary>
    public bool SendAUnit(ECombatUnitType type, MonsterTemplate template, float bloodPoint)
    {
        if (this.BattleType == EBattleType.NpcAttack)
        {
            if (type == ECombatUnitType.Monster)
            {
                if (this.mMonsterMax == 0)
                {
                    return false;
                }
            }
        }
        // The send is attempted before the quota is touched, so a failed creation does not use up
        // an NpcAttack monster slot.
        bool sendResult = GameApp.BattleSystem.CreateCombatUnit(type, template.TemplateID, null, bloodPoint);
        if (!sendResult)
        {
            GameApp.GameGui.AddTips(ETipsType.NoMoreMonster);
            return false;
        }
        if (this.BattleType == EBattleType.NpcAttack)
        {
            if (type == ECombatUnitType.Monster)
            {
                // With mMonsterMax 2, two monster sends succeed and bring it to 0, and the third
                // returns false. Heroes and other types never consume the quota.
                if (this.mMonsterMax > 0)
                {
                    mMonsterMax--;
                }
            }
        }
        return true;
    }

    #region 防守被攻击损失统计
    /// <summary>
    /// Adds number (default 1) defender losses of a monster type to a facility. The inner map is
    /// created on first use for that facility.
    /// </summary>
    public void AddDefenseLose(int id, EMonsterType type, int number = 1)
    {
        if (!this.mDefenseLose.ContainsKey(id))
        {
            this.mDefenseLose.Add(id, new Dictionary<EMonsterType, int>());
        }
        if (!this.mDefenseLose[id].ContainsKey(type))
        {
            this.mDefenseLose[id].Add(type, number);
        }
        else
        {
            this.mDefenseLose[id][type] += number;
        }
    }
    #endregion

    /// <summary>
    /// Counts how often each building object was destroyed: the first call stores 1, and each later
    /// call for the same object adds one.
    /// </summary>
    public void AddDestoryBuilding(Building building)
    {
        int DestoryHowValue = 0;
        if (this.mDestoryBuildingMap.TryGetValue(building, out DestoryHowValue))
        {
            DestoryHowValue++;
            this.mDestoryBuildingMap[building] = DestoryHowValue;
        }
        else
        {
            this.mDestoryBuildingMap.Add(building, 1);
        }
    }

    /// <summary>
    /// Returns true when no hero or monster entry still has units left to deploy (Count &gt; 0).
    /// Items and other unit types are not checked, and a missing type counts as sent over.
    /// </summary>
    public bool IsSendOver()
    {
        if (this.ExpeditionsArmy.ContainsKey(ECombatUnitType.Hero))
        {
            foreach (CombatUnit unit in this.ExpeditionsArmy[ECombatUnitType.Hero].Values)
            {
                if (unit.Count > 0)
                {
                    return false;
                }
            }
        }
        if (this.ExpeditionsArmy.ContainsKey(ECombatUnitType.Monster))
        {
            foreach (CombatUnit monster in this.ExpeditionsArmy[ECombatUnitType.Monster].Values)
            {
                if (monster.Count > 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Encodes used units as "+"-separated entries of "combatType-templateId-used-deaths", with
    /// "-techType-techLevel" appended when a tech template is in use. It also returns per-kind
    /// losses in loseUnit for LoadReplay.
    /// </summary>
    private string GetAttackUnits(out List<LoseUnitGA> loseUnit)
    {
        string units = string.Empty;
        loseUnit = new List<LoseUnitGA>();
        foreach (ECombatUnitType type in this.ExpeditionsArmy.Keys)
        {
            foreach (CombatUnit unit in this.ExpeditionsArmy[type].Values)
            {
                // A unit is reported when real units were spent or when its free count changed.
                // Changes to free units alone still produce an entry.
                if (unit.BeforeCount - unit.Count > 0 || unit.BeforeFreeCount != unit.FreeCount)
                {
                    LoseUnitGA loseUnitGA = new LoseUnitGA();
                    loseUnitGA.UnitType = type;
                    if (type == ECombatUnitType.Hero || type == ECombatUnitType.Monster)
                    {
                        loseUnitGA.Type = (int)unit.MonsterTemplate.MonsterType;
                        loseUnitGA.Number = unit.BeforeCount - unit.Count;
                        loseUnit.Add(loseUnitGA);
                        if (unit.Tech != null)
                        {
                            var tech = unit.Tech.GetTechTemplateUse();
                            if (tech != null)
                            {
                                int techType = tech.TechType;
                                int techLevel = tech.Level;
                                // Used counts both real and free units: with BeforeCount 10, Count
                                // 6, BeforeFreeCount 2 and FreeCount 1, the field is (10 + 2) - 6
                                // - 1 = 5. The loss record keeps only the real part, 10 - 6 = 4.
                                units = units + (int)unit.CombatUnitType + "-"
                                        + unit.MonsterTemplate.TemplateID + "-"
                                            + ((unit.BeforeCount + unit.BeforeFreeCount) - unit.Count - unit.FreeCount) + "-" +
                                            unit.GetTotalDeathCount() + "-" + techType + "-" + techLevel + "+";
                                // Skips the plain encoding below, so a unit with a usable tech
                                // gets exactly one entry.
                                continue;
                            }
                        }
                        units = units + (int)unit.CombatUnitType + "-"
                                    + unit.MonsterTemplate.TemplateID + "-"
                                    + ((unit.BeforeCount + unit.BeforeFreeCount) - unit.Count - unit.FreeCount) + "-" + unit.GetTotalDeathCount() + "+";
                    }
                    else if (type == ECombatUnitType.Item)
                    {
                        // Items are recorded by item id in the loss record but by template id in
                        // the string, and the free counts are left out of both.
                        loseUnitGA.Type = unit.Item.mItemId;
                        loseUnitGA.Number = unit.BeforeCount - unit.Count;
                        loseUnit.Add(loseUnitGA);
                        units = units + (int)unit.CombatUnitType + "-" + unit.Item.mTemplate.TemplateID + "-" + (unit.BeforeCount - unit.Count) + "-" + unit.GetTotalDeathCount() + "+";
                    }
                }
            }
        }
        // Spells come from MagicUsedCount, not ExpeditionsArmy, with the cast count as the used
        // field and a fixed 0 for deaths.
        foreach (MagicTemplate template in this.MagicUsedCount.Keys)
        {
            units = units + (int)ECombatUnitType.Magic + "-" + template.TemplateID + "-" + this.MagicUsedCount[template] + "-0+";
            LoseUnitGA loseUnitGA = new LoseUnitGA();
            loseUnitGA.UnitType = ECombatUnitType.Magic;
            loseUnitGA.Type = (int)template.MagicType;
            loseUnitGA.Number = this.MagicUsedCount[template];
            loseUnit.Add(loseUnitGA);
        }

        // Drops the trailing "+" left by the last entry. An empty result is returned as an empty
        // string.
        if (units.Length > 0)
        {
            units = units.Substring(0, units.Length - 1);
        }

        return units;
    }

    /// <summary>
    /// Serializes gold loot as "id,amount;" pairs and keeps the trailing semicolon: facilities 5
    /// and 7 with 100 and 40 give "5,100;7,40;".
    /// </summary>
    private string GetLootGod()
    {
        string lootGod = string.Empty;
        foreach (int id in this.mLootGold.Keys)
        {
            lootGod = lootGod + id + "," + this.mLootGold[id] + ";";
        }
        return lootGod;
    }

    /// <summary>
    /// Same "id,amount;" format as GetLootGod, for meat. Entries created with 0 by the meat methods
    /// appear as "id,0;".
    /// </summary>
    private string GetLootMeat()
    {
        string lootMeat = string.Empty;
        foreach (int id in this.mLootMeat.Keys)
        {
            lootMeat = lootMeat + id + "," + this.mLootMeat[id] + ";";
        }
        return lootMeat;
    }

    /// <summary>
    /// Encodes each deployed hero as "templateId-star-skill...", separated by "+". For example,
    /// hero 301 at star 2 with skills 11 and 12 gives "301-2-11-12". With no Hero key the result is
    /// empty.
    /// </summary>
    private string GetHeroSkills()
    {
        string heroSkills = string.Empty;
        if (this.ExpeditionsArmy.ContainsKey(ECombatUnitType.Hero))
        {
            foreach (CombatUnit hero in this.ExpeditionsArmy[ECombatUnitType.Hero].Values)
            {
                heroSkills = heroSkills + hero.MonsterTemplate.TemplateID + "-" + hero.HeroStar + "-";
                // The skills come from the player's own hero record, so every deployed hero type
                // must exist in PlayerTown.Heroes or the indexer throws.
                Hero op_hero = GameApp.GameWorld.PlayerTown.Heroes[hero.MonsterTemplate.HeroType];
                foreach (int skillid in op_hero.GetSkillsUse())
                {
                    heroSkills = heroSkills + skillid + "-";
                }
                // Trims the "-" after the last skill, or after the star when there are no skills.
                // The later trim removes the final "+", which needs at least one hero in the Hero
                // map for the Substring length to stay non-negative.
                heroSkills = heroSkills.Substring(0, heroSkills.Length - 1);
                heroSkills += "+";
            }
            heroSkills = heroSkills.Substring(0, heroSkills.Length - 1);
        }
        return heroSkills;
    }

    /// <summary>
    /// Builds and sends the war log for attack battles: mugged buildings, loot, hero experience and
    /// HP, spent troops, defender losses, and the RebuildData statistics. Star grade and
    /// BattleEndCount rewards should be set before the call.
    /// </summary>
    public void SaveBattleingInfo()
    {
        float lootGold = 0;
        float lootMeat = 0;
        List<fight.Muggedbuilding> buildItems = new List<fight.Muggedbuilding>();
        foreach (int buildingId in this.mLootGold.Keys)
        {
            int getGold = this.mLootGold[buildingId];
            fight.Muggedbuilding muggedbuliding = new fight.Muggedbuilding();
            muggedbuliding.ubid = buildingId;
            // Gold entries are tagged with type 3 and meat with type 4. Looted items later use
            // their template's CSubTypeID as the type.
            muggedbuliding.type = 3;
            muggedbuliding.amount = getGold;
            buildItems.Add(muggedbuliding);
            lootGold += getGold;
        }
        foreach (int buildingId in this.mLootMeat.Keys)
        {
            int getMeat = this.mLootMeat[buildingId];
            fight.Muggedbuilding muggedbuliding = new fight.Muggedbuilding();
            muggedbuliding.ubid = buildingId;
            muggedbuliding.type = 4;
            muggedbuliding.amount = getMeat;
            buildItems.Add(muggedbuliding);
            lootMeat += getMeat;
        }
        int attackMedal;
        int defenseMedal;
        GameWorld.MedalCount(this.StarGrade, GameApp.GameWorld.PlayerTown.Medal, GameApp.GameWorld.CurrentTown.Medal, out attackMedal, out defenseMedal);

        #region 联网战斗日志

        // The request carries the shared operation id and this settlement's replay id, so a replay
        // from LoadReplay and this log refer to the same battle.
        SubmitWarLog.request warlog = new SubmitWarLog.request();
        warlog.op_id = GameWorld.NetOpId;
        warlog.lid = 1;
        warlog.replay_id = this.CurrentRID;
        warlog.opponent = GameApp.GameWorld.CurrentTown.PlayerId;
        // Defender level and name are filled only when an enemy town is loaded; otherwise the
        // request keeps its defaults for them.
        if (GameApp.GameWorld.mEnemyTown != null)
        {
            warlog.def_level = GameApp.GameWorld.mEnemyTown.PlayerLevel;
            warlog.def_name = GameApp.GameWorld.mEnemyTown.NickName;
        }
        #region 战斗收益数据
        fight.Loot loot = new fight.Loot();
        loot.star = this.StarGrade;
        // Percentage destroyed, truncated: 0.857 gives 85. The Online branch divides it by 100f
        // again, so the medal rank bonus receives 0.85, not the original float.
        loot.damage = (int)(this.BattleCompleteness * 100);
        if (this.BattleType == EBattleType.Online)
        {
            Debug.Log("SaveBattleingInfo");
            // Online loot is the summed facility loot plus a rank-based bonus for the same damage,
            // applied to gold, meat and blood1. Items are reported only in this branch.
            loot.gold = (int)lootGold + GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Gold, loot.damage / 100f);
            loot.meat = (int)lootMeat + GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Meat, loot.damage / 100f);
            loot.blood1 = this.AttackBlood1 + GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Blood1, loot.damage / 100f);
            foreach (int itemId in this.mLootItems.Keys)
            {
                town.Item item = new town.Item();
                item.id = itemId;
                item.count = this.mLootItems[itemId];
                if (!loot.HasItems)
                {
                    loot.items = new List<town.Item>();
                }
                loot.items.Add(item);

                ClientItemTemplate itemTemplate = ClientItemTemplate.GetTemplate(itemId);
                fight.Muggedbuilding muggedbuliding = new fight.Muggedbuilding();
                // Each looted item also becomes a mugged-building record under the single
                // remembered room id, with the item template's sub-type as its type.
                muggedbuliding.ubid = this.mAlchemyRoomId;
                muggedbuliding.type = itemTemplate.CSubTypeID;
                muggedbuliding.amount = this.mLootItems[itemId];
                buildItems.Add(muggedbuliding);
                Debug.Log(itemId + " _ " + this.mLootItems[itemId]);
                Debug.Log(this.mAlchemyRoomId + " _ " + itemTemplate.CSubTypeID + " _ " + this.mLootItems[itemId]);
            }

        }
        else if (this.BattleType == EBattleType.AttackFriend)
        {
        }
        else
        {
            // Other battle types report the raw summed loot with no rank bonus. AttackFriend sets
            // no resource fields at all.
            loot.gold = (int)lootGold;
            loot.meat = (int)lootMeat;
            loot.blood1 = this.AttackBlood1;
        }
        // Set for every battle type. It holds 0 or an earlier value when BattleEndCount did not
        // compute activity points.
        loot.activity_point = this.AttackActivityPoint;
        #endregion 

        var heroExps = new List<fight.HeroExp>();
        var heroHps = new List<fight.HeroHp>();

        // Base experience is recomputed here instead of read from AttackHeroExp, so it uses the
        // current StarGrade and palace levels.
        var baseExp = (double)GameApp.InvokeFunction(EClientConfig_FuncName.HeroGetExp.ToString(), GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel, this.StarGrade);
        var baseExpInt = (int)baseExp;
        if (this.ExpeditionsArmy.ContainsKey(ECombatUnitType.Hero))
        {
            foreach (CombatUnit hero in this.ExpeditionsArmy[ECombatUnitType.Hero].Values)
            {
                var heroType = hero.MonsterTemplate.HeroType;
                float heroAddition = BufferManager.GetInstance().GetHeroExpUpPercent(heroType, true);
                float activity = GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff);
                // Bonuses add to the multiplier and the result is truncated: base 100 with a 0.2
                // hero bonus and a 0.1 activity buff gives (int)(100 * 1.3) = 130.
                var heroRealityExp = (int)(baseExpInt * (1 + heroAddition + activity));
                var heroExp = new fight.HeroExp();
                heroExp.hero_type = (int)heroType;
                heroExp.exp = heroRealityExp;
                heroExps.Add(heroExp);

                var heroHp = new fight.HeroHp();
                heroHp.hero_type = (int)heroType;
                // HP is sent scaled by 100 and truncated, so 0.756 becomes 75. The recovery start
                // time is included only when the player owns that hero type.
                heroHp.cur_hp = (int)(hero.HeroHealthPoint * 100);
                if (GameApp.GameWorld.PlayerTown.Heroes.ContainsKey(heroType))
                {
                    heroHp.last_ts = GameApp.GameWorld.PlayerTown.Heroes[heroType].HpRecoverStartTime;
                }
                heroHps.Add(heroHp);
            }
        }
        loot.hero_exp = heroExps;
        warlog.loot = loot;
        #endregion

        #region 所损失部队数据合并
        // Spent troops carry hero HP, pool points used, and the current magic-room and heart
        // timers so the server can pick up the player's state.
        fight.ExpendedTroops troops = new fight.ExpendedTroops();
        troops.heros = heroHps;
        troops.magic_point = this.MagicUsedPoint;
        if (GameApp.GameWorld.PlayerTown != null)
        {
            if (GameApp.GameWorld.PlayerTown.MagicRoom != null)
            {
                troops.magic_room_ts = GameApp.GameWorld.PlayerTown.MagicRoom.PointStartTime;
                troops.magic_room_point = GameApp.GameWorld.PlayerTown.MagicRoom.PointNumber;
            }
            troops.heart = GameApp.GameWorld.PlayerTown.HeartNumber;
            troops.heart_ts = GameApp.GameWorld.PlayerTown.HeartStartTime;
        }
        List<fight.CombatUnit> combatUnits = new List<fight.CombatUnit>();
        foreach (var dicCombat in ExpeditionsArmy.Values)
        {
            foreach (CombatUnit combat in dicCombat.Values)
            {
                // Only units whose real or free count changed are reported; untouched units in the
                // army are left out.
                if (combat.BeforeCount != combat.Count || combat.BeforeFreeCount != combat.FreeCount)
                {
                    fight.CombatUnit unit = new fight.CombatUnit();

                    unit.combat_type = (int)combat.CombatUnitType;
                    if (combat.CombatUnitType == ECombatUnitType.Magic)
                    {
                        unit.unit_type = combat.MagicTemplate.Type;
                        unit.level = combat.MagicTemplate.Level;
                    }
                    else if (combat.CombatUnitType == ECombatUnitType.Monster || combat.CombatUnitType == ECombatUnitType.Hero)
                    {
                        unit.unit_type = combat.MonsterTemplate.Type;
                        unit.level = combat.MonsterTemplate.Level;
                        if (combat.Tech != null)
                        {
                            var tech = combat.Tech.GetTechTemplateUse();
                            if (tech != null)
                            {
                                unit.tech_type = tech.TechType;
                                unit.tech_level = tech.Level;
                            }
                        }
                    }
                    else if (combat.CombatUnitType == ECombatUnitType.Item)
                    {
                        unit.unit_type = combat.Item.mItemId;
                    }
                    else if (combat.CombatUnitType == ECombatUnitType.Dragon)
                    {
                        // Dragon units are cast through object to DragonCombatUnit to read the
                        // template level, so every unit of the Dragon type must actually be that
                        // class or the cast throws.
                        unit.level = ((DragonCombatUnit)(object)combat).Template.Level;
                    }

                    // Real and free use are split: count is real units spent and shadow_count is
                    // free units spent. Shadow deaths are total deaths minus real deaths.
                    unit.count = combat.BeforeCount - combat.Count;
                    unit.shadow_count = (combat.BeforeFreeCount - combat.FreeCount);
                    unit.dead_count = combat.GetRealDeathCount();
                    unit.shadow_dead_count = combat.GetTotalDeathCount() - combat.GetRealDeathCount();
                    combatUnits.Add(unit);
                }
            }
        }
        // Spells are appended from MagicUsedCount with count and dead_count both equal to the cast
        // count, since a cast spell is fully used.
        foreach (MagicTemplate template in this.MagicUsedCount.Keys)
        {
            fight.CombatUnit unit = new fight.CombatUnit();
            unit.combat_type = (int)ECombatUnitType.Magic;
            unit.unit_type = template.Type;
            unit.level = template.Level;
            unit.count = this.MagicUsedCount[template];
            unit.dead_count = this.MagicUsedCount[template];
            combatUnits.Add(unit);
        }
        troops.combat_units = combatUnits;
        warlog.troops = troops;
        #endregion

        #region 所摧毁建筑数据
        // Mugged buildings from the loot loops are sent with the sentry-room losses collected
        // through AddDefenseLose.
        fight.RuinedTown ruined_town = new fight.RuinedTown();
        ruined_town.buildings = buildItems;
        #region 防守统计（守卫室--所死兵，机枪、昆虫等）
        ruined_town.sentry_room = new List<fight.SentryRoom>();
        foreach (int facilityId in this.mDefenseLose.Keys)
        {
            fight.SentryRoom sentryRoom = new fight.SentryRoom();
            sentryRoom.ubid = facilityId;
            sentryRoom.troops = new List<common.Troop>();
            foreach (EMonsterType type in this.mDefenseLose[facilityId].Keys)
            {
                common.Troop monster = new common.Troop();
                monster.troop_type = (int)type;
                monster.amount = this.mDefenseLose[facilityId][type];
                sentryRoom.troops.Add(monster);
            }
            ruined_town.sentry_room.Add(sentryRoom);
        }
        #endregion
        warlog.ruined_town = ruined_town;
        #endregion

        warlog.mode = (int)this.BattleType;
        warlog.replay_version = CommonSettings.RecordVersion;
        // RebuildData reruns CalCulateResult and fills the statistics block, so it must come after
        // every other update to the settlement for the sent numbers to be final.
        warlog.sec_round_end_flow = RebuildData(warlog.sec_round_end_flow);
        GameApp.SendToServer(warlog, Protocol.SubmitWarLog.Tag);

        #region 玩家数据当前状态上传服务端
        // After the war log is queued, the daily quest system uploads the player's current state
        // as well.
        GameApp.DailyQuestSystem.SendServerInfo();
        #endregion
    }

    /// <summary>
    /// War log for attacking an NPC. Loot comes from the NPC manager's reward instead of the
    /// settlement's loot maps, and the manager is told the battle ended only after the log is sent.
    /// </summary>
    public void SaveNpcAttackWarLog(NpcManager npcmanager)
    {
        SubmitWarLog.request warlog = new SubmitWarLog.request();
        warlog.op_id = GameWorld.NetOpId;
        warlog.opponent = 0;
        if (GameApp.GameWorld.mEnemyTown != null)
        {
            warlog.def_level = GameApp.GameWorld.mEnemyTown.PlayerLevel;
            warlog.def_name = GameApp.GameWorld.mEnemyTown.NickName;
        }
        #region 战斗收益数据
        fight.Loot loot = new fight.Loot();
        loot.star = this.StarGrade;
        loot.damage = (int)(this.BattleCompleteness * 100);
        // The items list is created before SetNPCRewards because that method adds speed-up items
        // to it without checking for null.
        loot.items = new List<town.Item>();
        SetNPCRewards(loot, npcmanager.mReward);
        #endregion

        #region 战斗收益--英雄经验
        List<fight.HeroExp> heroExps = new List<fight.HeroExp>();
        List<fight.HeroHp> heroHps = new List<fight.HeroHp>();
        // Hero experience starts from the NPC reward's fixed value instead of the config function,
        // then gets the same hero and activity multipliers.
        int baseExp = npcmanager.mReward.mHeroExp;
        if (this.ExpeditionsArmy.ContainsKey(ECombatUnitType.Hero))
        {
            foreach (CombatUnit hero in this.ExpeditionsArmy[ECombatUnitType.Hero].Values)
            {
                var heroType = hero.MonsterTemplate.HeroType;
                float heroAddition = BufferManager.GetInstance().GetHeroExpUpPercent(heroType, true);
                float activity = GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff);
                int heroRealityExp = (int)(baseExp * (1 + heroAddition + activity));

                var heroExp = new fight.HeroExp();
                heroExp.hero_type = (int)heroType;
                heroExp.exp = heroRealityExp;
                heroExps.Add(heroExp);

                var heroHp = new fight.HeroHp();
                heroHp.hero_type = (int)heroType;
                heroHp.cur_hp = (int)(hero.HeroHealthPoint * 100);
                if (GameApp.GameWorld.PlayerTown.Heroes.ContainsKey(heroType))
                {
                    heroHp.last_ts = GameApp.GameWorld.PlayerTown.Heroes[heroType].HpRecoverStartTime;
                }
                heroHps.Add(heroHp);
            }
        }
        loot.hero_exp = heroExps;
        warlog.loot = loot;
        #endregion

        #region 所损失部队数据合并
        fight.ExpendedTroops troops = new fight.ExpendedTroops();
        troops.heros = heroHps;
        troops.magic_point = this.MagicUsedPoint;
        if (GameApp.GameWorld.PlayerTown != null)
        {
            if (GameApp.GameWorld.PlayerTown.MagicRoom != null)
            {
                troops.magic_room_ts = GameApp.GameWorld.PlayerTown.MagicRoom.PointStartTime;
                troops.magic_room_point = GameApp.GameWorld.PlayerTown.MagicRoom.PointNumber;
            }
            troops.heart = GameApp.GameWorld.PlayerTown.HeartNumber;
            troops.heart_ts = GameApp.GameWorld.PlayerTown.HeartStartTime;
        }
        List<fight.CombatUnit> combatUnits = new List<fight.CombatUnit>();
        foreach (var dicCombat in ExpeditionsArmy.Values)
        {
            foreach (CombatUnit combat in dicCombat.Values)
            {
                // This path reports spent units and does not append spells from MagicUsedCount,
                // unlike SaveBattleingInfo.
                if (combat.BeforeCount != combat.Count || combat.BeforeFreeCount != combat.FreeCount)
                {
                    fight.CombatUnit unit = new fight.CombatUnit();

                    unit.combat_type = (int)combat.CombatUnitType;
                    if (combat.CombatUnitType == ECombatUnitType.Magic)
                    {
                        unit.unit_type = combat.MagicTemplate.Type;
                        unit.level = combat.MagicTemplate.Level;
                    }
                    else if (combat.CombatUnitType == ECombatUnitType.Monster || combat.CombatUnitType == ECombatUnitType.Hero)
                    {
                        if (combat.Tech != null)
                        {
                            var tech = combat.Tech.GetTechTemplateUse();
                            if (tech != null)
                            {
                                unit.tech_type = tech.TechType;
                                unit.tech_level = tech.Level;
                            }
                        }
                        unit.unit_type = combat.MonsterTemplate.Type;
                        unit.level = combat.MonsterTemplate.Level;
                    }
                    else if (combat.CombatUnitType == ECombatUnitType.Item)
                    {
                        unit.unit_type = combat.Item.mItemId;
                    }
                    else if (combat.CombatUnitType == ECombatUnitType.Dragon)
                    {
                        unit.level = ((DragonCombatUnit)(object)combat).Template.Level;
                    }

                    unit.count = combat.BeforeCount - combat.Count;
                    unit.shadow_count = (combat.BeforeFreeCount - combat.FreeCount);
                    unit.dead_count = combat.GetRealDeathCount();
                    unit.shadow_dead_count = combat.GetTotalDeathCount() - combat.GetRealDeathCount();
                    combatUnits.Add(unit);
                }
            }
        }
        troops.combat_units = combatUnits;
        warlog.troops = troops;
        #endregion

        warlog.mode = (int)this.BattleType;
        warlog.sec_round_end_flow = RebuildData(warlog.sec_round_end_flow);
        GameApp.SendToServer(warlog, Protocol.SubmitWarLog.Tag);

        #region 玩家数据当前状态上传服务端
        GameApp.DailyQuestSystem.SendServerInfo();
        #endregion
        // Closing the PvE session comes last, after the log and state upload have been sent.
        npcmanager.SendEndPve();
    }

    /// <summary>
    /// War log for defending against an NPC. The heroes in defenseArmy earn experience, and results
    /// go into the defensive fields def_loot and def_troops instead of loot and troops.
    /// </summary>
    public void SaveNpcDefenseWarLog(NpcManager npcmanager, List<CombatUnit> defenseArmy)
    {
        SubmitWarLog.request warlog = new SubmitWarLog.request();
        warlog.op_id = GameWorld.NetOpId;
        warlog.opponent = 0;
        if (GameApp.GameWorld.mEnemyTown != null)
        {
            warlog.def_level = GameApp.GameWorld.mEnemyTown.PlayerLevel;
            warlog.def_name = GameApp.GameWorld.mEnemyTown.NickName;
        }

        #region 战斗收益数据
        fight.Loot loot = new fight.Loot();
        loot.star = this.StarGrade;
        loot.damage = (int)(this.BattleCompleteness * 100);
        loot.items = new List<town.Item>();
        SetNPCRewards(loot, npcmanager.mReward);
        #endregion

        #region 战斗收益--英雄经验
        List<fight.HeroExp> heroExps = new List<fight.HeroExp>();
        List<fight.HeroHp> heroHps = new List<fight.HeroHp>();
        int baseExp = npcmanager.mReward.mHeroExp;
        // Every unit in defenseArmy is treated as a hero through its MonsterTemplate.HeroType, so
        // the caller should pass only hero units.
        foreach (CombatUnit hero in defenseArmy)
        {
            var heroType = hero.MonsterTemplate.HeroType;
            float heroAddition = BufferManager.GetInstance().GetHeroExpUpPercent(heroType, true);
            float activity = GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff);
            int heroRealityExp = (int)(baseExp * (1 + heroAddition + activity));

            var heroExp = new fight.HeroExp();
            heroExp.hero_type = (int)heroType;
            heroExp.exp = heroRealityExp;
            heroExps.Add(heroExp);

            var heroHp = new fight.HeroHp();
            heroHp.hero_type = (int)heroType;
            heroHp.cur_hp = (int)(hero.HeroHealthPoint * 100);
            if (GameApp.GameWorld.PlayerTown.Heroes.ContainsKey(heroType))
            {
                heroHp.last_ts = GameApp.GameWorld.PlayerTown.Heroes[heroType].HpRecoverStartTime;
            }
            heroHps.Add(heroHp);
        }
        loot.hero_exp = heroExps;
        warlog.def_loot = loot;
        #endregion

        #region 所损失部队数据合并
        fight.ExpendedTroops troops = new fight.ExpendedTroops();
        troops.heros = heroHps;
        troops.magic_point = this.MagicUsedPoint;
        if (GameApp.GameWorld.PlayerTown != null)
        {
            if (GameApp.GameWorld.PlayerTown.MagicRoom != null)
            {
                troops.magic_room_ts = GameApp.GameWorld.PlayerTown.MagicRoom.PointStartTime;
                troops.magic_room_point = GameApp.GameWorld.PlayerTown.MagicRoom.PointNumber;
            }
            troops.heart = GameApp.GameWorld.PlayerTown.HeartNumber;
            troops.heart_ts = GameApp.GameWorld.PlayerTown.HeartStartTime;
        }
        // The defensive troop block has no combat-unit list, only hero HP, magic points and
        // timers.
        warlog.def_troops = troops;
        #endregion

        #region 所摧毁建筑数据
        // Only sentry-room losses are sent here; there are no mugged-building entries.
        fight.RuinedTown ruined_town = new fight.RuinedTown();
        #region 防守统计（守卫室--所死兵，机枪、昆虫等）
        ruined_town.sentry_room = new List<fight.SentryRoom>();
        foreach (int facilityId in this.mDefenseLose.Keys)
        {
            fight.SentryRoom sentryRoom = new fight.SentryRoom();
            sentryRoom.ubid = facilityId;
            sentryRoom.troops = new List<common.Troop>();
            foreach (EMonsterType type in this.mDefenseLose[facilityId].Keys)
            {
                common.Troop monster = new common.Troop();
                monster.troop_type = (int)type;
                monster.amount = this.mDefenseLose[facilityId][type];
                sentryRoom.troops.Add(monster);
            }
            ruined_town.sentry_room.Add(sentryRoom);
        }
        #endregion
        warlog.ruined_town = ruined_town;
        #endregion

        warlog.mode = (int)this.BattleType;
        warlog.sec_round_end_flow = RebuildData(warlog.sec_round_end_flow);
        GameApp.SendToServer(warlog, Protocol.SubmitWarLog.Tag);

        #region 玩家数据当前状态上传服务端
        GameApp.DailyQuestSystem.SendServerInfo();
        #endregion
        npcmanager.SendEndPve();
    }

    //城堡入侵记录数据
    public void SaveCastleIntrudeWarLog()
    {
        // War log for the event battles (CastleIntrude, ChallengeJim, ChallengeHeroSam,
        // WorldBoss). Rewards come from each event's reward data, experience from AttackHeroExp,
        // and building data is added only for WorldBoss.
        SubmitWarLog.request warlog = new SubmitWarLog.request();
        warlog.op_id = GameWorld.NetOpId;
        warlog.opponent = 0;
        if (GameApp.GameWorld.mEnemyTown != null)
        {
            warlog.def_level = GameApp.GameWorld.mEnemyTown.PlayerLevel;
            warlog.def_name = GameApp.GameWorld.mEnemyTown.NickName;
        }

        #region 战斗收益数据
        fight.Loot loot = new fight.Loot();
        loot.star = this.StarGrade;
        loot.damage = (int)(this.BattleCompleteness * 100);
        loot.items = new List<town.Item>();
        // Each event type reads its own reward object. A type with no branch here only gets star
        // and damage in its loot.
        if (this.BattleType == EBattleType.CastleIntrude)
            SetNPCRewards(loot, GameApp.ActivitiesSystem.CastleIntrude.mReward);
        else if (this.BattleType == EBattleType.ChallengeJim)
            SetNPCRewards(loot, GameApp.ActivitiesSystem.ChallengeJim.mReward);
        else if (this.BattleType == EBattleType.ChallengeHeroSam)
            SetNPCRewards(loot, GameApp.ActivitiesSystem.SamHeroTreasure.mReward);
        else if (this.BattleType == EBattleType.WorldBoss)
        {
            // World-boss resources are converted by the event, added straight to the player's
            // town, and also reported in the loot with the battle score.
            var worldBossGold = GameApp.ActivitiesSystem.ChallengeWorldBoss.Reward(this.AcquireGold);
            var worldBossMeat = GameApp.ActivitiesSystem.ChallengeWorldBoss.Reward(this.AcquireMeat);
            GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Gold, worldBossGold, true, "worldBoss");
            GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Meat, worldBossMeat, true, "worldBoss");
            loot.gold = worldBossGold;
            loot.meat = worldBossMeat;
            loot.score = GetWorldBossScore();
        }

        #endregion

        #region 战斗收益--英雄经验
        List<fight.HeroExp> heroExps = new List<fight.HeroExp>();
        List<fight.HeroHp> heroHps = new List<fight.HeroHp>();
        // The base is the AttackHeroExp value from BattleEndCount, so that method must have run;
        // otherwise the base is 0 or stale.
        int baseExp = this.AttackHeroExp;
        if (this.ExpeditionsArmy.ContainsKey(ECombatUnitType.Hero))
        {
            foreach (CombatUnit hero in this.ExpeditionsArmy[ECombatUnitType.Hero].Values)
            {
                var heroType = hero.MonsterTemplate.HeroType;
                float heroAddition = BufferManager.GetInstance().GetHeroExpUpPercent(heroType, true);
                float activity = GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff);
                int heroRealityExp = (int)(baseExp * (1 + heroAddition + activity));

                var heroExp = new fight.HeroExp();
                heroExp.hero_type = (int)heroType;
                // For ChallengeHeroSam, experience is taken from AttackHeroExpDic. A hero type
                // missing from it keeps the unset default exp instead of the computed value.
                if (this.BattleType == EBattleType.ChallengeHeroSam)
                {
                    if (this.AttackHeroExpDic.ContainsKey(hero.MonsterTemplate.HeroType))
                    {
                        heroExp.exp = this.AttackHeroExpDic[hero.MonsterTemplate.HeroType];
                    }
                }
                else
                {
                    heroExp.exp = heroRealityExp;
                }

                heroExps.Add(heroExp);

                var heroHp = new fight.HeroHp();
                heroHp.hero_type = (int)heroType;
                heroHp.cur_hp = (int)(hero.HeroHealthPoint * 100);
                if (GameApp.GameWorld.PlayerTown.Heroes.ContainsKey(heroType))
                {
                    heroHp.last_ts = GameApp.GameWorld.PlayerTown.Heroes[heroType].HpRecoverStartTime;
                }
                heroHps.Add(heroHp);
            }
        }
        loot.hero_exp = heroExps;
        warlog.loot = loot;
        #endregion

        #region 所损失部队数据合并
        fight.ExpendedTroops troops = new fight.ExpendedTroops();
        troops.heros = heroHps;
        troops.magic_point = this.MagicUsedPoint;
        if (GameApp.GameWorld.PlayerTown != null)
        {
            if (GameApp.GameWorld.PlayerTown.MagicRoom != null)
            {
                troops.magic_room_ts = GameApp.GameWorld.PlayerTown.MagicRoom.PointStartTime;
                troops.magic_room_point = GameApp.GameWorld.PlayerTown.MagicRoom.PointNumber;
            }
            troops.heart = GameApp.GameWorld.PlayerTown.HeartNumber;
            troops.heart_ts = GameApp.GameWorld.PlayerTown.HeartStartTime;
        }
        List<fight.CombatUnit> combatUnits = new List<fight.CombatUnit>();
        foreach (var dicCombat in ExpeditionsArmy.Values)
        {
            foreach (CombatUnit combat in dicCombat.Values)
            {
                // Only changes in real counts are checked here; a unit whose free count alone
                // changed is not reported on this path.
                if (combat.BeforeCount != combat.Count)
                {
                    fight.CombatUnit unit = new fight.CombatUnit();

                    unit.combat_type = (int)combat.CombatUnitType;
                    if (combat.CombatUnitType == ECombatUnitType.Magic)
                    {
                        unit.unit_type = combat.MagicTemplate.Type;
                        unit.level = combat.MagicTemplate.Level;
                    }
                    else if (combat.CombatUnitType == ECombatUnitType.Monster || combat.CombatUnitType == ECombatUnitType.Hero)
                    {
                        if (combat.Tech != null)
                        {
                            var tech = combat.Tech.GetTechTemplateUse();
                            if (tech != null)
                            {
                                unit.tech_type = tech.TechType;
                                unit.tech_level = tech.Level;
                            }
                        }
                        unit.unit_type = combat.MonsterTemplate.Type;
                        unit.level = combat.MonsterTemplate.Level;
                    }
                    else if (combat.CombatUnitType == ECombatUnitType.Item)
                    {
                        unit.unit_type = combat.Item.mItemId;
                    }
                    else if (combat.CombatUnitType == ECombatUnitType.Dragon)
                    {
                        unit.level = ((DragonCombatUnit)(object)combat).Template.Level;
                    }

                    unit.count = combat.BeforeCount - combat.Count;
                    unit.shadow_count = (combat.BeforeFreeCount - combat.FreeCount);
                    unit.dead_count = combat.GetRealDeathCount();
                    unit.shadow_dead_count = combat.GetTotalDeathCount() - combat.GetRealDeathCount();
                    combatUnits.Add(unit);
                }
            }
        }
        troops.combat_units = combatUnits;
        warlog.troops = troops;
        #endregion

        warlog.mode = (int)this.BattleType;

        #region 世界 boss 战独有的所摧毁建筑数据
        // Only world-boss battles report destroyed buildings, one entry per building object with
        // the destroy count from AddDestoryBuilding.
        if (BattleType == EBattleType.WorldBoss)
        {
            fight.RuinedTown ruined_town = new fight.RuinedTown();
            ruined_town.ruined_buildings = new List<fight.RuinedBuilding>();
            foreach (var singleBuildingKvp in mDestoryBuildingMap)
            {
                fight.RuinedBuilding ruinedBuilding = new fight.RuinedBuilding();
                ruinedBuilding.ubid = singleBuildingKvp.Key.FacilityId;
                ruinedBuilding.count = singleBuildingKvp.Value;
                ruined_town.ruined_buildings.Add(ruinedBuilding);
            }
            warlog.ruined_town = ruined_town;
        }
        #endregion

        warlog.sec_round_end_flow = RebuildData(warlog.sec_round_end_flow);
        GameApp.SendToServer(warlog, Protocol.SubmitWarLog.Tag);

        #region 玩家数据当前状态上传服务端
        GameApp.DailyQuestSystem.SendServerInfo();
        #endregion
    }

    /// <summary>
    /// Copies reward values into the loot only when positive, so fields for zero or negative
    /// rewards stay unset. loot.items must already exist.
    /// </summary>
    void SetNPCRewards(fight.Loot loot, NpcReward reward)
    {
        if (reward.mCrystal > 0)
        {
            loot.crystal = reward.mCrystal;
        }
        if (reward.mGold > 0)
        {
            loot.gold = reward.mGold;
        }
        if (reward.mMeat > 0)
        {
            loot.meat = reward.mMeat;
        }
        if (reward.mBoold_1 > 0)
        {
            loot.blood1 = reward.mBoold_1;
        }
        if (reward.mBoold_2 > 0)
        {
            loot.blood2 = reward.mBoold_2;
        }
        if (reward.mBoold_3 > 0)
        {
            loot.blood3 = reward.mBoold_3;
        }
        if (reward.mBoold_4 > 0)
        {
            loot.blood4 = reward.mBoold_4;
        }
        if (reward.mHeroPiece > 0)
        {
            loot.hero_piece = reward.mHeroPiece;
        }
        // Building speed-up rewards are sent as items whose ids come from the matching resource
        // template of the item system.
        if (reward.mSpeederBuilding_1 > 0)
        {
            town.Item buildingrapid_1 = new town.Item();
            buildingrapid_1.id = GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SpeederBuilding1).TemplateID;
            buildingrapid_1.count = reward.mSpeederBuilding_1;
            loot.items.Add(buildingrapid_1);
        }
        if (reward.mSpeederBuilding_2 > 0)
        {
            town.Item buildingrapid_2 = new town.Item();
            buildingrapid_2.id = GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SpeederBuilding2).TemplateID;
            buildingrapid_2.count = reward.mSpeederBuilding_2;
            loot.items.Add(buildingrapid_2);
        }
        if (reward.mSpeederBuilding_3 > 0)
        {
            town.Item buildingrapid_3 = new town.Item();
            buildingrapid_3.id = GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SpeederBuilding3).TemplateID;
            buildingrapid_3.count = reward.mSpeederBuilding_3;
            loot.items.Add(buildingrapid_3);
        }
    }

    #region 统计胜利统计信息
    /// <summary>
    /// Recomputes end-of-battle statistics from live state: end state for every monster instance,
    /// split into the UseHero/UseSoldiers maps for SideB and the enemy-hero maps for the other
    /// side. Unless frozen by DestoryPalaceStopCalculateSymbol, it then recomputes building counts
    /// and HP from the current town's facilities.
    /// </summary>
    void CalCulateResult()
    {
        // Only counters that are summed are reset first. Hero maps are overwritten per key
        // instead, so a hero type with no live instance keeps its earlier value.
        GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount4 = 0;
        GameApp.BattleSystem.Context.Settlement.UseSoldiersSurvival.Clear();
        GameApp.BattleSystem.Context.Settlement.UseSoldiersDeathCount.Clear();
        GameApp.BattleSystem.Context.Settlement.UseSoldiersEndHP.Clear();

        foreach (Monster monster in Monster.Instances)
        {
            if (monster.Template.IsItHero)
            {
                // Units on SideB fill the UseHero maps. Heroes on any other side fill the
                // enemy-hero maps. Soldiers not on SideB are ignored.
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideB)
                {
                    if (GameApp.BattleSystem.Context.Settlement.UseHeroSurvival.ContainsKey(monster.Template.Type))
                    {
                        // Hero entries are set, not added: each type records 1 or 0 for alive or
                        // dead, plus its final health truncated to int.
                        GameApp.BattleSystem.Context.Settlement.UseHeroSurvival[monster.Template.Type] = (monster.AttackTargetComp.Health > 0) ? 1 : 0;
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.UseHeroSurvival.Add(monster.Template.Type, (monster.AttackTargetComp.Health > 0) ? 1 : 0);
                    }

                    if (GameApp.BattleSystem.Context.Settlement.UseHeroDeathCount.ContainsKey(monster.Template.Type))
                    {
                        GameApp.BattleSystem.Context.Settlement.UseHeroDeathCount[monster.Template.Type] = (monster.AttackTargetComp.Health <= 0 ? 1 : 0);
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.UseHeroDeathCount.Add(monster.Template.Type, (monster.AttackTargetComp.Health <= 0 ? 1 : 0));
                    }

                    if (GameApp.BattleSystem.Context.Settlement.UseHeroEndHP.ContainsKey(monster.Template.Type))
                    {
                        GameApp.BattleSystem.Context.Settlement.UseHeroEndHP[monster.Template.Type] = (int)(monster.AttackTargetComp.Health);
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.UseHeroEndHP.Add(monster.Template.Type, (int)(monster.AttackTargetComp.Health));
                    }
                }
                else
                {
                    if (GameApp.BattleSystem.Context.Settlement.EnemyHeroEndCount1.ContainsKey(monster.Template.Type))
                    {
                        GameApp.BattleSystem.Context.Settlement.EnemyHeroEndCount1[monster.Template.Type] = (monster.AttackTargetComp.Health > 0) ? 1 : 0;
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.EnemyHeroEndCount1.Add(monster.Template.Type, (monster.AttackTargetComp.Health > 0) ? 1 : 0);
                    }
                    if (GameApp.BattleSystem.Context.Settlement.EnemyHeroEndHP1.ContainsKey(monster.Template.Type))
                    {
                        GameApp.BattleSystem.Context.Settlement.EnemyHeroEndHP1[monster.Template.Type] = (int)(monster.AttackTargetComp.Health);
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.EnemyHeroEndHP1.Add(monster.Template.Type, (int)(monster.AttackTargetComp.Health));
                    }
                    // Each dead non-SideB hero adds one to DestroyEnemyBuildCount4, which is reset
                    // at the top of this method.
                    GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount4 += (monster.AttackTargetComp.Health > 0) ? 0 : 1;
                }
            }
            else
            {
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideB)
                {
                    if (GameApp.BattleSystem.Context.Settlement.UseSoldiersSurvival.ContainsKey(monster.Template.Type))
                    {
                        // Soldier entries are summed per type. Three units of one type, two alive,
                        // give survival 2 and deaths 1, and their end HP values are added
                        // together.
                        GameApp.BattleSystem.Context.Settlement.UseSoldiersSurvival[monster.Template.Type] += (monster.AttackTargetComp.Health > 0) ? 1 : 0;
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.UseSoldiersSurvival.Add(monster.Template.Type, (monster.AttackTargetComp.Health > 0) ? 1 : 0);
                    }

                    if (GameApp.BattleSystem.Context.Settlement.UseSoldiersDeathCount.ContainsKey(monster.Template.Type))
                    {
                        GameApp.BattleSystem.Context.Settlement.UseSoldiersDeathCount[monster.Template.Type] += (monster.AttackTargetComp.Health > 0) ? 0 : 1;
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.UseSoldiersDeathCount.Add(monster.Template.Type, (monster.AttackTargetComp.Health > 0) ? 0 : 1);
                    }
                    if (GameApp.BattleSystem.Context.Settlement.UseSoldiersEndHP.ContainsKey(monster.Template.Type))
                    {
                        GameApp.BattleSystem.Context.Settlement.UseSoldiersEndHP[monster.Template.Type] += (int)(monster.AttackTargetComp.Health);
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.UseSoldiersEndHP.Add(monster.Template.Type, (int)(monster.AttackTargetComp.Health));
                    }
                }
            }
        }
        // When the flag is set, the building counters keep the values from the last unfrozen run
        // instead of reflecting later damage.
        if(!DestoryPalaceStopCalculateSymbol)
        {
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildTotal = 0;
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount1 = 0;
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount2 = 0;
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount3 = 0;
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount5 = 0;
            GameApp.BattleSystem.Context.Settlement.BuildCount2 = 0;
            GameApp.BattleSystem.Context.Settlement.BuildTotalDamageTotal2 = 0;
            GameApp.BattleSystem.Context.Settlement.BuildEndHP2 = 0;
            GameApp.BattleSystem.Context.Settlement.BuildEndCount2 = 0;

           foreach (Facility facility in GameApp.GameWorld.CurrentTown.Facilities.Values)
           {
               // Only attackable facilities are counted, and each one must carry an AttackTarget
               // component, because GetComponent is dereferenced directly.
               if (facility.FacilityTemplate.CanBeAttacked)
               {
                   // DestroyEnemyBuildTotal and DestroyEnemyBuildCount1 use the same test, so both
                   // end up as the count of attackable facilities at zero health or less.
                   if(facility.GameObject.GetComponent<AttackTarget>().Health <= 0)
                   {
                       GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildTotal++;
                   }
                   if (facility.GameObject.GetComponent<AttackTarget>().Health <= 0)
                   {
                       GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount1++;
                   }
                   if (facility.FacilityTemplate.BuildType == EBuildingType.GoldMine)
                   {
                       if(facility.GameObject.GetComponent<AttackTarget>().Health <= 0)
                       {
                           GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount2++;
                       }
                   }
                   if (facility.FacilityTemplate.BuildType == EBuildingType.MeatMine)
                   {
                       if (facility.GameObject.GetComponent<AttackTarget>().Health <= 0)
                       {
                           GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount3++;
                       }
                   }
                   if (facility.FacilityTemplate.BuildType == EBuildingType.SentryRoom)
                   {
                       if (facility.GameObject.GetComponent<AttackTarget>().Health <= 0)
                       {
                           GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount5++;
                       }
                   }
                   // The palace's end HP and damage taken are recorded separately. Damage is
                   // (int)HealthMax - (int)Health: max 1000 and health 250.7 give 750.
                   if (facility.FacilityTemplate.BuildType == EBuildingType.Palace)
                   {
                       GameApp.BattleSystem.Context.Settlement.BuildEndHP1 = (int)facility.GameObject.GetComponent<AttackTarget>().Health;
                       GameApp.BattleSystem.Context.Settlement.BuildTotalDamageTotal1 = (int)facility.GameObject.GetComponent<AttackTarget>().HealthMax - (int)facility.GameObject.GetComponent<AttackTarget>().Health;
                   }
                   GameApp.BattleSystem.Context.Settlement.BuildCount2++;
                   // Standing count and remaining HP use different tests: health 0.5 counts as
                   // standing because 0.5 > 0, but adds nothing to BuildEndHP2 because (int)0.5 is
                   // 0.
                   if (facility.GameObject.GetComponent<AttackTarget>().Health > 0)
                   {
                       GameApp.BattleSystem.Context.Settlement.BuildEndCount2++;
                   }
                   if ((int)facility.GameObject.GetComponent<AttackTarget>().Health > 0)
                   {
                       GameApp.BattleSystem.Context.Settlement.BuildEndHP2 += (int)facility.GameObject.GetComponent<AttackTarget>().Health;
                   }
                   // Damage is summed over all attackable facilities with the same truncation as
                   // the palace figure.
                   GameApp.BattleSystem.Context.Settlement.BuildTotalDamageTotal2 += (int)facility.GameObject.GetComponent<AttackTarget>().HealthMax - (int)facility.GameObject.GetComponent<AttackTarget>().Health;
                }
           }
        }
    }

    /// <summary>
    /// Fills the statistics block of a war log, creating it when null. Map statistics are flattened
    /// into lists ordered by UseHeroType, UseSoldiersType or RandomEnemyHeroType, and scalar
    /// counters are copied over.
    /// </summary>
    audit.SecRoundEndFlow RebuildData(audit.SecRoundEndFlow Data)
    {
        if (Data == null)
        {
            Data = new audit.SecRoundEndFlow();
        }
        BattleSettlement settlement = GameApp.BattleSystem.Context.Settlement;
        settlement.ClientEndTime = GameApp.BattleSystem.Context.Settlement.ClientEndTime;
		// Statistics are recomputed first so that end-of-battle counts reflect the monsters and
		// facilities as they are at save time.
		CalCulateResult();
        if (settlement.UseHeroType != null)
        {
            Data.UseHeroType = ListIntToLong(settlement.UseHeroType);
        }
        if (settlement.UseHeroSurvival != null)
        {
            // Flattening keeps the order of UseHeroType and drops types without an entry. With
            // UseHeroType [3, 7] and an end-HP map holding only 7 -> 500, the list is [500], so
            // positions line up with the type list only when every type has a value.
            Data.UseHeroSurvival = ListHeroDicToLong(settlement.UseHeroSurvival);
        }
        if (settlement.UseHeroDeathCount != null)
        {
            Data.UseHeroDeathCount = ListHeroDicToLong(settlement.UseHeroDeathCount);
        }
        if (settlement.UseHeroInitHP != null)
        {
            Data.UseHeroInitHP = ListHeroDicToLong(settlement.UseHeroInitHP);
        }
        if (settlement.UseHeroEndHP != null)
        {
            Data.UseHeroEndHP = ListHeroDicToLong(settlement.UseHeroEndHP);
        }
        if (settlement.UseHeroTotalHealHP != null)
        {
            Data.UseHeroTotalHealHP = ListHeroDicToLong(settlement.UseHeroTotalHealHP);
        }
        if (settlement.UseHeroDamageTotal != null)
        {
            Data.UseHeroDamageTotal = ListHeroDicToLong(settlement.UseHeroDamageTotal);
        }
        if (settlement.UseHeroAttackTotal1 != null)
        {
            Data.UseHeroAttackTotal1 = ListHeroDicToLong(settlement.UseHeroAttackTotal1);
        }
        if (settlement.UseHeroAttackTotal2 != null)
        {
            Data.UseHeroAttackTotal2 = ListHeroDicToLong(settlement.UseHeroAttackTotal2);
        }
        if (settlement.UseHeroAttackCount1 != null)
        {
            Data.UseHeroAttackCount1 = ListHeroDicToLong(settlement.UseHeroAttackCount1);
        }
        if (settlement.UseHeroAttackCount2 != null)
        {
            Data.UseHeroAttackCount2 = ListHeroDicToLong(settlement.UseHeroAttackCount2);
        }
        if (settlement.UseHeroAddHealthTotal != null)
        {
            Data.UseHeroHealthTotal = ListHeroDicToLong(settlement.UseHeroAddHealthTotal);
        }
        if (settlement.UseSoldiersType != null)
        {
            Data.UseSoldiersType = ListIntToLong(settlement.UseSoldiersType);
        }
        if (settlement.UseSoldiersNum != null)
        {
            Data.UseSoldiersNum = ListSolidersDicToLong(settlement.UseSoldiersNum);
        }
        if (settlement.UseSoldiersSurvival != null)
        {
            Data.UseSoldiersSurvival = ListSolidersDicToLong(settlement.UseSoldiersSurvival);
        }
        if (settlement.UseSoldiersDeathCount != null)
        {
            Data.UseSoldiersDeathCount = ListSolidersDicToLong(settlement.UseSoldiersDeathCount);
        }
        if (settlement.UseSoldiersInitHP != null)
        {
            Data.UseSoldiersInitHP = ListSolidersDicToLong(settlement.UseSoldiersInitHP);
        }
        if (settlement.UseSoldiersEndHP != null)
        {
            Data.UseSoldiersEndHP = ListSolidersDicToLong(settlement.UseSoldiersEndHP);
        }
        if (settlement.UseSoldiersTotalHealHP != null)
        {
            Data.UseSoldiersTotalHealHP = ListSolidersDicToLong(settlement.UseSoldiersTotalHealHP);
        }
        if (settlement.UseSoldiersDamageTotal != null)
        {
            Data.UseSoldiersDamageTotal = ListSolidersDicToLong(settlement.UseSoldiersDamageTotal);
        }
        if (settlement.UseSoldiersAttackTotal != null)
        {
            Data.UseSoldiersAttackTotal = ListSolidersDicToLong(settlement.UseSoldiersAttackTotal);
        }
        if (settlement.UseSoldiersAttackCount != null)
        {
            Data.UseSoldiersAttackCount = ListSolidersDicToLong(settlement.UseSoldiersAttackCount);
        }
        if (settlement.UseSoldiersAddHealthTotal != null)
        {
            Data.UseSoldiersHealthTotal = ListSolidersDicToLong(settlement.UseSoldiersAddHealthTotal);
        }
        // Magic counters are copied as they stand; StartMagic is the only shown code that updates
        // the count and point fields.
        Data.MagicPointUse = settlement.MagicPointUse;
        Data.UseMagicCount1 = settlement.UseMagicCount1;
        Data.UseMagicPointUse1 = settlement.UseMagicPointUse1;
        Data.UseMagicDamage1 = settlement.UseMagicDamage1;

        Data.UseMagicCount2 = settlement.UseMagicCount2;
        Data.UseMagicPointUse2 = settlement.UseMagicPointUse2;
        Data.UseMagicTime2 = settlement.UseMagicTime2;
        Data.UseMagicCount3 = settlement.UseMagicCount3;
        Data.UseMagicPointUse3 = settlement.UseMagicPointUse3;
        Data.UseMagicTime3 = settlement.UseMagicTime3;
        Data.UseMagicCount4 = settlement.UseMagicCount4;
        Data.UseMagicPointUse4 = settlement.UseMagicPointUse4;
        Data.UseMagicNum4 = settlement.UseMagicNum4;
        Data.UseMagicCount5 = settlement.UseMagicCount5;
        Data.UseMagicPointUse5 = settlement.UseMagicPointUse5;
        Data.UseMagicNum5 = settlement.UseMagicNum5;
        Data.DestroyEnemyBuildTotal = settlement.DestroyEnemyBuildTotal;
        Data.DestroyEnemyBuildCount1 = settlement.DestroyEnemyBuildCount1;
        Data.DestroyEnemyBuildCount2 = settlement.DestroyEnemyBuildCount2;
        Data.DestroyEnemyBuildCount3 = settlement.DestroyEnemyBuildCount3;
        Data.DestroyEnemyBuildCount4 = settlement.DestroyEnemyBuildCount4;
        Data.DestroyEnemyBuildCount5 = settlement.DestroyEnemyBuildCount5;
        Data.BuildInitHP1 = settlement.BuildInitHP1;
        Data.BuildEndHP1 = settlement.BuildEndHP1;
        Data.BuildTotalDamageTotal1 = settlement.BuildTotalDamageTotal1;
        Data.BuildCount2 = settlement.BuildCount2;
        Data.BuildEndCount2 = settlement.BuildEndCount2;
        Data.BuildInitHP2 = settlement.BuildInitHP2;
        Data.BuildEndHP2 = settlement.BuildEndHP2;
        Data.BuildTotalDamageTotal2 = settlement.BuildTotalDamageTotal2;
        Data.EnemyHeroCount1 = settlement.EnemyHeroCount1;
        if (settlement.RandomEnemyHeroType != null)
        {
            Data.RandomEnemyHeroType = ListIntToLong(settlement.RandomEnemyHeroType);
        }
        if (settlement.EnemyHeroEndCount1 != null)
        {
            Data.EnemyHeroEndCount1 = ListEnemyHeroDicToLong(settlement.EnemyHeroEndCount1);
        }
        if (settlement.EnemyHeroInitHP1 != null)
        {
            Data.EnemyHeroInitHP1 = ListEnemyHeroDicToLong(settlement.EnemyHeroInitHP1);
        }
        if (settlement.EnemyHeroEndHP1 != null)
        {
            Data.EnemyHeroEndHP1 = ListEnemyHeroDicToLong(settlement.EnemyHeroEndHP1);
        }
        if (settlement.EnemyHeroTotalHealHP1 != null)
        {
            Data.EnemyHeroTotalHealHP1 = ListEnemyHeroDicToLong(settlement.EnemyHeroTotalHealHP1);
        }
        if (settlement.EnemyHeroTotalDamageTotal1 != null)
        {
            Data.EnemyHeroTotalDamageTotal1 = ListEnemyHeroDicToLong(settlement.EnemyHeroTotalDamageTotal1);
        }
        if (settlement.EnemyHeroTotalDamageCount1 != null)
        {
            Data.EnemyHeroTotalDamageCount1 = ListEnemyHeroDicToLong(settlement.EnemyHeroTotalDamageCount1);
        }
        if (settlement.EnemyHeroSkillCount1 != null)
        {
            Data.EnemyHeroSkillCount1 = ListEnemyHeroDicToLong(settlement.EnemyHeroSkillCount1);
        }
        // The dragon maps are keyed by template level but flattened in the order of
        // RandomEnemyHeroType, so only levels whose value also appears in that list are sent.
        if(settlement.UseDragonCount != null)
        {
            Data.UseDragonCount = ListEnemyHeroDicToLong(settlement.UseDragonCount);
        }
        if(settlement.UseDragonDamage != null)
        {
            Data.UseDragonDamage = ListEnemyHeroDicToLong(settlement.UseDragonDamage);
        }
        Data.EnemyBuildFloor1 = settlement.EnemyBuildFloor1;
        Data.EnemyBuildFloor2 = settlement.EnemyBuildFloor2;
        Data.EnemyBuildFloor3 = settlement.EnemyBuildFloor3;

        Data.EnemyBuildPosition1 = settlement.EnemyBuildPosition1;
        Data.EnemyBuildPosition2 = settlement.EnemyBuildPosition2;
        Data.EnemyBuildPosition3 = settlement.EnemyBuildPosition3;
        Data.EnemyBuildPosition4 = settlement.EnemyBuildPosition4;
        Data.EnemyBuildPosition5 = settlement.EnemyBuildPosition5;
        Data.EnemyBuildPosition6 = settlement.EnemyBuildPosition6;
        return Data;
    }
    /// <summary>
    /// Logs the values as "name:v1,v2," with a trailing comma. An empty list logs just "name:".
    /// </summary>
    public void DebugDataList(List<long> values,string name)
    {
        string TempStr = string.Empty;
        for (int i = 0; i < values.Count; i++)
        {
            TempStr += values[i] + ",";
        }
        Debug.Log(name + ":" + TempStr);
    }
    /// <summary>
    /// List int 转为 List long
    /// </summary>
    /// <param name="ListInt"></param>
    /// <returns></returns>
    List<long> ListIntToLong(List<int> ListInt)
    {
        // Widening copy that keeps the order; it includes duplicates, so a type listed twice is
        // sent twice.
        List<long> list = new List<long>();
        for (int i = 0; i < ListInt.Count; i++)
        {
            list.Add(ListInt[i]);
        }
        return list;
    }
    /// <summary>
    /// 转换前自己字典的Key 只是统计次数
    /// </summary>
    /// <param name="HeroDic"></param>
    /// <returns></returns>
    List<long> ListHeroDicToLong(Dictionary<int, int> HeroDic)
    {
        // Walks the context settlement's UseHeroType, not a list passed in. A type listed twice
        // adds its value twice, and a missing key is skipped, which shortens the list.
        List<long> list = new List<long>();
        for (int i = 0; i < GameApp.BattleSystem.Context.Settlement.UseHeroType.Count; i++)
        {
            if (HeroDic.ContainsKey(GameApp.BattleSystem.Context.Settlement.UseHeroType[i]))
            {
                list.Add(HeroDic[GameApp.BattleSystem.Context.Settlement.UseHeroType[i]]);
            }
        }
        return list;
    }
    /// <summary>
    /// Same flattening as ListHeroDicToLong, ordered by the context settlement's UseSoldiersType.
    /// </summary>
    List<long> ListSolidersDicToLong(Dictionary<int, int> SoldiersDic)
    {
        List<long> list = new List<long>();
        for (int i = 0; i < GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Count; i++)
        {
            if (SoldiersDic.ContainsKey(GameApp.BattleSystem.Context.Settlement.UseSoldiersType[i]))
            {
                list.Add(SoldiersDic[GameApp.BattleSystem.Context.Settlement.UseSoldiersType[i]]);
            }
        }
        return list;
    }
    /// <summary>
    /// Same flattening, ordered by the context settlement's RandomEnemyHeroType. RebuildData also
    /// applies it to the dragon maps.
    /// </summary>
    List<long> ListEnemyHeroDicToLong(Dictionary<int, int> EnemyHeroDic)
    {
        List<long> list = new List<long>();
        for (int i = 0; i < GameApp.BattleSystem.Context.Settlement.RandomEnemyHeroType.Count; i++)
        {
            if (EnemyHeroDic.ContainsKey(GameApp.BattleSystem.Context.Settlement.RandomEnemyHeroType[i]))
            {
                list.Add(EnemyHeroDic[GameApp.BattleSystem.Context.Settlement.RandomEnemyHeroType[i]]);
            }
        }
        return list;
    }
    #endregion
}
