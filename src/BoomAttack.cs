/*
 * Runs a one-shot area attack as a stage machine. Start enters BeforeReady, which faces the caster
 * toward the target, plays the attack animation and routes the caster's animation events into
 * AnimFocusEvent before moving to Ready. Ready does nothing by itself, so the focus event drives
 * the rest of the attack. That event spawns a hit effect, deals splash damage scaled per facility
 * by BufferManager, may stun or launch the monsters in range, then enters Hit and hides the
 * caster. DoHit waits for the effect to be gone before End, and DoStop destroys leftover objects
 * and hides the caster.
 */
using UnityEngine;
using System.Collections.Generic;


public class BoomAttack : AttackObject
{

    /// <summary>
    /// Set on the focus event; DoHit keeps the attack in Hit while this reference is non-null, so a
    /// lingering effect delays End.
    /// </summary>
    private GameObject mHitEffectObject;//投石机飞行动画 滚石动画 地震预警
    /// <summary>
    /// Created in Start; DoStop destroys each non-null entry and then empties the list.
    /// </summary>
    private List<GameObject> mUndestroyGameObjects;
    private List<ParabolaFlyAgent> mFlyAgentList;
    /// <summary>
    /// Monsters in the blast radius picked for the launch step; the list is cleared and picked
    /// again each time that step runs.
    /// </summary>
    private List<AttackTarget> mSplashTarget;

    public BoomAttack(AttackCaster caster, AttackTarget target)
        : base(caster, target)
    {

    }

    public override void Start()
    {
        base.Start();
        mUndestroyGameObjects = new List<GameObject>();
        GoToStage(AttackStage.BeforeReady);
    }
    public override void BeforeReady(float elapse)
    {
        MovementAgent mAgent = mCaster.GetComponent<MovementAgent>();
        if (mAgent != null)
        {
            // Faces Left when the caster is right of the target, e.g. caster x 300 and target x
            // 120 gives Left; equal x faces Right.
            mAgent.orientation = (mCaster.transform.position.x > mTarget.transform.position.x) ? MovementAgent.Orientation.Left : MovementAgent.Orientation.Right;
        }
        // ClampForever holds the last frame, so the caster keeps its pose until the focus event or
        // DoStop hides it.
        PlayAttackAnim(mCaster.animation, WrapMode.ClampForever, true);
        AnimationController animController = mCaster.gameObject.GetComponent<AnimationController>();
        // With no AnimationController no events reach this attack and the stage is not advanced,
        // so the attack stays in BeforeReady.
        if (null == animController)
        {
            return;
        }
        // Replaces any earlier handler on the controller, so only this attack reacts to the
        // caster's focus, audio and effect events.
        animController.OnAnimEvent = AnimFocusEvent;
        GoToStage(AttackStage.Ready);
    }

    public override void DoReady(float elapse)
    {

    }



