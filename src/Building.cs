/*
 * Tracks a town building's state (free, work, upgrade, destroyed) and its upgrade timer, and
 * drives its animations, tip effects and model swaps. BuildingUpdate takes an elapsed time: it
 * runs the subclass FixedUpdate, animates by state and, while upgrading, polls
 * GetFinishUpgradeLeftTime, which asks the player town to finish the upgrade once the remaining
 * time reaches zero. StartUpGrade and StartUpgradeTech stamp UpgradeStartTime and UpgradeTime, set
 * UpgradeSubType (0 for a level upgrade, 1 for a tech upgrade) and then call SetBuildingState.
 * FinishUpGrade and FinishUpgradeTech zero the timer and return the building to Free.
 * SetBuildingState rebuilds the model when an upgrade ends, manages the construction effect and
 * re-registers the building's objects with the current town.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sproto;
using SprotoType;

/// <summary>
/// Abstract base over Facility. Subclasses supply loading and building of their info, from either a
/// Sproto message or a FacilityInformation, plus their panel list and their FixedUpdate step.
/// </summary>
public abstract class Building : Facility
{
    float mAnimationTimeLeft;

    EBuildingState mBuildingState;

    /// <summary>
    /// Upgrade start stamp, in the same units as GameApp.GameSystemTime. The remaining time is
    /// measured from this value.
    /// </summary>
    int mUpgradeStartTime;

    /// <summary>
    /// Length of the current upgrade, in the same units as the start stamp. It is zero when the
    /// building is not upgrading.
    /// </summary>
    int mUpgradeTime;

    /// <summary>
    /// Ruin object made on the first Destroy call. Later calls reactivate it instead of spawning a
    /// new one.
    /// </summary>
    GameObject mRuin;

    /// <summary>
    /// Construction effect shown during an upgrade. It is parented to the current model.
    /// </summary>
    GameObject mUpgrade;
    /// <summary>
    /// Effect that shows an upgrade is affordable. UpdateUpgradeTips creates and destroys it.
    /// </summary>
    GameObject mUpgradeTips;
    /// <summary>
    /// Tech tip effect. It is created once and then only toggled active or inactive.
    /// </summary>
    GameObject mTechTips;
    /// <summary>
    /// Result of the last UpdateTechTip evaluation.
    /// </summary>
    public bool HasTechTips;
    /// <summary>
    /// 0 means a level upgrade and 1 means a tech upgrade. FinishUpgradeTech sets it to -1, but
    /// FinishUpGrade leaves it unchanged.
    /// </summary>
    public int UpgradeSubType;
    /// <summary>
    /// Tech sub id used to look up the tech template when an in-progress tech upgrade is restored.
    /// </summary>
    public int UpgradeSubId;

    public EBuildingType BuildingType
    {
        get;
        set;
    }

    public EBuildingState BuildingState
    {
        get { return mBuildingState; }
        set { mBuildingState = value; }
    }

    public int UpgradeStartTime
    {
        get { return mUpgradeStartTime; }

        // Sets the inherited mIsChanged flag only when the value actually differs, so assigning
        // the same time again does not mark the facility as changed.
        set
        {
            if (mUpgradeStartTime != value)
                mIsChanged = true;

            mUpgradeStartTime = value;
        }
    }

    public int UpgradeTime
    {
        get { return mUpgradeTime; }

        // Same change-only dirty marking as UpgradeStartTime.
        set
        {
            if (mUpgradeTime != value)
                mIsChanged = true;

            mUpgradeTime = value;
        }
    }

    /// <summary>
    /// Maps a building type to its concrete subclass. Both storages share Storage, both mines share
    /// Mine, and every defensive type becomes Trap. HeroHotel and any unlisted type return null, so
    /// callers must check the result.
    /// </summary>
    public static Building NewChildClass(EBuildingType buildingType)
    {
        Building result = null;
        switch (buildingType)
        {
            case EBuildingType.Palace:
                result = new Palace();
                break;
            case EBuildingType.MeatStorage:
            case EBuildingType.GoldStorage:
                result = new Storage();
                break;
            case EBuildingType.GoldMine:
            case EBuildingType.MeatMine:
                result = new Mine();
                break;
            case EBuildingType.Laboratory:
                result = new Laboratory();
                break;
            case EBuildingType.MagicRoom:
                result = new MagicRoom();
                break;
            case EBuildingType.Barracks:
                result = new Barracks();
                break;
            case EBuildingType.Worker:
                result = new WorkerHut();
                break;
            // HeroHotel deliberately falls through with result still null.
            case EBuildingType.HeroHotel:
                break;
            case EBuildingType.HeroThrone:
                result = new HeroThrone();
                break;
                case EBuildingType.SentryRoom:
                result = new SentryRoom();
                break;
            case EBuildingType.Horde:
                result = new Horde();
                break;
            case EBuildingType.DragonLair: 
                result = new DragonLair();
                break;
            case EBuildingType.MagicBean:
                result = new MagicBeanBuilding();
                break;
            case EBuildingType.AlchemyRoom:
                result = new AlchemyRoom();
                break;
            case EBuildingType.DragonTower:
            case EBuildingType.Door:
            case EBuildingType.Autoballista:
            case EBuildingType.Cannon:
            case EBuildingType.MagicStand:
            case EBuildingType.SpikeTrap:
            case EBuildingType.TarTrap:
            case EBuildingType.SwingingMace:
            case EBuildingType.Guillotine:
            case EBuildingType.CircularSaw:
            case EBuildingType.DarkMagicStand:
            case EBuildingType.ShockStand:
            case EBuildingType.BoomBarrel:
            case EBuildingType.GiantBoomBarrel:
            case EBuildingType.Gargoyle:
            case EBuildingType.SpringTrap:
            case EBuildingType.RollingStone:
                result = new Trap();
                break;
        }
        return result;
    }

    /// <summary>
    /// Returns true for exactly the same seventeen types that NewChildClass turns into Trap. The
    /// two lists must be kept in step.
    /// </summary>
    public static bool IsTrap(EBuildingType type)
    {
        switch (type)
        {
           
            case EBuildingType.Door:
            case EBuildingType.Autoballista:
            case EBuildingType.Cannon:
            case EBuildingType.MagicStand:
            case EBuildingType.SpikeTrap:
            case EBuildingType.TarTrap:
            case EBuildingType.SwingingMace:
            case EBuildingType.Guillotine:
            case EBuildingType.CircularSaw:
            case EBuildingType.DarkMagicStand:
            case EBuildingType.ShockStand:
            case EBuildingType.BoomBarrel:
            case EBuildingType.GiantBoomBarrel:
            case EBuildingType.Gargoyle:
            case EBuildingType.SpringTrap:
            case EBuildingType.RollingStone:
            case EBuildingType.DragonTower:
                return true;
        }
        return false;
    }

    public abstract void LoadBuildingInfo(Sproto.SprotoTypeBase info);

    public abstract void ConstructBuildingInfo(Sproto.SprotoTypeBase info);

    public abstract void LoadBuildingInfo(FacilityInformation information);

    public abstract void ConstructBuildingInfo(FacilityInformation information);

    public abstract List<EUIPanelBuildFunction> GetShowPanels();


    /// <summary>
    /// FixedUpdate runs even when there is no model. Animation, completion polling and upgrade tips
    /// are skipped while this building is GameGui.ChoisedFacility, so a selected building is not
    /// finished from here. The tech tip is refreshed whenever a model exists.
    /// </summary>
    public void BuildingUpdate(float elapsed)
    {
        FixedUpdate(elapsed);

        if (GameObject != null && GameApp.GameGui.ChoisedFacility != this)
        {
            switch (BuildingState)
            {
                case EBuildingState.Free:
                case EBuildingState.Default:
                    UpdateFreeAnimation();
                    break;
                case EBuildingState.Upgrade:
                    UpdateUpgradeAnimation();
                    // 防止在升级结束时不刷新状态
                    GetFinishUpgradeLeftTime();
                    break;
                case EBuildingState.Work:
                    UpdateWorkAnimation();
                    break;
            }
                // Runs for every state, not just Free, so the tip is removed once an upgrade
                // starts.
                UpdateUpgradeTips();
        }
        if (GameObject != null)
        {
            UpdateTechTip();
        }
    }

    /// <summary>
    /// Loops "Stand" only if it is not already playing, which avoids restarting the clip on every
    /// update. It requires an Animation component on GameObject.
    /// </summary>
    void UpdateFreeAnimation()
    {
        if (this.FacilityTemplate.BuildType == EBuildingType.SpringTrap || this.FacilityTemplate.BuildType == EBuildingType.SentryRoom)
        {

            if (GameApp.BattleSystem.CurrentStage == null)
            {
                if (!GameObject.GetComponent<Animation>().IsPlaying("Stand"))
                {
                    GameObject.GetComponent<Animation>().Play("Stand");
                    GameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
            }
            else
            {
                if (!GameObject.GetComponent<Animation>().IsPlaying("Stand"))
                {
                    GameObject.GetComponent<Animation>().Play("Stand");
                    GameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                }
            }
        }
        else if (this.FacilityTemplate.BuildType == EBuildingType.Autoballista || this.FacilityTemplate.BuildType == EBuildingType.RollingStone)
        {
            // Autoballista and RollingStone get no idle clip from here.
            return;
        }
        else
        {
            if (!GameObject.GetComponent<Animation>().IsPlaying("Stand"))
            {
                GameObject.GetComponent<Animation>().Play("Stand");
                GameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            }
        }
    }

    /// <summary>
    /// Only SwingingMace is forced back to "Stand" while upgrading. Every other type keeps whatever
    /// clip is already playing.
    /// </summary>
    void UpdateUpgradeAnimation()
    { 
        if (this.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
        {
            if (!GameObject.GetComponent<Animation>().IsPlaying("Stand"))
            {
                GameObject.GetComponent<Animation>().Play("Stand");
                GameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            }
        }
    }

    /// <summary>
    /// The Work state loops "Attack1", again without restarting a clip that is already playing.
    /// </summary>
    void UpdateWorkAnimation()
    {
        if (!GameObject.GetComponent<Animation>().IsPlaying("Attack1"))
        {
            GameObject.GetComponent<Animation>().Play("Attack1");
            GameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }
    }

    /// <summary>
    /// Remaining time is UpgradeTime minus elapsed time. For example, with UpgradeTime 600, start
    /// 1000 and now 1450, it returns 150. At now 1600 it returns 0 and completes the upgrade
    /// through the town. Subtype 0 goes to FinishUpGradeBuilding, subtype 1 to
    /// FinishUpGradeTechBuilding, and any other subtype triggers nothing. Negative values are
    /// returned unchanged.
    /// </summary>
    public virtual int GetFinishUpgradeLeftTime()
    {
        int remainTime = UpgradeTime - (GameApp.GameSystemTime - UpgradeStartTime);
        if (remainTime <= 0)
        {
			// Because this getter can complete the upgrade, the string and tech-check helpers
			// below can also trigger completion.
			if (UpgradeSubType == 0)
                GameApp.GameWorld.PlayerTown.FinishUpGradeBuilding(this);
			else if (UpgradeSubType == 1)
				GameApp.GameWorld.PlayerTown.FinishUpGradeTechBuilding(this);
        }
        return remainTime;
    }

    public float GetFinishUpgradeTimePercent()
    {
        // The float cast happens before the division, so 450 elapsed over 600 gives 0.75. The
        // result is not clamped, so it passes 1 after the end time, and a zero UpgradeTime gives a
        // non-finite float.
        return (float)(GameApp.GameSystemTime - UpgradeStartTime) / UpgradeTime;
    }

    public string GetFinishUpgradeLeftTimeString()
    {
        // Goes through GetFinishUpgradeLeftTime, so formatting the label can also finish the
        // upgrade.
        int remainTime = GetFinishUpgradeLeftTime();
        return GameWorld.GetTimeString(remainTime, false);
    }

    /// <summary>
    /// The first call spawns a collapse effect and a ruin at Position, with prefab names suffixed
    /// by the template's Tile value, and attaches the ruin to the Town node. Later calls only
    /// reactivate the stored ruin.
    /// </summary>
    public void Destroy()
    {
        if (mRuin != null)
        {
            mRuin.SetActive(true);
        }
        else
        {
            GameObject go = GameApp.InstantiatePrefab("Effect/Prefabs/Facilitycollapse" + FacilityTemplate.Tile);
            go.transform.position = Position.position;

            mRuin = GameApp.InstantiatePrefab("Effect/Prefabs/Ruin" + FacilityTemplate.Tile);
            mRuin.transform.position = Position.position;
            GameApp.GameWorld.SetNode(mRuin, EGameWorldNode.Town);
        }
    }

    public void PlayDeathSound(string deathAnim)
    {
        // Sound names are prefixed with "Facility_", so an argument of "Break" plays
        // "Facility_Break".
        deathAnim = "Facility_" + deathAnim;
        GameApp.PlaySound(deathAnim);
    }

    public void ChangeTechView()
    {
        // Without an owning town there is no tech view to update.
        if (mTown == null)
        {
            return;
        }

        mTown.ChangeBuildTechView(GameObject, FacilityId);
    }

    /// <summary>
    /// Does nothing when the state is unchanged. Leaving Upgrade rebuilds the model before the new
    /// state is stored. The construction effect is then created (entering Upgrade, except
    /// DragonLair) or removed (any other state). Entering Upgrade or Free saves the town's upgrade
    /// list. Finally the building is re-added to the town because its model may be new.
    /// </summary>
    public void SetBuildingState(EBuildingState buildingState)
    {
        if (BuildingState != buildingState)
        {
            if (BuildingState == EBuildingState.Upgrade && buildingState != EBuildingState.Upgrade)
            {
                // Rebuilds from the current FacilityTemplate. After a level-up, FinishUpGrade has
                // already switched the template, so the next level's model appears.
                CreateGameobjctWithNewModel(true);
            }
            BuildingState = buildingState;
            if (BuildingState == EBuildingState.Upgrade && BuildingType != EBuildingType.DragonLair)
            {
                CreateUpgradeObject();
            }
            else {
                DestroyUpgradeObject();
            }
            if (buildingState == EBuildingState.Upgrade || buildingState == EBuildingState.Free)
            {
                GameApp.GameWorld.SaveUpgradeBuildings();
            }
            GameApp.GameWorld.CurrentTown.AddFacilityGameObjects(this);
        }

    }

    /// <summary>
    /// Restores state from a server code: 0 or 1 means Free, 2 Work, 3 Upgrade, 4 Destroyed, and
    /// any other value leaves the state unchanged. It writes BuildingState directly, bypassing
    /// SetBuildingState, so no model swap, construction effect or save happens here.
    /// </summary>
    public void InitBuildingState(int state, int upgradeEndTime, int upgradeSubType, int subId)
    {
        switch (state)
        {
            case 0:
            case 1:
                BuildingState = EBuildingState.Free;
                break;
            case 2:
                BuildingState = EBuildingState.Work;
                break;
            case 4:
                BuildingState = EBuildingState.Destroyed;
                break;
            case 3:
                BuildingState = EBuildingState.Upgrade;
                UpgradeSubType = upgradeSubType;
                UpgradeSubId = subId;
                mTown.AddUpGradeBuilding(this);
                if (upgradeSubType == 1)
                {
                    // Expects a Tech entry for this FacilityId in the town's mBuildingTechs.
                    Tech tech = mTown.mBuildingTechs[FacilityId];
                    // UpgradeTime is assigned before the start is derived from it. With an end
                    // time of 5000 and a duration of 600, the start becomes 4400.
                    UpgradeTime = tech.GetCurrentTechTemplate(subId).UpgradeTime;
                    UpgradeStartTime = upgradeEndTime - UpgradeTime;
                    // Passes the restored start time to the town so the tech's own timer matches
                    // this building's timer.
                    mTown.LoadUpgradeBuildingTech(FacilityId, UpgradeSubId, UpgradeStartTime);
                }
                else if (upgradeSubType == 0)
                {
                    UpgradeTime = FacilityTemplate.UpgradeTime;
                    UpgradeStartTime = upgradeEndTime - UpgradeTime;
                }
                break;
        }
    }

    // 当建筑进行升级后的一瞬间刷新显示状态
    // 将现有的建筑模型删除重现添加到城镇中
    public virtual void CreateGameobjctWithNewModel(bool isCreate)
    {
        // Without a template there is no model path to load, so the current model stays.
        if (FacilityTemplate == null)
        {
            return;
        }
        GameObject go = null;
        // isCreate决定是否从升级状态设置为空闲状态时需要删除原模型,并根据建筑类型重新加载对应的模型
        if (isCreate)
        {
            // The worker hut model depends on the active activity theme, with a separate prefab
            // for each of the two handled themes and a default for the rest.
            if (FacilityTemplate.BuildType == EBuildingType.Worker)
            {
                if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.SpringFestival)
                {
                    go = GameApp.InstantiatePrefab("Facilities/WorkerDorm/Prefabs/WorkerDorm3");
                }
                else if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.Christmas)
                {
                    go = GameApp.InstantiatePrefab("Facilities/WorkerDorm/Prefabs/WorkerDorm2");
                }
                else
                {
                    go = GameApp.InstantiatePrefab("Facilities/WorkerDorm/Prefabs/WorkerDorm1");
                }
            }
            else if (FacilityTemplate.BuildType == EBuildingType.Palace && GameApp.ActivitiesSystem.ChallengeWorldBoss.IsInBossWar) //世界boss 期间王座变为塔
            {
                go = GameApp.InstantiatePrefab("Facilities/Movingcastle/Prefabs/Palace0");
            }
            else
            {
                go = GameApp.InstantiatePrefab(FacilityTemplate.Model);
            }
        }
        // When isCreate is false, go stays null and the method returns here, leaving the existing
        // model in place.
        if (go == null)
        {
            return;
        }
        go.layer = 8;
        // The new model takes the old model's position. The old model is unregistered from the
        // town and destroyed before the new one replaces it.
        if (GameObject != null)
        {
            go.transform.position = GameObject.transform.position;
            // 旧模型从城镇上删除了
            GameApp.GameWorld.CurrentTown.RemoveFacilityGameObjects(this);
            UnityEngine.Object.Destroy(GameObject);
        }
        
        GameObject = go;
        GameApp.GameWorld.SetNode(GameObject, EGameWorldNode.Town);
        ChangeTechView();
        // Battle components are added only when the town is not in animation-control mode. Their
        // values all come from FacilityTemplate.
        if (!mTown.mIsControlAnimation)
        {
            BattleUnit battleUnit = GameObject.AddComponent<BattleUnit>();
            battleUnit.Type = BattleUnitType.Building;
            battleUnit.Group = BattleUnitGroup.Land;
            battleUnit.Side = BattleUnitSide.None;
            battleUnit.TemplateId = FacilityTemplate.TemplateID;
            battleUnit.SpeciesId = FacilityTemplate.Type;
            AttackCaster attackCaster = GameObject.AddComponent<AttackCaster>();
            attackCaster.PhysicalDamage = FacilityTemplate.Damage;
            attackCaster.MagicalDamage = FacilityTemplate.MagicDamage;
            attackCaster.DefaultAttackId = FacilityTemplate.DefaultAttackId;
            attackCaster.SkillAttackId = 0;
            if (FacilityTemplate.CanBeAttacked)
            {
                AttackTarget attackTarget = GameObject.AddComponent<AttackTarget>();
                attackTarget.Health = FacilityTemplate.Health;
                attackTarget.HealthMax = FacilityTemplate.Health;
                attackTarget.Weight = float.MaxValue;
                attackTarget.PhysicalDefense = FacilityTemplate.PhysicalDefense;
                attackTarget.MagicalDefense = FacilityTemplate.MagicDefense;
                attackTarget.ExperienceValue = FacilityTemplate.ExperienceValue;
            }
            if (FacilityTemplate.AI.Length > 1)
            {
                // The AI component type is resolved from the template string at runtime, and only
                // templates whose AI string is longer than one character get one. If the type is
                // not an AIAgent, the "as" cast yields null and no settings are applied.
                AIAgent aiAgent = GameObject.AddComponent(Type.GetType(FacilityTemplate.AI)) as AIAgent;
                if (aiAgent != null)
                {
                    aiAgent.AttackTimes = FacilityTemplate.NumberOfAttacks;
                    aiAgent.AttackCount = FacilityTemplate.NumberOfBullet;
                    aiAgent.TargetGroup = FacilityTemplate.TargetType;
                    aiAgent.TargetCount = FacilityTemplate.NumberOfTarget;
                    aiAgent.AlertRange = FacilityTemplate.Range;
                    // Alert and attack range are both set from the single template Range.
                    aiAgent.AttackRange = FacilityTemplate.Range;
                    aiAgent.CloseRange = FacilityTemplate.CloseRange;
                    aiAgent.AttackSpeed = FacilityTemplate.Reload;
                    aiAgent.AttackFavor = FacilityTemplate.AttackFavorList;
                    aiAgent.AttackAvers = FacilityTemplate.AttackAversList;
                    aiAgent.HiddenInBattle = !FacilityTemplate.CanBeSeen;
                    aiAgent.NeedBeDestroyed = !FacilityTemplate.CanBeKeep;
                    // The agent is added disabled, so it does not act until something enables it.
                    aiAgent.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Applies only while upgrading and only when enough of the speeder currency is held. Each item
    /// advances the timer by its BoostTime, so a BoostTime of 300 with 3 items moves the start back
    /// 900. Any other currency type still spends and sends the request but shifts the timer by 0.
    /// </summary>
    public bool SpeederUpgrade(ECurrencyType type, int number)
    {
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(type, number) && BuildingState == EBuildingState.Upgrade)
        {
            GameApp.GameWorld.PlayerTown.ReductResources(type, number, "unknow", 1);
            int singleSpeedTime = 0;
            if (type == ECurrencyType.SpeederBuilding1)
            {
                singleSpeedTime = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding1].BoostTime;
            }
            else if (type == ECurrencyType.SpeederBuilding2)
            {
                singleSpeedTime = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding2].BoostTime;
            }
            else if (type == ECurrencyType.SpeederBuilding3)
            {
                singleSpeedTime = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding3].BoostTime;
            }
            int times = singleSpeedTime * number;
            Debug.Log("times:" + times);
            GameApp.SendToServer(new SpeedUpgrade.request()
            {
                checksum = mTown.GenResourceCheckSum(),
                ubid = mTown.GetWorkerIdFromFacilityId(FacilityId),
                speeder_type = (int)type,
                speeder_num = number
            }, Protocol.SpeedUpgrade.Tag);

            // Moving the start earlier shortens the remaining time by the same amount without
            // changing UpgradeTime.
            UpgradeStartTime -= times;
            if (UpgradeSubType == 1)
            {
                if (!mTown.mBuildingTechs.ContainsKey(FacilityId))
                {
                    Debug.LogError("buildingTechs is not contains " + FacilityId);
                    // By this point the currency has been spent, the request sent and the start
                    // shifted. Only the tech timer is left untouched.
                    return false;
                }
                mTown.mBuildingTechs[FacilityId].ReduceUpgradeTime(times);
            }
            return true;
        }
        return false;
    }

    public bool isUpgradingTech()
    {
        // The subtype is checked first, so the completion side effect of GetFinishUpgradeLeftTime
        // only occurs for tech upgrades.
        if (UpgradeSubType == 1 && GetFinishUpgradeLeftTime() > 0)
        {
            return true;
        } else
        {
            return false;
        }
    }

    /// <summary>
    /// true completes the level-up, and false cancels the upgrade. Both paths zero the timer and
    /// end in SetBuildingState(Free), which rebuilds the model from whichever template is current
    /// at that point.
    /// </summary>
    public virtual void FinishUpGrade(bool isLevelUp)
    {
        if (isLevelUp)
        {
            // The template advances before the effect, task points and state change, so all of
            // them use the new level.
            FacilityTemplate = global::FacilityTemplate.GetTemplate(FacilityTemplate.UpdateTo);

            PlayBuildingUpgrade(FacilityTemplate.Tile, this.Position.position);

            GameApp.TaskSystem.AddPoint(ETaskType.UpgradeBuildingTo, (int)FacilityTemplate.BuildType, FacilityTemplate.Level);
            GameApp.TaskSystem.AddPoint(ETaskType.UpgradeBuildingCount, 0, 1);

            FinishUpgrade.request req = new FinishUpgrade.request();

            if (FacilityTemplate.BuildType == EBuildingType.Worker)
            {
                // For a worker hut the server request carries a ubid of 0 instead of a looked-up
                // worker id.
                req.ubid = 0;
            }
            else
            {
                req.ubid = mTown.GetWorkerIdFromFacilityId(FacilityId);
            }
            GameApp.SendToServer(req, Protocol.FinishUpgrade.Tag);
        }
        else
        {
            GameApp.SendToServer(new CancelUpgrade.request()
            {
                ubid = mTown.GetWorkerIdFromFacilityId(FacilityId),
                checksum = mTown.GenResourceCheckSum()
            }, Protocol.CancelUpgrade.Tag);

            // A cancelled level-0 building was never finished, so its facility id is reset in the
            // town.
            if (FacilityTemplate.Level == 0)
            {
                mTown.ResetFacilityId(this.FacilityId);
            }
        }
        UpgradeStartTime = 0;
        UpgradeTime = 0;

        SetBuildingState(EBuildingState.Free);
    }

    public void FinishUpgradeTech()
    {
        // The template is not changed, so the rebuilt model keeps its level. The subtype is
        // cleared to -1.
        UpgradeStartTime = 0;
        UpgradeTime = 0;
        UpgradeSubType = -1;

        PlayBuildingUpgrade(FacilityTemplate.Tile, this.Position.position);

        SetBuildingState(EBuildingState.Free);
    }

    public void StartUpGrade()
    {
        // DragonLair takes its duration from its own UpgradeTimeCost. This relies on NewChildClass
        // having created a DragonLair for that type, otherwise the cast throws.
        UpgradeStartTime = GameApp.GameSystemTime;
        if (BuildingType == EBuildingType.DragonLair)
        {
            DragonLair tDragonLair = (DragonLair)this;
            UpgradeTime = tDragonLair.UpgradeTimeCost;
        }
        else
        {
            UpgradeTime = FacilityTemplate.UpgradeTime;
        }
        if (FacilityTemplate.FacilityCase == EFacilityCase.Building)
        {
            // Mines collect their stored output before the upgrade begins.
            if (FacilityTemplate.BuildType == EBuildingType.GoldMine || FacilityTemplate.BuildType == EBuildingType.MeatMine)
            {
                Mine mine = (Mine)this;
                mine.Collect();
            }
        }
        // The subtype is set before SetBuildingState, so the upgrade list saved there sees a level
        // upgrade.
        UpgradeSubType = 0;
        SetBuildingState(EBuildingState.Upgrade);
    }

    /// <summary>
    /// The caller supplies the duration, normally from the tech template.
    /// </summary>
    public void StartUpgradeTech(int upgradeTime)
    {
        UpgradeStartTime = GameApp.GameSystemTime;
        UpgradeTime = upgradeTime;
        UpgradeSubType = 1;

        SetBuildingState(EBuildingState.Upgrade);
    }

    /// <summary>
    /// Reports the required palace level through the out parameter even when the check fails. For
    /// example, a requirement of 5 with a palace level of 4 returns false with level set to 5.
    /// </summary>
    public bool IsCanUpGrade(out int level)
    {
        // 确定建筑是否能升级是根据王座的等级来决定的
        level = FacilityTemplate.UpgradeConditions;
        if (GameApp.GameWorld.CurrentTown.PalaceLevel >= FacilityTemplate.UpgradeConditions)
        {
            return true;
        }
        return false;
    }

    public bool IsUpgradingNow()
    {
        return BuildingState == EBuildingState.Upgrade;
    }

    public void CreateUpgradeObject()
    {
        // Removes any earlier effect first, so the null check below always passes and at most one
        // construction effect exists.
        DestroyUpgradeObject();

        if (mUpgrade == null)
        {
            mUpgrade = GameApp.InstantiatePrefab("Effect/Prefabs/Construction" + FacilityTemplate.Tile);
            mUpgrade.transform.position = Position.position;
            // Parenting to the model means the effect is destroyed along with it when the model is
            // rebuilt. This requires GameObject to be non-null.
            mUpgrade.transform.parent = GameObject.transform;
        }
    }

    private void DestroyUpgradeObject()
    {
        if (mUpgrade != null)
        {
            UnityEngine.Object.Destroy(mUpgrade);
            mUpgrade = null;
        }
    }

    private void UpdateUpgradeTips()
    {
        bool isShowTips = false;

        // The tip shows only when every condition holds: a worker is free, palace and player
        // levels are met, the building is not upgrading and is not a worker hut, a next level
        // exists, and both the upgrade cost and the Blood1 stone cost are affordable.
        if (mTown.WorkerNumber > 0 &&
            mTown.PalaceLevel >= FacilityTemplate.UpgradeConditions &&
            mTown.PlayerLevel >= FacilityTemplate.LevelCondition &&
            BuildingState != EBuildingState.Upgrade &&
            FacilityTemplate.BuildType != EBuildingType.Worker &&
            FacilityTemplate.UpdateTo > 0 &&
            mTown.IsEnoughCurrency(FacilityTemplate.UpGradeCurrencyType, FacilityTemplate.UpgradeCosts) &&
            mTown.IsEnoughCurrency(ECurrencyType.Blood1, FacilityTemplate.UpgradeStone)
            )
        {
            isShowTips = true;
        }
        // The tip is created when it becomes shown and destroyed when it becomes hidden, unlike
        // the tech tip, which is kept and toggled.
        if (mUpgradeTips == null && isShowTips)
        {
            mUpgradeTips = GameApp.InstantiatePrefab("Effect/Prefabs/Upgradetips" + FacilityTemplate.Tile);
            mUpgradeTips.transform.position = Position.position;
            mUpgradeTips.transform.parent = GameObject.transform;
        }
        else if (mUpgradeTips != null && !isShowTips)
        {
            UnityEngine.Object.Destroy(mUpgradeTips);
            mUpgradeTips = null;
        }
    }

    void UpdateTechTip()
    {
        bool isShowTips = false;

        if (BuildingState == EBuildingState.Upgrade)
        {
            isShowTips = false;
        }
        else
        {
            // Tech tips stay hidden until the palace reaches the level the game world sets for
            // showing tech icons.
            int viewPalaceLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Tech);
            if (mTown.PalaceLevel < viewPalaceLevel)
            {
                isShowTips = false;
            }
            else
            {
                isShowTips = true;
                // Barracks hide the tip once all monster tech has been viewed. Other types hide it
                // when they have no entry in TechTemplate.BuildingTypesDic or their building tech
                // has already been viewed.
                if (FacilityTemplate.BuildType == EBuildingType.Barracks)
                {
                    if (mTown.IsViewAllMonsterTech())
                    {
                        isShowTips = false;
                    }
                }
                else
                {
                    if (!TechTemplate.BuildingTypesDic.ContainsKey(FacilityTemplate.BuildType))
                    {
                        isShowTips = false;
                    }
                    else if (mTown.IsViewBuildingTech(FacilityTemplate.BuildType))
                    {
                        isShowTips = false;
                    }
                }
            }
        }

        // The effect is instantiated once, on the first time it is needed, and afterwards only its
        // active flag changes.
        if (isShowTips && mTechTips == null)
        {
            mTechTips = GameApp.InstantiatePrefab("Effect/Prefabs/Weaponup" + FacilityTemplate.Tile);
            mTechTips.transform.position = Position.position;
            mTechTips.transform.parent = GameObject.transform;
        }
        if (mTechTips != null)
        {
            mTechTips.gameObject.SetActive(isShowTips);
        }
        HasTechTips = isShowTips;
    }

    public abstract void FixedUpdate(float elapsed);

    /// <summary>
    /// Spawns the upgrade effect with its prefab name suffixed by tile. With isLoop set, the
    /// AutoDestroy delay becomes very large, so the effect persists until DisplayBuildingUpgrade
    /// resets it. The prefab must carry an AutoDestroy component.
    /// </summary>
    public static GameObject PlayBuildingUpgrade(int tile, Vector3 pos, bool isLoop)
    {
        GameObject go = GameApp.InstantiatePrefab("Effect/Prefabs/upgrade" + tile);
        if (isLoop)
        {
            go.GetComponent<AutoDestroy>().DelayTime = 999999;
        }
        go.transform.position = pos;
        return go;
    }

    /// <summary>
    /// Non-looping form that discards the created object.
    /// </summary>
    public static void PlayBuildingUpgrade(int tile, Vector3 pos)
    {
        PlayBuildingUpgrade(tile, pos, false);
    }

    /// <summary>
    /// Counterpart to the looping form: it sets the AutoDestroy delay on the returned effect back
    /// to zero.
    /// </summary>
    public static void DisplayBuildingUpgrade(GameObject obj)
    {
        obj.GetComponent<AutoDestroy>().DelayTime = 0;
    }
}
