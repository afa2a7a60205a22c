/*
 * Drives a building's continuous beam attack. It takes its visuals and timing from a building tech
 * template and deals damage to a single current target. DoStart resolves the template, falling
 * back to template 195. It then finds the laser or voltage child objects and reads the level-up
 * time and three damage multipliers from the flame-thrower settings. While the target stays valid,
 * each DoUpdate fires at it. Tech type 2201 fires in timed pulses, and other types grow the beam
 * and step up the multiplier. When the target is lost, the target list is rebuilt and the beam
 * winds down. Every helper reads and rewrites the same shared state: the beam, glow and hit-effect
 * scale, particle size and active flags.
 */
using UnityEngine;
using System.Collections.Generic;
public class RayContiniousAttakAI : AIAgent
{
    public GameObject HitEffectGow;
    public GameObject HitEffect;
    public GameObject LaserObj;
    public GameObject Laserfx;
    public GameObject Gow;
    /// <summary>
    /// Countdown from the level-up time, lowered each firing frame by CheckTimeAddDamage. Its value
    /// picks the damage multiplier and whether the beam is in its first growth phase or its later
    /// one.
    /// </summary>
    public float DamageChangeTime;
    /// <summary>
    /// Seconds left before the next damage tick. It starts at zero so the first frame with a valid
    /// target can hit at once. It is refilled from AttackSpeed, or from the template's
    /// AttackInterval for tech type 2201.
    /// </summary>
    public float DamageIntervalTime;
	/// <summary>
	/// The one target that TargetValid checks and CastDamage hits. LookForwardTarget overwrites it
	/// with the first entry of AttackTargets.
	/// </summary>
	public AttackTarget mAttackTarget;
    /// <summary>
    /// Pulse clock for tech type 2201, counting down from 1. Between 1 and 0.4 the beam grows,
    /// between 0.35 and -0.5 it fades, and below -0.5 the pulse resets.
    /// </summary>
    public float Tech1LightChangeTime = 1f;
    public float Tech2LightChangeTime = 1f;
    /// <summary>
    /// Lets each 2201 pulse deal damage once. It is cleared after CastDamage and set again when the
    /// pulse resets or the target is lost.
    /// </summary>
    private bool TechDamageSymbol = true;
    /// <summary>
    /// Cap for the hit glow's x scale in both growth helpers.
    /// </summary>
    public float HitEffectGowMax = 1.7f;
    /// <summary>
    /// Per-level minimum and maximum sizes, keyed 1 to 5 by InitLevelRangeDic and always read with
    /// RayLevel.
    /// </summary>
    public Dictionary<int, RayRange> LevelRangeDic = new Dictionary<int, RayRange>();
    /// <summary>
    /// Voltage animator clock. It starts at 0.5, so ShowLightingState plays Attack on the first
    /// firing frame and sets PlayStand about 0.5 s later.
    /// </summary>
    public float LightChangeTime = 0.5f;
    public bool RaySymbol;
    /// <summary>
    /// One-shot guards so each animator call happens once per lighting or closing cycle.
    /// </summary>
    public bool SymbolPlayAttack = true;
    public bool SymbolPlayStand = true;
    /// <summary>
    /// Closing clock used by HideLightingState, reset to 0.4 when the beam is switched off.
    /// </summary>
    public float LightCloseTime = 0.4f;
    public bool SymbolPlayDeath = true;
    private int Fid;
    /// <summary>
    /// Index into LevelRangeDic, taken from the facility model name by CheckLevelOfModel.
    /// </summary>
    private int RayLevel;
    /// <summary>
    /// Copy of the level-up time used to restart DamageChangeTime on a target change or loss.
    /// </summary>
    private float mLevelupTime;
    public TechTemplate TechTemplateForRay;
    Animator TechAnimator;
    /// <summary>
    /// Multiplier applied to physical damage in CastDamage. It is set to one of the three values
    /// below.
    /// </summary>
    public int RateNum = 1; 
    /// <summary>
    /// Multipliers read from the flame-thrower settings in DoStart, for the early, middle and late
    /// part of the countdown.
    /// </summary>
    private int RateNum1;
    private int RateNum2;
    private int RateNum3;

