/*
 * Moves a unit between rooms of the current town one way-point at a time. A StartMove overload
 * sets mDestination and calls FindTransferStation. That call picks an intermediate point: the
 * destination itself when the unit is flying or on the destination's row, otherwise a random spot
 * in a stair room. Update then steps the transform toward that point each frame and re-plans
 * whenever a Landing unit reaches it. It also raises OnRoomChange and OnDoor as the room under the
 * unit changes. StandAt and StopMove pin the destination to the current position and disable the
 * component, which stops Update from being called.
 */
using System;
using UnityEngine;

public class MovementAgent : MonoBehaviour
{
    /// <summary>
    /// Walk and Fly are aliases with the same values as Landing and Flying, so a check against
    /// Landing also matches Walk.
    /// </summary>
    public enum MoveMode { Landing, Flying, Walk = Landing, Fly = Flying }
    /// <summary>
    /// The aliases share only two underlying values, and the orientation getter only ever returns
    /// Left or Right.
    /// </summary>
    public enum Orientation { Left, Right, left = Left, EToLeft = Left, oTowardLeft = Left, RIGHT = Right, EToRight = Right }

    public delegate void Handler(int r, int c, GameObject o);
    public delegate void HandlerRoomChange(Room oldRoom, Room newRoom, GameObject o);
    /// <summary>
    /// Landing keeps the unit on floors and routes row changes through stairs; Flying makes
    /// FindTransferStation aim straight at mDestination.
    /// </summary>
    public MoveMode Mode = MoveMode.Landing;
    public float BaseSpeed
    {
        get
        {
            return mSpeed;
        }
        set
        {
            mSpeed = value;
        }
    }
    /// <summary>
    /// Zero once the transform sits on mDestination, which is what IsMoving tests. Otherwise it is
    /// the base speed plus SpeedAlter, scaled by SlowDown when a Monster component is cached. For
    /// example, base 10, SpeedAlter -4 and SlowDown 0.5 give 10 + (-4 * 0.5) = 8.
    /// </summary>
    public float Speed
    {
        get
        {
            if (transform.position == mDestination)
                return 0;
            if(mMonster != null)
                return mSpeed + ModiferMgr.SpeedAlter * mMonster.BattleUnitComp.SlowDown;
            return mSpeed + ModiferMgr.SpeedAlter;
        }
    }
    /// <summary>
    /// Row and column of the room held in mRoomPos, or (0, -1) when the unit is in no room.
    /// </summary>
    public VectorInt2 Pos
    {
        get
        {
            if (mRoomPos == null)
                return new VectorInt2(0, -1);
            return new VectorInt2(mRoomPos.Rows, mRoomPos.Columns);
        }
    }
    /// <summary>
    /// Looks up the room containing mDestination on every read and returns (-1, -1) when no room
    /// contains it.
    /// </summary>
    public VectorInt2 TargetRoom
    {
        get
        {
            Room targetRoom = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(mDestination);
            if (targetRoom == null)
                return new VectorInt2(-1, -1);
            return new VectorInt2(targetRoom.Rows, targetRoom.Columns);
        }
    }
    /// <summary>
    /// Uses Unity's Vector3 equality, which treats nearly equal positions as equal; Update snaps
    /// onto way-points so this can become true.
    /// </summary>
    public bool ReachDestination
    {
        get
        {
            return mDestination == transform.position;
        }
    }
    /// <summary>
    /// FindTransferStation overwrites this at each leg, so a value set here lasts only until the
    /// next re-plan.
    /// </summary>
    public Vector3 TransferStation
    {
        get
        {
            return mTransferStation;
        }
        set
        {
            mTransferStation = value;
        }
    }
    public bool IsOnStair
    {
        get { return mOnStair; }
        set
        {
            mOnStair = value;
        }
    }
    public Handler OnStart;
    public Handler OnStop;
    /// <summary>
    /// Raised from Update through CheckDoor when the unit enters a room that holds a live door.
    /// </summary>
    public Handler OnDoor;
    /// <summary>
    /// Raised from Update with the previous and the new room, either of which may be null when
    /// crossing the castle edge.
    /// </summary>
    public HandlerRoomChange OnRoomChange;
    /// <summary>
    /// Facing is stored in the sign of localScale.x, where non-negative means Right. The setter
    /// keeps the magnitude and flips only the sign.
    /// </summary>
    public Orientation orientation
    {
        get
        {
            return transform.localScale.x >= 0 ? Orientation.Right : Orientation.Left;
        }
        set
        {
            Vector3 scale = transform.localScale;
            scale.x = value == Orientation.Right ? Mathf.Abs(scale.x) : -Mathf.Abs(scale.x);
            if (XUtility.FindGameObjectInChildren(gameObject, "Charactershadow") != null)
            {
                Vector3 shadowscale = XUtility.FindGameObjectInChildren(gameObject, "Charactershadow").transform.localScale;
                shadowscale.x = 1;
            }
            transform.localScale = scale;
        }
    }
    /// <summary>
    /// Room budget for the current move; int.MaxValue means unlimited and skips the step trimming
    /// in FindTransferStation.
    /// </summary>
    int mSteps;
    public Vector3 mDestination;
    Vector3 mTransferStation;
    /// <summary>
    /// Room the unit occupies, written by StandAt and by every moving Update; null means outside
    /// the castle, as read by Pos and InCastle.
    /// </summary>
    public Room mRoomPos;
    public bool InCastle 
    { 
        get {
            return mRoomPos != null;
        }
    }
    /// <summary>
    /// Because this reads Speed, a unit whose modifiers bring its speed to zero counts as not
    /// moving even when away from its destination.
    /// </summary>
    public bool IsMoving
    {
        get { return Speed != 0f; }
    }

