/*
 * Keeps the player's PVE campaign progress: star counts per stage keyed by big level and small
 * level, which big-level chest rewards were claimed, and one gating level id for non-combat
 * levels. InitNpcProcess parses a '+'-separated server string into that state. Battle results pass
 * through UpdateProcess and SetReward into mReward, and the state goes back out as a string from
 * GetProcessString, sent by SendEndPve or SendRefreshPve. InitBattle prepares either grouped enemy
 * units in CombatsUnit or an enemy town, depending on the level type. The constructor publishes
 * the newest instance in the static Instance, and InitNpcProcess must run before any method that
 * reads mNpcProcess, because only it creates that dictionary.
 */
using System;
using System.Collections.Generic;


public class NpcManager
{
	/// <summary>
	/// 大小关景进度
	/// </summary>
	private Dictionary<int,Dictionary<int,int>> mNpcProcess;

	/// <summary>
	/// 战斗中敌人
	/// </summary>
	public List<HandfulNpc> mHandfulNpcs;

	/// <summary>
	/// 战斗敌方基地
	/// </summary>
	public Town mTown;

	/// <summary>
	/// 战斗关卡
	/// </summary>
	public LevelTemplate mCurrentLevel;

	/// <summary>
	/// 战斗奖励
	/// </summary>
	public NpcReward mReward = new NpcReward();

	#region 限时不待战斗
	/// <summary>
	/// 不用存数据库的内容
	/// </summary>
	public bool mIsChanged = false;
	/// <summary>
	/// Highest reached big level and the highest small level inside it. InitNpcProcess clamps both
	/// to at least 1 and to the template counts, and UpdateProcess recomputes them from mNpcProcess
	/// after a first clear. ForwardLevel and IsLockedByLevelId treat the pair 0,0 as no progress at
	/// all.
	/// </summary>
	public int mBigLevelMax = 0;
	public int mSmallLevelMax = 0;
	/// <summary>
	/// Backing field for mCurrentUnbattleLevel; 0 means no non-combat level is currently gating
	/// progress.
	/// </summary>
	private int pmCurrentUnbattleLevel = 0;
	/// <summary>
	/// 限时不战斗
	/// </summary>
	public int mCurrentUnbattleLevel
	{
		get { return pmCurrentUnbattleLevel; }
		set 
		{
			// mIsChanged is flagged only on a real change, so assigning the same id again does not
			// mark the state as changed.
			if (pmCurrentUnbattleLevel != value)
			{
				mIsChanged = true;
			}

			pmCurrentUnbattleLevel = value; 
		}
	}
	#endregion

	/// <summary>
	/// Chest state per big level, filled from section 2 of the progress string or lazily by
	/// GetCollectLevel, and written back by GetProcessString.
	/// </summary>
	Dictionary<int, CollectLevel> mCollectLevels = new Dictionary<int, CollectLevel>();

    /// <summary>
    /// 键值对的是数量
    /// </summary>
    public Dictionary<ECombatUnitType, Dictionary<int,CombatUnit>> CombatsUnit = new Dictionary<ECombatUnitType, Dictionary<int, CombatUnit>>();

	/// <summary>
	/// Set by the constructor, so the most recently constructed manager wins.
	/// </summary>
	public static NpcManager Instance = null;

    public NpcManager()
    {
        Instance = this;
    }

