/*
 * Moves a game object each frame along an arched path toward a target point. Horizontal travel
 * runs at constant speed, and vertical travel is split into a rise and a fall whose lengths and
 * durations are held in the fields. DoFly follows the whole arch and snaps to TargetPoint once the
 * next frame would pass the total flight time. DoFollowFly runs only the rising part, then steers
 * straight at a live target object until it comes within closeBoom. Both add Time.deltaTime to a
 * shared elapsed time, and neither moves the object once ReachTarget is set.
 */
using UnityEngine;

class ParabolaFlyAgent
{
    /// <summary>
    /// Height of the apex above the higher of the two ends, which is the short leg of the vertical
    /// path. When the target is above, the object rises mTotalHight and then falls this much; when
    /// it is level or below, it rises this much and then falls mTotalHight.
    /// </summary>
    private float mBulge;
    /// <summary>
    /// Used only in the homing phase of DoFollowFly, where it and initspeed are passed to
    /// XOffsetFly.AccelerateUp for each step.
    /// </summary>
    public float acc = 200;
    public float initspeed = 5;
    /// <summary>
    /// Homing ends when the object is within this distance of the target in the x-y plane; the
    /// object is then placed on the target and ReachTarget is set.
    /// </summary>
    public float closeBoom = 2.5f;
    /// <summary>
    /// Vertical length of the long leg, from the apex down to the lower end, covered in
    /// mTotalHightFlyTime.
    /// </summary>
    private float mTotalHight;
    /// <summary>
    /// Duration of the long leg. The short leg takes mTotalFlyTime minus this, so it must not
    /// exceed mTotalFlyTime.
    /// </summary>
    private float mTotalHightFlyTime;
    /// <summary>
    /// Seconds flown so far; every phase boundary is compared against it.
    /// </summary>
    private float mTimeFlyElapse;
    private float mTotalFlyTime;
    /// <summary>
    /// Start-to-target displacement. Its x is spread over mTotalFlyTime, and the signs of y and x
    /// pick the branch. DoFollowFly overwrites it on every homing frame with the live direction to
    /// the target.
    /// </summary>
    private Vector3 mStartToTarget;
    private Vector3 mStartPoint;
    private int mToken;
    private GameObject mFlyingObject;
    /// <summary>
    /// Where DoFly places the object on its final frame; DoFollowFly sets it to the target's
    /// position when homing ends.
    /// </summary>
    public Vector3 TargetPoint;
    /// <summary>
    /// Once true, both fly methods return at the top, so further calls leave the object where it
    /// is.
    /// </summary>
    public bool ReachTarget;
    /// <summary>
    /// Time.time on the first homing frame; each homing step is given the seconds since then.
    /// </summary>
    public float mBulletFlyStartTime;
    private bool mIgnoreRotate;
    private bool mIsBoomAttack;
    private Monster mMonster;
    public GameObject mTargetObject;
    /// <summary>
    /// Half the vertical gap between the target object's local position and its BattleUnit stand
    /// point's local position.
    /// </summary>
    public float mTargetOffset;
    /// <summary>
    /// Set on the first homing frame so that the start time and point are recorded only once.
    /// </summary>
    private bool mStartFollowSymbol = false;
    /// <summary>
    /// Takes the arch already solved. The heights and times must agree with the sign of
    /// startToTarget.y, which decides whether the long leg comes first, and totalHightFlyTime must
    /// not exceed totalFlyTime.
    /// </summary>
    public ParabolaFlyAgent(float bulge, float totalHight, float totalHightFlyTime, float totalFlyTime, Vector3 startToTarget, Vector3 targetPoint, GameObject flyingObject, bool IgnoreRotate = false)
    {
        mBulge = bulge;
        mTotalHight = totalHight;
        mTimeFlyElapse = 0;
        mTotalHightFlyTime = totalHightFlyTime;
        mTotalFlyTime = totalFlyTime;
        mStartToTarget = startToTarget;
        TargetPoint = targetPoint;
        ReachTarget = false;
        mFlyingObject = flyingObject;
        mIgnoreRotate = IgnoreRotate;
    }

