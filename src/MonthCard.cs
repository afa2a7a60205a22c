/*
 * Tracks one month card as two second-count timestamps, both floored to local midnight by
 * zeroTsByTs, and compares them with GameApp.GameSystemTime to get the days left and the daily
 * reward window. A card is built either locally for 30 days or from a server town.MonthCard.
 * Receive grants the template's daily currencies, moves reward_time to today's midnight and
 * reports the claim to the server.
 */
using System;
using UnityEngine;

public class MonthCard
{
	public int id;
	/// <summary>
	/// 到期时间 
	/// </summary>
	public int expiry_time;
	/// <summary>
	/// 领取时间 
	/// </summary>
	public int reward_time;

	public MonthCard(int _id)
	{
		id = _id;
		// 30 * 24 * 60 * 60 is 2592000 seconds; flooring to midnight makes the expiry fall at the
		// start of that day.
		expiry_time = zeroTsByTs(GameApp.GameSystemTime + 30 * 24 * 60 * 60);
		reward_time = zeroTsByTs(GameApp.GameSystemTime);
	}

	public MonthCard(SprotoType.town.MonthCard card)
	{
		id = (int)card.type;
		expiry_time = (int)card.expiry_time;
		reward_time = (int)card.reward_time;
	}

	public override string ToString()
	{
		return id + " " + expiry_time + "(" + TsToDateTime(expiry_time) + ") "
		       + reward_time + "(" + TsToDateTime(reward_time) + ") "
		       + GameApp.GameSystemTime + "(" + TsToDateTime(GameApp.GameSystemTime) + ")";
	}

	public int left_day
	{
		get
		{
			// Integer division truncates: 100000 seconds left gives 1 day, and an expiry already
			// passed gives zero or a negative count.
			var d = (expiry_time - GameApp.GameSystemTime) / (24 * 60 * 60);
			return d;
		}
	}

	public int next_time_left
	{
		get { return reward_time + 24 * 60 * 60 - GameApp.GameSystemTime; }
	}

	public bool is_receive_today
	{
		// True while now is at most 86400 seconds past the midnight of the last claim, which is
		// exactly while next_time_left is not negative.
		get { return GameApp.GameSystemTime <= reward_time + 24 * 60 * 60; }
	}

	public void Receive()
	{
		var cfg = MonthCardTemplate.GetTemplate(id);

		if (cfg.DailyRewardBlood > 0)
		{
			GameApp.GameWorld.PlayerTown.AddResources(
				ECurrencyType.Blood1,
				cfg.DailyRewardBlood,
				true,
				"unknow");
		}

		if (cfg.DailyRewardCrystal > 0)
		{
			GameApp.GameWorld.PlayerTown.AddResources(
				ECurrencyType.Crystal,
				cfg.DailyRewardCrystal,
				true,
				"unknow");
		}

		// Stored as midnight rather than the current time, so the window above ends a full day
		// after that midnight.
		reward_time = zeroTsByTs(GameApp.GameSystemTime);

		GameApp.SendToServer(new SprotoType.GetMonthCardReward.request
		{
			type = id,
			time = GameApp.GameSystemTime
		}, 2100);
	}

	/// <summary>
	/// 取得时间戳所在时区0点时间戳
	/// </summary>
	/// <param name="ts"></param>
	/// <returns></returns>
	private int zeroTsByTs(long ts)
	{
		DateTime start = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
		// Seconds times 10000000 gives the 100-nanosecond ticks that TimeSpan expects.
		long timeStamp = ts * 10000000;
		TimeSpan toNow = new TimeSpan(timeStamp);
		var dt = start.Add(toNow);
		var dd = new DateTime(dt.Year, dt.Month, dt.Day);
		return System.Convert.ToInt32((dd - start).TotalSeconds);
	}

	private System.DateTime TsToDateTime(long ts)
	{
		DateTime start = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
		long timeStamp = ts * 10000000;
		TimeSpan toNow = new TimeSpan(timeStamp);
		return start.Add(toNow);
	}
}
