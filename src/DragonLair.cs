using System;
using System.Collections.Generic;
using UnityEngine;
using SprotoType;

/// <summary>
/// 龙穴: the town's dragon. It stands outside the room grid (like the magic bean), is kept in the
/// town's dragon list rather than in Facilities, and grows through the dragon rows of the extend
/// facility sheet (BuildingType 123), one row per level: level 0 is the egg, hatched by a worker
/// over the row's UpgradeTime; rows of Type 4 are the grown dragon, which gets hungry; the rows
/// between are the young dragon. Feeding costs the row's UpgradeCosts ("type,count") and gives
/// GetEXP experience (and AddSatiety satiety to a grown dragon); UpgradeEXP experience moves it to
/// the next level once the palace is at the row's UpgradeConditions.
/// </summary>
public class DragonLair : Building
{
    private int mLevel;
    private int mExperience;
    private int mSatiety;
    private string mName = string.Empty;
    private int mChangeNameNum;

    /// <summary>
    /// Seconds counted toward the next point of satiety lost.
    /// </summary>
    private float mSatietyTime;

    /// <summary>
    /// Height of a room and width of a room (Room.CreateGameObject); the dragon keeps to the sky
    /// above the castle and its egg lies on the castle's roof.
    /// </summary>
    private const float RoomHeight = 14f;
    private const float RoomWidth = 10f;
    private const float SkyHeight = 20f;
    private const float DragonZ = 85f;

    /// <summary>
    /// Told after the dragon got a new name.
    /// </summary>
    public event Action RenameEvent;

    public DragonLair()
    {
        BuildingType = EBuildingType.DragonLair;
    }

    #region Template values

    /// <summary>
    /// The sheet row of the dragon's level.
    /// </summary>
    private ExtendFacilityTemplate Template
    {
        get { return GetDragonTemplate(mLevel); }
    }

    private static ExtendFacilityTemplate GetDragonTemplate(int level)
    {
        foreach (ExtendFacilityTemplate template in ExtendFacilityTemplate.msTemplates.Values)
        {
            if (template.BuildingType == (int)EBuildingType.DragonLair && template.Level == level)
            {
                return template;
            }
        }
        return null;
    }

    public int BuildingID
    {
        get { return FacilityId; }
    }

    public int Level
    {
        get { return mLevel; }
    }

    public int ShowLevel
    {
        get { return Template.ShowLevel; }
    }

    public int LevelForAchievement
    {
        get { return IsJackieChan ? Template.ShowLevel : 0; }
    }

    public int Experience
    {
        get { return mExperience; }
    }

    public int UpgradeConditionExp
    {
        get { return Template.UpgradeEXP; }
    }

    /// <summary>
    /// Palace level the dragon needs to grow past this level.
    /// </summary>
    public int UpgradeConditionPalace
    {
        get { return Template.UpgradeConditions; }
    }

    public ECurrencyType UpgradeCostType
    {
        get
        {
            ECurrencyType type;
            int count;
            ParseCost(out type, out count);
            return type;
        }
    }

    /// <summary>
    /// What hatching the egg, or one feeding, costs.
    /// </summary>
    public int UpgradeCost
    {
        get
        {
            ECurrencyType type;
            int count;
            ParseCost(out type, out count);
            return count;
        }
    }

    /// <summary>
    /// Seconds the egg takes to hatch.
    /// </summary>
    public int UpgradeTimeCost
    {
        get { return Template.UpgradeTime; }
    }

    public int MaxBreathCount
    {
        get { return Template.BreathMAXNumber; }
    }

    public int BreathCountdownTime
    {
        get { return Template.BreathCD; }
    }

