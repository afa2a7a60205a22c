/*
 * Regenerates mana points for a magic-room building. PointNumber rises by one for every
 * PointRecoverTime seconds elapsed since PointStartTime, is capped by a level-based maximum, and
 * each gain is reported to the server. FixedUpdate drives RefreshPointNumber once the building is
 * at least level 1. FinishNow and SureFinishNow let the player pay crystal to refill at once. The
 * class also reports which magic types the room's level unlocks and saves the point count and
 * start time to server and facility records.
 */
using System.Collections.Generic;
using UnityEngine;
using Sproto;
/// <summary>
/// 魔法室建筑
/// </summary>
public class MagicRoom : Building
{
    /// <summary>
    /// 当前魔力点 与服务器端同步所用
    /// </summary>
    private int mPointNumber;
    /// <summary>
    /// 魔力点 开始恢复的时间
    /// </summary>
    public int PointStartTime;
	/// <summary>
	/// 魔力点恢复时间 秒
	/// </summary>
	private int _PointRecoverTime = 0;
    public MagicRoom()
    {
    }

    /// <summary>
    /// 当前魔力点
    /// </summary>
    public int PointNumber
    {
        get { return mPointNumber; }
        set
        {
            if (mPointNumber != value)
            {
                mIsChanged = true;
            }
            mPointNumber = value;
        }
    }
    /// <summary>
    /// 最大魔力点
    /// </summary>
    public int PointMaxNumber
    {
        get
        {
            // Reading the maximum also clamps PointNumber down to it, so this getter can raise the
            // change flag.
            int maxPoint = GameWorld.GetPointMax(FacilityTemplate.Level);
            if (PointNumber > maxPoint)
            {
                PointNumber = maxPoint;
            }
            return maxPoint;
        }
    }
	/// <summary>
	/// 魔力点恢复时间
	/// </summary>
	public int PointRecoverTime{
		get{
			// Zero means the value is not computed yet; it is computed once and cached. The base
			// time is reduced by the month-card bonus, so a base of 600 with a bonus of 0.25 gives
			// 450.
			if(_PointRecoverTime==0)
			{
				_PointRecoverTime=(int)(GameWorld.GetPointRecoverTime() * (1-MonthCardManager.Ins.BattleRewardAddition));
			}
			return _PointRecoverTime;
		}
		set{
			// The assigned value is ignored; setting only clears the cache so the next read
			// recomputes it.
			_PointRecoverTime=0;
		}
	}

    public override void LoadBuildingInfo(SprotoTypeBase  info)
    {
        SprotoType.town.MagicRoom t = (SprotoType.town.MagicRoom)info;
       
        PointNumber = (int)t.point;
        PointStartTime = (int)t.timestamp;
    }
    public override void ConstructBuildingInfo(SprotoTypeBase  info)
    {
    }

