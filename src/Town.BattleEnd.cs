/*
 * Settles a finished battle into the town's state, then offers room-grid helpers for spawning,
 * gravestones and moving facilities. EndForBattle reads the shared BattleSettlement results and
 * first adjusts magic points and hero experience. It hands the replay to the replay system, then
 * branches on the battle type. Most branches subtract dead monsters from Monsters, give experience
 * and damage to Heroes, grant loot, update tasks and achievements, clear ExpeditionsArmy and
 * report the result. The grid helpers all rest on IsFreeBuilding and IsBuidling, which check the
 * facilities in a room's ceiling, wall and floor slots. The move checks test the Tile rooms a
 * facility would cover against those same three slots.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

using UnityEngine;

public partial class Town
{
    #region Public Method
    // 为战斗结算
    public void EndForBattle()
    {
        // Guild internal challenges and friend attacks leave the player's magic room alone. Every
        // other battle type writes the settlement's magic points into it.
        if (BattleSettlement.BattleType != EBattleType.GuildInternalChallenge && BattleSettlement.BattleType != EBattleType.AttackFriend)
        {
            MagicRoom magicRoom = GameApp.BattleSystem.Context.MyTown.MagicRoom;
            if (magicRoom != null)
            {
                // Clamped into [0, PointMaxNumber]. For example, 120 points with a maximum of 100
                // stores 100, and -5 stores 0.
                magicRoom.PointNumber = Mathf.Clamp(BattleSettlement.MagicPoints, 0, magicRoom.PointMaxNumber);
            }
        }

        // Reset on the daily quest system at the start of every settlement, before any branch
        // below runs.
        GameApp.DailyQuestSystem.mWaitSendServer = false;
        // For online battles BattleEndCount runs here, before the replay is loaded and before the
        // Online branch of the switch below uses the settlement values.
        if (BattleSettlement.BattleType == EBattleType.Online)
        {
            BattleSettlement.BattleEndCount();
        }
        else if (BattleSettlement.BattleType == EBattleType.DomainBattle || BattleSettlement.BattleType == EBattleType.CastleIntrude
            || BattleSettlement.BattleType == EBattleType.ChallengeJim)
        {
            // Only a 3-star result recomputes AttackHeroExp for these three types. With fewer
            // stars, AttackHeroExp keeps whatever value it already had when the hero loops below
            // read it.
            if (BattleSettlement.StarGrade == 3)
            {
                // InvokeFunction returns an object that is unboxed straight to double. A
                // configured function that returns any other boxed type would make this cast throw
                // InvalidCastException.
                double expFloat = (double)GameApp.InvokeFunction(EClientConfig_FuncName.HeroGetExp.ToString(),
                		GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel, BattleSettlement.StarGrade);
                // The int cast truncates toward zero, so 42.9 becomes 42.
                BattleSettlement.AttackHeroExp = (int)expFloat;
            }
        } else if (BattleSettlement.BattleType == EBattleType.WorldBoss) {
            // With the base at 0, the WorldBoss hero loop below computes 0 × (1 + buffs) = 0. Hero
            // HP is still deducted there.
            BattleSettlement.AttackHeroExp = 0;
        }
		
		// The same Replay instance is stored as current, sent as a waiting replay, and later
		// passed to SendBattleResult in the Online branch.
		Replay replay = BattleSettlement.LoadReplay();
		GameApp.ReplaySystem.mCurrentReplay = replay;
		GameApp.ReplaySystem.SendWaitReplay();
		
		GameApp.GameGui.HiddenRange();
        // Cleared before the per-type loops because Dictionary.Add throws on a duplicate key. Each
        // loop also expects at most one hero unit per HeroType in the army.
        BattleSettlement.AttackHeroExpDic.Clear();

        // 统一接收战斗结算数据
        {
            // Every branch reads the shared BattleSettlement. Most also consume ExpeditionsArmy
            // and clear it, so the army's losses are applied exactly once per settlement.
            switch (BattleSettlement.BattleType)
            {
                case EBattleType.Online:

                    // Flags the monster collection as modified before the counts below are
                    // reduced.
                    mIsMonsterChanged = true;

                    foreach (CombatUnit unit in ExpeditionsArmy)
                    {
                        switch (unit.CombatUnitType)
                        {
                            case ECombatUnitType.Monster:
                                // Losses only count for monster types the town still owns. When
                                // the remaining count reaches zero or below, the key is removed,
                                // so no zero or negative entries stay behind. For example, 10
                                // owned and 12 dead gives -2, and the entry is dropped.
                                if (Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
                                {
                                    Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
                                    if (Monsters[unit.MonsterTemplate.MonsterType] <= 0)
                                    {
                                        Monsters.Remove(unit.MonsterTemplate.MonsterType);
                                    }
                                }
                                break;
                            case ECombatUnitType.Hero:
                                if (Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
                                {
                                    Hero hero = Heroes[unit.MonsterTemplate.HeroType];
                                    // The percentage bonus for this hero type is added to the
                                    // activity HeroExpBuff value as a multiplier on the base
                                    // experience.
                                    float heroExpUp = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType);
                                    // Example: base 200, heroExpUp 0.1 and activity buff 0.5 give
                                    // (int)(200 × 1.6) = 320 passed to AddExp. The dictionary
                                    // records AddExp's return value, not the 320.
                                    int addExp = hero.AddExp((int)(BattleSettlement.AttackHeroExp * (1 + heroExpUp + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
                                    BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, addExp);
                                    // HP loss is taken from the battle unit's HeroHealthPoint and
                                    // applied after experience is added.
                                    hero.DeductHp(unit.HeroHealthPoint);
                                    foreach (int skill in hero.GetSkillsUse())
                                    {
                                    }
                                }
                                break;
                        }
                    }
                    // Population is recounted after the dead are removed. The army is then cleared
                    // so a later settlement cannot subtract the same losses again.
                    CountMonsterPopula();
                    ExpeditionsArmy.Clear();

                    // Completeness is truncated to two decimals before the medal bonus lookup. For
                    // example, 0.876 → 87.6 → 87 → 0.87.
                    int bloodAdd = GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Blood1, (int)(BattleSettlement.BattleCompleteness * 100f) / 100f);
                    // Blood1 is granted only when loot plus bonus is non-zero. The other
                    // currencies below are likewise skipped at zero, unlike gold and meat, which
                    // are added unconditionally.
                    if (BattleSettlement.AttackBlood1 + bloodAdd != 0)
                        AddResources(ECurrencyType.Blood1, BattleSettlement.AttackBlood1 + bloodAdd, true, "pvp_loot");
                    if (BattleSettlement.AttackBlood2 != 0)
                        AddResources(ECurrencyType.Blood2, BattleSettlement.AttackBlood2, true, "pvp_loot");
                    if (BattleSettlement.AttackBlood3 != 0)
                        AddResources(ECurrencyType.Blood3, BattleSettlement.AttackBlood3, true, "pvp_loot");
                    if (BattleSettlement.AttackBlood4 != 0)
                        AddResources(ECurrencyType.Blood4, BattleSettlement.AttackBlood4, true, "pvp_loot");
                    if (BattleSettlement.AttackActivityPoint != 0)
                        AddResources(ECurrencyType.Activity_Point, BattleSettlement.AttackActivityPoint, true, "pvp_loot");
                    // Each looted item id is added with the count stored under it in mLootItems.
                    if (BattleSettlement.mLootItems.Count > 0) {
                        foreach (int itemId in BattleSettlement.mLootItems.Keys)
                    		GameApp.ItemSystem.AddItem(itemId, BattleSettlement.mLootItems[itemId], true);
                    }

                    // AttackMedal is added to the running total. Later steps all read this updated
                    // Medal: the leaderboard, guild info, the task and the achievement.
                    Medal += BattleSettlement.AttackMedal;

		            // Only the two self-run Android and iOS channels push the medal total to the
		            // leaderboard.
		            if (CommonSettings.ServerType == EChannelType.Self_Android || CommonSettings.ServerType == EChannelType.Self_Ios) {
		                GPGSController.LeaderBoardUpdate(Medal);
		            }
		            // When the player is in a loaded guild, the guild member record is kept equal
		            // to the town's medal total.
		            if (GuildId != 0 && GameApp.GuildSystem.MyGuild != null)
                		GameApp.GuildSystem.MyGuild.MyMemberInfo.Medal = Medal;
		            // ---------------------------------------------------------------- 每日任务
                	GameApp.TaskSystem.AddPoint(ETaskType.StorageResources, 14, Medal);
                	// ---------------------------------------------------------------- 每日任务
                    AddResources(ECurrencyType.Gold, BattleSettlement.AcquireGold + GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Gold, (int)(BattleSettlement.BattleCompleteness * 100f) / 100f), true, "pvp_loot");
                    AddResources(ECurrencyType.Meat, BattleSettlement.AcquireMeat + GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Meat, (int)(BattleSettlement.BattleCompleteness * 100f) / 100f), true, "pvp_loot");
                	// The record action receives the raw AcquireGold and AcquireMeat, without the
                	// medal bonus that was added to the resources just above.
                	GameApp.GameWorld.AddRecordAction(ERecordAction.PVPBattle, new int[]{BattleSettlement.AcquireGold, BattleSettlement.AcquireMeat});
		            // Achievement progress also uses the raw loot amounts, without the bonus.
		            GameApp.AchievementSystem.AddPoint(EAchievementType.GoldRusher, BattleSettlement.AcquireGold, false);
		            GameApp.AchievementSystem.AddPoint(EAchievementType.Carnivore, BattleSettlement.AcquireMeat, false);
		            // Any star counts as an attack win for AttackMaster. Three or more stars also
		            // count toward Breaker.
		            if (BattleSettlement.StarGrade > 0) {
		            	GameApp.AchievementSystem.AddPoint(EAchievementType.AttackMaster, 1, false);
		                if (BattleSettlement.StarGrade >= 3) // 3星胜利
		                {
		                    GameApp.AchievementSystem.AddPoint(EAchievementType.Breaker, 1, false);
		                }
		            }
		            // ---------------------------------------------------------------- 每日任务
                	GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, BattleSettlement.StarGrade, 1);
                	// GetStarByPVP on the line above passes the star grade as a parameter with an
                	// amount of 1, while GetPVPStar passes 0 as the parameter and the star grade
                	// as the amount.
                	GameApp.TaskSystem.AddPoint(ETaskType.GetPVPStar, 0, BattleSettlement.StarGrade);
                	// ---------------------------------------------------------------- 每日任务
                	GameApp.AchievementSystem.AddPoint(EAchievementType.MedalCollector, Medal, false);
                	// Must run before the end of the method, where mEnemyTown is set to null.
                	if (GameApp.GameWorld.mEnemyTown != null) {
		            	GameApp.MailSystem.ClearRevengeId(GameApp.GameWorld.mEnemyTown.mRevengeId);
                	}

                    // The result is sent with the replay stored earlier. Battle info is then saved
                    // and the end-of-war message is sent, in that order.
                    GameApp.ReplaySystem.SendBattleResult(replay);
                    BattleSettlement.SaveBattleingInfo();
                    GameApp.GameWorld.SendEndWar();
                    break;
                case EBattleType.NpcAttack:

                    // During the guided sequence, the controller on the app's game object is told
                    // that the attack battle ended.
                    if (NGController.mIsNGing) {
                        GameApp.msInstance.gameObject.GetComponent<NGController>().mIsBattleAttackEnd = true;
                    }

                    {
                        // Computed before UpdateProcess so it reflects the level state before this
                        // result is applied: 1 when IsFistPassCurrentLevel is true, otherwise 2.
                        int tongguan = mNpcManager.IsFistPassCurrentLevel() ? 1 : 2;
                        // A quit records 0 stars through UpdateProcess(0). No reward, task point
                        // or record action is produced in that case.
                        if (!BattleSettlement.IsQuit)
                        {
                            mNpcManager.UpdateProcess(BattleSettlement.StarGrade);
                            // Rewards need at least one star. Progress is still updated with a
                            // 0-star result when the player did not quit.
                            if (BattleSettlement.StarGrade > 0)
                            {
                                AddNpcResource(mNpcManager.mReward, "pve_attack_level");
                            }
                            // ---------------------------------------------------------------- 每日任务
                            GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVE, BattleSettlement.StarGrade, 1);
                            // ---------------------------------------------------------------- 每日任务
                            GameApp.GameWorld.AddRecordAction(ERecordAction.PVEBattle, new int[]{mNpcManager.mCurrentLevel.TemplateID,
                    			BattleSettlement.StarGrade, tongguan, mNpcManager.mReward.mBoold_1, mNpcManager.mReward.mBoold_2, mNpcManager.mReward.mBoold_3});
                        }
                        else
                        {
                            mNpcManager.UpdateProcess(0);
                        }

                        // The war log is saved whether or not the player quit, after progress has
                        // been updated.
                        BattleSettlement.SaveNpcAttackWarLog(mNpcManager);

                        mIsMonsterChanged = true;
                        // Training monsters are saved before the monster counts are reduced below.
                        GameApp.GameWorld.SaveTrainingMonster();
                        foreach (CombatUnit unit in ExpeditionsArmy)
                        {
                            switch (unit.CombatUnitType)
                            {
                                case ECombatUnitType.Monster:
                                    if (Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
                                    {
                                        Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
                                        if (Monsters[unit.MonsterTemplate.MonsterType] <= 0)
                                        {
                                            Monsters.Remove(unit.MonsterTemplate.MonsterType);
                                        }
                                    }
                                    break;
                                case ECombatUnitType.Hero:
                                    if (Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
                                    {
                                        Hero hero = Heroes[unit.MonsterTemplate.HeroType];
                                        // Experience is only granted when the level reward carries
                                        // positive hero experience. HP is deducted either way.
                                        if (mNpcManager.mReward.mHeroExp > 0)
                                        {
                                            float heroExpUp = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType);
                                            int addExp = hero.AddExp((int)(mNpcManager.mReward.mHeroExp * (1 + heroExpUp + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
                                            BattleSettlement.AttackHeroExpDic.Add(hero.mMonsterTemplate.HeroType, addExp);
                                        }
                                        hero.DeductHp(unit.HeroHealthPoint);
                                    }
                                    break;
                            }
                        }
                        CountMonsterPopula();
                        ExpeditionsArmy.Clear();
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("PalaceLevel", GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
                        dic.Add("Star", BattleSettlement.StarGrade.ToString());
                        dic.Add("StageID", mNpcManager.mCurrentLevel.TemplateID.ToString());
                    }
                    break;
                // The defense branch walks DefenseArmy instead of ExpeditionsArmy. It neither
                // changes Monsters nor clears the army.
                case EBattleType.NpcDefense:

                    if (NGController.mIsNGing) {
                        GameApp.msInstance.gameObject.GetComponent<NGController>().mIsBattleDefenseEnd = true;
                    }

                    {
                        // Same first-pass flag as in the attack branch, read before UpdateProcess.
                        int tongguan = mNpcManager.IsFistPassCurrentLevel() ? 1 : 2;
                        // Unlike NpcAttack, the reward here is granted whenever the player did not
                        // quit, whatever the star grade.
                        if (!BattleSettlement.IsQuit)
                        {
                            mNpcManager.UpdateProcess(BattleSettlement.StarGrade);
                            AddNpcResource(mNpcManager.mReward, "pve_defense_level");
                        }
                        foreach (CombatUnit unit in DefenseArmy)
                        {
                            if (unit.CombatUnitType == ECombatUnitType.Hero && Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
                            {
                                Hero hero = Heroes[unit.MonsterTemplate.HeroType];
                                if (mNpcManager.mReward.mHeroExp > 0)
                                {
                                    // The false second argument selects a different variant of the
                                    // hero bonus lookup than the attack branches, which call it
                                    // with one argument.
                                    float heroExpUp = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType, false);
                                    int addExp = hero.AddExp((int)(mNpcManager.mReward.mHeroExp * (1 + heroExpUp + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
                                    BattleSettlement.AttackHeroExpDic.Add(hero.mMonsterTemplate.HeroType, addExp);
                                }
                                hero.DeductHp(unit.HeroHealthPoint);
                            }
                        }
                        // The defense log receives the whole DefenseArmy. Task points and the
                        // record action below run even after a quit.
                        BattleSettlement.SaveNpcDefenseWarLog(mNpcManager, DefenseArmy);
                        // ---------------------------------------------------------------- 每日任务
                        GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVE, BattleSettlement.StarGrade, 1);
                        // ---------------------------------------------------------------- 每日任务
                        GameApp.GameWorld.AddRecordAction(ERecordAction.PVEBattle, new int[]{mNpcManager.mCurrentLevel.TemplateID,
                    			BattleSettlement.StarGrade, tongguan, mNpcManager.mReward.mBoold_1, mNpcManager.mReward.mBoold_2, mNpcManager.mReward.mBoold_3});

                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("PalaceLevel", GameApp.GameWorld.CurrentTown.PalaceLevel.ToString("00"));
                        dic.Add("Star", BattleSettlement.StarGrade.ToString());
                        dic.Add("StageID", mNpcManager.mCurrentLevel.TemplateID.ToString());
                    }
                    break;
                // Guided defense and attack battles only set the controller flag. No units,
                // resources or logs are settled.
                case EBattleType.NGDefense:

                    GameApp.msInstance.gameObject.GetComponent<NGController>().mIsBattleDefenseEnd = true;

                    break;
                case EBattleType.NGAttack:

                    GameApp.msInstance.gameObject.GetComponent<NGController>().mIsBattleAttackEnd = true;

                    break;
                // Castle intrusion applies losses and experience like the online branch, then
                // updates level progress and reports the challenge.
                case EBattleType.CastleIntrude:
                {
                    mIsMonsterChanged = true;
                    GameApp.GameWorld.SaveTrainingMonster();
                    foreach (CombatUnit unit in ExpeditionsArmy)
                    {
                        switch (unit.CombatUnitType)
                        {
                            case ECombatUnitType.Monster:
                                if (Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
                                {
                                    Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
                                    if (Monsters[unit.MonsterTemplate.MonsterType] <= 0)
                                    {
                                        Monsters.Remove(unit.MonsterTemplate.MonsterType);
                                    }
                                }
                                break;
                            case ECombatUnitType.Hero:
                                if (Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
                                {
                                    Hero hero = Heroes[unit.MonsterTemplate.HeroType];
                                    float heroExpUp = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType);
                                    int addExp = hero.AddExp((int)(BattleSettlement.AttackHeroExp * (1 + heroExpUp + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
                                    BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, addExp);
                                    hero.DeductHp(unit.HeroHealthPoint);
                                }
                                break;
                        }
                    }
                    GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, BattleSettlement.StarGrade, 1);
                    CountMonsterPopula();
                    ExpeditionsArmy.Clear();
                    // After a voluntary quit, the level update records 0 stars. SendEndChallenge
                    // below still receives the actual StarGrade.
                    if (GameApp.BattleSystem.Context.VoluntarilyQuit)
                    {
                        GameApp.ActivitiesSystem.CastleIntrude.UpdateLevel(0);
                    }
                    else
                    {
                        GameApp.ActivitiesSystem.CastleIntrude.UpdateLevel(BattleSettlement.StarGrade);
                    }
                    // This war log call is shared by the CastleIntrude, ChallengeJim, WorldBoss
                    // and ChallengeHeroSam branches.
                    BattleSettlement.SaveCastleIntrudeWarLog();
                    GameApp.ActivitiesSystem.CastleIntrude.SendEndChallenge(BattleSettlement.StarGrade);
                }
                    break;
                // Same flow as CastleIntrude, except there is no voluntary-quit check, so the
                // level is always updated with the actual star grade.
                case EBattleType.ChallengeJim: {
                    mIsMonsterChanged = true;
                    GameApp.GameWorld.SaveTrainingMonster();
                    foreach (CombatUnit unit in ExpeditionsArmy) {
                        switch (unit.CombatUnitType) {
                            case ECombatUnitType.Monster:
                                if (Monsters.ContainsKey(unit.MonsterTemplate.MonsterType)) {
                                    Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
                                    if (Monsters[unit.MonsterTemplate.MonsterType] <= 0) {
                                        Monsters.Remove(unit.MonsterTemplate.MonsterType);
                                    }
                                }
                                break;
                            case ECombatUnitType.Hero:
                                if (Heroes.ContainsKey(unit.MonsterTemplate.HeroType)) {
                                    Hero hero = Heroes[unit.MonsterTemplate.HeroType];
                                    float heroExpUp = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType);
                                    int addExp = hero.AddExp((int)(BattleSettlement.AttackHeroExp * (1 + heroExpUp + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
                                    BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, addExp);
                                    hero.DeductHp(unit.HeroHealthPoint);
                                }
                                break;
                        }
                    }
						GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, BattleSettlement.StarGrade, 1);
                    CountMonsterPopula();
                    ExpeditionsArmy.Clear();
                    GameApp.ActivitiesSystem.ChallengeJim.UpdateLevel(BattleSettlement.StarGrade);
                    BattleSettlement.SaveCastleIntrudeWarLog();
                    GameApp.ActivitiesSystem.ChallengeJim.SendEndChallenge(BattleSettlement.StarGrade);
                }
                break;
                // Hero experience here is computed from AttackHeroExp, which was set to 0 near the
                // top of the method for this battle type.
                case EBattleType.WorldBoss: {
mIsMonsterChanged = true;
                    GameApp.GameWorld.SaveTrainingMonster();
                    foreach (CombatUnit unit in ExpeditionsArmy) {
                        switch (unit.CombatUnitType) {
                            case ECombatUnitType.Monster:
                                if (Monsters.ContainsKey(unit.MonsterTemplate.MonsterType)) {
                                    Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
                                    if (Monsters[unit.MonsterTemplate.MonsterType] <= 0) {
                                        Monsters.Remove(unit.MonsterTemplate.MonsterType);
                                    }
                                }
                                break;
                            case ECombatUnitType.Hero:
                                if (Heroes.ContainsKey(unit.MonsterTemplate.HeroType)) {
                                    Hero hero = Heroes[unit.MonsterTemplate.HeroType];
                                    float heroExpUp = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType);
                                    int addExp = hero.AddExp((int)(BattleSettlement.AttackHeroExp * (1 + heroExpUp + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
                                    BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, addExp);
                                    hero.DeductHp(unit.HeroHealthPoint);
                                }
                                break;
                        }
                    }
						GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, BattleSettlement.StarGrade, 1);
                    CountMonsterPopula();
                    ExpeditionsArmy.Clear();
                    BattleSettlement.SaveCastleIntrudeWarLog();

                    // The value from GetWorldBossScore is both reported to the server and added to
                    // the local boss score, in that order.
                    int skillLevel = BattleSettlement.GetWorldBossScore();
                    ChallengeWorldBoss challengeWorldBoss = GameApp.ActivitiesSystem.ChallengeWorldBoss;
                    challengeWorldBoss.SendEndBoss(skillLevel);
                    challengeWorldBoss.AddBossScore(skillLevel);
                }
                break;
                // The level is updated before the hero loop, so mReward.mHeroExp is read after
                // UpdateLevel has run. Only heroes are processed, and Monsters is left unchanged.
                case EBattleType.ChallengeHeroSam: {
                    GameApp.ActivitiesSystem.SamHeroTreasure.UpdateLevel(BattleSettlement.StarGrade);
                    mIsMonsterChanged = true;
                    GameApp.GameWorld.SaveTrainingMonster();
                    foreach (CombatUnit unit in ExpeditionsArmy) {
                        switch (unit.CombatUnitType) {
                            case ECombatUnitType.Hero:
                                if (Heroes.ContainsKey(unit.MonsterTemplate.HeroType)) {
                                    Hero hero = Heroes[unit.MonsterTemplate.HeroType];
                                    float heroExpUp = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType);
                                    int addExp = hero.AddExp((int)(GameApp.ActivitiesSystem.SamHeroTreasure.mReward.mHeroExp * (1 + heroExpUp + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
                                    BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, addExp);
                                    hero.DeductHp(unit.HeroHealthPoint);
                                }
                                break;
                        }
                    }
						GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, BattleSettlement.StarGrade, 1);
                    CountMonsterPopula();
                    ExpeditionsArmy.Clear();
                    BattleSettlement.SaveCastleIntrudeWarLog();
                    GameApp.ActivitiesSystem.SamHeroTreasure.SendEndHeroSam(BattleSettlement.StarGrade);
                }
                break;
                // Domain battles settle losses and experience like the other attack types. They
                // then grant guild-war loot and report the lord-war result.
                case EBattleType.DomainBattle:

                    {
                        mIsMonsterChanged = true;
                        GameApp.GameWorld.SaveTrainingMonster();
                        foreach (CombatUnit unit in ExpeditionsArmy)
                        {
                            switch (unit.CombatUnitType)
                            {
                                case ECombatUnitType.Monster:
                                    if (Monsters.ContainsKey(unit.MonsterTemplate.MonsterType))
                                    {
                                        Monsters[unit.MonsterTemplate.MonsterType] -= unit.GetRealDeathCount();
                                        if (Monsters[unit.MonsterTemplate.MonsterType] <= 0)
                                        {
                                            Monsters.Remove(unit.MonsterTemplate.MonsterType);
                                        }
                                    }
                                    break;
                                case ECombatUnitType.Hero:
                                    if (Heroes.ContainsKey(unit.MonsterTemplate.HeroType))
                                    {
                                        Hero hero = Heroes[unit.MonsterTemplate.HeroType];
                                        float heroExpUp = BufferManager.GetInstance().GetHeroExpUpPercent(unit.MonsterTemplate.HeroType);
                                        int addExp = hero.AddExp((int)(BattleSettlement.AttackHeroExp * (1 + heroExpUp + GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpBuff))));
                                        BattleSettlement.AttackHeroExpDic.Add(unit.MonsterTemplate.HeroType, addExp);
                                        hero.DeductHp(unit.HeroHealthPoint);
                                    }
                                    break;
                            }
                        }
                        // Blood1 and activity points for domain battles are only computed on 3
                        // stars. Each is granted only when the unboxed and truncated value is
                        // positive.
                        if (BattleSettlement.StarGrade == 3)
                        {
                            double blood1Float = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GuildWarGetBlood.ToString(), 1,
                                                                                BattleSettlement.StarGrade, GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel);
                            BattleSettlement.AttackBlood1 = (int)blood1Float;
                            if (BattleSettlement.AttackBlood1 > 0)
                            {
                                GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_LORDWARBATTLEWIN, new int[] { BattleSettlement.AttackBlood1 });
                                AddResources(ECurrencyType.Blood1, BattleSettlement.AttackBlood1, true, "unknow");
                            }
                            // Activity points drop only while the activity buff's
                            // mIsDropActivityPoint flag is set.
                            if (GameApp.ActivitiesSystem.ActivityBuff.mIsDropActivityPoint)
                            {
                                double activityPointFloat = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVPGetActivityPoint.ToString(),
                                                                                           BattleSettlement.StarGrade, GameApp.GameWorld.PlayerTown.PalaceLevel, GameApp.GameWorld.CurrentTown.PalaceLevel);
                                BattleSettlement.AttackActivityPoint = (int)activityPointFloat;
                                if (BattleSettlement.AttackActivityPoint > 0)
                                {
                                    AddResources(ECurrencyType.Activity_Point, BattleSettlement.AttackActivityPoint, true, "unknow");
                                }
                            }
                        }
				        // ---------------------------------------------------------------- 每日任务
                		GameApp.TaskSystem.AddPoint(ETaskType.GetStarByPVP, BattleSettlement.StarGrade, 1);
                		// ---------------------------------------------------------------- 每日任务
                        BattleSettlement.SaveBattleingInfo();
                        CountMonsterPopula();
                        ExpeditionsArmy.Clear();
                        // The battle type is checked again from the context's own settlement
                        // before the lord-war result is sent.
                        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle)
                        {
                            // CurrentSelectProcessId - 1 is split into tens and units. For
                            // example, id 23 gives 22, which sends 2 and 2, and id 10 gives 9,
                            // which sends 0 and 9.
                            GameApp.GuildSystem.SendLordWarResult((GameApp.GuildSystem.UnionActivityControl.CurrentSelectProcessId - 1) / 10,
                                                                  (GameApp.GuildSystem.UnionActivityControl.CurrentSelectProcessId - 1) % 10,
                                                                  GameApp.BattleSystem.IsEnemyPalaceDestroyed ? 1 : 0,
                                                                  GameApp.GuildSystem.UnionActivityControl.BattleId);
                        	// On a destroyed enemy palace, KingSlayer counts only when the
                        	// target's PlayerPosition is 1. The selected town is then marked with
                        	// AttackStatus 1.
                        	if (GameApp.BattleSystem.IsEnemyPalaceDestroyed) {
		                        if (GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[GameApp.GuildSystem.UnionActivityControl.CurrentSelectProcessId].PlayerPosition == 1) {
		                            GameApp.AchievementSystem.AddPoint(EAchievementType.KingSlayer, 1, false);
		                        }
                                GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[GameApp.GuildSystem.UnionActivityControl.CurrentSelectProcessId].AttackStatus = 1;
                        		// Counts towns with a non-zero OrientationId whose AttackStatus is
                        		// 0 or 2. The current town was just set to 1, so it is no longer
                        		// counted. A count of zero awards KillThemAll.
                        		int cnt = 0;
                        		foreach (EachTownInfo tmp in GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic.Values) {
		                        	if (tmp.OrientationId != 0) {
		                        		if (tmp.AttackStatus == 0 || tmp.AttackStatus == 2) 
		                        			cnt += 1;
		                        	}
		                        }
                        		if (cnt == 0) {
		                            GameApp.AchievementSystem.AddPoint(EAchievementType.KillThemAll, 1, false);
                        		}
                        	}
                            // Lord-war info is checked whether or not the palace was destroyed.
                            GameApp.GuildSystem.CheckLordWarInfo(GameApp.GuildSystem.UnionActivityControl.BattleId);
                        }

                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("PalaceLevel", GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
                        dic.Add("Star", BattleSettlement.StarGrade.ToString());
                        dic.Add("OppPalaceLevel", GameApp.GameWorld.CurrentTown.PalaceLevel.ToString("00"));
                    }
                    break;
                // Internal guild challenges settle no unit losses or loot. The result sent is a
                // win when at least one star was earned.
                case EBattleType.GuildInternalChallenge:
                    ExpeditionsArmy.Clear();
                    BattleSettlement.SaveBattleingInfo();
                    GameApp.GuildSystem.SendGuildInternalChallengeEnd(BattleSettlement.StarGrade>=1);
                    break;
                // Friend attacks only clear the army and save battle info.
                case EBattleType.AttackFriend:
                    ExpeditionsArmy.Clear();
                    BattleSettlement.SaveBattleingInfo();
                    break;
            }
        }
        // Cleared after the switch, because the Online branch reads it to clear the revenge id.
        GameApp.GameWorld.mEnemyTown = null;
		// Marks achievement data as changed after all the AddPoint calls above.
		GameApp.AchievementSystem.mIsChanged = true;
    }
    #endregion

    /// <summary>
    /// Returns rooms that belong to a horizontal run of at least two free rooms, row by row and
    /// left to right. For example, a row of free, free, built, free, free, free yields columns 0,
    /// 1, 3, 4 and 5, while an isolated free room is never returned.
    /// </summary>
    public List<Room> CanBornRooms(bool openClosed = false)
    {
        List<Room> rooms = new List<Room>();
        for (int i = 0; i < RowsNumber; i++)
        {
            // Because && binds tighter than ||, this reads as (i == 5 && !openClosed) || i == 6.
            // In a world boss battle, row 6 is always skipped and row 5 is skipped unless
            // openClosed is true.
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss && (i == 5 && !openClosed || i == 6))
            {
                continue;
            }
            // Both trackers are reset per row, so a run never continues from the end of one row
            // into the next.
            bool hasFreeRoom = false;
            Room preRoom = null;
            for (int j = 0; j < ColumnsNumber; j++)
            {
                Room room = mRooms[i, j];
                if (IsFreeBuilding(room))
                {
                    // When the previous room in the row was also free, that previous room is added
                    // if it is not already in the list, and then the current room is added. The
                    // Contains check stops the middle rooms of a longer run from being added
                    // twice.
                    if (hasFreeRoom)
                    {
                        if (preRoom == null)
                        {
                            rooms.Add(preRoom);
                        }
                        else if(!rooms.Contains(preRoom))
                        {
                            rooms.Add(preRoom);
                        }
                        rooms.Add(room);
                    }
                    hasFreeRoom = true;
                }
                else
                {
                    hasFreeRoom = false;
                }
                preRoom = room;
            }
        }
        return rooms;
    }

    /// <summary>
    /// A new list is built on every get. It holds every room with no visible building or stair in
    /// any slot, in row-major order.
    /// </summary>
    public List<Room> FreeRooms
    {
        get
        {
            List<Room> rams = new List<Room>();
            for (int i = 0; i < RowsNumber; i++)
            {
                for (int j = 0; j < ColumnsNumber; j++)
                {
                    Room room = mRooms[i, j];
                    if (IsFreeBuilding(room))
                    {
                        rams.Add(room);
                    }
                }
            }
            return rams;
        }
    }

    #region Private Method
    /// <summary>
    /// 判断房间内是否没有可见的建筑或楼梯;空闲返回true，否则返回false
    /// </summary>
    /// <param name="room"></param>
    /// <returns></returns>
    private bool IsFreeBuilding(Room room)
    {
        // The IDs stored in the three slots are resolved to facilities. A room is free only if
        // none of them is a visible Building or Stair, so other facility cases and invisible ones
        // do not make it busy.
        Facility facilityCeiling = GetFacilityByID(room.Ceiling);
        Facility facilityWall = GetFacilityByID(room.Wall);
        Facility facilityFloor = GetFacilityByID(room.Floor);
        if (IsBuidling(facilityCeiling) || IsBuidling(facilityWall) || IsBuidling(facilityFloor))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断该设施是否为可见的建筑或楼梯
    /// </summary>
    /// <param name="facility"></param>
    /// <returns></returns>
    private bool IsBuidling(Facility facility)
    {
        // A null facility is never a building. A Building or Stair only counts when its template's
        // CanBeSeen is true.
        if (facility != null && (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building || facility.FacilityTemplate.FacilityCase == EFacilityCase.Stair))
        {
            if (facility.FacilityTemplate.CanBeSeen)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Spawns a random tombstone at the given position and counts stones per grid cell. It returns
	/// true while that cell's count is below 3 and was incremented.
	/// </summary>
	public bool AddGraveStone(int row, int columns, Vector3 position) {
		System.Random random = new System.Random();  
		// System.Random.Next(1, 7) excludes its upper bound, so the id is 1 to 6 and selects one
		// of the six Tombstone prefab names.
		int graveStoneId = random.Next(1, 7);
		GameObject stone = GameApp.InstantiatePrefab("Effect/Prefabs/" + "Tombstone" + graveStoneId);
		stone.transform.position = position;
		// The object is spawned and tracked before the cap check. A fourth call for the same cell
		// still creates a stone, but returns false and leaves the count at 3.
		mStones.Add(stone);

		// The key is "row,columns", for example "2,3". StonesToString writes it back out in the
		// same form.
		string key = row + "," + columns;
		if (!mGraveStone.ContainsKey(key)) {
			mGraveStone.Add(key, 0);
		}
		if (mGraveStone[key] < 3) {
			mGraveStone[key] ++;
			return true;
		}
		return false;
	}

	
	/// <summary>
	/// Destroys every tracked tombstone object and empties the list. The per-cell counts in
	/// mGraveStone are left unchanged.
	/// </summary>
	private void DestroyStones() {
		foreach (GameObject stone in mStones) {
			GameObject.Destroy(stone);
		}
		mStones.Clear();
	}
	
	/// <summary>
	/// Serialises the counts as "row,col,count" entries joined by ';', in dictionary enumeration
	/// order. For example, {"2,3": 1, "4,0": 3} gives "2,3,1;4,0,3", and an empty dictionary gives
	/// an empty string.
	/// </summary>
	private string StonesToString() {
		string text = string.Empty;
		foreach (string key in mGraveStone.Keys) {
			text += key + "," + mGraveStone[key] + ";";
		}
		if (text.Length > 0) {
			// Drops the trailing ';' left by the loop. The length check keeps Substring from being
			// called with -1 when there are no entries.
			text = text.Substring(0, text.Length - 1);
		}
		return text;
	}

    /// <summary>
    /// 能否移动到目标房间。检测它是不是设施本身占据的房间，如果在检测范围内有自己则跳过（忽略）不检测之列
    /// </summary>
    /// <param name="room"></param>
    /// <param name="facilityTemplate"></param>
    /// <param name="moveId"></param>
    /// <returns></returns>
    private bool IsCanMoveWithOneRoom(Room room, FacilityTemplate facilityTemplate, int moveId)
    {
        if (room == null)
        {
            return false;
        }
		// A room whose ceiling, wall and floor all hold the moving facility's own id is treated as
		// movable. A room only partly occupied by it goes on to the emptiness check below, where
		// the occupied slots still count as taken.
		if (room.Ceiling == moveId && room.Wall == moveId && room.Floor == moveId) {
			return true;
		}		
        return IsCanMoveWithOneRoom(room, facilityTemplate);
    }

    /// <summary>
    /// 能否移动到目标房间
    /// </summary>
    /// <param name="room">目标房间</param>
    /// <param name="facilityTemplate">要占据这个房间的设施模版</param>
    /// <returns></returns>
    private bool IsCanMoveWithOneRoom(Room room, FacilityTemplate facilityTemplate)
    {
        if (room == null)
        {
            return false;
        }
        // Only the slots the template occupies must be empty, meaning id 0. For example, a
        // floor-only template fits in a room whose ceiling is already used.
        if (facilityTemplate.PlacementCeiling && room.Ceiling != 0)
        {
            return false;
        }
        if (facilityTemplate.PlacementWall && room.Wall != 0)
        {
            return false;
        }
        if (facilityTemplate.PlacementFloor && room.Floor != 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 能否移动到目标坐标
    /// </summary>
    /// <param name="facility">要移动的设施对象</param>
    /// <param name="newLocation">目标坐标</param>
    /// <returns></returns>
    public bool IsCanMoveToNewLocation(Facility facility, FacilityLocation newLocation)
    {
        // The target cell must resolve to a room before any other rule is applied.
        Room room = GetRoomByLocation(newLocation.Rows, newLocation.Columns);
        if (room == null)
        {
            return false;
        }
        // Outside edit mode, staying in the current cell is accepted without further checks. In
        // edit mode, the same cell still goes through the full check, so a stair is still subject
        // to the row scan.
        if (!GameApp.GameGui.IsEdit && facility.LocationRows == newLocation.Rows && facility.LocationColumns == newLocation.Columns )
        {
            return true;
        }

        // In edit mode, every room in the target row must exist and hold no other stair, which
        // keeps each row to one stair. Outside edit mode, a stair may only move within its own
        // row.
        if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Stair)
        {
            if (GameApp.GameGui.IsEdit)
            {
                for (int i = 0; i < ColumnsNumber; i++)
                {
                    Room r = GetRoomByLocation(newLocation.Rows, i);
                    if (r == null || r.IsOtherStair(facility))
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (facility.LocationRows != room.Rows)
                {
                    return false;
                }
            }
        }
        // The final check covers every room the facility's width would occupy, starting at the
        // target room.
        if (IsCanMoveToNewLocation(room, facility.FacilityTemplate, facility.FacilityId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 能否移动到目标坐标
    /// </summary>
    /// <param name="startRoom">目标起始房间</param>
    /// <param name="facilityTemplate">要移动的设施模版</param>
    /// <param name="facilityId">要移动的设施的ID</param>
    /// <returns></returns>
    private bool IsCanMoveToNewLocation(Room startRoom, FacilityTemplate facilityTemplate, int facilityId)
    {
        // Walks Tile rooms to the right of the start column. For example, Tile 3 at column 4
        // checks columns 4, 5 and 6. A Tile of 0 or less checks nothing and returns true.
        if (startRoom == null)
        {
            return false;
        }
        //判断需要探测的宽度
        for (int i = 0; i < facilityTemplate.Tile; i++)
        {
            // Passing the facility id lets rooms that the facility fully occupies count as
            // available. A column with no room fails through the null check in
            // IsCanMoveWithOneRoom.
            if (!IsCanMoveWithOneRoom(GetRoomByLocation(startRoom.Rows, startRoom.Columns + i), facilityTemplate, facilityId))
            {
                return false;
            }
        }
        return true;
    }

    #endregion
}