    /// <summary>
    /// A breath's damage to a troop: the second entry ("kind,value") of BreathDamage, whose entries
    /// are for heroes, troops and buildings.
    /// </summary>
    public int AttackValueToMonster
    {
        get
        {
            string[] entries = Template.BreathDamage.Split(';');
            if (entries.Length < 2)
            {
                return 0;
            }
            string[] parts = entries[1].Split(',');
            float value;
            if (parts.Length < 2 || !float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
            {
                return 0;
            }
            return (int)value;
        }
    }

    private void ParseCost(out ECurrencyType type, out int count)
    {
        type = ECurrencyType.Meat;
        count = 0;
        string[] parts = Template.UpgradeCosts.Split(',');
        if (parts.Length == 2)
        {
            int t;
            int.TryParse(parts[0], out t);
            type = (ECurrencyType)t;
            int.TryParse(parts[1], out count);
        }
    }

    #endregion

    #region State

    public bool IsDragonEgg
    {
        get { return mLevel == 0; }
    }

    public bool IsJackieChan
    {
        get { return !IsDragonEgg && Template.Type == 4; }
    }

    public bool IsDragonBaby
    {
        get { return !IsDragonEgg && !IsJackieChan; }
    }

    public bool IsHatchingNow
    {
        get { return IsDragonEgg && BuildingState == EBuildingState.Upgrade; }
    }

    public bool IsFeedingEnabled
    {
        get { return !IsDragonEgg; }
    }

    public bool IsTopLevel
    {
        get { return Template.UpdateTo == 0; }
    }

    public bool IsExpFull
    {
        get { return mExperience >= UpgradeConditionExp; }
    }

    public int Satiety
    {
        get { return mSatiety; }
    }

    public int MaxSatiety
    {
        get { return Template.MaxSatiety; }
    }

    public int SatietyPercent
    {
        get
        {
            if (MaxSatiety <= 0)
            {
                return 100;
            }
            return Mathf.Clamp(mSatiety * 100 / MaxSatiety, 0, 100);
        }
    }

    public bool IsSatietyPercentFull
    {
        get { return SatietyPercent >= 100; }
    }

    public bool IsHungryFull
    {
        get { return mSatiety >= MaxSatiety; }
    }

    /// <summary>
    /// Whether the next feeding brings the dragon to its next level.
    /// </summary>
    public bool IsUpgradeAfterFeeding()
    {
        return !IsTopLevel && mTown.PalaceLevel >= UpgradeConditionPalace
            && mExperience + Template.GetEXP >= UpgradeConditionExp;
    }

    #endregion

    #region Name

    public string Name
    {
        get { return mName; }
    }

    public bool HasCustomName
    {
        get { return !string.IsNullOrEmpty(mName); }
    }

    /// <summary>
    /// The player's name for the dragon, else the localization key of its row's name.
    /// </summary>
    public string ShowName
    {
        get { return HasCustomName ? mName : Template.Name; }
    }

    /// <summary>
    /// What the next new name costs (ClientConfig.dat DragonRenameCosts of the renames so far).
    /// </summary>
    public void GetChangeNameCost(out ECurrencyType costType, out int costValue)
    {
        XTable table = (XTable)GameApp.InvokeFunction(EClientConfig_FuncName.DragonRenameCosts.ToString(), mChangeNameNum);
        AccountSystem.RenameCost cost = table.ToObject<AccountSystem.RenameCost>();
        costType = (ECurrencyType)cost.CostType;
        costValue = cost.Cost;
    }

    /// <summary>
    /// Gives the dragon a new name (any price is paid by the caller) and tells the server.
    /// </summary>
    public void ChangeName(string name)
    {
        GameApp.SendToServer(new SetDragonName.request()
        {
            dragon_bid = FacilityId,
            name = name
        }, Protocol.SetDragonName.Tag);
        mName = name;
        mChangeNameNum++;
        if (RenameEvent != null)
        {
            RenameEvent();
        }
    }

    #endregion

    #region Place

    /// <summary>
    /// Where the egg lies: on the middle of the castle's roof.
    /// </summary>
    public Vector3 HatchPosition
    {
        get { return new Vector3(mTown.ColumnsNumber * RoomWidth / 2f, mTown.RowsNumber * RoomHeight, DragonZ); }
    }

    /// <summary>
    /// A stretch of the town's plane: x to z across, y to w up.
    /// </summary>
    public struct Area
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }

