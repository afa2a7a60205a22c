/*
 * Drives a building's rolling-stone attack through its stages. The caster's attack animation runs
 * once, and its focus event spawns a stone effect that flies in a straight line to a landing point
 * in the caster's room. From there the stone rolls on under a MovementAgent. While rolling, each
 * nearby target is damaged once, and kill and frozen hooks go to BufferManager for the caster's
 * facility. When the fire tech is active, a burning-room unit is spawned each time the stone's
 * room changes. The attack moves to End when the stone stops moving, and DoStop destroys the
 * stone.
 */
using UnityEngine;
using System.Collections.Generic;
class RollingStoneAttack : AttackObject
{
    protected GameObject mHitEffectObject;
    /// <summary>
    /// Guards the one-time hiding of the caster's "Stone" child at the end of DoFly; Start sets it
    /// back to true.
    /// </summary>
    private bool DoOnceSymbol = true;
    private bool DoAttackOnce = true;
    private int mMaxHitNum;
    private float mHurtRadius;
    private MovementAgent mStoneMovementAgent;
    private Room mStartRollingRoom;
    private Vector3 mStoneStartPoint;
    protected GameObject mFlyingEffect;
    /// <summary>
    /// Targets already hit by this roll. A target stays in the list, so overlapping splash checks
    /// in later frames never damage it twice.
    /// </summary>
    private List<AttackTarget> mHurtTargets;
    /// <summary>
    /// Straight-line launch from the caster's attack point to the landing point. DoFly sets it to
    /// null once it arrives, which switches the stone to rolling.
    /// </summary>
    private LineFlyAgent mFlyAgent;

    /// <summary>
    /// Room where the last fire unit was spawned. It starts null, so the first IsChangeRoom call
    /// that finds a room spawns one there.
    /// </summary>
    private Room BeforeRoom;

    private  Room CurrentRoom;

    /// <summary>
    /// Objects owned by this attack, destroyed by DoStop; the stone effect is added here when it is
    /// created.
    /// </summary>
    protected List<GameObject> mUndestroyGameObjects;
    /// <summary>
    /// Facility id of the caster, looked up once in Start and used as the key for the BufferManager
    /// tech lookups.
    /// </summary>
    private int Fid;

    public RollingStoneAttack(AttackCaster caster, AttackTarget target)
        : base(caster, target)
    {
    }

    public override void Start()
    {
        base.Start();
        mHurtTargets = new List<AttackTarget>();
        mUndestroyGameObjects = new List<GameObject>();
        AttackParam = Template.AttackParamTable;
        // The radius is read as an integer parameter and widened to float; DoFly searches within
        // this radius plus 3.
        mHurtRadius = AttackParam.Int("HurtRadius");
        mStoneMovementAgent = null;
        GoToStage(AttackStage.BeforeReady);
        mHitEffectObject = null;
        // The caster must map to a facility of the current town here, because the tech template
        // lookups need this id.
        Fid = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId;
        DoOnceSymbol = true;
    }

