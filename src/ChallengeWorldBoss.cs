/*
 * Holds the client's view of a timed world-boss event. OnBossNotify loads event and player
 * timestamps from the server, and GetState derives the current phase by comparing them with the
 * game clock. SendDeclareBoss sets the fight and cooldown end times locally as soon as it sends.
 * Challenge then requests the boss town. OnStartBoss adjusts that town (building levels, two stair
 * buildings, fixed theme), loads it as the enemy town, runs the stored callback and deducts the
 * battle cost. OnQueryBossHp refreshes the boss HP and score list and raises OnBossInfoEvent,
 * which SendDeclareBoss also raises.
 */
using System;
using System.Collections.Generic;
public class ChallengeWorldBoss
{    
	public enum State
    {
        Unkown = 0,
		UnDeclare,	// 未宣战
		Declared,	//已经宣战
		DeclareCD,	//宣战CD中
		CalcResult,	//结果统计
		ActivityEnd	//活动结束
    }
	/// <summary>
	/// Set from the start response and sent back by SendEndBoss, so ending a battle relies on a
	/// prior successful OnStartBoss.
	/// </summary>
	int mTownID;
	int mActivityEndTime;	//活动结束时间
	int mDeclareEndTime;	//宣战结束时间
	
	int mMaxDeclareCount;	//最大宣战次数
	int mDeclareCoolTimeLen;	//宣战cd时间
	int mFightTimeLen;	//战斗时长
	int mScore;
	int mDeclareCount;
	int mWarEndTime;	//战斗结束时间
	int mDeclareCoolEndTime;	//宣战cd结束时间
	int mBossHp;
	List<long> mScoreList;
	/// <summary>
	/// Once this many scores are recorded, AddBossScore only credits the part of a new score above
	/// the lowest recorded one.
	/// </summary>
	public const int MaxRecordScore = 5;
	System.Action<bool> mAction;
	SprotoType.fight.BossRule mBossRule;
	
	public event Action OnBossInfoEvent;

	/// <summary>
	/// The config function receives BossHp divided by 100. Example: 2500 is passed as 25.0.
	/// </summary>
	public double HpRewardAdd
	{
		get
		{
			return (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetBossRewardPercent.ToString(), BossHp / 100f);
		}
	}

	/// <summary>
	/// HpRewardAdd is treated as a percentage. Example: reward 200 at 150 gives 300; fractions are
	/// truncated toward zero.
	/// </summary>
	public int Reward(int reward)
	{
		return (int)(reward * (HpRewardAdd / 100));
	}

	/// <summary>
	/// True for a live world-boss battle or a replay of one. False when no settlement exists.
	/// </summary>
	public bool IsInBossWar
	{
		get
		{
			if ((GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss) ||
				(GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Replay && GameApp.BattleSystem.ReplayBattleTpye == EBattleType.WorldBoss))
			{
				return true;
			}

			return false;
		}
	}

	public int BossHp
	{
		get
		{
			return mBossHp;
		}
	}

	public List<long> BossScoreList
	{
		get{ return mScoreList; }
	}

	/// <summary>
	/// Each long entry is cast to int before summing. A null list gives 0.
	/// </summary>
	public int TotalScore
	{
		get
		{
			if (mScoreList == null)
			{
				return 0;
			}
			int _totalscore = 0;
			foreach(var item in mScoreList)
			{
				_totalscore += (int)item;
			}
			return _totalscore;
		}
	}

	public SprotoType.fight.BossRule BossRule
	{
		get{return mBossRule;}
	}

	public int Score
	{
		get { return mScore; }
	}

	public int DeclareCount
	{
		get { return mDeclareCount; }
	}
	public int DeclareMaxCount
	{
		get { return mMaxDeclareCount; }
	}

	/*剩余活动时间*/
	public int ActivityEndTimeLeft
	{
		get
		{
			return mActivityEndTime - GameApp.GameSystemTime;
		}
	}
	/*剩余宣战时间*/
	public int DeclareEndTimeLeft
	{
		get
		{
			return mDeclareEndTime - GameApp.GameSystemTime;
		}
	}
	/*剩余战斗时间*/
	public int WarEndTimeLeft
	{
		get
		{
			return mWarEndTime - GameApp.GameSystemTime;
		}
	}
	/*剩余宣战cd时间*/
	public int DeclareCoolEndTimeLeft
	{
		get
		{
			return mDeclareCoolEndTime - GameApp.GameSystemTime;
		}
	}

