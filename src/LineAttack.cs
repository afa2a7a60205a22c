/*
 * Runs one straight-line ranged attack through the AttackObject stage machine. Start records the
 * caster's position and enters BeforeReady, which turns the caster toward the target, starts the
 * normal or tech attack animation and hooks the animation event callback before moving to Ready.
 * When the animation's focus event fires during Ready, AnimFocusEvent picks a bullet model from
 * the base or tech template, triggers launch-time buffs, and fires either one bullet through
 * NormalFly or up to three self-driven ObjectLineFly bullets. DoFly moves the LineFlyAgent each
 * frame and, on arrival, applies direct, splash, line and tech damage plus fight-back buffs.
 * BeforeHit then swaps the bullet for a hit effect, DoHit ends the attack once that effect is
 * gone, and DoStop destroys the tracked bullet objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LineAttack : AttackObject
{
    /// <summary>
    /// The bullet object for the single-bullet path. It is either a self-playing effect or an empty
    /// "Invisible bullet" made in NormalFly, and BeforeHit sets it back to null.
    /// </summary>
    protected UnityEngine.GameObject mFlyingEffect;       // 飞行特效对象
    /// <summary>
    /// Only created in BeforeHit when BattleExpand optimization is on. DoHit ends the attack as
    /// soon as this is null, so when no effect is made the attack ends on the first DoHit.
    /// </summary>
    protected UnityEngine.GameObject mHitEffectObject;    // 击中地面特效对象
    /// <summary>
    /// Only NormalFly sets this, right before entering Fly. DoFly and BeforeHit dereference it
    /// without a null check.
    /// </summary>
    protected LineFlyAgent mFlyAgent;                   // 飞行代理
    /// <summary>
    /// The caster's position at Start. Every DamageOnTarget call uses it as the origin, so damage
    /// is measured from where the caster stood when the attack began, not from where it is at
    /// impact.
    /// </summary>
    private Vector3 AttackOriginPoint;

    /// <summary>
    /// Set only when the caster building has ArrowLineAttack. It stops the short-distance hiding in
    /// NormalFly, keeps the bullet alive in BeforeHit and switches DoFly to the line-damage branch.
    /// </summary>
    protected bool mIsShowBullet;
    /// <summary>
    /// Reset to 1 in BeforeReady and overwritten from a building tech template's Percent. In DoFly
    /// it scales only the extra targets hit along the arrow line.
    /// </summary>
    protected float mDamagePercent;
    /// <summary>
    /// Holds objects that DoStop must destroy. NormalFly adds its bullet here. Bullets from
    /// MagicRoomMoreBulletFly are never added.
    /// </summary>
    protected List<GameObject> mUndestroyGameObjects;

    protected float FlyTime = 0;

    public LineAttack(AttackCaster caster, AttackTarget target)
        : base(caster, target)
    {
    }

    public override void Start()
    {
        base.Start();
        mUndestroyGameObjects = new List<GameObject>();
        // Captured once, before any movement, for use as the damage origin.
        AttackOriginPoint = mCaster.transform.position;
        // NormalFly and MagicRoomMoreBulletFly read Speed, Acceleration and EffectRoatation from
        // this table.
        AttackParam = Template.AttackParamTable;
        GoToStage(AttackStage.BeforeReady);
    }

    /// <summary>
    /// Runs until the caster's AnimationController is found. It orients the caster, starts the
    /// attack animation and then waits in Ready for the focus event.
    /// </summary>
    public override void BeforeReady(float elapse)
    {
        // An invalid attack object is sent straight to End, and nothing below runs.
        if (IsInvalidAttackObjectGotoStage(AttackStage.End))
        {
            return;
        }

		// Per-attack flags are reset here because AnimFocusEvent only ever raises them.
		mIsShowBullet=false;
        mDamagePercent = 1f;

        MovementAgent Agent = mCaster.GetComponent<MovementAgent>();
        if (Agent != null)
        {
            // Faces the caster by comparing x only. For example, a caster at x = 10 and a target
            // at x = 4 gives Left. The same orientation later chooses the splash column and flips
            // the hit effect.
            Agent.orientation = mCaster.transform.position.x > mTarget.transform.position.x ? MovementAgent.Orientation.Left : MovementAgent.Orientation.Right;
        }
        
        // 锁定目标
        GameObject RotationObj = XUtility.FindGameObjectInChildrenRecursively(mCaster.gameObject, "Rotation");
        if (RotationObj != null)
        {
            // Aims the "Rotation" child at the target in the XY plane. Zeroing z keeps the aim 2D,
            // and the negated caster forward is used as the up axis.
            Vector3 toTarget = Target.transform.position - RotationObj.transform.position;
            toTarget.z = 0;
            Vector3 forward = Caster.transform.forward;
            RotationObj.transform.rotation = Quaternion.LookRotation(toTarget, -forward); 
        }

        // Without a host target or battle unit, no attack animation is started, but the controller
        // hook below still runs.
        if(Caster.HostAttackTarget!=null &&Caster.HostAttackTarget.battleUnit!=null ){

            if(Caster.HostAttackTarget.battleUnit.Type==BattleUnitType.Monster){
                // Monsters whose side has the WitchBigBullet or WitchRangeDamage buff for their
                // type play the tech animation. Every other case plays the normal one.
                if(BufferManager.GetInstance().WitchBigBullet(Caster.HostAttackTarget.battleUnit.Side,Caster.GetComponent<Monster>().Template.MonsterType )||BufferManager.GetInstance().WitchRangeDamage(Caster.HostAttackTarget.battleUnit.Side,Caster.GetComponent<Monster>().Template.MonsterType)){
                    PlayAttackTechAnim(mCaster.animation,WrapMode.Once,true);
                }else{
                    PlayAttackAnim(mCaster.animation, WrapMode.Once, true);
                }
            }else{
                PlayAttackAnim(mCaster.animation, WrapMode.Once, true);
            }
        }
        AnimationController ctrl = mCaster.gameObject.GetComponent<AnimationController>();
        // With no controller, the method returns before Ready, so no animation event can ever
        // launch a bullet.
        if (null==ctrl)
        {
            return;
        }
        // Plain assignment, so this replaces any handler already on the controller.
        ctrl.OnAnimEvent = AnimFocusEvent;

        // Ready does nothing by itself. The launch waits for the AnimFocus event in
        // AnimFocusEvent.
        GoToStage(AttackStage.Ready);
    }

    /// <summary>
    /// The animation event callback. It dispatches on the message prefix: AnimFocus launches the
    /// bullet, AnimAudio plays a sound and AnimEffect plays the attack effect.
    /// </summary>
    public virtual void AnimFocusEvent(AnimationState anim, string message)
    {
        if (IsInvalidAttackObjectGotoStage(AttackStage.End))
        {
            return;
        }

        // 锁定目标
        GameObject RotationObj = XUtility.FindGameObjectInChildrenRecursively(mCaster.gameObject, "Rotation");
        // Re-aims at the moment of firing because the target may have moved since BeforeReady.
        if (RotationObj != null)
        {
            Vector3 toTarget = Target.transform.position - RotationObj.transform.position;
            toTarget.z = 0;
            Vector3 forward = Caster.transform.forward;
            RotationObj.transform.rotation = Quaternion.LookRotation(toTarget, -forward);
        }
        
        // 判断动画名称
        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
            // 特效飞行
            if (Stage == AttackStage.Ready)
            {
                // Used below for the bullet start point (AttackPoint) and the isUseTech flag.
                BattleUnit battleUnit=mCaster.gameObject.GetComponent<BattleUnit>();

                // Looks up a tech template for this caster. Monsters look it up by host side and
                // monster type, and buildings by facility id. The tech's AttackID is then resolved
                // into techUseTemplate.
                if (mCaster.gameObject.GetComponent<BattleUnit>().Type==BattleUnitType.Monster)
                {
                    
                    if(BufferManager.GetInstance().GetMonsterTechTemplate(mCaster.HostAttackTarget.battleUnit.Side,mCaster.HostAttackTarget.monster.Template.MonsterType)!=null){
                        int AttackId=BufferManager.GetInstance().GetMonsterTechTemplate(mCaster.HostAttackTarget.battleUnit.Side,mCaster.HostAttackTarget.monster.Template.MonsterType).AttackID; 
                        techUseTemplate=AttackTemplate.GetTemplate(AttackId);
                    }

                }else{ 

                    int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityId;

                    if(BufferManager.GetInstance().GetBuildingTechTemplate(bId)!=null){
                        
                        techUseTemplate=AttackTemplate.GetTemplate(BufferManager.GetInstance().GetBuildingTechTemplate(bId).AttackID);

                    }

                }

                // Bullet model choice: with no tech, the base model is used. When the tech is in
                // use, its model is used. When a tech exists but is not in use, buildings still
                // take the tech model with an AutoDestroy timer, and monsters use the base model.
                if(techUseTemplate==null){
                    mFlyingEffect=CreateSelfPlayEffect(Template.BulletModel);
                }else{
                    if(battleUnit.isUseTech){
                        mFlyingEffect=CreateSelfPlayEffect(techUseTemplate.BulletModel);
                    }else{
                        if(battleUnit.Type==BattleUnitType.Building){
                            int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityId;
                            mFlyingEffect = CreateSelfPlayEffect(techUseTemplate.BulletModel);
                            if( BufferManager.GetInstance().MagicRoomMoreTarget(bId)){
                                // In multi-target magic-room mode, this bullet is moved to x =
                                // -1000 and destroyed after 0.1 s, because MagicRoomMoreBulletFly
                                // spawns its own bullet for each target.
                                mFlyingEffect.transform.position=new Vector3(-1000,0,0);
                                mFlyingEffect.AddComponent<AutoDestroy>().DelayTime = 0.1f;
                            }else{
                                mFlyingEffect.AddComponent<AutoDestroy>().DelayTime = 1;
                            }
                            // The share of damage given to extra arrow-line targets in DoFly.
                            mDamagePercent=BufferManager.GetInstance().GetBuildingTechTemplate(bId).Percent/100;
                            // Arrow-line buildings keep their bullet, which turns on the
                            // line-damage branch in DoFly.
                            if(BufferManager.GetInstance().ArrowLineAttack(bId)){
                                mIsShowBullet=true;
                            }
                        }else{
                            mFlyingEffect = CreateSelfPlayEffect(Template.BulletModel);
                        }
                    }

                }

                if( mCaster.gameObject.GetComponent<BattleUnit>().Type==BattleUnitType.Monster){
                    // Monster bullets are hidden except for Shamans and the listed hero types. The
                    // hidden object still flies, so the impact timing is unchanged.
                    if(mCaster.gameObject.GetComponent<Monster>().Template.MonsterType!=EMonsterType.Shaman&&
                        mCaster.gameObject.GetComponent<Monster>().Template.HeroType!=EHeroType.Mummy&&
                        mCaster.gameObject.GetComponent<Monster>().Template.HeroType!=EHeroType.JungleDrummer&&
                        mCaster.gameObject.GetComponent<Monster>().Template.HeroType!=EHeroType.Azrael 
                        ){
                        mFlyingEffect.SetActive(false);
                    }
                    // Hero buff effects from BufferManager trigger once per shot at launch, not on
                    // impact.
                    if (mCaster!=null&&Caster.GetComponent<Monster>().Template.IsItHero)
                    {
                        BufferManager.GetInstance().TreatmentForOne(Caster.GetComponent<Monster>());
                        BufferManager.GetInstance().TreatmentForRange(Caster.GetComponent<Monster>());
                        BufferManager.GetInstance().HeroAttackDamageToHelth(Caster.GetComponent<Monster>());
                    }


                }

                // Runs on every launch, for monster and building casters alike.
                BufferManager.GetInstance().Counterattack(Target.GetComponent<Monster>(),Caster,Target);

                // Multi-target magic rooms fire up to three independent bullets. Every other
                // caster fires one bullet through NormalFly.
                if(mCaster.gameObject.GetComponent<BattleUnit>().Type==BattleUnitType.Building){
                    int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityId;
                    if(BufferManager.GetInstance().MagicRoomMoreTarget(bId)){
                        
                        MagicRoomMoreBulletFly(mCaster.GetComponent<StaticAttackerAI>().GetTargetsForMagicRoom(),battleUnit); 
                    }else{
                        NormalFly(battleUnit);
                    }
                }else{

                    NormalFly(battleUnit);
                }
            }
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            PlayAttackAudio(message);
        }
        // 释放特效
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            // The attack effect plays at the unit's attack point only when BattleExpand
            // optimization is on.
            BattleUnit bExpend=mCaster.GetComponent<BattleUnit>();
            if (null != bExpend &&BattleExpand.Instance.IsOptimization)
            {
                PlayAttackEffect(bExpend.AttackPoint.transform.position);
            }
        }
    }

    /// <summary>
    /// Sets up the single bullet. It works out the start and target points, hides the bullet when
    /// needed, and then either hands the flight to a WitchBigBulletFlyAgent or creates the
    /// LineFlyAgent and enters Fly.
    /// </summary>
    private void NormalFly(BattleUnit battleUnit)
    {
        float InitialSpeed = AttackParam.Float("Speed");
        float Acceleration = AttackParam.Float("Acceleration");
        // Building bullets are always deactivated here, even when mIsShowBullet is set. The object
        // still serves as the flying object.
        if (mFlyingEffect != null && mCaster.gameObject.GetComponent<BattleUnit>().Type==BattleUnitType.Building)
        {
            mFlyingEffect.SetActive(false);
        }
        
        // Enum.Parse throws if the EffectRoatation string does not name an ERotationType value.
        ERotationType RotationType = (ERotationType)Enum.Parse(typeof(ERotationType), AttackParam.String("EffectRoatation"));

        // With no bullet model, an empty object is created so the fly agent still has a transform
        // to move.
        if (mFlyingEffect == null)
        {
            mFlyingEffect = new UnityEngine.GameObject("Invisible bullet");
        }

		// Registered so DoStop can destroy the bullet if the attack is stopped mid-flight.
		mUndestroyGameObjects.Add(mFlyingEffect);
        Vector3 StartPoint = battleUnit.AttackPoint.transform.position;
        // All bullet start and target points share the depth z = -350.
        StartPoint.z = -350;
        mFlyingEffect.transform.position = StartPoint;
        Vector3 TargetPoint = LocateBulletTargetPoint(Target);
		// For a tech-using witch with range damage against a building wider than one tile, the
		// target point becomes a tile centre with ±3 random jitter. Facing Left picks column PosC
		// + Tile - 1; for example, a 2-tile building at column 4 is hit at column 5. Facing Right
		// picks column PosC.
		if(mCaster.HostAttackTarget.battleUnit.Type==BattleUnitType.Monster &&mCaster.HostAttackTarget.battleUnit.isUseTech){
		    if(BufferManager.GetInstance().WitchRangeDamage(mCaster.HostAttackTarget.battleUnit.Side,mCaster.HostAttackTarget.monster.Template.MonsterType)){
                if(Target.battleUnit.Type==BattleUnitType.Building){
                   if(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Target.gameObject).FacilityTemplate.Tile>1){
                        if(mCaster.GetComponent<MovementAgent>().orientation==MovementAgent.Orientation.Left){
                            int j=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Target.gameObject).FacilityTemplate.Tile;
                            Vector3 p=GameApp.GameWorld.CurrentTown.GetRoomByLocation(Target.battleUnit.PosR,Target.battleUnit.PosC+j-1).PointCenter;
                            TargetPoint=new Vector3(p.x+(UnityEngine.Random.Range (-3f, 3f)),p.y+(UnityEngine.Random.Range (-3f, 3f)),-350);
                        }else{
                           Vector3 p=GameApp.GameWorld.CurrentTown.GetRoomByLocation(Target.battleUnit.PosR,Target.battleUnit.PosC).PointCenter;
                           TargetPoint=new Vector3(p.x+(UnityEngine.Random.Range (-3f, 3f)),p.y+(UnityEngine.Random.Range (-3f, 3f)),-350);
                        }
                   }
                }
            }
        }
        // Arrow-line buildings replace the target point with the one computed by ArrowLineAttack.
        if(Caster.GetComponent<BattleUnit>().Type==BattleUnitType.Building){
            int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId;
            if(BufferManager.GetInstance().ArrowLineAttack(bId)){
              TargetPoint=ArrowLineAttack(Target);
            }
        } 
        // Vector2.Distance ignores z. Shots shorter than 8 units hide the bullet unless it must
        // stay shown.
        float Distance = Vector2.Distance(StartPoint, TargetPoint);
        if(Distance<8f &&!mIsShowBullet){
            mFlyingEffect.SetActive(false);
		}
        // With the WitchBigBullet buff, the bullet flies to a room Amounts[1] columns away in the
        // host's facing direction, clamped to the grid. For example, from column 2 with Back 3
        // facing Left, it stops at column 0. From column 8 with Back 3 and 10 columns facing
        // Right, it stops at column 9.
        if (Caster.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            if(BufferManager.GetInstance().WitchBigBullet(Caster.HostAttackTarget.battleUnit.Side,Caster.GetComponent<Monster>().Template.MonsterType)){

                TechTemplate template=BufferManager.GetInstance().GetMonsterTechTemplate(Caster.HostAttackTarget.battleUnit.Side,Caster.GetComponent<Monster>().Template.MonsterType);
                Room attackroom=GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(StartPoint);
                Room toRoom;
                int Back=template.Amounts[1];
                if(Caster.HostAttackTarget.movementAgent.orientation==MovementAgent.Orientation.Left){
                    if(attackroom.Columns-Back<0){
                        toRoom=GameApp.GameWorld.CurrentTown.GetRoomByLocation(attackroom.Rows,0);
                    }else{
                        toRoom=GameApp.GameWorld.CurrentTown.GetRoomByLocation(attackroom.Rows,attackroom.Columns-Back);
                    }
                }else{
                    if(attackroom.Columns+Back<GameApp.GameWorld.CurrentTown.ColumnsNumber){
                        toRoom=GameApp.GameWorld.CurrentTown.GetRoomByLocation(attackroom.Rows,attackroom.Columns+Back);
                    }else{
                        toRoom=GameApp.GameWorld.CurrentTown.GetRoomByLocation(attackroom.Rows,GameApp.GameWorld.CurrentTown.ColumnsNumber-1);
                    }
                }
                // Scales the big bullet to zero so it is not drawn.
                mFlyingEffect.transform.localScale=Vector3.zero*0.01f;
                // The component carries its own flight, the caster's PhysicalDamage, the tech
                // template and the hit effect. This path neither creates mFlyAgent nor leaves
                // Ready, so DoFly's damage does not run for it.
                WitchBigBulletFlyAgent agent = mFlyingEffect.AddComponent<WitchBigBulletFlyAgent>();
                agent.InitWitchBigBulletInfo(Time.time,StartPoint,toRoom.PointCenter,20,0,mFlyingEffect,Caster.HostAttackTarget,Caster.PhysicalDamage,template,techUseTemplate.HitEffect);
                // CompleteOthers queues Stand to play after the attack clip finishes.
                Caster.animation.PlayQueued("Stand",QueueMode.CompleteOthers);
            }else{

                // Built at the current time from the final start and target points. DoFly advances
                // it from the next frame on.
                mFlyAgent = new LineFlyAgent(Time.time, StartPoint, TargetPoint, InitialSpeed, Acceleration, mFlyingEffect, RotationType,Caster.gameObject);
                GoToStage(AttackStage.Fly);
                Caster.animation.PlayQueued("Stand",QueueMode.CompleteOthers);
            }
        }
        else
        {

            mFlyAgent = new LineFlyAgent(Time.time, StartPoint, TargetPoint, InitialSpeed, Acceleration, mFlyingEffect, RotationType,Caster.gameObject);
            GoToStage(AttackStage.Fly);
            Caster.animation.PlayQueued("Stand",QueueMode.CompleteOthers);
        }
    }

    /// <summary>
    /// Fires one ObjectLineFly bullet at each of the first three targets, in list order. Each
    /// bullet carries its own caster, target and damage percent and flies and damages on its own.
    /// An empty list fires nothing but still moves on.
    /// </summary>
    private void MagicRoomMoreBulletFly(List<AttackTarget> targetlist,BattleUnit battleUnit)
    {
        float InitialSpeed = AttackParam.Float("Speed");
        float Acceleration = AttackParam.Float("Acceleration");

        UnityEngine.GameObject tmpFlyingEffect; // 飞行特效对象

        int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId;

        ERotationType RotationType = (ERotationType)Enum.Parse(typeof(ERotationType), AttackParam.String("EffectRoatation"));
        // Lists of three or fewer are fully covered. Longer lists stop after index 2.
        if(targetlist.Count <= 3){
            for(int i=0;i<targetlist.Count;i++){

                Vector3 StartPoint = battleUnit.AttackPoint.transform.position;
                StartPoint.z = -350;
                Vector3 TargetPoint = LocateBulletTargetPoint(targetlist[i]);
                float Distance = Vector2.Distance(StartPoint, TargetPoint);
                tmpFlyingEffect = CreateSelfPlayEffect(techUseTemplate.BulletModel);
                tmpFlyingEffect.transform.position = StartPoint;

                ObjectLineFly fly=tmpFlyingEffect.AddComponent<ObjectLineFly>();
                fly.mBulletFlyStartTime = Time.time;
                fly.mStartPoint = StartPoint;
                fly.TargetPoint = TargetPoint;
                fly.mInitialSpeed = InitialSpeed;
                fly.mAcceleration =Acceleration;
                fly.mFlyingObject = tmpFlyingEffect;
                fly.mRotationType = RotationType;
                fly.mDamagePercent=BufferManager.GetInstance().GetBuildingTechTemplate(bId).Percent/100;
                fly.Caster=Caster;
                fly.Target=targetlist[i];
                fly.CasterObj=Caster.gameObject;
                // StartToFly is set last, after every field the component reads is filled in.
                fly.StartToFly =true;

            }
        }else{

            for(int i=0;i<3;i++){

                Vector3 StartPoint = battleUnit.AttackPoint.transform.position;
                StartPoint.z = -350;
                Vector3 TargetPoint = LocateBulletTargetPoint(targetlist[i]);
                float Distance = Vector2.Distance(StartPoint, TargetPoint);
                tmpFlyingEffect = CreateSelfPlayEffect(techUseTemplate.BulletModel);
                tmpFlyingEffect.transform.position = StartPoint;

                ObjectLineFly fly=tmpFlyingEffect.AddComponent<ObjectLineFly>();
                fly.mBulletFlyStartTime = Time.time;
                fly.mStartPoint = StartPoint;
                fly.TargetPoint = TargetPoint;
                fly.mInitialSpeed = InitialSpeed;
                fly.mAcceleration =Acceleration;
                fly.mFlyingObject = tmpFlyingEffect;
                fly.mRotationType = RotationType;
                fly.Caster=Caster;
                fly.Target=targetlist[i];
                fly.mDamagePercent=BufferManager.GetInstance().GetBuildingTechTemplate(bId).Percent/100;
                fly.CasterObj=Caster.gameObject;
                fly.StartToFly =true;

            }
        }
        // Skips Fly and BeforeHit entirely. mHitEffectObject stays null, so the next DoHit ends
        // the attack.
        GoToStage(AttackStage.Hit);
        Caster.animation.PlayQueued("Stand",QueueMode.CompleteOthers);
        

    }

    /// <summary>
    /// Ready only re-checks validity here. The launch itself comes from the animation event.
    /// </summary>
    public override void DoReady(float elapse)
    {
        if (IsInvalidAttackObjectGotoStage(AttackStage.End))
        {
            return;
        }
    }
 
    /// <summary>
    /// Advances the single bullet each frame. On arrival it applies damage and buffs in this order:
    /// damage-reduction check, magic-room effects, direct and splash or line damage, witch side
    /// splash, then fight-backs.
    /// </summary>
    public override void DoFly(float elapse)
    {
        // With no caster, the frame is skipped without advancing the bullet.
        if(mCaster==null){
            return;
        }

        // 锁定目标
        GameObject RotationObj = XUtility.FindGameObjectInChildrenRecursively(mCaster.gameObject, "Rotation");
        if (RotationObj != null)
        {
            Vector3 toTarget = Target.transform.position - RotationObj.transform.position;
            toTarget.z = 0;
            Vector3 forward = Caster.transform.forward;
            RotationObj.transform.rotation = Quaternion.LookRotation(toTarget, -forward); 
        }
        mFlyAgent.DoFly(elapse);

        if (mFlyAgent.ReachTarget)
        {


            // A target whose monster ability reduces the damage receives no damage and no buffs
            // from this hit. The attack still moves on to BeforeHit.
            if (Target.battleUnit.Type == BattleUnitType.Monster && Target.MonsterAbilityReduceDamage(Target.monster))
            {
                GoToStage(AttackStage.BeforeHit);
                return;
            }

            // Magic-room headshot and stun effects are applied before damage is dealt.
            if(Target!=null &&mCaster.gameObject.GetComponent<BattleUnit>().Type==BattleUnitType.Building){
                int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityId;
                BufferManager.GetInstance().MagicRoomHeadShoot(bId,Target);
                BufferManager.GetInstance().MagicRoomStun(bId,Target);
            }

           // Normal branch: a direct hit on the target, then splash around the impact point within
           // the template's DamageRadius.
           if(!mIsShowBullet){

                int DamageRadius=Template.DamageRadius;
                float Percent=1;
                var baseDamage=Caster.PhysicalDamage;

                
                // A tech-using Shaman with ShamanNoRangeTreatment gets splash radius 0, and its
                // splash damage is added to the direct hit. For example, PhysicalDamage 40 plus
                // SplashPhysicalDamage 15 gives 55 for the direct hit, then 40 is restored before
                // the splash call.
                if(Caster.HostAttackTarget.battleUnit.Type==BattleUnitType.Monster&& Caster.HostAttackTarget.monster.Template.MonsterType==EMonsterType.Shaman &&
                    BufferManager.GetInstance().ShamanNoRangeTreatment(Caster.HostAttackTarget.battleUnit.Side,EMonsterType.Shaman)&&
                    Caster.HostAttackTarget.battleUnit.isUseTech
                ){
                    DamageRadius=0;
                    Caster.PhysicalDamage+=Caster.GetComponent<Monster>().Template.AttackTemplate.SplashPhysicalDamage;
                }

                DamageOnTarget(mTarget, AttackOriginPoint,percent:Percent);
                Caster.PhysicalDamage=baseDamage;
                DamageOnSplashTargets(mFlyAgent.TargetPoint, DamageRadius, 0);
           }else{

                // Show-bullet branch: the start point is recomputed from the host's attack point,
                // and the line runs from there to the (arrow) target point.
                Vector3 Starpoint=Caster.HostAttackTarget.battleUnit.AttackPoint.transform.position;
                Starpoint.z = -350;
                mFlyingEffect.transform.position=Starpoint;
                Vector3 TargetPoint=LocateBulletTargetPoint(Target);
                if(Caster.GetComponent<BattleUnit>().Type==BattleUnitType.Building){
                    int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId;
                    if(BufferManager.GetInstance().ArrowLineAttack(bId)){
                        TargetPoint=ArrowLineAttack(Target);
                    }
                } 

                float percent=1;

                if(Caster.GetComponent<BattleUnit>().Type==BattleUnitType.Building){
                    int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId;
                    if(BufferManager.GetInstance().ArrowLineAttack(bId)){
                       // Gathers targets along the start-to-target line and within range 5 of the
                       // end point. Duplicates are dropped and the main target is removed, so the
                       // main target is damaged only once, below.
                       List<AttackTarget> tryTarget=SelectVectorToVectorTargets(Starpoint,TargetPoint,6);
                       List<AttackTarget> circlistTarget=SelectRangeTargets(TargetPoint,5);
                       List<AttackTarget> Targetlist=new List<AttackTarget>();
                       for(int i=0;i<tryTarget.Count;i++){
                            if(!Targetlist.Contains(tryTarget[i])){
                               Targetlist.Add(tryTarget[i]);
                            } 
                       }
                       for(int i=0;i<circlistTarget.Count;i++){
                           if(!Targetlist.Contains(circlistTarget[i])){
                               Targetlist.Add(circlistTarget[i]);
                           } 
                       } 
                       if(Targetlist.Contains(Target)){
                          Targetlist.Remove(Target);
                       }
                       for(int i=0;i<Targetlist.Count;i++){
                           DamageOnTarget(Targetlist[i], AttackOriginPoint,percent:mDamagePercent);
                       }
                    }
                    // Multi-target magic rooms scale the main hit by the tech Percent. Otherwise
                    // the main hit stays at 1.
                    if( BufferManager.GetInstance().MagicRoomMoreTarget(bId)){
                       percent=BufferManager.GetInstance().GetBuildingTechTemplate(bId).Percent/100;
                    }

                }
                DamageOnTarget(mTarget, AttackOriginPoint,percent:percent);

           }

			// A tech-using witch with range damage also splashes the next column in the facing
			// direction: the point shifts 8 units in x, the radius is 5 and the damage is
			// tem.Percent/100 × PhysicalDamage. For example, a target at column 3 facing Left
			// splashes column 2. There is no splash at the grid edge or on buildings wider than
			// one tile.
			if(mCaster.HostAttackTarget.battleUnit.Type==BattleUnitType.Monster &&mCaster.HostAttackTarget.battleUnit.isUseTech){
                if(BufferManager.GetInstance().WitchRangeDamage(mCaster.HostAttackTarget.battleUnit.Side,mCaster.HostAttackTarget.monster.Template.MonsterType)){
                    TechTemplate tem=BufferManager.GetInstance().GetMonsterTechTemplate(mCaster.HostAttackTarget.battleUnit.Side,mCaster.HostAttackTarget.monster.Template.MonsterType);
                    if(techUseTemplate!=null){
                        
                        if(mCaster.GetComponent<MovementAgent>().orientation==MovementAgent.Orientation.Left){

                            if(mTarget.battleUnit.PosC!=0){
                               if(mTarget.battleUnit.Type==BattleUnitType.Building){
                                    if(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mTarget.gameObject).FacilityTemplate.Tile==1){
                                        Room r=GameApp.GameWorld.CurrentTown.GetRoomByLocation(mTarget.battleUnit.PosR,mTarget.battleUnit.PosC-1);
                                        DamageOnSplashTargets(mFlyAgent.TargetPoint+new Vector3(-8,0,0), 5, tem.Percent/100*Caster.PhysicalDamage,toRoom: r);
                                    }
                                }else{
                                    Room r=GameApp.GameWorld.CurrentTown.GetRoomByLocation(mTarget.battleUnit.PosR,mTarget.battleUnit.PosC-1);
                                    DamageOnSplashTargets(mFlyAgent.TargetPoint+new Vector3(-8,0,0), 5, tem.Percent/100*Caster.PhysicalDamage,toRoom: r);
                                }
                            }

                        }else{
                           if(mTarget.battleUnit.PosC!=GameApp.GameWorld.CurrentTown.ColumnsNumber-1){
                               if(mTarget.battleUnit.Type==BattleUnitType.Building){
                                    if(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mTarget.gameObject).FacilityTemplate.Tile==1){
                                        Room r=GameApp.GameWorld.CurrentTown.GetRoomByLocation(mTarget.battleUnit.PosR,mTarget.battleUnit.PosC+1);
                                        DamageOnSplashTargets(mFlyAgent.TargetPoint+new Vector3(8,0,0), 5, tem.Percent/100*Caster.PhysicalDamage,toRoom: r);
                                    }
                                }else{
                                    Room r=GameApp.GameWorld.CurrentTown.GetRoomByLocation(mTarget.battleUnit.PosR,mTarget.battleUnit.PosC+1);
                                    DamageOnSplashTargets(mFlyAgent.TargetPoint+new Vector3(8,0,0), 5, tem.Percent/100*Caster.PhysicalDamage,toRoom: r);
                                }
                            }
                        }


                    }
                }
            }


            // Fight-back buffs: a tech-using monster target triggers BearFightBack, plus
            // ArrowSlowDown when the host is a building. A building target triggers DoorFightBack.
            if(Caster!=null){
                
                if(Target!=null &&Target.battleUnit.Type==BattleUnitType.Monster&&Target.battleUnit.isUseTech){
                   BufferManager.GetInstance().BearFightBack(Target.battleUnit.Side,Caster.PhysicalDamage, Target.monster.Template.MonsterType,Caster.HostAttackTarget);
                   if(Caster.HostAttackTarget.battleUnit.Type==BattleUnitType.Building){
                        int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityId;
                        BufferManager.GetInstance().ArrowSlowDown(Target,bId); //减速buff
                   }
                }
                if(Target!=null &&Target.battleUnit.Type==BattleUnitType.Building){
                    int bId=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Target.gameObject).FacilityId;
                    BufferManager.GetInstance().DoorFightBack(Target.battleUnit.Side,Caster.PhysicalDamage, bId, Caster.HostAttackTarget);
                }
            }

            GoToStage(AttackStage.BeforeHit);
        }
    }
    
    /// <summary>
    /// Removes the bullet and creates the hit effect at the agent's target point. The bullet
    /// survives when it must stay shown, and for a tech-using monster host with the WitchBigBullet
    /// buff.
    /// </summary>
    public override void BeforeHit(float elapse)
    {
        if(mFlyingEffect!=null){
            if(mIsShowBullet==false){
                if (mCaster.HostAttackTarget.battleUnit.Type == BattleUnitType.Monster && mCaster.HostAttackTarget.battleUnit.isUseTech)
                {
                    if (!BufferManager.GetInstance().WitchBigBullet(Caster.HostAttackTarget.battleUnit.Side, Caster.GetComponent<Monster>().Template.MonsterType))
                    {
                        GameObject.Destroy(mFlyingEffect);
                    }
                }
                else
                {
                    GameObject.Destroy(mFlyingEffect);
                }
            }

            
            // The hit effect exists only in optimization mode. Without it, DoHit ends the attack
            // on its next call.
            if (BattleExpand.Instance.IsOptimization)
            {
                BattleUnit bExpend=mCaster.GetComponent<BattleUnit>();
                if(bExpend!=null){
                    if (bExpend.Type == BattleUnitType.Monster)
                    {
                        if(techUseTemplate==null){
                            // The tech hit effect takes priority over the base template's when a
                            // tech template was found at launch.
                            mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, Template.HitEffect, mFlyAgent.TargetPoint, bExpend);
                        }else{
                            mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, techUseTemplate.HitEffect, mFlyAgent.TargetPoint, bExpend);
                        }
                        if (null != mHitEffectObject)
                        {
                            //检查是否需要反转；
                            Vector3 orgiScale = mHitEffectObject.transform.localScale;
                            // Mirrors the effect to match the facing. For example, scale (2,1,1)
                            // facing Left becomes (-2,1,1), and (-2,1,1) facing Right becomes
                            // (2,1,1).
                            if (mCaster.GetComponent<MovementAgent>().orientation == MovementAgent.Orientation.Left)
                            {
                                if (orgiScale.x > 0f)
                                {
                                    mHitEffectObject.transform.localScale = new Vector3(-orgiScale.x, orgiScale.y, orgiScale.z);
                                }
                            }
                            else
                            {
                                if (orgiScale.x < 0f)
                                {
                                    mHitEffectObject.transform.localScale = new Vector3(-orgiScale.x, orgiScale.y, orgiScale.z);
                                }
                            }
                        }else{
                            // When the monster-type effect could not be created, a facility-type
                            // effect is tried instead.
                            if(techUseTemplate==null){
                                mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, Template.HitEffect, mFlyAgent.TargetPoint, bExpend);
                            }else{
                                mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, techUseTemplate.HitEffect, mFlyAgent.TargetPoint, bExpend);
                            }
                        }
                    }
                    else
                    {
                        if(techUseTemplate==null){
                            mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, Template.HitEffect, mFlyAgent.TargetPoint, bExpend);
                        }else{
                            mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, techUseTemplate.HitEffect, mFlyAgent.TargetPoint, bExpend);
                        }
                    }
                }
            }
            // Both references are cleared, so later stages and DoStop's Stand call no longer touch
            // the fly state. If mFlyingEffect was already null, this whole block is skipped and no
            // hit effect is made.
            this.mFlyAgent = null;
            this.mFlyingEffect = null;
        }

        GoToStage(AttackStage.Hit);
    }

    /// <summary>
    /// Polls until the hit effect object is gone. Unity reports destroyed objects as null, so the
    /// attack ends after the effect removes itself.
    /// </summary>
    public override void DoHit(float elapse)
    {

        if (mHitEffectObject == null)
        {
            GoToStage(AttackStage.End);
        }
    }

    /// <summary>
    /// Stops the attack: the stage goes to None first, then tracked bullets are destroyed and the
    /// caster returns to Stand.
    /// </summary>
    public override void DoStop()
    {
        GoToStage(AttackStage.None);

        if (mUndestroyGameObjects != null)
        {
            for (int i = 0; i < mUndestroyGameObjects.Count; i++)
            {
                if (mUndestroyGameObjects[i] != null)
                {
                    // For monster casters whose side has the WitchBigBullet buff, the bullet is
                    // left alive with its WitchBigBulletFlyAgent. Every other caster's tracked
                    // bullets are destroyed.
                    if( mCaster != null && mCaster.HostAttackTarget.battleUnit.Type == BattleUnitType.Monster){

                        if(!BufferManager.GetInstance().WitchBigBullet(Caster.HostAttackTarget.battleUnit.Side, Caster.GetComponent<Monster>().Template.MonsterType)){
                            GameObject.Destroy(mUndestroyGameObjects[i]);
                        }

                    }else{

                        GameObject.Destroy(mUndestroyGameObjects[i]);
                    }
                }
            }
            // Cleared so a second DoStop finds nothing to destroy.
            mUndestroyGameObjects.Clear();
        }

        if (Caster != null)
        {
            // Queues Stand after any clip still playing, as the launch paths do.
            Caster.animation.PlayQueued("Stand",QueueMode.CompleteOthers);
        }
    }
}
