/*
 * Runs a hero's charging skill. CreatAttack starts a chain of coroutines that halts movement and
 * AI, spawns a slide effect, and after set delays damages the rooms in a line ahead before giving
 * control back. Update drives the skill-energy bar from a countdown and, while MovingSymbol is
 * set, slides the effect each frame. Init captures StartSkillRoom and SkillOrientation, and
 * AttackAndDamage reads them later; the waits in Init and MovingForWard keep that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroAttackTauren : HeroAttack
{
	private AttackTarget mAttackTarget;
	/// <summary>
	/// Latches the death branch in Update so the AI disable and coroutine stop happen once.
	/// </summary>
	private bool DoOnce;
	/// <summary>
	/// While true, Update calls StartMoving every frame. Init sets it; MovingForWard clears it, or
	/// StartMoving clears it when the effect reaches a town edge.
	/// </summary>
	private bool MovingSymbol;
	private float MovingDis;
	private Room StartSkillRoom;
	private MovementAgent.Orientation SkillOrientation;
	public GameObject MovingEffect;
	
	#region Test
	private void Start()
	{
		
		DoOnce = false;
		MovingSymbol = false;
		mAttackTarget = GetComponent<AttackTarget>();
		mCdTimeByBuff = BufferManager.GetInstance()
							.GetHeroCdTime(GetComponent<Monster>(), EHeroType.Tauren);	//CDTime
		SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
	}
	
	private void Update()
	{
		//CD time
		if (mAttackTarget.Energy < 1 && mAttackTarget.Energy >= 0)
		{
			// Energy counts up only while it is in [0,1). With CDTime 10 and mCdTimeByBuff 0.2 the
			// full countdown is 8; after 2 seconds SkillCDTime is 6 and energy becomes 1 - 6/8 =
			// 0.25.
			SkillCDTime -= Time.deltaTime;
			mAttackTarget.SetHeroEnergy(1f - SkillCDTime / (mTemplate.CDTime * (1f - mCdTimeByBuff)));
		}
		
		if (GetComponent<AttackTarget>().Energy >= 1)
		{
			// Once energy is full, the countdown is refilled and energy is pinned at 1, ready for
			// the next cast.
			SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
			mAttackTarget.SetHeroEnergy(1f);
		}
		
		if (GetComponent<AttackTarget>().Health <= 0 && !DoOnce)
		{
			//step 1:while the monster is dead and Di bu Fan Ying Bu Lai;
			GetComponent<AIAgent>().enabled = false;
			// Stopping coroutines mid-skill also skips the movement and AI re-enable at the end of
			// Init.
			StopAllCoroutines();
			DoOnce = true;
		}
		
		if (MovingSymbol)
		{
			StartMoving();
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
		//creat effect
		MovingEffect = GameApp.InstantiatePrefab("Monster/Tauren/Prefabs/Tauren2");
		MovingEffect.transform.position = gameObject.transform.position;
		MovingEffect.transform.localScale = transform.localScale;
		// The effect object removes itself 3.2 seconds after spawning.
		var auto = MovingEffect.AddComponent<AutoDestroy>();
		auto.DelayTime = 3.2f;
		if (GetComponent<Animation>().isPlaying)
		{
			GetComponent<Animation>().Stop();
		}
		GetComponent<Animation>().Play("Skill1");
		GetComponent<Animation>().wrapMode = WrapMode.Once;
		if (MovingEffect.GetComponent<Animation>().isPlaying)
		{
			MovingEffect.GetComponent<Animation>().Stop();
		}
		MovingEffect.GetComponent<Animation>().Play("Skill1");
		MovingEffect.GetComponent<Animation>().wrapMode = WrapMode.Once;
		StartCoroutine(Init());
	}
	
	public IEnumerator Init()
	{
		yield return new WaitForSeconds(0.6f);
		StartSkillRoom = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
		SkillOrientation = GetComponent<MovementAgent>().orientation;
		// StartMoving divides 46 units by 0.8, giving a slide speed of 57.5 units per second.
		MovingDis = 23f * 2f;
		MovingSymbol = true;
		// Waiting here means movement and AI return only after the damage and the 0.75 s slide
		// window.
		yield return StartCoroutine(MovingForWard());
		var movingRoom = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
		GetComponent<MovementAgent>().enabled = true;
		if (GameApp.BattleSystem.Context.Settlement != null 
			&& GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay
			&& GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
		{
			GetComponent<AIAgent>().enabled = true;
		}
	}
	
	public IEnumerator MovingForWard()
	{
		yield return new WaitForSeconds(0.4f);
		AttackAndDamage();
		yield return new WaitForSeconds(0.35f);
		// Ends the slide even if the effect has not reached the town edge: 0.75 s at 57.5 units/s
		// moves it about 43 units.
		MovingSymbol = false;
	}
	
	public void AttackAndDamage()
	{
		//create target
		List<Room> roomlist = GetRoomList(StartSkillRoom, SkillOrientation);
		foreach (var v in roomlist)
		{
			// The flag passed is whether this hero is on SideB.
			RemoveTargets(v, GetComponent<BattleUnit>().Side == BattleUnitSide.SideB);
		}
		DamgeOnTarget(SelectTaurenTargets(StartSkillRoom, SkillOrientation, mTemplate.RoomRange));
	}
	
	//get room list
	public List<Room> GetRoomList(Room r, MovementAgent.Orientation direction)
	{
		// Collects the start room plus up to RoomRange-1 rooms in the same row toward direction,
		// skipping columns outside the town. At column 1 facing Left with RoomRange 3, it gives
		// columns 1 and 0, and column -1 is dropped.
		var roomlist = new List<Room>();
		if (direction == MovementAgent.Orientation.Left)
		{
			for (int i = 0; i < mTemplate.RoomRange; i++)
			{
				if ((r.Columns - i) >= 0)
				{
					roomlist.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - i));
				}
			}
		}
		else
		{
			for (int i = 0; i < mTemplate.RoomRange; i++)
			{
				if ((r.Columns + i) <= GameApp.GameWorld.CurrentTown.ColumnsNumber - 1)
				{
					roomlist.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + i));
				}
			}
		}
		return roomlist;
	}
	
	//moving forward
	private void StartMoving()
	{
		//left--
		if (GetComponent<MovementAgent>().orientation == MovementAgent.Orientation.Left)
		{
			// Left slides stop at x = 2 and right slides at ColumnsNumber*10 - 2 (78 with 8
			// columns); the effect snaps to the bound and MovingSymbol is cleared.
			if (MovingEffect.transform.position.x > 2f)
			{
				MovingEffect.transform.position = new Vector3(MovingEffect.transform.position.x - MovingDis / 0.8f * Time.deltaTime,
													MovingEffect.transform.position.y,
													MovingEffect.transform.position.z);
			}
			else
			{
				MovingEffect.transform.position = new Vector3(2f, MovingEffect.transform.position.y, MovingEffect.transform.position.z);
				MovingSymbol = false;
			}
		}
		//right++
		else
		{
			if (MovingEffect.transform.position.x < GameApp.GameWorld.CurrentTown.ColumnsNumber * 10 - 2)
			{
				MovingEffect.transform.position = new Vector3(MovingEffect.transform.position.x + MovingDis / 0.8f * Time.deltaTime,
													MovingEffect.transform.position.y,
													MovingEffect.transform.position.z);
			}
			else
			{
				MovingEffect.transform.position = 
					new Vector3(GameApp.GameWorld.CurrentTown.ColumnsNumber * 10 - 2, MovingEffect.transform.position.y, 
					            MovingEffect.transform.position.z);
				MovingSymbol = false;
			}
		}
	}
	
	#endregion
}