    private float mSpeed = 10f;
    /// <summary>
    /// Gates only the Record_StartMove call in Update; it is set to -1 after recording so that the
    /// recording happens once per StartMove.
    /// </summary>
    private float mDelayMove = 0.0f;
    private float mMoveInitTime;
    private Monster mMonster;
    /// <summary>
    /// Vertical offset of the StandPoint child from the pivot. Target points subtract it so that
    /// the child, not the pivot, meets the floor.
    /// </summary>
    private Vector3 mStand;
    /// <summary>
    /// Redrawn on each FindTransferStation call and applied to both the travel distance and the Run
    /// animation speed.
    /// </summary>
    private float mSpeedCoefficient;

    private bool mOnStair = false;

    public AttributeModiferMgr ModiferMgr = new AttributeModiferMgr();
    public void SetTransferStationPos(Vector3 pos)
    {
        mTransferStation = pos;
    }

    /// <summary>
    /// Returns the column of building unit u that this agent should head for. Units that are not
    /// buildings, and single-tile facilities, give u.PosC. A building on the agent's row and left
    /// of it gives its rightmost tile: Tile 3 at PosC 2 with the agent at column 5 gives 3 + 2 - 1
    /// = 4.
    /// </summary>
    public int CheckSide(BattleUnit u)
    {
        if (u.PosR == Pos.Row && u.Type == BattleUnitType.Building && GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile > 1)
        {
            if (u.PosC < Pos.Column)
            {
                return (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile + u.PosC) - 1;
            }
        }
        // For a building on another row, the column of the stair the agent would arrive by decides
        // which of the building's tiles is nearest.
        if (u.PosR != Pos.Row && u.Type == BattleUnitType.Building && GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile > 1)
        {
            // A ground-row building that starts left of the first stair is approached at its
            // rightmost tile.
            if (u.PosR == 0 && u.PosC < GameApp.GameWorld.CurrentTown.Stairs[0].LocationColumns)
            {
                return (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile + u.PosC) - 1;
            }
            else if (u.PosR == GameApp.GameWorld.CurrentTown.RowsNumber)
            {
                // On the top row the arriving stair is at index RowsNumber - 2, and the result is
                // clamped toward its column. For example, stair 6, PosC 4 and Tile 3 span columns
                // 4 to 6, so 6 is returned.
                int gdi = GameApp.GameWorld.CurrentTown.Stairs[GameApp.GameWorld.CurrentTown.RowsNumber - 2].LocationColumns;
                int fac = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile;
                if (u.PosC > gdi)
                    return u.PosC;
                else if (u.PosC <= gdi && u.PosC + fac - 1 >= gdi)
                    return gdi;
                else if (u.PosC + fac - 1 < gdi)
                    return u.PosC + fac - 1;
            }
            // Stairs[PosR] leaves this row upward and Stairs[PosR - 1] arrives from below,
            // matching the indexing in FindTransferStation.
            if (u.PosR > 0 && u.PosR < GameApp.GameWorld.CurrentTown.RowsNumber)
            {
                int gd = GameApp.GameWorld.CurrentTown.Stairs[u.PosR].LocationColumns;
                int gdi = GameApp.GameWorld.CurrentTown.Stairs[u.PosR - 1].LocationColumns;
                int fac = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile;
                // An agent below arrives by stair gdi, so the result is the tile at that column or
                // the one nearest to it.
                if (u.PosR > Pos.Row)
                {
                    if (u.PosC > gdi)
                        return u.PosC;
                    else if (u.PosC <= gdi && u.PosC + fac - 1 >= gdi)
                        return gdi;
                    else if (u.PosC + fac - 1 < gdi)
                        return u.PosC + fac - 1;
                }
                else if (u.PosR < Pos.Row)
                {
                    // An agent above arrives by stair gd: a building right of that column is
                    // reached at its first tile, one left of it at its last, and an equal column
                    // falls through to u.PosC.
                    if (gd < u.PosC)
                        return u.PosC;
                    else if (gd > u.PosC)
                        return u.PosC + fac - 1;
                }
            }
        }
        return u.PosC;
    }

