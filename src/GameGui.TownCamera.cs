using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameGui's town camera (drag with inertia, pinch zoom) and the choosing and
/// moving of facilities, for the player's own town, the layout editor and a new building being
/// placed. The town lies in the x/y plane, a room being 10 units wide and 14 high
/// (Town.GetRoomByWorldPosition); the main camera is orthographic.
/// </summary>
public partial class GameGui
{
    private const float RoomWidth = 10f;

    private const float RoomHeight = 14f;

    private const float CameraMinSize = 21f;

    /// <summary>
    /// Camera size change per unit of pinch that GameInputControl reports.
    /// </summary>
    private const float ZoomScale = 0.1f;

    /// <summary>
    /// Share of the glide speed lost per second once the finger is lifted.
    /// </summary>
    private const float InertiaDamping = 4f;

    private const float InertiaStopSpeed = 0.05f;

    private static readonly Color ChoiseCanMoveColor = new Color(0f, 0.35f, 0f);

    private static readonly Color ChoiseCannotMoveColor = new Color(0.6f, 0f, 0f);

    private Facility mChoisedFacility;

    private FacilityLocation mChoisedLocation;

    /// <summary>
    /// The chosen facility follows the finger (it was pressed on, or dragged in from the layout
    /// dock) instead of the camera.
    /// </summary>
    private bool mIsMovingFacility;

    /// <summary>
    /// Columns between the facility's first tile and the tile the finger holds.
    /// </summary>
    private int mGrabColumnOffset;

    private bool mIsCameraMoved;

    private bool mIsCancellingBuild;

    private readonly List<Renderer> mChoisedRenderers = new List<Renderer>();

    private readonly List<Shader> mChoisedShaders = new List<Shader>();

    private readonly List<GameObject> mRangeEffects = new List<GameObject>();

    /// <summary>
    /// Told true while the town camera moves and false when it stops, so overlays that follow
    /// buildings can hide and re-place themselves.
    /// </summary>
    public Action<bool> OnMoveCamera;

    /// <summary>
    /// Camera speed in world units per frame, from the last drag; it keeps the camera gliding after
    /// the finger is lifted.
    /// </summary>
    public Vector3 mInertiaVelocity;

    public XTouchMoveType MoveType { get; private set; }

    /// <summary>
    /// A new building is being placed (Town.CreateVirtualBuilding); its OK and cancel buttons
    /// decide, so taps elsewhere leave it chosen. CancelVirtualBuilding ends it.
    /// </summary>
    public bool IsBuild { get; set; }

    /// <summary>
    /// The layout editor is open in its edit state.
    /// </summary>
    public bool IsEdit
    {
        get
        {
            FormationController formation = FindMade(EUiPanel.Formation.ToString()) as FormationController;
            return formation != null && formation.IsOpen && formation.State == FormationController.EFormationState.Edit;
        }
    }

    /// <summary>
    /// The chosen facility may stay where it now stands.
    /// </summary>
    public bool IsCanMoveNow { get; private set; }

    public Facility ChoisedFacility
    {
        get
        {
            return mChoisedFacility;
        }
        set
        {
            if (mChoisedFacility == value)
            {
                return;
            }
            BackChoiseFacilityShader();
            HiddenRange();
            mChoisedFacility = value;
            mIsMovingFacility = false;
            IsCanMoveNow = true;
            mChoisedLocation = value == null ? null : new FacilityLocation(value.LocationRows, value.LocationColumns);
            if (value != null)
            {
                SaveChoiseFacilityShader(value);
            }
        }
    }

    /// <summary>
    /// Where the chosen facility now stands, which differs from its saved location while it is
    /// being moved.
    /// </summary>
    public FacilityLocation ChoisedLocation
    {
        get
        {
            return mChoisedLocation;
        }
    }

    #region Camera

    /// <summary>
    /// Centres the main camera on a town of the palace level's size and zooms out to its height.
    /// </summary>
    public static void SetDefaultCameraPosition(int palaceLevel)
    {
        Camera camera = Camera.main;
        CastleTemplate castle = CastleTemplate.GetTemplateByLevel(palaceLevel);
        if (camera == null || castle == null)
        {
            return;
        }
        float width = castle.RoomQuantity * RoomWidth;
        float height = castle.FloorsQuantity * RoomHeight;
        camera.orthographicSize = Mathf.Max(CameraMinSize, height / 2f + RoomHeight);
        camera.transform.position = new Vector3(width / 2f, height / 2f, camera.transform.position.z);
    }

