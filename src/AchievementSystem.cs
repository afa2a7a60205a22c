/*
 * Keeps each achievement type's progress in a dictionary, converts it to and from a
 * "type,point,level;" text string, and sends that string to the server. InitData loads the string
 * once. AddPoint and CheckCurrentPoint change progress, and ReceiveReward claims the next of at
 * most three levels against AchievementTemplate conditions. Setting mIsChanged to true sends the
 * whole serialized state at once, so callers trigger a sync by assignment. Points that newly reach
 * a condition get mIsNeedTip; Update polls every two seconds to queue them in mTipsList and open
 * the completion panel, and both counters are recomputed after each change.
 */
using System;
using System.Collections.Generic;
using SprotoType;
using static SprotoType.common;

public class AchievementSystem : KernelSystem
{

    /// <summary>
    /// At most one entry per type; Dictionary.Add throws if the type is already present.
    /// </summary>
    public Dictionary<EAchievementType, AchievementPoint> mAchievementPointList;
    /// <summary>
    /// Gets every point passed to TipComplete; nothing in this class removes items from it.
    /// </summary>
    public List<AchievementPoint> mTipsList;
    /// <summary>
    /// Sum of mReceiveLevel over all entries, set by CountAchievementPoint; e.g. levels 2 and 1
    /// give 3.
    /// </summary>
    public int mAchievementPointCount;
    /// <summary>
    /// Number of entries whose next level's condition is already met, set by CountUnReceivePoint.
    /// </summary>
    public int mUnReceivePoint;

    /// <summary>
    /// Seconds between CheckTip polls; mTimeLeft starts at 0, so the first Update polls at once.
    /// </summary>
    private float mUpdateTime = 2f;
    private float mTimeLeft;

    private bool mIsInit;

    private bool pmIsChanged;

    public AchievementSystem()
    {
        mAchievementPointList = new Dictionary<EAchievementType, AchievementPoint>();
        mTipsList = new List<AchievementPoint>();
    }

