/*
 * Moves one projectile GameObject in a straight line from a start point toward a target point, one
 * step per DoFly call. The caller builds it with a start time, speeds and the object, may attach a
 * Move callback, then calls DoFly repeatedly with the frame time. Each step takes its offset from
 * XOffsetFly, applies it unless it would reach or pass the target, turns the object to match the
 * offset, and switches the object on for some casters. ReachTarget turns true once the object is
 * placed on TargetPoint, and from then on DoFly does nothing.
 */
using UnityEngine;

public class LineFlyAgent
{
    #region member variables.

    protected float mInitialSpeed;
    protected float mAcceleration;
    private Vector3 mStartToTarget;
    public Vector3 mStartPoint;

    private GameObject mFlyingObject;
    private ERotationType mRotationType;
    public Vector3 TargetPoint;
    public bool ReachTarget;
    /// <summary>
    /// Subtracted from Time.time in DoFly to give the seconds flown so far.
    /// </summary>
    public float mBulletFlyStartTime;

    private GameObject Caster;
    /// <summary>
    /// Optional callback that receives the position before the step and the step offset, and fires
    /// only on steps that stop short of the target.
    /// </summary>
    public MoveEvent Move;

    #endregion

    public LineFlyAgent(float bulletFlyStartTime, Vector3 bulletStartPoint, Vector3 bulletTargetPoint, float initialSpeed, float acceleration, GameObject flyingObject, ERotationType rotationType,GameObject caster)
    {
        this.mBulletFlyStartTime = bulletFlyStartTime;
        this.mStartPoint = bulletStartPoint;
        this.TargetPoint = bulletTargetPoint;
        this.mInitialSpeed = initialSpeed;
        this.mAcceleration = acceleration;
        this.mFlyingObject = flyingObject;
        this.mRotationType = rotationType;
        this.Caster = caster;
    }

    #region member functions.

    /// <summary>
    /// 开始飞行，移动抛射物位置。
    /// </summary>
    /// <param name="elapse"></param>
    public void DoFly(float elapse)
    {
        if (ReachTarget || mFlyingObject == null)
        {
            return;
        }

        // The direction and full length are rebuilt from TargetPoint and mStartPoint on every
        // call, so a changed TargetPoint takes effect on the next step.
        mStartToTarget = TargetPoint - mStartPoint;
        Vector3 MoveDistance = mFlyingObject.transform.position - mStartPoint;
        MoveDistance.z = 0f;
        Vector3 posOffset = Vector3.zero;
        // A positive acceleration uses AccelerateUp; zero or a negative value uses AccelerateDown.
        if (mAcceleration > 0f)
        {
            posOffset = XOffsetFly.AccelerateUp(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, mAcceleration, elapse, mInitialSpeed);
        }
        else
        {
            posOffset = XOffsetFly.AccelerateDown(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, mAcceleration, elapse, mInitialSpeed);
        }

        // The step is applied only while the distance already travelled (with z dropped) plus the
        // step stays shorter than start-to-target. Otherwise the object is put exactly on the
        // target instead of overshooting it.
        if ((MoveDistance+posOffset).magnitude < mStartToTarget.magnitude)
        {
            if (Move != null)
            {
                Move(mFlyingObject.transform.position, posOffset);
            }
            mFlyingObject.transform.position += posOffset;
        }
        else
        {
            mFlyingObject.transform.position = TargetPoint;
            ReachTarget = true;
        }
        this.RotateFlyingObject(this.mRotationType, posOffset, this.mFlyingObject);

        // Monster casters of the three excluded kinds leave the object's active state as it is;
        // other monsters and buildings switch it on.
        if (this.Caster != null)
        {
            if (Caster.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
            {
                if (Caster.GetComponent<Monster>().Template.MonsterType != EMonsterType.Shaman && Caster.GetComponent<Monster>().Template.HeroType != EHeroType.Mummy && Caster.GetComponent<Monster>().Template.HeroType != EHeroType.JungleDrummer)
                {
                    mFlyingObject.SetActive(true);
                }
            }

            if (Caster.gameObject.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
            {
                mFlyingObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Mirror flips the sign of the x scale to face the step's horizontal direction and keeps the
    /// current scale when x is zero. TimeWise turns the object about the z axis to the step's
    /// angle, and None leaves it unchanged.
    /// </summary>
    private void RotateFlyingObject(ERotationType rotationType, Vector3 posOffset,GameObject go)
    {
        float zAngle = 0f;
        switch (rotationType)
        {
            case ERotationType.Mirror:
                if (posOffset.x > 0f)
                {
                    go.transform.localScale = new Vector3(Mathf.Abs(go.transform.lossyScale.x), go.transform.lossyScale.y, go.transform.lossyScale.z);
                }
                else if (posOffset.x < 0f)
                {
                    go.transform.localScale = new Vector3(-Mathf.Abs(go.transform.lossyScale.x), go.transform.lossyScale.y, go.transform.lossyScale.z);
                }
                break;
            case ERotationType.None:
                break;
            case ERotationType.TimeWise:
                if (Mathf.Abs(posOffset.x) < 0.0001f)
                {
                    zAngle = 0f;
                }
                else
                {
                    // Atan only covers -90..90 degrees, so leftward steps add 180. For example, an
                    // offset of (-1, 1) gives -45 + 180 = 135 degrees. Nearly vertical steps,
                    // where |x| < 0.0001, use 0 so the code never divides by almost zero.
                    zAngle = Mathf.Atan(posOffset.y / posOffset.x) * 180f / Mathf.PI;
                    if (posOffset.x < 0f)
                    {
                        zAngle += 180f;
                    }
                }
                go.transform.rotation = Quaternion.AngleAxis(zAngle, new Vector3(0f, 0f, 1f));
                break;

            default:
                break;
        }
    }
    #endregion

}