    public override void LoadBuildingInfo(FacilityInformation information)
    {
        PointNumber = information.PointNumber;
        PointStartTime = information.PointStartTime;
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
        // Narrowed to short for the record field.
        information.PointNumber =(short)(PointNumber);
        information.PointStartTime = PointStartTime;
    }

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();
        list.Add(EUIPanelBuildFunction.Info);
        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:
                if (FacilityTemplate.UpdateTo > 0)
                {
                    list.Add(EUIPanelBuildFunction.Upgrade);
                }
                list.Add(EUIPanelBuildFunction.Create);
                // FullNow is offered only while there is still time left before the points are
                // full.
                if (GetTimeLeftTotal() > 0)
                {
                    list.Add(EUIPanelBuildFunction.FullNow);
                }
                break;
            case EBuildingState.Upgrade:
                list.Add(EUIPanelBuildFunction.UpgradeCancel);
                list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;
            case EBuildingState.Destroyed:
                break;
        }

        return list;
    }

    public override void FixedUpdate(float elapsed)
    {
        // No regeneration happens below level 1.
        if (FacilityTemplate != null && FacilityTemplate.Level >= 1)
        {
            RefreshPointNumber();
        }

    }
    /// <summary>
    /// 完成升级
    /// </summary>
    public override void FinishUpGrade(bool isLevelUp)
    {
        base.FinishUpGrade(isLevelUp);
        // On reaching level 1, the room starts full with a fresh start time.
        if (FacilityTemplate.Level == 1)
        {
            PointNumber = PointMaxNumber;
            PointStartTime = GameApp.GameSystemTime;
        }
        SendFinishMagic();
    }

    /// <summary>
    /// 魔力点回满剩余时间 返回秒
    /// </summary>
    /// <returns></returns>
    public int GetTimeLeftTotal()
    {
        int leftTime = 0;
        if (PointNumber < PointMaxNumber)
        {
            // Time until full = start + missing × recover time - now. For example, start 1000, 3
            // points missing, recover time 450 and now 1200 give 1150 seconds.
            leftTime = PointStartTime + ((PointMaxNumber - PointNumber) * PointRecoverTime) - GameApp.GameSystemTime;
        }
        return leftTime;
    }
    /// <summary>
    /// 立即回满魔力点
    /// </summary>
    public void FinishNow()
    {
        int totalCost = GameWorld.TimeCostCrystal(GetTimeLeftTotal());
        // Any cost of at least 1 asks for confirmation through the crystal window, which calls
        // SureFinishNow on yes.
        if (totalCost >= 1)
        {
            XTable parameter = new XTable();
            parameter["Type"] = 5;
            parameter["Crystal"] = totalCost;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, parameter, new OnClickYes(SureFinishNow));
        }
        else
        {
            if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, totalCost))
            {
                SureFinishNow();
            }
            else
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
        }
    }

    public void SureFinishNow()
    {
        // The cost is recomputed at confirmation, since time has passed since FinishNow priced it.
        int totalCost = GameWorld.TimeCostCrystal(GetTimeLeftTotal());
        if (mTown.ReductResources(ECurrencyType.Crystal, totalCost, "fill_mana", 1))
        {

            // The record takes the remaining time before the refill, with the code 4.
            GameApp.GameWorld.AddRecordAction(ERecordAction.FinishTaining, new int[] { GetTimeLeftTotal(), 4, (0), GameApp.GameSystemTime });
            PointNumber = PointMaxNumber;
            PointStartTime = GameApp.GameSystemTime;
            GameApp.GameGui.ReOpen(EUiPanel.BuildFunction);
            FillMagic(totalCost);
        }
    }

    /// <summary>
    /// 魔法种类是否解锁
    /// </summary>
    /// <returns></returns>
    public bool IsLockMagic(EMagicType type)
    {
        // A type counts as unlocked once the room's level reaches the UnlockConditions of that
        // type's level-1 template.
        if (FacilityTemplate.Level >= MagicTemplate.MagicDic[type][1].UnlockConditions)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 已解锁的魔法列表
    /// </summary>
    /// <returns></returns>
    public List<MagicTemplate> GetUnlockMagicList()
    {
        List<MagicTemplate> list = new List<MagicTemplate>();
        // Checks every value of the magic enum and returns the town's current template for each
        // unlocked type.
        foreach (EMagicType type in System.Enum.GetValues(typeof(EMagicType)))
        {
            if (!IsLockMagic(type))
            {
                MagicTemplate magicTemplate = GameWorld.GetMagicTemplateByType(type, mTown);
                list.Add(magicTemplate);
            }
        }
        return list;
    }

    /// <summary>
    /// 增加魔力点
    /// </summary>
    public void AddPointNumber(int pointNumber)
    {
        // The added points are capped at the maximum.
        PointNumber += pointNumber;
        if (PointNumber > PointMaxNumber)
        {
            PointNumber = PointMaxNumber;
        }
    }

    /// <summary>
    /// 刷新魔法点数
    /// </summary>
    private void RefreshPointNumber()
    {
        if (PointNumber < PointMaxNumber)
        {
            int count = 0;
            // Only whole intervals are counted, and the start time advances by exactly those
            // intervals, so the leftover time carries over. For example, start 1000, now 2000 and
            // recover time 450 give 2 points and a new start of 1900.
            if (GameApp.GameSystemTime - PointStartTime >= PointRecoverTime)
            {
                count = (GameApp.GameSystemTime - PointStartTime) / PointRecoverTime;
                Debug.Log(string.Format("{0} = ({1} - {2}) / {3}", count, GameApp.GameSystemTime, PointStartTime, PointRecoverTime));
            }
            if (count > 0)
            {
                PointNumber += count;
                PointStartTime += count * PointRecoverTime;
                if (PointNumber > PointMaxNumber)
                {
                    PointNumber = PointMaxNumber;
                }
                SendFinishMagic();
            }
        }
        else
        {
            // While full, the start time follows the clock, so regeneration counts from the moment
            // the points drop below the maximum.
            PointStartTime = GameApp.GameSystemTime;
        }
    }
    #region Msg
    private void SendFinishMagic()
    {
        // Sends the current count and start time so the server stays in step with the
        // regeneration.
        GameApp.SendToServer(new SprotoType.FinishMagic.request() { point = PointNumber, start_ts = PointStartTime }, Protocol.FinishMagic.Tag);
    }

    private void FillMagic(int crystal)
    {
        // Sends the crystal cost together with a checksum of the town's resources.
        GameApp.SendToServer(new SprotoType.FillMagic.request() { crystal = crystal,checksum=mTown.GenResourceCheckSum() }, Protocol.FillMagic.Tag);
    }
    #endregion
}