    public bool mIsChanged
    {
        get { return pmIsChanged; }
        // Only a true assignment sends. Every true assignment sends the full string, even if the
        // flag was already true, and false just stores the flag.
        set 
        {
            pmIsChanged = value;
            if (pmIsChanged)
            {
                RefeshAchieve.request request = new RefeshAchieve.request();
                request.achivement = GetDataString();
                GameApp.SendToServer(request, Protocol.RefeshAchieve.Tag);
            }
        }
    }

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        mTimeLeft -= elapsed;
        if (mTimeLeft <= 0) 
        {
            CheckTip();
            mTimeLeft = mUpdateTime;
        }
    }


    public void Quit()
    {
        
    }


    /// <summary>
    /// Runs once. A null string leaves mIsInit false so a later call can still load, while an empty
    /// string loads nothing but still marks init. Items are "type,point,level" joined by ';', e.g.
    /// "1,5,0;3,12,2" gives two entries; items with fewer than three fields are skipped, and
    /// int.Parse throws on non-numeric fields.
    /// </summary>
    public void InitData(string achievementInfo)
    {
        if (achievementInfo == null || mIsInit)
        {
            return;
        }
        if (achievementInfo.Length > 0)
        {
            string[] achievementStr = achievementInfo.Split(";".ToCharArray());
            for (int i = 0; i < achievementStr.Length; i++)
            {
                string[] strTemp = achievementStr[i].Split(",".ToCharArray());
                if (strTemp.Length >= 3)
                {
                    AchievementPoint point = new AchievementPoint();
                    point.mType = (EAchievementType)int.Parse(strTemp[0]);
                    point.mPoint = int.Parse(strTemp[1]);
                    point.mReceiveLevel = int.Parse(strTemp[2]);
                    // Throws if the type already has an entry, e.g. when it is repeated in the
                    // string or was added by AddPoint before init.
                    mAchievementPointList.Add(point.mType, point);
                }
            }         
        }
        CountAchievementPoint();
        CountUnReceivePoint();
        mIsInit = true;
    }

    /// <summary>
    /// Produces the format InitData reads, in dictionary enumeration order; type 1 with 5 points at
    /// level 0 gives "1,5,0". An empty dictionary yields an empty string.
    /// </summary>
    public string GetDataString()
    {
        string resultStr = string.Empty;
        foreach (AchievementPoint point in mAchievementPointList.Values)
        {
            resultStr += (int)point.mType + ",";
            resultStr += point.mPoint + ",";
            resultStr += point.mReceiveLevel + ";";
        }
        if (resultStr.Length > 0)
        {
            // Drops the trailing ';' left by the last entry.
            resultStr = resultStr.Substring(0, resultStr.Length - 1);
        }
        
        return resultStr;
    }

    /// <summary>
    /// pointNumber is a new best value or an increment, depending on the type. isSend false updates
    /// the entry locally without syncing.
    /// </summary>
    public void AddPoint(EAchievementType type,int pointNumber,bool isSend = true)
    {
        AchievementPoint point;
        // Creates a zero entry on first use; it stays even when the method returns early below.
        if(!mAchievementPointList.ContainsKey(type))
        {
            point = new AchievementPoint();
            point.mType = type;
            mAchievementPointList.Add(type, point);
        }
        point = mAchievementPointList[type];
        AchievementTemplate nextTemplate = null;
       
        bool isPlayerComlete = false;

        // Levels run to 3, so once all three are claimed there is no next template and nothing
        // changes. The template for mReceiveLevel + 1 must exist in AchievementDic or the indexer
        // throws.
        if(point.mReceiveLevel < 3)
        {
            nextTemplate = AchievementTemplate.AchievementDic[type][point.mReceiveLevel + 1];
        }

        if(nextTemplate == null)
        {
            return;
        }

        // Records whether the condition was met before this update, so a tip fires only when the
        // threshold is crossed.
        if(point.mPoint >= nextTemplate.Condition)
        {
            isPlayerComlete = true;
        }

        switch (type)
        {
            case EAchievementType.GoldHidden:
            case EAchievementType.BetterBetter:
            case EAchievementType.DefendHonour:
            case EAchievementType.FindPartner:
            case EAchievementType.MedalCollector:
            case EAchievementType.CityOfSky:
            case EAchievementType.GreedyCaves:
                // Max-style types keep the highest value reported, e.g. 12 replaces 8 but 5 is
                // ignored, and they sync only on an increase.
                if(pointNumber > point.mPoint)
                {
                    point.mPoint = pointNumber;
                    if (isSend)
                    {
                        mIsChanged = true;
                    }
                }
                break;
            case EAchievementType.AttackMaster:
            case EAchievementType.Breaker:
            case EAchievementType.GoldRusher:
            case EAchievementType.Carnivore:
            case EAchievementType.TaskMaster:
            case EAchievementType.KingSlayer:
            case EAchievementType.KillThemAll:
                // Cumulative types add the amount. A zero or negative amount is still applied but
                // not synced.
                point.mPoint += pointNumber;
                if (pointNumber > 0)
                {
                    if (isSend) mIsChanged = true;
                }
                break;
            default:
                break;
        }

        // Example: with condition 10 and point 8, a cumulative add of 3 gives 11, crossing the
        // threshold, so a tip is set. A later add of 2 finds the condition already met and sets
        // none.
        if (point.mPoint >= nextTemplate.Condition && !isPlayerComlete)
        {
            point.mIsNeedTip = true;
        }

        CountUnReceivePoint();
    }

    public void CheckTip()
    {
        // TipComplete only changes the point and mTipsList, so it does not disturb this
        // enumeration of the dictionary.
        foreach (AchievementPoint point in mAchievementPointList.Values)
        {
            if (point.mIsNeedTip)
            {
                 TipComplete(point); 
            }
        }
    }

    /// <summary>
    /// Claims the next level only if its condition is met. At level 3 it does nothing, and an unmet
    /// condition only recounts.
    /// </summary>
    public void ReceiveReward(AchievementPoint point)
    {     
        if (point.mReceiveLevel < 3)
        {
            AchievementTemplate currentTemplate = AchievementTemplate.AchievementDic[point.mType][point.mReceiveLevel + 1];
            if (point.mPoint >= currentTemplate.Condition)
            {
                GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Crystal, currentTemplate.Crystals, true,"achievement_reward");
                GameApp.GameWorld.AddRecordAction(ERecordAction.ReceiveRewardAchievement, currentTemplate.TemplateID);
                // The level is raised before ReportGPGAchievement and GetDataString, so both see
                // the claimed level.
                point.mReceiveLevel += 1;

                ReportGPGAchievement();

                // ContainsKey guards the last level: after claiming level 3 there is no level 4,
                // so no tip and no refresh send, but the claim request below still carries the new
                // state.
                if (AchievementTemplate.AchievementDic[point.mType].ContainsKey(point.mReceiveLevel + 1))
                {
                    AchievementTemplate nextTemplate = AchievementTemplate.AchievementDic[point.mType][point.mReceiveLevel + 1];
                    if(point.mPoint >= nextTemplate.Condition)
                    {
                        point.mIsNeedTip = true;
                    }
                    mIsChanged = true;
                }
                CountAchievementPoint();
                CountUnReceivePoint();


                ClaimAchieve.request request = new ClaimAchieve.request();
                request.achivement = GetDataString();
                request.gifts = new List<GiftReward>();
                GiftReward gift = new GiftReward();
                gift.amount = currentTemplate.Crystals;
                gift.type = 2L;
                request.gifts.Add(gift);
                // Computed after AddResources, so the checksum includes the crystals just granted.
                request.checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum();
                request.ach_id = currentTemplate.TemplateID;
                GameApp.SendToServer(request, Protocol.ClaimAchieve.Tag);
            }
            else
            {
                CountAchievementPoint();
                CountUnReceivePoint();
            }            
        }
    }

    private void ReportGPGAchievement()
    {
        // Only the Self_Android and Self_Ios channels report. Every reached level of every type is
        // reported on each claim, e.g. level 2 reports levels 1 and 2.
        if (CommonSettings.ServerType == EChannelType.Self_Android || CommonSettings.ServerType == EChannelType.Self_Ios)
        {
            foreach (AchievementPoint point in mAchievementPointList.Values)
            {
                for (int i = 1; i <= 3; i++)
                {
                    if (point.mReceiveLevel >= i)
                    {
                        GPGSController.AchievmentReport(point.mType, i);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Seeds GreedyCaves and CityOfSky from the current town only when they have no entry yet, at
    /// level 0, and sends at most one sync for both.
    /// </summary>
    public void CheckCurrentPoint()
    {
        bool isChange = false;
        if (!mAchievementPointList.ContainsKey(EAchievementType.GreedyCaves) && GameApp.GameWorld.PlayerTown.CurrentDragonRoom != null)
        {
            AchievementPoint point = new AchievementPoint();
            point.mType = EAchievementType.GreedyCaves;
            // The presence check and the value both read PlayerTown.
            point.mPoint = GameApp.GameWorld.PlayerTown.CurrentDragonRoom.LevelForAchievement;
            mAchievementPointList.Add(EAchievementType.GreedyCaves, point);
            isChange = true;
        }

        if (!mAchievementPointList.ContainsKey(EAchievementType.CityOfSky) && GameApp.GameWorld.PlayerTown.CurrentMagicBeanBuilding != null)
        {
            AchievementPoint point = new AchievementPoint();
            point.mType = EAchievementType.CityOfSky;
            point.mPoint = GameApp.MagicBeanSystem.GetLevelForAchievement();
            mAchievementPointList.Add(EAchievementType.CityOfSky, point);
            isChange = true;
        }
        if (isChange)
        {
            mIsChanged = true;
        }
    }


    private void TipComplete(AchievementPoint point)
    {
        mTipsList.Add(point);
        // Clearing the flag keeps the next two-second poll from queuing the same point again.
        point.mIsNeedTip = false;

        GameApp.GameGui.OpenUI(EUiPanel.AchievementComplete);
    }

    private void CountAchievementPoint()
    {
        int total = 0;
        foreach (AchievementPoint point in mAchievementPointList.Values)
        {
            total += point.mReceiveLevel;
        }
        mAchievementPointCount = total;
    }

    /// <summary>
    /// Example: a point at level 1 with 20 points, whose level-2 condition is 15, counts 1. Points
    /// at level 3 never count.
    /// </summary>
    private void CountUnReceivePoint()
    {
        int readyCount = 0;
        foreach (AchievementPoint point in mAchievementPointList.Values)
        {
            AchievementTemplate nextTemplate = null;
            if (point.mReceiveLevel < 3)
            {
                nextTemplate = AchievementTemplate.AchievementDic[point.mType][point.mReceiveLevel + 1];
                if (point.mPoint >= nextTemplate.Condition )
                {
                    readyCount += 1;
                }
            }
        }
        mUnReceivePoint = readyCount;
    }
}