    /// <summary>
    /// 爆炸怪
    /// </summary>
    public ParabolaFlyAgent(float bulge, float totalHight, float totalHightFlyTime, float totalFlyTime, Vector3 startToTarget, Vector3 targetPoint, GameObject flyingObject,Monster monster, bool IgnoreRotate = false)
    {
        // Same set-up as the first constructor, also keeping the given monster.
        mBulge = bulge;
        mTotalHight = totalHight;
        mTimeFlyElapse = 0;
        mTotalHightFlyTime = totalHightFlyTime;
        mTotalFlyTime = totalFlyTime;
        mStartToTarget = startToTarget;
        TargetPoint = targetPoint;
        ReachTarget = false;
        mFlyingObject = flyingObject;
        mIgnoreRotate = IgnoreRotate;
        mMonster = monster;
    }
    /// <summary>
    /// Aims at TargetObj: the displacement and TargetPoint come from its local position. TargetObj
    /// must carry a BattleUnit with a StandPoint for the mTargetOffset line.
    /// </summary>
    public ParabolaFlyAgent(float bulge, float totalHight, float totalHightFlyTime, float totalFlyTime, Vector3 StartPoint, Vector3 targetPoint, GameObject flyingObject,GameObject TargetObj, bool IgnoreRotate = false)
    {
        mBulge = bulge;
        mTotalHight = totalHight;
        mTimeFlyElapse = 0;
        mTotalHightFlyTime = totalHightFlyTime;
        mTotalFlyTime = totalFlyTime;
        mStartToTarget = (TargetObj.gameObject.transform.localPosition - StartPoint);
        mStartPoint = StartPoint;
        TargetPoint = TargetObj.gameObject.transform.localPosition;
        ReachTarget = false;
        mFlyingObject = flyingObject;
        mIgnoreRotate = IgnoreRotate;
        mStartFollowSymbol = false;
        mTargetObject = TargetObj;
        mTargetOffset = (TargetObj.gameObject.transform.localPosition.y - TargetObj.gameObject.GetComponent<BattleUnit>().StandPoint.transform.localPosition.y)/2;
    }


    /// <summary>
    /// Solves the arch from the total time alone, with one uniform acceleration b shared by both
    /// legs.
    /// </summary>
    public ParabolaFlyAgent(
        float bulge, 
        float totalFlyTime,
        Vector3 startToTarget, 
        Vector3 targetPoint, 
        GameObject flyingObject, 
        bool IgnoreRotate = false)
    {
        float a = Mathf.Abs(startToTarget.y) + bulge;
        // b is the acceleration at which falling a and falling bulge from rest take totalFlyTime
        // together. √(2a/b) + √(2·bulge/b) = T squares to b = 2(√a + √bulge)²/T², which expands to
        // this numerator. For example, a drop of 3 with bulge 1 gives a = 4, and with T = 2 this
        // gives b = 18/4 = 4.5.
        float b = (2 * bulge + 2 * a + 4 * Mathf.Sqrt(bulge * a)) / (totalFlyTime * totalFlyTime);
        // c is the long leg's time at that acceleration. In the example it is √(8/4.5) ≈ 1.33,
        // leaving ≈ 0.67 for the bulge leg, which matches √(2/4.5).
        float c = Mathf.Sqrt(2 * a / b);

        mBulge = bulge;
        // Same as a above: the full vertical travel between the apex and the lower end.
        mTotalHight = a;
        mTimeFlyElapse = 0;
        mTotalHightFlyTime = c;
        mTotalFlyTime = totalFlyTime;
        mStartToTarget = startToTarget;
        TargetPoint = targetPoint;
        ReachTarget = false;
        mFlyingObject = flyingObject;
        mIgnoreRotate = IgnoreRotate;
    }

