/*
 * Client-side model of a guild: base info, members keyed by player id, techs, boss scores and join
 * applications. Members and the position index must change together, and joining, removing,
 * appointing and firing each update both. Position changes are sent to GuildSystem first and
 * applied locally only in its success callback. They are refused while the guild activity battle
 * is waiting or in combat. Tech points raise guild experience and level.
 */
using System;
using System.Collections.Generic;

public class Guild
{
	public GuildBase GuildBase = new GuildBase();

	public Dictionary<int, GuildMember> Members = new Dictionary<int, GuildMember>();

	public Dictionary<EGuildTechType, GuildTech> Techs = new Dictionary<EGuildTechType, GuildTech>();

	public string Notice;

	public string ContactWay;

	public Dictionary<int, int> GuildBossScoreInfo = new Dictionary<int, int>();

	public List<GuildApply> Applies = new List<GuildApply>();

	/// <summary>
	/// Lazily built from Members on first read and never rebuilt after that, so every later member
	/// change must also update it by hand.
	/// </summary>
	private Dictionary<EGuildPostionType, List<int>> mPositionDic;

	public Dictionary<EGuildPostionType, List<int>> PositionDic
	{
		get
		{
			if (this.mPositionDic == null)
			{
				this.mPositionDic = new Dictionary<EGuildPostionType, List<int>>();
				// Every position value gets a list, even an empty one, so a lookup by any position
				// always finds an entry.
				foreach (int typeValue in Enum.GetValues(typeof(EGuildPostionType)))
				{
					EGuildPostionType key = (EGuildPostionType)typeValue;
					this.mPositionDic.Add(key, new List<int>());
				}
				foreach (GuildMember current in this.Members.Values)
				{
					this.mPositionDic[current.PositionType].Add(current.PlayerId);
				}
			}
			return this.mPositionDic;
		}
	}

	public GuildMember MyMemberInfo
	{
		get
		{
			return this.Members[GameApp.GameWorld.PlayerTown.PlayerId];
		}
	}

	public void JoinMembers(GuildMember member)
	{
		// A duplicate join is ignored, and a new member always starts as Commoner, whatever
		// position the passed object held.
		if (!this.Members.ContainsKey(member.PlayerId))
		{
			member.PositionType = EGuildPostionType.Commoner;
			this.Members.Add(member.PlayerId, member);
			this.PositionDic[member.PositionType].Add(member.PlayerId);
			this.RefreshMembersNumber();
		}
	}

	public void RemoveMember(int playerId)
	{
		if (this.Members.ContainsKey(playerId))
		{
			GuildMember guildMember = this.Members[playerId];
			this.Members.Remove(playerId);
			this.PositionDic[guildMember.PositionType].Remove(playerId);
			this.RefreshMembersNumber();
		}
	}

	/// <summary>
	/// Builds text of the form members over capacity, where capacity is the configured cap plus the
	/// member-number tech bonus: 18 members, a cap of 20 and a bonus of 5 give 18/25. The
	/// MemberNumber tech must be present in Techs.
	/// </summary>
	public void RefreshMembersNumber()
	{
		this.GuildBase.MembersNumber = string.Concat(new object[]
		{
			this.Members.Count,
			"/",
			CommonSettings.GuildConfigs.MembersNumber + this.Techs[EGuildTechType.MemberNumber].Template.AddMemberNumber
		});
	}

	public GuildMember GetMeMemberInfo()
	{
		return this.Members[GameApp.GameWorld.PlayerTown.PlayerId];
	}

	public void RefreshMembersMedal()
	{
		int medalTotal = 0;
		foreach (GuildMember current in this.Members.Values)
		{
			medalTotal += current.Medal;
		}
		this.GuildBase.MedalTotal = string.Concat(new object[]
		{
			medalTotal,
			string.Empty
		});
	}

	public void AppointPosition(int playerId, EGuildPostionType type, Action action)
	{
		if (GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Waiting || GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating)
		{
			GameApp.GuildSystem.Tips("ModifyPosition_3");
			return;
		}
		GameApp.GuildSystem.PositionModify(playerId, type, delegate(bool isSuccess)
		{
			if (isSuccess)
			{
				this.OnPositionChange(playerId, type);
				if (action != null)
				{
					action();
				}
			}
		});
	}