    public override void DoStart()
    {
        // The ranges and level are set up first because later size lookups index LevelRangeDic
        // with RayLevel.
        InitLevelRangeDic();
        CheckLevelOfModel();
        DamageChangeTime = CommonSettings.FlameThrowers.LevelupTime;
        mLevelupTime = CommonSettings.FlameThrowers.LevelupTime; 
        RateNum1 = CommonSettings.FlameThrowers.DamageMultiple1;
        RateNum2 = CommonSettings.FlameThrowers.DamageMultiple2;
        RateNum3 = CommonSettings.FlameThrowers.DamageMultiple3;
        // Zero makes the first frame with a valid target cast damage immediately, because the
        // countdown goes negative at once.
        DamageIntervalTime = 0;
        Fid = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(this.gameObject).FacilityId;
        // Uses template 195 when the facility has no building tech template.
        if (BufferManager.GetInstance().GetBuildingTechTemplate(Fid) == null)
        {
           TechTemplateForRay = TechTemplate.GetTemplate(195);
        }
        else
        {
           TechTemplateForRay= BufferManager.GetInstance().GetBuildingTechTemplate(Fid);
        }
        // Tech type 2203 uses the Voltage children and any other type uses the Laser children. The
        // voltage beam is picked by the template level, so level 2 finds
        // Swinging/Rotation/Voltage2. It is kept active at zero scale and animated through its
        // Animator, and the Gow glow is switched off.
        if (TechTemplateForRay.TechType != 2203)
        {
            HitEffectGow = this.AttackCaster.transform.Find("Laserhitgow").gameObject;
            HitEffect = this.AttackCaster.transform.Find("Laserhit").gameObject;
            Laserfx = this.AttackCaster.transform.Find("Swinging/Rotation/Laserfx").gameObject;
            Gow = this.AttackCaster.transform.Find("Swinging/Rotation/Gow").gameObject;
            LaserObj = this.AttackCaster.transform.Find("Swinging/Rotation/Laser").gameObject;
        }
        else
        {
            HitEffectGow = this.AttackCaster.transform.Find("Voltagegow").gameObject;
            HitEffect = this.AttackCaster.transform.Find("Voltagehit").gameObject;
            Laserfx = this.AttackCaster.transform.Find("Swinging/Rotation/Voltagefx").gameObject;
            Gow = this.AttackCaster.transform.Find("Swinging/Rotation/Gow").gameObject;
            Gow.SetActive(false);
            LaserObj = this.AttackCaster.transform.Find("Swinging/Rotation/Voltage"+TechTemplateForRay.Level.ToString()).gameObject;
            LaserObj.transform.localScale = Vector3.zero;
            LaserObj.SetActive(true);
            TechAnimator = LaserObj.GetComponent<Animator>();
        }
        Vector3 HittPosition = HitEffect.transform.localPosition;
        HitEffect.transform.localPosition = new Vector3(HittPosition.x,HittPosition.y,-400);
    }

