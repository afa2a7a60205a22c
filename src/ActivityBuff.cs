/*
 * Holds the server-wide buff factors for the player's town and exposes them per buff type.
 * InitBuff loads them from the initial town data, and OnCityFactorChangeNotify replaces them when
 * the server pushes a change, then confirms it by echoing the session. GetBuffValue is the read
 * path, and two buff types add the month card bonus when read. Percentage fields are stored as
 * fractions.
 */
using System.Security.Policy;
using SprotoType;
using UnityEngine;

/// <summary>
/// Buff
/// </summary>
public class ActivityBuff
{
    /// <summary>
    /// 资源产量
    /// </summary>
    private float mResourceAddition;
    /// <summary>
    /// 时间折扣
    /// </summary>
    private float mTimeCistDiscount;
    /// <summary>
    /// 英雄经验
    /// </summary>
    private float mHeroExpAddCount;
    /// <summary>
    /// 制造兵数
    /// </summary>
    private float mMonsterBuildAddition;
    /// <summary>
    /// 主角经验值加成
    /// </summary>
    private float mHeroExpBuff;
    /// <summary>
    /// 能量传送门掉量增幅
    /// </summary>
    private float mPortalEnergyBuff;
    /// <summary>
    /// 吞噬经验
    /// </summary>
    private float mDevourExpBuff;
    /// <summary>
    /// 水晶包
    /// </summary>
    private float mCrystalPackageBuff;
    /// <summary>
    /// 消息队列号
    /// </summary>
    public int mSessionId;
    /// <summary>
    /// 是否开启召唤传送门
    /// </summary>
    public bool mIsOpenSummon;
    /// <summary>
    /// 开启活动主题
    /// </summary>
    public EThemeType mThemeType;
    /// <summary>
    /// 是否开启掉落红包（活动点）
    ///开启后，开启挖矿掉落红包概率*2
    /// ，击杀boss掉落红包概率*2
    /// ，世界采集掉落红包概率*2
    /// 其他掉落，就行掉落红包变为活动点（数量不变）
    /// </summary>
    public bool mIsDropActivityPoint;
    /// <summary>
    /// 初始化Buffer
    /// </summary>
    /// <param name="factors"></param>
    public void InitBuff(SprotoType.town.Factors factors)
    {
        // Without a factor, the previous values and session stay as they were.
        if (!factors.HasFactor)
        {
            return;
        }
        mSessionId = (int)factors.session;
        UpdateBuff(factors.factor);
    }

    /// <summary>
    /// 获取当前BUFF值
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetBuffValue(EPlayerBuffType type)
    {
        switch (type)
        {
            case EPlayerBuffType.ResourceAddition:
                // Resource output and troop training add the month card bonus to the server value;
                // for example, a server value of 20 gives 0.2 plus the card bonus.
                return mResourceAddition + MonthCardManager.Ins.BuildingProduceRateAddition;
            case EPlayerBuffType.TimeCistDiscount:
                return mTimeCistDiscount;
            case EPlayerBuffType.HeroExpAddCount:
                return mHeroExpAddCount;
            case EPlayerBuffType.MonsterBuildAddition:
                return mMonsterBuildAddition + MonthCardManager.Ins.MonsterTrainingAddition;
            case EPlayerBuffType.HeroExpBuff:
                return mHeroExpBuff;
            case EPlayerBuffType.PortalEnergyBuff:
                return mPortalEnergyBuff;
            case EPlayerBuffType.DevourExpBuff:
                return mDevourExpBuff;
            case EPlayerBuffType.CrystalPackageBuff:
                return mCrystalPackageBuff;
            default:
                // Unknown buff types contribute zero.
                return 0;
        }
    }

    /// <summary>
    /// 更新Buff
    /// </summary>
    /// <param name="factor"></param>
    private void UpdateBuff(SprotoType.town.TownFactor factor)
    {
        // Percent fields are divided by 100, so res_addition 20 becomes 0.2. The time cost
        // discount, devour addition and crystal package values are kept as sent.
        mResourceAddition = factor.res_addition / 100f;
        mTimeCistDiscount = factor.time_cost_discount;
        mHeroExpAddCount = factor.devour_addition;
        mMonsterBuildAddition = factor.monster_addition / 100f;
        mHeroExpBuff = factor.hero_exp_addition / 100f;
        mPortalEnergyBuff = factor.portal_energy_addition / 100f;
        mDevourExpBuff = factor.devour_exp_addition / 100f;
        mCrystalPackageBuff = factor.crystal_package;
        // Each switch is on only when the server sends exactly 1.
        mIsOpenSummon = factor.summon_switch == 1;
        mThemeType = (EThemeType)factor.activity_theme;
        mIsDropActivityPoint = factor.activity_point_switch == 1;

        Debug.Log("初始化BUFF");
        Debug.Log("时间打折:" + mTimeCistDiscount);
        Debug.Log("资源产量:" + mResourceAddition);
        Debug.Log("吞噬经验次数:" + mHeroExpAddCount);
        Debug.Log("造兵速度:" + mMonsterBuildAddition);
        Debug.Log("经验值加成:" + mHeroExpBuff);
        Debug.Log("传送门能量:" + mPortalEnergyBuff);
        Debug.Log("吞噬经验:" + mDevourExpBuff);
        Debug.Log("水晶包:" + mCrystalPackageBuff);
        Debug.Log("是否开启特殊传送门:" + mIsOpenSummon);
        Debug.Log("开启活动主题:" + mThemeType);
        Debug.Log("是否开启掉落红包:" + mIsDropActivityPoint);
    }


    /// <summary>
    /// Buff通知
    /// </summary>
    /// <param name="obj"></param>
    public void OnCityFactorChangeNotify(Sproto.SprotoTypeBase obj)
    {
        // A null notification is ignored and nothing is confirmed.
        if (null == obj)
        {
            return;
        }

        CityFactorChangeNotify.request req = (CityFactorChangeNotify.request)obj;
        // The session is stored before confirming, so ConfirmFactor acknowledges this exact
        // change.
        mSessionId = (int)req.factors.session;
        UpdateBuff(req.factors.factor);
        ConfirmFactor();
    }

    public void ConfirmFactor()
    {
        // Echoes the last stored session id back to the server.
        ConfirmCityFactorChange.request request = new ConfirmCityFactorChange.request();
        request.session = mSessionId;
        GameApp.SendToServer(request, Protocol.ConfirmCityFactorChange.Tag);
    }
}