    #region 初始化、关卡过关
	/// <summary>
	/// 用服务器发送的数据初始化
	/// </summary>
	/// <param name="process"></param>
	public void InitNpcProcess(string process)
	{

		UnityEngine.Debug.Log("InitNpcProcess:" + process);
		// The dictionary is recreated before the empty check, so an empty or null string still
		// leaves a valid empty map whose Count other methods test.
		mNpcProcess = new Dictionary<int,Dictionary<int,int>>();
		if (process == null || process.Length == 0)
		{
			return;
		}

		// Sections are: 0 "big,small" highest reached; 1 ";"-separated "big,small,star" entries; 2
		// ";"-separated "big,a,b,c" chest flags; 3 the gating level id. Example:
		// "2,3+1,2,1;2,1,2+1,0,1,1+0".
		string[] sections = process.Split("+".ToCharArray());
		string starStr = sections[0];
		//----进度----
		Dictionary<int, Dictionary<int,int>> starDic = new Dictionary<int,Dictionary<int,int>>();

		// Only stages with fewer than 3 stars appear here, matching what GetProcessString writes;
		// every other stage is filled in as 3 further down.
		if (sections.Length > 1 && sections[1].Length > 0)
		{
			string[] each = sections[1].Split(";".ToCharArray());
			for (int i = 0; i < each.Length; i++)
			{
				string[] star = each[i].Split(",".ToCharArray());//大关，小关，星级
				int bigLevel = int.Parse(star[0]);
				int smallLevel = int.Parse(star[1]);
				int starNumber = int.Parse(star[2]);

				if (!starDic.ContainsKey(bigLevel))
				{
					starDic.Add(bigLevel, new Dictionary<int, int>());
				}
				// A repeated big,small pair in this section makes Dictionary.Add throw.
				starDic[bigLevel].Add(smallLevel, starNumber);
			}
		}

		//----最大关----
		string[] bigAndSmall = starStr.Split(new Char[]{','});
		// Example: "0,0" becomes 1,1. "9,9" with 3 big levels in LevelDic and 5 small levels in
		// big level 3 becomes 3,5; the small clamp reads the already clamped big level. This
		// relies on LevelDic being keyed 1..Count.
		mBigLevelMax = int.Parse(bigAndSmall[0]);
		mSmallLevelMax = int.Parse(bigAndSmall[1]);
		mBigLevelMax = mBigLevelMax == 0 ? 1 : mBigLevelMax;
		mSmallLevelMax = mSmallLevelMax == 0 ? 1 : mSmallLevelMax;
		mBigLevelMax = mBigLevelMax > LevelTemplate.LevelDic.Count ? LevelTemplate.LevelDic.Count:mBigLevelMax;
		mSmallLevelMax = mSmallLevelMax > LevelTemplate.LevelDic[mBigLevelMax].Count ? LevelTemplate.LevelDic[mBigLevelMax].Count : mSmallLevelMax;

		// Rebuilds every stage from 1,1 up to the maximum. Earlier big levels are filled to their
		// full template count and the last one only to mSmallLevelMax. Example: maximum 2,3 with
		// "2,2,1" gives big level 1 all 3 stars and big level 2 {1:3, 2:1, 3:3}.
		for (int bigLevel = 1; bigLevel <= mBigLevelMax; bigLevel++)
		{
			int smallLevelMax = 0;
			if (bigLevel == mBigLevelMax)
			{
				smallLevelMax = mSmallLevelMax;
			}
			else
			{
				smallLevelMax = LevelTemplate.LevelDic[bigLevel].Count;
			}

			for (int smallLevel = 1; smallLevel <= smallLevelMax; smallLevel++)
			{
				if (!mNpcProcess.ContainsKey(bigLevel))
				{
					mNpcProcess.Add(bigLevel, new Dictionary<int, int>());
				}
				if (starDic.ContainsKey(bigLevel) && starDic[bigLevel].ContainsKey(smallLevel))
				{
					mNpcProcess[bigLevel].Add(smallLevel, starDic[bigLevel][smallLevel]);
				}
				else //进度初始化
				{
					// A stage missing from the star section counts as fully starred, mirroring the
					// omission in GetProcessString.
					mNpcProcess[bigLevel].Add(smallLevel, 3);
				}
			}
		}

		//----领取大关摸箱子----
		if (sections.Length > 2)
		{
			// Each entry creates a fresh CollectLevel from its template and then overwrites the
			// three claim flags.
			string bigLevelReward = sections[2];
			if (bigLevelReward.Length > 0)
			{
				string[] each = bigLevelReward.Split(new Char[]{';'});
				foreach (string str in each)
				{
					string[] fields = str.Split(new Char[]{','});

					int bigLevel = int.Parse(fields[0]);

					CollectLevel level = InitCollectLevel(bigLevel);

					// In this string 0 means claimed (true); GetProcessString writes the same
					// inverse mapping.
					level.IsReceive[0] = int.Parse(fields[1]) == 0 ? true:false;
					level.IsReceive[1] = int.Parse(fields[2]) == 0 ? true:false;
					level.IsReceive[2] = int.Parse(fields[3]) == 0 ? true:false;

					// mCollectLevels is not reset in this method, so a big level already present,
					// or repeated in this section, makes Add throw.
					mCollectLevels.Add(bigLevel, level);
				}
			}
		}

		//----限时不战斗----
		if (sections.Length > 3)
		{
			// Assigned through the property, so a value different from the current one sets
			// mIsChanged.
			mCurrentUnbattleLevel = int.Parse(sections[3]);
			LevelTemplate levelTemplate = LevelTemplate.GetTemplate(mCurrentUnbattleLevel);
			if (levelTemplate != null)
			{
				// A combat level cannot act as the gate, so it is replaced by 0.
				if (levelTemplate.LevelType == LevelType.PlayerAttack || levelTemplate.LevelType == LevelType.PlayerDefense)
				{
					mCurrentUnbattleLevel = 0;
				}
			}
		}

		// SharePVEMaxId is the gating level when there is one, otherwise the template id of the
		// highest reached stage.
		if (mCurrentUnbattleLevel != 0)
		{
			GameApp.ActivitiesSystem.SharePVEMaxId = mCurrentUnbattleLevel;	
		}
		else
		{
			GameApp.ActivitiesSystem.SharePVEMaxId = LevelTemplate.LevelDic[mBigLevelMax][mSmallLevelMax].TemplateID;
		}
	}

	/// <summary>
	/// 得到可以用来存储Npc进度的字符串
	/// </summary>
	/// <returns></returns>
	public string GetProcessString()
	{
		// No progress serializes as an empty string, which InitNpcProcess reads back as no
		// progress.
		if (mNpcProcess.Count == 0)
		{
			return string.Empty;
		}
		//starNumber大关，小关，星级，分号分隔
		string starNumber = string.Empty;
		// The maximum is taken from the dictionary sizes, assuming big levels are keyed 1..Count.
		// Example: big levels 1 and 2, with 3 stages in 2, gives "2,3+".
		string max = (mNpcProcess.Count + "," + mNpcProcess[mNpcProcess.Count].Count + "+");
		foreach (int bigLevel in mNpcProcess.Keys)
		{
			Dictionary<int, int> smallDic = mNpcProcess[bigLevel];
			foreach (int smallLevel in smallDic.Keys)
			{
				int star = smallDic[smallLevel];

				// Fully starred stages are left out, and InitNpcProcess restores them as 3.
				if (star < 3)//节省空间，满星的关卡不发送
				{
					starNumber += bigLevel + "," + smallLevel + "," + star +";";
				}
			}
		}
		if (starNumber.Length > 0)
		{
			// Drops the trailing ';' after the last entry.
			starNumber = starNumber.Substring(0, starNumber.Length - 1);
		}
		//大关卡领取情况
		string hadReceive = "+";
		foreach (int bigLevel in mCollectLevels.Keys)
		{
			CollectLevel level = mCollectLevels[bigLevel];
			hadReceive += bigLevel + "," + (level.IsReceive[0] ? 0:1) + "," + (level.IsReceive[1] ? 0:1) + "," + (level.IsReceive[2] ? 0:1) + ";";
		}
		// A length above 1 means at least one entry was written, so the trailing ';' is trimmed.
		if (hadReceive.Length > 1)
		{
			hadReceive = hadReceive.Substring(0, hadReceive.Length - 1);
		}

        // Section 3 is always present and holds 0 when no gate is active.
        string crystal = "+" + mCurrentUnbattleLevel;

		return max + starNumber + hadReceive + crystal;
	}

