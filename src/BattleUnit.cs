/*
 * Marks a game object as a battle participant and gives the same access to its position,
 * components and anchor points whether it is a building or a mobile unit. Buildings resolve a
 * Facility from the current town, and other units use a MovementAgent on the same object; both
 * lookups are cached once they succeed. Awake registers the unit in the static Instances list and
 * OnDestroy removes it. Start finds or builds the child anchor objects from the BoxCollider, and
 * RandomPointInArea samples between two of them.
 */
using System.Collections.Generic;

using UnityEngine;

public class BattleUnit : MonoBehaviour
{
    public BattleUnitType Type;

    public BattleUnitGroup Group;

    public BattleUnitSide Side;

    public int TemplateId;

    public int SpeciesId;

    public int InstanceId;
    /// <summary>
    /// Shared by all units: Awake adds each unit and OnDestroy removes it, so the list holds every
    /// live BattleUnit whose Awake has run.
    /// </summary>
    public static List<BattleUnit> Instances = new List<BattleUnit>();

    public float SlowDown = 1.0f;

    public bool canBeCure = true;

    /// <summary>
    /// Starts at 1; BufferExtend's Immortal case writes it back to 1 before its final hit.
    /// </summary>
    public float DamageExtra = 1.0f;

    public GameObject AttackPoint;

    public GameObject CenterPoint;

    public GameObject HeadPoint;

    public GameObject StandPoint;

    public GameObject LeftTopPoint;

    public GameObject RightBottomPoint;

    public bool isUseTech;

    public bool isBiggerMonster;

    public bool isLostTarget;

    public bool isProtected;

    public bool isFreezing;

    public int ExtraProblityMis;
    // 如果是建筑则有值
    private Facility mHostFacility;

