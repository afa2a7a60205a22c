/*
 * Tracks one army stack in a battle: its starting and current count, the units its tech grants for
 * free, and the deaths recorded as its battle units fall, so the real loss can leave out the free
 * units.
 */
using UnityEngine;

public class CombatUnit
{
	public int BeforeCount;

	public int Count;

	private int DeathCount;

	public int BeforeFreeCount;

	public int FreeCount;

	public MonsterTemplate MonsterTemplate;

	public MagicTemplate MagicTemplate;

	public LevelTemplate LevelTemplate;

	public float HeroHealthPoint;

	public int HeroStar;

	public float HeroManaPoint;

	public bool IsSpiriteUsed;

	public Item Item;

	public Tech Tech;

	public ECombatUnitType CombatUnitType
	{
		get;
		set;
	}

	/// <summary>
	/// Resets the stack as a monster unit. When the tech grants free units, BeforeFreeCount is the
	/// count times the tech's percent, rounded up: 10 units at 0.25 give ceil(2.5) = 3.
	/// </summary>
	public void InitMonsterArmyUnit(Tech tech, int count, MonsterTemplate monsterTemplate)
	{
		this.Tech = tech;
		this.CombatUnitType = ECombatUnitType.Monster;
		this.MonsterTemplate = monsterTemplate;
		this.BeforeCount = count;
		this.BeforeFreeCount = 0;
		this.FreeCount = 0;
		this.Count = count;
		if (this.IsFreeCountTech())
		{
			this.BeforeFreeCount = Mathf.CeilToInt(count * tech.GetFreeCountPercent());
			this.FreeCount = this.BeforeFreeCount;
		}
	}

	public void SetUseBreathCount(int count)
	{
		this.DeathCount = count;
	}

	public bool IsSendBiggerMonster()
	{
		return this.IsBiggerTech() && this.Count >= 2;
	}

	public bool IsBiggerTech()
	{
		return this.Tech != null && Tech.IsBiggerTech(this.Tech.mTechUsed);
	}

	public bool IsFreeCountTech()
	{
		return this.Tech != null && Tech.IsFreeCountTech(this.Tech.mTechUsed);
	}

	public void Death(BattleUnit battleUnit)
	{
		if (battleUnit == null)
		{
			return;
		}
		// A bigger monster counts as two deaths.
		if (battleUnit.isBiggerMonster)
		{
			this.DeathCount += 2;
		}
		else
		{
			this.DeathCount++;
		}
	}

	/// <summary>
	/// Returns deaths beyond the free units, never below zero: with 3 free units, 5 deaths give 2
	/// and 2 deaths give 0.
	/// </summary>
	public int GetRealDeathCount()
	{
		if (this.DeathCount < this.BeforeFreeCount)
		{
			return 0;
		}
		return this.DeathCount - this.BeforeFreeCount;
	}

	public int GetTotalDeathCount()
	{
		return this.DeathCount;
	}
}
