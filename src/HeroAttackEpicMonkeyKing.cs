/*
 * Runs the hero's summon skill: a cooldown fills the hero's energy bar, and when the skill fires
 * three props fly in parabolas to three rooms, each turning into a real monster where it lands.
 * CreatAttack starts YieldCreatAttack, which halts the hero, plays Skill1 and starts Init; Init
 * picks the rooms, spawns the props 0.4 s apart and builds one ParabolaFlyAgent per prop. Update
 * moves each agent every frame and, on arrival, calls the matching StartSummon, which creates the
 * monster through CreatMonster, B or C. Each prop field and its agent field are shared by Init,
 * Update and the summon methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAttackEpicMonkeyKing : HeroAttack
{
	private AttackTarget mAttackTarget;

	/// <summary>
	/// Prop flying to BornRoom. It is destroyed on landing, and the Unity null check on the
	/// destroyed object is what stops Update from summoning a second time.
	/// </summary>
	public GameObject Monster1;

	public GameObject Monster2;

	public GameObject Monster3;

	/// <summary>
	/// Agents for Monster1, Monster2 and Monster3. Each is set by MokeyFly, MokeyFlyB or MokeyFlyC
	/// and is never cleared, so Update keeps calling DoFly on it after landing.
	/// </summary>
	private ParabolaFlyAgent mFlyAgent;

	private ParabolaFlyAgent mFlyAgent1;

	private ParabolaFlyAgent mFlyAgent2;

	/// <summary>
	/// Landing rooms for the centre, left and right props, chosen in Init and passed to the summon
	/// methods when each prop lands.
	/// </summary>
	public Room BornRoom;

	public Room BornRoomL;

	public Room BornRoomR;

	private void Start()
	{
		mAttackTarget = base.GetComponent<AttackTarget>();
		// The buff value is a fraction cut from the template cooldown, so a buff of 0.2 on a
		// CDTime of 10 gives a 8 s cooldown.
		mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.EpicMonkeyKing);
		SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
	}

	private void Update()
	{
		// Energy is the share of the cooldown already spent. With a full cooldown of 8 and
		// SkillCDTime down to 6, energy is 1 - 6/8 = 0.25. A negative energy stops the countdown.
		if (mAttackTarget.Energy < 1f && mAttackTarget.Energy >= 0f)
		{
			SkillCDTime -= Time.deltaTime;
			mAttackTarget.SetHeroEnergy(1f - SkillCDTime / (mTemplate.CDTime * (1f - mCdTimeByBuff)));
		}
		// Once full, the timer is reset to the whole cooldown so the next countdown starts fresh,
		// and energy is held at exactly 1.
		if (base.GetComponent<AttackTarget>().Energy >= 1f)
		{
			SkillCDTime = mTemplate.CDTime * (1f - mCdTimeByBuff);
			mAttackTarget.SetHeroEnergy(1f);
		}
		if (mFlyAgent != null)
		{
			mFlyAgent.DoFly(Time.deltaTime);
			if (Monster1 != null)
			{
				Monster1.GetComponent<Animation>().CrossFade("Rotate");
			}
			// ReachTarget alone would fire on every frame after arrival. The null test on the prop
			// limits the summon to the frame of landing.
			if (mFlyAgent.ReachTarget && Monster1 != null)
			{
				StartSummon(BornRoom);
			}
		}
		if (mFlyAgent1 != null)
		{
			mFlyAgent1.DoFly(Time.deltaTime);
			if (Monster2 != null)
			{
				Monster2.GetComponent<Animation>().CrossFade("Rotate");
			}
			if (mFlyAgent1.ReachTarget && Monster2 != null)
			{
				StartSummonB(BornRoomL);
			}
		}
		if (mFlyAgent2 != null)
		{
			mFlyAgent2.DoFly(Time.deltaTime);
			if (Monster3 != null)
			{
				Monster3.GetComponent<Animation>().CrossFade("Rotate");
			}
			if (mFlyAgent2.ReachTarget && Monster3 != null)
			{
				StartSummonC(BornRoomR);
			}
		}
	}

	public override void CreatAttack()
	{
		StartCoroutine(YieldCreatAttack(0.1f));
	}

	public IEnumerator YieldCreatAttack(float time)
	{
		yield return new WaitForSeconds(time);
		// Runs 0.1 s after CreatAttack. Movement and AI are turned off so the hero stays in place
		// while Skill1 plays once.
		if (GetComponent<MovementAgent>().IsMoving)
		{
			GetComponent<MovementAgent>().enabled = false;
		}
		GetComponent<AIAgent>().enabled = false;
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
		yield return new WaitForSeconds(1.1f);
		// If the hero dies during the 1.1 s wind-up, nothing is summoned and movement and AI are
		// left off.
		if (base.gameObject.GetComponent<AttackTarget>().Health > 0f)
		{
			Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(base.transform.position);
			BornRoom = SelectRoom(r);
			// The side rooms are picked from the target room, not the hero's room, so all three
			// landing points sit in the same row.
			BornRoomL = SelectLRoom(BornRoom);
			BornRoomR = SelectRRoom(BornRoom);
			Monster1 = GameApp.InstantiatePrefab(MonsterTemplate.GetTemplate(mTemplate.SummonTwoMonstertype).Model);
			Monster1.transform.position = base.gameObject.transform.position;
			Monster1.GetComponent<Animation>().Play("Rotate");
			// The landing point is 5 units below the room centre. CreatMonster adds those 5 back
			// when it places the real monster.
			MokeyFly(Monster1, BornRoom.PointCenter - new Vector3(0f, 5f, 0f));
			BattleExpand.Instance.NeedDestoryObjM.Add(Monster1);
			// The three props leave 0.4 s apart, so they land at different times.
			yield return new WaitForSeconds(0.4f);
			Monster2 = GameApp.InstantiatePrefab(MonsterTemplate.GetTemplate(mTemplate.SummonTwoMonstertype).Model);
			Monster2.transform.position = base.gameObject.transform.position;
			Monster2.GetComponent<Animation>().Play("Rotate");
			MokeyFlyB(Monster2, BornRoomL.PointCenter - new Vector3(0f, 5f, 0f));
			BattleExpand.Instance.NeedDestoryObjM.Add(Monster2);
			yield return new WaitForSeconds(0.4f);
			Monster3 = GameApp.InstantiatePrefab(MonsterTemplate.GetTemplate(mTemplate.SummonTwoMonstertype).Model);
			Monster3.transform.position = base.gameObject.transform.position;
			Monster3.GetComponent<Animation>().Play("Rotate");
			MokeyFlyC(Monster3, BornRoomR.PointCenter - new Vector3(0f, 5f, 0f));
			BattleExpand.Instance.NeedDestoryObjM.Add(Monster3);
			GetComponent<MovementAgent>().enabled = true;
			// AI is switched back on only in a recorded, non-replay battle, while the hero is
			// alive and the enemy palace still stands.
			if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && GetComponent<AttackTarget>().Health > 0f && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
			{
				GetComponent<AIAgent>().enabled = true;
			}
		}
	}

	public void StartSummon(Room r)
	{
		// A real monster is made only when a settlement exists and the battle is not a replay.
		// Otherwise the prop is just removed.
		if (GameApp.BattleSystem.Context.Settlement != null)
		{
			if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
			{
				CreatMonster(r, mTemplate, GetComponent<BattleUnit>().Side);
			}
			else
			{
				UnityEngine.Object.Destroy(Monster1);
			}
		}
		else
		{
			UnityEngine.Object.Destroy(Monster1);
		}
	}

	public void StartSummonB(Room r)
	{
		if (GameApp.BattleSystem.Context.Settlement != null)
		{
			if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
			{
				CreatMonsterB(r, mTemplate, GetComponent<BattleUnit>().Side);
			}
			else
			{
				UnityEngine.Object.Destroy(Monster2);
			}
		}
		else
		{
			UnityEngine.Object.Destroy(Monster2);
		}
	}

	public void StartSummonC(Room r)
	{
		if (GameApp.BattleSystem.Context.Settlement != null)
		{
			if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
			{
				CreatMonsterC(r, mTemplate, GetComponent<BattleUnit>().Side);
			}
			else
			{
				UnityEngine.Object.Destroy(Monster3);
			}
		}
		else
		{
			UnityEngine.Object.Destroy(Monster3);
		}
	}

	public void CreatMonster(Room r, SkillTemplate template, BattleUnitSide side)
	{
		// The centre summon uses the template's Monstertype. The side summons in CreatMonsterB and
		// CreatMonsterC use SummonTwoMonstertype, which is also the prop model.
		Monster monster = Monster.Create(template.Monstertype, side, CommonSettings.MonsterPosz, r.Rows, r.Columns, 0, 0, null, false, true, false, true, false);
		monster.isIgnoreBuff = true;
		// The monster takes the prop's x and its y plus 5, keeping its own z, so it appears where
		// the prop landed at room height.
		monster.transform.position = new Vector3(Monster1.transform.position.x, Monster1.transform.position.y + 5f, monster.transform.position.z);
		UnityEngine.Object.Destroy(Monster1);
		if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			GameApp.BattleSystem.Recorder.Record_CreateMonster(monster, 0, 0, 0, 100);
			// UseSoldiersType keeps each type once, so repeated summons of the same type add
			// nothing.
			if (!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(monster.Template.Type))
			{
				GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(monster.Template.Type);
			}
		}
		monster.gameObject.GetComponent<AIAgent>().enabled = true;
		monster.gameObject.GetComponent<MovementAgent>().enabled = true;
		// HeroSummonLifeTime gets the skill's BuffTime, which bounds how long the summoned monster
		// lives.
		HeroSummonLifeTime heroSummonLifeTime = monster.gameObject.AddComponent<HeroSummonLifeTime>();
		heroSummonLifeTime.LifeTimeToDeath = base.Template.BuffTime;
	}

	public void CreatMonsterB(Room r, SkillTemplate template, BattleUnitSide side)
	{
		// Same steps as CreatMonster, but for the left room's prop Monster2.
		Monster monster = Monster.Create(template.SummonTwoMonstertype, side, CommonSettings.MonsterPosz, r.Rows, r.Columns, 0, 0, null, false, true, false, true, false);
		monster.isIgnoreBuff = true;
		monster.transform.position = new Vector3(Monster2.transform.position.x, Monster2.transform.position.y + 5f, monster.transform.position.z);
		UnityEngine.Object.Destroy(Monster2);
		if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			GameApp.BattleSystem.Recorder.Record_CreateMonster(monster, 0, 0, 0, 100);
			if (!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(monster.Template.Type))
			{
				GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(monster.Template.Type);
			}
		}
		monster.gameObject.GetComponent<AIAgent>().enabled = true;
		monster.gameObject.GetComponent<MovementAgent>().enabled = true;
		HeroSummonLifeTime heroSummonLifeTime = monster.gameObject.AddComponent<HeroSummonLifeTime>();
		heroSummonLifeTime.LifeTimeToDeath = base.Template.BuffTime;
	}

	public void CreatMonsterC(Room r, SkillTemplate template, BattleUnitSide side)
	{
		// Same steps as CreatMonsterB, but for the right room's prop Monster3.
		Monster monster = Monster.Create(template.SummonTwoMonstertype, side, CommonSettings.MonsterPosz, r.Rows, r.Columns, 0, 0, null, false, true, false, true, false);
		monster.isIgnoreBuff = true;
		monster.transform.position = new Vector3(Monster3.transform.position.x, Monster3.transform.position.y + 5f, monster.transform.position.z);
		UnityEngine.Object.Destroy(Monster3);
		if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			GameApp.BattleSystem.Recorder.Record_CreateMonster(monster, 0, 0, 0, 100);
			if (!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(monster.Template.Type))
			{
				GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(monster.Template.Type);
			}
		}
		monster.gameObject.GetComponent<AIAgent>().enabled = true;
		monster.gameObject.GetComponent<MovementAgent>().enabled = true;
		HeroSummonLifeTime heroSummonLifeTime = monster.gameObject.AddComponent<HeroSummonLifeTime>();
		heroSummonLifeTime.LifeTimeToDeath = base.Template.BuffTime;
	}

	/// <summary>
	/// Builds a parabola to targetPos, starting at depth -350. Horizontal distance sets totalFlyTime
	/// linearly from 1.2 up to 2 at 160 units or more; totalHight is the vertical distance plus a 15 unit
	/// rise. For dx 80, dy 0: totalFlyTime 1.6, totalHight 15, gravity (30+30+60)/2.56 = 46.875, totalHightFlyTime =
	/// sqrt(30/46.875) = 0.8.
	/// </summary>
	public void MokeyFly(GameObject monster, Vector3 targetPos, bool IgnoreRotate = false)
	{
		Vector3 position = monster.transform.position;
		// The rise and the fall are both timed by gravity. The value appears below so that a climb
		// of bulge plus a drop of totalHight take exactly totalFlyTime.
		position.z = -350f;
		float minFlyTime = 1.2f;
		float maxFlyTime = 2f;
		float maxFlyDistance = 160f;
		float bulge = 15f;
		Vector3 targetPoint = targetPos;
		Vector3 startToTarget = targetPoint - position;
		float totalFlyTime = 0f;
		if (Mathf.Abs(startToTarget.x) > maxFlyDistance)
		{
			totalFlyTime = maxFlyTime;
		}
		else
		{
			totalFlyTime = (maxFlyTime - minFlyTime) * Mathf.Abs(startToTarget.x) / maxFlyDistance + minFlyTime;
		}
		float totalHight = Mathf.Abs(startToTarget.y) + bulge;
		// This equals (sqrt(2*bulge) + sqrt(2*totalHight))^2 / totalFlyTime^2, so sqrt(2*bulge/g)
		// + sqrt(2*totalHight/g) = totalFlyTime.
		float gravity = (2f * bulge + 2f * totalHight + 4f * Mathf.Sqrt(bulge * totalHight)) / (totalFlyTime * totalFlyTime);
		// This is the time to fall totalHight under that gravity. The agent always gets
		// IgnoreRotate true, whatever the caller passes.
		float totalHightFlyTime = Mathf.Sqrt(2f * totalHight / gravity);
		monster.gameObject.transform.position = position;
		mFlyAgent = new ParabolaFlyAgent(bulge, totalHight, totalHightFlyTime, totalFlyTime, startToTarget, targetPoint, monster.gameObject, IgnoreRotate: true);
	}

	/// <summary>
	/// Same flight maths as MokeyFly, but it sets mFlyAgent1 and takes no IgnoreRotate parameter.
	/// </summary>
	public void MokeyFlyB(GameObject monster, Vector3 targetPos)
	{
		Vector3 position = monster.transform.position;
		position.z = -350f;
		float minFlyTime = 1.2f;
		float maxFlyTime = 2f;
		float maxFlyDistance = 160f;
		float bulge = 15f;
		Vector3 targetPoint = targetPos;
		Vector3 startToTarget = targetPoint - position;
		float totalFlyTime = 0f;
		if (Mathf.Abs(startToTarget.x) > maxFlyDistance)
		{
			totalFlyTime = maxFlyTime;
		}
		else
		{
			totalFlyTime = (maxFlyTime - minFlyTime) * Mathf.Abs(startToTarget.x) / maxFlyDistance + minFlyTime;
		}
		float totalHight = Mathf.Abs(startToTarget.y) + bulge;
		float gravity = (2f * bulge + 2f * totalHight + 4f * Mathf.Sqrt(bulge * totalHight)) / (totalFlyTime * totalFlyTime);
		float totalHightFlyTime = Mathf.Sqrt(2f * totalHight / gravity);
		monster.gameObject.transform.position = position;
		mFlyAgent1 = new ParabolaFlyAgent(bulge, totalHight, totalHightFlyTime, totalFlyTime, startToTarget, targetPoint, monster.gameObject, IgnoreRotate: true);
	}

	/// <summary>
	/// Same flight maths as MokeyFly, but it sets mFlyAgent2.
	/// </summary>
	public void MokeyFlyC(GameObject monster, Vector3 targetPos)
	{
		Vector3 position = monster.transform.position;
		position.z = -350f;
		float minFlyTime = 1.2f;
		float maxFlyTime = 2f;
		float maxFlyDistance = 160f;
		float bulge = 15f;
		Vector3 targetPoint = targetPos;
		Vector3 startToTarget = targetPoint - position;
		float totalFlyTime = 0f;
		if (Mathf.Abs(startToTarget.x) > maxFlyDistance)
		{
			totalFlyTime = maxFlyTime;
		}
		else
		{
			totalFlyTime = (maxFlyTime - minFlyTime) * Mathf.Abs(startToTarget.x) / maxFlyDistance + minFlyTime;
		}
		float totalHight = Mathf.Abs(startToTarget.y) + bulge;
		float gravity = (2f * bulge + 2f * totalHight + 4f * Mathf.Sqrt(bulge * totalHight)) / (totalFlyTime * totalFlyTime);
		float totalHightFlyTime = Mathf.Sqrt(2f * totalHight / gravity);
		monster.gameObject.transform.position = position;
		mFlyAgent2 = new ParabolaFlyAgent(bulge, totalHight, totalHightFlyTime, totalFlyTime, startToTarget, targetPoint, monster.gameObject, IgnoreRotate: true);
	}

	/// <summary>
	/// For SideB heroes, this steps one room toward the palace. In the palace's row it moves one
	/// column toward the palace's x, and otherwise one row toward the palace's row. Any other side
	/// gets its own room back.
	/// </summary>
	public Room SelectRoom(Room r)
	{
		if (GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
		{
			if (GameApp.GameWorld.CurrentTown.Palace.LocationRows == r.Rows)
			{
				if (GameApp.GameWorld.CurrentTown.Palace.Position.position.x > r.Position.x)
				{
					return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + 1);
				}
				return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - 1);
			}
			if (GameApp.GameWorld.CurrentTown.Palace.LocationRows > r.Rows)
			{
				return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows + 1, r.Columns);
			}
			return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows - 1, r.Columns);
		}
		return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns);
	}

	public Room SelectLRoom(Room r)
	{
		// The left room is not used from column 1 or below, so a hero there lands the left summon
		// in the centre room.
		if (r.Columns > 1)
		{
			return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - 1);
		}
		return r;
	}

	public Room SelectRRoom(Room r)
	{
		// With ColumnsNumber 5, columns up to 3 step right. Column 4 returns r, so the right
		// summon shares the centre room.
		if (r.Columns < GameApp.GameWorld.CurrentTown.ColumnsNumber - 1)
		{
			return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + 1);
		}
		return r;
	}
}
