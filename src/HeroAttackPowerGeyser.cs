/*
 * Drives a hero skill that fills an energy bar over a buff-shortened cooldown and, when cast,
 * pauses the hero, shakes the camera, then spawns effects and deals damage room by room in the
 * direction the hero faces. Update turns the remaining cooldown into a 0..1 energy value.
 * CreatAttack starts the chain YieldCreatAttack then Init, which disables movement and AI, waits
 * out the animation timing, restores control, and walks the rooms that GetRoomList returns.
 * CreatHeroSkill places one effect per room index, offset from the first room's position.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HeroAttackPowerGeyser : HeroAttack
{
	void Start () 
	{
		// mCdTimeByBuff is a fraction taken off the template cooldown; with CDTime 10 and a buff
		// of 0.2, SkillCDTime starts at 8 seconds.
		mCdTimeByBuff=BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(),EHeroType.Duke);
		SkillCDTime = mTemplate.CDTime*(1 - mCdTimeByBuff);
	}

	void Update () 
	{
		// Energy is 1 - remaining/full cooldown, so it climbs from 0 to 1 as SkillCDTime counts
		// down; with 8 s full and 2 s left it is 0.75. Negative energy skips this branch.
		if(GetComponent<AttackTarget>().Energy<1 && GetComponent<AttackTarget>().Energy>=0)
		{
			SkillCDTime -= Time.deltaTime;
			GetComponent<AttackTarget>().SetHeroEnergy(1 -  SkillCDTime / (mTemplate.CDTime*(1 - mCdTimeByBuff)));
		}
		// Once full, the countdown is reset and energy is pinned at exactly 1, so the next fill
		// starts from the full cooldown when energy drops below 1 again.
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
		// Movement is disabled only if the agent is moving, while AI is always disabled; Init
		// turns both back on.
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
		// isProtected covers only the 1.7 s wind-up and is cleared before any damage is dealt.
		GetComponent<BattleUnit>().isProtected = true;
		yield return new WaitForSeconds(1.7f);
		if (ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>() == null)
		{
			ShakeInfo.shakeInfo.CameraObj.AddComponent<XShake>();
		}
		XShake mShake = ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>();
		mShake.TimeLength = ShakeInfo.GetShakeLevelInfo(4).TimeLength;
		mShake.ShakeRange = ShakeInfo.GetShakeLevelInfo(4).ShakeRange;
		mShake.Frequency = ShakeInfo.GetShakeLevelInfo(4).Frequency;
		mShake.Damping = ShakeInfo.GetShakeLevelInfo(4).Damping;
		// Orientation is read before movement is re-enabled and drives both room selection and
		// effect placement.
		MovementAgent.Orientation direction = GetComponent<MovementAgent>().orientation;
		GetComponent<MovementAgent>().enabled = true;
		// AI stays off during replays, when Settlement is null, or when the hero has no health
		// left.
		if (GetComponent<AttackTarget>().Health>0 && GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			GetComponent<AIAgent>().enabled= true;
		}
		GetComponent<BattleUnit>().isProtected = false;
		Room room = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
		List<Room> roomList = GetRoomList(room, direction);
		Vector3 pos;
		// With no rooms in range the fallback position goes unused, because the loop below runs
		// zero times.
		if (roomList.Count >= 1)
		{
			pos = roomList[0].Position;
		}
		else
		{
			pos = gameObject.transform.localPosition;
		}
		for (int i = 0; i < roomList.Count; i++)
		{
			CreatHeroSkill(i, direction, pos);
			yield return new WaitForSeconds(0.5f);
			// The hero's own room is hit once, together with the first neighbouring room; each
			// later iteration damages one more room after its 0.5 s delay.
			if (i == 0)
			{
				DamgeOnTarget(SelectPowerGeyserTargets(room));
			}
			DamgeOnTarget(SelectPowerGeyserTargets(roomList[i]));
		}
		if (GameApp.BattleSystem.Context.Settlement!=null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && GetComponent<AttackTarget>().Health>0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
		{
			GetComponent<AIAgent>().enabled= true;
		}
	}

	public void CreatHeroSkill(int r, MovementAgent.Orientation orgientation, Vector3 pos)
	{
		GameObject effect = EffectControl.Instance.CreatNormalEffect("Hellfire", false);
		effect.transform.position = pos;
		if (orgientation == MovementAgent.Orientation.Left)
		{
			// Effect r sits r*10 units from the first room's position, to the left, or to the
			// right with an extra 5; z is forced to -350. Facing right, index 2 gives x+25.
			effect.transform.position = new Vector3(effect.transform.position.x - r * 10f, effect.transform.position.y, -350f);
		}
		else
		{
			effect.transform.position = new Vector3(effect.transform.position.x + r * 10f + 5f, effect.transform.position.y, -350f);
		}
	}

	public List<Room> GetRoomList(Room r, MovementAgent.Orientation direction)
	{
		List<Room> rooms = new List<Room>();
		if (direction == MovementAgent.Orientation.Left)
		{
			// Collects up to RoomRange rooms on the same row, starting next to r and moving
			// outward; columns past the town's edge are skipped, so near an edge fewer rooms come
			// back. From column 1 facing left with RoomRange 3, only column 0 is returned.
			for (int offset = 1; offset <= mTemplate.RoomRange; offset++)
			{
				if (r.Columns - offset >= 0)
				{
					rooms.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - offset));
				}
			}
		}
		else
		{
			for (int offset = 1; offset <= mTemplate.RoomRange; offset++)
			{
				if (r.Columns + offset <= GameApp.GameWorld.CurrentTown.ColumnsNumber - 1)
				{
					rooms.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + offset));
				}
			}
		}
		return rooms;
	}
}