    /// <summary>
    /// Places the unit instantly. Landing puts the StandPoint at the middle of the room's floor
    /// edge, and Flying uses the room's centre. With no room, it uses the town's
    /// BornDefaultPosition, raised half a room height when flying. Because mDestination is set to
    /// the result and the component is disabled, the unit is left idle with Speed 0.
    /// </summary>
    public Vector3 StandAt(int row, int col, float posZ)
    {
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByLocation(row, col);
        if (r != null)
        {
            if (Mode == MoveMode.Landing)
            {
                // Midpoint between the bottom corners, shifted by mStand and then raised by
                // FloorBaseHeight.
                Vector3 standPos = r.PointLB + (r.PointRB - r.PointLB) * 0.5f - mStand;
                standPos.y += CommonSettings.FloorBaseHeight;
                standPos.z -= posZ;
                transform.position = standPos;
            }
            else
            {
                Vector3 standPos = r.PointLB + (r.PointRT - r.PointLB) * 0.5f;
                standPos.z -= posZ;
                transform.position = standPos;
            }
            mRoomPos = r;
        }
        else
        {
            if (Mode == MoveMode.Landing)
            {
                Vector3 standPos = GameApp.GameWorld.CurrentTown.BornDefaultPosition - mStand;
                standPos.y += CommonSettings.FloorBaseHeight;
                standPos.z -= posZ;
                transform.position = standPos;
            }
            else
            {
                Vector3 standPos = GameApp.GameWorld.CurrentTown.BornDefaultPosition;
                standPos.y += CommonSettings.RoomHeight * 0.5f;
                standPos.z -= posZ;
                transform.position = standPos;
            }
        }
        mDestination = transform.position;
        GetComponent<Animation>().CrossFade("Stand");
        
        enabled = false;
        return transform.position;
    }

    /// <summary>
    /// steps caps how many rooms are crossed, as handled in FindTransferStation, and o is stored in
    /// AttriObj.
    /// </summary>
    public void StartMove(int row, int col, int steps = int.MaxValue, float delay = 0.0f, UnityEngine.Object o = null)
    {
        enabled = true;
        mDelayMove = delay;
        mMoveInitTime = Time.time;
        mSteps = steps;
        mOnStair = false;
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByLocation(row, col);
        AttriObj = o;
        if (r != null)
        {
            // The room's Position becomes the target, and z is kept at the current depth so that
            // movement stays in the x-y plane.
            mDestination = r.Position - new Vector3(0, mStand.y, 0);
            mDestination.y += CommonSettings.FloorBaseHeight;
            mDestination.z = transform.position.z;
            FindTransferStation();
        }
        else
        {
            // With no room at the target, only this hero type is redirected to the palace room.
            // Other units, including those without a Monster component, keep their old destination.
            if (mMonster == null)
                mMonster = GetComponent<Monster>();
            if (mMonster != null && mMonster.Template.MonsterType == EMonsterType.Shaman && mMonster.Template.HeroType == EHeroType.JungleDrummer)
            {
                mDestination = GameApp.GameWorld.CurrentTown.GetRoomByLocation(GameApp.GameWorld.CurrentTown.Palace.LocationRows, GameApp.GameWorld.CurrentTown.Palace.LocationColumns).Position - new Vector3(0, mStand.y, 0);
                mDestination.y += CommonSettings.FloorBaseHeight;
                mDestination.z = transform.position.z;
                FindTransferStation();
            }
        }
    }

