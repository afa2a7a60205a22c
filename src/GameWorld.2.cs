using System.Collections.Generic;
using SprotoType;

/// <summary>
/// The requests GameWorld sends for the player's actions. The callers have already changed the
/// town; each request tells the server what was done, with the resource checksum where the
/// request has one.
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
        }, 154);
    }

    public void SendEvoluteHero(int heroType)
    {
        GameApp.SendToServer(new EvolutionHero.request
        {
            hero_type = heroType,
            checksum = PlayerTown.GenResourceCheckSum()
        }, 156);
    }

    public void SendEvoluteHeroFinish(int heroType)
    {
        GameApp.SendToServer(new FinishEvolution.request { hero_type = heroType }, 145);
    }

    public void SendEvoluteHeroFinishImmediately(int heroType)
    {
        GameApp.SendToServer(new FinishnowEvolution.request { hero_type = heroType }, 148);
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
        }, 157);
    }

    public void SendUpgradeSkill(int heroType, int skillId)
    {
        GameApp.SendToServer(new UpgradeSkill.request
        {
            hero_type = heroType,
            skill = skillId,
            checksum = PlayerTown.GenResourceCheckSum()
        }, 158);
    }

    public void SendLearnSkill(int heroType, List<int> skills)
    {
        List<long> skillIds = new List<long>();
        foreach (int skill in skills)
        {
            skillIds.Add(skill);
        }
        GameApp.SendToServer(new LearnSkill.request { hero_type = heroType, skills = skillIds }, 159);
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
        }, 160);
    }

    public void SendHeroUseSprite(int heroType)
    {
        GameApp.SendToServer(new SpiritHero.request
        {
            hero_type = heroType,
            checksum = PlayerTown.GenResourceCheckSum()
        }, 161);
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
        }, 120);
    }

    public void FeedDragon(int workerId, int dragonId)
    {
        GameApp.SendToServer(new SprotoType.FeedDragon.request { ubid = workerId, dragon_bid = dragonId }, 125);
    }

    public void SendFinishHeart(int heartNumber, int heartStartTime)
    {
        GameApp.SendToServer(new FinishHeart.request { point = heartNumber, start_ts = heartStartTime }, 150);
    }

    public void SendBuyResource(int currencyType, int amount, int crystal)
    {
        GameApp.SendToServer(new BuyResource.request
        {
            resource = currencyType,
            amount = amount,
            crystal = crystal,
            checksum = PlayerTown.GenResourceCheckSum()
        }, 170);
    }

    public void SendExchangeRes(int shopTemplateId)
    {
        GameApp.SendToServer(new ExchangeRes.request
        {
            tid = shopTemplateId,
            checksum = PlayerTown.GenResourceCheckSum()
        }, 172);
    }

    /// <summary>
    /// stype: 1 makes one batch, 2 several.
    /// </summary>
    public static void AlchemyMakingItems(int facilityId, int alchemistId, int stype)
    {
        GameApp.SendToServer(new StartSynthesis.request { bid = facilityId, tid = alchemistId, stype = stype }, 127);
    }

    /// <summary>
    /// The made items go to the bag when the time is up.
    /// </summary>
    public static void FinishAlchemyMaking(int facilityId, int alchemistId, int mode, int count)
    {
        AddAlchemyItems(alchemistId, count);
        GameApp.SendToServer(new FinishSynthesis.request { bid = facilityId }, 128);
    }

    /// <summary>
    /// The made items go to the bag at once; the caller takes the crystals.
    /// </summary>
    public static void FinishAlchemyMakingImmediate(int facilityId, int alchemistId, int count)
    {
        AddAlchemyItems(alchemistId, count);
        GameApp.SendToServer(new FinishnowSynthesis.request { bid = facilityId }, 129);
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
        }, 210);
    }

    public void SendEndWar()
    {
        GameApp.SendToServer(new EndWar.request { lid = mWarLid }, 211);
        mWarLid = 0;
    }

    /// <summary>
    /// The player leaves the enemy town without fighting, so the server frees it.
    /// </summary>
    public void SendLeaveCastle(int uid)
    {
        GameApp.SendToServer(new LeaveCastle.request { uid = uid }, 214);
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
}
