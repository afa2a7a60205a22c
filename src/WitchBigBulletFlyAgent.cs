/*
 * Moves a bullet object in a straight line from a start point toward a target point and damages
 * units in each room it enters. InitWitchBigBulletInfo stores the path, speed and damage settings
 * and starts the scale tween; Update then steps the bullet each frame with XOffsetFly, calling
 * IsChangeRoom first. When the next step would reach the target, ReachTarget is set and the
 * following frame spawns a hit effect and destroys the flying object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WitchBigBulletFlyAgent : MonoBehaviour
{
    protected float mInitialSpeed = 0.0f;

    protected float mAcceleration = 0.0f;

    private Vector3 mStartToTarget;

    private GameObject mFlyingObject;

    private ERotationType mRotationType;
    public Vector3 mStartPoint;
    public Vector3 TargetPoint;

    public bool ReachTarget;
    public bool StartToFly;

    public float mBulletFlyStartTime;

    private AttackTarget mSelfTarget;
    private Room mBeforeRoom;
    private Room mCurrentRoom;
    private float mDamage;
    /// <summary>
    /// Damage at launch; each room's damage is scaled from this, not from the previous room's
    /// value.
    /// </summary>
    private float mInitDamage;
    private TechTemplate mTechTemplate;
    private AIAgent mAiAgent;

    public int RoomNum;
    public List<AttackTarget> TargetList = new List<AttackTarget>();
    private string mEffectName;
    void Start()
    {
    }

    public void InitWitchBigBulletInfo(float bulletFlyStartTime, Vector3 bulletStartPoint, Vector3 bulletTargetPoint, float initialSpeed, float acceleration, GameObject flyingObject,AttackTarget selfTarget,float damage,TechTemplate techTemplate,string attackFxName)
    {
        mBulletFlyStartTime = bulletFlyStartTime;
        mStartPoint = bulletStartPoint;
        TargetPoint = bulletTargetPoint;
        mInitialSpeed = initialSpeed;
        mAcceleration = acceleration;
        mFlyingObject = flyingObject;
        mSelfTarget = selfTarget;
        mAiAgent = selfTarget.GetComponent<AIAgent>();
        mDamage = damage;
        mTechTemplate = techTemplate;
        mInitDamage = damage;
        mEffectName = attackFxName;
        gameObject.SetActive(true);
        // RoomNum counts rooms entered and drives the damage falloff in IsChangeRoom.
        RoomNum = 0;
        StartCoroutine(BulletToBig());
    }
    IEnumerator BulletToBig()
    {
        // Grows to full size over 0.5 s, then shrinks to 0.3 over distance/20 seconds: a 200-unit
        // path shrinks over 10 s.
        TweenScale.Begin(gameObject, 0.5f, Vector3.one);
        yield return new WaitForSeconds(0.5f);
        float mDis = Vector2.Distance(TargetPoint, mStartPoint);
        float mTime = mDis / 20f;
        TweenScale.Begin(gameObject, mTime, Vector3.one *0.3f);
    }
    void Update()
    {
        if (mFlyingObject != null && mFlyingObject.activeSelf == false)
        {
            mFlyingObject.SetActive(true);
        }
        // Arrival or a lost flying object ends the flight; StopAllCoroutines halts BulletToBig if
        // it is still waiting.
        if (ReachTarget || null == mFlyingObject)
        {
            if (null != mFlyingObject)
            {
                GameObject _Hit = GameApp.InstantiatePrefab("Effect/Prefabs/AttackFx/WitchbulletHit2");
                _Hit.transform.position = mFlyingObject.transform.position;
                _Hit.AddComponent<AutoDestroy>().DelayTime = 1.1f;
                Object.Destroy(mFlyingObject);
            }
            StopAllCoroutines();
            return;
        }
        IsChangeRoom();
        // Progress is measured in x and y only, relative to the start point.
        mStartToTarget = (Vector2)(TargetPoint - mStartPoint);
        Vector3 mCurrentPos = (Vector2)(mFlyingObject.transform.position - mStartPoint);
        mCurrentPos.z = 0;
        Vector3 mThisTimeOffset = Vector3.zero;
        // Positive acceleration uses AccelerateUp, zero or negative uses AccelerateDown, both fed
        // the time since mBulletFlyStartTime.
        if (mAcceleration > 0)
        {
            mThisTimeOffset = XOffsetFly.AccelerateUp(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, mAcceleration, Time.deltaTime, mInitialSpeed);
        }
        else
        {
            mThisTimeOffset = XOffsetFly.AccelerateDown(mStartToTarget.normalized, Time.time - mBulletFlyStartTime, mAcceleration, Time.deltaTime, mInitialSpeed);
        }
        // A step that would reach or pass the target is not applied; the bullet stops short and
        // ReachTarget is set instead.
        if ((mCurrentPos + mThisTimeOffset).magnitude < mStartToTarget.magnitude)
        {
            mFlyingObject.transform.position += mThisTimeOffset;
        }
        else
        {
            ReachTarget = true;
        }
    }
    private void IsChangeRoom()
    {
        mCurrentRoom = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(mFlyingObject.transform.position);
        // mBeforeRoom starts null, so the first room found counts as a change and sets RoomNum to
        // 1.
        if (mBeforeRoom != mCurrentRoom)
        {
            RoomNum++;
            mBeforeRoom = mCurrentRoom;
            if (mAiAgent != null)
            {
                TargetList.Clear();
                // Targets are reselected for the new room only when the caster has an AIAgent;
                // without one no damage is dealt.
                TargetList = mAiAgent.SelectSplashTargets(mBeforeRoom);

                GameObject _Hit = GameApp.InstantiatePrefab("Effect/Prefabs/" + mEffectName);
                _Hit.transform.position = mFlyingObject.transform.position;
                _Hit.AddComponent<AutoDestroy>().DelayTime = 0.7f;
                // Damage falls by Percent per room counted, floored at Amounts[0] percent of the
                // start: start 100, Percent 20, Amounts[0] 30 gives 80, 60, 40, then 30 from the
                // fourth room on.
                mDamage = mInitDamage * (1 - (mTechTemplate.Percent / 100f) *RoomNum);
                if (mDamage < (mInitDamage * mTechTemplate.Amounts[0] / 100f))
                {
                    mDamage = (mInitDamage * mTechTemplate.Amounts[0] / 100f);
                }
                for (int i = 0; i < TargetList.Count; i++)
				{
                    // Only PhysicalDamage is set, with Death1 as the death animation and no
                    // caster.
                    Damage damage = new Damage();
                    damage.PhysicalDamage = mDamage;
                    damage.DeathAnim = BattleUnitAction.Death1.ToString();
                    TargetList[i].CastDamage(damage, false, false);
                }
            }
        }
    }
}
