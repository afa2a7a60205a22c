/*
 * Handles in-game shop purchases and counts how many times each shop template has been bought.
 * BuyPruduct gets the remaining allowance from GetPurchaseCount, spends currency through the
 * player town, grants the item, increments PurchaseCounts and reports the exchange to the server.
 * The InitPucharseCount overloads fill PurchaseCounts and ShieldCD from server data with
 * Dictionary.Add, so they expect IDs not already stored. Resource purchases price an amount of
 * gold or meat in crystal and may go through a confirmation window that calls back
 * SureBuyResource.
 */
using System;
using System.Collections.Generic;
using SprotoType;
using UnityEngine;

public class ShopSystem : KernelSystem
{
    /// <summary>
    /// Times each shop template ID has been bought; a template with no entry counts as never
    /// bought.
    /// </summary>
    public Dictionary<int, int> PurchaseCounts = new Dictionary<int, int>();

    /// <summary>
    /// Shield cooldowns keyed by shop template ID, filled from server exchange items whose template
    /// is of the Shield shop type.
    /// </summary>
    public Dictionary<int, ShieldCDInfo> ShieldCD = new Dictionary<int, ShieldCDInfo>();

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

    /// <summary>
    /// Returns how many purchases remain: the template's limit minus the recorded count, floored at
    /// zero. With a limit of 3, one recorded purchase gives 2, and five recorded purchases give 0
    /// rather than -2.
    /// </summary>
    public int GetPurchaseCount(ShopTemplate template)
    {
        int num = 0;
        if (PurchaseCounts.ContainsKey(template.TemplateID))
        {
            num = PurchaseCounts[template.TemplateID];
        }
        return template.PurchaseCount - num < 0 ? 0 : template.PurchaseCount - num;
    }

    public void BuyPruduct(ShopTemplate shopTemplate)
    {
        switch (shopTemplate.ShopType)
        {
            case EShopType.Blood:
                            
                // A Blood purchase with no purchases left does nothing and shows no tip.
                if (GetPurchaseCount(shopTemplate) > 0)
                {
                    if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(shopTemplate.PurchaseCurrencyType, shopTemplate.PurchasePrice))
                    {
                        // Nothing is granted or counted unless the deduction itself reports
                        // success, even after the IsEnoughCurrency check has passed.
                        if (GameApp.GameWorld.PlayerTown.ReductResources(shopTemplate.PurchaseCurrencyType,
                                shopTemplate.PurchasePrice, "unknow", EAchievementTaskType.PurchaseCrystalNumber))
                        {
                                GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_RESEXCHANGE, shopTemplate.TemplateID);
                                Debug.Log("BEHAVIOUR_RESEXCHANGE:"+ shopTemplate.TemplateID);
                                GameApp.GameWorld.PlayerTown.AddResources(shopTemplate.GetCurrencyType,
                                shopTemplate.Value, true, "unknow");
                            // The first purchase of a template creates its entry at zero, so the
                            // increment below yields 1.
                            if (!PurchaseCounts.ContainsKey(shopTemplate.TemplateID))
                            {
                                PurchaseCounts.Add(shopTemplate.TemplateID, 0);
                            }

                            PurchaseCounts[shopTemplate.TemplateID]++;
                            GameApp.GameGui.ExcuteEvent(EUiPanel.Build);
                            
                            // The server hears about the exchange only after the local grant,
                            // count and panel refresh have happened.
                            GameApp.GameWorld.SendExchangeRes(shopTemplate.TemplateID);
                        }
                    }
                    else
                    {
                        // Lacking the price currency shows the NoMoreKeys tip rather than opening
                        // a crystal window.
                        GameApp.GameGui.AddTips(ETipsType.NoMoreKeys);
                    }
                }

                break;

