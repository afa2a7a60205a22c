/*
 * Holds a dragon's breath state for one battle. The constructor picks the level template, Update
 * counts the cooldown down, and UseDragonBreath spends a breath. Spending a breath starts the
 * battle, creates the breath, counts the use in the settlement and registers this unit as the
 * dragon entry of the expedition army.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class DragonCombatUnit : CombatUnit
{
	public DragonCombatUnit(int dragonLv , int satiety) : base()
	{
		Satiety = satiety;

		// Only type 4 templates of the same level match, and the last match enumerated wins. One
		// must exist, because Template is read right after the loop.
		foreach (ExtendFacilityTemplate e in ExtendFacilityTemplate.msTemplates.Values)
		{
			if (e.Type == 4 && e.Level == dragonLv)
			{
				Template = e;
			}
		}
		BreathNum = Template.BreathMAXNumber;
	}
	
	public int BreathNum;
	public int Satiety;
	
	private float mBreathCD = 0;
	
	public void Update(float dt)
	{
		if (mBreathCD > 0) 
		{
			mBreathCD -= dt;
			if (mBreathCD < 0)
			{
				mBreathCD = 0;
			}
		}
	}
	
	private bool IsCooling
	{
		get
		{
			return mBreathCD > 0;
		}
	}

	public float BreathCD
	{
		get
		{
			return mBreathCD;
		}
	}
	
	public ExtendFacilityTemplate Template;
	
	public void UseDragonBreath(Vector3 pos)
	{
		if(BreathCD >0){
			GameApp.GameGui.AddTips(ETipsType.DragonUI_BreathCDTips);
			return ;
		}
		if(BreathNum == 0) return ;
		GameApp.BattleSystem.StartBattle();
		//创建龙息的实例表示
		GameApp.BattleSystem.CreatDragon(pos, Template ,Satiety, false, 0, true);
		
		if(GameApp.BattleSystem.Context.Settlement.UseDragonCount.ContainsKey(1)){
			GameApp.BattleSystem.Context.Settlement.UseDragonCount[1] ++;
		}else{
			GameApp.BattleSystem.Context.Settlement.UseDragonCount.Add(1,1);
		}

		
		BreathNum--;
		// The last breath sets no cooldown, so BreathCD stays 0 once BreathNum reaches 0.
		if (BreathNum > 0) 
		{
			mBreathCD = Template.BreathCD;
		}
		
		Dictionary<ECombatUnitType, Dictionary<int, CombatUnit>> ExpeditionsArmy = GameApp.BattleSystem.Context.MyTown.BattleSettlement.ExpeditionsArmy;
		Dictionary<int, CombatUnit> d = null;
		if (!ExpeditionsArmy.TryGetValue(ECombatUnitType.Dragon, out d))
		{
			d = new Dictionary<int, CombatUnit>();
			ExpeditionsArmy.Add(ECombatUnitType.Dragon, d);
			d[1] = this;
		}
		// The dragon entry is added only when none exists yet, but these fields are rewritten on
		// every use.
		CombatUnit cu = this;
		cu.CombatUnitType = ECombatUnitType.Dragon;
		cu.BeforeCount = Template.BreathMAXNumber;
		cu.Count = 0;
		// Example: with 3 breaths at most, the first use leaves BreathNum at 2 and records 1
		// breath used.
		cu.SetUseBreathCount(Template.BreathMAXNumber - BreathNum);
		cu.MonsterTemplate = null;
		cu.MagicTemplate = null;
	}
	
	public float GetCDProgress()
	{
		return mBreathCD / Template.BreathCD;
	}
	

	
}
