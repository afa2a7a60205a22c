/*
 * Runs the ghost warrior hero's skill. Update refills the hero's energy as the cooldown counts
 * down. CreatAttack starts a chain of coroutines that halts the hero, plays Skill1, waits 2.1
 * seconds and then summons two batches of monsters into the room the hero stands in. StartSummon
 * calls CreatMonster for the first batch and CreatMonsterB for the second, and they spawn and are
 * recorded only outside replays. Movement is turned back on after summoning ends; AI comes back
 * only when the battle is live, the hero is alive and the enemy palace stands.
 */
using UnityEngine;
using System.Collections;
namespace Glory_of_King_A_Sheep_Battle
{
	/// <summary>
	/// 亡灵战使
	/// </summary>
public class HeroAttackGhostWarrior:HeroAttack
{
	private AttackTarget mAttackTarget;

	/// <summary>
	/// The cooldown is the template's CDTime shortened by the buff fraction; with CDTime 10 and a
	/// buff of 0.2 the skill takes 8 seconds.
	/// </summary>
	private void Start(){
		mAttackTarget=GetComponent<AttackTarget>();
		mCdTimeByBuff=BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(),EHeroType.GhostWarrior);
		SkillCDTime=mTemplate.CDTime*(1-mCdTimeByBuff);
	}
	
	private void Update(){
		// While energy is in [0,1) the remaining time shrinks and energy becomes the share already
		// spent: 2 seconds into an 8-second cooldown, 6 remain and energy is 1-6/8 = 0.25. Once
		// energy reaches 1 the timer is reset to the full cooldown and energy is held at 1.
		if(mAttackTarget.Energy<1 && mAttackTarget.Energy>=0)
		{
			SkillCDTime-=Time.deltaTime;
			mAttackTarget.SetHeroEnergy(1-(SkillCDTime/(mTemplate.CDTime*(1-mCdTimeByBuff))));
		}
		if(GetComponent<AttackTarget>().Energy>=1)
		{
			SkillCDTime=mTemplate.CDTime*(1-mCdTimeByBuff);
			mAttackTarget.SetHeroEnergy(1);
		}
	}
	
	public override void CreatAttack()
	{
		StartCoroutine(YieldCreatAttack(0.1f));
	}
	public IEnumerator YieldCreatAttack(float time)
	{
		yield return new WaitForSeconds(time);
		// Movement and AI are stopped so the cast animation plays without being overridden; Init
		// turns them back on afterwards.
		if(GetComponent<MovementAgent>().IsMoving)
			GetComponent<MovementAgent>().enabled=false;
		GetComponent<AIAgent>().enabled=false;
		if(GetComponent<Animation>().isPlaying)
			GetComponent<Animation>().Stop();
		
		GetComponent<Animation>().Play("Skill1");
		GetComponent<Animation>().wrapMode = WrapMode.Once;
		StartCoroutine(Init());
	}
	
	public IEnumerator Init()
	{
		yield return new WaitForSeconds(2.1f);
		Room r=GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);

		// Waits for the whole summon to finish before the hero may move again.
		yield return StartCoroutine(StartSummon(r));

		GetComponent<MovementAgent>().enabled=true;

		if(GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && GetComponent<AttackTarget>().Health>0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
			GetComponent<AIAgent>().enabled=true;
	}
	public IEnumerator StartSummon(Room r)
	{
		int SummonNumber1=0;
		int SummonNumber2=0;
		// With mIsHaveSprite set, both batch sizes are multiplied by this value; for example,
		// BoomNumber 3 and a value of 2 give 6 monsters.
		int SpriteNum = (int)CommonSettings.SpiritEffects.f_ActiveSkill;
		if (gameObject.GetComponent<Monster>().mIsHaveSprite)
		{
			SummonNumber1 =mTemplate.BoomNumber * SpriteNum;
			SummonNumber2 =mTemplate.SummonTwoNumber * SpriteNum;
		}
		else
		{
			SummonNumber1 =mTemplate.BoomNumber;
			SummonNumber2 =mTemplate.SummonTwoNumber;
		}
		for(int i=0;i<SummonNumber1;i++)
		{		
			if(GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
				CreatMonster(r,mTemplate,gameObject.GetComponent<BattleUnit>().Side);
		
			yield return new WaitForSeconds(1/SummonNumber1);
		}
		
		for(int i=0;i<SummonNumber2;i++)
		{		
			if(GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
				CreatMonsterB(r,mTemplate,gameObject.GetComponent<BattleUnit>().Side);
		
			yield return new WaitForSeconds(1/SummonNumber2);
		}
	}
	
	public void  CreatMonster(Room r,SkillTemplate template,BattleUnitSide side)
	{
		// Spawns in the hero's room and shifts x by up to 10 units either way, so the batch does
		// not stack on one point.
		Monster target = Monster.Create(	template.Monstertype,	side, CommonSettings.MonsterPosz,	r.Rows,	r.Columns,		0,	0);
		target.transform.position= new UnityEngine.Vector3(target.transform.position.x+Random.Range(-10f, 10f),target.transform.position.y,target.transform.position.z);
		
		if(GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			GameApp.BattleSystem.Recorder.Record_CreateMonster(target,0,0,0,100);
			// Each summoned type is added to the settlement's used list once, and duplicates are
			// skipped.
			if(!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(target.Template.Type))
				GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(target.Template.Type);
		}
		
		target.gameObject.GetComponent<AIAgent>().enabled=true;
		target.gameObject.GetComponent<MovementAgent>().enabled=true;
		// The summon gets a HeroSummonLifeTime set to the skill's BuffTime.
		HeroSummonLifeTime driectonTime = target.gameObject.AddComponent<HeroSummonLifeTime>();
		driectonTime.LifeTimeToDeath = Template.BuffTime;
	}
	
	public void  CreatMonsterB(Room r,SkillTemplate template,BattleUnitSide side)
	{
		Monster target = 
			Monster.Create(
			template.SummonTwoMonstertype,
			side,
			CommonSettings.MonsterPosz,
			r.Rows,
			r.Columns,
			0,
			0);
		// Unlike CreatMonster, the second batch is recorded but not shifted on x and not added to
		// UseSoldiersType.
		if(GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			GameApp.BattleSystem.Recorder.Record_CreateMonster(target,0,0,0,100);
		}
		
		target.gameObject.GetComponent<AIAgent>().enabled=true;
		target.gameObject.GetComponent<MovementAgent>().enabled=true;
		HeroSummonLifeTime driectonTime = target.gameObject.AddComponent<HeroSummonLifeTime>();
		driectonTime.LifeTimeToDeath = Template.BuffTime;
	}
}
}