            case EShopType.Heart:
                if (GetPurchaseCount(shopTemplate) > 0)
                {
                    if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(shopTemplate.PurchaseCurrencyType, shopTemplate.PurchasePrice))
                    {
                        if (GameApp.GameWorld.PlayerTown.ReductResources(shopTemplate.PurchaseCurrencyType,
                                shopTemplate.PurchasePrice, "unknow", EAchievementTaskType.PurchaseCrystalNumber))
                        {
                                GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_RESEXCHANGE, shopTemplate.TemplateID);
                                // Same flow as Blood, except the reward goes through AddHeart and
                                // a currency shortfall opens the crystal window.
                                GameApp.GameWorld.PlayerTown.AddHeart(shopTemplate.Value, true, true);
                            if (!PurchaseCounts.ContainsKey(shopTemplate.TemplateID))
                            {
                                PurchaseCounts.Add(shopTemplate.TemplateID, 0);
                            }

                            PurchaseCounts[shopTemplate.TemplateID]++;
                            GameApp.GameGui.ExcuteEvent(EUiPanel.Build);
                            
                            GameApp.GameWorld.SendExchangeRes(shopTemplate.TemplateID);
                        }
                    }
                    else
                    {
                        GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
                    }
                }

                break;

            case EShopType.Resource:
                int count = 0;
                // Value is a percentage of the storage cap; any currency other than gold is
                // treated as meat.
                if (shopTemplate.GetCurrencyType == ECurrencyType.Gold)
                {
                    // At 100 percent or more the target amount is passed to ResourcesDvalue and
                    // its result is used; below that the percentage of the cap is used directly.
                    if (shopTemplate.Value >= 100)
                    {
                        count = GameApp.GameWorld.PlayerTown.ResourcesDvalue(ECurrencyType.Gold,
                            GameApp.GameWorld.PlayerTown.GoldMax*shopTemplate.Value/100);
                    }
                    else
                    {
                        // Integer arithmetic: with GoldMax 5000 and Value 10 the amount is
                        // 5000*10/100 = 500, and fractions are dropped.
                        count = GameApp.GameWorld.PlayerTown.GoldMax*shopTemplate.Value/100;
                    }
                }
                else
                {
                    if (shopTemplate.Value >= 100)
                    {
                        count = GameApp.GameWorld.PlayerTown.ResourcesDvalue(ECurrencyType.Meat,
                            GameApp.GameWorld.PlayerTown.MeatMax*shopTemplate.Value/100);
                    }
                    else
                    {
                        count = GameApp.GameWorld.PlayerTown.MeatMax*shopTemplate.Value/100;
                    }
                }

                var price = GameWorld.ResourceCostCrystal(count);
                // A crystal price above 1 goes through the WindowUseCrystal confirmation, which
                // receives the amount under the currency's name and calls SureBuyResource; a price
                // of 0 or 1 is charged at once.
                if (price > 1)
                {
                    XTable data = new XTable();
                    data["Type"] = 1;
                    data[shopTemplate.GetCurrencyType.ToString()] = count;
                    data["Action"] = (int) EAchievementTaskType.PurchaseResource;
                    data["TemplateId"] = 0;
                    GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, data, SureBuyResource);
                }
                else if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, price))
                {
                    if (GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, price, "unknow",
                        EAchievementTaskType.PurchaseCrystalNumber))
                    {
                        // The record action, the local grant and the panel refresh all run before
                        // SendBuyResource reports currency type, amount and price.
                        GameApp.GameWorld.AddRecordAction(ERecordAction.BuyResource, (int) shopTemplate.GetCurrencyType,
                            count, (int) EAchievementTaskType.PurchaseResource, 0);
                        GameApp.GameWorld.PlayerTown.AddResources(shopTemplate.GetCurrencyType, count, true, "unknow");
                        SureBuyResource();
                        GameApp.GameWorld.SendBuyResource((int) shopTemplate.GetCurrencyType, count, price);
                    }
                }
                else
                {
                    GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
                }

                break;
            case EShopType.Shield:
                break;
        }
    }

    /// <summary>
    /// Refreshes the Build panel; passed as the callback to the confirmation window and also called
    /// after an immediate resource purchase.
    /// </summary>
    void SureBuyResource()
    {
        GameApp.GameGui.ExcuteEvent(EUiPanel.Build);
    }

    /// <summary>
    /// 	
    /// 初始化购买次数 服务器发送
    /// </summary>
    /// <param name="puchaseInfoes"></param>

    public void InitPucharseCount(List<IntPair> puchaseInfoes)
    {
        // Each pair maps a template ID to its purchase count; a key already in PurchaseCounts
        // makes Dictionary.Add throw.
        foreach (var item in puchaseInfoes)
        {
            PurchaseCounts.Add(item.Key, item.Value);
            UnityEngine.Debug.Log("InitPucharseCount:" + item.Key + "_" + item.Value);
        }
    }

    public void InitPucharseCount(Dictionary<long, town.ExchangeItem> items)
    {
        // A null map leaves both dictionaries unchanged.
        if (items == null)
        {
            return;
        }

        foreach (var item in items.Values)
        {
            //先筛选出交换项
            ShopTemplate template = ShopTemplate.GetTemplate((int) item.tid);
            // Items whose template ID has no ShopTemplate are skipped.
            if (template != null)
            {
                if (template.ShopType == EShopType.Shield)
                {
                    // The cooldown starts at the item's last timestamp and lasts the template's
                    // CoolingTime.
                    ShieldCDInfo info = new ShieldCDInfo();
                    info.mId = (int) item.tid;
                    info.mStartTime = (int) item.last_ts;
                    info.mTime = template.CoolingTime;
                    ShieldCD.Add(info.mId, info);
                }
                else
                {
                    PurchaseCounts.Add((int) item.tid, (int) item.count);
                }
            }
        }
    }
}

/// <summary>
/// Cooldown record for one shield item: its template ID, start timestamp and duration.
/// </summary>
public class ShieldCDInfo
{
    public int mId;
    public int mStartTime;
    public int mTime;


    /// <summary>
    /// Joins the three fields with commas, so ID 5, start 1000 and time 3600 give 5,1000,3600.
    /// </summary>
    public override string ToString()
    {
        return mId + "," + mStartTime + "," + mTime;
    }
}
