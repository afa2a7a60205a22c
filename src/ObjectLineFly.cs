/*
 * Moves a projectile object in a straight line from mStartPoint to TargetPoint and damages the
 * target on arrival. Once StartToFly is set, Update advances mFlyingObject each frame by an offset
 * from XOffsetFly chosen by the sign of mAcceleration. It raises Move before each normal step and
 * snaps to the target when the next step would overshoot. Arrival sets ReachTargetSymbol, and the
 * next Update applies Caster's damage scaled by mDamagePercent to Target, destroys the flying
 * object and clears StartToFly. RotateFlyingObject orients the model each frame from the step
 * vector.
 */
using System;
using UnityEngine;

public enum ERotationType
{
    /// <summary>
    /// The default value of mRotationType; it matches no case in RotateFlyingObject, so the model
    /// is left unrotated.
    /// </summary>
    NULL = 0,

    /// <summary>
    /// 不发生倒影
    /// </summary>
    None,

    /// <summary>
    /// 根据位移向量发生倒影
    /// </summary>
    Mirror,

    /// <summary>
    /// 根据顺时针发生旋转
    /// </summary>
    TimeWise,
}

public class ObjectLineFly : MonoBehaviour
{
    /// <summary>
    /// 初速度(单位 : 米/秒)
    /// </summary>
    public float mInitialSpeed;

    /// <summary>
    /// 加速度(单位 : 米/秒^2, 减速为负值或者mInitialSpeed为负值)
    /// </summary>
    public float mAcceleration;

    /// <summary>
    /// 出发点到目标点的向量
    /// </summary>
    private Vector3 mStartToTarget;

    /// <summary>
    /// 射击材质的对象
    /// </summary>
    public GameObject mFlyingObject;

    /// <summary>
    /// 旋转类型
    /// </summary>
    public ERotationType mRotationType = ERotationType.NULL;

    /// <summary>
    /// 出发点
    /// </summary>
    public Vector3 mStartPoint;

    /// <summary>
    /// 目标点
    /// </summary>
    public Vector3 TargetPoint;

    /// <summary>
    /// Both flags turn true on arrival, but only ReachTargetSymbol triggers damage in Update.
    /// </summary>
    public bool ReachTarget = false;

    /// <summary>
    /// 飞行开始时的时间
    /// </summary>
    public float mBulletFlyStartTime;

    /// <summary>
    /// 发出子弹到达到目标点的时候造成的傷害比例
    /// </summary>
    public float mDamagePercent = 1;

    /// <summary>
    /// 发出子弹的角色对象
    /// </summary>
    public GameObject CasterObj;

    /// <summary>
    /// 子彈位置改變
    /// </summary>
    public MoveEvent Move;

    public bool StartToFly = false;

    public bool ReachTargetSymbol = false;

    public AttackTarget Target;

    public AttackCaster Caster;

	// Use this for initialization
	void Start () 
    {	
	}

