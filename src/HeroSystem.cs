/*
 * Client side of hero summoning and hero upgrades. SendSummonHero deducts the summon cost locally,
 * remembers the summon type, subtype and callback, and sends the request. OnSC_SummonHero then
 * uses that remembered state to decode the reward list, update the free-summon timers, call the
 * callback and grant resources, and finally clears the state. Upgrade costs and experience come
 * from a client script function fed with the used upgrade count. Summon animation config is
 * fetched once and cached before the summon panel opens.
 */
using Sproto;
using System;
using System.Collections.Generic;
public class HeroSystem : KernelSystem
{
    /// <summary>
    /// Free-summon cooldown start times, stored so that the TimeLeft properties below give the
    /// seconds until the next free summon.
    /// </summary>
    private int mFreeNormalStartTime;
    private int mFreeHigherStartTime;
    private int mFreeMaterStartTime;
    public int mSummonEnergyPoint;
    /// <summary>
    /// -1 means no summon request is pending; OnSC_SummonHero drops responses while these are out
    /// of range.
    /// </summary>
    private int mSummonHeroType = -1;
    private int mSummonHeroSubType = -1;
    private Action<List<SummonAward>, List<EHeroType>> mActionSummonAward;
    public List<SprotoType.stat.SummonAnimation> mSummonAnimation;
    /// <summary>
    /// Event fields for the last processed award: palace level, portal type, and the dropped
    /// resource or hero.
    /// </summary>
    private Dictionary<string, string> UsePortalDic = new Dictionary<string, string>();
    public int UsedHeroUpgradeCount;
    public int mFreeNomalTimeLeft
    {
        get
        {
            // Example: cooldown 3600, start 1400, now 2000 gives 3000 seconds left.
            return CommonSettings.HeroSummons[ESummonType.Normal].CoolDownTime - (GameApp.GameSystemTime - this.mFreeNormalStartTime);
        }
    }
    public int mFreeHigherTimeLeft
    {
        get
        {
            return CommonSettings.HeroSummons[ESummonType.Higher].CoolDownTime - (GameApp.GameSystemTime - this.mFreeHigherStartTime);
        }
    }
    public int mFreeMaterTimeLeft
    {
        get
        {
            return CommonSettings.HeroSummons[ESummonType.Master].CoolDownTime - (GameApp.GameSystemTime - this.mFreeMaterStartTime);
        }
    }
    public int UnusedHeroUpgradeCount
    {
        get
        {
            // Base allowance plus the activity buff, minus what has been used, clamped at zero.
            // Example: 5 + 2 - 8 = -1, returned as 0.
            int unusedCount = CommonSettings.HeroConfigs.ExpForBloodCount + (int)GameApp.ActivitiesSystem.ActivityBuff.GetBuffValue(EPlayerBuffType.HeroExpAddCount) - this.UsedHeroUpgradeCount;
            if (unusedCount < 0)
            {
                return 0;
            }
            return unusedCount;
        }
    }
    public bool Init()
    {
        return true;
    }
    public void Update(float elapsed)
    {
    }
    public void Quit()
    {
    }
    public void InitSummonInfo(List<int> info)
    {
        // Only the first element is read, as the summon energy point.
        this.mSummonEnergyPoint = info[0];
    }
    public void InitUpgrade(List<int> att)
    {
    }
    public void InitDevourCount(int count)
    {
        this.UsedHeroUpgradeCount = count;
    }
    public void IncreaseDevourCount()
    {
        this.UsedHeroUpgradeCount++;
    }
    public int GetUpgradeCost(EDevourType devourType)
    {
        // The script function receives devour type, used upgrade count and palace level. Its
        // result must be a boxed double, which is truncated to int.
        object obj = GameApp.InvokeFunction(EClientConfig_FuncName.GetHeroUpgradeCost.ToString(), new object[]
        {
            (int)devourType,
            this.UsedHeroUpgradeCount,
            GameApp.GameWorld.PlayerTown.PalaceLevel
        });
        return (int)((double)obj);
    }
    public int GetUpgradeExp(EDevourType devourType)
    {
        object obj = GameApp.InvokeFunction(EClientConfig_FuncName.GetHeroUpgradeExp.ToString(), new object[]
        {
            (int)devourType,
            this.UsedHeroUpgradeCount,
            GameApp.GameWorld.PlayerTown.PalaceLevel
        });
        return (int)((double)obj);
    }
    /// <summary>
    /// Type indexes CommonSettings.HeroSummons as ESummonType. Subtype 3 charges nine single costs,
    /// subtype 2 is free, and any other subtype charges one single cost.
    /// </summary>
    public void SendSummonHero(int type, int subType, Action<List<SummonAward>, List<EHeroType>> action = null)
    {
        this.mSummonHeroType = type;
        this.mSummonHeroSubType = subType;
        this.mActionSummonAward = action;
        int crystal = CommonSettings.HeroSummons[(ESummonType)this.mSummonHeroType].Crystal;
        int blood = CommonSettings.HeroSummons[(ESummonType)this.mSummonHeroType].Blood;
        int activity_Point = CommonSettings.HeroSummons[(ESummonType)this.mSummonHeroType].Activity_Point;
        if (this.mSummonHeroSubType == 3)
        {
            // Example: a single-summon Crystal cost of 100 becomes 900.
            crystal *= 9;
            blood *= 9;
            activity_Point *= 9;
        }
        else if (this.mSummonHeroSubType == 2)
        {
            crystal = 0;
            blood = 0;
            activity_Point = 0;
        }
        // Resources are deducted before the request is sent, so the checksum below reflects the
        // balances after payment.
        GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, crystal, "unknow", 1);
        GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Blood1, blood, "unknow", 1);
        GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Activity_Point, activity_Point, "unknow", 1);
        SprotoType.SummonHero.request requestObj = new SprotoType.SummonHero.request
        {
            type = type,
            subtype = subType,
            checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum()
        };
        GameApp.SendToServer(requestObj, Protocol.SummonHero.Tag);
    }
    public void QuerySummonAnimationInfo()
    {
        // Without cached animation data, the config is requested first, and OnQuerySummonConf
        // opens the panel when the data arrives.
        if (this.mSummonAnimation == null)
        {
            GameApp.SendToServer(null, Protocol.QuerySummonConf.Tag);
            return;
        }
        GameApp.GameGui.OpenUI(EUiPanel.HeroSummon);
    }
    public void OnSC_SummonHero(SprotoTypeBase obj)
    {
        if (obj == null)
        {
            return;
        }
        // Types 1 to 4 and subtypes 1 to 3 are the only ones decoded; the -1 reset at the end also
        // stops repeated responses.
        if (this.mSummonHeroType < 1 || this.mSummonHeroType > 4)
        {
            return;
        }
        if (this.mSummonHeroSubType < 1 || this.mSummonHeroSubType > 3)
        {
            return;
        }
        SprotoType.SummonHero.response response = (SprotoType.SummonHero.response)obj;
        if (response.HasPoint)
        {
            this.mSummonEnergyPoint = (int)response.point;
        }
        List<SummonAward> list = new List<SummonAward>();
        if (response.HasGifts)
        {
            Town playerTown = GameApp.GameWorld.PlayerTown;
            List<SprotoType.common.GiftReward> gifts = response.gifts;
            for (int i = 0; i < gifts.Count; i++)
            {
                SprotoType.common.GiftReward giftReward = gifts[i];
                SummonAward item = new SummonAward();
                item.mCurrencyType = (ECurrencyType)(int)giftReward.type;
                // Type 18 packs count and template as count * 256 + template. Example: 770 gives 3
                // of template 2. The item is added to the item system straight away.
                if ((int)giftReward.type == 18)
                {
                    item.mNumber = (int)giftReward.amount / 256;
                    item.ItemTemplateID = (int)giftReward.amount % 256;
                    GameApp.ItemSystem.AddItem(EItemType.Consumable, item.ItemTemplateID, item.mNumber);
                }
                else
                {
                    if ((int)giftReward.type == 19)
                    {
                        // Type 19 packs template * 1000 + count. Example: 45003 gives 3 of
                        // template 45.
                        item.mNumber = (int)giftReward.amount % 1000;
                        item.ItemTemplateID = (int)giftReward.amount / 1000;
                        GameApp.ItemSystem.AddItem(item.ItemTemplateID, item.mNumber, false);
                    }
                    else
                    {
                        // For type 16, amount is the hero type and the award counts as one hero;
                        // any other type uses amount as the count.
                        item.mHeroType = (EHeroType)(int)(((int)giftReward.type == 16) ? giftReward.amount : 0L);
                        item.mNumber = ((int)giftReward.type == 16) ? 1 : (int)giftReward.amount;
                    }
                }
                list.Add(item);
            }
        }
        // A missing free timestamp becomes -1.
        int nextFreeTime = response.HasFree_ts ? ((int)response.free_ts) : -1;
        // Only a free summon (subtype 2) resets its timer. The start is set to the next free time
        // minus the cooldown, so TimeLeft equals free_ts - now. Example: free_ts 5000, cooldown
        // 3600 gives start 1400.
        if (this.mSummonHeroSubType == 2)
        {
            if (this.mSummonHeroType == 1)
            {
                this.mFreeNormalStartTime = nextFreeTime - CommonSettings.HeroSummons[ESummonType.Normal].CoolDownTime;
            }
            else
            {
                if (this.mSummonHeroType == 2)
                {
                    this.mFreeHigherStartTime = nextFreeTime - CommonSettings.HeroSummons[ESummonType.Higher].CoolDownTime;
                }
                else
                {
                    if (this.mSummonHeroType == 3)
                    {
                        this.mFreeMaterStartTime = nextFreeTime - CommonSettings.HeroSummons[ESummonType.Master].CoolDownTime;
                    }
                    else
                    {
                        if (this.mSummonHeroType == 4)
                        {
                            this.mFreeMaterStartTime = nextFreeTime - CommonSettings.HeroSummons[ESummonType.Activity].CoolDownTime;
                        }
                    }
                }
            }
        }
        Dictionary<ECurrencyType, int> dictionary = new Dictionary<ECurrencyType, int>();
        List<EHeroType> heroTypes = new List<EHeroType>();
        // Non-hero awards are summed per currency type, and hero awards are collected for the
        // callback. UsePortalDic is cleared for each award, so afterwards it holds only the last
        // award's fields.
        foreach (SummonAward current in list)
        {
            if (current.mCurrencyType != ECurrencyType.Hero)
            {
                if (!dictionary.ContainsKey(current.mCurrencyType))
                {
                    dictionary.Add(current.mCurrencyType, 0);
                }
                dictionary[current.mCurrencyType] += current.mNumber;
                this.UsePortalDic.Clear();
                this.UsePortalDic.Add("PalaceLevel", GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
                this.UsePortalDic.Add("PortalType", ((ESummonType)this.mSummonHeroType).ToString());
                this.UsePortalDic.Add("DropResource", current.mCurrencyType + current.mNumber.ToString());
            }
            else
            {
                heroTypes.Add(current.mHeroType);
                this.UsePortalDic.Clear();
                this.UsePortalDic.Add("PalaceLevel", GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
                this.UsePortalDic.Add("PortalType", ((ESummonType)this.mSummonHeroType).ToString());
                this.UsePortalDic.Add("DropHero", current.mHeroType.ToString());
            }
        }
        // The callback runs once with the decoded awards, before resources are granted, and is
        // then cleared.
        if (this.mActionSummonAward != null)
        {
            this.mActionSummonAward(list, heroTypes);
            this.mActionSummonAward = null;
        }
        foreach (ECurrencyType currencyType in dictionary.Keys)
        {
            if (currencyType == ECurrencyType.Heart)
            {
                // Heart goes through AddHeart; every other summed currency goes through
                // AddResources.
                GameApp.GameWorld.PlayerTown.AddHeart(dictionary[currencyType], true, false);
            }
            else
            {
                GameApp.GameWorld.PlayerTown.AddResources(currencyType, dictionary[currencyType], false, "unknow");
            }
        }
        
        // Clears the pending request so the range guards reject later responses until the next
        // SendSummonHero.
        this.mSummonHeroType = -1;
        this.mSummonHeroSubType = -1;
    }
    public void OnQuerySummonConf(SprotoTypeBase obj)
    {
        SprotoType.QuerySummonConf.response response = (SprotoType.QuerySummonConf.response)obj;
        if (response.HasCosts)
        {
            // Summon costs in CommonSettings are refreshed whenever the response includes them.
            CommonSettings.InitHeroSummon(response.costs);
        }
        if (response.HasData)
        {
            // Caching the data lets later QuerySummonAnimationInfo calls open the panel without a
            // request.
            this.mSummonAnimation = response.data;
            GameApp.GameGui.OpenUI(EUiPanel.HeroSummon);
        }
    }
    /// <summary>
    /// Maps the three experience potions to Normal, Advanced and Master, and Blood1 to Epic; any
    /// other currency falls back to Normal.
    /// </summary>
    public static EDevourType GetDevourTypeFromCostCurrencyType(ECurrencyType currencyType)
    {
        EDevourType result = EDevourType.Normal;
        switch (currencyType)
        {
            case ECurrencyType.HeroExpPotion_1:
                return EDevourType.Normal;
            case ECurrencyType.HeroExpPotion_2:
                return EDevourType.Advanced;
            case ECurrencyType.HeroExpPotion_3:
                return EDevourType.Master;
            default:
                if (currencyType != ECurrencyType.Blood1)
                {
                    return result;
                }
                result = EDevourType.Epic;
                break;
        }
        return result;
    }
}