    public void OnPressDown()
    {
        StopMoveCameraInertia();
        mIsCameraMoved = false;
        mIsMovingFacility = false;
        if (mChoisedFacility == null || !CanEditTown() || GameApp.Input.Touches.Count == 0)
        {
            return;
        }
        Room room = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(TouchWorldPosition());
        if (room == null || mChoisedLocation == null || room.Rows != mChoisedLocation.Rows)
        {
            return;
        }
        int offset = room.Columns - mChoisedLocation.Columns;
        if (offset < 0 || offset >= mChoisedFacility.FacilityTemplate.Tile)
        {
            return;
        }
        // Picked up in the layout editor, the facility gives up its rooms until it is put down.
        if (IsEdit && !mChoisedFacility.IsInClearedLocation())
        {
            mChoisedFacility.ClearRoomId();
        }
        mGrabColumnOffset = offset;
        mIsMovingFacility = true;
    }

    public void OnPressMove(Vector3 delta)
    {
        Camera camera = Camera.main;
        if (camera == null || GameApp.GameWorld.CurrentTown == null)
        {
            return;
        }
        if (mIsMovingFacility)
        {
            MoveChoisedFacility();
            return;
        }
        // Pixels to world units: the camera shows 2 * orthographicSize units over the screen
        // height.
        float unitsPerPixel = camera.orthographicSize * 2f / Mathf.Max(1, Screen.height);
        mInertiaVelocity = new Vector3(delta.x, delta.y, 0f) * unitsPerPixel;
        MoveCamera(-mInertiaVelocity);
        if (!mIsCameraMoved)
        {
            mIsCameraMoved = true;
            if (OnMoveCamera != null)
            {
                OnMoveCamera(true);
            }
        }
    }

    /// <summary>
    /// A tap chooses the facility under the finger (or lets the chosen one go); the end of a drag
    /// leaves the camera gliding, or puts a moved facility down where it may stand.
    /// </summary>
    public void OnPressUp(bool isOnclick)
    {
        if (GameApp.GameWorld.CurrentTown == null)
        {
            return;
        }
        if (mIsMovingFacility)
        {
            mIsMovingFacility = false;
            if (IsCanMoveNow && !IsBuild && mChoisedFacility != null)
            {
                SaveChoisedLocation();
            }
            else if (IsEdit && mChoisedFacility != null && !mChoisedFacility.IsInClearedLocation()
                     && mChoisedLocation.Rows == mChoisedFacility.LocationRows && mChoisedLocation.Columns == mChoisedFacility.LocationColumns)
            {
                mChoisedFacility.SaveRoomId();
            }
            return;
        }
        if (isOnclick && !mIsCameraMoved)
        {
            StopMoveCameraInertia();
            OnClickTown();
            return;
        }
        if (mIsCameraMoved)
        {
            MoveType = XTouchMoveType.Momentum;
        }
    }

    public void OnPressDouble(float zoom)
    {
        Camera camera = Camera.main;
        Town town = GameApp.GameWorld.CurrentTown;
        if (camera == null || town == null)
        {
            return;
        }
        camera.orthographicSize = Mathf.Clamp(camera.orthographicSize + zoom * ZoomScale, CameraMinSize, CameraMaxSize(town));
        MoveCamera(Vector3.zero);
        if (!mIsCameraMoved)
        {
            mIsCameraMoved = true;
            if (OnMoveCamera != null)
            {
                OnMoveCamera(true);
            }
        }
    }

    public void OnPressDoubleUp()
    {
        StopMoveCameraInertia();
        if (mIsCameraMoved)
        {
            mIsCameraMoved = false;
            if (OnMoveCamera != null)
            {
                OnMoveCamera(false);
            }
        }
    }

    public void StopMoveCameraInertia()
    {
        mInertiaVelocity = Vector3.zero;
        if (MoveType == XTouchMoveType.Momentum)
        {
            MoveType = XTouchMoveType.None;
            if (OnMoveCamera != null)
            {
                OnMoveCamera(false);
            }
        }
    }

    private void UpdateCameraInertia(float elapsed)
    {
        if (MoveType != XTouchMoveType.Momentum)
        {
            return;
        }
        if (GameApp.GameWorld.CurrentTown == null || mInertiaVelocity.magnitude < InertiaStopSpeed)
        {
            mIsCameraMoved = false;
            StopMoveCameraInertia();
            return;
        }
        MoveCamera(-mInertiaVelocity);
        mInertiaVelocity *= Mathf.Clamp01(1f - InertiaDamping * elapsed);
    }