    // Update is called once per frame
    void Update()
    {
        if (StartToFly)
        {
            // Arrival was detected on an earlier frame, so damage lands one frame after the object
            // reaches the target.
            if (ReachTargetSymbol)
            {
                if (Target != null)
                {
                    if (Target.battleUnit.Type == BattleUnitType.Monster)
                    {
                        // For monsters the ability check runs first, and when it returns true no
                        // damage is dealt.
                        if (Target.MonsterAbilityReduceDamage(Target.monster))
                        {
                            Debug.Log("Miss");
                        }
                        else
                        {
                            Debug.Log("CastDamage1");
                            Damage damage = new Damage();
                            // Example: a caster with 200 physical and mDamagePercent 0.5 deals 100
                            // physical.
                            damage.PhysicalDamage = Caster.PhysicalDamage * mDamagePercent;
                            damage.MagicalDamage = Caster.MagicalDamage * mDamagePercent;
                            damage.DeathAnim = "Death1";
                            Target.CastDamage(damage, false, false);
                        }
                    }
                    else
                    {
                        Debug.Log("CastDamage2");
                        Damage damage = new Damage();
                        damage.PhysicalDamage = Caster.PhysicalDamage * mDamagePercent;
                        damage.MagicalDamage = Caster.MagicalDamage * mDamagePercent;
                        damage.DeathAnim = "Death1";
                        Target.CastDamage(damage, false, false);
                    }
                }

                Destroy(mFlyingObject);

                StartToFly = false;
            }

            // Recomputed every frame, so changing TargetPoint or mStartPoint during flight
            // redirects the object.
            mStartToTarget = TargetPoint - mStartPoint;



            var vFlyingStartToFlyingPos = mFlyingObject.transform.position - mStartPoint;
            // Progress ignores Z, while mStartToTarget keeps it.
            vFlyingStartToFlyingPos.z = 0;

            var vPerFrameOffset = Vector3.zero;
            if (mAcceleration > 0f)
            {
                // Elapsed flight time is measured from mBulletFlyStartTime, which must be set when
                // flight starts; zero acceleration takes the AccelerateDown branch.
                vPerFrameOffset = XOffsetFly.AccelerateUp(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, mAcceleration,
                    Time.deltaTime, mInitialSpeed);
            }
            else
            {
                vPerFrameOffset = XOffsetFly.AccelerateDown(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, mAcceleration,
                    Time.deltaTime, mInitialSpeed);
            }

            // Overshoot test: with start (0,0,0), target (10,0,0), the object at 9.5 and a step of
            // 1, the result 10.5 is not under 10, so the object snaps to the target.
            if ((vFlyingStartToFlyingPos + vPerFrameOffset).magnitude < mStartToTarget.magnitude)
            {
                if(Move != null)
                    Move((mFlyingObject.transform.position), vPerFrameOffset);

                mFlyingObject.transform.position += vPerFrameOffset;
            }
            else
            {
                mFlyingObject.transform.position = TargetPoint;

                ReachTarget = true;
                ReachTargetSymbol = true;
            }

            RotateFlyingObject(this.mRotationType, vPerFrameOffset, mFlyingObject);

        }      
    }

    /// <summary>
    /// 旋转飞行对象模型的角度
    /// </summary>
    /// <param name="rotationType">旋转类型</param>
    /// <param name="posOffset">本桢位移的向量</param>
    /// <param name="go">要旋转模型</param>
    private void RotateFlyingObject(ERotationType rotationType, Vector3 posOffset, GameObject go)
    {
        float degree = 0;

        switch (rotationType)
        {
            case ERotationType.Mirror:
                {
                    // Copies world scale into local scale, making X positive when moving right and
                    // negative when moving left; zero X motion keeps the current scale.
                    if (posOffset.x > 0f)
                    {
                        go.transform.localScale = new Vector3(Mathf.Abs(go.transform.lossyScale.x), go.transform.lossyScale.y, go.transform.lossyScale.z);
                    }
                    else if (posOffset.x < 0f)
                    {
                        go.transform.localScale = new Vector3(-Mathf.Abs(go.transform.lossyScale.x), go.transform.lossyScale.y, go.transform.lossyScale.z);
                    }
                }
                break;
            case ERotationType.None:
                break;
            case ERotationType.TimeWise:
                {
                    if (Mathf.Abs(posOffset.x) < 0.0001f)
                    {
                        degree = 0;
                    }
                    else
                    {
                        // Atan alone covers only -90 to 90 degrees, so 180 is added for leftward
                        // motion: step (-1, 1) gives -45 + 180 = 135 degrees about Z. Steps with
                        // almost zero X get 0 degrees, even when moving vertically.
                        degree = Mathf.Atan(posOffset.y / posOffset.x) * Mathf.Rad2Deg;

                        if (posOffset.x < 0)
                        {
                            degree += 180f;
                        }
                    }

                    go.transform.rotation = Quaternion.AngleAxis(degree, new Vector3(0, 0, 1));

                }
                break;
        }
    }
}