    /// <summary>
    /// The sky the dragon flies about in.
    /// </summary>
    public Area PatrolArea
    {
        get
        {
            float top = mTown.RowsNumber * RoomHeight;
            Area area = new Area();
            area.x = 0f;
            area.y = top;
            area.z = mTown.ColumnsNumber * RoomWidth;
            area.w = top + SkyHeight;
            return area;
        }
    }

    public override Vector3 GetFacilityCenterPostion()
    {
        if (GameObject == null)
        {
            return Vector3.zero;
        }
        return GameObject.transform.position;
    }

    /// <summary>
    /// The dragon keeps to its own place and ignores room positions.
    /// </summary>
    public override void SetPosition(Vector3 position)
    {
    }

    /// <summary>
    /// Makes the dragon (or its egg) from its row's model; a grown or young dragon flies about.
    /// </summary>
    public void CreateDragon()
    {
        if (GameObject != null)
        {
            mTown.RemoveFacilityGameObjects(this);
            UnityEngine.Object.Destroy(GameObject);
            GameObject = null;
        }
        ExtendFacilityTemplate template = Template;
        if (template == null)
        {
            return;
        }
        GameObject = GameApp.InstantiatePrefab(template.Model);
        if (GameObject == null)
        {
            return;
        }
        GameObject.name = "DragonLair";
        GameObject.layer = 8;
        GameApp.GameWorld.SetNode(GameObject, EGameWorldNode.Town);
        if (IsDragonEgg)
        {
            GameObject.transform.position = HatchPosition;
        }
        else
        {
            DragonEntity entity = GameObject.GetComponent<DragonEntity>();
            if (entity == null)
            {
                entity = GameObject.AddComponent<DragonEntity>();
            }
            entity.Initialize(template, this);
        }
        mTown.AddFacilityGameObjects(this);
    }

    public void ActiveDragon(bool active)
    {
        if (GameObject != null)
        {
            GameObject.SetActive(active);
        }
    }

    /// <summary>
    /// A new level shows a new model.
    /// </summary>
    public override void CreateGameobjctWithNewModel(bool isCreate)
    {
        if (isCreate)
        {
            CreateDragon();
        }
    }

    #endregion

    #region Feeding and hunger

    /// <summary>
    /// The feeding the server was told of (FeedDragon), done on the dragon: experience, and
    /// satiety for a grown dragon; the next level once the experience and the palace allow it.
    /// </summary>
    public void Feed()
    {
        ExtendFacilityTemplate template = Template;
        if (IsJackieChan)
        {
            mSatiety = Mathf.Min(MaxSatiety, mSatiety + template.AddSatiety);
            mSatietyTime = 0f;
        }
        mExperience += template.GetEXP;
        if (mExperience >= template.UpgradeEXP)
        {
            if (!IsTopLevel && mTown.PalaceLevel >= template.UpgradeConditions && GetDragonTemplate(mLevel + 1) != null)
            {
                mExperience -= template.UpgradeEXP;
                mLevel++;
                if (IsJackieChan && template.Type != 4)
                {
                    // Grown up: it starts full.
                    mSatiety = MaxSatiety;
                }
                CreateDragon();
                GameApp.AchievementSystem.AddPoint(EAchievementType.GreedyCaves, LevelForAchievement, true);
            }
            else
            {
                mExperience = template.UpgradeEXP;
            }
        }
        mIsChanged = true;
        GameApp.TaskSystem.AddPoint(ETaskType.FeedDragon, 0, 1);
    }

    /// <summary>
    /// The town's regular tick: a grown dragon loses a point of satiety every ReduceSatietyTime
    /// seconds.
    /// </summary>
    public void UpdateSatiety(float elapsed)
    {
        ReduceSatiety(elapsed);
    }

