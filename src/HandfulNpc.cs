/*
 * Releases a fixed number of units of one monster or hero template into battle, starting at a
 * start time and then spaced by an interval, with the current fight time supplied through Update.
 * The first unit released also hands back an optional tips key. Once the count is reached,
 * mIsSendOver stops further releases.
 */
using UnityEngine;
using System;

public class HandfulNpc
{
    public MonsterTemplate mTemplate
    {
        get;
        set;
    }

    public int mNumbers
    {
        get;
        set;
    }

    public float mStartTime
    {
        get;
        set;
    }

    public float mIntervalTime
    {
        get;
        set;
    }

    /// <summary>
    /// infoString is comma-separated as template id, count, start time, interval and an optional
    /// fifth tips key; fewer than four fields makes the indexing throw.
    /// </summary>
    public HandfulNpc(string infoString, LevelTemplate levelTemplate)
    {
        mTipsKey = string.Empty;
        mLevelTemplate = levelTemplate;
        string[] st = infoString.Split(",".ToCharArray());
        int id = int.Parse(st[0]);
        mTemplate = MonsterTemplate.GetTemplate(id);
        mNumbers = int.Parse(st[1]);
        mStartTime = CommonSettings.ToFloat(st[2]);
        mIntervalTime = CommonSettings.ToFloat(st[3]);
        if (st.Length >= 5)
        {
            mTipsKey = st[4];
        }
    }

    private LevelTemplate mLevelTemplate;

    /// <summary>
    /// 兵发送完毕与否
    /// </summary>
    public bool mIsSendOver;

    public string mTipsKey;
    private int mSendedNumber;

    public void Update(float fightingTime, out string tipsKey)
    {
        tipsKey = string.Empty;
        // At most one unit per call, and only once elapsed time since start exceeds interval times
        // units already sent; e.g. start 2, interval 3: units go out once time passes 2, then 5,
        // then 8.
        if (!mIsSendOver && fightingTime >= mStartTime && fightingTime - mStartTime > mIntervalTime * mSendedNumber)
        {
            ECombatUnitType ut;
            if (mTemplate.IsItHero)
            {
                ut = ECombatUnitType.Hero;
            }
            else
            {
                ut = ECombatUnitType.Monster;
            }
            GameApp.BattleSystem.CreateCombatUnit(ut, mTemplate.TemplateID, mLevelTemplate, 1f);
            // Only the first unit of the group reports the tips key; later calls return an empty
            // key.
            if (mSendedNumber == 0)
            {
                tipsKey = mTipsKey;
            }
            mSendedNumber++;
            if (mSendedNumber == mNumbers)
            {
                mIsSendOver = true;
            }
        }
    }

    /// <summary>
    /// Moves the start to the given time; because the check above measures from start, unsent units
    /// then follow at interval steps counted from here.
    /// </summary>
    public void SendRightNow(float fightingTime)
    {
        mStartTime = fightingTime;
    }
}