    public override void DoUpdate(float elapse)
    {
        // With no attacks or no target slots left, the agent does nothing this frame.
        if (AttackCount <= 0 || TargetCount <= 0)
        {
            return;
        }
        // When ProcessAttackTimes returns true, this frame ends before any targeting.
        if (ProcessAttackTimes("Death1"))
        {
            return;
        }
        if (TargetValid())
        {
            // Pulse mode. Nothing happens while DamageIntervalTime counts down. Once it drops
            // below zero, Tech1LightChangeTime drives a single pulse through grow, damage, fade
            // and reset.
            if (TechTemplateForRay.TechType == 2201)
            {
                if (AttackTargets.Count > 0)
                {
                    // Passing false skips LookForwardTarget's own sizing, because the pulse sets
                    // the beam length and grows the width here.
                    LookForwardTarget(false);
                    DamageIntervalTime -= Time.deltaTime;
                    if (DamageIntervalTime < 0)
                    {
                        Tech1LightChangeTime -= Time.deltaTime;
                        // Beam length follows the 2D distance as z scale distance / 10 * 1.48. A
                        // target 50 units away gives 7.4.
                        float distance = Vector2.Distance(new Vector2(mAttackTarget.transform.position.x, mAttackTarget.transform.position.y), new Vector2(this.transform.position.x, this.transform.position.y));
                        LaserObj.transform.localScale = new Vector3(LaserObj.transform.localScale.x, LaserObj.transform.localScale.y, distance / 10 * 1.48f);
                        Gow.transform.localScale = new Vector3(Gow.transform.localScale.x, Gow.transform.localScale.y, distance / 10 * 1.48f);
                        HitEffect.transform.position = mAttackTarget.transform.position;
                        HitEffectGow.transform.position = HitEffect.transform.position;
                        // Worked pulse: the clock starts at 1, so the first frames fall inside
                        // (0.4, 1) and the beam grows at rate 4. Damage lands once when the clock
                        // reaches 0.85, about 0.15 s in. From 0.35 down to -0.5 the beam shrinks
                        // at rate 3. Below -0.5 the pulse re-arms and waits AttackInterval.
                        if (Tech1LightChangeTime < 1f && Tech1LightChangeTime > 0.4f)
                        {
                            if (TechDamageSymbol && Tech1LightChangeTime <= 0.85)
                            {
                                Debug.Log("Castdamage");
                                CastDamage();
                                TechDamageSymbol = false;
                            }
                            // Objects are switched on only when both are off, because
                            // ShowOrHideObj also zeroes their scales.
                            if (!LaserObj.activeSelf && !Gow.activeSelf)
                            {
                                ShowOrHideObj(true);
                            }
                            LightToBig(4);
                        }
                        if (Tech1LightChangeTime < 0.35f && Tech1LightChangeTime > -0.5f)
                        {
                            ShowEndState(3);
                        }
                        else if (Tech1LightChangeTime < -0.5f)
                        {
                            TechDamageSymbol = true;
                            Tech1LightChangeTime = 1;
                            // The next pulse waits the template's AttackInterval rather than
                            // AttackSpeed.
                            DamageIntervalTime = TechTemplateForRay.AttackInterval;

                        }
                    }
                }
                else 
                {
                    // With an empty list only the targets are refreshed, and the pulse clock keeps
                    // its value.
                    ReSplashTargets();
                }
            }
            else
            {
                // For other tech types, the multiplier and beam size advance on every frame the
                // target is valid, whether or not damage is cast.
                CheckTimeAddDamage();
                DamageIntervalTime -= Time.deltaTime;
                if (AttackTargets.Count > 0)
                {
                    LookForwardTarget();
                    if (TechTemplateForRay.TechType == 2203)
                    {
                        ShowLightingState();
                    }
                }
                else
                {
                    ReSplashTargets();
                    // With no listed targets, the voltage beam also starts its two-step closing.
                    HideLightingState();
                }

               
                // Damage goes to mAttackTarget, which TargetValid has just confirmed. The timer is
                // then refilled from AttackSpeed.
                if (DamageIntervalTime > 0)
                    return;
                CastDamage();
                DamageIntervalTime = AttackSpeed;
            }
        }
        else
        {
            // The target is lost, so the list is emptied before refilling and the refill chooses a
            // fresh first entry.
            AttackTargets.Clear();
            ReSplashTargets();
            if (TechTemplateForRay.TechType == 2201)
            {
                TechDamageSymbol = true;
                Tech1LightChangeTime = 1;
            }
            else
            {
                // ChangeDamageType compares the new first target with mAttackTarget. It must
                // therefore run before mAttackTarget is replaced below.
                ChangeDamageType();
            }
            if (mAttackTargets.Count > 0)
            {
                mAttackTarget = AttackTargets[0];
            }
            // The multiplier countdown restarts here whether or not the target changed.
            DamageChangeTime = mLevelupTime;
            if (TechTemplateForRay.TechType == 2203)
            {
                // For 2203 only the glow shrinks, at double speed. The voltage beam is closed
                // through its animator instead of by scale.
                ShowEndState(2f);
                HideLightingState();
            }
            else 
            {
                ShowEndState();
            }
        }
    }
    /// <summary>
    /// Aims the rotation object at AttackTargets[0], so callers need a non-empty list. The look
    /// direction is the negated XY offset with z zeroed, with the negated caster forward as the up
    /// vector. When showPointEffect is true, it also shows the beam, sizes it to the target
    /// distance and moves the hit effects onto the target.
    /// </summary>
    public void LookForwardTarget(bool showPointEffect = true)
    {
        mAttackTarget = AttackTargets[0];
        GameObject rotationGameObject = this.AttackCaster.RotationGameObject;
        if (rotationGameObject != null)
        {
            Vector3 del = AttackTargets[0].transform.position - rotationGameObject.transform.position;
            del.z = 0;
            Vector3 forward = this.AttackCaster.transform.forward;
            Quaternion quat = Quaternion.LookRotation(-del, -forward);
            rotationGameObject.transform.rotation = quat;
        }
        if (showPointEffect)
        {
            if (TechTemplateForRay.TechType != 2203)
            {
                if (!LaserObj.activeSelf && !Gow.activeSelf)
                {
                    ShowOrHideObj(true);
                }
            }
            else 
            {
                // For 2203 ShowOrHideObj is called every frame. It changes objects only when some
                // active state differs from the request.
                ShowOrHideObj(true);
            }
            float distance = Vector2.Distance(new Vector2(mAttackTarget.transform.position.x, mAttackTarget.transform.position.y), new Vector2(this.transform.position.x, this.transform.position.y));
            if (TechTemplateForRay.TechType != 2203)
            {
                LaserObj.transform.localScale = new Vector3(LaserObj.transform.localScale.x, LaserObj.transform.localScale.y, distance / 10 * 1.48f);
            }
            else
            {
                // Voltage width grows by 0.25 per level above 1, so level 3 gives 1.5. Its length
                // goes on y as distance / 10 * 0.45.
                LaserObj.transform.localScale = new Vector3(1 + (TechTemplateForRay.Level - 1) * 0.25f, distance / 10 * 0.45f, LaserObj.transform.localScale.z);
            }
            Gow.transform.localScale = new Vector3(Gow.transform.localScale.x, Gow.transform.localScale.y, distance / 10 * 1.48f);

            HitEffect.transform.position = mAttackTarget.transform.position;
            HitEffectGow.transform.position = HitEffect.transform.position;
        }
    }
    /// <summary>
    /// Runs on firing frames for tech type 2203. It activates the voltage beam, plays Attack once
    /// LightChangeTime is below 0.5, and sets PlayStand once the clock goes below zero. Setting
    /// PlayStand also arms the Death animation for the next close.
    /// </summary>
    public void ShowLightingState()
    {
        if (!LaserObj.activeSelf)
        {
            LaserObj.SetActive(true); 
        }
        LightChangeTime -= Time.deltaTime;
        if (SymbolPlayAttack && LightChangeTime < 0.5f)
        {
            SymbolPlayAttack = false;
            if (TechAnimator != null)
            {
                TechAnimator.Play("Attack");
            }
        }
        if (LightChangeTime < 0f && SymbolPlayStand)
        {
            SymbolPlayStand = false;
            SymbolPlayDeath = true;
            if (TechAnimator != null)
            {
                TechAnimator.SetBool("PlayStand", true);
            }
        }
    }
    /// <summary>
    /// Closing takes two stages. The first call after lighting only re-arms the lighting flags and
    /// clock, then returns. Later calls run LightCloseTime down from 0.4. Below 0 Death plays once.
    /// Below -1.5, roughly 1.9 s in, the beam is deactivated and the clock returns to 0.4.
    /// </summary>
    public void HideLightingState()
    {
        if (!SymbolPlayAttack || !SymbolPlayStand)
        {
            SymbolPlayAttack = true;
            SymbolPlayStand = true;
            LightChangeTime = 0.5f;
            return;
        }
        LightCloseTime -= Time.deltaTime;
        if (SymbolPlayDeath && LightCloseTime<0f)
        {
            SymbolPlayDeath = false;
            if (TechAnimator != null)
            {
                TechAnimator.Play("Death");
            }
         }
        if (LightCloseTime<-1.5f)
        {
            LaserObj.SetActive(false);
            LightCloseTime = 0.4f;
        }
    }