	/// <summary>
	/// 关卡结束更新
	/// </summary>
	public void UpdateProcess(int star)
	{
		// Zero stars is treated as a failed run: SetReward(0,0) clears mReward and adds nothing,
		// and progress stays untouched.
		if (star == 0)
		{
			SetReward(star, 0);
			return;
		}

		bool isNewUnlock = false;

		// mCurrentLevel must be set first. Levels[0] is the big level and Levels[1] the small
		// level.
		if (!mNpcProcess.ContainsKey(mCurrentLevel.Levels[0]))
		{
			mNpcProcess.Add(mCurrentLevel.Levels[0], new Dictionary<int, int>());
		}

		// First clear: SetReward(star,0) grants the rewards for stars 1..star.
		if (!mNpcProcess[mCurrentLevel.Levels[0]].ContainsKey(mCurrentLevel.Levels[1]))  //新通过的关卡
		{
			SetReward(star, 0);
			mNpcProcess[mCurrentLevel.Levels[0]].Add(mCurrentLevel.Levels[1], star);
			mIsChanged = true;
			isNewUnlock = true;

		}
		else  //重打过去的关卡
		{
			// Replay: rewards cover only stars above the previous best, or the chance rewards when
			// the previous best was 3. The record is raised only when the new result is better.
			SetReward(star, mNpcProcess[mCurrentLevel.Levels[0]][mCurrentLevel.Levels[1]]);
			if (mNpcProcess[mCurrentLevel.Levels[0]][mCurrentLevel.Levels[1]] < star)
			{
				mNpcProcess[mCurrentLevel.Levels[0]][mCurrentLevel.Levels[1]] = star;
				mIsChanged = true;
			}
		}

		// Counted on every non-zero result, replays included.
		GameApp.TaskSystem.AddPoint(ETaskType.PassPVELevel, mCurrentLevel.TemplateID, 1);

		// The sum includes the default 3 stars that InitNpcProcess filled in for omitted stages.
		int totalStar = 0;
		foreach (Dictionary<int ,int> levelStars in mNpcProcess.Values)
		{
			foreach (int stars in levelStars.Values)
			{
				totalStar += stars;
			}
		}
		// isNewUnlock already implies mIsChanged. Only a first clear moves the maxima, which are
		// recomputed from the dictionary counts.
		if (mIsChanged && isNewUnlock)
		{
			mBigLevelMax = mNpcProcess.Count;
			mSmallLevelMax = mNpcProcess[mNpcProcess.Count].Count;
			GameApp.GuildSystem.PveLevelManager.UpdatePveLevelInfo();
			GameApp.GuildSystem.PveLevelManager.CameraToCurrentProcess();


            // When the next sequential template id exists and is a non-combat level, it becomes
            // the new gate through LockUnBattleLevel.
            if (star > 0 && LevelTemplate.msTemplates.ContainsKey(mCurrentLevel.TemplateID + 1))
            {
				LevelTemplate template = LevelTemplate.GetTemplate(mCurrentLevel.TemplateID + 1);

				if (template.LevelType != LevelType.PlayerAttack && template.LevelType != LevelType.PlayerDefense)
				{
            		LockUnBattleLevel(template.TemplateID);
				}
            }
		}

		// Reports the total star count gathered above.
		GameApp.AchievementSystem.AddPoint(EAchievementType.DefendHonour, totalStar, true);
	}

	/// <summary>
	/// 战斗结束后（结算面板保持时间） 直接指定Template和Star
	/// </summary>
	/// <param name="star"></param>
	public void UpdateProcess(int levelTemplateId, int star)
	{
		// Sets the level, applies the result, then sends the updated progress string; the order
		// matters because UpdateProcess reads mCurrentLevel.
		mCurrentLevel = LevelTemplate.GetTemplate(levelTemplateId);
		UpdateProcess(star);
		SendEndPve();
	}
    #endregion

	#region 辅助方法
	/// <summary>
	/// 获得星级
	/// </summary>
	/// <returns></returns>
	public int GetStar(int bigLevel, int smallLevel)
	{
		// An unknown stage reads as 0 stars.
		if (mNpcProcess.ContainsKey(bigLevel) && mNpcProcess[bigLevel].ContainsKey(smallLevel))
		{
			return mNpcProcess[bigLevel][smallLevel];
		}
		return 0;
	}

	/// <summary>
	/// 获得大关星级
	/// </summary>
	/// <param name="bigLevel"></param>
	/// <returns></returns>
	public int GetStar(int bigLevel)
	{
		int starNumber = 0;
		// Sums over the template's stage count, so unplayed stages add 0. A big level missing from
		// LevelDic throws.
		for (int i = 1; i <= LevelTemplate.LevelDic[bigLevel].Count; i++)
		{
			starNumber += GetStar(bigLevel, i);
		}
		return starNumber;
	}

	/// <summary>
	/// 从未战斗的
	/// </summary>
	public int ForwardLevel()
	{
		// With no gate, the next playable level follows the highest reached stage. The maxima stay
		// 0,0 only when no non-empty progress string has been loaded, in which case the first
		// stage is returned. The result is 0 when NextLevel has nothing after the last stage.
		if (mCurrentUnbattleLevel == 0)
        {
            if (mBigLevelMax == 0 && mSmallLevelMax == 0)
            {
                return LevelTemplate.LevelDic[1][1].TemplateID;
            }

			LevelTemplate template = LevelTemplate.LevelDic[mBigLevelMax][mSmallLevelMax].NextLevel();
			if (template == null)
			{
				return 0;
			}
			return template.TemplateID;
        }

		return mCurrentUnbattleLevel;
	}