    /// <summary>
    /// Null for any non-building. A null lookup result is not cached, so the town is searched again
    /// on each read until a facility is found.
    /// </summary>
    public Facility HostFacility
    {
        get
        {
            if (Type != BattleUnitType.Building)
            {
                return null;
            }
            // 子弹作为被AttackTarget剑眉可能拿不到HostFacility
            if ((mHostFacility == null) && (gameObject != null))
            {
                mHostFacility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject);
            }
            return mHostFacility;
        }
    }

    private MovementAgent mHostMovementAgent;

    /// <summary>
    /// Null for buildings; otherwise the MovementAgent on this object, fetched once and cached. If
    /// the object has none, GetComponent runs again on every read.
    /// </summary>
    public MovementAgent HostMovementAgent
    {
        get
        {
            if (Type == BattleUnitType.Building)
            {
                return null;
            }
            if (mHostMovementAgent == null)
            {
                mHostMovementAgent = GetComponent<MovementAgent>();
            }
            return mHostMovementAgent;
        }
    }

    private AttackTarget mAttackTarget;

    public AttackTarget HostAttackTarget
    {
        get
        {
            if (mAttackTarget == null)
            {
                mAttackTarget = GetComponent<AttackTarget>();
            }
            return mAttackTarget;
        }
    }

    private AttackCaster mAttackCaster;

    public AttackCaster HostAttackCaster
    {
        get
        {
            if (mAttackCaster == null)
            {
                mAttackCaster = GetComponent<AttackCaster>();
            }
            return mAttackCaster;
        }
    }

    /// <summary>
    /// Mobile units report the agent's grid position and buildings their row and column location;
    /// (-1, -1) marks a unit with neither.
    /// </summary>
    public VectorInt2 Pos
    {
        get
        {
            if (HostMovementAgent != null)
            {
                return HostMovementAgent.Pos;
            }
            else
                if (HostFacility != null)
            {
                return new VectorInt2(HostFacility.LocationRows, HostFacility.LocationColumns);
            }
            return new VectorInt2(-1, -1);
        }
    }

    private int _PosR;

    /// <summary>
    /// The stored value is only a fallback: a value that was set is returned only while neither a
    /// movement agent nor a facility is available, and is ignored otherwise.
    /// </summary>
    public int PosR
    {
        get
        {
            if (HostMovementAgent != null)
            {
                return HostMovementAgent.Pos.Row;
            }
            else
                if (HostFacility != null)
            {
                return HostFacility.LocationRows;
            }
            return _PosR;
        }
        set
        {
            _PosR = value;
        }
    }

    private int _PosC;

    /// <summary>
    /// Same fallback rule as PosR, applied to the column.
    /// </summary>
    public int PosC
    {
        get
        {
            if (HostMovementAgent != null)
            {
                return HostMovementAgent.Pos.Column;
            }
            else
                if (HostFacility != null)
            {
                return HostFacility.LocationColumns;
            }
            return _PosC;
        }
        set
        {
            _PosC = value;
        }
    }

    /// <summary>
    /// Vector3.zero when either corner is missing, which happens when Start found no named child
    /// and had no BoxCollider to build one from.
    /// </summary>
    public Vector3 RandomPointInArea {
        get {
            if ((LeftTopPoint == null) || (RightBottomPoint == null))
            {
                return Vector3.zero;
            }
            return XMath.RandomRange(LeftTopPoint.transform.position, RightBottomPoint.transform.position);
        }
    }

    private void Awake()
    {
        Instances.Add(this);
        // Unity's per-object instance id, unique among loaded objects while this object exists.
        InstanceId = gameObject.GetInstanceID();
    }

    /// <summary>
    /// For each anchor, an existing child with the expected name wins; otherwise one is built from
    /// the BoxCollider's local center and size, with z set to 0. With center (0, 1, 0) and size (2,
    /// 4, 0), AttackPoint and HeadPoint go to (0, 3, 0), CenterPoint to (0, 1, 0), StandPoint to
    /// (0, -1, 0), LTPoint to (1, 3, 0) and RBPoint to (-1, -1, 0). Without a collider, a missing
    /// anchor stays null.
    /// </summary>
    private void Start()
    {
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();

        AttackPoint = XUtility.FindGameObjectInChildrenRecursively(gameObject, "AttackPoint");
        if ((AttackPoint == null) && (collider != null))
        {
            AttackPoint = new GameObject("AttackPoint");
            AttackPoint.transform.parent = gameObject.transform;
            AttackPoint.transform.localPosition = new Vector3(collider.center.x, collider.center.y + (collider.size.y / 2), 0);
        }

        CenterPoint = XUtility.FindGameObjectInChildrenRecursively(gameObject, "CenterPoint");
        if ((CenterPoint == null) && (collider != null))
        {
            CenterPoint = new GameObject("CenterPoint");
            CenterPoint.transform.parent = gameObject.transform;
            CenterPoint.transform.localPosition = new Vector3(collider.center.x, collider.center.y, 0);
        }

        HeadPoint = XUtility.FindGameObjectInChildrenRecursively(gameObject, "HeadPoint");
        if ((HeadPoint == null) && (collider != null))
        {
            HeadPoint = new GameObject("HeadPoint");
            HeadPoint.transform.parent = gameObject.transform;
            HeadPoint.transform.localPosition = new Vector3(collider.center.x, collider.center.y + (collider.size.y / 2), 0);
        }

        StandPoint = XUtility.FindGameObjectInChildrenRecursively(gameObject, "StandPoint");
        if ((StandPoint == null) && (collider != null))
        {
            StandPoint = new GameObject("StandPoint");
            StandPoint.transform.parent = gameObject.transform;
            StandPoint.transform.localPosition = new Vector3(collider.center.x, collider.center.y - (collider.size.y / 2), 0);
        }

        LeftTopPoint = XUtility.FindGameObjectInChildrenRecursively(gameObject, "LTPoint");
        if ((LeftTopPoint == null) && (collider != null))
        {
            LeftTopPoint = new GameObject("LTPoint");
            LeftTopPoint.transform.parent = gameObject.transform;
            LeftTopPoint.transform.localPosition = new Vector3(collider.center.x + (collider.size.x / 2), collider.center.y + (collider.size.y / 2), 0);
        }

        RightBottomPoint = XUtility.FindGameObjectInChildrenRecursively(gameObject, "RBPoint");
        if ((RightBottomPoint == null) && (collider != null))
        {
            RightBottomPoint = new GameObject("RBPoint");
            RightBottomPoint.transform.parent = gameObject.transform;
            RightBottomPoint.transform.localPosition = new Vector3(collider.center.x - (collider.size.x / 2), collider.center.y - (collider.size.y / 2), 0);
        }
    }

    /// <summary>
    /// Keeps the shared Instances list from holding destroyed units.
    /// </summary>
    private void OnDestroy()
    {
        Instances.Remove(this);
    }
}
