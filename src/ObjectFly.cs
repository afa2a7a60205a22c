/*
 * Flies an object, either a projectile or a unit launched like one, along a two-segment arc to
 * TargetPoint, then applies one landing step. Update calls DoFly each frame until ReachTarget is
 * set, and ReachTargetOnce lets the landing step run on the following frame only. If the object
 * has a Monster, its AI targets are cleared, and its AI and MovementAgent stay enabled only while
 * it has health. The agent's room and destination are also reset. Otherwise, splash damage hits
 * nearby SideB monsters, a hit effect is spawned and the flown object is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectFly : MonoBehaviour {

    /// <summary>
    /// Vertical size of one arc segment; mTotalHight sizes the other, as chosen in DoFly.
    /// </summary>
    public float mBulge = 0.0f;
    public float mTotalHight = 0.0f;
    /// <summary>
    /// Duration of the segment that uses mTotalHight; the mBulge segment lasts mTotalFlyTime minus
    /// this.
    /// </summary>
    public float mTotalHightFlyTime = 0.0f;
    /// <summary>
    /// Seconds flown so far. DoFly compares this value plus deltaTime against the segment
    /// boundaries.
    /// </summary>
    public float mTimeFlyElapse = 0.0f;
    public float mTotalFlyTime;
    /// <summary>
    /// Start-to-target offset. Its y sign decides the order of the segments, and its x is the total
    /// horizontal travel.
    /// </summary>
    public Vector3 mStartToTarget = Vector3.zero;
    //射击点
    public Vector3 mStartPoint;
    public GameObject mFlyingObject = null;
    public bool ReachTarget = false;

    /// <summary>
    /// Makes the landing step in Update run once, although Update keeps running after arrival.
    /// </summary>
    public bool ReachTargetOnce = false;

    public bool mIgnoreRotate = false;

    public BattleUnit battleunit;

    public AttackTemplate template;
    public Vector3 TargetPoint;  
    /// <summary>
    /// Splash damage on landing needs both CannonDamage and Range to be positive.
    /// </summary>
    public float CannonDamage = 0f;
    public float Range = 0f;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (ReachTarget == false)
        {
            DoFly(Time.deltaTime);
        }
        else if (ReachTargetOnce == false)
        {
            ReachTargetOnce = true;
            Monster monster = this.GetComponent<Monster>();
            if (monster != null)
            {
                // Without a MovableAttackerAI, the ShamaAttackerAI component is used and must be
                // present; its timer is set to 1.
                MovableAttackerAI ai = monster.GetComponent<MovableAttackerAI>();
                if (ai == null)
                {
                    monster.MovementAgentComp.StopMove();
                    ShamaAttackerAI ai1 = monster.GetComponent<ShamaAttackerAI>();
                    ai1.AttackTargets.Clear();
                    ai1.mAttackTarget = null;
                    ai1.mApproachingTarget = null;
                    ai1.time = 1f;
                    if (monster.AttackTargetComp.Health <= 0)
                    {
                        ai1.enabled = false;
                        monster.MovementAgentComp.enabled = false;
                    }
                    else
                    {
                        ai1.enabled = true;
                        monster.MovementAgentComp.enabled = true;
                    }
                }
                else
                {
                    ai.AttackTargets.Clear();
                    ai.mAttackTarget = null;
                    ai.mApproachingTarget = null;
                    if (monster.AttackTargetComp.Health <= 0)
                    {
                        ai.enabled = false;
                        monster.MovementAgentComp.enabled = false;
                    }
                    else
                    {
                        ai.enabled = true;
                        monster.MovementAgentComp.enabled = true;
                    }
                }
                Debug.Log(monster.BattleUnitComp.PosR + "**********" + monster.BattleUnitComp.PosC
                        + "pos:" + monster.transform.position);
                // The agent's room is set one row below PosR, and its destination to the landing x
                // and y.
                monster.MovementAgentComp.mRoomPos = GameApp.GameWorld.CurrentTown.GetRoomByLocation(monster.BattleUnitComp.PosR - 1, monster.BattleUnitComp.PosC);
                monster.MovementAgentComp.mDestination = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y);

                monster.MovementAgentComp.IsOnStair = false;

            }
            else
            {
					// Targets are picked by 2D distance to TargetPoint, and the one Damage
					// instance is passed to every target.
					if(CannonDamage > 0f && Range > 0f)	
					{
						List<AttackTarget> targets = SelectRangeTargets(TargetPoint, Range);
						Damage killer = new Damage();
						killer.PhysicalDamage = CannonDamage;
						killer.DeathAnim = "Death1";
						for (int i = 0; i < targets.Count; i++)
						{
							targets[i].CastDamage(killer);
						}
					}

                if (template != null)
                {
                    // The hit effect is placed at TargetPoint and removed by AutoDestroy after 1.5
                    // seconds.
                    GameObject effect = GameApp.InstantiatePrefab("Effect/Prefabs", template.HitEffect);
                    effect.transform.position = TargetPoint;
                    effect.AddComponent<AutoDestroy>().DelayTime = 1.5f;
                }
                UnityEngine.Object.Destroy(this.mFlyingObject);
            }
        }
    }

    /// <summary>
    /// Advances the flight by one frame using Time.deltaTime. Horizontal motion comes from
    /// XOffsetFly.ConstantVelocity over mTotalFlyTime. For each segment, the first adds an
    /// AccelerateDown step and the second subtracts an AccelerateUp step. When the target is
    /// higher, mTotalHight comes first over mTotalHightFlyTime; otherwise mBulge comes first. Once
    /// the next step would pass mTotalFlyTime, the object snaps to TargetPoint.
    /// </summary>
    public void DoFly(float elapse)
    {
        if (ReachTarget == true)
        {
            return;
        }
        Vector3 travelPerFrame = new Vector3(mStartToTarget.x, 0, 0);
        // Only the x of the offset feeds the horizontal step, so y and z come solely from the
        // segment formulas.
        travelPerFrame = XOffsetFly.ConstantVelocity(Vector3.zero, travelPerFrame, mTotalFlyTime, mTimeFlyElapse, Time.deltaTime);
        float travelY = 0;
        float angle = 0;
        // This return happens before the elapsed time advances, so a missing object halts the
        // flight without setting ReachTarget.
        if (mFlyingObject == null)
        {
            return;
        }
        if (this.mStartToTarget.y > 0)
        {
            if (mStartToTarget.x > 0)
            {

                if (mTimeFlyElapse + Time.deltaTime <= mTotalHightFlyTime)
                {
                    travelY = XOffsetFly.AccelerateDown(mTotalHight, mTotalHightFlyTime, mTimeFlyElapse, Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(travelPerFrame.x, travelY, 0);

                    if (!mIgnoreRotate)
                    {
                        // Tilt in degrees, from the ratio of this frame's horizontal and vertical
                        // steps; it is applied negated about z below.
                        angle = Mathf.Atan(travelPerFrame.x / travelY) * Mathf.Rad2Deg;
                    }
                }
                else if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime)
                {
                    travelY = XOffsetFly.AccelerateUp(mBulge, mTotalFlyTime - mTotalHightFlyTime, mTimeFlyElapse - mTotalHightFlyTime, Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(travelPerFrame.x, -travelY, 0);

                    if (!mIgnoreRotate)
                    {
                        // In the second segment the angle is 90 degrees toward the travel side
                        // plus the slope of the subtracted step.
                        angle = 90 * Mathf.Sign(travelPerFrame.x) + Mathf.Atan(travelY / travelPerFrame.x) * Mathf.Rad2Deg;
                    }

                }
                else
                {
                    // The final frame snaps exactly onto TargetPoint and ends the flight, leaving
                    // the rotation step below unreached.
                    mFlyingObject.transform.position = TargetPoint;
                    if (!mIgnoreRotate)
                    {
                        angle = 180;
                    }
                    ReachTarget = true;
                    return;
                }
            }
            else
            {
                if (mTimeFlyElapse + Time.deltaTime <= mTotalHightFlyTime)
                {
                    travelY = XOffsetFly.AccelerateDown(mTotalHight, mTotalHightFlyTime, mTimeFlyElapse, Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(travelPerFrame.x, travelY, 0);

                    if (!mIgnoreRotate)
                    {
                        angle = Mathf.Atan(travelPerFrame.x / travelY) * Mathf.Rad2Deg;
                    }

                }
                else if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime)
                {
                    travelY = XOffsetFly.AccelerateUp(mBulge, mTotalFlyTime - mTotalHightFlyTime, mTimeFlyElapse - mTotalHightFlyTime, Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(travelPerFrame.x, -travelY, 0);
                    if (!mIgnoreRotate)
                    {
                        angle = 90 * Mathf.Sign(travelPerFrame.x) + Mathf.Atan(travelY / travelPerFrame.x) * Mathf.Rad2Deg;
                    }

                }
                else
                {
                    mFlyingObject.transform.position = TargetPoint;
                    if (!mIgnoreRotate)
                    {
                        angle = 180;
                    }
                    ReachTarget = true;
                    return;
                }
            }
        }
        else
        {

            if (mStartToTarget.x > 0)
            {
                // With the target not higher, the mBulge segment comes first and lasts
                // mTotalFlyTime minus mTotalHightFlyTime.
                if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime - mTotalHightFlyTime)
                {
                    travelY = XOffsetFly.AccelerateDown(mBulge, mTotalFlyTime - mTotalHightFlyTime, mTimeFlyElapse, Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(travelPerFrame.x, travelY, 0);
                    if (!mIgnoreRotate)
                    {
                        angle = Mathf.Atan(travelPerFrame.x / travelY) * Mathf.Rad2Deg;
                    }


                }
                else if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime)
                {
                    // Time inside the second segment is measured from its start. For example,
                    // total 2, high 0.5 and elapsed 1.7 give 1.7 - 2 + 0.5 = 0.2.
                    travelY = XOffsetFly.AccelerateUp(mTotalHight, mTotalHightFlyTime, mTimeFlyElapse - mTotalFlyTime + mTotalHightFlyTime, Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(travelPerFrame.x, -travelY, 0);
                    if (!mIgnoreRotate)
                    {
                        angle = 90 * Mathf.Sign(travelPerFrame.x) + Mathf.Atan(travelY / travelPerFrame.x) * Mathf.Rad2Deg;
                    }

                }
                else
                {
                    mFlyingObject.transform.position = TargetPoint;
                    if (!mIgnoreRotate)
                    {
                        angle = 180;
                    }
                    ReachTarget = true;
                    return;
                }
            }
            else
            {
                if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime - mTotalHightFlyTime)
                {
                    travelY = XOffsetFly.AccelerateDown(mBulge, mTotalFlyTime - mTotalHightFlyTime, mTimeFlyElapse, Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(travelPerFrame.x, travelY, 0);
                    if (!mIgnoreRotate)
                    {
                        angle = Mathf.Atan(travelPerFrame.x / travelY) * Mathf.Rad2Deg;
                        angle = Mathf.Atan(travelPerFrame.x / travelY) * Mathf.Rad2Deg;
                    }

                }
                else if (mTimeFlyElapse + Time.deltaTime <= mTotalFlyTime)
                {
                    travelY = XOffsetFly.AccelerateUp(mTotalHight, mTotalHightFlyTime, mTimeFlyElapse - mTotalFlyTime + mTotalHightFlyTime, Time.deltaTime);
                    mFlyingObject.transform.position += new Vector3(travelPerFrame.x, -travelY, 0);
                    if (!mIgnoreRotate)
                    {
                        angle = 90 * Mathf.Sign(travelPerFrame.x) + Mathf.Atan(travelY / travelPerFrame.x) * Mathf.Rad2Deg;
                    }

                }
                else
                {
                    mFlyingObject.transform.position = TargetPoint;
                    if (!mIgnoreRotate)
                    {
                        angle = 180;
                    }
                    ReachTarget = true;
                    return;
                }
            }
        }

        if (!mIgnoreRotate)
        {
            // Rotation is about the z axis only, which keeps the object in the 2D plane.
            mFlyingObject.transform.rotation = Quaternion.AngleAxis(-angle, new Vector3(0, 0, 1));
        }

        // The elapsed time advances only after a normal step; the snap branches return before
        // reaching this line.
        mTimeFlyElapse += Time.deltaTime;
    }
		/// <summary>
		/// Collects the AttackTarget of each SideB monster within range of pos. Vector2.Distance
		/// drops z, and a distance equal to range counts.
		/// </summary>
		public List<AttackTarget> SelectRangeTargets(Vector3 pos, float range)
		{
				List<AttackTarget> targets = new List<AttackTarget>();

				for (int i = 0; i < Monster.Instances.Count; ++i)
				{
						if (Monster.Instances[i].BattleUnitComp.Side == BattleUnitSide.SideB &&
								Vector2.Distance(pos, Monster.Instances[i].transform.position) <= range)
						{
								targets.Add(Monster.Instances[i].AttackTargetComp);
						}

				}

				return targets;
		}
}
