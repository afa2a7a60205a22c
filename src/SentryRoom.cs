/*
 * Garrisons monsters in a building. mMonsters counts units per type, and mMonstersPopula is the
 * sum of each type's template population times its count, limited by the template's
 * CapacityPopulation. SendOneMonster and ReduceOneMonster move one unit between the town's pool
 * and this room, recount both populations, flag both as changed, save training data and send the
 * whole garrison to the server. BattleDefenseStart and BattleDefenseEnd work as a pair: the first
 * hands out the garrison once, and the second replaces it with what the battle returns.
 */
using System.Collections.Generic;
using UnityEngine;
using SprotoType;
/// <summary>
/// 哨所
/// </summary>
public class SentryRoom : Building
{
    /// <summary>
    /// Maps each type to its unit count; the move methods remove an entry once its count reaches
    /// zero.
    /// </summary>
    public Dictionary<EMonsterType, int> mMonsters;
    public int mMonstersPopula;

    private bool mIsStart;

    public SentryRoom()
        : base()
    {
        mMonsters = new Dictionary<EMonsterType, int>();
    }

    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
        SprotoType.town.SentryRoom properties = (SprotoType.town.SentryRoom)info;
        if (properties.troops != null)
        {
            foreach (SprotoType.common.Troop troop in properties.troops.Values)
            {
                // Loading does not clear the dictionary. A type already present, or repeated in
                // the data, keeps its first count, and amounts of zero or less are skipped.
                if (!mMonsters.ContainsKey((EMonsterType)troop.troop_type) && troop.amount > 0)
                {
                    mMonsters.Add((EMonsterType)troop.troop_type, (int)troop.amount);
                }
            }
            CountPopula();
        }
    }

    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void LoadBuildingInfo(FacilityInformation information)
    {
        foreach (MonsterInformation monsterInfo in information.Monsters)
        {
            // Here only a count of exactly zero is skipped, and a repeated type keeps its first
            // entry.
            if (!mMonsters.ContainsKey((EMonsterType)monsterInfo.MonsterType) && monsterInfo.Number != 0)
            {
                mMonsters.Add((EMonsterType)monsterInfo.MonsterType, monsterInfo.Number);
            }
        }
        CountPopula();
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
        foreach (EMonsterType type in mMonsters.Keys)
        {
            MonsterInformation info = new MonsterInformation();
            info.MonsterType = (short)type;
            // Counts are narrowed to short for storage.
            info.Number = (short)mMonsters[type];
            information.Monsters.Add(info);
        }
    }

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();
        list.Add(EUIPanelBuildFunction.Info);

        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:
                if (FacilityTemplate.UpdateTo > 0)
                    list.Add(EUIPanelBuildFunction.Upgrade);
                // Station is offered while Free or Work, next to Upgrade when UpdateTo is
                // positive.
                list.Add(EUIPanelBuildFunction.Station);
                break;
            case EBuildingState.Upgrade:
                list.Add(EUIPanelBuildFunction.UpgradeCancel);
                list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;
            case EBuildingState.Destroyed:
            default:
                break;
        }
        return list;
    }

    public override void FixedUpdate(float elapsed)
    {

    }

    public void SendOneMonster(EMonsterType type)
    {
        // Does nothing unless the town has this type in its pool and the room has space for its
        // population.
        if (GameApp.GameWorld.CurrentTown.Monsters.ContainsKey(type))
        {
            if (!IsCanStationOneMonster(GameWorld.GetMonsterTemplateByType(type, mTown)))
            {
                return;
            }

            // The town's count is decremented first, and its entry is removed once it reaches
            // zero.
            if ((--GameApp.GameWorld.CurrentTown.Monsters[type]) <= 0)
            {
                GameApp.GameWorld.CurrentTown.Monsters.Remove(type);
            }

            if (!mMonsters.ContainsKey(type))
                mMonsters.Add(type, 0);

            mMonsters[type]++;
            CountPopula();
            mTown.CountMonsterPopula();

            // With the town population now lower, each paused barracks re-checks whether the first
            // monster in its queue fits and resumes if it does.
            foreach (Barracks bar in mTown.Barracks)
            {
                if (bar.IsPauseProducting)
                {
                    MonsterTemplate tempProMonster = GameWorld.GetMonsterTemplateByType(bar.ProductingList[0], mTown);
                    bar.IsPauseProducting = GameApp.GameWorld.PlayerTown.IsFullMonsters(tempProMonster.ExtendTemplate.Population);
                }
            }

            mIsChanged = true;
            mTown.mIsMonsterChanged = true;

            //保存训练中的信息
            GameApp.GameWorld.SaveTrainingMonster();
           
            // Sends the full garrison, not just this one unit.
            SendStationMessage();
        }
    }

    public void ReduceOneMonster(EMonsterType type)
    {
        MonsterTemplate monsterTemplate = GameWorld.GetMonsterTemplateByType(type, mTown);

        // A unit moves back only if the town can take its population; otherwise the call does
        // nothing.
        bool isFull = GameApp.GameWorld.PlayerTown.IsFullMonsters(monsterTemplate.ExtendTemplate.Population);
        Dictionary<EMonsterType, int> tempMonsters = GameApp.GameWorld.CurrentTown.Monsters;

        if (!isFull)
        {
            if (!tempMonsters.ContainsKey(type))
            {
                tempMonsters.Add(type, 0);
            }

            tempMonsters[type]++;
            // The type must already be in this room, because the indexer throws for a missing key.
            // The entry is removed once its count reaches zero.
            if (--mMonsters[type] <= 0)
            {
                mMonsters.Remove(type);
            }

            CountPopula();
            mTown.CountMonsterPopula();
            mIsChanged = true;
            mTown.mIsMonsterChanged = true;

            //保存训练中的信息
            GameApp.GameWorld.SaveTrainingMonster();

            SendStationMessage();
        }
    }

    public bool IsCanStationOneMonster(MonsterTemplate template)
    {
        int free = this.FacilityTemplate.CapacityPopulation - mMonstersPopula; // 减去宿舍的人口容量

        // With capacity 20 and 15 used, 5 is free, so a unit of population 5 fits and one of
        // population 6 does not.
        if (free >= template.ExtendTemplate.Population)
            return true;

        return false;
    }

    public bool IsFull()
    {
        // The room counts as full once used population reaches or passes capacity.
        if (mMonstersPopula >= FacilityTemplate.CapacityPopulation)
            return true;
        return false;
    }

    private void CountPopula()
    {
        int count = 0;
        // Recomputed from scratch on every call, so three units of population 2 plus one of
        // population 5 give 11.
        foreach (EMonsterType type in mMonsters.Keys)
        {
            MonsterTemplate template = GameWorld.GetMonsterTemplateByType(type, mTown);
            count += template.ExtendTemplate.Population * mMonsters[type];
        }
        mMonstersPopula = count;
    }

    public Dictionary<MonsterTemplate, int> BattleDefenseStart()
    {
        Dictionary<MonsterTemplate, int> list = new Dictionary<MonsterTemplate, int>();
        // A second call before BattleDefenseEnd returns an empty dictionary, so the garrison is
        // handed out only once per battle.
        if (!mIsStart)
        {
            foreach (EMonsterType type in mMonsters.Keys)
            {
                MonsterTemplate template = GameWorld.GetMonsterTemplateByType(type, mTown);
                list.Add(template, mMonsters[type]);
            }
            mIsStart = true;
        }
        return list;
    }

    public void BattleDefenseEnd(Dictionary<MonsterTemplate, int> list)
    {
        // Ignored unless a battle was started. A null list empties the room.
        if (mIsStart)
        {
            mIsStart = false;
            if (list == null)
            {
                mMonsters.Clear();
            }
            else
            {
                mMonsters.Clear();
                foreach (MonsterTemplate template in list.Keys)
                {
                    // The returned counts replace the garrison exactly as given, zero counts
                    // included. Nothing is sent to the server here.
                    mMonsters.Add(template.MonsterType, list[template]);
                }
            }
            CountPopula();
        }
    }

    private void SendStationMessage()
    {
        StationSentry.request request = new StationSentry.request();
        request.ubid = FacilityId;
        request.troops = new List<common.Troop>();
        // The request lists every type in the room with its count, so an empty room sends an empty
        // list.
        foreach (EMonsterType type in mMonsters.Keys)
        {
            common.Troop troop = new common.Troop();
            troop.troop_type = (int)type;
            troop.amount = mMonsters[type];
            request.troops.Add(troop);
        }
        GameApp.SendToServer(request, Protocol.StationSentry.Tag);
    }
}
