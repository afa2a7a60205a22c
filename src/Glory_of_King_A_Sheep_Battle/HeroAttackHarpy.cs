/*
 * Runs the harpy hero's skill, which lays a timed room buff along the whole floor row the hero
 * stands on. CreatAttack halts the hero and plays Skill1. Init then plays a sound and starts
 * ShowEffect; after 1.9 seconds it restores movement and, in a live battle with the hero alive,
 * its AI. ShowEffect places an effect on the hero's room and spreads outward one column to each
 * side every 0.1 seconds, attaching a RoomBuffAI to each effect. Every effect is kept in
 * EffectobjList, so Update can destroy them all and stop all coroutines a single time when the
 * hero's health drops to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Glory_of_King_A_Sheep_Battle
{
	/// <summary>
	/// 鹫身妖姬
	/// </summary>
public class HeroAttackHarpy:HeroAttack
{
	private AttackTarget mAttackTarget;
	/// <summary>
	/// Effects spawned by this hero, destroyed when it dies.
	/// </summary>
	List<GameObject> EffectobjList = new List<GameObject>();

	/// <summary>
	/// GetShowNum fills these lists with column indexes to the left and right of the hero's room,
	/// nearest first.
	/// </summary>
	List<int> LeftRoom;  //以防守英雄所在的行（同层）
	List<int> RightRoom;  //以防守英雄所在的行（同层）

	private void Start(){
		mAttackTarget=GetComponent<AttackTarget>();
		mCdTimeByBuff=BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(),EHeroType.Harpy);
		SkillCDTime=mTemplate.CDTime*(1-mCdTimeByBuff);
	}
	/// <summary>
	/// Makes the death cleanup in Update run a single time.
	/// </summary>
	bool DoOnce=false;
	private void Update(){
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

		// Death cleanup: stopping coroutines halts any spreading still in progress and any
		// PlayStand triggers not yet fired.
		if(GetComponent<AttackTarget>().Health <= 0&&!DoOnce)
		{
			GetComponent<AIAgent>().enabled=false;
			for (int i =0; i < EffectobjList.Count; i++) {
				if (EffectobjList[i] != null) {
					Destroy (EffectobjList [i].gameObject);
				}
			}
			EffectobjList.Clear ();
			StopAllCoroutines();  
			DoOnce=true;
		}
	}
	
	public override void CreatAttack()
	{
		StartCoroutine(YieldCreatAttack(0.1f));
	}
	public IEnumerator YieldCreatAttack(float time)
	{
		yield return new WaitForSeconds(time);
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
		yield return new WaitForSeconds(0.2f);
		Room r=GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(transform.position);
		GameApp.PlaySound("HeroSkill_Bird");
		// The range is the column count, so the spread can cover the full row.
		StartCoroutine(ShowEffect(r, GameApp.GameWorld.CurrentTown.ColumnsNumber));
		yield return new WaitForSeconds(1.9f);
		GetComponent<MovementAgent>().enabled=true;
		
		if(GameApp.BattleSystem.Context.Settlement!=null 
		   && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay 
		   && GetComponent<AttackTarget>().Health>0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
			GetComponent<AIAgent>().enabled=true;
	}

	public IEnumerator ShowEffect(Room r,int range)
	{
		yield return new WaitForSeconds(0.2f);
		GameObject Effect = EffectControl.Instance.CreatNormalEffect("HarpySkill1", false);
		// Each effect is registered both in BattleExpand's list and in EffectobjList, which this
		// hero uses for its own death cleanup.
		BattleExpand.Instance.NeedDestoryObjM.Add (Effect);
		EffectobjList.Add (Effect);
		Animator effectAnim = Effect.transform.GetComponent<Animator>();
		StartCoroutine(WaitToPlay(effectAnim, "PlayStand", 2.2f));
		Effect.transform.position=new Vector2 (r.Position.x,r.Position.y);

		GetShowNum (r, range);

		// The loop runs as many steps as the longer side, so both sides advance together. For
		// example, with the hero in column 2 of 5, LeftRoom is 1,0 and RightRoom is 3,4,5. The
		// three steps place columns 1 and 3, then 0 and 4, and column 5 is skipped by the
		// ColumnsNumber check.
		int number = LeftRoom.Count > RightRoom.Count ? LeftRoom.Count : RightRoom.Count;

		ProtectAndAddHeath (r,Effect);
		for (int i = 0; i < number; i++) {
			if (i < LeftRoom.Count) {
				if (LeftRoom [i] >= 0) {
					Room pos = GameApp.GameWorld.CurrentTown.GetRoomByLocation (r.Rows, LeftRoom [i]);
					GameObject EffectLeft = EffectControl.Instance.CreatNormalEffect ("HarpySkill1", false);
					BattleExpand.Instance.NeedDestoryObjM.Add (EffectLeft);
					EffectobjList.Add (EffectLeft);
					Animator leftAnim = EffectLeft.transform.GetComponent<Animator>();
					StartCoroutine(WaitToPlay(leftAnim, "PlayStand", 2.2f));
					EffectLeft.transform.position = new Vector2 (pos.Position.x, pos.Position.y);
					ProtectAndAddHeath (pos, EffectLeft);
				}
			}
			if (i < RightRoom.Count) {
				if (RightRoom [i] < GameApp.GameWorld.CurrentTown.ColumnsNumber) {
					Room pos = GameApp.GameWorld.CurrentTown.GetRoomByLocation (r.Rows, RightRoom [i]);
					GameObject EffectRight = EffectControl.Instance.CreatNormalEffect ("HarpySkill1", false);
					BattleExpand.Instance.NeedDestoryObjM.Add (EffectRight);
					EffectobjList.Add (EffectRight);
					Animator rightAnim = EffectRight.transform.GetComponent<Animator>();
					StartCoroutine(WaitToPlay(rightAnim, "PlayStand", 2.2f));
					EffectRight.transform.position = new Vector2 (pos.Position.x, pos.Position.y);
					ProtectAndAddHeath (pos, EffectRight);
				}
			}
			yield return new WaitForSeconds (0.1f);
		}
	}

	public IEnumerator WaitToPlay(Animator animator, string Name, float time)
	{
		yield return new WaitForSeconds(time);
		// The effect may have been destroyed in the meantime; Unity then reports the Animator as
		// null.
		if (animator != null)
			animator.SetBool (Name, true); 
	}

	/// <summary>
	/// The lists are rebuilt on every cast, nearest columns first. The right side stops at
	/// ColumnsNumber and the left side at 0.
	/// </summary>
	public void GetShowNum(Room pos,int range)
	{
		LeftRoom=new List<int>();
		RightRoom=new List<int>();
		for (int i = 1; i <= range; i++) {
			if (pos.Columns + i <= GameApp.GameWorld.CurrentTown.ColumnsNumber) {
				RightRoom.Add (pos.Columns + i);
			}
			if (pos.Columns - i >= 0) {
				LeftRoom.Add (pos.Columns - i);
			}
		}
	}

	public void ProtectAndAddHeath(Room room,GameObject obj)
	{
		// The RoomBuffAI carries the skill's BuffTime, DefenceValue and AoeTreatment for that
		// room, with this hero as its source.
		obj.AddComponent<RoomBuffAI>().InitRoomBuff(Template.BuffTime,Template.DefenceValue,Template.AoeTreatment,room,this);
	}
}
}
