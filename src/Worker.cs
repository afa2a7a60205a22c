/*
 * Drives one worker figure in a town: a per-frame worker state (idle wandering, working at a
 * facility, running home, a hunt trip via the magic bean building, hatching) decides what to do,
 * while a separate movement state walks it along a queue of waypoints. Waypoints come from
 * GetKeyPoints, which routes between floors through the town's stairs, or from Road-numbered
 * children of the magic bean building. Each segment gets a velocity toward the head waypoint,
 * which is dropped once the x coordinate passes it; when the queue empties, arrival is handled by
 * the current worker state. InitWorker must run first, since it sets the hut and generator that
 * nearly every path reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Worker : MonoBehaviour
{
    public WorkerHut mHut;

    /// <summary>
    /// What the worker is doing; mMState below only says whether it is walking, and both are read
    /// in Update.
    /// </summary>
    private WorkerState mState = WorkerState.Free;
    private System.Random mRandom;
    /// <summary>
    /// Shared by all workers so each new generator gets a different seed.
    /// </summary>
    private static int mRandomSeed = 0;

    private enum WorkerState
    {
        Free,
        Work,
        Run,
        Happy,
        HuntMoveHome,
        HuntClimbTree,
        HuntWait,
        HuntBackCastle,
        Hatching,
    }

    private enum MovementState
    {
        Free,
        Move,
    }

    private enum AnimationName
    {
        Run1,
        Run2,
        Stand,
        Attack,
        Victory,
    }

    /// <summary>
    /// z given to every position built by GetRandomRoonPosition.
    /// </summary>
    public static float ZIndex = -62f;

    /// <summary>
    /// Height of the root above the StandPoint child, measured in InitWorker and added to a room's
    /// floor height when picking spots.
    /// </summary>
    private float mStandPointYOffset;
    private MovementState mMState = MovementState.Free;
    private Vector3 mMoveVector;
    /// <summary>
    /// World units per second; StartRun raises it to 20.
    /// </summary>
    private float mSpeed = 15f;
    /// <summary>
    /// Waypoint queue; index 0 is the current target.
    /// </summary>
    private List<Vector3> mMovePoints;
    /// <summary>
    /// Room the worker is taken to be in; refreshed from the real position in GetKeyPoints and set
    /// to the target on arrival.
    /// </summary>
    private int mBeforeRows;
    private int mBeforeColumns;
    private int mTargetRows;
    private int mTargetColumns;
    /// <summary>
    /// Exclusive upper bound for idle waits: Next(1, 5) yields 1 to 4 seconds.
    /// </summary>
    private int mFreeTime = 5;
    /// <summary>
    /// Starts at 0, so the first Free or Work update goes below zero and moves at once.
    /// </summary>
    private float mFreeTimeLeft;

    #region Properties

    private static int RandomSeed
    {
        // Returns the current seed then increments; at 10001 it resets, so returned seeds run 0 to
        // 10000 and repeat.
        get
        {
            if (mRandomSeed > 10000)
            {
                mRandomSeed = 0;
            }
            return mRandomSeed++;
        }
    }

    /// <summary>
    /// Creates a generator on first use; Play reads this, while other methods read mRandom
    /// directly.
    /// </summary>
    public System.Random Random
    {
        get
        {
            if (mRandom == null)
            {
                mRandom = new System.Random(Worker.RandomSeed);
            }
            return mRandom;
        }
    }
    #endregion

    /// <summary>
    /// Invoked by UpdateRun when a running worker reaches home, just before it is deactivated.
    /// </summary>
    public BackHome BackHome;

    #region Unity



    // Update is called once per frame
    void Update()
    {

        // Checked before the hut test, so hatching animates even without a hut.
        if (mState == WorkerState.Hatching)
        {
            UpdateHatching();
        }

        if (mHut == null)
            return;

        float elapsed = Time.deltaTime;

        // Only Free, Work and Run have per-frame logic; hunt states and Happy move on only through
        // arrivals in UpdateMove or outside calls.
        switch (mState)
        {
            case WorkerState.Free:
                UpdateFree(elapsed);
                break;
            case WorkerState.Work:
                UpdateWork(elapsed);
                break;
            case WorkerState.Run:
                UpdateRun();
                break;
            default:
                break;
        }

        // Runs after the state step, so a MoveTo issued above starts walking this frame.
        switch (mMState)
        {
            case MovementState.Move:
                UpdateMove(elapsed);
                break;
            default:
                break;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Picks the starting room: the hut's own when BuildingId is 0, otherwise the facility's. Magic
    /// bean and hatching dragon lair cases return early with their own placement; other ids fall
    /// through to the facility lookup, and a missing facility leaves the room fields unchanged.
    /// </summary>
    public void InitWorker(WorkerHut hut)
    {
        mRandom = new System.Random(Worker.RandomSeed);
        mHut = hut;

        if (mHut.BuildingId == 0)
        {
            mBeforeRows = mHut.LocationRows;
            mBeforeColumns = mHut.LocationColumns;
        }
        else
        {
            if (mHut.BuildingId > 0)
            {
                // Low byte of the id gives the building type, e.g. 515 % 256 = 3.
                EBuildingType buildingType = (EBuildingType)(mHut.BuildingId % 256);
                if (buildingType == EBuildingType.MagicBean)
                {
                    MagicBeanBuilding magicBeanBuilding = GameApp.GameWorld.CurrentTown.CurrentMagicBeanBuilding;
                    // && binds tighter than ||, so this hides the worker when the building is
                    // still upgrading, or the town is neither visited nor the player's, or the
                    // building object is inactive; otherwise it resumes waiting at the tree.
                    if ((magicBeanBuilding != null && magicBeanBuilding.GetFinishUpgradeLeftTime() > 0 || (!GameApp.GameWorld.IsVisitingTown) && (!GameApp.GameWorld.IsPlayersTown))
                        || (magicBeanBuilding != null && (!magicBeanBuilding.GameObject.activeInHierarchy)))
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        FinishHunt();

                    }
                    return;
                }
                else if (buildingType == EBuildingType.DragonLair)
                {
                    DragonLair dragonLair = GameApp.GameWorld.CurrentTown.CurrentDragonRoom;
                    if (dragonLair != null && dragonLair.IsHatchingNow)
                    {
                        mBeforeRows = mHut.LocationRows;
                        mBeforeColumns = mHut.LocationColumns;
                        // Must be measured before GetRandomRoonPosition, which adds it.
                        mStandPointYOffset = transform.position.y - transform.FindChild("StandPoint").position.y;
                        transform.position = GetRandomRoonPosition(mBeforeRows, mBeforeColumns);

                        // The hut takes over the hatch from here, using the lair's hatch position
                        // and the hut's building end time.
                        mHut.HatchDragonEggStart(dragonLair.HatchPosition, mHut.BuildingEndTime);
                        return;
                    }
                }

            }

            Facility facility = mHut.mTown.GetFacilityByID(mHut.BuildingId);
            if (facility != null)
            {
                mBeforeRows = facility.LocationRows;
                mBeforeColumns = facility.LocationColumns;
            }
        }


        // Measured while the root is still at its spawn position, before it is moved into the
        // room.
        mStandPointYOffset = transform.position.y - transform.FindChild("StandPoint").position.y;
        transform.position = GetRandomRoonPosition(mBeforeRows, mBeforeColumns);
    }

    private Vector3 GetRandomRoonPosition()
    {
        return GetRandomRoonPosition(mHut.LocationRows, mHut.LocationColumns);
    }

    /// <summary>
    /// x is uniform across the room's width and y lowered by a random amount below 1.8; e.g. left x
    /// 10, right x 20 and a draw of 0.5 give x 15.
    /// </summary>
    private Vector3 GetRandomRoonPosition(int rows, int columns)
    {
        Room room = mHut.mTown.GetRoomByLocation(rows, columns);
        float x = (float)((room.RoomRightWorldPoint.x - room.RoomLeftWorldPoint.x) * mRandom.NextDouble() + room.RoomLeftWorldPoint.x);
        float y = room.RoomRightWorldPoint.y + mStandPointYOffset - (float)(mRandom.NextDouble() * 1.79999995231628);

        return new Vector3(x, y, Worker.ZIndex);
    }

    /// <summary>
    /// With no building the route always ends in the hut's room, though the given target is still
    /// recorded and committed on arrival.
    /// </summary>
    private void MoveTo(int rows, int columns)
    {
        mMState = MovementState.Move;
        mTargetRows = rows;
        mTargetColumns = columns;
        if (mHut.BuildingId == 0)
        {
            mMovePoints = GetKeyPoints(mHut.LocationRows, mHut.LocationColumns);
        }
        else
        {
            mMovePoints = GetKeyPoints(rows, columns);
        }

        InitMoveNewTartgetPosition();
    }
    /// <summary>
    /// Only x decides arrival: a waypoint counts as reached once x passes it in the direction of
    /// travel, then the next segment's velocity is set. With an empty queue the arrival is handled
    /// per state.
    /// </summary>
    private void UpdateMove(float elapsed)
    {
        bool IsMoveOvert = false;

        if (mMovePoints.Count > 0)
        {
            Vector3 targetPosition = mMovePoints[0];
            transform.Translate(mMoveVector * elapsed);
            if (mMoveVector.x > 0)
            {
                if (transform.position.x > targetPosition.x)
                {
                    IsMoveOvert = true;
                }
            }
            else if (transform.position.x < targetPosition.x)
            {
                IsMoveOvert = true;
            }

            if (IsMoveOvert)
            {
                mMovePoints.Remove(targetPosition);
                if (mMovePoints.Count > 0)
                {
                    InitMoveNewTartgetPosition();
                }
            }
            GetComponent<Animation>().Play(AnimationName.Run1.ToString());
        }
        else
        {
            // Arrival commits the target as the current room for the next route.
            mBeforeRows = mTargetRows;
            mBeforeColumns = mTargetColumns;
            mMState = MovementState.Free;
            switch (mState)
            {
                case WorkerState.Free:
                    Play(AnimationName.Stand);
                    break;
                case WorkerState.Work:
                    Facility facility = mHut.mTown.GetFacilityByID(mHut.BuildingId);
                    // Faces the facility: right of its position plus Tile * 5 (Tile 2 gives +10)
                    // the worker flips to face left.
                    if (transform.position.x > facility.Position.position.x + facility.FacilityTemplate.Tile * 5)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    Play(AnimationName.Attack);
                    break;
                // Hut plays Attack1 once; the worker jumps to the first road point and walks the
                // road, and reaching its end hides it.
                case WorkerState.HuntMoveHome:
                    mHut.GameObject.GetComponent<Animation>().Play("Attack1");
                    mHut.GameObject.GetComponent<Animation>().wrapMode = WrapMode.Once;

                    mMovePoints = GetTreePath();
                    Vector3 v = mMovePoints[0];
                    transform.position = v;
                    mState = WorkerState.HuntClimbTree;
                    mMState = MovementState.Move;
                    Play(AnimationName.Run1);
                    break;
                case WorkerState.HuntClimbTree:
                    gameObject.SetActive(false);
                    break;
                case WorkerState.HuntWait:
                    Play(AnimationName.Stand);
                    break;
                // Back from the tree the worker is placed in the hut's room and goes idle.
                case WorkerState.HuntBackCastle:
                    mHut.GameObject.GetComponent<Animation>().Play("Attack1");
                    mHut.GameObject.GetComponent<Animation>().wrapMode = WrapMode.Once;

                    transform.position = GetRandomRoonPosition(mHut.LocationRows, mHut.LocationColumns);
                    mMState = MovementState.Free;
                    mState = WorkerState.Free;
                    Play(AnimationName.Stand);
                    break;
            }
        }
    }

    /// <summary>
    /// Refreshes the current room from the world position, then builds a route floor by floor.
    /// Going up from row 1 to 3 adds stair 1 in rows 1 and 2, stair 2 in rows 2 and 3, then the
    /// target room; going down uses stair i - 1 with the two points reversed. Within one row only
    /// the target point is added.
    /// </summary>
    private List<Vector3> GetKeyPoints(int rows, int columns)
    {
        List<Vector3> result = new List<Vector3>();
        Room room = mHut.mTown.GetRoomByWorldPosition(transform.position);

        if (room != null)
        {
            mBeforeRows = room.Rows;
            mBeforeColumns = room.Columns;
        }

        // Stairs is indexed by row; standing in this row's stair column first adds a spot in the
        // current room.
        if (mHut.mTown.Stairs[mBeforeRows].LocationColumns == mBeforeColumns)
        {
            result.Add(GetRandomRoonPosition(mBeforeRows, mBeforeColumns));
        }

        if (rows > mBeforeRows)
        {
            for (int i = mBeforeRows; i <= rows; i++)
            {
                if (i == rows)
                {
                    result.Add(GetRandomRoonPosition(rows, columns));
                }
                else
                {
                    Stair stair = mHut.mTown.Stairs[i];
                    result.Add(GetRandomRoonPosition(stair.LocationRows, stair.LocationColumns));
                    result.Add(GetRandomRoonPosition(stair.LocationRows + 1, stair.LocationColumns));
                }
            }
        }
        else if (rows < mBeforeRows)
        {
            for (int i = mBeforeRows; i >= rows; i--)
            {
                if (i == rows)
                {
                    result.Add(GetRandomRoonPosition(rows, columns));
                }
                else
                {
                    Stair stair = mHut.mTown.Stairs[i - 1];
                    result.Add(GetRandomRoonPosition(stair.LocationRows + 1, stair.LocationColumns));
                    result.Add(GetRandomRoonPosition(stair.LocationRows, stair.LocationColumns));
                }
            }
        }
        else
        {
            result.Add(GetRandomRoonPosition(rows, columns));
        }

        return result;
    }

    /// <summary>
    /// d / (|d| / speed) scales the direction to length mSpeed; e.g. d = (30,0,0) at 15 gives
    /// (15,0,0), a 2 second walk. Facing follows the sign of x.
    /// </summary>
    private void InitMoveNewTartgetPosition()
    {
        Vector3 distanceVector = mMovePoints[0] - transform.position;
        mMoveVector = distanceVector / (distanceVector.magnitude / mSpeed);
        transform.localScale = new Vector3(mMoveVector.x > 0 ? 1 : -1, 1, 1);
    }

    /// <summary>
    /// Stand becomes Stand1 80% of the time or Stand2, Attack becomes Attack1 to Attack3 (upper
    /// bound exclusive); others play under their plain name with a 0.2 second crossfade.
    /// </summary>
    private void Play(AnimationName name)
    {
        string animationName = name.ToString();
        if (name == AnimationName.Stand)
        {
            animationName += Random.NextDouble() < 0.8 ? "1" : "2";
        }
        else if (name == AnimationName.Attack)
        {
            animationName += Random.Next(1, 4);
        }

        GetComponent<Animation>().CrossFadeQueued(animationName, 0.2f, QueueMode.PlayNow);
    }

    private void Start()
    {
        Play(AnimationName.Stand);
    }

    #endregion

    #region Status

    /// <summary>
    /// Once the hut has a building it tries to start work every frame; StartWork returns early
    /// while the facility is missing. Otherwise, after each wait it wanders to a new spot in the
    /// hut's room.
    /// </summary>
    private void UpdateFree(float elapsed)
    {
        if (mHut.BuildingId != 0)
        {
            mMState = MovementState.Free;
            StartWork();
        }

        if (mMState == MovementState.Free)
        {
            mFreeTimeLeft -= elapsed;
            if (mFreeTimeLeft < 0)
            {
                MoveTo(mHut.LocationRows, mHut.LocationColumns);
                Play(AnimationName.Run1);
                mFreeTimeLeft = mRandom.Next(1, mFreeTime);
            }
        }
    }

    private void StartWork()
    {
        Facility facility = mHut.mTown.GetFacilityByID(mHut.BuildingId);
        if (facility == null)
            return;

        mState = WorkerState.Work;
        MoveTo(facility.LocationRows, facility.LocationColumns);
        Play(AnimationName.Run1);
    }

    /// <summary>
    /// When the building is cleared the worker turns Free and walks home; MoveTo sets movement back
    /// to Move, so the wait below does not tick this frame.
    /// </summary>
    private void UpdateWork(float elapsed)
    {
        if (mHut.BuildingId == 0)
        {
            mMState = MovementState.Free;
            mState = WorkerState.Free;
            MoveTo(mHut.LocationRows, mHut.LocationColumns);
            Play(AnimationName.Run1);
        }

        if (mMState == MovementState.Free)
        {
            mFreeTimeLeft -= elapsed;
            if (mFreeTimeLeft < 0)
            {
                Facility facility = mHut.mTown.GetFacilityByID(mHut.BuildingId);

                // Next(0, Tile) picks a column offset of 0 to Tile - 1, e.g. Tile 3 gives +0 to
                // +2.
                MoveTo(facility.LocationRows, facility.LocationColumns + mRandom.Next(0, facility.FacilityTemplate.Tile));
                Play(AnimationName.Run1);
                mFreeTimeLeft = mRandom.Next(1, mFreeTime);
            }
        }
    }

    /// <summary>
    /// Forces facing right and requests Attack1 every frame.
    /// </summary>
    private void UpdateHatching()
    {
        Vector3 localScale = transform.localScale;
        localScale.x = 1;
        transform.localScale = localScale;

        GetComponent<Animation>().Play("Attack1");
    }

    /// <summary>
    /// mSpeed is raised after MoveTo has set the first velocity, so the first segment keeps the old
    /// speed and later ones use 20.
    /// </summary>
    public void StartRun()
    {
        mState = WorkerState.Run;
        mMState = MovementState.Free;
        MoveTo(mHut.LocationRows, mHut.LocationColumns);

        Play(AnimationName.Run2);
        mSpeed = 20f;
    }

    private void UpdateRun()
    {
        // Arrival stops movement; the callback runs and the object is deactivated, which also
        // stops its Update.
        if (mMState == MovementState.Free)
        {
            if (BackHome != null)
            {
                BackHome();
            }

            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Arrival at the hut's room continues into the road walk in UpdateMove.
    /// </summary>
    public void StartHunt()
    {
        mState = WorkerState.HuntMoveHome;
        MoveTo(mHut.LocationRows, mHut.LocationColumns);
        Play(AnimationName.Run1);
    }

    /// <summary>
    /// Places the worker at the second road point, so at least two Road children are needed. An
    /// empty queue with movement Move makes the next UpdateMove take the arrival branch, where
    /// HuntWait plays Stand. Opens the harvest tip following HeadPoint, or the root if that child
    /// is missing.
    /// </summary>
    public void FinishHunt()
    {
        mState = WorkerState.HuntWait;
        gameObject.SetActive(true);
        mMovePoints = new List<Vector3>();
        List<Vector3> treePaths = GetTreePath();
        transform.position = treePaths[1];
        mMState = MovementState.Move;

        GameObject powerGo = GameApp.GameGui.OpenUI(EUiPanel.MagicBeansHavestTips);
        var tp = transform.FindChild("HeadPoint");
        if (tp == null)
        {
            tp = transform;
        }
        powerGo.GetComponent<FollowTarget>().StartFollowTarget(tp, false);

    }

    /// <summary>
    /// Closes the harvest tip and walks straight to the first road point; arrival in HuntBackCastle
    /// places the worker in the hut's room.
    /// </summary>
    public void FreeHuntAfterCollectHunt()
    {
        mState = WorkerState.HuntBackCastle;
        gameObject.SetActive(true);

        GameApp.GameGui.GetUI(EUiPanel.MagicBeansHavestTips).GetComponent<FollowTarget>().EndFollowTarget();
        GameApp.GameGui.CloseUI(EUiPanel.MagicBeansHavestTips);

        List<Vector3> worldPositions = GetTreePath();
        List<Vector3> paths = new List<Vector3>();
        paths.Add(worldPositions[0]);
        mMovePoints = paths;
        Play(AnimationName.Run1);
        mMState = MovementState.Move;
        InitMoveNewTartgetPosition();
    }

    /// <summary>
    /// Collects Road0, Road1 and so on, stopping at the first missing index, with z set to the
    /// worker's own; empty when the building is absent.
    /// </summary>
    private List<Vector3> GetTreePath()
    {
        List<Vector3> worldPositions = new List<Vector3>();

        if (GameApp.MagicBeanSystem.MagicBeanBuilding != null && GameApp.MagicBeanSystem.MagicBeanBuilding.GameObject != null)
        {
            GameObject magicBeanGameObject = GameApp.GameWorld.CurrentTown.CurrentMagicBeanBuilding.GameObject;
            int dummyIndex = 0;
            string roadString = "Road" + dummyIndex;
            GameObject roadGameObject = XUtility.FindGameObjectInChildrenRecursively(magicBeanGameObject, roadString);
            while (roadGameObject != null)
            {
                Vector3 roadPoint = roadGameObject.transform.position;
                roadPoint.z = transform.position.z;
                worldPositions.Add(roadPoint);

                dummyIndex++;

                roadString = "Road" + dummyIndex;
                roadGameObject = XUtility.FindGameObjectInChildrenRecursively(magicBeanGameObject, roadString);
            }
        }
        return worldPositions;
    }

    /// <summary>
    /// Happy has no per-frame logic, so Victory holds until another call changes state.
    /// </summary>
    public void Happy()
    {
        gameObject.SetActive(true);
        mMState = MovementState.Free;
        mState = WorkerState.Happy;
        Play(AnimationName.Victory);
    }

    /// <summary>
    /// Reuses the Run state, so on arrival BackHome is invoked and the object hidden as in
    /// StartRun, but without the speed change or run animation.
    /// </summary>
    public void StartHatch()
    {
        mState = WorkerState.Run;
        mMState = MovementState.Free;
        MoveTo(mHut.LocationRows, mHut.LocationColumns);
    }
    public void FinishHatch()
    {
        mState = WorkerState.Free;
        mMState = MovementState.Free;
        Play(AnimationName.Stand);
    }

    /// <summary>
    /// Only sets the state; Update then calls UpdateHatching each frame.
    /// </summary>
    public void Hatching()
    {
        mState = WorkerState.Hatching;
    }

    #endregion
}