	/// <summary>
	/// True only when mAttackTarget exists, has health left, is not flagged lost and is within
	/// AttackRange. Whether it is still in AttackTargets is not checked.
	/// </summary>
	public bool TargetValid()
	{
        return (mAttackTarget != null && mAttackTarget.Health > 0.0f && !mAttackTarget.battleUnit.isLostTarget && DistanceFrom(mAttackTarget) <= AttackRange);
	}

    /// <summary>
    /// Removes null, dead, lost or other-room entries. Then, if slots are free, it adds live,
    /// unlost targets within AttackRange up to TargetCount.
    /// </summary>
    public void ReSplashTargets()
    {
        ReduceAttackTargets(target => target == null || target.Health <= 0.0f || !IsInTheSameRoom(target) || target.battleUnit.isLostTarget);
        if (AttackTargets.Count < TargetCount)
        {
            ReplenishAttackTargets(target => target != null
                && target.Health > 0.0f
                && DistanceFrom(target) <= AttackRange
                && !target.battleUnit.isLostTarget
                );
        }
    }

    public void OnDisable()
    {
        ShowOrHideObj(false);
    }
    /// <summary>
    /// Restores the ramp countdown, the first multiplier and the minimum sizes. The null check
    /// skips the size reset while the child objects are not yet assigned.
    /// </summary>
    public void OnEnable()
    {
        DamageChangeTime = CommonSettings.FlameThrowers.LevelupTime;
        if (Gow != null && LaserObj != null && HitEffect != null && HitEffectGow != null)
        {
            Gow.transform.localScale = Vector3.zero;
            LaserObj.transform.localScale = Vector3.zero;
            HitEffect.GetComponent<ParticleSystem>().startSize = LevelRangeDic[RayLevel].LaserHitMinRange;
            HitEffectGow.transform.localScale = Vector3.zero;
        }
        RateNum = RateNum1;
    }

