/*
 * Runs a summoning hero skill: energy fills over a buff-shortened cooldown, and a cast pauses the
 * hero, plays its animation, then spawns a batch of monsters in the hero's room over about one
 * second. The chain is CreatAttack, YieldCreatAttack, Init, StartSummon, and one CreatMonster
 * coroutine per summon. Init waits for StartSummon to finish before it restores movement and AI.
 * Each summoned monster gets a HeroSummonLifeTime component and is handed to its own AI after a
 * random delay. StopAll re-enables AI on certain monsters and stops this component's coroutines.
 */
using System.Collections;
using UnityEngine;

public class HeroAttackRudolph : HeroAttack
{
	void Start () 
	{
		// The cooldown is the template CDTime reduced by the Rudolph buff fraction; Update
		// converts what remains into energy.
		mCdTimeByBuff=BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(),EHeroType.Rudolph);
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
		GetComponent<Animation>().wrapMode=WrapMode.Once;
		StartCoroutine(Init());
	}

	public IEnumerator Init()
	{
		yield return new WaitForSeconds(1.5f);
		Room room = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
		// yield return on the nested coroutine blocks Init until every summon has been started, so
		// movement returns only after the spawn window plus 0.5 s.
		yield return StartCoroutine(StartSummon(room));
		yield return new WaitForSeconds(0.5f);
		GetComponent<MovementAgent>().enabled = true;
		if (GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && GetComponent<AttackTarget>().Health>0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
		{
			GetComponent<AIAgent>().enabled= true;
		}
	}

	public IEnumerator StartSummon(Room r)
	{
		int SummonNumber = 0;
		// With a sprite, the count is multiplied by the spirit setting truncated to int.
		// BoomNumber 3 and a setting of 2.0 gives 6, while a setting below 1 truncates to 0 and
		// nothing is summoned.
		if (GetComponent<Monster>().mIsHaveSprite)
		{
			SummonNumber = mTemplate.BoomNumber * (int)CommonSettings.SpiritEffects.f_ActiveSkill;
		}
		else
		{
			SummonNumber = mTemplate.BoomNumber;
		}
		for (int i = 0; i < SummonNumber; i++)
		{
			// During a replay no monsters are created here, but the loop still keeps the same
			// timing.
			if (GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
			{
				StartCoroutine(CreatMonster(r, mTemplate, GetComponent<BattleUnit>().Side));
			}
			// Spawns are spaced 1/SummonNumber seconds apart, so the batch takes about one second
			// whatever the count; with a count of 0 the loop never runs and no division happens.
			yield return new WaitForSeconds(1f / SummonNumber);
		}
	}

	public IEnumerator CreatMonster(Room r, SkillTemplate template, BattleUnitSide side)
	{
		Monster monster = Monster.Create(template.Monstertype, side, CommonSettings.MonsterPosz, r.Rows, r.Columns, 0, 0, null, false, true, false, true, false);
		// The monster starts at the room's grid cell and is then shifted horizontally by up to 7
		// units each way to spread the batch.
		monster.transform.position = new Vector3(monster.transform.position.x + Random.Range(-7f, 7f), monster.transform.position.y, monster.transform.position.z);
		if (!monster.GetComponent<Animation>().IsPlaying("Born"))
		{
			monster.GetComponent<Animation>().Play("Born");
			monster.GetComponent<Animation>().wrapMode = WrapMode.Once;
		}
		// Outside replays the spawn is recorded, and its soldier type is added to the settlement's
		// used types only if it is not already listed.
		if (GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			GameApp.BattleSystem.Recorder.Record_CreateMonster(monster, 0, 0, 0, 100);
			if (!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(monster.Template.Type))
			{
				GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(monster.Template.Type);
			}
		}
		yield return new WaitForSeconds(1f);
		monster.GetComponent<Animation>().Play("Stand");
		HeroSummonLifeTime lifeTime = monster.gameObject.AddComponent<HeroSummonLifeTime>();
		// The summon's lifetime comes from the template's BuffTime.
		lifeTime.LifeTimeToDeath = Template.BuffTime;
		// A random 0 to 2 s stagger comes before moving; AI and movement start only if the monster
		// is still alive.
		yield return new WaitForSeconds(Random.Range(0f, 2f));
		if (GameApp.BattleSystem.Context.Settlement!=null)
		{
			if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
			{
				GameApp.BattleSystem.Recorder.Record_StartMove(monster.gameObject.GetComponent<MovementAgent>());
			}
			if (monster.AttackTargetComp.Health > 0)
			{
				monster.gameObject.GetComponent<AIAgent>().enabled = true;
				monster.gameObject.GetComponent<MovementAgent>().enabled = true;
			}
		}
	}

	public void StopAll()
	{
		// Re-enables AI on every Present-type monster that is not freezing, then cancels all
		// coroutines on this component, which halts pending summons and Init's restore steps.
		foreach (Monster monster in Monster.Instances)
		{
			if (monster.Template.MonsterType == EMonsterType.Present && !monster.BattleUnitComp.isFreezing)
			{
				monster.GetComponent<AIAgent>().enabled = true;
			}
		}
		StopAllCoroutines();
	}
}