	/// <summary>
	/// 是否是首杀当前Pve关卡
	/// </summary>
	/// <returns></returns>
	public bool IsFistPassCurrentLevel()
	{
		// Anything below 3 stars still counts as a first full clear, including an unplayed stage.
		if (!mNpcProcess.ContainsKey(mCurrentLevel.Levels[0]) || !mNpcProcess[mCurrentLevel.Levels[0]].ContainsKey(mCurrentLevel.Levels[1]))
		{
			return true;
		}
		if (mNpcProcess[mCurrentLevel.Levels[0]][mCurrentLevel.Levels[1]] < 3)
		{
			return true;
		}
		return false;
	}


	CollectLevel InitCollectLevel(int bigLevel)
	{

		// The template's Data holds three comma-separated star thresholds, and GetNpcReward(1..3)
		// supplies the matching chest rewards; all chests start unclaimed.
		LevelTemplate levelTemplate = LevelTemplate.CollectLevelDic[bigLevel];
		CollectLevel level = new CollectLevel();
		
		string[] data = levelTemplate.Data.Split(new Char[]{','});
		level.TemplateId = levelTemplate.TemplateID;
		level.NeedStar[0] = int.Parse(data[0]);
		level.NeedStar[1] = int.Parse(data[1]);
		level.NeedStar[2] = int.Parse(data[2]);
		level.Reward.Add(levelTemplate.GetNpcReward(1));
		level.Reward.Add(levelTemplate.GetNpcReward(2));
		level.Reward.Add(levelTemplate.GetNpcReward(3));
		level.IsReceive[0] = false;
		level.IsReceive[1] = false;
		level.IsReceive[2] = false;

		return level;
	}

	public CollectLevel GetCollectLevel(int bigLevel)
	{
		// Big levels not loaded from the progress string are created on first request and kept.
		if (!mCollectLevels.ContainsKey(bigLevel))//在加载进度中初始化了
		{
			CollectLevel level = InitCollectLevel(bigLevel);
			mCollectLevels.Add(bigLevel, level);
		}

		return mCollectLevels[bigLevel];
	}

	public void GetCollectLevelReward(CollectLevel level, int star)
	{
		// star is the 1-based chest index, so only 1 to 3 are valid for the three-element lists.
		// The reward goes to the player town before the claim is recorded and synced.
		NpcReward reward = level.Reward[star - 1];
		GameApp.GameWorld.PlayerTown.AddNpcResource(reward, "collect_level_reward");
		level.IsReceive[star - 1] = true;

		mIsChanged = true;

		GameApp.GameWorld.AddRecordAction(ERecordAction.PVEBattle, new int[]{level.TemplateId, star});
		// Passing the chest's crystals makes SendRefreshPve attach them as loot.
		SendRefreshPve(reward.mCrystal);
	}


	/// <summary>
	/// 获取到总共拥有晶石的数量
	/// </summary>
	/// <returns></returns>
	public int GetCrystalNumbersNow()
	{
		// Walks the same stage range as InitNpcProcess: full template counts for earlier big
		// levels, and the reached count for the last one.
		int bigNumbers = mNpcProcess.Count;
		if (bigNumbers == 0)
		{
			return 0;
		}
		int smallNumbers = mNpcProcess[mNpcProcess.Count].Count;
		int crystalNumbers = 0;
		for (int bigLevelCount = 1; bigLevelCount <= bigNumbers; bigLevelCount++)
		{
			int smallNumbers1 = 0;
			if (bigLevelCount == bigNumbers)
			{
				smallNumbers1 = smallNumbers;
			}
			else
			{
				smallNumbers1 = LevelTemplate.LevelDic[bigLevelCount].Count;
			}

			for (int smallLevelCount = 1; smallLevelCount <= smallNumbers1; smallLevelCount++)
			{
				crystalNumbers += GetCrystalNumbers(bigLevelCount, smallLevelCount);
			}
		}
		return crystalNumbers;
	}

	/// <summary>
	/// 获取大关卡的晶石数量
	/// </summary>
	/// <param name="bigLevel"></param>
	/// <returns></returns>
	public int GetCrystalNumbers(int bigLevel)
	{
		int smallNumbers = LevelTemplate.LevelDic[bigLevel].Count;
		int crystalNumbers = 0;
		for (int smallLevel = 1; smallLevel <= smallNumbers; smallLevel++)
		{
			crystalNumbers += GetCrystalNumbers(bigLevel, smallLevel);
		}
		return crystalNumbers;
	}

	public int GetCrystalNumbers(int bigLevel, int smallLevel)
	{
			return 0;
	}

	/// <summary>
	/// 获取可能获取的奖励
	/// </summary>
	/// <returns></returns>
	public NpcReward GetCanReward(int bigLevel, int smallLevel)
	{
		// Result is the sum of the star rewards not yet earned. Example: 1 star so far adds
		// rewards 2 and 3; 3 stars returns an empty reward.
		NpcReward reward = new NpcReward();

		//全通关后，重打pv战，会返回0，0；所以做个特殊处理
		if (bigLevel == 0 || smallLevel == 0) 
		{
			return reward;
		}


		// Runs after the 0,0 guard; indices outside LevelDic throw.
		LevelTemplate levelTemplate = LevelTemplate.LevelDic[bigLevel][smallLevel];
		int nowNumber = 0;
		if (mNpcProcess.ContainsKey(bigLevel) && mNpcProcess[bigLevel].ContainsKey(smallLevel))
		{
			nowNumber = mNpcProcess[bigLevel][smallLevel];
		}
		for (int k = nowNumber; k < 3; k++)//只增加还没有获得的星星奖励
		{
			reward.AddReward(levelTemplate.GetNpcReward(k + 1));
		}

		return reward;
	}