    /// <summary>
    /// Advances the arch by one frame of Time.deltaTime. A phase step is taken only if it ends
    /// before that phase's end time. A frame that would pass the end of the flight instead snaps
    /// the object to TargetPoint and sets ReachTarget, returning without rotating or advancing the
    /// clock.
    /// </summary>
    public void DoFly(float elapse)
    {
        if (ReachTarget) return;

        // Horizontal step for this frame; the span's y and z are zero, so only x is used.
        Vector3 xOffset = XOffsetFly.ConstantVelocity(
                                    Vector3.zero,
                                    new Vector3(mStartToTarget.x, 0, 0),
                                    mTotalFlyTime,
                                    mTimeFlyElapse,
                                    Time.deltaTime);

        float high = 0;
        float rotate = 0;
        // A destroyed or missing object ends the call without advancing the clock.
        if (mFlyingObject == null)
        {
            return;
        }
        // Target above: the long rise of mTotalHight comes first, then the short fall of mBulge.
        // Both x branches below run the same steps, and left or right comes from the sign of
        // xOffset.x.
        if (mStartToTarget.y > 0) //起点到终点向上
        {
            if (mStartToTarget.x > 0) //起点向右
            {
                // Example: with mTotalHightFlyTime 1.33, elapsed 1.2 and a frame of 0.2, the sum
                // 1.4 exceeds the bound, so this frame already belongs to the fall.
                if (mTimeFlyElapse + Time.deltaTime <= mTotalHightFlyTime)
                {
                    high = XOffsetFly.AccelerateDown(
                                        mTotalHight,
                                        mTotalHightFlyTime,
                                        mTimeFlyElapse,
                                        Time.deltaTime
                                        );
                    mFlyingObject.transform.position += new Vector3(xOffset.x, high, 0);
                    if (!mIgnoreRotate)
                    {
                        // Lean from vertical, in degrees, of this frame's step. It is applied
                        // negated, so the object's local up axis tilts toward the direction of
                        // travel.
                        rotate = Mathf.Atan(xOffset.x / high) * Mathf.Rad2Deg;
                    }
                }
                else if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime)
                {
                    // Fall phase, timed from the end of the rise; its step is subtracted from the
                    // position.
                    high = XOffsetFly.AccelerateUp(
                                    mBulge,
                                    mTotalFlyTime - mTotalHightFlyTime,
                                    mTimeFlyElapse - mTotalHightFlyTime,
                                    Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(xOffset.x, -high, 0);
                    if (!mIgnoreRotate)
                    {
                        // Angle of a downward step, measured the same way. A step of equal x and
                        // fall gives 135 to the right or −135 to the left. Straight down gives
                        // 180, because Mathf.Sign(0) is 1 and high/0 tends to an atan of 90.
                        rotate = 90 * Mathf.Sign(xOffset.x)
                               + Mathf.Atan(high / xOffset.x) * Mathf.Rad2Deg;
                    }
                }
                else
                {
                    // The frame that would overshoot lands the object exactly on TargetPoint
                    // instead of stepping past it.
                    mFlyingObject.transform.position = TargetPoint;
                    if (!mIgnoreRotate)
                    {
                        rotate = 180;
                    }
                    ReachTarget = true;
                    return;
                }
            }
            else //起点到终点向左
            {
                if (mTimeFlyElapse + Time.deltaTime <= mTotalHightFlyTime)
                {
                    high = XOffsetFly.AccelerateDown(
                                        mTotalHight,
                                        mTotalHightFlyTime,
                                        mTimeFlyElapse,
                                        Time.deltaTime
                                        );
                    mFlyingObject.transform.position += new Vector3(xOffset.x, high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = Mathf.Atan(xOffset.x / high) * Mathf.Rad2Deg;
                    }
                }
                else if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime)
                {
                    high = XOffsetFly.AccelerateUp(
                                    mBulge,
                                    mTotalFlyTime - mTotalHightFlyTime,
                                    mTimeFlyElapse - mTotalHightFlyTime,
                                    Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(xOffset.x, -high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = 90 * Mathf.Sign(xOffset.x)
                               + Mathf.Atan(high / xOffset.x) * Mathf.Rad2Deg;
                    }
                }
                else
                {
                    mFlyingObject.transform.position = TargetPoint;
                    if (!mIgnoreRotate)
                    {
                        rotate = 180;
                    }
                    ReachTarget = true;
                    return;
                }
            }
        }
        else //起点到终点向下
        {
            // Target level or below: the short rise of mBulge comes first, over mTotalFlyTime
            // minus mTotalHightFlyTime, then the long fall of mTotalHight.
            if (mStartToTarget.x > 0) //起点向右
            {
                if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime - mTotalHightFlyTime)
                {
                    high = XOffsetFly.AccelerateDown(
                                        mBulge,
                                        mTotalFlyTime - mTotalHightFlyTime,
                                        mTimeFlyElapse,
                                        Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(xOffset.x, high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = Mathf.Atan(xOffset.x / high) * Mathf.Rad2Deg;
                    }
                }
                else if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime)
                {
                    // Time within the fall is the elapsed time minus the rise's duration,
                    // mTotalFlyTime − mTotalHightFlyTime.
                    high = XOffsetFly.AccelerateUp(
                                    mTotalHight,
                                    mTotalHightFlyTime,
                                    mTimeFlyElapse - mTotalFlyTime + mTotalHightFlyTime,
                                    Time.deltaTime
                        );
                    mFlyingObject.transform.position += new Vector3(xOffset.x, -high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = 90 * Mathf.Sign(xOffset.x)
                                + Mathf.Atan(high / xOffset.x) * Mathf.Rad2Deg;
                    }
                }
                else
                {
                    mFlyingObject.transform.position = TargetPoint;
                    if (!mIgnoreRotate)
                    {
                        rotate = 180;
                    }
                    ReachTarget = true;
                    return;
                }
            }
            else //起点向左
            {
                if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime - mTotalHightFlyTime)
                {
                    high = XOffsetFly.AccelerateDown(
                                        mBulge,
                                        mTotalFlyTime - mTotalHightFlyTime,
                                        mTimeFlyElapse,
                                        Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(xOffset.x, high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = Mathf.Atan(xOffset.x / high) * Mathf.Rad2Deg;
                        rotate = Mathf.Atan(xOffset.x / high) * Mathf.Rad2Deg;
                    }
                }
                else if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime)
                {
                    high = XOffsetFly.AccelerateUp(
                                    mTotalHight,
                                    mTotalHightFlyTime,
                                    mTimeFlyElapse - mTotalFlyTime + mTotalHightFlyTime,
                                    Time.deltaTime
                        );
                    mFlyingObject.transform.position += new Vector3(xOffset.x, -high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = 90 * Mathf.Sign(xOffset.x)
                                + Mathf.Atan(high / xOffset.x) * Mathf.Rad2Deg;
                    }
                }
                else
                {
                    mFlyingObject.transform.position = TargetPoint;
                    if (!mIgnoreRotate)
                    {
                        rotate = 180;
                    }
                    ReachTarget = true;
                    return;
                }
            }
        }
        // Only frames that moved the object reach here. The angle is built clockwise from up, so
        // it is negated for AngleAxis about +z.
        if (!mIgnoreRotate)
        {
            mFlyingObject.transform.rotation = Quaternion.AngleAxis(-rotate, new Vector3(0, 0, 1));
        }

        // The clock advances only after a step, because arrival frames return before this.
        mTimeFlyElapse += Time.deltaTime;
    }

    /// <summary>
    /// Runs the same rise as DoFly, then homes on mTargetObject in place of the fall. Unlike DoFly,
    /// it sets the rotation inside each branch, passes elapse to the homing step and also advances
    /// the clock on the arrival frame.
    /// </summary>
    public void DoFollowFly(float elapse)
    {
        if (ReachTarget) return;

        Vector3 xOffset = XOffsetFly.ConstantVelocity(
                                    Vector3.zero,
                                    new Vector3(mStartToTarget.x, 0, 0),
                                    mTotalFlyTime,
                                    mTimeFlyElapse,
                                    Time.deltaTime);

        float high = 0;
        float rotate = 0;
        if (mFlyingObject == null)
        {
            return;
        }
        // Homing needs a live target; without one the call stops before the clock moves.
        if (mTargetObject == null)
        {
            return;
        }
        // Because homing overwrites mStartToTarget, these sign checks then follow the current
        // direction to the target. That also changes the time bound each branch compares against.
        if (mStartToTarget.y > 0) //起点到终点向上
        {
            if (mStartToTarget.x > 0) //起点向右
            {
                if (mTimeFlyElapse + Time.deltaTime <= mTotalHightFlyTime)
                {
                    high = XOffsetFly.AccelerateDown(
                                        mTotalHight,
                                        mTotalHightFlyTime,
                                        mTimeFlyElapse,
                                        Time.deltaTime
                                        );
                    mFlyingObject.transform.position += new Vector3(xOffset.x, high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = Mathf.Atan(xOffset.x / high) * Mathf.Rad2Deg;
                        mFlyingObject.transform.rotation = Quaternion.AngleAxis(-rotate, new Vector3(0, 0, 1));
                    }
                }
                else
                {
                    // First homing frame: the start time and point are recorded here once.
                    if(!mStartFollowSymbol)
                    {
                        mBulletFlyStartTime = Time.time;       //记录子弹开始飞行时间
                        mStartFollowSymbol = true;
                        mStartPoint = mFlyingObject.transform.position;
                    }
                    
                    // Direction from the object to the target, flattened to the x-y plane. It is
                    // used both for facing and as the step direction.
                    mStartToTarget = mTargetObject.transform.localPosition - mFlyingObject.transform.position;
                    mStartToTarget.z = 0;
                    if (!mIgnoreRotate)
                    {
                        // Angle_360 already gives the roll that points local up along the
                        // direction, so it is applied without negation.
                        rotate = Angle_360(new Vector3(1, 0, 0), mStartToTarget);
                        mFlyingObject.transform.rotation = Quaternion.AngleAxis(rotate, new Vector3(0, 0, 1));
                    }

                    Vector3 s = Vector3.zero;
                    // Step along the unit direction from XOffsetFly.AccelerateUp, given the
                    // seconds since homing began, acc, elapse and initspeed.
                    s = XOffsetFly.AccelerateUp(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, acc, elapse, initspeed);

                    // The Vector2 casts drop z from the distance. Beyond closeBoom the object
                    // takes the step; within it, the object is placed on the target and the flight
                    // ends.
                    if (Vector3.Distance((Vector2)(mTargetObject.transform.localPosition) , (Vector2)(mFlyingObject.transform.position)) > closeBoom)
                    {
                        mFlyingObject.transform.position += s;
                    }
                    else
                    {
                        TargetPoint = mTargetObject.transform.localPosition;
                        mFlyingObject.transform.position = mTargetObject.transform.localPosition;
                        ReachTarget = true;
                    }
                    
                }
            }
            else //起点到终点向左
            {
                if (mTimeFlyElapse + Time.deltaTime <= mTotalHightFlyTime)
                {
                    high = XOffsetFly.AccelerateDown(
                                        mTotalHight,
                                        mTotalHightFlyTime,
                                        mTimeFlyElapse,
                                        Time.deltaTime
                                        );
                    mFlyingObject.transform.position += new Vector3(xOffset.x, high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = Mathf.Atan(xOffset.x / high) * Mathf.Rad2Deg;
                        mFlyingObject.transform.rotation = Quaternion.AngleAxis(-rotate, new Vector3(0, 0, 1));
                    }
                }
                else
                {
                    if (!mStartFollowSymbol)
                    {
                        mBulletFlyStartTime = Time.time;       //记录子弹开始飞行时间
                        mStartFollowSymbol = true;
                        mStartPoint = mFlyingObject.transform.position;
                    }
                    mStartToTarget = mTargetObject.transform.localPosition - mFlyingObject.transform.position;
                    mStartToTarget.z = 0;
                    if (!mIgnoreRotate)
                    {
                        rotate = Angle_360(new Vector3(1, 0, 0), mStartToTarget);
                        mFlyingObject.transform.rotation = Quaternion.AngleAxis(rotate, new Vector3(0, 0, 1));
                    }

                    Vector3 s = Vector3.zero;
                    s = XOffsetFly.AccelerateUp(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, acc, elapse, initspeed);


                    if (Vector3.Distance((Vector2)(mTargetObject.transform.localPosition), (Vector2)(mFlyingObject.transform.position)) > closeBoom)
                    {
                        mFlyingObject.transform.position += s;
                    }
                    else
                    {
                        TargetPoint = mTargetObject.transform.localPosition;
                        mFlyingObject.transform.position = mTargetObject.transform.localPosition;
                        ReachTarget = true;
                    }
                }
            }
        }
        else //起点到终点向下
        {
            // Level or below: the object rises mBulge first, then homes as in the other branches.
            if (mStartToTarget.x > 0) //起点向右
            {
                if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime - mTotalHightFlyTime)
                {
                    high = XOffsetFly.AccelerateDown(
                                        mBulge,
                                        mTotalFlyTime - mTotalHightFlyTime,
                                        mTimeFlyElapse,
                                        Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(xOffset.x, high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = Mathf.Atan(xOffset.x / high) * Mathf.Rad2Deg;
                        mFlyingObject.transform.rotation = Quaternion.AngleAxis(-rotate, new Vector3(0, 0, 1));
                    }
                }
                else
                {
                    if (!mStartFollowSymbol)
                    {
                        mBulletFlyStartTime = Time.time;       //记录子弹开始飞行时间
                        mStartFollowSymbol = true;
                        mStartPoint = mFlyingObject.transform.position;
                    }
                    mStartToTarget = mTargetObject.transform.localPosition - mFlyingObject.transform.position;
                    mStartToTarget.z = 0;
                    if (!mIgnoreRotate)
                    {
                        rotate = Angle_360(new Vector3(1, 0, 0), mStartToTarget);
                        mFlyingObject.transform.rotation = Quaternion.AngleAxis(rotate, new Vector3(0, 0, 1));
                    }

                    Vector3 s = Vector3.zero;
                    s = XOffsetFly.AccelerateUp(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, acc, elapse, initspeed);

                    if (Vector3.Distance((Vector2)(mTargetObject.transform.localPosition), (Vector2)(mFlyingObject.transform.position)) > closeBoom)
                    {
                        mFlyingObject.transform.position += s;
                    }
                    else
                    {
                        TargetPoint = mTargetObject.transform.localPosition;
                        mFlyingObject.transform.position = mTargetObject.transform.localPosition;
                        ReachTarget = true;
                    }
                }
            }
            else //起点向左
            {
                if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime - mTotalHightFlyTime)
                {
                    high = XOffsetFly.AccelerateDown(
                                        mBulge,
                                        mTotalFlyTime - mTotalHightFlyTime,
                                        mTimeFlyElapse,
                                        Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(xOffset.x, high, 0);
                    if (!mIgnoreRotate)
                    {
                        rotate = Mathf.Atan(xOffset.x / high) * Mathf.Rad2Deg;
                        mFlyingObject.transform.rotation = Quaternion.AngleAxis(-rotate, new Vector3(0, 0, 1));
                    }
                }
                else
                {
                    if (!mStartFollowSymbol)
                    {
                        mBulletFlyStartTime = Time.time;       //记录子弹开始飞行时间
                        mStartFollowSymbol = true;
                        mStartPoint = mFlyingObject.transform.position;
                    }
                    mStartToTarget = mTargetObject.transform.localPosition - mFlyingObject.transform.position;
                    mStartToTarget.z = 0;
                    if (!mIgnoreRotate)
                    {
                        rotate = Angle_360(new Vector3(1, 0, 0), mStartToTarget);
                        mFlyingObject.transform.rotation = Quaternion.AngleAxis(rotate, new Vector3(0, 0, 1));
                    }

                    Vector3 s = Vector3.zero;
                    s = XOffsetFly.AccelerateUp(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, acc, elapse, initspeed);
                    if (Vector3.Distance((Vector2)(mTargetObject.transform.localPosition), (Vector2)(mFlyingObject.transform.position)) > closeBoom)
                    {
                        mFlyingObject.transform.position += s;
                    }
                    else
                    {
                        TargetPoint = mTargetObject.transform.localPosition;
                        mFlyingObject.transform.position = mTargetObject.transform.localPosition;
                        ReachTarget = true;
                    }
                }
            }
        }
        
        // Also runs on the arrival frame, unlike in DoFly.
        mTimeFlyElapse += Time.deltaTime;
    }

    /// <summary>
    /// Returns the counterclockwise angle from from to to, less 90 degrees, in the range above −90
    /// up to 270. This is the roll about z that turns local up onto to. With from along +x, to
    /// (0,1) gives 0, (−1,0) gives 90, (0,−1) gives 180 and (1,0) gives 270.
    /// </summary>
    private float Angle_360(Vector3 from, Vector3 to)
    {
        // The cross product's z is positive when to lies counterclockwise of from, within half a
        // turn; otherwise the angle is taken the long way round.
        if (Vector3.Cross(from, to).z > 0)
        {
            return Vector3.Angle(from, to) - 90;
        }
        return 360 - Vector3.Angle(from, to) - 90;
    }
}