    /// <summary>
    /// Aims at an exact world point; unlike the room overloads, it adds no StandPoint offset or
    /// floor height.
    /// </summary>
    public void StartMove(Vector3 pos, int steps = int.MaxValue, float delay = 0.0f, UnityEngine.Object o = null)
    {
        enabled = true;
        mDelayMove = delay;
        mMoveInitTime = Time.time;
        mSteps = steps;
        mOnStair = false;
        AttriObj = o;
        mDestination = pos;
        mDestination.z = transform.position.z;
        FindTransferStation();
    }

    /// <summary>
    /// A null facility returns after the component is enabled, so the previous destination is kept.
    /// Otherwise the target is a random point between the left edge of the facility's first room
    /// and the right edge of its last.
    /// </summary>
    public void StartMove(Facility facility, int steps = int.MaxValue, float delay = 0.0f, UnityEngine.Object o = null)
    {
        enabled = true;
        if (facility == null)
            return;
        AttriObj = o;
        Room low = GameApp.GameWorld.CurrentTown.GetRoomByLocation(facility.LocationRows, facility.LocationColumns);
        // The last room is Tile - 1 columns along; for example, column 2 with Tile 3 spans rooms 2
        // to 4.
        Room high = GameApp.GameWorld.CurrentTown.GetRoomByLocation(facility.LocationRows, facility.LocationColumns + facility.FacilityTemplate.Tile - 1);
        Vector3 low0 = low.PointLB;
        Vector3 high0 = high.PointRB;
        mDelayMove = delay;
        mMoveInitTime = Time.time;
        mSteps = steps;
        mOnStair = false;
        mDestination = XMath.RandomRange(low0, high0) - new Vector3(0, mStand.y, 0);
        mDestination.y += CommonSettings.FloorBaseHeight;
        mDestination.z = transform.position.z;
        FindTransferStation();
    }

    /// <summary>
    /// Freezes the unit where it stands. The stop is recorded only in a started battle of one of
    /// the listed types that neither side has quit. Disabling the component stops further Updates.
    /// </summary>
    public void StopMove()
    {
        mDestination = transform.position;
        if (GameApp.BattleSystem.Context.Settlement != null && !GameApp.BattleSystem.Context.VoluntarilyQuit && !GameApp.BattleSystem.Context.Settlement.IsQuit && GameApp.BattleSystem.Context.IsStarted)
        {
            if ((GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online ||
                 GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense ||
                 GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcAttack ||
                 GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle ||
				 GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.GuildInternalChallenge||
				 GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.AttackFriend))
            {
                GameApp.BattleSystem.Recorder.Record_StopMove(this);
            }
        }
        enabled = false;
    }

    /// <summary>
    /// StartMove(row, col) fetches the Monster again if this cache is still null when it runs.
    /// </summary>
    void Start()
    {
        mMonster = GetComponent<Monster>();
    }

    /// <summary>
    /// Measures the StandPoint child in local space and zeroes x and z, so that only the height is
    /// used; without the child the offset is zero.
    /// </summary>
    void Awake()
    {
        GameObject o = XUtility.FindGameObjectInChildrenRecursively(gameObject, "StandPoint");
        mStand = o != null ? transform.InverseTransformPoint(o.transform.position) : Vector3.zero;
        mStand.x = 0f;
        mStand.z = 0f;
    }