	public bool IsOpen
	{
		get
		{
			bool viewstart = GameApp.GameWorld.PlayerTown.PalaceLevel >= GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.WorldBoss);
			return (mActivityEndTime > GameApp.GameSystemTime) && viewstart;
		}
	}
    /*是否超过（宣战次数）上限*/
	public bool IsInvalidWar
	{
		get
		{
			return mDeclareCount > mMaxDeclareCount;
		}
	}
	
	public void OnBossNotify(Sproto.SprotoTypeBase message)
	{
		if (message == null)
		{
			return;
		}
		var request = message as SprotoType.BossNotify.request;
		if (request == null || request.boss == null || request.user == null)
		{
			return;
		}
		mActivityEndTime = (int)request.boss.boss_end_ts;
		mDeclareEndTime = (int)request.boss.declare_end_ts;
		mMaxDeclareCount = (int)request.boss.declare_limit_num;
		mDeclareCoolTimeLen = (int)request.boss.declare_cd_time;
		mFightTimeLen = (int)request.boss.fight_cd_time;
		mScore = (int)request.user.score;
		mDeclareCount = (int)request.user.declare_num;
		// Both end times are reset so each notify recomputes them from the server data alone.
		mWarEndTime = 0;
		mDeclareCoolEndTime = 0;
		// Status 0 means the player is not fighting. The cooldown then ends at the last fight end
		// plus the declare cooldown, or stays 0 if there was no fight yet. Fighting example: start
		// 1000, fight 300, cooldown 600 gives war end 1300 and cooldown end 1900.
		if (request.user.status == 0)
		{
			if (request.user.fight_last_end_ts == 0) //还未宣战过
			{
				mDeclareCoolEndTime = 0;
			}
			else
			{
				mDeclareCoolEndTime = (int)(request.user.fight_last_end_ts + request.boss.declare_cd_time);
			}
		}
		else //战斗状态
		{
			mWarEndTime = (int)(request.user.fight_cur_start_ts + request.boss.fight_cd_time);
			mDeclareCoolEndTime = mWarEndTime + mDeclareCoolTimeLen;
            UnityEngine.Debug.Log("WarEndTime: " + mWarEndTime);
            UnityEngine.Debug.Log("fight_cur_start_ts: " + request.user.fight_cur_start_ts);
            UnityEngine.Debug.Log("fight_cd_time: " + request.boss.fight_cd_time);
		}
	}

    /*向服务器发送	宣战请求*/
	public void SendDeclareBoss()
	{
        GameApp.SendToServer(null, Protocol.DeclareBoss.Tag);
		mWarEndTime = GameApp.GameSystemTime + mFightTimeLen;
		mDeclareCoolEndTime = mWarEndTime + mDeclareCoolTimeLen;
		mDeclareCount++;
		if (mScoreList != null)
		{
			mScoreList.Clear();
		}
		if (OnBossInfoEvent != null)
		{
			OnBossInfoEvent();
		}
	}
	
	public void OnDeclareBoss(Sproto.SprotoTypeBase message)
	{
		var response = message as SprotoType.DeclareBoss.response;
		if (response == null)
		{
			return;
		}
		// Here ok==1 is the refusal case and is logged as an error. Any other value is accepted
		// silently.
		if (response.ok == 1)
		{
			UnityEngine.Debug.LogError("Time is error, cant declare boss");
			return;
		}
	}

    /*向服务器发送	开始挑战请求*/
	public void Challenge(System.Action<bool> action)
	{
		mAction = action;
		SendStartBoss();
	}
	public void SendStartBoss()
	{
		var msg = new SprotoType.StartBoss.request();
		GameApp.SendToServer(msg, Protocol.StartBoss.Tag);
	}

    /// <summary>
    /// The building type is the low 8 bits of bid (bid % 256). The config maps type and the
    /// player's palace level to a level, and only positive results replace the server's level.
    /// </summary>
    private void ReplayBuilding(SprotoType.town.Town town)
    {
        foreach (var building in town.layout.Values)
        {
            int bid = (int)(building.bid % 256);
            double level = (double)GameApp.InvokeFunction(EClientConfig_FuncName.WorldBossBuildingLevel.ToString(), bid, GameApp.GameWorld.PlayerTown.PalaceLevel);
            if (level > 0)
            {
                building.level = (int)level;
            }
        }

    }

	/// <summary>
	/// Finds the highest bid of type 121, starting from 121 itself, then adds two buildings at +256
	/// and +512, which keeps the low byte at 121. Example: highest 377 gives new bids 633 and 889
	/// at cells (5,5) and (6,5).
	/// </summary>
	void AddStairs(SprotoType.town.Town town)
	{
		long _maxid = 121;
		
		foreach (var building in town.layout.Values)
		{
			var tsid = building.bid % 256;
			if (tsid == 121 && building.bid > _maxid)
			{
				_maxid = building.bid;
			}
		}
		SprotoType.town.BuildingProfile _step1 = new SprotoType.town.BuildingProfile();
		_step1.bid = _maxid + 256;
        _step1.x = 5;
        _step1.y = 5;
        _step1.level = 1;
		town.layout.Add(_step1.bid, _step1);
		
		SprotoType.town.BuildingProfile _step2 = new SprotoType.town.BuildingProfile();
		_step2.bid = _maxid + 512;
        _step2.x = 6;
        _step2.y = 5;
        _step2.level = 1;
		town.layout.Add(_step2.bid, _step2);
	}
	
	public void OnStartBoss(Sproto.SprotoTypeBase message)
	{
		var response = message as SprotoType.StartBoss.response;
		if (response == null)
		{
			return;
		}
		if (response.ok == 1)
		{
			UnityEngine.Debug.LogError("cant start boss");
			return;
		}
		mTownID = (int)response.town_id;
        // Buildings are re-levelled before the stairs are added, so the new stairs keep level 1.
        ReplayBuilding(response.town); //对方建筑等级替换
		AddStairs(response.town);
        response.town.profile.castle_theme.castle_bg = 101;
        response.town.profile.castle_theme.castle_skin = 101;
        response.town.profile.castle_theme.castle_skin_on = 0;
        response.town.profile.castle_theme.castle_bg_on = 0;
		Town _town = new Town();
		_town.LoadTownInfo(response.town);
		GameApp.GameWorld.mEnemyTown = _town;
		mBossRule = response.rule;
		// The callback and the cost deduction happen only when a callback is pending. A bare
		// SendStartBoss therefore charges nothing, and the callback is cleared so the charge is
		// taken once.
		if (mAction != null)
		{
			mAction(true);
			mAction = null;
			ReductCost();
		}
	}

	NpcReward GetCost()
	{
		var str = (string)GameApp.InvokeFunction(EClientConfig_FuncName.GetWorldBossSingleBattleCost.ToString());
		return new NpcReward(str);
	}

    private void ReductCost()
    {
		GameApp.GameWorld.PlayerTown.ReductResources(GetCost());
    }

    public bool IsEnoughCost()
    {
        return GameApp.GameWorld.PlayerTown.IsEnoughCurrency(GetCost());
    }

	public void SendEndBoss(int score)
	{
		var _request = new SprotoType.EndBoss.request();
		_request.town_id = mTownID;
		_request.score = score;
		GameApp.SendToServer(_request, Protocol.EndBoss.Tag);
	}

	/// <summary>
	/// Until MaxRecordScore scores are recorded, or while the list is null, the full score is
	/// added. After that only the gain over the lowest entry counts. Example: {10,20,30,40,50} with
	/// 35 adds 25, and 8 adds nothing. The list itself is not changed here.
	/// </summary>
	public void AddBossScore(int score)
	{
		if (mScoreList == null || mScoreList.Count < MaxRecordScore)
		{
			mScore += score;
			return;
		}
		int _min = int.MaxValue;
		foreach (var item in mScoreList)
		{
			if (item < _min)
			{
				_min = (int)item;
			}
		}
		if (score > _min)
		{
			mScore += (score - _min);
		}
	}

	public void EndWar()
	{

	}

	/// <summary>
	/// The checks run in priority order. Example: after mDeclareEndTime but before mWarEndTime the
	/// result is Declared, because the war check comes before the declare-window check.
	/// </summary>
	public State GetState()
	{
		int _now = GameApp.GameSystemTime;
		if (_now > mActivityEndTime)
		{
			return State.ActivityEnd;
		}
		if (_now < mWarEndTime)
		{
			return State.Declared;
		}
		if (_now > mDeclareEndTime)
		{
			return State.CalcResult;
		}
		if (_now < mDeclareCoolEndTime)
		{
			return State.DeclareCD;
		}
		return State.UnDeclare;
	}

	public void SendQueryBossHp()
	{
		GameApp.SendToServer(null, Protocol.QueryBossHp.Tag);
	}

	public void OnQueryBossHp(Sproto.SprotoTypeBase message)
	{
		var response = message as SprotoType.QueryBossHp.response;
		if (response == null)
		{
			return;
		}
		mBossHp = (int)response.boss_hp;
		mScoreList = response.scores;
		if (OnBossInfoEvent != null)
		{
			OnBossInfoEvent();
		}
	}
}
