/*
 * Runs a hero's life-drain skill. CreatAttack stops movement and AI and plays the skill animation.
 * Init then waits two seconds and launches ShowEffect, which damages the start room and spreads
 * outward along the same row, one room to each side every 0.1 seconds. Each hit room with targets
 * can heal the hero in proportion to its target count, up to a running cap. Update fills the
 * energy bar from the cooldown countdown and shuts things down once on death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroAttackVampire : HeroAttack
{
	private AttackTarget mAttackTarget;
	private List<int> LeftRoom;
	private List<int> RightRoom;
	private bool DoOnce;
	/// <summary>
	/// Sum of PercentA over the heals given in this cast; Init resets it, and it is compared
	/// against PercentB to cap healing.
	/// </summary>
	private float TotolResumeHealth;
	
	#region Test
	private void Start()
	{
		mAttackTarget = GetComponent<AttackTarget>();
		mCdTimeByBuff = BufferManager.GetInstance()
							.GetHeroCdTime(GetComponent<Monster>(), EHeroType.Vampire);	//CDTime
		SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
	}
	
	private void Update()
	{
		//CD time
		if (mAttackTarget.Energy < 1 && mAttackTarget.Energy >= 0)
		{
			SkillCDTime -= Time.deltaTime;
			mAttackTarget.SetHeroEnergy(1f - SkillCDTime / (mTemplate.CDTime * (1f - mCdTimeByBuff)));
		}
		
		if (GetComponent<AttackTarget>().Energy >= 1)
		{
			SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
			mAttackTarget.SetHeroEnergy(1f);
		}
		
		if (GetComponent<AttackTarget>().Health <= 0 && !DoOnce)
		{
			//step 1:while the monster is dead and Di bu Fan Ying Bu Lai;
			GetComponent<AIAgent>().enabled = false;
			// Also halts a ShowEffect wave that is still spreading.
			StopAllCoroutines();
			DoOnce = true;
		}
	}
	#endregion
	
	#region Creat Attack
	
	public override void CreatAttack()
	{
		StartCoroutine(YieldCreatAttack(0.1f));
	}
	
	public IEnumerator YieldCreatAttack(float time)
	{
		yield return new WaitForSeconds(time);
		if (GetComponent<MovementAgent>().IsMoving)
		{
			GetComponent<MovementAgent>().enabled = false;
		}
		GetComponent<AIAgent>().enabled = false;
		//Skill Playing
		if (GetComponent<Animation>().isPlaying)
		{
			GetComponent<Animation>().Stop();
		}
		GetComponent<Animation>().Play("Skill1");
		GetComponent<Animation>().wrapMode = WrapMode.Once;
		StartCoroutine(Init());
	}
	
	public IEnumerator Init()
	{
		//damage and huixueNum
		TotolResumeHealth = 0f;
		// The room is taken before the 2 s wait, so the wave starts where the hero stood when the
		// skill began.
		var pos = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
		yield return new WaitForSeconds(2f);
		StartCoroutine(ShowEffect(pos, GameApp.GameWorld.CurrentTown.ColumnsNumber));
		// ShowEffect keeps running on its own; this wait only times when movement and AI return.
		yield return new WaitForSeconds(1f);
		GetComponent<MovementAgent>().enabled = true;
		if (GameApp.BattleSystem.Context.Settlement != null 
			&& GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay
			&& GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
		{
			GetComponent<AIAgent>().enabled = true;
		}
	}
	
	//effect of huixue, spreading outwards room by room
	public IEnumerator ShowEffect(Room r, int range)
	{
		yield return new WaitForSeconds(0.1f);
		GetShowNum(r, range);
		// Steps run to the length of the longer side, each step hitting one room left and one
		// right when they exist.
		var number = LeftRoom.Count > RightRoom.Count ? LeftRoom.Count : RightRoom.Count;
		DamageAndGetHeath(r);
		for (int i = 0; i < number; i++)
		{
			if (i < LeftRoom.Count && LeftRoom[i] >= 0)
			{
				var room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, LeftRoom[i]);
				GameObject pb = EffectControl.Instance.CreatNormalEffect("Vampireslfx3", false);
				if(pb!=null)
					pb.transform.position = new Vector2(room.Position.x + 4, room.Position.y + 2 * 4);
				DamageAndGetHeath(room);
			}
			// Right columns equal to ColumnsNumber, which GetShowNum can add, are skipped here.
			if (i < RightRoom.Count && RightRoom[i] < GameApp.GameWorld.CurrentTown.ColumnsNumber)
			{
				var room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, RightRoom[i]);
				GameObject pb = EffectControl.Instance.CreatNormalEffect("Vampireslfx3", false);
				if(pb!=null)
					pb.transform.position = new Vector2(room.Position.x + 4, room.Position.y + 2 * 4);
				DamageAndGetHeath(room);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void GetShowNum(Room pos, int range)
	{
		// Lists the columns on each side, nearest first. With 5 columns, start column 2 and range
		// 5, RightRoom is 3,4,5 and LeftRoom is 1,0.
		LeftRoom = new List<int>();
		RightRoom = new List<int>();
		for (int i = 1; i <= range; i++)
		{
			if (pos.Columns + i <= GameApp.GameWorld.CurrentTown.ColumnsNumber)
			{
				RightRoom.Add(pos.Columns + i);
			}
			if (pos.Columns - i >= 0)
			{
				LeftRoom.Add(pos.Columns - i);
			}
		}
	}
	
	public void DamageAndGetHeath(Room room)
	{
		DamgeOnTarget(SelectPowerGeyserTargets(room));
		if (SelectPowerGeyserTargets(room).Count > 0)
		{
			if (GetComponent<AttackTarget>().Health > 0)
			{
				// With PercentA 0.25 and PercentB 0.5, heals happen at totals 0 and 0.25 and stop
				// at 0.5, so at most two rooms heal per cast.
				if (TotolResumeHealth < Template.PercentB)
				{
					TotolResumeHealth += Template.PercentA;
					// The heal scales with current health and target count: 1000 health, PercentA
					// 0.05 and 2 targets give 100.
					var healhnum = (GetComponent<AttackTarget>().Health * Template.PercentA) * SelectPowerGeyserTargets(room).Count;
					TreatMentTarget(GetComponent<AttackTarget>(),(int)healhnum);
				}
			}
		}
	}
	#endregion
}