    /// <summary>
    /// Moves the main camera and keeps its centre over the town.
    /// </summary>
    private static void MoveCamera(Vector3 delta)
    {
        Camera camera = Camera.main;
        Town town = GameApp.GameWorld.CurrentTown;
        if (camera == null || town == null)
        {
            return;
        }
        Vector3 position = camera.transform.position + new Vector3(delta.x, delta.y, 0f);
        position.x = Mathf.Clamp(position.x, 0f, town.ColumnsNumber * RoomWidth);
        position.y = Mathf.Clamp(position.y, 0f, town.RowsNumber * RoomHeight);
        camera.transform.position = position;
    }

    private static float CameraMaxSize(Town town)
    {
        return Mathf.Max(CameraMinSize, town.RowsNumber * RoomHeight / 2f + RoomHeight);
    }

    private static Vector3 TouchWorldPosition()
    {
        return Camera.main.ScreenToWorldPoint(GameApp.Input.Touches[0].Position);
    }

    #endregion

    #region Choosing and moving facilities

    /// <summary>
    /// Facilities can be chosen and moved in the player's own town outside battle, from the town
    /// screens and the layout editor.
    /// </summary>
    private bool CanEditTown()
    {
        if (GameApp.GameWorld.CurrentTown == null || !GameApp.GameWorld.IsPlayersTown || GameApp.BattleSystem.CurrentStage != null)
        {
            return false;
        }
        return IsEdit || IsTownScreenActive();
    }

    /// <summary>
    /// The town's own screens are on top (no other window over them).
    /// </summary>
    private bool IsTownScreenActive()
    {
        switch (ActiveUIPanel)
        {
            case EUiPanel.MainMenu:
            case EUiPanel.Arrows:
            case EUiPanel.BuildFunction:
            case EUiPanel.BuildOKorNo:
                return true;
            default:
                return false;
        }
    }

    private void OnClickTown()
    {
        if (!CanEditTown() || IsBuild || GameApp.Input.Touches.Count == 0)
        {
            return;
        }
        Facility facility = GetFacilityAt(TouchWorldPosition());
        // Off the rooms (the dragon on the roof), the model under the finger.
        GameObject picked = facility == null ? XUtility.PickOne(Camera.main.ScreenPointToRay(GameApp.Input.Touches[0].Position)) : null;
        if (picked != null)
        {
            facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(picked);
        }
        if (facility == null)
        {
            OnSaveFacilityNewLocation();
            CloseUI(EUiPanel.Arrows);
            CloseUI(EUiPanel.BuildFunction);
            return;
        }
        if (facility != mChoisedFacility)
        {
            SetCholiseFacilityActive(facility);
            if (facility.GameObject != null)
            {
                facility.PlayClickAnimation();
            }
            facility.PlayClickSound();
        }
    }

    /// <summary>
    /// The facility holding the room at a world point: the floor's, else the wall's, else the
    /// ceiling's.
    /// </summary>
    private static Facility GetFacilityAt(Vector3 worldPosition)
    {
        Town town = GameApp.GameWorld.CurrentTown;
        Room room = town.GetRoomByWorldPosition(worldPosition);
        if (room == null)
        {
            return null;
        }
        int id = room.Floor != 0 ? room.Floor : (room.Wall != 0 ? room.Wall : room.Ceiling);
        return id == 0 ? null : town.GetFacilityByID(id);
    }

    /// <summary>
    /// Chooses a facility as a tap on it does: the one chosen before is put down, and while the
    /// town's screens are on top the marker and the facility's buttons (the OK/cancel pair for a
    /// new building) are shown; over another window (battle preparation) it is only chosen.
    /// </summary>
    public void SetCholiseFacilityActive(Facility facility)
    {
        if (facility == null)
        {
            return;
        }
        if (mChoisedFacility != facility)
        {
            OnSaveFacilityNewLocation();
            ChoisedFacility = facility;
        }
        if (IsBuild)
        {
            RefreshIsCanMoveChoiseFacility();
        }
        ShowChoiseFacilityRange();
        bool isEdit = IsEdit;
        if (!isEdit && !IsTownScreenActive())
        {
            return;
        }
        ReOpen(EUiPanel.Arrows);
        if (IsBuild)
        {
            ReOpen(EUiPanel.BuildOKorNo);
        }
        else if (!isEdit)
        {
            ReOpen(EUiPanel.BuildFunction);
        }
    }

    /// <summary>
    /// A stair rebuilt its model after being put down: it stays chosen with the new model.
    /// </summary>
    public void SetCholiseFacility(Stair stair)
    {
        BackChoiseFacilityShader();
        mChoisedFacility = stair;
        mChoisedLocation = new FacilityLocation(stair.LocationRows, stair.LocationColumns);
        SaveChoiseFacilityShader(stair);
    }

