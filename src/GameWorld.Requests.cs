using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using SprotoType;

/// <summary>
/// The requests GameWorld sends for the player's actions (the callers have already changed the
/// town; each request tells the server what was done, with the resource checksum where the
/// request has one), and GameWorld's helpers: prices and limits from the config formulas,
/// templates by research level, time and text helpers, the action log and town save, daily
/// medals, ads and buffs.
/// </summary>
public partial class GameWorld
{
    #region Heroes

    public void SendUnlockHero(Hero hero)
    {
        GameApp.SendToServer(new UnlockHero.request
        {
            hero_type = (int)hero.mMonsterTemplate.HeroType,
            hero_piece = hero.mMonsterTemplate.ExtendTemplate.RecruitPiece,
            checksum = PlayerTown.GenResourceCheckSum()
        }, Protocol.UnlockHero.Tag);
    }

    public void SendEvoluteHero(int heroType)
    {
        GameApp.SendToServer(new EvolutionHero.request
        {
            hero_type = heroType,
            checksum = PlayerTown.GenResourceCheckSum()
        }, Protocol.EvolutionHero.Tag);
    }

    public void SendEvoluteHeroFinish(int heroType)
    {
        GameApp.SendToServer(new FinishEvolution.request { hero_type = heroType }, Protocol.FinishEvolution.Tag);
    }

    public void SendEvoluteHeroFinishImmediately(int heroType)
    {
        GameApp.SendToServer(new FinishnowEvolution.request { hero_type = heroType }, Protocol.FinishnowEvolution.Tag);
    }

    /// <summary>
    /// type: which feed was eaten (EDevourType).
    /// </summary>
    public void SendDevourHero(int heroType, int type)
    {
        GameApp.SendToServer(new DevourHero.request
        {
            hero_type = heroType,
            type = type,
            checksum = PlayerTown.GenResourceCheckSum()
        }, Protocol.DevourHero.Tag);
    }

    public void SendUpgradeSkill(int heroType, int skillId)
    {
        GameApp.SendToServer(new UpgradeSkill.request
        {
            hero_type = heroType,
            skill = skillId,
            checksum = PlayerTown.GenResourceCheckSum()
        }, Protocol.UpgradeSkill.Tag);
    }

    public void SendLearnSkill(int heroType, List<int> skills)
    {
        List<long> skillIds = new List<long>();
        foreach (int skill in skills)
        {
            skillIds.Add(skill);
        }
        GameApp.SendToServer(new LearnSkill.request { hero_type = heroType, skills = skillIds }, Protocol.LearnSkill.Tag);
    }

    /// <summary>
    /// Stations the hero on the throne chosen in the town; 0 takes the hero off.
    /// </summary>
    public void SendStationedHero(int heroType)
    {
        GameApp.SendToServer(new StationedHero.request
        {
            ubid = GameApp.GameGui.ChoisedFacility.FacilityId,
            hero_type = heroType
        }, Protocol.StationedHero.Tag);
    }

    public void SendHeroUseSprite(int heroType)
    {
        GameApp.SendToServer(new SpiritHero.request
        {
            hero_type = heroType,
            checksum = PlayerTown.GenResourceCheckSum()
        }, Protocol.SpiritHero.Tag);
    }

    #endregion

    #region Town

    public void SendMoveFacility(Facility facility)
    {
        GameApp.SendToServer(new Move.request
        {
            ubid = facility.FacilityId,
            x = facility.LocationRows,
            y = facility.LocationColumns
        }, Protocol.Move.Tag);
    }

    public void FeedDragon(int workerId, int dragonId)
    {
        GameApp.SendToServer(new SprotoType.FeedDragon.request { ubid = workerId, dragon_bid = dragonId }, Protocol.FeedDragon.Tag);
    }

    public void SendFinishHeart(int heartNumber, int heartStartTime)
    {
        GameApp.SendToServer(new FinishHeart.request { point = heartNumber, start_ts = heartStartTime }, Protocol.FinishHeart.Tag);
    }

    public void SendBuyResource(int currencyType, int amount, int crystal)
    {
        GameApp.SendToServer(new BuyResource.request
        {
            resource = currencyType,
            amount = amount,
            crystal = crystal,
            checksum = PlayerTown.GenResourceCheckSum()
        }, Protocol.BuyResource.Tag);
    }

    public void SendExchangeRes(int shopTemplateId)
    {
        GameApp.SendToServer(new ExchangeRes.request
        {
            tid = shopTemplateId,
            checksum = PlayerTown.GenResourceCheckSum()
        }, Protocol.ExchangeRes.Tag);
    }