    /// <summary>
    /// Finds the room under the stone. When it differs from BeforeRoom, it spawns a burning effect
    /// there, records the room and returns true; otherwise it returns false. The effect sits 5 left
    /// of and 7 below the room centre at z 0. It gets a building BattleUnit from facility template
    /// 276 in the room's cell. It also gets a RollingStoneFireAI whose lifetime, interval and
    /// damage come from the facility's building tech template, with the rest taken from template
    /// 276.
    /// </summary>
    private bool IsChangeRoom()
    {
        CurrentRoom = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(mFlyingEffect.transform.position);
        if (BeforeRoom != CurrentRoom)
        {
            GameObject InstanceEffect = GameApp.InstantiatePrefab("Effect/Prefabs/Tech/Weapon_29_Bfx");
            InstanceEffect.gameObject.transform.position = new Vector3(CurrentRoom.PointCenter.x - 5, CurrentRoom.PointCenter.y-7);
            Animator InstanceEffectAni = InstanceEffect.GetComponent<Animator>();
            InstanceEffectAni.Play("Attack1");
            BeforeRoom = CurrentRoom;
            FacilityTemplate template = FacilityTemplate.GetTemplate(276);
            BattleUnit unit = InstanceEffect.AddComponent<BattleUnit>();
            unit.Type = BattleUnitType.Building;
            unit.Group = BattleUnitGroup.Land;
            unit.Side = BattleUnitSide.None;
            unit.TemplateId = template.TemplateID;
            unit.SpeciesId = template.Type;
            unit.PosC = CurrentRoom.Columns;
            unit.PosR = CurrentRoom.Rows;
            RollingStoneFireAI ai = InstanceEffect.AddComponent<RollingStoneFireAI>();
            ai.AiLifeTime = BufferManager.GetInstance().GetBuildingTechTemplate(Fid).Duration;
            ai.AttackInterval = BufferManager.GetInstance().GetBuildingTechTemplate(Fid).AttackInterval;
            ai.Damage = BufferManager.GetInstance().GetBuildingTechTemplate(Fid).Dot;
            ai.room = CurrentRoom;
            ai.AiBattleUnit = unit;
            ai.AttackTimes = template.NumberOfAttacks;
            ai.AttackCount = template.NumberOfBullet;
            ai.TargetGroup = template.TargetType;
            ai.TargetCount = template.NumberOfTarget;
            ai.AlertRange = template.Range;
            ai.AttackRange = template.Range;
            ai.CloseRange = template.CloseRange;
            ai.AttackSpeed = template.Reload;
            ai.AttackFavor = template.AttackFavorList;
            ai.AttackAvers = template.AttackAversList;
            ai.HiddenInBattle = !template.CanBeSeen;
            ai.NeedBeDestroyed = !template.CanBeKeep;
            // Registering the effect with BattleExpand hands its destruction to that list, since
            // it is not added to mUndestroyGameObjects.
            BattleExpand.Instance.needDestoryObj.Add(InstanceEffect);
            DoAttackOnce = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Plays the caster's attack animation once and subscribes AnimFocusEvent. Without an
    /// AnimationController the stage stays BeforeReady, since the stone is only launched from the
    /// animation's focus event.
    /// </summary>
    public override void BeforeReady(float elapse)
    {
        PlayAttackAnim(mCaster.animation, WrapMode.Once, true);
        AnimationController anim = Caster.gameObject.GetComponent<AnimationController>();
        if (null == anim)
        {
            return;
        }
        anim.OnAnimEvent = AnimFocusEvent;
        GoToStage(AttackStage.Ready);  
    }

    public override void DoReady(float elapse)
    {
    }

    /// <summary>
    /// Handles the caster's animation events by message prefix. A focus event while Ready launches
    /// the stone. Its bullet model comes from the tech attack template when the facility has a
    /// building tech template, otherwise from this attack's template. Audio events play sound.
    /// Effect events play the attack effect only when BattleExpand optimisation is on.
    /// </summary>
    public void AnimFocusEvent(AnimationState anim, string message)
    {
        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
            if (Stage == AttackStage.Ready)
            {
                BattleUnit unit = Caster.gameObject.GetComponent<BattleUnit>();
                if (null == unit)
                {
                    return;
                }
                if (BufferManager.GetInstance().GetBuildingTechTemplate(Fid) != null)
                {
                    techUseTemplate = AttackTemplate.GetTemplate(BufferManager.GetInstance().GetBuildingTechTemplate(Fid).AttackID);
                }

                if (techUseTemplate != null)
                {
                    mFlyingEffect = CreateSelfPlayEffect(techUseTemplate.BulletModel);
                }
                else
                {
                    mFlyingEffect = CreateSelfPlayEffect(Template.BulletModel);
                }
                

                if (null == mFlyingEffect)
                { 
                    // 这个不该发生，因为哪怕美术攻击特效丢失的情况下也会加载一个默认GameObject
                    // 如果意外啦，就临时生成一个飞行物体出来，保证逻辑走下去
                    mFlyingEffect = new GameObject("Invisible bullet");   
                }

                Vector3 flyStart = unit.AttackPoint.transform.position;
                // Both ends of the flight are pinned to z -350, so the line flight stays in one
                // depth plane.
                flyStart.z = -350;
                mFlyingEffect.transform.position = flyStart;
                mStartRollingRoom = GetMoveTowardRoom(unit);
                mStoneMovementAgent = mFlyingEffect.AddComponent<MovementAgent>();
                // The landing point is where StandAt with the caster room's rows, columns and 75
                // puts the stone; rolling starts from there.
                Vector3 flyEndPoint = mStoneMovementAgent.StandAt(mStartRollingRoom.Rows, mStartRollingRoom.Columns, 75);
                flyEndPoint.z = -350;
                // The flight uses StartSpeed and StartAcceleration from the attack parameters,
                // with no rotation applied to the stone.
                mFlyAgent = new LineFlyAgent(Time.time, flyStart, flyEndPoint, AttackParam.Float("StartSpeed"), AttackParam.Float("StartAcceleration"), mFlyingEffect, ERotationType.None, null);
                mUndestroyGameObjects.Add(mFlyingEffect);
                // Moving to Fly makes any later focus event a no-op, so only one stone is launched
                // per attack.
                GoToStage(AttackStage.Fly);
            }
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            PlayAttackAudio(message);
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            BattleUnit unit = Caster.gameObject.GetComponent<BattleUnit>();
            if (null != unit && BattleExpand.Instance.IsOptimization)
            {
                PlayAttackEffect(unit.AttackPoint.transform.position);
            }
        }
    }

    /// <summary>
    /// Returns the room at the unit's own row and column in both stair branches. When PosR is above
    /// 0 it first reads Stairs[PosR - 1], so a stair entry must exist for that row.
    /// </summary>
    public Room GetMoveTowardRoom(BattleUnit battleUnit)
    {
        if (battleUnit.PosR > 0)
        {
            Stair stair = GameApp.GameWorld.CurrentTown.Stairs[battleUnit.PosR - 1];
            if (stair.LocationColumns <= battleUnit.PosC)
            {
                return GameApp.GameWorld.CurrentTown.GetRoomByLocation(battleUnit.PosR, battleUnit.PosC);
            }
            else
            {
                return GameApp.GameWorld.CurrentTown.GetRoomByLocation(battleUnit.PosR, battleUnit.PosC);
            }
        }
        else
        {
            return GameApp.GameWorld.CurrentTown.GetRoomByLocation(battleUnit.PosR, battleUnit.PosC);
        }
    }
   
   
    /// <summary>
    /// Per-frame update of the stone. While the line flight is under way it only advances that and
    /// returns. On arrival it starts the MovementAgent roll with MaxRollingNum and Speed and drops
    /// the flight agent, so this switch happens once. While rolling it may spawn fire rooms and
    /// damages new targets near the stone. It goes to End as soon as the stone stops moving.
    /// </summary>
    public override void DoFly(float elapse)
    {
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
           
            // After a voluntary quit the caster's physical damage is zeroed before any hit below
            // is dealt.
            Caster.PhysicalDamage = 0;
        }
        
        if (mFlyAgent != null)
        {
            if (!mFlyAgent.ReachTarget)
            {
                mFlyAgent.DoFly(elapse);
                return;
            }
            else
            { 
                // Rolling starts from the landing point; BaseSpeed is set right after StartMove.
                mStoneMovementAgent.StartMove(0, 0, AttackParam.Int("MaxRollingNum"), 0);
                mStoneMovementAgent.BaseSpeed = AttackParam.Float("Speed");
                mFlyAgent = null;
            }
        }

        // The fire tech is checked every frame, so a fire unit appears each time the stone's room
        // changes while the tech is active.
        if (BufferManager.GetInstance().RollingStoneFire(Fid))
        {
            IsChangeRoom();
        }
        if (mStoneMovementAgent.IsMoving == false)
        {
            GoToStage(AttackStage.End);
            return;
        }
        else
        {
            // The search radius is mHurtRadius plus 3 around the stone's x and y; for example,
            // HurtRadius 4 gives 7.
            List<AttackTarget> targets = SelectSplashTargets((Vector2)mFlyingEffect.transform.position, mHurtRadius + 3);
            if (null != targets)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    // The caster itself is excluded, and a target is recorded before damage, so it
                    // is hit only once per roll.
                    if (!mHurtTargets.Contains(targets[i]) && targets[i] != mCaster)
                    {
                        mHurtTargets.Add(targets[i]);
                        Vector3 pointToDamage = Vector3.zero;
                        // The damage point sits one unit off the target on the side the stone
                        // comes from. Rolling left, a target at x 10 is hit at x 11; otherwise it
                        // is hit at x 9, always with z 0.
                        if (mStoneMovementAgent.orientation == MovementAgent.Orientation.oTowardLeft)
                        {
                            pointToDamage = new Vector3(targets[i].transform.position.x + 1f,
                                                        targets[i].transform.position.y,
                                                        0);
                        }
                        else
                        {
                            pointToDamage = new Vector3(targets[i].transform.position.x - 1f,
                                                        targets[i].transform.position.y,
                                                        0);
                        }
                        Debug.Log("Template.DamageRadius" + Template.DamageRadius);
                        if (Caster != null)
                        {
                            // The facility id is looked up again from the caster rather than taken
                            // from the Fid field, and the kill hook runs before damage is dealt.
                            int Fid = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId;
                            BufferManager.GetInstance().RollingStoneKill(Fid, targets[i]);
                        }

                        if (targets[i].battleUnit.Type == BattleUnitType.Monster)
                        {
                            // When mTarget.MonsterAbilityReduceDamage returns true for this
                            // monster, no damage is dealt, but the kill and frozen hooks around it
                            // still run.
                            if (mTarget.MonsterAbilityReduceDamage(targets[i].monster))
                            {
                            }
                            else
                            {
                               
                                DamageOnSplashTargets(pointToDamage, Template.DamageRadius, 0f, targets[i]);
                            }
                        }
                        else
                        {
                            DamageOnSplashTargets(pointToDamage, Template.DamageRadius, 0f, targets[i]);
                        }

                        if (Caster != null)
                        {
                            int Fid = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId;
                            // The frozen hook runs after damage for every new target, including
                            // those that took no damage.
                            BufferManager.GetInstance().RollingStoneFrozen(Fid, targets[i]);
                        }

                        if (null != mCaster)
                        {
                            BattleUnit unit = mCaster.GetComponent<BattleUnit>();
                            if (unit.Type == BattleUnitType.Monster)
                            {
                                // The hit effect type follows whether the caster is a monster or a
                                // facility. It is created at the stone's position and replaced on
                                // each new hit, so only the last one is kept.
                                mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, Template.HitEffect, mFlyingEffect.transform.position, unit);
                            }
                            else
                            {
                                mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, Template.HitEffect, mFlyingEffect.transform.position, unit);
                            }
                        }

                        if (null != mHitEffectObject)
                        {
                            Vector3 vec3 = mHitEffectObject.transform.position;
                            // The hit effect is moved to z -360, a different depth from the
                            // stone's -350 plane.
                            vec3.z = -360;
                            mHitEffectObject.transform.position = vec3;
                        }

                        if (mHurtTargets.Count == mMaxHitNum)
                        {
                            GoToStage(AttackStage.BeforeEnd);
                            Object.Destroy(mFlyingEffect);
                            mFlyingEffect = null;
                            return;
                        }
                    }
                }
            }
        }
        PlayCasterLoopWhenNothingPlay(BattleUnitAction.Death1);

        if (Caster != null)
        {
            // This is only reached while the stone is rolling. For a RollingStone building, the
            // caster's "Stone" child is then hidden, once per attack.
            EBuildingType type = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityTemplate.BuildType;
            if (type == EBuildingType.RollingStone)
            {
                if (XUtility.FindGameObjectInChildrenRecursively(Caster.gameObject, "Stone") != null)
                {
                    if (DoOnceSymbol)
                    {
                        XUtility.FindGameObjectInChildrenRecursively(Caster.gameObject, "Stone").gameObject.SetActive(false);
                        DoOnceSymbol = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the attack until the last hit effect is no longer active; with no hit effect it goes
    /// to End at once.
    /// </summary>
    public override void BeforeStop()
    {
        if (null != mHitEffectObject)
        {
            if (!mHitEffectObject.activeSelf)
            {
                GoToStage(AttackStage.End);
            }
        }
        else
        {
            GoToStage(AttackStage.End);
        }
    }

    /// <summary>
    /// Resets the stage and destroys the kept objects, skipping ones already destroyed or null. It
    /// then leaves the caster on its Death1 loop when nothing else plays.
    /// </summary>
    public override void DoStop()
    {
        GoToStage(AttackStage.None);

        if (null != mUndestroyGameObjects)
        {
            foreach (GameObject obj in mUndestroyGameObjects)
            {
                if (null != obj)
                {
                    Object.Destroy(obj);
                }
            }
            mUndestroyGameObjects.Clear();
        }
        PlayCasterLoopWhenNothingPlay(BattleUnitAction.Death1);
    }
}
