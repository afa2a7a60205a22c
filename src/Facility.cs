/*
 * Base class for an object placed on the town grid, holding its row, column, template, game object
 * and the room slots it takes. Init, Update, GetFacilityShowPanels and InitGameObject branch on
 * the template's FacilityCase and cast this to Storage, Mine, Building, Chest or Decorate, so the
 * runtime subclass must match that case or the cast throws. A new facility goes through
 * CreateGameObject, which builds the model, registers it with the current town and snaps it onto
 * its room. Moves go through SaveLocation or SaveLocationInEdit, which release the old rooms,
 * change row and column, reposition, then mark the new rooms. Placement relies on Position lazily
 * finding a RootPoint child and caching mGap, which SetPosition adds to every target point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Facility
{
    // 设施行索引属性。
    public int mLocationRows;
    /// <summary>
    /// Only a real change of row sets mIsChanged; writing the same value leaves the flag as it was.
    /// </summary>
    public int LocationRows
    {
        get { return mLocationRows; }
        set
        {
            if (mLocationRows != value)
            {
                mIsChanged = true;
            }

            mLocationRows = value;
        }
    }

    private Transform mPosition;
    private Vector3 mGap;
    private Transform mRootPoint;

    /// <summary>
    /// Resolves the anchor once: the RootPoint child if found, else the root transform. On that
    /// first resolve it stores mGap, the x/y offset from anchor to root with z dropped; e.g. root
    /// (5,3,1) and RootPoint (2,1,0) give mGap (3,2,0). Returns null while GameObject is missing or
    /// if the lookup throws.
    /// </summary>
    public Transform Position
    {
        get
        {
            if (mPosition == null && GameObject != null)
            {
                try
                {
                    GameObject obj = XUtility.FindGameObjectInChildrenRecursively(GameObject, "RootPoint");
                    mPosition = obj == null ? GameObject.transform : obj.transform;
                    Vector3 g = GameObject.transform.position - mPosition.position;
                    mGap = new Vector3(g.x, g.y, 0);
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                    return null;
                }
            }
            return mPosition;
        }
        // A direct assignment skips the mGap calculation done in the getter.
        set { mPosition = value; }
    }

    // 设施列索引属性。
    public int mLocationColumns;
    public int LocationColumns
    {
        get { return mLocationColumns; }
        set
        {
            if (mLocationColumns != value)
            {
                mIsChanged = true;
            }

            mLocationColumns = value;
        }
    }

    // 设施游戏对象属性。
    public GameObject GameObject { get; set; }

    // 城镇属性。
    public Town mTown;

    // 设施实例编号属性。
    public int InstanceId { get; set; }

    // 设施类型编号属性。
    public int FacilityId { get; set; }

    // 设施模板属性。
    public FacilityTemplate FacilityTemplate { get; set; }

    // 设施是否改变属性。
    public bool mIsChanged;

    // 初始化。
    public virtual void Init()
    {
        if (FacilityTemplate.FacilityCase == EFacilityCase.Building)
        {
            if (FacilityTemplate.BuildType == EBuildingType.GoldStorage || FacilityTemplate.BuildType == EBuildingType.MeatStorage)
            {
                Storage storage = (Storage)this;
                storage.mLevel = -1;
                storage.UpdateLevel();
            }
            if (FacilityTemplate.BuildType == EBuildingType.GoldMine || FacilityTemplate.BuildType == EBuildingType.MeatMine)
            {
                Mine mine = (Mine)this;
                mine.mLevel = -1;
                mine.UpdateLevel();
            }
        }
    }

    // 更新。
    public void Update(float elapsed)
    {
        // Only buildings do work per update; the other cases are no-ops.
        switch (FacilityTemplate.FacilityCase)
        {
            case EFacilityCase.Building:
                ((Building)(this)).BuildingUpdate(elapsed);
                break;
            case EFacilityCase.Chest:
                break;
            case EFacilityCase.Decorate:
                break;
            case EFacilityCase.Stair:
                break;
            default:
                break;
        }
    }

    // 获取显示面板。
    public List<EUIPanelBuildFunction> GetFacilityShowPanels()
    {
        // Stairs and unknown cases return null, and the Chest and Decorate lookups return null as
        // well, so only the Building branch can produce a list.
        switch (FacilityTemplate.FacilityCase)
        {
            case EFacilityCase.Building:
                Building building = (Building)this;
                return building.GetShowPanels();
            case EFacilityCase.Chest:
                Chest chest = (Chest)this;
                return chest.GetChestShowPanels();
            case EFacilityCase.Decorate:
                Decorate decorate = (Decorate)this;
                return decorate.GetDecorateShowPanels();
            case EFacilityCase.Stair:
                return null;
            default:
                return null;
        }
    }

    public void InitGameObject()
    {
        // A building uses the new model path, which skips layer, node and name setup here.
        if (FacilityTemplate.FacilityCase == EFacilityCase.Building)
        {
            Building building = (Building)this;
            building.CreateGameobjctWithNewModel(true);
        }
        else
        {
            if (FacilityTemplate.FacilityCase == EFacilityCase.Stair)
            {
                // For stairs, the top row (RowsNumber - 1) gets the top-stair prefab, or an empty
                // object during the boss war; in the boss war the row below it is also empty. E.g.
                // with 5 rows, row 4 is the top and row 3 is emptied only in the boss war.
                if (LocationRows == mTown.RowsNumber - 1)
                {
                    if (GameApp.ActivitiesSystem.ChallengeWorldBoss.IsInBossWar)
                    {
                        GameObject = new GameObject();
                    }
                    else
                    {
                        GameObject = GameApp.InstantiatePrefab(CommonSettings.PrefabStairTop);
                    }
                }
                else if (GameApp.ActivitiesSystem.ChallengeWorldBoss.IsInBossWar && LocationRows == mTown.RowsNumber - 2)
                {
                    GameObject = new GameObject();
                }
                else
                {
                    GameObject = GameApp.InstantiatePrefab(CommonSettings.PrefabStair);
                }
            }
            else
            {
                GameObject = GameApp.InstantiatePrefab(FacilityTemplate.Model);
            }

            if (GameObject != null)
            {
                GameObject.layer = 8;
                GameApp.GameWorld.SetNode(GameObject, EGameWorldNode.Town);
                // The row is appended to the name, so an object named Stair in row 2 becomes
                // Stair2.
                GameObject.name += LocationRows;
            }
        }

        // An InstanceId of 0 counts as unset and falls back to Unity's instance id, so a nonzero
        // id that was already assigned is kept.
        if (InstanceId == 0 && GameObject != null)
        {
            InstanceId = GameObject.GetInstanceID();
        }
    }

    public void CreateGameObject()
    {
        // The object must exist before the town registers it and before Position and SetPosition
        // can use it.
        InitGameObject();
        GameApp.GameWorld.CurrentTown.AddFacilityGameObjects(this);
        // 调整游戏对象位置。
        Room room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(LocationRows, LocationColumns);
        if (room != null)
        {
            Vector3 roomPos = room.Position;
            // The base SetPosition replaces z with -20, so the z read from Position only matters
            // to overrides.
            SetPosition(new Vector3(roomPos.x, roomPos.y, Position.position.z));
        }

        if (GameObject != null)
        {
            GameObject.transform.localScale = new Vector3(10, 10, 10);
        }
    }

    // 还原设施位置。
    public void ReduceLocation()
    {
        // Moves the object back to the room at the stored row and column and marks those rooms
        // again, without clearing first or calling SendMoveFacility.
        Room room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(LocationRows, LocationColumns);

        SetPosition(room.Position);

        SaveRoomId();
    }

    public virtual void SaveLocation(FacilityLocation location)
    {
        SaveLocation(location.Rows, location.Columns);
        // 如果是矿，需要重新计算产量
        if (FacilityTemplate.FacilityCase == EFacilityCase.Building)
        {
            if (FacilityTemplate.BuildType == EBuildingType.GoldMine ||
                FacilityTemplate.BuildType == EBuildingType.MeatMine)
            {
                // This runs after the move, so the hourly product is counted with the new rooms
                // already marked.
                GameApp.GameWorld.CurrentTown.CountProductHour();
            }
        }

    }

    /// <summary>
    /// Set by ClearLocation and cleared by NotInClearLocation and SaveLocationInEdit; in this class
    /// it is only read back through IsInClearedLocation.
    /// </summary>
    private bool mIsInCleardLocation = false;
    /// <summary>
    /// 编辑模式保存设施位置。
    /// </summary>
    /// <param name="location">新位置信息</param>
    public virtual void SaveLocationInEdit(FacilityLocation location)
    {
        // 清除旧房间编号。
        ClearRoomId();

        LocationRows = location.Rows;
        LocationColumns = location.Columns;
        mIsInCleardLocation = false;
        Room room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(LocationRows, LocationColumns);
        SetPosition(room.Position);

        SaveRoomId();

        GlobalEvent.DispatchTownLayoutChanged();
    }
    public void ClearLocation()
    {
        mIsInCleardLocation = true;
    }

    public void NotInClearLocation()
    {
        mIsInCleardLocation = false;
    }
    public bool IsInClearedLocation()
    {
        return mIsInCleardLocation;
    }

    // 保存设施位置。
    private void SaveLocation(int locationRows, int locationColumns)
    {
        // The old row and column are captured before ClearRoomId, because clearing uses the
        // current location; a move to the same cell still rewrites the rooms but sends nothing.
        int oldRows = LocationRows;
        int oldColumns = LocationColumns;
        // 清除旧房间编号。
        ClearRoomId();

        LocationRows = locationRows;
        LocationColumns = locationColumns;
        Room room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(LocationRows, LocationColumns);
        SetPosition(room.Position);

        // 保存新房间编号。
        SaveRoomId();

        if (oldRows != locationRows || oldColumns != locationColumns)
        {
            GameApp.GameWorld.SendMoveFacility(this);
        }
    }
    // 保存房间编号。
    public void SaveRoomId()
    {
        SaveRoomId(GameApp.GameWorld.CurrentTown);
    }

    /// <summary>
    /// The facility spans Tile columns in one row starting at LocationColumns; e.g. Tile 2 at
    /// column 4 covers columns 4 and 5. Each ceiling, wall or floor slot that the template allows
    /// gets FacilityId only if it is 0, so a slot that is already filled is left alone.
    /// </summary>
    public void SaveRoomId(Town town)
    {
        for (int i = 0; i < FacilityTemplate.Tile; i++)
        {
            Room room = town.GetRoomByLocation(LocationRows, LocationColumns + i);
            if (room == null)
            {
                // Logs the row_column key of the missing room.
                Debug.Log(LocationRows + "_" + (LocationColumns + i));
            }

            room.Ceiling = (room.Ceiling == 0) && FacilityTemplate.PlacementCeiling ? FacilityId : room.Ceiling;
            room.Wall = (room.Wall == 0) && FacilityTemplate.PlacementWall ? FacilityId : room.Wall;
            room.Floor = (room.Floor == 0) && FacilityTemplate.PlacementFloor ? FacilityId : room.Floor;
        }
    }

    /// <summary>
    /// The reverse of SaveRoomId: a slot is reset to 0 only when it holds this FacilityId and the
    /// template allows that slot. The method does nothing at all while GameGui.IsBuild is true.
    /// </summary>
    public void ClearRoomId()
    {
        if (!GameApp.GameGui.IsBuild)
        {
            for (int i = 0; i < FacilityTemplate.Tile; i++)
            {
                Room room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(LocationRows, LocationColumns + i);

                if (room != null)
                {
                    room.Ceiling = (room.Ceiling == FacilityId) && FacilityTemplate.PlacementCeiling ? 0 : room.Ceiling;
                    room.Wall = (room.Wall == FacilityId) && FacilityTemplate.PlacementWall ? 0 : room.Wall;
                    room.Floor = (room.Floor == FacilityId) && FacilityTemplate.PlacementFloor ? 0 : room.Floor;
                }
            }
        }
    }

    /// <summary>
    /// Zeroes all three slots of every covered room, whatever the owner, the template flags or the
    /// build mode.
    /// </summary>
    public void ClearRoomIdForce()
    {
        for (int i = 0; i < FacilityTemplate.Tile; i++)
        {
            Room room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(LocationRows, LocationColumns + i);
            room.Ceiling = 0;
            room.Wall = 0;
            room.Floor = 0;
        }
    }
    /// <summary>
    /// 设置设施坐标。
    /// </summary>
    /// <param name="position">位置</param>
    public virtual void SetPosition(Vector3 position)
    {
        // Reading Position is what fills mGap, and the local only triggers the getter; once
        // mPosition is cached the getter does nothing more.
        if (mGap == Vector3.zero)
        {
            Transform a = Position;

        }
        // E.g. mGap (3,2,0) and target (10,20,0) give (13,22,-20), which puts the anchor rather
        // than the root on the target.
        Vector3 g = position + mGap;
        GameObject.transform.position = new Vector3(g.x, g.y, -20);
    }

    public void ChoiseFacilityIsCanMoveShow(bool isCanMove)
    {
        GameGui.SetChoiseMaterialColor(isCanMove);
    }

    /// <summary>
    /// 获取设施中心点世界坐标（特指新关场景中的设施点击特效位置）
    /// </summary>
    /// <returns>坐标</returns>
    public virtual Vector3 GetFacilityCenterPostion()
    {
        if (GameObject == null)
        {
            return Vector3.zero;
        }

        // Integer math: Tile 3 gives 30/2 = 15 to the right of the anchor, and Tile 1 gives 5. The
        // height is always the anchor plus 7.
        float x = Position.position.x + FacilityTemplate.Tile * 10 / 2;
        float y = Position.position.y + 7;
        return new Vector3(x, y, GameObject.transform.position.z);
    }

    private static AnimationClip mClickClip;
    /// <summary>
    /// Loaded on first use and shared by every facility through the static field.
    /// </summary>
    private static AnimationClip ClickClip
    {
        get
        {
            if (mClickClip == null)
            {
                mClickClip = Resources.Load<AnimationClip>("Gui/Animations/FacilitiesAnimations/FacilitiesClick");
            }
            return mClickClip;
        }
    }

    public void PlayClickAnimation()
    {
        // Adds the Animation component and the click clip on first use, so repeated clicks reuse
        // them.
        if (GameObject.GetComponent<Animation>() == null)
        {
            GameObject.AddComponent<Animation>();
        }
        if (GameObject.GetComponent<Animation>()["FacilitiesClick"] == null)
        {
            GameObject.GetComponent<Animation>().AddClip(ClickClip, "FacilitiesClick");
        }

        AnimationController anim_controller = GameObject.GetComponent<AnimationController>();
        // With an AnimationController, the clip plays once through its animation and stops every
        // other clip; without one, it plays directly on the Animation component.
        if (anim_controller != null)
        {
            anim_controller.animation.wrapMode = WrapMode.Once;
            anim_controller.animation.PlayQueued("FacilitiesClick", QueueMode.PlayNow, PlayMode.StopAll);
        }
        else
        {
            GameObject.GetComponent<Animation>().Play("FacilitiesClick");
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public virtual void PlayClickSound()
    {
        GameApp.PlaySound(FacilityTemplate.SFX);
    }

    /// <summary>
    /// 初始化科技升级等级模型
    /// </summary>
    /// <param name="bsb">建筑秘术</param>
    /// <param name="level">秘术升级等级</param>
    public void InitTechLevelModel(BuildingSkillBuff bsb, int level)
    {
        if (GameObject == null)
        {
            return;
        }

        GameObject existObj = XUtility.FindGameObjectInChildrenRecursively(GameObject, "tech_level");
        if (existObj != null)
        {
            Object.Destroy(existObj);
        }

        if (level > 0 && (int)bsb != TechTemplate.GetDefaultTechBuilding(FacilityTemplate.BuildType))
        {
            level = Mathf.Clamp(level, 1, 5);
            GameObject gameObj = GameApp.InstantiatePrefab(@"Facilities/Weapon/Prefabs", "Weapon" + level, false);
            GameObject obj = XUtility.FindGameObjectInChildrenRecursively(GameObject, "RootPoint");
            Transform transform = obj == null ? GameObject.transform : obj.transform;
            gameObj.name = "tech_level";
            gameObj.transform.parent = GameObject.transform;
            gameObj.transform.localScale = Vector3.one;
            gameObj.transform.localPosition = transform.transform.localPosition + new Vector3(0.1f, 0, 0);

            if (!FacilityTemplate.CanBeSeen)
            {
                XUtility.SetVisibleRecursively(gameObj, false);
            }
        }
    }
}
