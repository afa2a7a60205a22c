/*
 * Tracks progress in a hero adventure mode: the end time, current level, stars and max level come
 * from server notifications, and a chosen hero lineup is kept in local save data as
 * comma-separated ids. Challenge records the level being fought and a callback, then sends a start
 * request. The start response reshapes the returned enemy town, installs it as the world's enemy
 * town, runs the callback and deducts the level's cost. After battle, UpdateLevel grants rewards
 * for newly earned stars and advances the level, while the heal helpers price and restore the
 * injured lineup heroes.
 */
using System.Collections.Generic;
using SprotoType;
using System.Text;
using UnityEngine;

public class SamHeroTreasure
{
    /// <summary>
    /// 结束时间
    /// </summary>
    private int mEndTime = 0;

    /// <summary>
    /// Highest level, taken from the server notification; UpdateLevel clamps progress to it and
    /// IsCompleteSam compares against it.
    /// </summary>
    private int mMaxLevel = 0;

    /// <summary>
    /// 当前星数
    /// </summary>
    private int mCurrentStar;

    /// <summary>
    /// 当前等级
    /// </summary>
    protected int mCurrentLevel = 1;

    /// <summary>
    /// 当前挑战等级
    /// </summary>
    private int mBattleLevel = 0;

    /// <summary>
    /// Set once, either by the first read of HeroList or by an assignment; after that, local
    /// storage is never read again.
    /// </summary>
    private bool bLoad = false;

	#region  英雄阵容
	public readonly int MaxSlot = 7;//最大阵营数量
	
	//阵容信息
	private List<int> mHeroList = new List<int>();
    /// <summary>
    /// Stored by Challenge, then invoked with true and cleared when the start response arrives; if
    /// it is null at that point, no cost is deducted.
    /// </summary>
    private System.Action<bool> mActionChallenge;

    public List<int> HeroList
	{
		get
        {
            // Loads from local storage on first read only; assigning the list marks it loaded
            // and writes it out through Save.
            if (!bLoad)
            {
                bLoad = true;
                Load();
            }
            return mHeroList;
        }
		set
		{
			mHeroList = value;
			bLoad = true;
			Save();
		}
	}

    /// <summary>
    /// Resolves lineup ids to the player's Hero objects, skipping ids that have no matching hero,
    /// such as the 0 that Load produces for empty or unparsable entries.
    /// </summary>
    public List<Hero> GetHeros()
	{
		List<Hero> heros = new List<Hero>();
		for (int i = 0; i < HeroList.Count; i++)
		{
			Hero hero = null;
			GameApp.GameWorld.PlayerTown.Heroes.TryGetValue((EHeroType)HeroList[i], out hero);
			if(hero != null)
				heros.Add(hero);
		}

		return heros;
	}
	#endregion

    public NpcReward mReward = new NpcReward();