    /// <summary>
    /// Despite its name, a true argument shows the objects. When any object differs from the
    /// request, the hit effects, fx and beam are set to it. Gow is forced off for 2203 and forced
    /// on otherwise. The beam and glow scales are then zeroed so growth restarts from nothing.
    /// </summary>
    public void ShowOrHideObj(bool IsHide)
    {
        if (HitEffect!=null && Laserfx!=null && Gow!=null && LaserObj!=null)
        {
            if (HitEffect.activeSelf != IsHide || HitEffectGow.activeSelf != IsHide || Laserfx.activeSelf != IsHide || HitEffectGow.activeSelf != IsHide || LaserObj.activeSelf != IsHide)
            {
                HitEffect.SetActive(IsHide);
                HitEffectGow.SetActive(IsHide);
                Laserfx.SetActive(IsHide);

                if (TechTemplateForRay.TechType == 2203)
                {
                    if (Gow.activeSelf)
                    {
                        Gow.SetActive(false);
                    }
                }
                else 
                {
                    if (!Gow.activeSelf)
                    {
                        Gow.SetActive(true);
                    }
                    
                }

                LaserObj.SetActive(IsHide);
                Gow.transform.localScale = Vector3.zero;
                LaserObj.transform.localScale = Vector3.zero;
            }
        }
    }
    /// <summary>
    /// Runs each frame while the beam winds down. It hides the hit and fx objects, then reduces the
    /// beam x scale (except for 2203) and the glow x scale by rate per second. Each object is
    /// deactivated once its x reaches zero. A glow at x 1 takes one second at rate 1 and about 0.33
    /// s at rate 3.
    /// </summary>
    public void ShowEndState(float rate = 1f)
    {
        if (HitEffect.activeSelf || Laserfx.activeSelf)
        {
            HitEffect.SetActive(false);
            HitEffectGow.SetActive(false);
            Laserfx.SetActive(false);
        }
        if (TechTemplateForRay.TechType != 2203)
        {
            if (LaserObj.transform.localScale.x > 0)
            {
                LaserObj.transform.localScale = new Vector3(LaserObj.transform.localScale.x - Time.deltaTime * rate, LaserObj.transform.localScale.y, LaserObj.transform.localScale.z);
            }
            else if (LaserObj.activeSelf)
            {
                LaserObj.SetActive(false);
            }
        }
        if (Gow.transform.localScale.x > 0)
        {
            Gow.transform.localScale = new Vector3(Gow.transform.localScale.x - Time.deltaTime * rate, Gow.transform.localScale.y, Gow.transform.localScale.z);
        }
        else if (Gow.activeSelf)
        {
            Gow.SetActive(false);
        }
    }

