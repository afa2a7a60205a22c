/*
 * Shared base for concrete attacks: it holds a stage value that subclasses move through the
 * virtual Start, Before and Do hooks, which DoStop resets to None, plus the helpers those hooks
 * call. Most target lookups forward to the caster's AIAgent component, while the vector and range
 * selectors scan Monster.Instances directly. Damage is built from the caster and Template, passed
 * through BufferManager adjustments, and applied with a push from HitForceOnTarget before
 * CastDamage. Effects and audio are played in order from Template lists, using per-instance
 * counters that advance on each call. Template must be assigned before any damage, effect, audio,
 * shake or radius helper runs, because those helpers read it without a null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for any attack behavour, including long rang attacking and short range attacking .
/// </summary>
public class AttackObject
{
    #region Fields
    public XTable Attribute = null;
	
    /// <summary>
    /// Attack data read by the helpers below: DamageRadius, Force, splash damage values, Buff and
    /// SplashBuff, DeathAnim, the Effects and Audios lists, and ShakeID.
    /// </summary>
    public AttackTemplate Template = null;
    public AttackTemplate techUseTemplate = null;
    public XTable AttackParam = null;
	
    /// <summary>
    /// Separator used by PickRandomName, so a value such as "a,b,c" yields three candidates.
    /// </summary>
    protected const char msNamesSplitor = ',';

    /// <summary>
    /// Set only by the constructor; supplies base damage values and the AIAgent that most splash
    /// lookups forward to.
    /// </summary>
    protected AttackCaster mCaster = null;
	
    /// <summary>
    /// Can be null; the damage helpers check it for null before reading it as the primary target.
    /// </summary>
    protected AttackTarget mTarget = null;
	
    /// <summary>
    /// Current playing audio index, to identify the current playing audio clips.
    /// </summary>
    private int mCurrentPlayingAudioIndex = -1;

    /// <summary>
    /// Current playing effect index, to identify the current playing effect prefab.
    /// </summary>
    private int mCurrentPlayingEffectIndex = -1;

    /// <summary>
    /// Current attack stage.
    /// </summary>
    private AttackStage mStage = AttackStage.None;
    #endregion

    /// <summary>
    /// Constructor,sets the caster and target.
    /// </summary>
    /// <param name="caster">The caster of this attack.</param>
    /// <param name="target">The target of this attack.</param>
    public AttackObject(AttackCaster caster, AttackTarget target) {
        mStage = AttackStage.None;
        mCaster = caster;
        mTarget = target;

        // Both counters start at -1 because PlayAttackEffect and PlayAttackAudio increment before
        // reading, so the first call reads entry 0.
        mCurrentPlayingAudioIndex = -1;
        mCurrentPlayingEffectIndex = -1;
    }

    /// <summary>
    /// Gets the attack state.
    /// </summary>
    public AttackStage Stage {
        get {
            return mStage;
        }
    }

    /// <summary>
    /// Gets the attack caster, actually, this attack behavior belongs to.
    /// </summary>
    public AttackCaster Caster {
        get {
            return mCaster;
        }
    }

    /// <summary>
    /// Gets the attack target if needed. Some special skill does not need an actual target. 
    /// </summary>
    public AttackTarget Target {
        get {
            return mTarget;
        }
    }
    #region Virtual method
    /// <summary>
    /// The lifecycle hooks are empty here; subclasses override the ones they need and call
    /// GoToStage to move between stages.
    /// </summary>
    public virtual void Start() {
    }

    public virtual void BeforeReady(float elapse) {
    }

    public virtual void DoReady(float elapse) {
    }

    public virtual void BeforeFly(float elapse) {
    }

    public virtual void DoFly(float elapse) {
    }

    public virtual void BeforeHit(float elapse) {
    }

    public virtual void DoHit(float elapse) {
    }

    public virtual void BeforeStop() {
    }

    public virtual void DoStop() {		
        // This is the only hook with default behaviour; an override that does not call the base
        // leaves the stage unchanged.
        GoToStage(AttackStage.None);
    }
    #endregion

    /// <summary>
    /// Going to the new attack stage.
    /// </summary>
    /// <param name="stage">New attack stage.</param>
    public void GoToStage(AttackStage stage) {
        // Only stores the value, with no validation or callbacks; whatever drives the hooks reads
        // Stage to decide which one to call next.
        mStage = stage;
    }

    /// <summary>
    /// Lookups targets of the splash damage range of this attack with the template radius.
    /// </summary>
    /// <returns>
    /// Targets of attack splash range. Null if no target found.
    /// </returns>
    public List<AttackTarget> SelectSplashTargets(Vector2 pos) 
	{
        // Uses the template's DamageRadius as the circle radius, so Template must already be set.
        return SelectSplashTargets(pos, Template.DamageRadius);
    }

    /// <summary>
    /// Passes all three values unchanged to the caster's AIAgent and returns null when there is no
    /// agent, so callers must handle null as well as an empty list.
    /// </summary>
    public List<AttackTarget> SelectSplashTargets(float p, float range, int R)
    {
        AIAgent agent = mCaster.GetComponent<AIAgent>();
        if (agent != null)
        {
            return agent.SelectSplashTargets(p,range,R);
        }

        return null;
    }

    /// <summary>
    /// Two-point variant that forwards to the AIAgent in the same way and returns null without one.
    /// </summary>
    public List<AttackTarget> SelectSplashTargets(Vector2 p1, Vector2 p2, float range) {
        AIAgent agent = mCaster.GetComponent<AIAgent>();
        if (agent != null) {
            return agent.SelectSplashTargets(p1, p2, range);
        }

        return null;
    }

    /// <summary>
    /// Lookups targets of the splash damage range of this attack with the given range.
    /// </summary>
    /// <param name="range">Attack range.</param>
    /// <returns>
    /// Targets of attack splash range. Null if no target found.
    /// </returns>
    public List<AttackTarget> SelectSplashTargets(Vector2 pos, float range)
    {
        // Unlike the other forwarding overloads, this one accepts a null caster and returns null.
        if (mCaster != null)
        {
            AIAgent agent = mCaster.GetComponent<AIAgent>();
            if (agent != null)
            {
                return agent.SelectSplashTargets(pos, range);
            }
        }
        return null;
    }

    /// <summary>
    /// Grid-cell variant: forwards row and column to the AIAgent, or returns null without one.
    /// </summary>
    public List<AttackTarget> SelectSplashTargets(int row, int col) {
        AIAgent agent = mCaster.GetComponent<AIAgent>();
        if (agent != null) {
            return agent.SelectSplashTargets(row, col);
        }

        return null;
    }

    /// <summary>
    /// Combines a circle with a grid cell; the filtering is done by the AIAgent.
    /// </summary>
    public List<AttackTarget> SelectSplashTargets(Vector2 p, float range, int row, int col) {
        AIAgent agent = mCaster.GetComponent<AIAgent>();
        if (agent != null) {
            return agent.SelectSplashTargets(p, range, row, col);
        }

        return null;
    }

    /// <summary>
    /// Lookups targets of a certain angle region.
    /// </summary>
    /// <param name="pos1">echo target postion.</param>
    /// <param name="pos2">final target postion.</param>
    /// <param name="angle">maximum angle between the target direction and the given direction.</param>
    /// <returns>Targets inside the angle region.</returns>
    public List<AttackTarget> SelectVectorToVectorTargets(Vector2 pos1, Vector2 pos2, float angle)
    {
        // Selects SideB monsters whose direction from pos1 lies within angle degrees of the pos1
        // to pos2 direction, using a strict less-than. With pos1 (0,0), pos2 (10,0) and angle 30,
        // a monster at (5,2) is about 21.8 degrees off and is taken, while one at (0,5) is 90
        // degrees off and is not. The result is an empty list, never null, when nothing matches.
        List<AttackTarget> selectedTargets = new List<AttackTarget>();
        Vector2 vec1 = pos2 - pos1;
        for (int i=0;i< Monster.Instances.Count;i++)
        {
            if(Monster.Instances[i].BattleUnitComp.Side == BattleUnitSide.SideB)
            {
                Vector2 vec2 = (Vector2)Monster.Instances[i].transform.position - pos1;
                float tempAngle = Vector2.Angle(vec1, vec2);
                if(tempAngle<angle)
                {
                    selectedTargets.Add(Monster.Instances[i].AttackTargetComp);
                }
            }
        }
        return selectedTargets;
    }

    /// <summary>
    /// Plays the attack animation.
    /// </summary>
    /// <param name='animation'>
    /// animation target.
    /// </param>
    public void PlayAttackAnim(Animation animation, WrapMode mode = WrapMode.Once, bool isCrossFade = true)
    {
        // The animation's GameObject must carry a BattleUnit, because its Type is read without a
        // null check.
        List<string> names = new List<string>();
        if (animation.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            names.Add("Attack1");
            names.Add("Attack2");
        }
        else
        {
            names.Add("Attack1");
        }
        if(names.Count > 0)
        {
            int index;
            // Monsters choose between two clips. Random.Range over floats includes both ends, so
            // rd <= 0.7 gives Attack1 about 70 percent of the time and Attack2 otherwise; other
            // unit types always play Attack1.
            if (names.Count > 1)
            {
                float rd = UnityEngine.Random.Range(0f, 1f);
                if (rd <= 0.7f)
                {
                    index = 0;
                }
                else
                {
                    index = 1;
                }
            }
            else
            {
                index = 0;
            }
            if (isCrossFade)
            {
                animation.CrossFade(names[index]);
            }
            else
            {
                animation.Play(names[index]);
            }
            // The wrap mode is set after the clip has started, so it applies to the animation
            // component as a whole.
            animation.wrapMode = mode;
        }
    }

    /// <summary>
    /// Same selection as PlayAttackAnim with the same 70/30 split, but it uses the Attack3 and
    /// Attack4 clip names.
    /// </summary>
    public void PlayAttackTechAnim(Animation animation, WrapMode mode = WrapMode.Once, bool isCrossFade = true)
    {
        List<string> names = new List<string>();
        if (animation.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            names.Add("Attack3");
            names.Add("Attack4");
        }
        else
        {
            names.Add("Attack3");
        }

        if (names.Count > 0)
        {
            int index;
            if (names.Count > 1)
            {
                float rd = UnityEngine.Random.Range(0f, 1f);
                if (rd <= 0.7f)
                {
                    index = 0;
                }
                else
                {
                    index = 1;
                }
            }
            else
            {
                index = 0;
            }
            if (isCrossFade)
            {
                animation.CrossFade(names[index]);
            }
            else
            {
                animation.Play(names[index]);
            }
            animation.wrapMode = mode;
        }
    }

    /// <summary>
    /// Plays the caster stand when nothing play.
    /// </summary>
    public void PlayCasterStandWhenNothingPlay()
    {
        // Plays the Stand action as a looping crossfade through PlayCasterLoopWhenNothingPlay.
        this.PlayCasterLoopWhenNothingPlay(BattleUnitAction.Stand);
    }

    public void PlayCasterLoopWhenNothingPlay(BattleUnitAction battleUnitAction)
    {
        // Does nothing when the caster fails IsValidCasterBattleUnit, for example when its host
        // attack target has no health left.
        if (this.IsValidCasterBattleUnit(mCaster))
        {
            // The clip name is the enum value's ToString, so every BattleUnitAction used here
            // needs a clip with exactly that name.
            mCaster.animation.CrossFade(battleUnitAction.ToString());
            mCaster.animation.wrapMode = WrapMode.Loop;
        }
    }

    /// <summary>
    ///  Picks a random sound name form given named string separated by ','.
    /// </summary>
    /// <returns>Sound name.</returns>
    /// <param name="names">Names.</param>
    public string PickRandomName(string names) {
        // Splits on the comma and picks one part at random. The integer Random.Range excludes its
        // upper bound, so "a,b" gives index 0 or 1. A string with no comma comes back whole,
        // spaces around parts are not trimmed, and a null string throws.
        string[] nameArray = names.Split(msNamesSplitor);
        return nameArray[UnityEngine.Random.Range(0, nameArray.Length)];
    }
    #region Play effects
    /// <summary>
    /// Creates the self play effect.
    /// </summary>
    /// <returns>
    /// Self play effect. null if could not load the effect.
    /// </returns>
    /// <param name='effectName'>
    /// Effect name.
    /// </param>
    public GameObject CreateSelfPlayEffect(string effectName)
    {
        // The name may be a comma list, from which one prefab under Effect/Prefabs is chosen at
        // random.
        GameObject effectObject = GameApp.InstantiatePrefab("Effect/Prefabs", PickRandomName(effectName));
        return effectObject;
    }

    protected GameObject CreateSelfPlayEffect(EEffectType et, string effectName, Vector3 position, BattleUnit bu) {
        // The z of the given position is always replaced, so callers control only x and y.
        position.z = -360;
        GameObject effectObject = EffectControl.Instance.CreatSpecialEffect(et, effectName, position, bu);

		
        // Mirrors the x scale only for the effect named PharaohBullet1 when a monster caster faces
        // left. This check also reads the caster's BattleUnit and MovementAgent directly.
        if (effectObject != null && Caster.GetComponent<BattleUnit>().Type== BattleUnitType.Monster && Caster.GetComponent<MovementAgent>().orientation==OrientationState.Left && effectName == "PharaohBullet1")
        {
            effectObject.transform.localScale = new Vector3(-effectObject.transform.localScale.x, effectObject.transform.localScale.y,
                effectObject.transform.localScale.z);
        }
	
        // When EffectControl returns nothing, a placeholder object that AutoDestroy removes after
        // a 0.1 delay is created instead, so callers always get a non-null object to position.
        if (effectObject==null)
        {
            effectObject = new GameObject("Invisible Hit");
            AutoDestroy autoDestroy= effectObject.AddComponent<AutoDestroy>();
            autoDestroy.DelayTime = 0.1f;
        }

        effectObject.transform.position = position;
        // Effects that carry an AnimationController with an AutoPlayClip also play that clip's
        // name as a sound.
        AnimationController ac = effectObject.gameObject.GetComponent<AnimationController>();
        if (ac != null && ac.AutoPlayClip != null)
        {
            GameApp.PlaySound(ac.AutoPlayClip.name);
        }

        return effectObject;
    }
    #endregion

    #region Valid  attack  and caster battle unit judgement
    /// <summary>
    /// Validates if the attack target if valid.
    /// </summary>
    /// <returns><c>true</c> 
    /// if the target is alive and belongs to a battle unit.
    /// <c>false</c> Other.</returns>
    /// <param name="target">Target.</param>
    public bool IsValidTargetBattleUnit(AttackTarget target) {
        // A target with health of exactly 0 already counts as invalid, as does one without a
        // BattleUnit.
        if (target == null || target.Health <= 0)
        {
            return false;
        }
        BattleUnit cb = target.gameObject.GetComponent<BattleUnit>();
        if (null == cb)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Validates if the attack caster if valid.
    /// </summary>
    /// <returns><c>true</c> 
    /// if current caster is with a living battle unit.
    /// <c>false</c> Other.</returns>
    /// <param name="caster">Caster.</param>
    public bool IsValidCasterBattleUnit(AttackCaster caster) {
        if (caster == null)
        {
            return false;
        }
        // A caster is valid when it exists and has a BattleUnit; a null HostAttackTarget still
        // passes, and only a host target with health at or below 0 fails.
        BattleUnit cb = caster.gameObject.GetComponent<BattleUnit>();
        if (null == cb)
        {
            return false;
        }
        if (cb.HostAttackTarget != null && cb.HostAttackTarget.Health <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Validates if the attack is invalid and goto the given state if the attack is invalid.
    /// </summary>
    /// <returns><c>true</c> 
    /// if the caster or the target is invalid.
    /// <c>false</c> Other.</returns>
    /// <param name="stage">Attack stage.</param>
    public virtual bool IsInvalidAttackObjectGotoStage(AttackStage stage) {
        // The caster is checked before the target. On either failure the attack moves to the stage
        // the caller passes and returns true, so a hook can stop at once.
        if (!IsValidCasterBattleUnit(mCaster))
        {
            this.GoToStage(stage);
            return true;
        }
        if (!IsValidTargetBattleUnit(mTarget))
        {
            this.GoToStage(stage);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Variant for attacks that do not need a target: only the caster is checked.
    /// </summary>
    public virtual bool IsInvalidCasterGotoStage(AttackStage stage)
    {
        if (!IsValidCasterBattleUnit(mCaster))
        {
            this.GoToStage(stage);
            return true;
        }
        return false;
    }
    #endregion

    #region Damage
    /// <summary>
    /// Locates a random bullet target point on the target.
    /// </summary>
    /// <returns>Bullet target point</returns>
    /// <param name="target">Attack</param>
    protected virtual Vector3 LocateBulletTargetPoint(AttackTarget target) {
        // Returns Vector3.zero for a target that fails validation, so callers cannot tell that
        // case from a real point at the origin.
        if (!IsValidTargetBattleUnit(target))
        {
            return Vector3.zero;
        }

        var cb = target.gameObject.GetComponent<BattleUnit>();
		
        if (null == cb)
        {
            return target.transform.position;
        }
       
        // The x coordinate is random between the left-top and right-bottom markers of the target's
        // BattleUnit.
        float x = UnityEngine.Random.Range(cb.LeftTopPoint.transform.position.x, cb.RightBottomPoint.transform.position.x);
		
        float y;
		
        // Only a hero caster whose HeroType is Mummy uses a fixed height 3 above the bottom
        // marker; every other caster gets a random height. With markers at (2,10) and (6,0), x
        // falls in 2 to 6, and y falls in 0 to 10, or is 3 for the Mummy case.
        if (mCaster.GetComponent<Monster>() != null && mCaster.GetComponent<Monster>().Template.IsItHero)
		
        {
            if (mCaster.GetComponent<Monster>().Template.HeroType == EHeroType.Mummy)
		
            {
                y = cb.RightBottomPoint.transform.position.y + 3F;
		
            }
			
            else
			
            {
                y = UnityEngine.Random.Range(cb.RightBottomPoint.transform.position.y, cb.LeftTopPoint.transform.position.y);
            }
        }
		
        else
        {
            y = UnityEngine.Random.Range(cb.RightBottomPoint.transform.position.y, cb.LeftTopPoint.transform.position.y);
        }
        // Bullet points use z -350, which differs from the -360 forced on effects in
        // CreateSelfPlayEffect.
        Vector3 bulletPosition = new Vector3(x, y, -350);   
		
        return bulletPosition;
    }
	
    /// <summary>
    /// Locates the bullet target point at the target position.
    /// </summary>
    /// <returns>Bullet target point</returns>
    /// <param name="target">Attack</param>
    protected virtual Vector3 ArrowLineAttack(AttackTarget target) {
        // Aims at the target's own position instead of a random point inside its bounds, and also
        // returns Vector3.zero for an invalid target.
        if (!IsValidTargetBattleUnit(target))
        {
            return Vector3.zero;
        }
        var cb = target.gameObject.GetComponent<BattleUnit>();
        if (null == cb)
        {
            return target.transform.position;
        }

        float x = target.transform.position.x;
        float y = target.transform.position.y;

        Vector3 bulletPosition = new Vector3(x, y, -350);

        return bulletPosition;
    }

    public Vector3 MoreBulletTargetPos(AttackTarget target, int bulletIndex) {
        // The target is not validated here; it must have a BattleUnit and a battleUnit grid
        // position.
        var cb = target.gameObject.GetComponent<BattleUnit>();

        float x = UnityEngine.Random.Range(cb.LeftTopPoint.transform.position.x, cb.RightBottomPoint.transform.position.x);
        float y;

        // The height comes from the centre of the room at the target's row and column, or from
        // room (0,1) when that cell has no room.
        if (GameApp.GameWorld.CurrentTown.GetRoomByLocation(target.battleUnit.PosR, target.battleUnit.PosC) != null)
        {
            y = GameApp.GameWorld.CurrentTown.GetRoomByLocation(target.battleUnit.PosR, target.battleUnit.PosC).PointCenter.y;
        }
        else
        {
            y = GameApp.GameWorld.CurrentTown.GetRoomByLocation(0, 1).PointCenter.y;
        }

        // x1 is the right-hand limit: with 8 columns it is 8 * 10 - 25 = 55. A target at x <= 25
        // uses base x 0, one at x >= 55 uses base x 30, and any other uses its random x minus 25.
        // All three lower y by 5.
        float x1 = GameApp.GameWorld.CurrentTown.ColumnsNumber * 10f - 25f;

        if (target.transform.position.x <= 25f)
        {
            return GetPos(new Vector3(0f, y - 5f, -350), bulletIndex);
        }
        else if (target.transform.position.x >= x1)
        {
            return GetPos(new Vector3((x1 - 25f), y - 5f, -350), bulletIndex);
        }
        else
        {
            return GetPos(new Vector3((x - 25f), y - 5f, -350), bulletIndex);
        }
    }

    public Vector3 GetPos(Vector3 startpos, int bulletIndex) {
        // Spreads bullets 10 apart along x starting 5 to the left, so index 0 gives -5, index 1
        // gives +5 and index 2 gives +15.
        return new Vector3(startpos.x + bulletIndex * 10f - 5f, startpos.y, startpos.z);
    }

    /// <summary>
    /// Hits Force on target.
    /// </summary>
    public virtual void HitForceOnTarget(AttackTarget target, Vector2 hitForceOriginPoint) {
        if (!IsValidTargetBattleUnit(target))
        {
            return;
        }
        ESpecifyDirection direction = ESpecifyDirection.None;
        BattleUnit bu = target.GetComponent<BattleUnit>();
        if (bu == null)
        {
            return;
        }
        // Plant targets are pushed only horizontally; all other groups keep None and are pushed
        // along the line from the origin point to the target.
        if (bu.Group == BattleUnitGroup.Plant)
        {
            direction = ESpecifyDirection.Horizontal;
        }
        Vector2 vec = Vector2.zero;
        switch (direction)
        {
            case ESpecifyDirection.None:
            case ESpecifyDirection.LeftHand:
            case ESpecifyDirection.RightHand:
                vec = target.transform.position - new Vector3(hitForceOriginPoint.x, hitForceOriginPoint.y, 0);
                break;
            case ESpecifyDirection.Horizontal:
                // Using the target's own y makes the vertical component zero, so the push is
                // horizontal only.
                vec = target.transform.position - new Vector3(hitForceOriginPoint.x, target.transform.position.y, 0);
                break;
            case ESpecifyDirection.Vertical:
                vec = new Vector2(0, 1);
                break;

        }
		
        // Only force greater than the target's weight moves it. With Force 5 and Weight 2, the
        // target moves 3 units directly away. When the target sits exactly on the origin point,
        // the normalized vector is zero and it does not move.
        float realForce = Template.Force - target.Weight;
        if (realForce > 0)
        {
            Vector2 distance = vec.normalized * realForce * 1f;
            // The transform is moved directly, with no physics, so the push takes effect at once.
            target.transform.position += new Vector3(distance.x, distance.y, 0);
        }
    }

    /// <summary>
    /// Does the hit damage from the caster to the target.
    /// </summary>
    /// <param name='target'>
    /// Damage target.
    /// </param>
    /// <param name='hitForceOriginPoint'>
    /// The hit force origin point.
    /// </param>
    protected void DamageOnTarget(AttackTarget target, Vector2 hitForceOriginPoint, AttackCaster Caster = null, bool isHaveSplashDamage = false, float percent = 1) {
        // The caster's damage is scaled by percent, e.g. 0.5 for half damage. The optional Caster
        // parameter hides the property; the body uses this.Caster through the property.
        if (!IsValidTargetBattleUnit(target)) {
            return;
        }
        Damage newDamage = new Damage();
        newDamage.PhysicalDamage = mCaster.PhysicalDamage * percent;
        newDamage.MagicalDamage = mCaster.MagicalDamage * percent;
        newDamage.DeathAnim = Template.DeathAnim;
        newDamage.DamageCaster = mCaster;
        // Flat splash values from the template are added after the percent scaling, so 40 * 0.5 +
        // 10 gives 30. The reduction that follows depends on the primary mTarget using tech, not
        // on the target passed in.
        if (isHaveSplashDamage) {
            newDamage.PhysicalDamage += Template.SplashPhysicalDamage;
            newDamage.MagicalDamage += Template.SplashMagicDamage;
            if (mTarget != null && mTarget.battleUnit.Type == BattleUnitType.Monster && mTarget.battleUnit.isUseTech)
            {
                newDamage.PhysicalDamage = BufferManager.GetInstance().GnollRangeHurtDown(mTarget.battleUnit.Side, newDamage.PhysicalDamage, mTarget.monster.Template.MonsterType);
            }
        }

        //Special HeroMonster
        Monster hero = this.Caster.GetComponent<Monster>();
        // The hero chain runs only for a Monster caster with positive physical damage. Each
        // BufferManager call takes the previous result, so reordering these calls changes the
        // final value.
        if (hero != null && newDamage.PhysicalDamage>0)
        {
            if (hero.Template.IsItHero)
            {
                newDamage.PhysicalDamage = BufferManager.GetInstance().HeroHelthToPhysicDamage(this.Caster.GetComponent<Monster>(), newDamage.PhysicalDamage);
                newDamage.PhysicalDamage = BufferManager.GetInstance().DoubleDamage(hero, newDamage.PhysicalDamage);
                newDamage.PhysicalDamage = BufferManager.GetInstance().HelthToDamage(hero, newDamage.PhysicalDamage);
                newDamage.PhysicalDamage = BufferManager.GetInstance().IncreaseHeroDamage(hero, newDamage.PhysicalDamage);
                newDamage.PhysicalDamage = BufferManager.GetInstance().NextHitDamageReturn(hero, newDamage.PhysicalDamage);
                if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
                {
                    newDamage.PhysicalDamage = BufferManager.GetInstance().GetBuildingDamageAddPercent(hero, newDamage.PhysicalDamage);
                }
            }
            if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
            {
                // A building target must map to a Facility, because its template is read without a
                // null check.
                Facility fac = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject);
                if(fac.FacilityTemplate.BuildType == EBuildingType.GoldMine || fac.FacilityTemplate.BuildType == EBuildingType.MeatMine
                    || fac.FacilityTemplate.BuildType == EBuildingType.GoldStorage || fac.FacilityTemplate.BuildType == EBuildingType.MeatStorage
                    || fac.FacilityTemplate.BuildType == EBuildingType.Palace) {
                    if (hero.BattleUnitComp.isUseTech) {
                        // The damage is truncated to int before being passed on, so 12.7 enters
                        // the adjustment as 12.
                        newDamage.PhysicalDamage = BufferManager.GetInstance().GoblinDamageResUp(target.battleUnit.Side,(int) newDamage.PhysicalDamage, hero.Template.MonsterType);
                    }
                }
            }
        }

        // The push is applied before CastDamage, so the target has already moved when the damage
        // lands.
        this.HitForceOnTarget(target, hitForceOriginPoint);
        target.CastDamage(newDamage, false, false);
    }

    protected void SlowDown(AttackTarget target) {
        // Adds whatever Template.Buff holds to the target; any null handling is left to AddBuff.
        GameApp.GameWorld.AddBuff(target.gameObject, Template.Buff);
    }

    /// <summary>
    /// Does the hit damage from the caster to other targets in the splash damage range of this attack.
    /// </summary>
    /// <param name='hitForceOriginPoint'>
    /// The hit force origin point.
    /// </param>
    protected void DamageOnSplashTargets(Vector3 hitForceOriginPoint, float radius, float AoeDamage = 0.0f, AttackTarget target = null, Room toRoom = null) {

        // A non-positive radius deals nothing, even when an explicit target is given. This early
        // return also skips the SplashDamagePercent reset at the end.
        if (radius <= 0) {
            return;
        }
		
        List<AttackTarget> targets = new List<AttackTarget>();
        // An explicit target is the only one hit. Otherwise a room, when given, selects targets
        // through the AIAgent; failing that, a circle of radius around the origin point is used,
        // with its z dropped.
        if (target == null)
        {
            if (toRoom == null)
            {
                targets = this.SelectSplashTargets(hitForceOriginPoint, radius);
            }
            else
            {
                targets = Caster.GetComponent<AIAgent>().SelectSplashTargets(toRoom);
            }
        }
        else
        {
            targets.Add(target);
        }
        // A null result from either lookup means no agent was found, and nothing is damaged.
        if (targets == null) {
            return;
        }
        for (int i = 0; i < targets.Count; i++) {
            if (IsValidTargetBattleUnit(targets[i]))
            {
                // The splash buff is added before the damage is worked out, for every target that
                // passes validation.
                GameApp.GameWorld.AddBuff(targets[i].gameObject, Template.SplashBuff);


                Damage newDamage = new Damage();
                
                // CommonSettings.SplashDamagePercent acts as a shared switch. At zero, the
                // template's flat splash values are used; any other value gives the caster
                // Monster's template Damage times that percent, so 80 * 0.25 = 20 physical. The
                // caster must then have a Monster component.
                if (CommonSettings.SplashDamagePercent == 0)
                {
                    if (mCaster.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
                    {
                        TechTemplate BuildTech = BufferManager.GetInstance().GetBuildingTechTemplate(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityId);
                        if (BuildTech != null)
                        {
                            // With building tech, the splash value and both tech bonuses are
                            // added, so 30 + 5 + 10 gives 45.
                            newDamage.PhysicalDamage = Template.SplashPhysicalDamage + BuildTech.AddDamage + BuildTech.AddAOEDamage;
                            newDamage.MagicalDamage = Template.SplashMagicDamage;
                        }
                        else
                        {
                            newDamage.PhysicalDamage = Template.SplashPhysicalDamage;
                            newDamage.MagicalDamage = Template.SplashMagicDamage;
                        }
                    }
                    else
                    {
                        newDamage.PhysicalDamage = Template.SplashPhysicalDamage;
                        newDamage.MagicalDamage = Template.SplashMagicDamage;
                    }
                }
                else
                {
                    newDamage.PhysicalDamage = mCaster.GetComponent<Monster>().Template.Damage * CommonSettings.SplashDamagePercent;
                }

                // AoeDamage is a flat amount added to every target's physical damage; the default
                // of 0 adds nothing.
                if (AoeDamage != 0)
                {
                    newDamage.PhysicalDamage += AoeDamage;
                }
                newDamage.DeathAnim = Template.DeathAnim;
                newDamage.DamageCaster = mCaster;
                this.HitForceOnTarget(targets[i], hitForceOriginPoint);

                // The reduction depends on the primary mTarget being a hero monster, and it is
                // then applied to every splash target alike.
                if (mTarget != null && mTarget.GetComponent<BattleUnit>().Type == BattleUnitType.Monster && mTarget.GetComponent<Monster>().Template.IsItHero)
                {
                    newDamage.PhysicalDamage = BufferManager.GetInstance().IgnoreSomeSplashDamage(mTarget.GetComponent<Monster>(), newDamage.PhysicalDamage);
                }

                if (Caster != null && Caster.gameObject.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
                {
                    // A building caster first multiplies by 1 plus its short-damage percent, so 45
                    // becomes 54 at 0.2. Adjustments based on the target's maximum health and lost
                    // health follow in that order, and then a possible stun.
                    newDamage.PhysicalDamage *= 1 + BufferManager.GetInstance().GetDamageAddPercent(EObjectType.Building, (int)ESpecialAbilityEnum.ShortDamage);
                    newDamage.PhysicalDamage = BufferManager.GetInstance().KnifeHpMaxPercentDamage(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId, newDamage.PhysicalDamage, targets[i].HealthMax);
                    newDamage.PhysicalDamage = BufferManager.GetInstance().KnifeLostHpPercentDamage(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId, newDamage.PhysicalDamage, targets[i].HealthMax - targets[i].Health);
                    BufferManager.GetInstance().KnifeStunTarget(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId, targets[i]);
                }
				
                // Uses the side and monster type of the primary mTarget, not of targets[i].
                if (mTarget != null && mTarget.battleUnit.Type == BattleUnitType.Monster)
                {
                    newDamage.PhysicalDamage = BufferManager.GetInstance().GnollRangeHurtDown(mTarget.battleUnit.Side, newDamage.PhysicalDamage, mTarget.monster.Template.MonsterType);
                }
                targets[i].CastDamage(newDamage, false, false);


                // After the damage, a building caster whose facility enables the follow-up gives
                // each hit target a CanNotBeCure LifeTimeBuff lasting the tech's Duration, by
                // adding a new component on every hit.
                if (Caster.gameObject.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
                {
                    if (BufferManager.GetInstance().CannonFollowAttack(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId))
                    {
                        TechTemplate BuildTech = BufferManager.GetInstance().GetBuildingTechTemplate(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId);
                        targets[i].gameObject.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.CanNotBeCure, BuildTech.Duration, targets[i]);
                    }
                }
            }			
        }
        // Resets the switch after the loop, so any caller that wants percent-based splash must set
        // it again right before each call.
        CommonSettings.SplashDamagePercent = 0;
    }

    /// <summary>
    /// Plays the attack effect.
    /// </summary>
    /// <param name='position'>
    /// Effect position.
    /// </param>
    protected GameObject PlayAttackEffect(Vector3 position)
    {
        // Each call moves to the next template effect. Once the counter passes the end of the
        // list, the method returns null and creates nothing.
        mCurrentPlayingEffectIndex++;
        string effect = string.Empty;
        if (mCurrentPlayingEffectIndex < Template.Effects.Count)
        {
            effect = Template.Effects[mCurrentPlayingEffectIndex];
        }
        BattleUnit bu = mCaster.GetComponent<BattleUnit>();
        if (effect != string.Empty)
        {
            // Monster casters use the MonsterAttack effect type, and every other caster type uses
            // FacilityAttack.
            if (bu.Type == BattleUnitType.Monster)
            {
                return CreateSelfPlayEffect(EEffectType.MonsterAttack, effect, position, bu);
            }
            else
            {
                return CreateSelfPlayEffect(EEffectType.FacilityAttack, effect, position, bu);
            }
        }
        return null;
    }

    /// <summary>
    /// Plays the attack audio.
    /// </summary>
    /// <param name='message'>
    /// Play message.
    /// </param>
    protected void PlayAttackAudio(string message) {
        // Works the same way as the effect counter: each call consumes one entry, calls past the
        // end play nothing, and an entry can be a comma list that PickRandomName picks from.
        mCurrentPlayingAudioIndex++;
        if (mCurrentPlayingAudioIndex >= Template.Audios.Count) {
            return;
        }

        string audioName = PickRandomName(Template.Audios[mCurrentPlayingAudioIndex]);

        if (!string.IsNullOrEmpty(audioName))
        {
            GameApp.PlaySound(audioName);
        }
    }

    public void DoShake()
    {
        // A ShakeID of 0 means no shake. Otherwise an XShake is added to the camera and takes its
        // time, range, frequency and damping from that shake level.
        if (Template.ShakeID != 0)
        {
            ShakeInfo.shakeInfo.CameraObj.AddComponent<XShake>();
            XShake xs = ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>();
            xs.TimeLength = ShakeInfo.GetShakeLevelInfo(Template.ShakeID).TimeLength;
            xs.ShakeRange = ShakeInfo.GetShakeLevelInfo(Template.ShakeID).ShakeRange;
            xs.Frequency = ShakeInfo.GetShakeLevelInfo(Template.ShakeID).Frequency;
            xs.Damping = ShakeInfo.GetShakeLevelInfo(Template.ShakeID).Damping;
        }
    }
    #endregion

    public List<AttackTarget> SelectRangeTargets(float range, BattleUnit side)
    {
        List<AttackTarget> targets = new List<AttackTarget>();
        foreach (Monster elem in Monster.Instances)
        {
            // Takes only monsters on the other side in the same row and in a column directly next
            // to the given unit. A unit at row 2, column 3 picks enemies at (2,2) and (2,4), but
            // not enemies in its own cell.
            if (side.Side != elem.BattleUnitComp.Side && side.PosR == elem.BattleUnitComp.PosR)
            {
                if (elem.BattleUnitComp.PosC == (side.PosC + 1) || elem.BattleUnitComp.PosC == (side.PosC - 1))
                {
                    targets.Add(elem.AttackTargetComp);
                }
            }
        }
        return targets;
    }

    public List<AttackTarget> SelectRangeTargets(Vector2 center, float range) {
        List<AttackTarget> targets = new List<AttackTarget>();
        for (int i = 0; i < Monster.Instances.Count; i++) {
            // Takes SideB monsters strictly closer than range to the centre, with z ignored by the
            // Vector2 conversion. The result is an empty list, never null, when none match.
            if (Monster.Instances[i].BattleUnitComp.Side == BattleUnitSide.SideB
                && Vector2.Distance(center, Monster.Instances[i].transform.position) < range) {
                targets.Add(Monster.Instances[i].AttackTargetComp);
            }
        }
        return targets;
    }
}