    #region private Method
    /// <summary>
    /// Writes each id followed by a comma, so [3,5] becomes "3,5,"; Load then reads that string
    /// back as [3,5,0] because of the trailing empty piece.
    /// </summary>
    private void Save()
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < HeroList.Count; i++)
		{
			sb.AppendFormat("{0},", HeroList[i]);
		}

		LocalSaved.Instance.SamHeroMonsters = sb.ToString();
		LocalSaved.Instance.SavedFile();
	}

	/// <summary>
	/// Split keeps empty pieces, and a failed TryParse leaves 0, so bad entries become 0 instead of
	/// being dropped.
	/// </summary>
	private void Load()
	{
		List<int> heroList = new List<int>();
		string heroMonsters = LocalSaved.Instance.SamHeroMonsters;
		string[] monsters = heroMonsters.Split(',');
		for (int i = 0; i < monsters.Length; i++)
		{
			int monsterID = 0;
			int.TryParse(monsters[i], out monsterID);
			heroList.Add(monsterID);
		}
		mHeroList = heroList;
    }

    /// <summary>
    /// A building id packs an index and a type as index*256 + type, so 770 is type 2 at index 3.
    /// Each removed "from" building is re-added at the same x,y as a "to" building, at the max
    /// template level for the castle level, or 1 if there is no template.
    /// </summary>
    private void ReplaceBuilding(SprotoType.town.Town town, EBuildingType from, EBuildingType to)
    {
        int castleLevel = (int)town.profile.castle_level;
        FacilityTemplate newTemplate = FacilityTemplate.LevelMaxTempalteByPalaceLevel(to, castleLevel);
        int level = newTemplate == null ? 1 : newTemplate.Level;
        // The level is computed before this check, but a town without a layout is returned
        // unchanged.
        if (!town.HasLayout)
        {
            return;
        }
        List<long> removeBuilds = new List<long>();
        int maxX = 1;
        foreach (SprotoType.town.BuildingProfile building in town.layout.Values)
        {
            EBuildingType type = (EBuildingType)(int)(building.bid % 256L);
            if (type == to)
            {
                // Tracks the highest index already used by "to" buildings so that new ids cannot
                // collide with them; if there are none, maxX stays 1 and new ones start at index
                // 2.
                int x = (int)(building.bid / 256L);
                if (x > maxX)
                {
                    maxX = x;
                }
            }
            else if (type == from)
            {
                removeBuilds.Add(building.bid);
            }
        }
        // Additions and removals happen only after the foreach over layout.Values has finished,
        // because changing a Dictionary while enumerating it throws.
        for (int index = 0; index < removeBuilds.Count; index++)
        {
            SprotoType.town.BuildingProfile remove = town.layout[removeBuilds[index]];
            SprotoType.town.BuildingProfile add = new SprotoType.town.BuildingProfile();
            add.x = remove.x;
            add.y = remove.y;
            maxX++;
            // For example, if the highest existing target index is 4, the first replacement gets
            // 5*256 + (int)to.
            add.bid = maxX * 256 + (int)to;
            add.level = level;
            town.layout.Add(add.bid, add);
        }
        for (int index = 0; index < removeBuilds.Count; index++)
        {
            town.layout.Remove(removeBuilds[index]);
        }
    }

    #endregion
    public HeroAdventureTemplate GetBattleTemplate()
    {
        return HeroAdventureTemplate.GetTemplate(mBattleLevel);
    }
    #region public Method

    public int CurrentLevel { get { return mCurrentLevel; } }

    public int CurrentStar { get { return mCurrentStar; } }

    public bool IsOpen { get { return mEndTime > GameApp.GameSystemTime; } }

    /// <summary>
    /// Goes negative once the end time has passed.
    /// </summary>
    public int TimeLeft { get { return mEndTime - GameApp.GameSystemTime; } }

    /// <summary>
    /// Overwrites all four progress fields with the server's values, narrowing them to int.
    /// </summary>
    public void OnHeroSamNotify(Sproto.SprotoTypeBase message)
    {
        if (message == null) return;
        SprotoType.HeroSamNotify.request request = message as SprotoType.HeroSamNotify.request;
        mEndTime = (int)request.end_time;
        mCurrentStar = (int)request.star;
        mCurrentLevel = (int)request.level;
        mMaxLevel = (int)request.max_level;
    }

    public HeroAdventureTemplate GetCurrentTemplate()
    {
        return HeroAdventureTemplate.GetTemplate(mCurrentLevel);
    }
    /// <summary>
    /// 挑战
    /// </summary>
    /// <param name="action"></param>
    public void Challenge(System.Action<bool> action)
    {
        // Snapshots the level being fought, so GetBattleTemplate still returns it after
        // UpdateLevel advances mCurrentLevel.
        mBattleLevel = mCurrentLevel;
        mActionChallenge = action;
        StartHeroSam.request request = new StartHeroSam.request();
        GameApp.SendToServer(request, Protocol.StartHeroSam.Tag);
    }

    public void OnSC_StartHeroSam(Sproto.SprotoTypeBase message)
    {
        if (message == null) return;
        StartHeroSam.response response = message as StartHeroSam.response;
        Town town = new Town();
        HeroAdventureTemplate template = GetCurrentTemplate();
        // Uses the current level's template; the localized castle name is a format string whose
        // {0} receives the server's town name.
        response.town.profile.castle_style = template.CastleStyle;
        string name = Localization.Get(template.CastleName);
        StringBuilder sb = new StringBuilder();
        response.town.profile.name = sb.AppendFormat(name, response.town.profile.name).ToString();
        ReplaceBuilding(response.town, EBuildingType.SpringTrap, EBuildingType.BoomBarrel);
        //开始离线模式战斗
        town.LoadTownInfo(response.town);
        GameApp.GameWorld.mEnemyTown = town;
        // The callback and the cost deduction run only for a response that follows a Challenge
        // call, because the callback is cleared after use.
        if (mActionChallenge != null)
        {
            mActionChallenge(true);
            mActionChallenge = null;
            ReductCost();
        }
    }

    public void SendEndHeroSam(int star)
    {
        EndHeroSam.request end = new EndHeroSam.request()
        {
            star = star,
            checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
        };
        GameApp.SendToServer(end, Protocol.EndHeroSam.Tag);
    }

    /// <summary>
    /// Clears the reward, then adds one reward per newly earned star; for example, before 1 and now
    /// 3 adds GetReward(2) and GetReward(3). This reads the current template, so it must run before
    /// the level advances, which UpdateLevel does.
    /// </summary>
    void SetReward(int nowStar, int beforeStar)
    {
        mReward.Clear();
        if (nowStar <= beforeStar)
        {
            return;
        }
        HeroAdventureTemplate template = GetCurrentTemplate();
        for (int i = beforeStar; i < nowStar; i++)
        {
            mReward.AddReward(template.GetReward(i + 1));
        }
    }

    public bool IsCompleteSam()
    {
        // UpdateLevel sets exactly this state when it clamps past the max level.
        return mCurrentLevel == mMaxLevel && mCurrentStar == 3;
    }

    public int GetUnlockCount()
    {
        // The invoked function's result is unboxed as a double, and the cast truncates it.
        double count = (double)GameApp.InvokeFunction(EClientConfig_FuncName.HeroAdventureNumber.ToString(), GameApp.GameWorld.PlayerTown.PalaceLevel);
        return (int)count;
    }

    /// <summary>
    /// For example, at current star 1, a result of 3 grants the rewards for stars 2 and 3, moves to
    /// the next level with 0 stars, or stays on the max level with 3 stars. A result at or below
    /// the current star changes nothing.
    /// </summary>
    public void UpdateLevel(int star)
    {
        SetReward(star, mCurrentStar);
        if (star > mCurrentStar)
        {
            GameApp.GameWorld.PlayerTown.AddNpcResource(mReward, "castle_samhero");
            if (star == 3)
            {
                mCurrentLevel++;
                mCurrentStar = 0;
                if (mCurrentLevel > mMaxLevel)
                {
                    mCurrentLevel = mMaxLevel;
                    mCurrentStar = 3;
                }
            }
            else
            {
                mCurrentStar = star;
            }
        }
    }


    /// <summary>
    /// Sends the ids and the crystal price, then deducts the crystals and sets each hero's mHpLife
    /// to 1 locally, without waiting for a reply.
    /// </summary>
    public void SendHealHero()
    {
        List<long> needHealHeros = GetNeedHealHeros();
        int healCost = GetHealCost();
        FillHeroHpList.request request = new FillHeroHpList.request() 
        {
            crystal = healCost,
            heros = needHealHeros,
        };
        GameApp.SendToServer(request, Protocol.FillHeroHpList.Tag);
        GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, healCost, "healallhero", 1);
        foreach (var id in needHealHeros)
        {
            Hero hero = null;
            GameApp.GameWorld.PlayerTown.Heroes.TryGetValue((EHeroType)(int)id, out hero);
            if (hero != null)
            {
                hero.mHpLife = 1;
            }
        }
    }

    public bool IsEnoughCost()
    {
        return GameApp.GameWorld.PlayerTown.IsEnoughCurrency(GetCurrentTemplate().GetCost());
    }

    public bool IsHeroInjured()
    {
        List<Hero> heros = GetHeros();
        for(int i = 0; i < heros.Count; i++)
        {
            if (heros[i].mHpLife < 1f)
            {
                return true;
            }
        }
        return false;
    }
    public int GetHealCost()
    {
        List<Hero> heros = GetHeros();
        int price = 0;
        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i].mHpLife < 1f)
            {
                // Each injured hero's price comes from its remaining heal time, converted to
                // crystals.
                price += GameWorld.TimeCostCrystal(heros[i].GetHealTimeLeft(), false, 1);
            }
        }
        return price;
    }

    public List<long> GetNeedHealHeros()
    {
        List<long> heros = new List<long>();
        for (int i = 0; i < HeroList.Count; i++)
        {
            Hero hero = null;
            GameApp.GameWorld.PlayerTown.Heroes.TryGetValue((EHeroType)HeroList[i], out hero);
            // Ids are returned as long values to match the request's heros field.
            if(hero != null && hero.mHpLife < 1)
                heros.Add(HeroList[i]);
        }
        return heros;
    }

    public List<Hero> GetAllReadyHeros()
    {
        List<Hero> heros = new List<Hero>();
        for (int i = 0; i < HeroList.Count; i++)
        {
            Hero hero = null;
            GameApp.GameWorld.PlayerTown.Heroes.TryGetValue((EHeroType)HeroList[i], out hero);
            // A hero counts as ready only in the Default state.
            if (hero != null && hero.mState == EHeroState.Default)
                heros.Add(hero);
        }
        return heros;
    }

    private void ReductCost()
    {
        // Charges the current level's cost, the same cost that IsEnoughCost checks.
        GameApp.GameWorld.PlayerTown.ReductResources(GetCurrentTemplate().GetCost());
    }
    #endregion
}