    /// <summary>
    /// The multiplier follows the remaining countdown. With a level-up time of 4, values above 2
    /// give RateNum1, values from 2 down to just above 0 give RateNum2, and 0 or less gives
    /// RateNum3. During the first 0.4 s the glow and laser grow linearly toward their minimum
    /// range, then LightChangeToBig takes over. Once the countdown passes zero, sizes stop
    /// changing.
    /// </summary>
    public void CheckTimeAddDamage()
    {
        DamageChangeTime -= Time.deltaTime;

        if (DamageChangeTime > CommonSettings.FlameThrowers.LevelupTime / 2)
            RateNum = RateNum1;
        else if (DamageChangeTime <= CommonSettings.FlameThrowers.LevelupTime / 2 && DamageChangeTime > 0)
            RateNum = RateNum2;
        else
            RateNum = RateNum3;

        if (DamageChangeTime > 0)
        {
            if (DamageChangeTime > CommonSettings.FlameThrowers.LevelupTime - 0.4f)
            {
                Gow.transform.localScale = new Vector3(Gow.transform.localScale.x + LevelRangeDic[RayLevel].GowMinRange * Time.deltaTime / 0.4f, Gow.transform.localScale.y, Gow.transform.localScale.z);

                if (TechTemplateForRay.TechType == 2203)
                {
                    LaserObj.transform.localScale = new Vector3(1f+(TechTemplateForRay.Level-1)*0.25f, LaserObj.transform.localScale.y, LaserObj.transform.localScale.z);
                }
                else 
                {
                    LaserObj.transform.localScale = new Vector3(LaserObj.transform.localScale.x + LevelRangeDic[RayLevel].LaserMinRange * Time.deltaTime / 0.4f, LaserObj.transform.localScale.y, LaserObj.transform.localScale.z);
                }
                
            }
            else
            {
                LightChangeToBig();
            } 
        }
    }
    /// <summary>
    /// Rates are set so each size goes from zero to its cap over the level-up time minus 0.4 s.
    /// With a glow cap of 1 and a level-up time of 4, the glow gains 1/3.6 per second. Each value
    /// grows only while below its cap, so it can pass the cap by one frame's step.
    /// </summary>
    public void LightChangeToBig(float rate = 1f)
    {
        if (Gow.transform.localScale.x < LevelRangeDic[RayLevel].GowMaxRange)
            Gow.transform.localScale = new Vector3(Gow.transform.localScale.x + LevelRangeDic[RayLevel].GowMaxRange * Time.deltaTime / (CommonSettings.FlameThrowers.LevelupTime - 0.4f), Gow.transform.localScale.y, Gow.transform.localScale.z);
        if (TechTemplateForRay.TechType != 2203)
        {
            if (LaserObj.transform.localScale.x < LevelRangeDic[RayLevel].LaserMaxRange)
                LaserObj.transform.localScale = new Vector3(LaserObj.transform.localScale.x + LevelRangeDic[RayLevel].LaserMaxRange * Time.deltaTime / (CommonSettings.FlameThrowers.LevelupTime - 0.4f), LaserObj.transform.localScale.y, LaserObj.transform.localScale.z);
        }
        else 
        {
            LaserObj.transform.localScale = new Vector3(1f+(TechTemplateForRay.Level-1)*0.25f, LaserObj.transform.localScale.y, LaserObj.transform.localScale.z);
        }
        if (HitEffect.GetComponent<ParticleSystem>().startSize < LevelRangeDic[RayLevel].LaserHitMaxRange)
            HitEffect.GetComponent<ParticleSystem>().startSize = HitEffect.GetComponent<ParticleSystem>().startSize + LevelRangeDic[RayLevel].LaserHitMaxRange * Time.deltaTime / (CommonSettings.FlameThrowers.LevelupTime - 0.4f);
        if (HitEffectGow.transform.localScale.x < HitEffectGowMax)
        {
            // The hit glow grows equally on x and y to keep its shape.
            float a = (HitEffectGowMax) * Time.deltaTime / (CommonSettings.FlameThrowers.LevelupTime - 0.4f) ;
            HitEffectGow.transform.localScale = new Vector3(HitEffectGow.transform.localScale.x + a, HitEffectGow.transform.localScale.y + a, HitEffectGow.transform.localScale.z);
        }
    }
    /// <summary>
    /// Uses the same caps as LightChangeToBig but adds a fixed rate per second. The 2201 pulse uses
    /// rate 4, so a glow capped at 1 fills in 0.25 s.
    /// </summary>
    public void LightToBig(float rate)
    {
        if (Gow.transform.localScale.x < LevelRangeDic[RayLevel].GowMaxRange)
            Gow.transform.localScale = new Vector3(Gow.transform.localScale.x + rate * Time.deltaTime, Gow.transform.localScale.y, Gow.transform.localScale.z);
        if (TechTemplateForRay.TechType == 2203)
        {
            LaserObj.transform.localScale = new Vector3(1 + (TechTemplateForRay.Level - 1) * 0.25f, LaserObj.transform.localScale.y, LaserObj.transform.localScale.z);
        }
        else if (LaserObj.transform.localScale.x < LevelRangeDic[RayLevel].LaserMaxRange)
            LaserObj.transform.localScale = new Vector3(LaserObj.transform.localScale.x + rate * Time.deltaTime, LaserObj.transform.localScale.y, LaserObj.transform.localScale.z);
        if (HitEffect.GetComponent<ParticleSystem>().startSize < LevelRangeDic[RayLevel].LaserHitMaxRange)
            HitEffect.GetComponent<ParticleSystem>().startSize = HitEffect.GetComponent<ParticleSystem>().startSize + rate * Time.deltaTime;
        if (HitEffectGow.transform.localScale.x < HitEffectGowMax)
        {
            float a = rate * Time.deltaTime;
            HitEffectGow.transform.localScale = new Vector3(HitEffectGow.transform.localScale.x + a, HitEffectGow.transform.localScale.y + a, HitEffectGow.transform.localScale.z);
        }
    }
    /// <summary>
    /// Resets the ramp only on a target switch. When the first listed target differs from
    /// mAttackTarget, the countdown, multiplier and glow, beam and hit sizes return to their start
    /// values.
    /// </summary>
    public void ChangeDamageType()
    {
        if (AttackTargets.Count > 0 && mAttackTarget != AttackTargets[0])
        {
            DamageChangeTime = mLevelupTime;
            Gow.transform.localScale = Vector3.zero;
            LaserObj.transform.localScale = Vector3.zero;
            HitEffect.GetComponent<ParticleSystem>().startSize = LevelRangeDic[RayLevel].LaserHitMinRange;
            HitEffectGow.transform.localScale = Vector3.zero;
            RateNum = RateNum1;
        }
    }

