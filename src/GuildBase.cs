/*
 * Holds a guild's summary fields, with the banner stored as comma-separated numbers that SetFlag
 * writes and BannerArr parses back.
 */
using System;
using UnityEngine;

public class GuildBase
{
	public int GuildId;

	public string Name;

	public EGuildInviteType InviteType;

	public string Description;

	public int MedalMin;

	public string BannerStr;

	public int Level;

	public int Exp;

	public string MembersNumber;

	public string MedalTotal;

	public int WinTimes;

	public int CountryFlag;

	public int GuildCountryFlagChangeTimes;

	/// <summary>
	/// Returns four banner ids, falling back to fixed defaults when BannerStr is empty. Parsed
	/// parts overwrite the defaults from the front, so "4,5" gives 4, 5 and the last two defaults.
	/// </summary>
	public int[] BannerArr
	{
		get
		{
			int[] banner = new int[]
			{
				1,
				1,
				9,
				2
			};
			if (this.BannerStr.Length > 0)
			{
				string[] parts = this.BannerStr.Split(new char[]
				{
					','
				});
				for (int i = 0; i < parts.Length; i++)
				{
					banner[i] = int.Parse(parts[i]);
				}
			}
			return banner;
		}
	}

	public void SetFlag(int[] ids)
	{
		this.BannerStr = string.Concat(new object[]
		{
			ids[0],
			",",
			ids[1],
			",",
			ids[2],
			",",
			ids[3]
		});
	}

	public void SetFlag(string banner)
	{
		this.BannerStr = banner;
	}
}