    /// <summary>
    /// Runs each time StartMove enables the component, so a disabled Animation is switched back on
    /// before the Run animation is cross-faded.
    /// </summary>
    void OnEnable()
    {
        if (GetComponent<Animation>() != null && !GetComponent<Animation>().enabled)
        {
            GetComponent<Animation>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, nothing moves and nothing is recorded.
        if (!CommonSettings.Pause)
        {
            if (ReachDestination)
            {
                return;
            }
            //服务器回合制的延时时间
            if (((Time.time - mMoveInitTime > mDelayMove) && mDelayMove > 0.0f) || mDelayMove == 0f)
            {
                // Recording happens once the delay has passed, or at once when the delay is 0. The
                // value -1 then fails both tests until the next StartMove. Replays are never
                // recorded.
                mDelayMove = -1.0f;
                if (GameApp.BattleSystem.Context.Settlement != null && !GameApp.BattleSystem.Context.VoluntarilyQuit && !GameApp.BattleSystem.Context.Settlement.IsQuit && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    GameApp.BattleSystem.Recorder.Record_StartMove(this);
                }
            }
            if (!ReachDestination)
            {
                // Landing units re-plan at each way-point. Flying units already have the way-point
                // equal to the destination, so reaching it ends the move.
                if (Mode == MoveMode.Landing && mTransferStation == transform.position)
                {
                    FindTransferStation();
                }
                // The room before the step is captured so that a change of room can be detected
                // after the step.
                mRoomPos = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
                Vector3 toTargetStation = mTransferStation - transform.position;
                // Distance for this frame; for example, Speed 10, coefficient 1.2 and deltaTime
                // 0.02 give 0.24 units.
                float distance = Speed * mSpeedCoefficient * Time.deltaTime;
                transform.position += (toTargetStation.normalized * distance);
                //这样按照速度会飞过头
                if (toTargetStation.magnitude < distance)
                {
                    transform.position = mTransferStation;
                }
                // Door checks run only when the new room is not null.
                Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
                if (mRoomPos != r)
                {
                    if (OnRoomChange != null)
                        OnRoomChange(mRoomPos, r, gameObject);
                    mRoomPos = r;
                    if (mRoomPos != null)
                    {
                        CheckDoor(mRoomPos.Rows, mRoomPos.Columns);
                    }
                }
                // Run is looped, and its playback speed is set to the same random coefficient that
                // scales the movement.
                if (!GetComponent<Animation>().IsPlaying("Run"))
                    GetComponent<Animation>().CrossFade("Run");
                AnimationState anim = GetComponent<Animation>()["Run"];
                if (anim != null)
                {
                    anim.wrapMode = WrapMode.Loop;
                    anim.speed = mSpeedCoefficient;
                }
            }
        }
    }

    /// <summary>
    /// Fires OnDoor only when a handler is attached and the battle system reports a live door at
    /// that row and column.
    /// </summary>
    private void CheckDoor(int r, int c)
    {
        if (OnDoor != null)
        {
            GameObject o = GameApp.BattleSystem.GetAliveDoor(r, c);
            if (o != null)
            {
                OnDoor(r, c, o);
            }
        }
    }

    /// <summary>
    /// Faces the unit toward the way-point; when the way-point has the same x as the unit, the
    /// current facing is toggled.
    /// </summary>
    private void AdjustOriental()
    {
        if (mTransferStation.x > transform.position.x)
        {
            orientation = Orientation.Right;
        }
        else if (mTransferStation.x < transform.position.x)
        {
            orientation = Orientation.Left;
        }
        else
        {
            orientation = orientation == Orientation.Right ? Orientation.Left : Orientation.Right;
        }
    }

    /// <summary>
    /// Chooses the next way-point and a new speed coefficient. Going up uses Stairs[row] and going
    /// down uses Stairs[row - 1]. A unit already in the stair's column targets the room across the
    /// stair; otherwise it targets the stair's room on its own row. While Landing, mDestination
    /// must lie in a room, because roomDestination is dereferenced.
    /// </summary>
    private void FindTransferStation()
    {
        VectorInt2 posRow = this.Pos;
        Room destinationRoom = null;
        Stair stair = null;
        Room roomDestination = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(mDestination);
        mSpeedCoefficient = UnityEngine.Random.Range(CommonSettings.MoveSpeedRandomMin, CommonSettings.MoveSpeedRandomMax);
        if (this.Mode == MoveMode.Flying)
        {
            mTransferStation = mDestination;
            AdjustOriental();
            return;
        }
        this.mOnStair = false;
        if (posRow.Row == roomDestination.Rows)
        {
            mTransferStation = mDestination;
            destinationRoom = roomDestination;
        }
        else
        {
            if (posRow.Row < roomDestination.Rows)
            {
                stair = GameApp.GameWorld.CurrentTown.Stairs[posRow.Row];
            }
            else
            {
                stair = GameApp.GameWorld.CurrentTown.Stairs[posRow.Row - 1];
            }
            if (stair.LocationColumns == posRow.Column)
            {
                // If the stair's LocationRows equals the current row, the unit climbs to row + 1;
                // otherwise it descends to row - 1.
                destinationRoom = GameApp.GameWorld.CurrentTown.GetRoomByLocation(stair.LocationRows == posRow.Row ? posRow.Row + 1 : posRow.Row - 1, posRow.Column);
                mOnStair = true;
                // Crossing a stair in these battle types adds one point to the CrossBuilding task.
                if(GameApp.BattleSystem.Context.Settlement != null)
                {
                    if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle||GameApp.BattleSystem.Context.Settlement.BattleType ==EBattleType.CastleIntrude||GameApp.BattleSystem.Context.Settlement.BattleType ==EBattleType.ChallengeJim||GameApp.BattleSystem.Context.Settlement.BattleType ==EBattleType.ChallengeHeroSam||GameApp.BattleSystem.Context.Settlement.BattleType ==EBattleType.WorldBoss)
                    {
                        GameApp.TaskSystem.AddPoint(ETaskType.CrossBuilding,GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(stair.GameObject).FacilityTemplate.Type, 1);
                    }
                }
            }
            else
            {
                destinationRoom = GameApp.GameWorld.CurrentTown.GetRoomByLocation(posRow.Row, stair.LocationColumns);
            }
            // Random x inside the room, inset 3.5 units from each side and shifted by mStand. The
            // next step moves y between 0.2 above and 1.5 below the floor height.
            mTransferStation = XMath.RandomRange(destinationRoom.PointLB + new Vector3(3.5f, 0), destinationRoom.PointRB - new Vector3(3.5f, 0)) - mStand;
            if (Mode != MoveMode.Flying)
            {
                mTransferStation.y += CommonSettings.FloorBaseHeight - UnityEngine.Random.Range(-0.2f, 1.5f);
            }
            else
            {
                mTransferStation.y += CommonSettings.FloorBaseHeight;
            }
        }
        mTransferStation.z = transform.position.z;
        AdjustOriental();
        // sSet is the straight-line room distance to this leg's room, truncated to an integer. If
        // it equals the budget, this leg ends the move. If it exceeds the budget, the unit stops
        // mSteps columns along its row. If it is under, the budget shrinks for later legs. For
        // example, budget 2 from (1,1) toward (1,4) gives sSet 3, so the unit stops in (1,3).
        if (mSteps != int.MaxValue)
        {
            int sSet = (int)(new Vector2(posRow.Row, posRow.Column) - new Vector2(destinationRoom.Rows, destinationRoom.Columns)).magnitude;
            if (mSteps - sSet == 0)
            {
                mDestination = mTransferStation;
            }
            else if (mSteps - sSet < 0)
            {
                if (destinationRoom.Columns > posRow.Column)
                {
                    destinationRoom = GameApp.GameWorld.CurrentTown.GetRoomByLocation(posRow.Row, posRow.Column + mSteps);
                }
                else
                {
                    destinationRoom = GameApp.GameWorld.CurrentTown.GetRoomByLocation(posRow.Row, posRow.Column - mSteps);
                }
                mTransferStation = XMath.RandomRange(destinationRoom.PointLB + new Vector3(3.5f, 0), destinationRoom.PointRB - new Vector3(3.5f, 0)) - mStand;
                if (Mode != MoveMode.Flying)
                {
                    mTransferStation.y += CommonSettings.FloorBaseHeight - UnityEngine.Random.Range(-0.2f, 1.5f);
                }
                else
                {
                    mTransferStation.y += CommonSettings.FloorBaseHeight;
                }
                mTransferStation.z = transform.position.z;
                mDestination = mTransferStation;
            }
            else
            {
                mSteps = mSteps - sSet;
            }
        }
        mTransferStation.z = transform.position.z;
    }

    /// <summary>
    /// Holds the o argument of the most recent StartMove call that reached its assignment.
    /// </summary>
    public object AttriObj { get; set; }
}