    //获取英雄经验的额外奖励
	public NpcReward GetCanRewardChanceHeroExp(int templateId, int star)
    {
        LevelTemplate levelTemplate = LevelTemplate.GetTemplate(templateId);
        // Non-combat levels yield an empty reward.
        if (levelTemplate.LevelType != LevelType.PlayerAttack && levelTemplate.LevelType != LevelType.PlayerDefense)
        {
            return new NpcReward();
        }

        int palaceLevel = GameApp.GameWorld.PlayerTown.PalaceLevel;
        int pvepalaceLevel = levelTemplate.PalaveLevel;
        float difficulty = levelTemplate.Difficulty;
        int EqualLevel = levelTemplate.LevelType == LevelType.PlayerAttack ? 1 : 0;

        // Hero experience comes from a client-config function of both palace levels, difficulty,
        // an attack flag (1 for PlayerAttack, else 0) and the star count; the result is truncated
        // to int.
        double nowHeroExp = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVEHeroGetExp.ToString(), palaceLevel, pvepalaceLevel, difficulty, EqualLevel, star);
        int heroExp = (int)nowHeroExp;

        // Multiplier applied to the gold and meat below.
        double i = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetRepeatedlyPVERewards.ToString(), palaceLevel, pvepalaceLevel);

        NpcReward reward = new NpcReward();
        // Base rewards for stars 1..star, summed before scaling.
        for (int i1 = 1; i1 <= star; i1++)
        {
            reward.AddReward(levelTemplate.GetNpcReward(i1));
        }
        // Rounds half up: 100 gold at 1.25 gives 125, and 101 at 0.5 gives 50.5 + 0.5 = 51.
        reward.mGold = (int)(reward.mGold * i + 0.5f);
        reward.mMeat = (int)(reward.mMeat * i + 0.5f);

        // Only experience, gold and meat are carried into the returned reward.
        return new NpcReward() { mHeroExp = heroExp, mGold = reward.mGold, mMeat = reward.mMeat };

    }

	//获取血的额外奖励
	public NpcReward GetCanRewardChanceBlood(int templateId)
	{
        LevelTemplate levelTemplate = LevelTemplate.GetTemplate(templateId);
        if (levelTemplate.LevelType != LevelType.PlayerAttack && levelTemplate.LevelType != LevelType.PlayerDefense)
        {
            return new NpcReward();
        }

        int palaceLevel = GameApp.GameWorld.PlayerTown.PalaceLevel;
        int pvepalaceLevel = levelTemplate.PalaveLevel;

        // Combat levels get a fixed amount of 1 in mBoold_1.
        return new NpcReward() { mBoold_1 = (int)1.0f };
    }

	//获取随机掉落的奖励
	public NpcReward GetRewardChance(int templateId, int star)
	{
        LevelTemplate levelTemplate = LevelTemplate.GetTemplate(templateId);
        if (levelTemplate.LevelType != LevelType.PlayerAttack && levelTemplate.LevelType != LevelType.PlayerDefense)
        {
            return new NpcReward();
        }

        int palaceLevel = GameApp.GameWorld.PlayerTown.PalaceLevel;
        int pvepalaceLevel = levelTemplate.PalaveLevel;
        float difficulty = levelTemplate.Difficulty;
        int EqualLevel = levelTemplate.LevelType == LevelType.PlayerAttack ? 1 : 0;


        // The same config function is called once per index 1, 2 and 3, and each truncated result
        // fills the matching mBoold field.
        double nowBlood = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVEDropStone.ToString(), 1, palaceLevel, pvepalaceLevel, difficulty, EqualLevel, star);
        double nowbBlood2 = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVEDropStone.ToString(), 2, palaceLevel, pvepalaceLevel, difficulty, EqualLevel, star);
        double nowBlood3 = (double)GameApp.InvokeFunction(EClientConfig_FuncName.PVEDropStone.ToString(), 3, palaceLevel, pvepalaceLevel, difficulty, EqualLevel, star);


        return new NpcReward(){mBoold_1 = (int)nowBlood , mBoold_2 = (int)nowbBlood2 , mBoold_3 = (int)nowBlood3 };
	}



	#endregion

	#region 战斗准备




	/// <summary>
	/// 初始化战斗
	/// </summary>
	public void InitBattle(int templateId)
	{
		// mCurrentLevel is set for every type, but only the two combat types build battle state.
		mCurrentLevel = LevelTemplate.GetTemplate(templateId);

		if (mCurrentLevel.LevelType == LevelType.PlayerDefense) //玩家守
		{
			InitPlayerDefense(mCurrentLevel);
		}
		if (mCurrentLevel.LevelType == LevelType.PlayerAttack) //玩家攻
		{
			InitPlayerAttack(mCurrentLevel);
		}	
	}

	/// <summary>
	/// NPC守
	/// </summary>
	/// <param name="levelTemplate"></param>
	public void InitPlayerDefense(LevelTemplate levelTemplate)
	{
		// Cleared first so units from an earlier battle don't leak in.
		CombatsUnit.Clear();

		mHandfulNpcs = GetNpcMonsters(levelTemplate);
		//种类，当前数量
		Dictionary<MonsterTemplate, int> monsterDic = new Dictionary<MonsterTemplate, int>();
		Dictionary<MonsterTemplate, int> heroDic = new Dictionary<MonsterTemplate, int>();
		// Handfuls with the same MonsterTemplate are merged by summing their counts, with heroes
		// and ordinary monsters kept apart.
		foreach (HandfulNpc handful in mHandfulNpcs)
		{
			MonsterTemplate template = handful.mTemplate;
			int count = handful.mNumbers;
			if (template.IsItHero)
			{
				if (!heroDic.ContainsKey(template))
				{
					heroDic.Add(template, 0);
				}
				heroDic[template] += count;
			}
			else
			{
				if (!monsterDic.ContainsKey(template))
				{
					monsterDic.Add(template, 0);
				}
				monsterDic[template] += count;
			}
		}

		// A type key is added only when it has units, so readers of CombatsUnit must check
		// ContainsKey first.
		if (monsterDic.Count > 0)
		{
			CombatsUnit.Add(ECombatUnitType.Monster, new Dictionary<int, CombatUnit>());
		}
		foreach (MonsterTemplate template in monsterDic.Keys)
		{
			CombatUnit unit = new CombatUnit();
			unit.CombatUnitType = ECombatUnitType.Monster;
			unit.MonsterTemplate = template;
			unit.BeforeCount = monsterDic[template];
			unit.Count = monsterDic[template];
			// Keyed by TemplateID; two distinct template objects sharing an id would make Add
			// throw. BeforeCount and Count start equal.
			CombatsUnit[ECombatUnitType.Monster].Add(template.TemplateID,unit);
		}

		if (heroDic.Count > 0)
		{
			CombatsUnit.Add(ECombatUnitType.Hero, new Dictionary<int, CombatUnit>());
		}
		foreach (MonsterTemplate template in heroDic.Keys)
		{
			CombatUnit unit = new CombatUnit();
			unit.CombatUnitType = ECombatUnitType.Hero;
			unit.MonsterTemplate = template;
			unit.BeforeCount = heroDic[template];
			unit.Count = heroDic[template];
			CombatsUnit[ECombatUnitType.Hero].Add(template.TemplateID, unit);
		}
	}

	/// <summary>
	/// NPC攻
	/// </summary>
	/// <param name="levelTemplate"></param>
	public void InitPlayerAttack(LevelTemplate levelTemplate)
	{
		mTown = null;
		// The level's Data is the integer id of an NPC castle template. Its CastleData text is
		// read by XDataExchange.Lua.GetTable, converted to SCTOWN and loaded into a new Town.
		NPCCastleTemplate npcCastleTemplate = NPCCastleTemplate.GetTemplate(int.Parse(levelTemplate.Data));		
		mTown = new Town();
		string data = npcCastleTemplate.CastleData;
		SCTOWN scTown = Town.GetSCTownByXTable(XDataExchange.Lua.GetTable(data));
		mTown.LoadTownInfo(scTown);

		// The same town also becomes the world's enemy town.
		GameApp.GameWorld.mEnemyTown = mTown;
	}

	/// <summary>
	/// 结束战斗
	/// </summary>
	public void EndBattle()
	{
	}

	public void InitNGBattle()
	{
		// Always the first stage of the first big level, and heroes are skipped. CombatsUnit is
		// not cleared here, so it must not already hold a Monster entry or Add throws.
		LevelTemplate levelTemplate = LevelTemplate.LevelDic[1][1];
		mHandfulNpcs = GetNpcMonsters(levelTemplate);
		//种类，当前数量
		Dictionary<MonsterTemplate, int> monsterDic = new Dictionary<MonsterTemplate, int>();
		foreach (HandfulNpc handful in mHandfulNpcs)
		{
			MonsterTemplate template = handful.mTemplate;
			int count = handful.mNumbers;
			if (!template.IsItHero)//NG中没有英雄作战
			{				
				if (!monsterDic.ContainsKey(template))
				{
					monsterDic.Add(template, 0);
				}
				monsterDic[template] += count;
			}

		}

		if (monsterDic.Count > 0)
		{
			CombatsUnit.Add(ECombatUnitType.Monster, new Dictionary<int, CombatUnit>());
		}
		foreach (MonsterTemplate template in monsterDic.Keys)
		{
			CombatUnit unit = new CombatUnit();
			unit.CombatUnitType = ECombatUnitType.Monster;
			unit.MonsterTemplate = template;
			unit.BeforeCount = monsterDic[template];
			unit.Count = monsterDic[template];
			CombatsUnit[ECombatUnitType.Monster].Add(template.TemplateID, unit);
		}
	}

	/// <summary>
	/// 获取Npcmonster
	/// </summary>
	/// <returns></returns>
    private List<HandfulNpc> GetNpcMonsters(LevelTemplate template)
    {
        List<HandfulNpc> mMonsters = new List<HandfulNpc>();
		// One HandfulNpc per ';'-separated entry of the template's Troops, each parsed by the
		// HandfulNpc constructor together with the template.
		string[] data = template.Troops.Split(";".ToCharArray());
        for (int i = 0; i < data.Length; i++)//编辑器中Troops的数据
        {
            HandfulNpc handfulNpc = new HandfulNpc(data[i], template);//data[i]的数据和模板的数据，创造NpcMonster对象
            mMonsters.Add(handfulNpc);
        }
        return mMonsters;
    }
	#endregion 战斗准备

	#region 奖励

	void SetReward(int nowStar, int beforeStar)
	{
		// Cleared first so mReward holds only this result.
		mReward.Clear();
		// A replay of a fully starred stage earns the chance-based rewards (hero experience, gold,
		// meat and drops) instead of star rewards.
		if (beforeStar == 3)
		{
			mReward.AddReward(GetCanRewardChanceHeroExp(mCurrentLevel.TemplateID, nowStar));
            mReward.AddReward(GetRewardChance(mCurrentLevel.TemplateID, nowStar));
			return;
		}
		// Example: previous 1 and now 3 adds the rewards for stars 2 and 3. A result not above the
		// previous best adds nothing.
		for (int i = beforeStar; i < nowStar; i++)//只增加还没有获得的星星奖励
		{
			NpcReward rewardOfStar =  mCurrentLevel.GetNpcReward(i + 1);
			mReward.AddReward(rewardOfStar);
		}
	}
	#endregion

	#region 小地图所需要的方法

	/// <summary>
	/// 大关是否被锁定
	/// </summary>
	/// <returns></returns>
	public bool IsLockBigLevel(int bigLevel)
	{
		// Big level 1 is always open; any other big level opens once the last stage of the
		// previous one, by template count, has an entry.
		if (bigLevel == 1)
		{
			return false;
		}
		if (mNpcProcess.ContainsKey(bigLevel - 1))
		{
			int smallLevelMax = LevelTemplate.LevelDic[bigLevel - 1].Count;
			if (mNpcProcess[bigLevel - 1].ContainsKey(smallLevelMax))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 小关是否被锁定
	/// </summary>
	public bool IsLockSmallLevel(int bigLevel, int smallLevel)
	{
		if (IsLockBigLevel(bigLevel))
		{
			return true;
		}
		if (smallLevel == 1)
		{
			return false;
		}
		// A stage opens when the previous stage in the same big level has more than 0 stars.
		if (mNpcProcess.ContainsKey(bigLevel) && mNpcProcess[bigLevel].ContainsKey(smallLevel - 1) && mNpcProcess[bigLevel][smallLevel - 1] > 0)
		{
			return false;
		}
		return true;
	}
	#endregion

	#region 限时不战斗辅助方法
	public bool IsLockedByLevelId(int templateId)
	{
		// With no gate, combat levels use the star-based map lock, and non-combat levels are
		// locked beyond the level that follows the highest reached stage.
		if (mCurrentUnbattleLevel == 0)
		{
			LevelTemplate levelTemplate = LevelTemplate.GetTemplate(templateId);
			if (levelTemplate.LevelType == LevelType.PlayerAttack || levelTemplate.LevelType == LevelType.PlayerDefense)
			{
				return IsLockSmallLevel(levelTemplate.Levels[0], levelTemplate.Levels[1]);
			}

			if (mBigLevelMax == 0 && mSmallLevelMax == 0)
			{
				return true;
			}

			LevelTemplate template =  LevelTemplate.LevelDic[mBigLevelMax][mSmallLevelMax].NextLevel();

			if (template == null)
			{
				return false;
			}
			// Relies on template ids being ordered. Example: a next level of 105 locks 106 and
			// leaves 105 open.
			return templateId > template.TemplateID ? true : false;
		}
		else
		{
			// With a gate, every id above it is locked.
			return templateId > mCurrentUnbattleLevel ? true : false;
		}
	}

	public bool IsLockUnBattleLevel(int templateId)
	{
		// True only for the exact gating id; 0 never matches.
		if (mCurrentUnbattleLevel != 0 && mCurrentUnbattleLevel == templateId)
		{
			return true;
		}
		return false;
	}

	public void UnlockUnBattleLevel(int templateId)
	{
		LevelTemplate template = LevelTemplate.GetTemplate(templateId);

		// Completing a Collect, Introduce or Story level at or past the gate clears the gate. The
		// next sequential template becomes the new gate only if it is non-combat; otherwise the
		// gate stays 0 and star progress governs.
		if (template.LevelType == LevelType.Collect || template.LevelType == LevelType.Introduce || template.LevelType == LevelType.Story)
		{
			if (mCurrentUnbattleLevel != 0 && template.TemplateID >= mCurrentUnbattleLevel)
			{
				mCurrentUnbattleLevel = 0;


				LevelTemplate template1 = LevelTemplate.GetTemplate(templateId + 1);
				if (template1 != null)
				{
					if (template1.LevelType != LevelType.PlayerAttack && template1.LevelType != LevelType.PlayerDefense)
					{
                        mCurrentUnbattleLevel = template1.TemplateID;
						GameApp.TaskSystem.AddPoint(ETaskType.PassPVELevel, template.TemplateID, 1);  //特殊
					}
				}

				GameApp.GuildSystem.PveLevelManager.UpdatePveLevelInfo();
				GameApp.GuildSystem.PveLevelManager.CameraToCurrentProcess();
				SendRefreshPve();
			}
		}
		else if (template.LevelType == LevelType.UnLock)
		{
			if (mCurrentUnbattleLevel != 0 && template.TemplateID == mCurrentUnbattleLevel)
			{
                // An UnLock level must be exactly the gate, and the palace level must reach the
                // number stored in its Data.
                int needPalaceLevel = int.Parse(template.Data);
                if (GameApp.GameWorld.PlayerTown.PalaceLevel >= needPalaceLevel)
                {
                    mCurrentUnbattleLevel = 0;

                    LevelTemplate template1 = LevelTemplate.GetTemplate(templateId + 1);
                    if (template1 != null)
                    {
                        if (template1.LevelType != LevelType.PlayerAttack && template1.LevelType != LevelType.PlayerDefense)
                        {
                            mCurrentUnbattleLevel = template1.TemplateID;
                            GameApp.TaskSystem.AddPoint(ETaskType.PassPVELevel, template.TemplateID, 1);  //特殊
                        }
                    }

                    GameApp.GuildSystem.PveLevelManager.UpdatePveLevelInfo();
                    GameApp.GuildSystem.PveLevelManager.CameraToCurrentProcess();
                    SendRefreshPve();
                }
			}
		}
        // Runs whether or not the gate moved.
        GameApp.msInstance.GetNGController().CheckPveFinishNode(NG.LoadType.FinishPve, GameApp.GuildSystem.PveLevelManager.CurrentProcess);
	}

	public void LockUnBattleLevel(int templateId)
	{
		// Goes through the property, so a new id sets mIsChanged.
		mCurrentUnbattleLevel = templateId;
	}
	#endregion

	#region 打开小地图所需要的接口统一在这里
	public void OnclickLevelIcon(int levelTemplateId)
	{
		LevelTemplate template = LevelTemplate.GetTemplate(levelTemplateId);
		// Each level type opens its own panel with the template id. Story levels play the story
		// whose id is in Data and unlock in the completion callback; other types do nothing.
		switch (template.LevelType)
		{
			case LevelType.PlayerAttack:
			case LevelType.PlayerDefense:
				XTable xTable = new XTable();
				xTable["templateId"] = levelTemplateId;
				GameApp.GameGui.OpenUI(EUiPanel.PveBattle, xTable);
				break;
			case LevelType.Collect:
				XTable xTable1 = new XTable();
				xTable1["templateId"] = levelTemplateId;
				GameApp.GameGui.OpenUI(EUiPanel.PveGetStar, xTable1);
				break;
			case LevelType.Introduce:
				XTable xTable2 = new XTable();
				xTable2["templateId"] = levelTemplateId;
				GameApp.GameGui.OpenUI(EUiPanel.PveMonster, xTable2);
				break;
			case LevelType.Story:
				GameApp.GameGui.StoryController.StartStory(int.Parse(template.Data), () =>
				{
					UnlockUnBattleLevel(template.TemplateID);
					GameApp.GuildSystem.PveLevelManager.UpdatePveLevelInfo();
					if (GameApp.GuildSystem.PveLevelManager.CurrentProcess == levelTemplateId)//当前进度仍是这一关时，相机归位到当前进度
					{
						GameApp.GuildSystem.PveLevelManager.CameraToCurrentProcess();
					}
				});
				break;
			case LevelType.UnLock:
				XTable xTable3 = new XTable();
				xTable3["templateId"] = levelTemplateId;
				GameApp.GameGui.OpenUI(EUiPanel.PveLock, xTable3);
				break;
		}
	}

	public static List<Rule> GetRulesDic(int templateId)
	{
		List<Rule> ruleList = new List<Rule>();
		LevelTemplate template = LevelTemplate.GetTemplate(templateId);
		string rules = template.Rules;
		// An empty Rules string, or a level type other than the two combat ones, yields an empty
		// list.
		if (rules.Length == 0)
		{
			return ruleList;
		}

		switch (template.LevelType)
		{
			case LevelType.PlayerAttack:
				{
					// Attack rules are "type,v1,v2,..." entries separated by ';'.
					string[] ruleAry = rules.Split(';');
					foreach (string ruleStr in ruleAry)
					{
						string[] ruleContent = ruleStr.Split(',');
						Rule rule = new Rule();
						rule.IsAttack = true;
						rule.AttackRuleType = (NpcAttackRuleType)(int.Parse(ruleContent[0]));

						List<int> values = new List<int>();
						for (int i = 1; i < ruleContent.Length; i++)
						{
							values.Add(int.Parse(ruleContent[i]));
						}
						rule.Values = values;
						ruleList.Add(rule);
					}
				}
				break;
			case LevelType.PlayerDefense:
				{
					// Defense rules are "time,type,v1,..."; Values stays unset when an entry has
					// only two fields.
					string[] ruleAry = rules.Split(';');
					foreach (string ruleStr in ruleAry)
					{
						string[] ruleContent = ruleStr.Split(',');
						Rule rule = new Rule();
						rule.IsAttack = false;
						rule.TriggerTime = int.Parse(ruleContent[0]);
						rule.DefenseRuleType = (NpcDefenseRuleType)(int.Parse(ruleContent[1]));

						if (ruleContent.Length > 2)
						{
							List<int> values = new List<int>();
							for (int i = 2; i < ruleContent.Length; i++)
							{
								values.Add(int.Parse(ruleContent[i]));
							}
							rule.Values = values;
						}
						ruleList.Add(rule);
					}
				}
				break;
		}
		return ruleList;
	}
	#endregion

	#region server command

	/// <summary>
	/// @sum 开始关卡
	/// </summary>
	/// <param name="templateId"></param>
	/// <param name="type"></param>
	public void SendStartPve(int templateId, EBattleType type)
	{
		//开始关卡
		SprotoType.StartPve.request startPve = new SprotoType.StartPve.request();
		startPve.pve_level = templateId;
		startPve.mode = (int)type;

		//作弊检测
		SprotoType.audit.SecRound secRound = new SprotoType.audit.SecRound();
		// Audit snapshot sent with the start request: local time, hero health and magic points.
		secRound.loc_ts = GameApp.GameSystemTime;

		// heroes is filled only when the expedition army contains heroes.
		if (GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy.ContainsKey(ECombatUnitType.Hero))
		{
			List<SprotoType.audit.SecHero> heroList = new List<SprotoType.audit.SecHero>();
			foreach (CombatUnit unit in GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy[ECombatUnitType.Hero].Values)
			{
				SprotoType.audit.SecHero hero = new SprotoType.audit.SecHero();
				hero.hero_type = (int)unit.MonsterTemplate.HeroType;
				// Health is the ratio times the template maximum, truncated. Example: 0.5 × 1000 =
				// 500.
				hero.hero_hp = (int)(unit.HeroHealthPoint * unit.MonsterTemplate.Health);
				heroList.Add(hero);
			}
			secRound.heroes = heroList;
		}

		if (GameApp.BattleSystem.Context.MyTown.MagicRoom != null)
		{
			secRound.magic_point = GameApp.BattleSystem.Context.MyTown.MagicRoom.PointNumber;
		}
	
		startPve.sec_round = secRound;

		GameApp.SendToServer(startPve, Protocol.StartPve.Tag);
	}

	/// <summary>
	/// @sum 关卡结束，发送通关进度
	/// </summary>
	public void SendEndPve()
	{
		SprotoType.EndPve.request endPve = new SprotoType.EndPve.request();
		// Sends the full progress string produced by GetProcessString.
		endPve.pve = GetProcessString();
		GameApp.SendToServer(endPve, Protocol.EndPve.Tag);
	}

	/// <summary>
	/// @sum 更新pve进度
	/// </summary>
	/// <param name="crystal">crystal获得晶石</param>
	public void SendRefreshPve(int crystal = 0)
	{
		SprotoType.RefeshPve.request refreshPve = new SprotoType.RefeshPve.request();
		refreshPve.pve = GetProcessString();
		// The resource checksum and operation id go along with the progress string.
		refreshPve.checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum();
		refreshPve.op_id = GameWorld.NetOpId;

		// Loot is attached only for positive crystals, with an empty item list.
		if (crystal > 0)
		{
			SprotoType.fight.Loot loot = new SprotoType.fight.Loot();
			loot.crystal = crystal;
			loot.items = new List<SprotoType.town.Item>();
			refreshPve.loot = loot;
		}

		GameApp.SendToServer(refreshPve, Protocol.RefeshPve.Tag);
	}

	#endregion
}
