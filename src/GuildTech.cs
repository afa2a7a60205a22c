/*
 * Tracks one guild technology: its current level template, its accumulated points, and a cooldown
 * whose start time is stored in GameApp.GuildSystem under the tech type. Points climb through the
 * chained level templates. The cooldown can be paid off with crystal. Rank data for the type is
 * loaded into the guild system.
 */
using System;
using System.Collections.Generic;
public class GuildTech
{
    public EGuildTechType GuildTechType;
    public GuildTechTemplate Template;
    public int Point;
    /// <summary>
    /// Reads and writes the guild system's per-type store, so every GuildTech of the same type
    /// shares one start time.
    /// </summary>
    public int CDStartTime
    {
        get
        {
            return GameApp.GuildSystem.GetTechCDTime(this.GuildTechType);
        }
        set
        {
            GameApp.GuildSystem.SetTechCDTime(this.GuildTechType, value);
        }
    }
    public int CDTimeLeft
    {
        get
        {
            // Example: CoolDownTime 600, start 1000, now 1200 gives 600 - 200 = 400 left; the
            // value goes negative once the cooldown has passed.
            return this.Template.CoolDownTime - (GameApp.GameSystemTime - GameApp.GuildSystem.GetTechCDTime(this.GuildTechType));
        }
    }
    public GuildTech()
    {
    }
    public GuildTech(EGuildTechType type)
    {
        this.GuildTechType = type;
        // Starts at the first entry of the type's level list.
        this.Template = GuildTechTemplate.TechDic[type][0];
        this.Point = 0;
        this.CDStartTime = 0;
    }
    /// <summary>
    /// Negative amounts are ignored. Points past UpdatePoint carry into the next level, and the
    /// recursive call with 0 lets several levels be gained at once. At the last level, points are
    /// capped at UpdatePoint. Example: UpdatePoint 100, Point 90, add 30 gives 120, which becomes
    /// 20 on the next level.
    /// </summary>
    public void AddPoint(int pointNumber)
    {
        if (pointNumber < 0)
        {
            return;
        }
        this.Point += pointNumber;
        if (this.Template.CanBeUpgrade == 1 && this.Point >= this.Template.UpdatePoint)
        {
            GuildTechTemplate nextLevel = this.Template.NextLevel;
            if (nextLevel == null)
            {
                this.Point = this.Template.UpdatePoint;
                return;
            }
            this.Point -= this.Template.UpdatePoint;
            this.Template = nextLevel;
            this.AddPoint(0);
        }
    }
    public void CheckCDTime()
    {
        if (this.CDTimeLeft <= 0)
        {
            this.CDStartTime = 0;
        }
    }
    public void FinishNow()
    {
        UnityEngine.Debug.Log("FinishNow");
        // When the cost is zero or less, nothing is charged or reset.
        int crystalCost = GameWorld.TimeCostCrystal(this.CDTimeLeft, false, 0);
        if (crystalCost <= 0)
        {
            return;
        }
        if (GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, crystalCost, "unknow", 1))
        {
            GameApp.GuildSystem.CoolDownTechTime((int)this.GuildTechType, this.CDTimeLeft);
            this.CDStartTime = 0;
            if (GameApp.GuildSystem.mTechCDTime.ContainsKey(this.GuildTechType))
            {
                GameApp.GuildSystem.mTechCDTime[this.GuildTechType] = 0;
                return;
            }
            GameApp.GuildSystem.mTechCDTime.Add(this.GuildTechType, 0);
        }
    }
    public void InitTechRank(Action actionLoadFinish)
    {
        // Ranks is emptied before the query is sent; actionLoadFinish is optional and is wrapped
        // in the query callback.
        GameApp.GuildSystem.Ranks = new Dictionary<int, GuildTechRank>();
        GameApp.GuildSystem.QueryGuildTechRank(this.GuildTechType, delegate
        {
            if (actionLoadFinish != null)
            {
                actionLoadFinish();
            }
        });
    }
}
