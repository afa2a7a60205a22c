/*
 * Fills a table with one monster icon per EMonsterType value, leaving out five excluded types.
 * Clicking an icon hides its New marker, opens the Weapon panel with that monster's entry from the
 * player town's mMonsterTechs, and reports the view to the town.
 */
using UnityEngine;
using System;

public class TechController : GuiController
{
	public UITable MonsterTable;
	public GameObject MonsterIcon;
	
	public override void BeforeShow()
	{
		int _own = MonsterTable.transform.childCount;
		// The 5 subtracted here matches the five types skipped in the loop below, so child i of
		// the table gets the i-th kept type. Icons are only ever added here, never removed.
		int _count = Enum.GetValues(typeof(EMonsterType)).Length - 5;
		for (int i = 0; i < _count - _own; i++)
		{
			NGUITools.AddChild(MonsterTable.gameObject, MonsterIcon);
		}
		
		int count = 0;
		foreach (int j in Enum.GetValues(typeof(EMonsterType)))
		{
			EMonsterType _type = (EMonsterType)j;
			if (_type == EMonsterType.FlyBoom || _type == EMonsterType.Skeleton 
				|| _type == EMonsterType.Present || _type == EMonsterType.MokeySummon
				|| _type == EMonsterType.MokeyKingSummon) continue;

			TechMonsterIcon _tget = MonsterTable.transform.GetChild(count).GetComponent<TechMonsterIcon>();
			_tget.Init(_type);
			count++;
			UIEventListener.Get(_tget.gameObject).onClick = OnClickMonster;
		}
	}
	
	public override void BeforeHidden()
	{
	
	}
	
	//点击怪物
	void OnClickMonster(GameObject go)
	{
		TechMonsterIcon _icon = go.GetComponent<TechMonsterIcon>();
		if(_icon == null) return;
		
		_icon.New.SetActive(false);
		
		EMonsterType _type = _icon.monsterType;
		
		XTable _table = new XTable();
		_table["Tech"] = GameApp.GameWorld.PlayerTown.mMonsterTechs[_type];
		GameApp.GameGui.OpenUI(EUiPanel.Weapon, _table);
		
		GameApp.GameWorld.PlayerTown.ViewMonsterTech(_type);
	}
	
}
