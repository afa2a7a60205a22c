/*
 * Holds one evolution stage row (star, level cap, palace level, currency, price, time, skill
 * count). A static per-hero-type record of the last stage reached is persisted to LocalSaved as
 * "type,star;type,star" and read by IsNeedTips to show a tip once.
 */
using System;
using System.Collections.Generic;

public class HeroEvolution
{
	public int Star;

	public int LevelMax;

	public int PalaceLevel;

	public int Currency;

	public int Price;

	public int Time;

	public int PSkillCount;

	public bool IsCanEvolution;

	/// <summary>
	/// Created and filled from LocalSaved on first access through HeroEvolutionTips.
	/// </summary>
	private static Dictionary<EHeroType, int> mHeroEvolutionTips;

	public ECurrencyType CurrencyType
	{
		get
		{
			return (ECurrencyType)this.Currency;
		}
	}

	private static Dictionary<EHeroType, int> HeroEvolutionTips
	{
		get
		{
			if (HeroEvolution.mHeroEvolutionTips == null)
			{
				HeroEvolution.mHeroEvolutionTips = new Dictionary<EHeroType, int>();
				HeroEvolution.LoadEvolutionLocal();
			}
			return HeroEvolution.mHeroEvolutionTips;
		}
	}

	private static void LoadEvolutionLocal()
	{
		if (LocalSaved.Instance.EvolutionHero.Length > 0)
		{
			string[] entries = LocalSaved.Instance.EvolutionHero.Split(new char[]
			{
				';'
			});
			foreach (string entry in entries)
			{
				string[] parts = entry.Split(new char[]
				{
					','
				});
				// Each entry is "type,star"; a malformed number makes int.Parse throw.
				HeroEvolution.mHeroEvolutionTips.Add((EHeroType)int.Parse(parts[0]), int.Parse(parts[1]));
			}
		}
	}

	public static void AddEvolutionLocal(EHeroType type, int star)
	{
		if (!HeroEvolution.HeroEvolutionTips.ContainsKey(type))
		{
			HeroEvolution.HeroEvolutionTips.Add(type, star);
		}
		HeroEvolution.HeroEvolutionTips[type] = star;
		HeroEvolution.SaveEvolutionLocal();
	}

	private static void SaveEvolutionLocal()
	{
		string text = string.Empty;
		foreach (EHeroType current in HeroEvolution.HeroEvolutionTips.Keys)
		{
			text = string.Concat(new object[]
			{
				text,
				(int)current,
				",",
				HeroEvolution.HeroEvolutionTips[current],
				";"
			});
		}
		if (text.Length > 0)
		{
			// Drops the trailing ';': {3:2, 5:1} becomes "3,2;5,1".
			text = text.Substring(0, text.Length - 1);
		}
		LocalSaved.Instance.EvolutionHero = text;
		LocalSaved.Instance.SavedFile();
	}

	public static bool IsNeedTips(EHeroType type, int star)
	{
		// True once per higher star: the entry is removed and saved, so later calls give false
		// until AddEvolutionLocal records the type again.
		if (HeroEvolution.HeroEvolutionTips.ContainsKey(type) && star > HeroEvolution.HeroEvolutionTips[type])
		{
			HeroEvolution.HeroEvolutionTips.Remove(type);
			HeroEvolution.SaveEvolutionLocal();
			return true;
		}
		return false;
	}
}