    /// <summary>
    /// Builds one Damage from the caster's physical and magical values and multiplies only the
    /// physical part by RateNum. RateNum is forced to RateNum1 for 2201 and 2203. The damage then
    /// goes to mAttackTarget. A monster whose MonsterAbilityReduceDamage returns true takes
    /// nothing, and the reflection step is skipped.
    /// </summary>
    void CastDamage()
    {
        Damage d = new Damage();
        d.PhysicalDamage = this.AttackCaster.PhysicalDamage;
        d.MagicalDamage = this.AttackCaster.MagicalDamage;
        d.DeathAnim = "Death1";
        d.DamageCaster = this.AttackCaster;
        if(TechTemplateForRay.TechType == 2201 || TechTemplateForRay.TechType == 2203)
        {
            RateNum = RateNum1;
        }
        d.PhysicalDamage = d.PhysicalDamage * RateNum;
        if (mAttackTarget.battleUnit.Type == BattleUnitType.Monster)
        {
            if (mAttackTarget.MonsterAbilityReduceDamage(mAttackTarget.monster))
            {
                return;
            }
            mAttackTarget.CastDamage(d);
        }
        else
        {
            mAttackTarget.CastDamage(d);
        }

        //受击反弹伤害
        if (AiBattleUnit.HostAttackTarget && mAttackTarget != null && mAttackTarget.battleUnit.Type == BattleUnitType.Monster && mAttackTarget.battleUnit.isUseTech)
        {
            // Reflection is passed the already multiplied physical damage together with the
            // monster's side and type.
            BufferManager.GetInstance().BearFightBack(mAttackTarget.battleUnit.Side, d.PhysicalDamage, mAttackTarget.monster.Template.MonsterType, AiBattleUnit.HostAttackTarget);
        }
    }
    /// <summary>
    /// Parses semicolon-separated groups of six comma-separated floats, in RayRange field order,
    /// into keys 1 to 5. A second call would throw on the duplicate keys.
    /// </summary>
    public void InitLevelRangeDic()
    {
        string levelRangeString = "0.3,1,0.2,0.77,2,5;0.3,1,0.2,0.77,2,5;0.3,1,0.2,0.77,2,5;0.3,1,0.2,0.77,2,5;0.3,1,0.2,0.77,2,5";
        string[] Range = levelRangeString.Split(new char[] { ';' });
        for (int i = 0; i < Range.Length; i++)
        {
            string[] values = Range[i].Split(new char[] { ',' });
            RayRange ray = new RayRange();
            ray.GowMinRange = CommonSettings.ToFloat(values[0]);
            ray.GowMaxRange = CommonSettings.ToFloat(values[1]);
            ray.LaserMinRange = CommonSettings.ToFloat(values[2]);
            ray.LaserMaxRange = CommonSettings.ToFloat(values[3]);
            ray.LaserHitMinRange = CommonSettings.ToFloat(values[4]);
            ray.LaserHitMaxRange = CommonSettings.ToFloat(values[5]);
            LevelRangeDic.Add(i+1, ray);
        }
    }
    /// <summary>
    /// Takes the first of the digits 1 to 4 found in the facility's model name, tested in that
    /// order, and falls back to 5. A name containing both 2 and 3 gives level 2.
    /// </summary>
    public void CheckLevelOfModel()
    {
        string ModelString = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(this.gameObject).FacilityTemplate.Model;
        if (ModelString.Contains("1"))
        {
            RayLevel = 1;
        }
        else if (ModelString.Contains("2"))
        {
            RayLevel = 2;
        }
        else if (ModelString.Contains("3"))
        {
            RayLevel = 3;
        }
        else if (ModelString.Contains("4"))
        {
            RayLevel = 4;
        }
        else
        {
            RayLevel = 5;
        }
    }
    
}
/// <summary>
/// Size limits for one ray level: glow x scale, beam x scale and hit particle start size.
/// </summary>
public class RayRange
{
    public float GowMinRange;
    public float GowMaxRange;

    public float LaserMinRange;
    public float LaserMaxRange;

    public float LaserHitMinRange;
    public float LaserHitMaxRange;

}