	/// <summary>
	/// The id is removed from the list for the old position before that position is overwritten;
	/// reversing the order would leave a stale id.
	/// </summary>
	public void OnPositionChange(int playerId, EGuildPostionType type)
	{
		this.PositionDic[this.Members[playerId].PositionType].Remove(playerId);
		this.Members[playerId].PositionType = type;
		this.PositionDic[type].Add(playerId);
	}

	/// <summary>
	/// Demotes a player to Commoner, using the same battle check and success-only update as
	/// AppointPosition, but shows a different tip when blocked.
	/// </summary>
	public void FirePosition(int playerId, Action action)
	{
		if (GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Waiting || GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating)
		{
			GameApp.GameGui.AddTips(ETipsType.WaitForBattleEnd, new object[0]);
			return;
		}
		GameApp.GuildSystem.PositionModify(playerId, EGuildPostionType.Commoner, delegate(bool isSuccess)
		{
			if (isSuccess)
			{
				this.PositionDic[this.Members[playerId].PositionType].Remove(playerId);
				this.Members[playerId].PositionType = EGuildPostionType.Commoner;
				this.PositionDic[EGuildPostionType.Commoner].Add(playerId);
				if (action != null)
				{
					action();
				}
			}
		});
	}

	/// <summary>
	/// Requires playerId to be a member. The index entry goes first because its position is read
	/// from Members.
	/// </summary>
	public void FireMembers(int playerId)
	{
		this.PositionDic[this.Members[playerId].PositionType].Remove(playerId);
		this.Members.Remove(playerId);
		this.RefreshMembersNumber();
	}

	/// <summary>
	/// A position's cap is its template ceiling plus a tech bonus. Only Lord, Sentinel and Squire
	/// have such a tech, and a missing tech adds 0. For example, a ceiling of 2 with a bonus of 1
	/// gives 3.
	/// </summary>
	public int GetPositionCount(EGuildPostionType type)
	{
		int techBonus = 0;
		switch (type)
		{
		case EGuildPostionType.Lord:
			if (this.Techs.ContainsKey(EGuildTechType.LordNumber))
			{
				techBonus = this.Techs[EGuildTechType.LordNumber].Template.AddMemberNumber;
			}
			break;
		case EGuildPostionType.Sentinel:
			if (this.Techs.ContainsKey(EGuildTechType.SentinelNumber))
			{
				techBonus = this.Techs[EGuildTechType.SentinelNumber].Template.AddMemberNumber;
			}
			break;
		case EGuildPostionType.Squire:
			if (this.Techs.ContainsKey(EGuildTechType.SquireNumber))
			{
				techBonus = this.Techs[EGuildTechType.SquireNumber].Template.AddMemberNumber;
			}
			break;
		}
		return GuildPositionTemplate.PositionDic[type].MembersCelling + techBonus;
	}

	public void HandleApply(bool result, GuildApply apply)
	{
	}

	/// <summary>
	/// Adds the tech's contribution to guild experience. At the GetGuildExp threshold, the
	/// threshold is subtracted and the level rises by at most one per call: 90 plus 20 against 100
	/// leaves 10 at the next level.
	/// </summary>
	public void AddTechPoint(GuildTech tech)
	{
		this.GuildBase.Exp += tech.Template.AddContribute;
		double levelExp = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetGuildExp.ToString(), new object[]
		{
			this.GuildBase.Level
		});
		if (this.GuildBase.Exp >= (int)levelExp)
		{
			this.GuildBase.Exp -= (int)levelExp;
			this.GuildBase.Level++;
		}
		// An upgradable tech gains a point; on reaching UpdatePoint it resets to 0 and moves to
		// the next level template.
		if (tech.Template.CanBeUpgrade == 1)
		{
			tech.Point++;
			if (tech.Point >= tech.Template.UpdatePoint)
			{
				tech.Point = 0;
				tech.Template = tech.Template.NextLevel;
			}
		}
	}
}