    /// <summary>
    /// The time the town was away (an expedition) counted at once.
    /// </summary>
    public void PatchingSatiety(float elapsed)
    {
        ReduceSatiety(elapsed);
    }

    private void ReduceSatiety(float elapsed)
    {
        if (!IsJackieChan || Template.ReduceSatietyTime <= 0)
        {
            return;
        }
        mSatietyTime += elapsed;
        int step = Template.ReduceSatietyTime;
        while (mSatietyTime >= step)
        {
            mSatietyTime -= step;
            if (mSatiety > 0)
            {
                mSatiety--;
            }
        }
    }

    #endregion

    #region Building

    /// <summary>
    /// Takes the dragon record of the town; a worker already at the egg means it is hatching, to
    /// end when that worker's job ends.
    /// </summary>
    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
        town.Dragon dragon = (town.Dragon)info;
        FacilityId = (int)dragon.bid;
        FacilityTemplate = FacilityTemplate.GetTemplateFromLevelAndType(EBuildingType.DragonLair, 0);
        mLevel = (int)dragon.level;
        mExperience = (int)dragon.exp;
        mName = dragon.name == null ? string.Empty : dragon.name;
        mChangeNameNum = (int)dragon.change_name_num;
        mSatiety = (int)dragon.satiety;
        mSatietyTime = 0f;
        if (dragon.last_feed_ts > 0 && GameApp.GameSystemTime > dragon.last_feed_ts)
        {
            ReduceSatiety(GameApp.GameSystemTime - (int)dragon.last_feed_ts);
        }

        BuildingState = EBuildingState.Free;
        foreach (WorkerHut hut in mTown.WorkerHuts)
        {
            if (hut.BuildingId == FacilityId && IsDragonEgg)
            {
                BuildingState = EBuildingState.Upgrade;
                UpgradeSubType = 0;
                UpgradeTime = UpgradeTimeCost;
                UpgradeStartTime = hut.BuildingEndTime - UpgradeTime;
                break;
            }
        }
    }

    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void LoadBuildingInfo(FacilityInformation information)
    {
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
    }

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();
        list.Add(EUIPanelBuildFunction.Info);
        if (IsHatchingNow)
        {
            list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
        }
        else if (IsDragonEgg)
        {
            list.Add(EUIPanelBuildFunction.DragonHatch);
        }
        else
        {
            list.Add(EUIPanelBuildFunction.DragonFeed);
        }
        return list;
    }

    public override void FixedUpdate(float elapsed)
    {
    }

    /// <summary>
    /// The egg has hatched (its time ran out or it was finished at once): the worker comes home,
    /// the server is told (FinishHatchDragon) and the young dragon of the next level appears.
    /// </summary>
    public override void FinishUpGrade(bool isLevelUp)
    {
        if (!isLevelUp)
        {
            base.FinishUpGrade(isLevelUp);
            return;
        }
        WorkerHut hut = mTown.GetWorkerHut(mTown.GetWorkerIdFromFacilityId(FacilityId));
        GameApp.SendToServer(new FinishHatchDragon.request()
        {
            ubid = hut == null ? 0 : hut.FacilityId
        }, Protocol.FinishHatchDragon.Tag);
        if (hut != null)
        {
            if (hut.GetWorKer() != null)
            {
                hut.HatchDragonEggDone();
            }
            else
            {
                hut.BuildingId = 0;
            }
        }
        mLevel++;
        mExperience = 0;
        mSatiety = MaxSatiety;
        mSatietyTime = 0f;
        UpgradeStartTime = 0;
        UpgradeTime = 0;
        // Leaving the upgrade state makes the new model (CreateGameobjctWithNewModel).
        SetBuildingState(EBuildingState.Free);
        GameApp.AchievementSystem.AddPoint(EAchievementType.GreedyCaves, LevelForAchievement, true);
    }

    #endregion
}
