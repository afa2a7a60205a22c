/*
 * Runs a taunt hero skill: energy fills over a buff-shortened cooldown. A cast loops the skill
 * animation, spawns a shell effect on the hero, raises its physical defense and pulls units within
 * BuffRange toward it. Init drives the timeline: effect and camera shake, target selection through
 * StartEffect outside replays, a wait of BuffTime less 1.2 s, restored control, then the effect's
 * closing animation, the defense reset and removal of the effect. StartEffect sends monsters to
 * the hero's grid cell and makes some monster types and defensive buildings target the hero first.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HeroAttackTaunt : HeroAttack
{
	public List<AttackTarget> Targets;
	public GameObject EffectMagic;

	void Start () 
	{
		mCdTimeByBuff=BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(),EHeroType.Captain);
		SkillCDTime = mTemplate.CDTime*(1 - mCdTimeByBuff);
	}

	void Update () 
	{
		if(GetComponent<AttackTarget>().Energy<1 && GetComponent<AttackTarget>().Energy>=0)
		{
			SkillCDTime -= Time.deltaTime;
			GetComponent<AttackTarget>().SetHeroEnergy(1 -  SkillCDTime / (mTemplate.CDTime*(1 - mCdTimeByBuff)));
		}
		if(GetComponent<AttackTarget>().Energy >= 1)
		{
			SkillCDTime = mTemplate.CDTime*(1 - mCdTimeByBuff);
			GetComponent<AttackTarget>().SetHeroEnergy (1);
		}
	}
	
	public override void CreatAttack ()
	{
		StartCoroutine (YieldCreatAttack (0.1f));
	}
	
	public IEnumerator YieldCreatAttack (float time)
	{
		yield return new WaitForSeconds (time);
		if (GetComponent<MovementAgent>().IsMoving)
		{
			GetComponent<MovementAgent>().enabled= false;
		}
		GetComponent<AIAgent>().enabled= false;
		if(GetComponent<Animation>().isPlaying)
		{
			GetComponent<Animation>().Stop();
		}
		GetComponent<Animation>().Play("Skill1");
		// Loop holds the skill pose for the whole buff; Init switches back to Stand at the end.
		GetComponent<Animation>().wrapMode=WrapMode.Loop;
		StartCoroutine(Init());
	}

	public IEnumerator Init()
	{
		EffectMagic = EffectControl.Instance.CreatNormalEffect("Tortoisefx", false);
		// Parented to the hero so the effect follows it, with z set to -350.
		EffectMagic.transform.parent = transform;
		EffectMagic.transform.position = new Vector3(transform.position.x, transform.position.y, -350f);
		yield return new WaitForSeconds(0.15f);
		if (ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>() == null)
		{
			ShakeInfo.shakeInfo.CameraObj.AddComponent<XShake>();
		}
		XShake mShake = ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>();
		mShake.TimeLength = ShakeInfo.GetShakeLevelInfo(4).TimeLength;
		mShake.ShakeRange = ShakeInfo.GetShakeLevelInfo(4).ShakeRange;
		mShake.Frequency = ShakeInfo.GetShakeLevelInfo(4).Frequency;
		mShake.Damping = ShakeInfo.GetShakeLevelInfo(4).Damping;
		Animator animator = EffectMagic.transform.FindChild("Tortoisefxmd").GetComponent<Animator>();
		animator.SetBool("PlayStand", true);
		if (GameApp.BattleSystem.Context.Settlement!=null&&GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			Targets = SelectRangeTargets((Vector2)gameObject.transform.position,mTemplate.BuffRange);
			StartEffect (Targets);
		}
		// Defense is set from the monster template's base plus DefenceValue rather than added to,
		// so repeated casts do not stack; the end of Init restores the base value.
		GetComponent<AttackTarget>().PhysicalDefense = GetComponent<Monster>().Template.PhysicalDefense + Template.DefenceValue;
		
		// This wait makes the whole sequence last BuffTime: 0.15 s already spent plus the closing
		// 1.05 s. BuffTime 5 gives 3.8 s here.
		yield return new WaitForSeconds(mTemplate.BuffTime - 0.15f - 1.05f);
		// Movement returns only if the player has not quit and the hero is alive; AI also needs a
		// non-replay battle whose enemy palace still stands.
		if (!GameApp.BattleSystem.Context.VoluntarilyQuit && GetComponent<AttackTarget>().Health>0)
		{
			GetComponent<MovementAgent> ().enabled = true;
			if (GameApp.BattleSystem.Context.Settlement!=null&&GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
			{
				GetComponent<AIAgent>().enabled= true;
			}
		}
		// PlayDeath starts the effect's closing animation, which gets 1.05 s before the effect is
		// destroyed.
		animator.SetBool("PlayDeath", true);
		yield return new WaitForSeconds(1.05f);
		GetComponent<AttackTarget>().PhysicalDefense = GetComponent<Monster>().Template.PhysicalDefense;
		Destroy(EffectMagic.gameObject);
		GetComponent<Animation>().Play("Stand");
	}

	public void StartEffect(List<AttackTarget> templist)
	{
		foreach(AttackTarget target in templist)
		{
			if(target.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
			{
				Monster self = gameObject.GetComponent<Monster>();
				// This test checks the caster itself, not the target: it passes when the caster is
				// neither a Shaman nor a hero, or is a hero other than JungleDrummer.
				if((self.Template.MonsterType != EMonsterType.Shaman && !self.Template.IsItHero) ||
				   (self.Template.IsItHero && self.Template.HeroType != EHeroType.JungleDrummer))
				{
						MovementAgent targetAgent=target.GetComponent<MovementAgent>();
						targetAgent.StopMove();
						// Each affected monster is sent to the caster's row and column, with
						// int.MaxValue passed as the third argument.
						targetAgent.StartMove(this.GetComponent<BattleUnit>().PosR,this.GetComponent<BattleUnit>().PosC,int.MaxValue,0,null);
						Debug.Log("this.GetComponent<BattleUnit>().PosR" + this.GetComponent<BattleUnit>().PosR + "this.GetComponent<BattleUnit>().PosC" + this.GetComponent<BattleUnit>().PosC);
						EMonsterType targetType = target.GetComponent<Monster>().Template.MonsterType;
						// Pumpkin, Goblin and Ghost lose their favoured and door targets and get
						// the caster as their only attack target; other movable attackers just
						// drop their current approach and attack targets.
						if(targetType == EMonsterType.Pumpkin || targetType == EMonsterType.Goblin || targetType == EMonsterType.Ghost)
						{
							target.GetComponent<MovableAttackerAI>().AttackFavor=null;
							target.GetComponent<MovableAttackerAI>().mDoorTarget=null;
							for(int i=0;i<target.GetComponent<AIAgent>().AttackTargets.Count;i++)
							{
								target.GetComponent<AIAgent>().AttackTargets.Remove(target.GetComponent<AIAgent>().AttackTargets[i]);
							}
							target.GetComponent<AIAgent>().AttackTargets.Clear();
							target.GetComponent<AIAgent>().AttackTargets.Insert(0,this.GetComponent<AttackTarget>());
							target.GetComponent<MovableAttackerAI>().mAttackTarget=this.GetComponent<AttackTarget>();
						}
						else if(target.GetComponent<MovableAttackerAI>()!=null)
						{
							target.GetComponent<MovableAttackerAI>().mApproachingTarget=null;
							target.GetComponent<MovableAttackerAI>().mAttackTarget=null;
						}
				}
			}
			if(target.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
			{
				Facility facility=GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject);
				// Only Autoballista, Cannon, MagicStand and SwingingMace buildings are retargeted;
				// afterwards their AttackTargets list holds the caster as its only entry.
				if(facility.FacilityTemplate.BuildType==EBuildingType.Autoballista||
				   facility.FacilityTemplate.BuildType==EBuildingType.Cannon||
				   facility.FacilityTemplate.BuildType==EBuildingType.MagicStand||
				   facility.FacilityTemplate.BuildType==EBuildingType.SwingingMace)
				{
					for(int i=0;i<target.GetComponent<AIAgent>().AttackTargets.Count;i++)
					{
						target.GetComponent<AIAgent>().AttackTargets.Remove(target.GetComponent<AIAgent>().AttackTargets[i]);
					}
					target.GetComponent<AIAgent>().AttackTargets.Clear();
					target.GetComponent<AIAgent>().AttackTargets.Insert(0,this.GetComponent<AttackTarget>());
					// Only SwingingMace retargets are recorded, and only outside replays.
					if(GameApp.BattleSystem.Context.Settlement!=null&&facility.FacilityTemplate.BuildType==EBuildingType.SwingingMace&&GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
					{
						GameApp.BattleSystem.Recorder.Record_RayHitChange(facility.GameObject.GetComponent<AttackTarget>(),this.GetComponent<AttackTarget>());
					}
				}
			}
		}

	}
}
