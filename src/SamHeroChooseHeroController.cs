/*
 * Lets the player choose which town heroes fill the slots of the SamHeroTreasure activity. Awake
 * builds MaxSlot slot widgets and BeforeShow fills them from the saved hero list. BeforeShow also
 * sorts the town's heroes by stage into three grids and marks each icon checked when its hero is
 * already slotted. Clicking a grid icon moves its hero into the first free unlocked slot or takes
 * it out. Clicking a slot empties it and unchecks the matching icon. Heroes are matched by
 * HeroType, not by object, and only Ok writes the slotted types back before reopening
 * ActivityCastleIntrude3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SamHeroChooseHeroController : GuiController
{
	public UIGrid[] HeroTable;
	public SamHeroSmallIcon[] HeroIconPrefab;
	public SamHeroIconSlot SamHeroSlotPrefab;
	public UIGrid SamHeroSlotTable;
	public UIButton ButtonOk;
	public UIButton ButtonCancel;
	/// <summary>
	/// Slots in display order, with the scene's own prefab instance at index 0, so after Awake the
	/// list holds MaxSlot entries; only indices below GetUnlockCount() accept heroes.
	/// </summary>
	List<SamHeroIconSlot> mListHeroIcon = new List<SamHeroIconSlot>();

	SamHeroTreasure SamHeroTreasure
	{
		get
		{
			return GameApp.ActivitiesSystem.SamHeroTreasure;
		}
	}
	void Awake()
	{
		mListHeroIcon.Add(SamHeroSlotPrefab);
		// The loop runs MaxSlot - 1 times because the prefab instance already counts as the first
		// slot; for example, MaxSlot 5 adds 4 clones.
		for (int i = 0; i < SamHeroTreasure.MaxSlot - 1; i++)
		{
			GameObject go = NGUITools.AddChild(SamHeroSlotTable.gameObject, SamHeroSlotPrefab.gameObject);
			mListHeroIcon.Add(go.GetComponent<SamHeroIconSlot>());
		}
		SamHeroSlotTable.Reposition();
		foreach (Transform tr in SamHeroSlotTable.transform)
		{
			UIEventListener.Get(tr.gameObject).onClick = OnclickSlotHero;
		}
	}
	// Use this for initialization
	void Start()
	{
		UIEventListener.Get(ButtonOk.gameObject).onClick = OnclickOk;
		UIEventListener.Get(ButtonCancel.gameObject).onClick = OnclickCancel;
	}

	public override void  BeforeShow()
	{
		InitHero();
	}

	public override void  BeforeHidden()
	{
	}

	/// <summary>
	/// Clicks on empty slots or on objects without a slot component are ignored.
	/// </summary>
	void OnclickSlotHero(GameObject go)
	{
		SamHeroIconSlot slot = go.GetComponent<SamHeroIconSlot>();
		if (slot == null)
			return;
		Hero hero = slot.Hero;
		if (hero == null)
			return;
		RemoveHero(hero);
		UncheckHero(hero);
	}

	void UncheckHero(Hero hero)
	{
		// Every stage grid is scanned because a hero type appears at most once per listing, but
		// its grid is not known here.
		for (int i = 0; i < this.HeroTable.Length; i++)
		{
			Transform tb = this.HeroTable[i].transform;
			if (tb == null)
				return;
			SamHeroSmallIcon[] icons = tb.GetComponentsInChildren<SamHeroSmallIcon>();
			foreach (SamHeroSmallIcon icon in icons)
			{
				if (icon.Hero != null && IsSameHero(icon.Hero, hero))
				{
					icon.Check = false;
				}
			}
		}
	}

	void InitHero()
	{
		// Saved heroes fill slots in list order and surplus slots get null; slots at index
		// unlockCount or above are initialised locked.
		int unlockCount = SamHeroTreasure.GetUnlockCount();
		//刷新自动英雄搭配
		List<Hero> listHero = SamHeroTreasure.GetHeros();
		for (int i = 0; i < this.mListHeroIcon.Count; i++)
		{
			SamHeroIconSlot slot = mListHeroIcon[i];
			Hero hero = null;
			if (i < listHero.Count)
			{
				hero = listHero[i];
			}
			else
			{
				hero = null;
			}
			slot.Init(hero, i >= unlockCount);
		}
		// 刷新英雄列表
		ICollection<Hero> listAllHero = GameApp.GameWorld.CurrentTown.Heroes.Values;
		List<Hero> stage1Heroes = new List<Hero>();
		List<Hero> stage2Heroes = new List<Hero>();
		List<Hero> stage3Heroes = new List<Hero>();
		// A hero whose HeroStage is not 1, 2 or 3 appears in no grid.
		foreach (Hero hero in listAllHero)
		{
			int heroStage = hero.mMonsterTemplate.ExtendTemplate.HeroStage;
			if (heroStage == 1)
			{
				stage1Heroes.Add(hero);
			}
			if (heroStage == 2)
			{
				stage2Heroes.Add(hero);
			}
			if (heroStage == 3)
			{
				stage3Heroes.Add(hero);
			}
		}
		// The second argument picks HeroTable[stage - 1], so stage-1 heroes go into HeroTable[2]
		// and stage-3 heroes into HeroTable[0].
		this.InitHero(stage1Heroes, 3);
		this.InitHero(stage2Heroes, 2);
		this.InitHero(stage3Heroes, 1);
		StartCoroutine(Reposition());
	}

	/// <summary>
	/// Waits until the end of the frame, after each grid's own Reposition, and then lays out the
	/// UITable that holds HeroTable[0].
	/// </summary>
	IEnumerator Reposition()
	{
		yield return new WaitForEndOfFrame();
		UITable table = this.HeroTable[0].GetComponentInParent<UITable>();
		if (table != null)
		{
			table.Reposition();
		}
	}

	/// <summary>
	/// The grid's children act as a pool: all are hidden, the first listHero.Count are refilled and
	/// shown, and clones of this stage's prefab are added only when the pool is short. For example,
	/// 3 children and 5 heroes add 2 clones, while 3 children and 2 heroes leave 1 hidden.
	/// </summary>
	void InitHero(List<Hero> listHero, int stage)
	{
		int i = stage - 1;
		UIGrid table = this.HeroTable[i];
		SamHeroSmallIcon prefab = this.HeroIconPrefab[i];
		// 先隐藏
		for (int childIndex = 0; childIndex < table.transform.childCount; childIndex++)
		{
			table.transform.GetChild(childIndex).gameObject.SetActive(false);
		}
		// 初始化显示
		for (int listHeroIndex = 0; listHeroIndex < listHero.Count; listHeroIndex++)
		{
			GameObject heroObj = null;
			if (listHeroIndex < table.transform.childCount)
			{
				heroObj = table.transform.GetChild(listHeroIndex).gameObject;
			}
			else
			{
				heroObj = NGUITools.AddChild(table.gameObject, prefab.gameObject);
			}
			// The check mark comes from the current slots, so heroes that are already slotted show
			// as checked.
			heroObj.GetComponent<SamHeroSmallIcon>().Init(listHero[listHeroIndex], IsCheck(listHero[listHeroIndex]));
			heroObj.gameObject.SetActive(true);
			UIEventListener.Get(heroObj).onClick = OnclickHero;
		}
		table.Reposition();
	}

	int GetHeroCount()
	{
		int count = 0;
		for (int i = 0; i < mListHeroIcon.Count; i++)
		{
			if (mListHeroIcon[i].HasHero)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Adding is blocked once filled slots reach the unlocked count; for example, 3 unlocked slots
	/// that are all filled refuse a fourth hero.
	/// </summary>
	bool CanAddHero()
	{
		return (this.GetHeroCount() < this.SamHeroTreasure.GetUnlockCount());
	}

	void OnclickHero(GameObject go)
	{
		SamHeroSmallIcon icon = go.GetComponent<SamHeroSmallIcon>();
		// Only checking a new hero is limited by capacity, and unchecking is always allowed.
		if (icon.Check == false && !this.CanAddHero())
		{
			GameApp.GameGui.AddTips(ETipsType.HeroAdventure_Runaway); 
			return;
		}
		icon.Check = !icon.Check;
		if (icon.Check)
		{
			this.AddHero(icon.Hero);
		}
		else
		{
			this.RemoveHero(icon.Hero);
		}
	}

	/// <summary>
	/// Places the hero in the lowest-index empty unlocked slot and does nothing if none is free.
	/// </summary>
	void AddHero(Hero hero)
	{
		int c = SamHeroTreasure.GetUnlockCount();
		for (int i = 0; i < c; i++)
		{
			SamHeroIconSlot slot = mListHeroIcon[i];
			if (!slot.HasHero)
			{
				slot.Init(hero, false);
				return;
			}
		}
	}
	bool IsSameHero(Hero hero1, Hero hero2)
	{
		return hero1.mMonsterTemplate.HeroType == hero2.mMonsterTemplate.HeroType;
	}

	/// <summary>
	/// Clears only the first unlocked slot that holds a hero of the same HeroType.
	/// </summary>
	void RemoveHero(Hero hero)
	{
		int c = SamHeroTreasure.GetUnlockCount();
		for (int i = 0; i < c; i++)
		{
			SamHeroIconSlot slot = mListHeroIcon[i];
			if (slot.HasHero && IsSameHero(hero, slot.Hero))
			{
				slot.Init(null, false);
				return;
			}
		}
	}

	bool IsCheck(Hero hero)
	{
		int c = SamHeroTreasure.GetUnlockCount();
		for (int i = 0; i < c; i++)
		{
			SamHeroIconSlot slot = mListHeroIcon[i];
			if (slot.HasHero && IsSameHero(hero, slot.Hero))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Slot order is kept but empty slots are skipped, so gaps close up; for example, slots [A,
	/// empty, B] give [A, B].
	/// </summary>
	List<int> GetListHero()
	{
		List<int> heroList = new List<int>();
		for ( int i =0; i < mListHeroIcon.Count; i++)
		{
			if (mListHeroIcon[i].HasHero)
			{
				heroList.Add((int)mListHeroIcon[i].Hero.mMonsterTemplate.HeroType);
			}
		}
		return heroList;
	}

	void OnclickOk(GameObject go)
	{
		this.SamHeroTreasure.HeroList = GetListHero();
		GameApp.GameGui.OpenUI(EUiPanel.ActivityCastleIntrude3);
	}
	void OnclickCancel(GameObject go)
	{
		GameApp.GameGui.OpenUI(EUiPanel.ActivityCastleIntrude3);
	}
}