    /// <summary>
    /// stype: 1 makes one batch, 2 several.
    /// </summary>
    public static void AlchemyMakingItems(int facilityId, int alchemistId, int stype)
    {
        GameApp.SendToServer(new StartSynthesis.request { bid = facilityId, tid = alchemistId, stype = stype }, Protocol.StartSynthesis.Tag);
    }

    /// <summary>
    /// The made items go to the bag when the time is up.
    /// </summary>
    public static void FinishAlchemyMaking(int facilityId, int alchemistId, int mode, int count)
    {
        AddAlchemyItems(alchemistId, count);
        GameApp.SendToServer(new FinishSynthesis.request { bid = facilityId }, Protocol.FinishSynthesis.Tag);
    }

    /// <summary>
    /// The made items go to the bag at once; the caller takes the crystals.
    /// </summary>
    public static void FinishAlchemyMakingImmediate(int facilityId, int alchemistId, int count)
    {
        AddAlchemyItems(alchemistId, count);
        GameApp.SendToServer(new FinishnowSynthesis.request { bid = facilityId }, Protocol.FinishnowSynthesis.Tag);
    }

    static void AddAlchemyItems(int alchemistId, int count)
    {
        AlchemistTemplate template = AlchemistTemplate.GetTemplate(alchemistId);
        if (template != null && count > 0)
        {
            GameApp.ItemSystem.AddItem(template.ItemType, count, true);
        }
    }

    #endregion

    #region Battle

    // The log id the running war was started with.
    long mWarLid;

    /// <summary>
    /// The fight of an online battle begins: the army taken along and the heroes' health go to the
    /// server with the replay id.
    /// </summary>
    public void SendStartWar(string replayId)
    {
        BattleSettlement settlement = PlayerTown.BattleSettlement;
        mWarLid = CurrentTown.mRevengeId;

        fight.Troops troops = new fight.Troops();
        troops.troops = new List<common.Troop>();
        troops.magics = new List<common.Magic>();
        troops.heroes = new List<fight.Hero>();
        audit.SecRound secRound = new audit.SecRound();
        secRound.loc_ts = GameApp.GameSystemTime;
        secRound.heroes = new List<audit.SecHero>();
        if (PlayerTown.MagicRoom != null)
        {
            secRound.magic_point = PlayerTown.MagicRoom.PointNumber;
        }

        foreach (Dictionary<int, CombatUnit> units in settlement.ExpeditionsArmy.Values)
        {
            foreach (CombatUnit unit in units.Values)
            {
                switch (unit.CombatUnitType)
                {
                    case ECombatUnitType.Monster:
                        troops.troops.Add(new common.Troop
                        {
                            troop_type = (int)unit.MonsterTemplate.MonsterType,
                            level = unit.MonsterTemplate.Level,
                            amount = unit.Count
                        });
                        break;
                    case ECombatUnitType.Magic:
                        troops.magics.Add(new common.Magic
                        {
                            magic_type = unit.MagicTemplate.Type,
                            level = unit.MagicTemplate.Level,
                            amount = unit.Count
                        });
                        break;
                    case ECombatUnitType.Hero:
                        troops.heroes.Add(new fight.Hero
                        {
                            hero_type = (int)unit.MonsterTemplate.HeroType,
                            hero_level = unit.MonsterTemplate.Level
                        });
                        secRound.heroes.Add(new audit.SecHero
                        {
                            hero_type = (int)unit.MonsterTemplate.HeroType,
                            hero_hp = (int)(unit.HeroHealthPoint * unit.MonsterTemplate.Health)
                        });
                        break;
                }
            }
        }

        GameApp.SendToServer(new StartWar.request
        {
            lid = mWarLid,
            troops = troops,
            replay_id = replayId,
            sec_round = secRound
        }, Protocol.StartWar.Tag);
    }

    public void SendEndWar()
    {
        GameApp.SendToServer(new EndWar.request { lid = mWarLid }, Protocol.EndWar.Tag);
        mWarLid = 0;
    }

    /// <summary>
    /// The player leaves the enemy town without fighting, so the server frees it.
    /// </summary>
    public void SendLeaveCastle(int uid)
    {
        GameApp.SendToServer(new LeaveCastle.request { uid = uid }, Protocol.LeaveCastle.Tag);
    }

    public void OpenBattlePrepare(EBattlePrepareType type, int facilityId = 0)
    {
        // 0 opens the page of the facility chosen in the town.
        if (facilityId == 0 && GameApp.GameGui.ChoisedFacility != null)
        {
            facilityId = GameApp.GameGui.ChoisedFacility.FacilityId;
        }
        XTable table = new XTable();
        table["Type"] = (int)type;
        table["Id"] = facilityId;
        GameApp.GameGui.OpenUI(EUiPanel.BattlePrepare, table);
    }