    /// <summary>
    /// A facility dragged out of the layout dock: it is chosen where the drag put it and follows
    /// the finger until it is let go.
    /// </summary>
    public void PlaceFormation(Facility facility)
    {
        if (facility == null)
        {
            return;
        }
        ChoisedFacility = facility;
        Room room = facility.GameObject == null ? null : GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(facility.GameObject.transform.position);
        if (room != null)
        {
            mChoisedLocation = new FacilityLocation(room.Rows, room.Columns);
            facility.SetPosition(room.Position);
        }
        RefreshIsCanMoveChoiseFacility();
        mGrabColumnOffset = 0;
        mIsMovingFacility = true;
        ReOpen(EUiPanel.Arrows);
    }

    /// <summary>
    /// Sends the chosen facility back to the layout dock.
    /// </summary>
    public void RemoveFormation()
    {
        Facility facility = mChoisedFacility;
        if (facility == null)
        {
            return;
        }
        ChoisedFacility = null;
        PutInDock(facility);
        CloseUI(EUiPanel.Arrows);
    }

    /// <summary>
    /// Puts the chosen facility down: where it stands when it may stay there, else back where it
    /// was (in the layout editor, back to the dock when it has no place). A new building being
    /// placed is cancelled. Nothing is chosen afterwards.
    /// </summary>
    public void OnSaveFacilityNewLocation()
    {
        Facility facility = mChoisedFacility;
        if (facility == null)
        {
            return;
        }
        if (IsBuild)
        {
            // The town's cancel may come back here; the building is cancelled once.
            if (!mIsCancellingBuild)
            {
                mIsCancellingBuild = true;
                GameApp.GameWorld.CurrentTown.CancelBuild();
                CancelVirtualBuilding();
                mIsCancellingBuild = false;
            }
            return;
        }
        mIsMovingFacility = false;
        if (IsEdit)
        {
            if (IsCanMoveNow && mChoisedLocation != null)
            {
                BackChoiseFacilityShader();
                facility.SaveLocationInEdit(mChoisedLocation);
            }
            else if (facility.IsInClearedLocation() || IsLocationMoved(facility))
            {
                ChoisedFacility = null;
                PutInDock(facility);
            }
        }
        else if (IsLocationMoved(facility))
        {
            if (IsCanMoveNow)
            {
                facility.SaveLocation(mChoisedLocation);
            }
            else
            {
                facility.ReduceLocation();
            }
        }
        ChoisedFacility = null;
    }

    /// <summary>
    /// Ends the placing of a new building (after its OK or cancel); the town removes or keeps the
    /// building itself.
    /// </summary>
    public void CancelVirtualBuilding()
    {
        if (!IsBuild)
        {
            return;
        }
        IsBuild = false;
        ChoisedFacility = null;
        CloseUI(EUiPanel.BuildOKorNo);
        CloseUI(EUiPanel.Arrows);
    }

    public void RefreshIsCanMoveChoiseFacility()
    {
        Town town = GameApp.GameWorld.CurrentTown;
        if (mChoisedFacility == null || mChoisedLocation == null || town == null)
        {
            return;
        }
        IsCanMoveNow = town.IsCanMoveToNewLocation(mChoisedFacility, mChoisedLocation);
        mChoisedFacility.ChoiseFacilityIsCanMoveShow(IsCanMoveNow);
    }

    private void MoveChoisedFacility()
    {
        Town town = GameApp.GameWorld.CurrentTown;
        if (mChoisedFacility == null || GameApp.Input.Touches.Count == 0)
        {
            return;
        }
        Room held = town.GetRoomByWorldPosition(TouchWorldPosition());
        if (held == null)
        {
            return;
        }
        Room target = town.GetRoomByLocation(held.Rows, held.Columns - mGrabColumnOffset);
        if (target == null)
        {
            return;
        }
        if (mChoisedLocation != null && mChoisedLocation.Rows == target.Rows && mChoisedLocation.Columns == target.Columns)
        {
            return;
        }
        mChoisedLocation = new FacilityLocation(target.Rows, target.Columns);
        mChoisedFacility.SetPosition(target.Position);
        RefreshIsCanMoveChoiseFacility();
        ShowChoiseFacilityRange();
    }

