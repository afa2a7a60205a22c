/*
 * Army-side state of the player's town: the monster roster, heroes, barracks display, room paths
 * and the armies that go into battle. The room methods treat the town as rows of rooms joined by
 * Stairs, where Stairs[k] links row k and row k + 1 at one column, and they trace or count the
 * rooms along a walk. Monster changes go through DeleteArmy, which updates Monsters, sends a
 * request to the server, recomputes MonsterPopula through CountMonsterPopula and redraws the
 * barracks through ResetMonstersObject. Hero methods add or level heroes and choose which panel to
 * open. StartForBattle builds a fresh BattleSettlement from the monster and hero lists that the
 * Get...ArmyTotal helpers produce.
 */
using SprotoType;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Town
{
    /// <summary>
    /// 移动背景
    /// </summary>
    /// <param name="cameraTrance"></param>
    public void MoveBackGround(Vector3 cameraTrance)
    {
        // Each layer moves by a fixed fraction of the camera motion, and camera x/y map onto layer
        // x/z, so nearer layers move more; a camera move of (10, 4) moves mBackGround2 by (2, 0,
        // 0.8) and mPrefabSky by (5, 0, 2).
        mBackGround2.Translate(new Vector3(cameraTrance.x * 0.2f, 0, cameraTrance.y * 0.2f));
        mBackGround3.Translate(new Vector3(cameraTrance.x * 0.3f, 0, cameraTrance.y * 0.3f));
        mPrefabSky.Translate(new Vector3(cameraTrance.x * 0.5f, 0, cameraTrance.y * 0.5f));
    }

    /// <summary>
    /// 判断是否怪物人口已满
    /// </summary>
    /// <param name="newPopula"></param>
    /// <returns></returns>
    public bool IsFullMonsters(int newPopula)
    {
        // The test is strict, so filling the town exactly to capacity is not full: 18 + 2 against
        // a maximum of 20 gives false.
        return MonsterPopula + newPopula > MaxCapacityPopulation;
    }
    
    public Room GetRoomByWorldPosition(Vector3 worldPosition)
    {
        // Rooms are 14 units tall and 10 wide; Floor rounds negatives down, so y = -1 maps to row
        // -1 and not 0. For example (25, 30) gives row 2, column 2.
        double r = Math.Floor(worldPosition.y / 14d);
        double c = Math.Floor(worldPosition.x / 10d);

        return GetRoomByLocation((int)r, (int)c);

    }
    public List<Room> GetRoomsDistance(Room from, Room to)
    {
        return GetRoomsDistance(from.Rows, from.Columns, to.Rows, to.Columns);
    }
    public List<Room> GetRoomsDistance(int fromRows, int fromColumns, int toRows, int toColumns)
    {
        List<Room> _rooms = new List<Room>();
        // Going down, the walk leaves a row r through Stairs[r - 1] and arrives through Stairs[r].
        // With from (2,1), to (0,4), Stairs[1] at column 3 and Stairs[0] at column 5, the list is
        // (2,1),(2,2),(2,3),(1,3),(1,4),(1,5),(0,5),(0,4).
        if (fromRows > toRows)
        {
            for (int r = fromRows; r >= toRows; r--)
            {
                if (r == toRows)
                {
                    GetFloorRooms(r, Stairs[r].LocationColumns, toColumns, _rooms);
                }
                else if (r == fromRows)
                {
                    // When the start room already stands at the stair column, nothing from the
                    // start row is added, so in that case the start room is left out of the list.
                    if (Stairs[fromRows - 1].LocationColumns != fromColumns)
                    {
                        GetFloorRooms(r, fromColumns, Stairs[fromRows - 1].LocationColumns, _rooms);
                    }
                }
                else
                {
                    GetFloorRooms(r, Stairs[r].LocationColumns, Stairs[r - 1].LocationColumns, _rooms);
                }

            }
        }
        else if (fromRows < toRows)
        {
            // Going up mirrors the downward case: a row r is entered through Stairs[r - 1] and
            // left through Stairs[r].
            for (int r = fromRows; r <= toRows; r++)
            {
                if (r == toRows)
                {
                    GetFloorRooms(r, Stairs[r - 1].LocationColumns, toColumns, _rooms);
                }
                else if (r == fromRows)
                {
                    if (Stairs[fromRows].LocationColumns != fromColumns)
                    {
                        GetFloorRooms(r, fromColumns, Stairs[fromRows].LocationColumns, _rooms);
                    }
                }
                else
                {
                    GetFloorRooms(r, Stairs[r - 1].LocationColumns, Stairs[r].LocationColumns, _rooms);
                }
            }
        }
        else
        {
            // On one row, equal columns give an empty list; otherwise both end rooms are included.
            if (fromColumns != toColumns)
            {
                GetFloorRooms(fromRows, fromColumns, toColumns, _rooms);
            }

        }
        return _rooms;
    }
    /// <summary>
    /// Appends to the caller's list the rooms of one row from fromColumns to toColumns, both ends
    /// included and in walking order, so rooms come out in path order across rows; equal columns
    /// add that single room.
    /// </summary>
    private void GetFloorRooms(int rows, int fromColumns, int toColumns, List<Room> rooms)
    {
        if (fromColumns > toColumns)
        {
            for (int c = fromColumns; c >= toColumns; c--)
            {
                rooms.Add(GetRoomByLocation(rows, c));
            }
        }
        else if (fromColumns < toColumns)
        {
            for (int c = fromColumns; c <= toColumns; c++)
            {
                rooms.Add(GetRoomByLocation(rows, c));
            }
        }
        else
        {
            rooms.Add(GetRoomByLocation(rows, toColumns));
        }
    }

    public int GetRoomsDistanceCount(Room from, Room to)
    {
        return GetRoomsDistanceCount(from.Rows, from.Columns, to.Rows, to.Columns);
    }
    /// <summary>
    /// Follows the same route as GetRoomsDistance but counts rooms without building a list. The
    /// result is the number of rooms on the path not counting the start room: the example above
    /// gives 2 + 3 + 2 = 7 against a list of 8.
    /// </summary>
    public int GetRoomsDistanceCount(int fromRows, int fromColumns, int toRows, int toColumns)
    {
        int count = 0;
        if (fromRows > toRows)
        {
            for (int r = fromRows; r >= toRows; r--)
            {
                if (r == toRows)
                {
                    count += Math.Abs(Stairs[r].LocationColumns - toColumns) + 1;
                }
                else if (r == fromRows)
                {
                    // The start row adds no + 1 because the start room itself is not counted; it
                    // adds 0 when the start already stands at the stair.
                    count += Math.Abs(fromColumns - Stairs[fromRows - 1].LocationColumns);
                }
                else
                {
                    count += Math.Abs(Stairs[r].LocationColumns - Stairs[r - 1].LocationColumns) + 1;
                }

            }

        }
        else if (fromRows < toRows)
        {
            for (int r = fromRows; r <= toRows; r++)
            {
                if (r == toRows)
                {
                    count += Math.Abs(Stairs[r - 1].LocationColumns - toColumns) + 1;
                }
                else if (r == fromRows)
                {
                    count += Math.Abs((fromColumns) - Stairs[r].LocationColumns);
                }
                else
                {
                    count += Math.Abs(Stairs[r].LocationColumns - Stairs[r - 1].LocationColumns) + 1;
                }
            }
        }
        else
        {
            // On one row the count is the plain column difference, so walking to the same room
            // gives 0.
            count += Math.Abs(fromColumns - toColumns);
        }
        return count;
    }

    /// <summary>
    /// 清除改变的标记
    /// </summary>
    public void ClearChangeMark()
    {
        // Resets the change flags of facilities, the NPC manager, achievements, the task system
        // and heroes, and clears DeleteFacilityList, so a later change sets a flag again from a
        // clean state.
        foreach (Facility facility in Facilities.Values)
        {
            facility.mIsChanged = false;
        }
        mNpcManager.mIsChanged = false;
        GameApp.AchievementSystem.mIsChanged = false;
        //玩家怪物数据
        mIsMonsterChanged = false;
        //玩家晶石数量
        mIsCrystalNumberChange = false;
        //玩家经验值数量
        mIsExpNumberChange = false;
        //玩家魔力石数量
        mIsHeartNumberChange = false;
        //玩家勋章数量
        mIsMedalChange = false;
        //玩家城堡等级
        mIsPalaceLevelChange = false;
        //玩家等级
        mIsPlayerLevelChange = false;
        //玩家保护时间
        mIsProtectTimeChange = false;
        //玩家血1
        mIsBlood1Change = false;
        //玩家血2
        mIsBlood2Change = false;
        //玩家血3
        mIsBlood3Change = false;
        //玩家血4
        mIsBlood4Change = false;
        //玩家精
        mIsSpiritChange = false;
        //玩家英雄数量
        mIsHeroesChanged = false;
        //玩家英雄碎片数量
        mIsHeroPieceChange = false;
        //玩家主线信息
        GameApp.TaskSystem.mIsChange = false;
        //玩家拥有设施
        DeleteFacilityList.Clear();
        foreach (Hero hero in Heroes.Values)
        {
            hero.mIsChange = false;
        }
    }
    public void CountMonsterPopula()
    {
        // Rebuilt from scratch on each call: the sum of each type's template population times its
        // count. Three monsters of population 2 and one of population 5 give 11.
        int v = 0;
        foreach (EMonsterType keyType in Monsters.Keys)
        {
            MonsterTemplate temp = GameWorld.GetMonsterTemplateByType(keyType, this);
            v += temp.ExtendTemplate.Population * Monsters[keyType];
        }
        MonsterPopula = v;
    }

    public void DeleteArmy(Dictionary<EMonsterType, int> monsterMap)
    {
        // An empty map returns before anything is sent or redrawn.
        if (monsterMap.Count == 0)
        {
            return;
        }
        SprotoType.DestroySoldierList.request req = new SprotoType.DestroySoldierList.request();
        req.soldiers = new List<SprotoType.common.Soldier>();
        List<EMonsterType> deleteTaxpKeyList = new List<EMonsterType>();
        foreach (KeyValuePair<EMonsterType, int> nav in monsterMap)
        {
            EMonsterType m_type = nav.Key;
            int amount = nav.Value;
            // A type the town does not hold is logged and skipped, so it is neither deducted nor
            // sent to the server.
            if (!Monsters.ContainsKey(m_type))
            {
                Debug.LogError(m_type);
                continue;
            }
            // The full requested amount is deducted and sent even when it exceeds the stored
            // count; a negative result is only logged, and only counts that reach exactly zero are
            // removed after the loop.
            Monsters[m_type] = Monsters[m_type] - amount;
            if (Monsters[m_type] < 0)
            {
                Debug.LogError(Monsters[m_type]);
            }
            if (Monsters[m_type] == 0)
            {
                deleteTaxpKeyList.Add(m_type);
            }
            SprotoType.common.Soldier solditer = new SprotoType.common.Soldier();
            solditer.troop_type = (int)m_type;
            solditer.amount = amount;
            req.soldiers.Add(solditer);
        }
        if (req.soldiers.Count > 0)
        {
            GameApp.SendToServer(req, Protocol.DestroySoldierList.Tag);
        }
        foreach (EMonsterType type in deleteTaxpKeyList)
        {
            Monsters.Remove(type);
        }
        // Population is recomputed before the paused barracks are checked, so a queue whose first
        // monster fits again after the deletion is resumed.
        CountMonsterPopula();
        //暂停队列
        foreach (Barracks item in Barracks)
        {
            if (item.IsPauseProducting)
            {
                MonsterTemplate mosterTemp = GameWorld.GetMonsterTemplateByType(item.ProductingList[0], this);
                // Unlike the check at the end of ResetMonstersObject, this one goes through the
                // player town's IsFullMonsters and not through this instance.
                item.IsPauseProducting = GameApp.GameWorld.PlayerTown.IsFullMonsters(mosterTemp.ExtendTemplate.Population);
            }
        }
        mIsMonsterChanged = true;

        ResetMonstersObject();
    }

    private void DestroyMonster()
    {
        foreach (Barracks barracks in Barracks)
        {
            barracks.MonsterDestroy();
        }

        foreach (HeroThrone heroThrone in HeroThrones)
        {
            heroThrone.DestroyHero();
        }
    }

    public void ResetMonstersObject()
    {
        // While a battle player is running, the heroes and barracks models are left untouched.
        if (GameApp.BattleSystem.Player != null && GameApp.BattleSystem.Player.IsRunning)
        {
            return;
        }

        List<HeroThrone> thornes = HeroThrones;
        foreach (HeroThrone thorne in thornes)
        {
            thorne.ShowHero();
        }

        UpdateEvolutionTips();


        // With no barracks the method stops here, which also keeps the division below from running
        // with zero barracks.
        if (Barracks.Count == 0)
        {
            return;
        }
        int monsterCount = 0;
        foreach (int count in Monsters.Values)
        {
            monsterCount += count;
        }
        // With no monsters each barracks is emptied here; the loops below then do nothing and the
        // loop after them empties the barracks again.
        if (monsterCount == 0)
        {
            foreach (Barracks b in Barracks)
            {
                PutMonsterObjectToBarracks(null, b);
            }

        }

        // Each barracks' share is the total divided by the barracks count, rounded to nearest
        // even. With 7 monsters in 3 barracks the share is 2 and the barracks get 2, 2 and 3,
        // because the last barracks takes all the rest; with 5 in 2 the share rounds 2.5 down to
        // 2, giving 2 and 3.
        int average = (int)Math.Round((float)monsterCount / Barracks.Count, 0);

        int monsterPosition = 1;//计数总数
        int barrackIndex = 0;
        Dictionary<EMonsterType, int> monsterdic = new Dictionary<EMonsterType, int>();

        foreach (EMonsterType key in Monsters.Keys)
        {

            monsterdic.Add(key, 0);
            for (int i = 0; i < Monsters[key]; i++)
            {
                // monsterPosition is the running 1-based position across all monster types. A lair keeps
                // taking monsters while monsterPosition stays within its share: average times (barrackIndex +
                // 1).
                if (monsterPosition <= average * (barrackIndex + 1))
                {
                    monsterdic[key]++;

                }
                else if (barrackIndex == Barracks.Count - 1)
                {
                    //最后一个妖魔巢
                    monsterdic[key]++;
                }
                else
                {
                    // The current barracks is full: its dictionary is handed over and cleared, and
                    // the monster that overflowed starts the next barracks' dictionary.
                    PutMonsterObjectToBarracks(monsterdic, Barracks[barrackIndex]);
                    monsterdic.Clear();
                    barrackIndex++;
                    monsterdic.Add(key, 0);
                    monsterdic[key]++;
                }

                // After the very last monster the dictionary that is still open is handed to the
                // current barracks.
                if (monsterPosition == monsterCount)
                {
                    PutMonsterObjectToBarracks(monsterdic, Barracks[barrackIndex]);
                    monsterdic.Clear();
                    barrackIndex++;
                }
                monsterPosition++;

            }
        }

        // Barracks the distribution never reached are emptied so they show no leftover monsters.
        if (barrackIndex < Barracks.Count)
        {
            for (int i = barrackIndex; i < Barracks.Count; i++)
            {
                PutMonsterObjectToBarracks(null, Barracks[i]);
            }
        }
        foreach (Barracks b in Barracks)
        {
            if (b.ProductingList != null && b.ProductingList.Count > 0)
            {
                MonsterTemplate temp = GameWorld.GetMonsterTemplateByType(b.ProductingList[0], this);
                int pop = temp.ExtendTemplate.Population;
                // Each barracks with a queue is paused when adding the population of its first
                // queued type would exceed capacity, the same rule as IsFullMonsters.
                b.IsPauseProducting = MonsterPopula + pop <= MaxCapacityPopulation ? false : true;
            }
        }
    }

    /// <summary>
    /// 将怪物实例放到妖魔巢
    /// </summary>
    /// <param name="list"></param>
    /// <param name="barrack"></param>
    private void PutMonsterObjectToBarracks(Dictionary<EMonsterType, int> list, Barracks barrack)
    {
        // The barracks' contents are replaced and not merged with older ones. Counts are copied
        // into the barracks' own dictionary, so the caller can clear and reuse its dictionary
        // afterward.
        barrack.Monsters.Clear();
        if (list == null)
        {
            barrack.Monsters.Clear();
        }
        else
        {
            foreach (EMonsterType key in list.Keys)
            {
                if (!barrack.Monsters.ContainsKey(key))
                {
                    barrack.Monsters.Add(key, 0);
                }
                barrack.Monsters[key] += list[key];
            }
        }
        barrack.ShowMonster();
    }
    /// <summary>
    /// 获取驻守的士兵信息
    /// </summary>
    /// <returns></returns>
    public string GetRemainingSoldiers()
    {
        // Each garrisoned type adds "facilityId,monsterType,count;", for example "12,3,5;". The
        // trailing semicolon is kept, and no sentry rooms or no monsters give an empty string.
        string report = string.Empty;
        foreach (SentryRoom room in SentryRooms)
        {
            foreach (EMonsterType monId in room.mMonsters.Keys)
            {
                report += room.FacilityId + "," + (int)monId + "," + room.mMonsters[monId] + ";";
            }
        }
        return report;
    }

    /// <summary>
    /// 初始玩家的技能研究信息
    /// </summary>
    /// <param name="monsterDic"></param>
    /// <param name="magicDic"></param>
    private void InitResearch(Dictionary<long, SprotoType.town.TroopLevel> monsterDic, Dictionary<long, SprotoType.town.MagicLevel> magicDic)
    {
        // A null dictionary is skipped. Types already present keep their level, so the first entry
        // for a type wins; levels are narrowed from long to int.
        if (monsterDic != null)
        {
            foreach (SprotoType.town.TroopLevel troop in monsterDic.Values)
            {
                if (!ResearchMonster.ContainsKey((EMonsterType)troop.troop_type))
                {
                    ResearchMonster.Add((EMonsterType)troop.troop_type, (int)troop.level);
                }
            }
        }
        if (magicDic != null)
        {
            foreach (SprotoType.town.MagicLevel magic in magicDic.Values)
            {
                if (!ResearchMagic.ContainsKey((EMagicType)magic.magic_type))
                {
                    ResearchMagic.Add((EMagicType)magic.magic_type, (int)magic.level);
                }
            }
        }
    }
    private void DestroyWorker()
    {
        foreach (Facility facility in Facilities.Values)
        {
            // Facilities that are buildings of the worker type are cast to WorkerHut, so any such
            // facility has to be a WorkerHut instance.
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building && facility.FacilityTemplate.BuildType == EBuildingType.Worker)
            {
                WorkerHut workHut = (WorkerHut)facility;
                workHut.CloseWorker();
            }
        }
    }




    /// <summary>
    /// 完成计时工人镐子镐石头操作
    /// </summary>
    public void WorkerRun()
    {
        foreach (Facility facility in Facilities.Values)
        {
            // Uses the same worker-hut filter and cast as DestroyWorker.
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building && facility.FacilityTemplate.BuildType == EBuildingType.Worker)
            {
                WorkerHut workHut = (WorkerHut)facility;
                workHut.WorkerRun();
            }
        }
    }
    /// <summary>
    /// 使工人进入高兴状态
    /// </summary>
    public void WorkerHappy()
    {
        foreach (Facility facility in Facilities.Values)
        {
            // Uses the same worker-hut filter and cast as DestroyWorker.
            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building && facility.FacilityTemplate.BuildType == EBuildingType.Worker)
            {
                WorkerHut workHut = (WorkerHut)facility;
                workHut.Happy();
            }
        }
    }

    public bool IsCanUnlockHero(EHeroType type)
    {
        if (Heroes.ContainsKey(type))
        {
            return true;
        }

        return true;
    }

    /// <summary>
    /// 收集雇佣英雄碎片
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isSpend"></param>
    public Hero RecruitHero(EHeroType type,bool isSpend=true)
    {
        //收集碎片数量
        MonsterTemplate monsterTemp = MonsterTemplate.HeroDic[type][1];
        // The cost is checked first but deducted only after the recruit succeeds, so a failed star
        // gain on an owned hero spends nothing.
        if (isSpend)
        {
            if (!IsEnoughCurrency(monsterTemp.RecruitCurrencyType, monsterTemp.ExtendTemplate.RecruitPiece))
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreHeroPiece);
                return null;
            }
        }

        if (Heroes.ContainsKey(type))
        {
            Hero hero = Heroes[type];
            
            bool isStarUpgrade = false;
            // For an owned hero, recruiting adds one star experience; when AddHeroStarExp returns
            // false the method returns null and neither spends nor opens a panel.
            if (hero.AddHeroStarExp(1, out isStarUpgrade))
            {
                if (isSpend)
                {
                    ReductResources(monsterTemp.RecruitCurrencyType, monsterTemp.ExtendTemplate.RecruitPiece, "buy_hero_" + type.ToString(),1 ); 
                }             
                GameApp.GameGui.OpenUI(EUiPanel.HeroAddStar, hero);             
                return hero;
            }
            else
                return null;
            
        }
        if (isSpend)
        {
            ReductResources(monsterTemp.RecruitCurrencyType, monsterTemp.ExtendTemplate.RecruitPiece, "buy_hero_"+type.ToString(),1);
        }
        
        // A new hero is built from its type, flagged as changed for both the town and itself, and
        // the HasHero task gets the new hero count.
        Hero newhero = new Hero(type);

        GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
        newhero.mIsChange = true;
        Heroes.Add(type, newhero);
        //任务
        GameApp.TaskSystem.AddPoint(ETaskType.HasHero, 0, Heroes.Count);
        GameApp.ActivitiesSystem.CheckPackageActive();
        return newhero;
    }

    public void AddHero(MonsterTemplate mt)
    {
        bool isNew= false;
        bool isUpgradeStar = false;
        int pieceNumber = 0;
        Hero hero = AddHero(mt, out isNew, out isUpgradeStar, out pieceNumber);
        // Panels are chosen in order: a new hero first, then a piece refund, then a star upgrade,
        // and otherwise the star preparation panel.
        if (isNew)
        {
            UnityEngine.Debug.Log("111");
            GameApp.GameGui.OpenUI(EUiPanel.GetHero, hero);
        }
        else if (pieceNumber > 0)
        {
            UnityEngine.Debug.Log("222");
            XTable heroPcies = new XTable();
            heroPcies["HeroId"] = mt.TemplateID;
            GameApp.GameGui.OpenUI(EUiPanel.HeroPieces, heroPcies);
        }
        else if (isUpgradeStar)
        {
            UnityEngine.Debug.Log("333");
            GameApp.GameGui.OpenUI(EUiPanel.HeroAddStar, hero);
        }
        else
        {
            UnityEngine.Debug.Log("444");
            XTable heroPcies = new XTable();
            heroPcies["HeroType"] = (int)hero.mMonsterTemplate.HeroType;
            heroPcies["IsUpgrade"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.HeroAddStarPrepare, heroPcies);
        }
    }

    public Hero AddHero(MonsterTemplate mt,out bool isNew,out bool isUpgradeStar,out int pieceNumber)
    {
        // The out values start as false/0, so callers can read them even on paths that never
        // change them.
        isNew = false;
        isUpgradeStar = false;
        pieceNumber = 0;
        if (Heroes.ContainsKey(mt.HeroType))
        {
            Hero hero = Heroes[mt.HeroType];
            // When the owned hero cannot take the star experience, pieces are refunded by the hero
            // stage's RebateHeroPiece and that amount is reported through pieceNumber.
            if(hero.AddHeroStarExp(1,out isUpgradeStar))
            {

            }
            else
            {
                //返还碎片
                HeroStageTemplate heroStageTemp = CommonSettings.HeroStages[(EHeroStage)mt.ExtendTemplate.HeroStage];
                GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.HeroPiece, heroStageTemp.RebateHeroPiece,true);
                pieceNumber = heroStageTemp.RebateHeroPiece;
            }
            return hero;
        }

        // Unlike RecruitHero, the new hero is built from the template ID and no currency is spent.
        Hero newhero = new Hero(mt.TemplateID);
        GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
        newhero.mIsChange = true;
        Heroes.Add(mt.HeroType, newhero);
        //任务
        GameApp.TaskSystem.AddPoint(ETaskType.HasHero, 0, Heroes.Count);
        isNew = true;
        return newhero;
    }

    public HeroThrone GetHeroSationThrone(Hero hero)
    {
        foreach (HeroThrone throne in HeroThrones)
        {
            // Matches by reference and returns the first throne holding this exact Hero object, or
            // null.
            if (throne.mStationHero == hero)
            {
                return throne;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取所有英雄及没有解锁的英雄
    /// </summary>
    /// <returns></returns>
    public List<Hero> GetAllHero()
    {
        List<Hero> list = new List<Hero>();
        // Heroes come out in enum order: owned ones as stored, unowned ones as new Hero objects
        // that are not added to Heroes, and types with no HeroDic entry are left out.
        foreach (EHeroType item in Enum.GetValues(typeof(EHeroType)))
        {
            if (Heroes.ContainsKey(item))
            {
                list.Add(Heroes[item]);
            }
            else
            {
                if (MonsterTemplate.HeroDic.ContainsKey(item))
                {
                    Hero newhero = new Hero(item);
                    list.Add(newhero);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 获取正在战斗的英雄
    /// </summary>
    public List<Hero> GetBattleHero()
    {
        List<Hero> list = new List<Hero>();
        foreach (HeroThrone throne in HeroThrones)
        {
            // Counts a hero only when the throne is not upgrading and the hero's mState is 0, the
            // same filter GetHeroArmyTotal uses.
            if (throne.mStationHero != null && throne.BuildingState != EBuildingState.Upgrade && throne.mStationHero.mState==0)
            {
                list.Add(throne.mStationHero);
            }
        }
        return list;
    }

    public void UpdateEvolutionTips()
    {
        foreach (HeroThrone throne in HeroThrones)
        {
            throne.UpdateEvolutionTips();
        }
    }

    /// <summary>
    /// 获取总怪物军队信息（酒馆怪物不算在里面）
    /// </summary>
    /// <returns></returns>
    private List<CombatUnit> GetMonsterArmyTotal()
    {
        string army = string.Empty;
        List<CombatUnit> list = new List<CombatUnit>();
        // Types are visited by casting 1 through the number of enum names, so only enum values in
        // that numeric range are found and the list follows numeric order.
        int count = Enum.GetNames(typeof(EMonsterType)).GetLength(0);
        for (int j = 1; j <= count; j++)
        {
            EMonsterType keyType = (EMonsterType)j;
            if (Monsters.ContainsKey(keyType))
            {

                CombatUnit unit = new CombatUnit();
                Tech tech = null;
                // A type with no researched tech passes a null tech to the unit.
                mMonsterTechs.TryGetValue(keyType, out tech);
                MonsterTemplate tempElf = GameWorld.GetMonsterTemplateByType(keyType, this);
                unit.InitMonsterArmyUnit(tech, Monsters[keyType], tempElf);
                army += unit.MonsterTemplate.TemplateID + "," + unit.Count + ",1,1" + ";";
                list.Add(unit);
            }
        }
        if (army.Length > 0)
        {
            army = army.Substring(0, army.Length - 1);
        }

        return list;
    }

    private List<CombatUnit> GetHeroArmyTotal()
    {
        List<CombatUnit> list = new List<CombatUnit>();

        foreach (HeroThrone throne in HeroThrones)
        {
            Hero hero = throne.mStationHero;
            // Each stationed, ready hero becomes one unit of count 1 with full mana; spirit counts
            // as used when SpiritStartTime is nonzero.
            if (throne.BuildingState != EBuildingState.Upgrade && hero != null && hero.mState == 0)
            {
                CombatUnit unit = new CombatUnit();
                unit.CombatUnitType = ECombatUnitType.Hero;
                unit.MonsterTemplate = hero.mMonsterTemplate;
                unit.BeforeCount = 1;
                unit.Count = 1;
                unit.HeroHealthPoint = hero.mHpLife;
                unit.HeroManaPoint = 1f;
                unit.IsSpiriteUsed = hero.SpiritStartTime != 0 ? true : false;
                unit.HeroStar = hero.mStar;
                list.Add(unit);
            }
        }

        return list;
    }

    private List<CombatUnit> GetSamHeroArmyTotal()
    {
        List<CombatUnit> list = new List<CombatUnit>();

        // The heroes come from the activity's ready list, not from the thrones, and become units
        // the same way as throne heroes.
        List<Hero> heros = GameApp.ActivitiesSystem.SamHeroTreasure.GetAllReadyHeros();
        foreach (var hero in heros)
        {
            CombatUnit unit = new CombatUnit();
            unit.CombatUnitType = ECombatUnitType.Hero;
            unit.MonsterTemplate = hero.mMonsterTemplate;
            unit.BeforeCount = 1;
            unit.Count = 1;
            unit.HeroHealthPoint = hero.mHpLife;
            unit.HeroManaPoint = 1f;
            unit.IsSpiriteUsed = hero.SpiritStartTime != 0 ? true : false;
            unit.HeroStar = hero.mStar;
            list.Add(unit);
        }

        return list;
    }

    private List<CombatUnit> GetHeroNGArmyTotal()
    {
        List<CombatUnit> list = new List<CombatUnit>();

        // The single unit is built from the MK2 entry at index Count - 1 of its template
        // collection, using a freshly constructed Hero.
        Hero hero = new Hero(MonsterTemplate.HeroDic[EHeroType.MK2][MonsterTemplate.HeroDic[EHeroType.MK2].Count - 1].TemplateID);
        
        CombatUnit unit = new CombatUnit();
        unit.CombatUnitType = ECombatUnitType.Hero;
        unit.MonsterTemplate = hero.mMonsterTemplate;
        unit.BeforeCount = 1;
        unit.Count = 1;
        unit.HeroHealthPoint = hero.mHpLife;
        unit.HeroManaPoint = 1f;
        unit.HeroStar = hero.mStar;
        list.Add(unit);

        return list;
    }

    /// <summary>
    /// 添加怪物到远征的军队
    /// </summary>
    /// <param name="army"></param>
    private void AddExpeditionsArmy(List<CombatUnit> army)
    {
        foreach (CombatUnit unit in army)
        {
            ExpeditionsArmy.Add(unit);
        }
    }

    public DragonCombatUnit GetDragonCombatUnit()
    {
        DragonLair drang = CurrentDragonRoom;
        // A dragon unit is returned only when a current dragon room exists and its IsJackieChan
        // flag is set; otherwise the result is null.
        if (drang != null)
        {
            if (drang.IsJackieChan)
            {
                DragonCombatUnit dUnit = new DragonCombatUnit(drang.Level, drang.SatietyPercent);
                return dUnit;
            }
        }
        return null;
    }

    public BattleSettlement StartForBattle(EBattleType battleType)
    {
        if (!IsExpeditions)
        {
            IsExpeditions = true;
        }
        // The army list and the settlement are rebuilt on each call, so units from an earlier
        // battle never carry over.
        ExpeditionsArmy.Clear();
        BattleSettlement = new BattleSettlement();
        if (battleType == EBattleType.Online ||
            battleType == EBattleType.NGAttack ||
            battleType == EBattleType.Null ||
            battleType == EBattleType.NpcAttack ||
            battleType == EBattleType.CastleIntrude ||
            battleType == EBattleType.DomainBattle ||
            battleType == EBattleType.ChallengeJim ||
            battleType == EBattleType.ChallengeHeroSam ||
            battleType == EBattleType.GuildInternalChallenge ||
            battleType == EBattleType.WorldBoss||
            battleType == EBattleType.AttackFriend)
        {
            // The Sam challenge uses only the activity heroes; the other attack types send all
            // monsters plus throne heroes, and Null is changed to NGAttack before it is stored.
            if (battleType == EBattleType.ChallengeHeroSam)
            {
                AddExpeditionsArmy(GetSamHeroArmyTotal());
            }else
            {
                AddExpeditionsArmy(GetMonsterArmyTotal());
                AddExpeditionsArmy(GetHeroArmyTotal());

                if (battleType == EBattleType.Null)
                {
                    battleType = EBattleType.NGAttack;
                }
            }
       
            // Units are grouped by unit type and keyed by template ID (magic units by their magic
            // template), and Dictionary.Add throws if two units of one type share an ID.
            Dictionary<ECombatUnitType, Dictionary<int, CombatUnit>> expeditionsArmy = new Dictionary<ECombatUnitType, Dictionary<int, CombatUnit>>();
            foreach (CombatUnit unit in ExpeditionsArmy)
            {
                if (!expeditionsArmy.ContainsKey(unit.CombatUnitType))
                {
                    expeditionsArmy.Add(unit.CombatUnitType, new Dictionary<int, CombatUnit>());
                }
                if (unit.CombatUnitType == ECombatUnitType.Magic)
                {
                    expeditionsArmy[unit.CombatUnitType].Add(unit.MagicTemplate.TemplateID, unit);
                }
                else
                {
                    expeditionsArmy[unit.CombatUnitType].Add(unit.MonsterTemplate.TemplateID, unit);
                }
            }
            BattleSettlement.ExpeditionsArmy = expeditionsArmy;
        }
        else if (battleType == EBattleType.NpcDefense || battleType == EBattleType.NGDefense)
        {
            // For defence the settlement takes the NPC manager's units, clears its rewards, resets
            // each facility's InstanceId to 0 and keeps the throne heroes as DefenseArmy.
            BattleSettlement.ExpeditionsArmy = mNpcManager.CombatsUnit;
            mNpcManager.mReward.Clear();

            foreach (Facility facility in Facilities.Values)
            {
                facility.InstanceId = 0;
            }
            DefenseArmy = GetHeroArmyTotal();
        }
        // Battle types not listed above get a settlement with no army; the possibly changed type
        // and the start time are stored for every type.
        BattleSettlement.BattleType = battleType;
        BattleSettlement.BattleStartTime = GameApp.GameSystemTime;
        GameApp.DailyQuestSystem.mWaitSendServer = true;
        return BattleSettlement;
    }
}