    public void CloseBattlePrepare()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BattlePrepare);
    }

    #endregion

    #region Config formulas

    /// <summary>
    /// Crystals to finish the given seconds now. type: 0 building/evolution/guild tech, 1 heal,
    /// 2 training, 3 magic bean hunt, 4 alchemy; isOrder marks a build order. The event's time
    /// cost discount goes to the formula as well.
    /// </summary>
    public static int TimeCostCrystal(float time, bool isOrder = false, int type = 0)
    {
        float discount = GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.TimeCistDiscount);
        double crystal = (double)GameApp.InvokeFunction(EClientConfig_FuncName.TimeCostCrystal.ToString(), time, isOrder, type, discount);
        return (int)crystal;
    }

    /// <summary>
    /// Crystals for an amount of gold or meat.
    /// </summary>
    public static int ResourceCostCrystal(int amount)
    {
        double crystal = (double)GameApp.InvokeFunction("ResourceCostCrystal", amount);
        return (int)crystal;
    }

    /// <summary>
    /// Crystals for an amount of blood stones.
    /// </summary>
    public static int BloodCostCrystal(int amount)
    {
        double crystal = (double)GameApp.InvokeFunction("BloodCostCrystal", amount);
        return (int)crystal;
    }

    /// <summary>
    /// Gold one search for an opponent costs at the given palace level.
    /// </summary>
    public static int FindMachCost(int palaceLevel)
    {
        double gold = (double)GameApp.InvokeFunction("FindMachCost", palaceLevel);
        return (int)gold;
    }

    /// <summary>
    /// Medals the attacker (side 1) and the defender (side 2) win or lose for the stars of an
    /// attack between towns with these medals.
    /// </summary>
    public static void MedalCount(int star, int attackerMedal, int defenderMedal, out int attackMedal, out int defenseMedal)
    {
        string name = EClientConfig_FuncName.MedalCount.ToString();
        attackMedal = (int)(double)GameApp.InvokeFunction(name, 1, star, attackerMedal, defenderMedal);
        defenseMedal = (int)(double)GameApp.InvokeFunction(name, 2, star, attackerMedal, defenderMedal);
    }

    public static int GetFBLikeCrystal()
    {
        return (int)(double)GameApp.InvokeFunction(EClientConfig_FuncName.LikeFBCrystal.ToString());
    }

    /// <summary>
    /// Most magic points a magic room of this level holds.
    /// </summary>
    public static int GetPointMax(int level)
    {
        return (int)(double)GameApp.InvokeFunction(EClientConfig_FuncName.GetPointMax.ToString(), level);
    }

    /// <summary>
    /// Seconds one magic point takes to come back.
    /// </summary>
    public static int GetPointRecoverTime()
    {
        return (int)(double)GameApp.InvokeFunction(EClientConfig_FuncName.PointRecoverTime.ToString());
    }

    /// <summary>
    /// Palace level from which the icon shows.
    /// </summary>
    public int GetViewStartPalaceLevel(EIconShowState icon)
    {
        return (int)(double)GameApp.InvokeFunction(EClientConfig_FuncName.GetViewShowCondition.ToString(), icon.ToString());
    }

    /// <summary>
    /// Experience a player of this level needs for the next level; past the last level of the
    /// sheet there is none to reach.
    /// </summary>
    public static int GetExpMaxByLevelUp(int playerLevel)
    {
        foreach (UserTemplate template in UserTemplate.msTemplates.Values)
        {
            if (template.Level == playerLevel)
            {
                return template.Experience;
            }
        }
        return int.MaxValue;
    }

    #endregion

    #region Templates

    /// <summary>
    /// The troop's template at the level the town has researched (level 1 when not researched).
    /// </summary>
    public static MonsterTemplate GetMonsterTemplateByType(EMonsterType type, Town town)
    {
        int level;
        if (!town.ResearchMonster.TryGetValue(type, out level) || level == 0)
        {
            level = 1;
        }
        return MonsterTemplate.MonsterDic[type][level];
    }

    public static MagicTemplate GetMagicTemplateByType(EMagicType type, Town town)
    {
        int level;
        if (!town.ResearchMagic.TryGetValue(type, out level) || level == 0)
        {
            level = 1;
        }
        return MagicTemplate.MagicDic[type][level];
    }

    /// <summary>
    /// Whether the player meets an ornament's unlock condition: 0 none, 1 palace level, 2 player
    /// level, 3 VIP level, 4 medals, each at least the value.
    /// </summary>
    public static bool IsUnlock(EUnlockType type, string value)
    {
        Town town = instance.PlayerTown;
        int need;
        int.TryParse(value, out need);
        switch ((int)type)
        {
            case 0:
                return true;
            case 1:
                return town.PalaceLevel >= need;
            case 2:
                return town.PlayerLevel >= need;
            case 3:
                return town.VIPLevel >= need;
            case 4:
                return town.Medal >= need;
            default:
                return false;
        }
    }

    #endregion

    #region Time and text

    /// <summary>
    /// "1d 2h", "2h 5m", "5m 3s" or "30s"; isShort keeps the largest unit only ("1d").
    /// </summary>
    public static string GetTimeString(long seconds, bool isShort = false)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long day = seconds / 86400;
        long hour = seconds % 86400 / 3600;
        long minute = seconds % 3600 / 60;
        long second = seconds % 60;
        if (day > 0)
        {
            return isShort ? day + "d" : day + "d " + hour + "h";
        }
        if (hour > 0)
        {
            return isShort ? hour + "h" : hour + "h " + minute + "m";
        }
        if (minute > 0)
        {
            return isShort ? minute + "m" : minute + "m " + second + "s";
        }
        return second + "s";
    }

    public static string GetTimeString(double seconds, bool isShort = false)
    {
        return GetTimeString((long)seconds, isShort);
    }

    public static int GetDeltaSecondsFromTimeStamp(int from, int to)
    {
        return to - from;
    }

    /// <summary>
    /// Whether the given seconds have passed since the time stamp.
    /// </summary>
    public static bool IsTimeout(int timeStamp, int duration)
    {
        return GetDeltaSecondsFromTimeStamp(timeStamp, GameApp.GameSystemTime) >= duration;
    }

    static DateTime msLastDay = DateTime.MinValue;

    /// <summary>
    /// True on the first call of each day.
    /// </summary>
    public static bool EveryDayCallBack()
    {
        DateTime today = DateTime.Now.Date;
        if (today != msLastDay)
        {
            msLastDay = today;
            return true;
        }
        return false;
    }

    public static string Base64Encode(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string Base64Decode(string text)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }

    /// <summary>
    /// Lower-case hex MD5 of the bytes.
    /// </summary>
    public static string GetFileMD5(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(data);
            StringBuilder builder = new StringBuilder();
            foreach (byte b in hash)
            {
                builder.Append(b.ToString("x2"));
            }
            return builder.ToString();
        }
    }

    #endregion

    #region Action log and town save

    List<CS_ActionRecord> mRecordActions = new List<CS_ActionRecord>();
    int mMonsterChangeCount;

    /// <summary>
    /// Logs an action with the player's resources at that moment; the log goes out with the next
    /// town save.
    /// </summary>
    public void AddRecordAction(ERecordAction action, params int[] values)
    {
        CS_ActionRecord record = new CS_ActionRecord();
        record.ActionType = (int)action;
        if (values != null)
        {
            record.Param.AddRange(values);
        }
        Town town = PlayerTown;
        if (town != null)
        {
            record.PlayerId = town.PlayerId;
            record.Crystal = town.CrystalNumber;
            record.Gold = town.GoldStockTotal;
            record.Meat = town.MeatStockTotal;
            record.Blood1 = town.Blood1;
            record.Blood2 = town.Blood2;
            record.Blood3 = town.Blood3;
            record.Blood4 = town.Blood4;
            record.HeroPiece = town.HeroPiece;
            record.Heart = town.HeartNumber;
        }
        mRecordActions.Add(record);
    }

    /// <summary>
    /// A soldier was put in a training queue.
    /// </summary>
    public void AddRecordActionTrainingMonster(int monsterTemplateId)
    {
        mMonsterChangeCount++;
    }

    /// <summary>
    /// A soldier was taken out of a training queue.
    /// </summary>
    public void ActionDeleteProducting(int monsterTemplateId)
    {
        mMonsterChangeCount++;
    }

    public void SaveTrainingMonster()
    {
        SaveTown(true);
    }

    public void SaveUpgradeBuildings()
    {
        SaveTown(false);
    }

    /// <summary>
    /// Sends what changed in the player's town with the action log (CS_TownSave).
    /// </summary>
    void SaveTown(bool isMonsterChanged)
    {
        Town town = PlayerTown;
        if (town == null)
        {
            return;
        }
        CS_TownSave save = new CS_TownSave();
        save.TownChange = town.GetTown(false);
        save.DeleteFacilities.AddRange(town.DeleteFacilityList);
        save.MonsterChanged = (short)(isMonsterChanged ? Math.Max(1, mMonsterChangeCount) : 0);
        save.HeroChanged = (short)(town.mIsHeroesChanged ? 1 : 0);
        save.RecordResLog.AddRange(mRecordActions);
        GameApp.SendServerXtable(save, ECaslteProtoID.PT_CS_TOWNSAVE);
        mRecordActions.Clear();
        if (isMonsterChanged)
        {
            mMonsterChangeCount = 0;
        }
    }

    #endregion

    #region Daily medal

    public void InitDailyMedalGift(stat.DailyMedal info)
    {
        Daily daily = new Daily();
        if (info != null)
        {
            daily.mMedal = (int)info.medal;
            daily.mReward = new NpcReward(info.gifts);
            daily.mIsGet = info.can_get == 0;
            daily.mNextTime = (int)info.next_time;
        }
        mDaily = daily;
    }

    #endregion

    #region Ads

    static zalsatra.ADController.adDelegate msAdHandler;

    public static bool CouldGetFreeCrystal()
    {
        return CouldGetFree(eAdType.Get_Crystal, GameApp.GetFreeCrystalCount);
    }

    public static bool CouldGetFreeEnergy()
    {
        return CouldGetFree(eAdType.Get_Energy, GameApp.GetFreeEnergyCount);
    }

    /// <summary>
    /// Ads are switched on by the server and limited to the sheet's times a day.
    /// </summary>
    static bool CouldGetFree(eAdType type, int watchedCount)
    {
        VideoADsTemplate template = GetAdTemplate(type);
        return GameApp.EnableFreeResourceFromAD && template != null && watchedCount < template.ResourceTimes
            && zalsatra.ADController.isReady();
    }

    static VideoADsTemplate GetAdTemplate(eAdType type)
    {
        foreach (VideoADsTemplate template in VideoADsTemplate.msTemplates.Values)
        {
            if (template.ADType == (int)type)
            {
                return template;
            }
        }
        return null;
    }

    public static void PlayAd(eAdType type)
    {
        PlayAd((int)type);
    }

    /// <summary>
    /// Shows a rewarded video; once it was watched to the end the sheet's reward is given.
    /// </summary>
    public static void PlayAd(int adType)
    {
        msPlayingAd = true;
        GameApp.CurrentAdType = (UInt16)adType;
        GameApp.SendToServer(new StartVideoAds.request { vtype = adType }, Protocol.StartVideoAds.Tag);
        msAdHandler = OnAdPlayed;
        zalsatra.ADController.showRewardAd("ad" + adType, delegate (bool result)
        {
            if (msAdHandler != null)
            {
                msAdHandler(result);
            }
        });
    }

    static void OnAdPlayed(bool watched)
    {
        msAdHandler = null;
        msPlayingAd = false;
        int adType = GameApp.CurrentAdType;
        GameApp.CurrentAdType = 0;
        GameApp.SendToServer(new EndVideoAds.request { vtype = adType, finish = watched ? 1 : 0 }, Protocol.EndVideoAds.Tag);
        if (!watched)
        {
            return;
        }
        if (adType == (int)eAdType.Get_Crystal)
        {
            GameApp.GetFreeCrystalCount++;
        }
        else if (adType == (int)eAdType.Get_Energy)
        {
            GameApp.GetFreeEnergyCount++;
        }
        VideoADsTemplate template = GetAdTemplate((eAdType)adType);
        if (template != null && instance.PlayerTown != null)
        {
            common.GiftReward gift = new common.GiftReward { type = template.ResourceType, amount = template.ResourceAmount };
            instance.PlayerTown.AddNpcResource(new NpcReward(gift), "video_ads");
        }
    }

    /// <summary>
    /// An ad that ends after this gives nothing.
    /// </summary>
    public void RemoveAdHandlers()
    {
        msAdHandler = null;
    }

    #endregion

    #region Buffs

    /// <summary>
    /// Puts the buff on a battle unit unless one of its buffs forbids it.
    /// </summary>
    public void AddBuff(GameObject target, int buffId)
    {
        BuffTemplate template = BuffTemplate.GetTemplate(buffId);
        if (template == null)
        {
            return;
        }
        MovementAgent movement = target.GetComponent<MovementAgent>();
        if (movement != null && movement.ModiferMgr.AllowToAdd(buffId))
        {
            movement.ModiferMgr.AddModifer(new TarBuff(template));
        }
        AIAgent ai = target.GetComponent<AIAgent>();
        if (ai != null && ai.ModiferMgr.AllowToAdd(buffId))
        {
            ai.ModiferMgr.AddModifer(new TarBuff(template));
        }
    }

    #endregion
}