    /// <summary>
    /// Stores the chosen facility at the place it was put down; it stays chosen.
    /// </summary>
    private void SaveChoisedLocation()
    {
        Facility facility = mChoisedFacility;
        if (IsEdit)
        {
            BackChoiseFacilityShader();
            facility.SaveLocationInEdit(mChoisedLocation);
            if (mChoisedFacility == facility && mChoisedRenderers.Count == 0)
            {
                SaveChoiseFacilityShader(facility);
            }
        }
        else if (IsLocationMoved(facility))
        {
            facility.SaveLocation(mChoisedLocation);
            // A facility that keeps its place (the magic bean) goes back to it.
            Room room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(facility.LocationRows, facility.LocationColumns);
            if (IsLocationMoved(facility) && room != null)
            {
                facility.SetPosition(room.Position);
            }
        }
        mChoisedLocation = new FacilityLocation(facility.LocationRows, facility.LocationColumns);
        ShowChoiseFacilityRange();
    }

    private bool IsLocationMoved(Facility facility)
    {
        return mChoisedLocation != null && (mChoisedLocation.Rows != facility.LocationRows || mChoisedLocation.Columns != facility.LocationColumns);
    }

    private void PutInDock(Facility facility)
    {
        facility.ClearRoomId();
        if (facility.GameObject != null)
        {
            facility.GameObject.SetActive(false);
        }
        facility.ClearLocation();
        FormationController formation = FindMade(EUiPanel.Formation.ToString()) as FormationController;
        if (formation != null)
        {
            formation.Remove(facility);
        }
        GlobalEvent.DispatchTownLayoutChanged();
    }

    #endregion

    #region Looks of the chosen facility

    /// <summary>
    /// Tints the chosen facility: green where it may stand, red where it may not.
    /// </summary>
    public static void SetChoiseMaterialColor(bool isCanMove)
    {
        GameGui gui = GameApp.GameGui;
        if (gui == null)
        {
            return;
        }
        foreach (Renderer renderer in gui.mChoisedRenderers)
        {
            if (renderer != null)
            {
                renderer.material.SetColor("_Color", isCanMove ? ChoiseCanMoveColor : ChoiseCannotMoveColor);
            }
        }
    }

    /// <summary>
    /// Keeps the facility's own shaders and gives its model the tinting shader.
    /// </summary>
    public void SaveChoiseFacilityShader(Facility facility)
    {
        BackChoiseFacilityShader();
        if (facility == null || facility.GameObject == null)
        {
            return;
        }
        Shader colorMix = Shader.Find("Castle/ColorMix");
        foreach (Renderer renderer in facility.GameObject.GetComponentsInChildren<Renderer>(true))
        {
            mChoisedRenderers.Add(renderer);
            mChoisedShaders.Add(renderer.material.shader);
            if (colorMix != null)
            {
                renderer.material.shader = colorMix;
            }
        }
        SetChoiseMaterialColor(IsCanMoveNow);
    }

    public void BackChoiseFacilityShader()
    {
        for (int i = 0; i < mChoisedRenderers.Count; i++)
        {
            Renderer renderer = mChoisedRenderers[i];
            if (renderer != null)
            {
                renderer.material.shader = mChoisedShaders[i];
                renderer.material.SetColor("_Color", Color.black);
            }
        }
        mChoisedRenderers.Clear();
        mChoisedShaders.Clear();
    }

    /// <summary>
    /// Marks the rooms within the chosen building's attack range.
    /// </summary>
    public void ShowChoiseFacilityRange()
    {
        HiddenRange();
        Town town = GameApp.GameWorld.CurrentTown;
        Facility facility = mChoisedFacility;
        if (town == null || facility == null || facility.GameObject == null || !(facility is Building) || facility.FacilityTemplate.Range <= 0)
        {
            return;
        }
        Vector3 center = facility.GetFacilityCenterPostion();
        for (int rows = 0; rows < town.RowsNumber; rows++)
        {
            for (int columns = 0; columns < town.ColumnsNumber; columns++)
            {
                Room room = town.GetRoomByLocation(rows, columns);
                if (room == null)
                {
                    continue;
                }
                Vector3 roomCenter = room.Position + new Vector3(RoomWidth / 2f, RoomHeight / 2f, 0f);
                if (Vector2.Distance(roomCenter, center) > facility.FacilityTemplate.Range)
                {
                    continue;
                }
                GameObject effect = GameApp.InstantiatePrefab("Effect/Prefabs/Latticegow2");
                if (effect != null)
                {
                    effect.transform.position = room.Position;
                    effect.SetActive(true);
                    mRangeEffects.Add(effect);
                }
            }
        }
    }

    public void HiddenRange()
    {
        foreach (GameObject effect in mRangeEffects)
        {
            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect);
            }
        }
        mRangeEffects.Clear();
    }

    #endregion
}