    /// <summary>
    /// Dispatches by message prefix: AnimFocus performs the whole hit, AnimAudio plays a sound, and
    /// AnimEffect plays the cast effect at the attack point. Any other message is ignored.
    /// </summary>
    public void AnimFocusEvent(AnimationState anim, string message)
    {
        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
            BattleUnit tAttacker = null;
            if (Caster != null)
            {
                tAttacker = mCaster.GetComponent<BattleUnit>();
            }

            if (null != tAttacker)
            {
                // The facility found for the caster object supplies the id that every
                // BufferManager bonus below is keyed on; the lookup result is dereferenced
                // directly.
                int facilityId = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityId;

                if (BattleExpand.Instance.IsOptimization)
                {
                    // A building tech template, when one exists, supplies the attack template
                    // whose HitEffect replaces the one in the base Template.
                    if (BufferManager.GetInstance().GetBuildingTechTemplate(facilityId) != null)
                    {
                        techUseTemplate = AttackTemplate.GetTemplate(BufferManager.GetInstance().GetBuildingTechTemplate(facilityId).AttackID);
                    }
                    //投石机
                    if (tAttacker.Type == BattleUnitType.Monster)
                    {
                        if (techUseTemplate == null)
                        {
                            mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, Template.HitEffect, tAttacker.AttackPoint.transform.position, tAttacker);
                        }
                        else
                        {
                            mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, techUseTemplate.HitEffect, tAttacker.AttackPoint.transform.position, tAttacker);
                        }
                    }
                    //滚石机
                    else
                    {
                        if (techUseTemplate == null)
                        {
                            mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, Template.HitEffect, tAttacker.AttackPoint.transform.position, tAttacker);
                        }
                        else
                        {
                            mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, techUseTemplate.HitEffect, tAttacker.AttackPoint.transform.position, tAttacker);
                        }
                    }
                }

                // A monster target whose ability reduces damage skips damage, stun and launch, and
                // returns right after entering Hit, before the caster would be hidden.
                if (mTarget.battleUnit.Type == BattleUnitType.Monster)
                {
                    //判断怪物是否能免疫爆炸伤害
                    if (mTarget.MonsterAbilityReduceDamage(mTarget.monster))
                    {

                        GoToStage(AttackStage.Hit);
                        return;
                    }
                    else
                    {
                        // Monster targets get the BoomDamageUp bonus, while other targets get 0.
                        // In both cases the radius is BoomRangeUp applied to
                        // Template.DamageRadius.
                        DamageOnSplashTargets(tAttacker.AttackPoint.transform.position, BufferManager.GetInstance().BoomRangeUp(facilityId, Template.DamageRadius), BufferManager.GetInstance().BoomDamageUp(facilityId), null, null);
                    }
                }
                else
                {
                    DamageOnSplashTargets(tAttacker.AttackPoint.transform.position, BufferManager.GetInstance().BoomRangeUp(facilityId, Template.DamageRadius), 0, null, null);
                }
                //眩晕 
                if (BufferManager.GetInstance().BoomStunTarget(facilityId) > 0)
                {

                    // The stun uses the plain Template.DamageRadius, so a range bonus widens the
                    // damage but not the stun.
                    List<AttackTarget> tempList = SelectSplashTargets(tAttacker.AttackPoint.transform.position, Template.DamageRadius);
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        // Damage is applied before this point, so a unit killed by the blast has
                        // no health left and gets no stun.
                        if (tempList[i].Health > 0)
                        {
                            GameObject stun = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Dizzy", false);
                            stun.transform.parent = tempList[i].transform;
                            stun.transform.position = tempList[i].battleUnit.HeadPoint.transform.position;
                            stun.GetComponent<Animation>().Play("Dizzystand");
                            if (tempList[i].monster.Template.IsItHero) { stun.transform.localScale = new Vector3(15, 15, 15); }
                            // The dizzy effect and the Stun buff both take the same BoomStunTarget
                            // duration, so the visual and the stun end together.
                            stun.AddComponent<AutoDestroy>().DelayTime = BufferManager.GetInstance().BoomStunTarget(facilityId);
                            tempList[i].gameObject.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.Stun, BufferManager.GetInstance().BoomStunTarget(facilityId), tempList[i]);


                        }
                    }

                }
                //把炸的怪物在弹起去
                if (BufferManager.GetInstance().BoomFLy(facilityId) && mTarget.battleUnit.PosR > 0)
                {
                    // Empties the list from the previous blast before it is filled again.
                    if (mSplashTarget != null) { mSplashTarget.Clear(); }
                    mFlyAgentList = new List<ParabolaFlyAgent>();
                    mSplashTarget = SelectSplashTargets(tAttacker.AttackPoint.transform.position, Template.DamageRadius);
                    for (int i = 0; i < mSplashTarget.Count; i++)
                    {

                        // The room is looked up at the target's x and the caster's y, which maps
                        // each target onto the caster's floor.
                        Room targetRoom = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(new Vector3(mSplashTarget[i].transform.position.x, mCaster.transform.position.y));
                        if (targetRoom.Rows > 0)
                        {
                            // The landing point keeps the target's x, lies 14 units below the
                            // caster's y and sits on the monster depth plane.
                            Vector3 endPos = new Vector3(mSplashTarget[i].transform.position.x, mCaster.transform.position.y - 14, -CommonSettings.MonsterPosz);
                            Debug.Log("EndPos:" + endPos + "ONstair" + mSplashTarget[i].monster.MovementAgentComp.IsOnStair);
                            MonsterFly(mSplashTarget[i].gameObject, endPos);
                        }

                    }

                }
            }

            // Hit is entered only after all focus work is done; from here DoHit polls the hit
            // effect.
            GoToStage(AttackStage.Hit);

            if (BattleExpand.Instance.IsOptimization)
            {
                DoShake();
            }

            if (Caster != null)
            {
                // Hides the caster once its blast is done; DoStop does the same if the attack is
                // stopped early.
                Caster.gameObject.SetActive(false);
            }
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            PlayAttackAudio(message);
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            BattleUnit tAttacker = mCaster.GetComponent<BattleUnit>();
            if (null != tAttacker && BattleExpand.Instance.IsOptimization)
            {
                PlayAttackEffect(tAttacker.AttackPoint.transform.position);
            }
        }
    }

    /// <summary>
    /// In Unity a destroyed object compares equal to null, so End follows as soon as the hit effect
    /// destroys itself, or right away if no effect was made.
    /// </summary>
    public override void DoHit(float elapse)
    {
        if (mHitEffectObject == null)
        {
            GoToStage(AttackStage.End);
        }
    }

    public override void DoStop()
    {
        GoToStage(AttackStage.None);
        if (mUndestroyGameObjects != null)
        {
            for (int i = 0; i < mUndestroyGameObjects.Count; i++)
            {
                if (mUndestroyGameObjects[i] != null)
                {
                    GameObject.Destroy(mUndestroyGameObjects[i]);
                }
            }
            mUndestroyGameObjects.Clear();
        }

        if (Caster != null)
        {
            Caster.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Launches one monster on an arc to targetPos by turning off its AIAgent and attaching a newly
    /// set ObjectFly. Objects without an AttackTarget are left as they are.
    /// </summary>
    public void MonsterFly(GameObject monster, Vector3 targetPos)
    {
        AttackTarget aTarget = monster.GetComponent<AttackTarget>();
        Monster mMonster = null;
        if (aTarget != null)
        {
            aTarget.GetComponent<AIAgent>().enabled = false;
            mMonster = aTarget.monster;
        }
        else
        {
            return;
        }
        Vector3 start = monster.transform.position;
        start.z = -CommonSettings.MonsterPosz;
        float flyMinTime = 0.8f;//s
        float flyMaxTime = 1.2f;//s
        float flyMaxWidth = 160f;
        // Random extra rise above the start before the fall, so launched monsters do not move in
        // lockstep.
        float bulge = UnityEngine.Random.Range(5f, 15f);
        Vector3 end = targetPos;
        Vector3 startToTarget = end - start;
        float xyTime = 0;
        if (Mathf.Abs(startToTarget.x) > flyMaxWidth)
        {
            xyTime = flyMaxTime;
        }
        else xyTime = (flyMaxTime - flyMinTime) * Mathf.Abs(startToTarget.x) / flyMaxWidth + flyMinTime;

        // Total fall height from the peak: the vertical span plus the bulge.
        float totalHight = Mathf.Abs(startToTarget.y) + bulge;
        // This is the gravity that lets a rise of bulge plus a fall of totalHight take exactly
        // xyTime, from sqrt(2b/g) + sqrt(2H/g) = T. For example, b = 5, H = 20 and T = 1 give g =
        // 90, a rise of 0.333 and a fall of 0.667.
        float zValue = (2 * bulge + 2 * totalHight + 4 * Mathf.Sqrt(bulge * totalHight)) / (xyTime * xyTime);
        float totalHightTime = Mathf.Sqrt((2 * totalHight) / zValue);
        // Snaps the monster onto the depth plane before the flight begins.
        monster.gameObject.transform.position = start;
        if (monster.GetComponent<ObjectFly>() == null)
        {
            monster.AddComponent<ObjectFly>();
            ObjectFly objFly = monster.GetComponent<ObjectFly>();
            objFly.mBulge = bulge;
            objFly.mTotalHight = totalHight;
            objFly.mTotalHightFlyTime = totalHightTime;
            objFly.mTotalFlyTime = xyTime;
            objFly.mStartToTarget = startToTarget;
            objFly.TargetPoint = end;
            objFly.mFlyingObject = monster;
            objFly.mIgnoreRotate = true;
            objFly.ReachTargetOnce = false;
        }
        else
        {
            // Any existing ObjectFly is replaced, so a monster already in flight starts a new arc
            // from where it is now.
            GameObject.Destroy(monster.gameObject.GetComponent<ObjectFly>());
            ObjectFly objFly = monster.AddComponent<ObjectFly>();
            objFly.mBulge = bulge;
            objFly.mTotalHight = totalHight;
            objFly.mTotalHightFlyTime = totalHightTime;
            objFly.mTotalFlyTime = xyTime;
            objFly.mStartToTarget = startToTarget;
            objFly.TargetPoint = end;
            objFly.mFlyingObject = monster;
            objFly.mIgnoreRotate = true;
            objFly.ReachTargetOnce = false;

        }
    }
}
