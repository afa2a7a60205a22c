using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Buying crystals through the store (paid only when the test itself pays the store), the
// gift package offer, VIP, the month card, the 7-day login reward, the daily medal gift and watering the magic bean.
[Collection("game")]
public class ShopTests
{
    readonly GameRun mRun;

    public ShopTests(GameRun run)
    {
        mRun = run;
    }

    static Town Town
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    /// <summary>Opens the shop and clicks the crystal pack of this pay template, as the player does.</summary>
    static void ClickCrystalPack(PayTemplate pack)
    {
        GameGui gui = GameApp.GameGui;
        GameObject panel = gui.OpenUI(EUiPanel.Build);
        EngineLoop.RunFrame();
        ShopCrystalIcon icon = panel.GetComponentsInChildren<ShopCrystalIcon>(true)
            .First(i => i.gameObject.activeSelf && i.Name.text == pack.Name);
        icon.ButtonIcon.gameObject.SendMessage("OnClick");
    }

    static void CloseShop()
    {
        GameApp.GameGui.CloseUI(EUiPanel.WindowProductback);
        GameApp.GameGui.CloseUI(EUiPanel.Build);
    }

    // The store answers unpaid (no SetPurchase): the order is made (CreatePayOrder 190), but no PayProduct
    // 191 follows, nothing is granted and the pack is not marked as bought.
    [Fact]
    public void UnpaidCrystalPurchaseCreditsNothing()
    {
        PayTemplate pack = PayTemplate.PayCrystalList.Values.First();
        PayManager pay = GameApp.ActivitiesSystem.PayManager;
        bool first = pay.CanFirstPayed(pack.ProductId);
        int crystals = Town.CrystalNumber;
        Watch watch = new Watch(mRun);
        try
        {
            int m = mRun.Mark();
            ClickCrystalPack(pack);
            var order = mRun.WaitForRequest<SprotoType.CreatePayOrder.request>(190, m);
            Assert.Equal(pack.TemplateID.ToString(), order.product_id);
            GameRun.RunUntil(() => false, 0.5);

            Assert.False(watch.Saw(191));
            Assert.False(watch.Saw(327));
            Assert.Equal(first, pay.CanFirstPayed(pack.ProductId));
            Assert.Equal(crystals, Town.CrystalNumber);
            Assert.False(ThridManager.Ins.HasPurchase);
            Assert.Empty(Store.Pending);
        }
        finally
        {
            watch.Dispose();
            CloseShop();
        }
    }

    // The test pays the store (SetPurchase): the receipt goes to the server in PayProduct 191; on its
    // answer (code 0) the store purchase is confirmed, the pay is reported (AdjustVp 327) and the first pay of
    // the pack is recorded.
    [Fact]
    public void PaidCrystalPurchaseSendsTheReceiptAndIsRecorded()
    {
        PayTemplate pack = PayTemplate.PayCrystalList.Values.Last();
        PayManager pay = GameApp.ActivitiesSystem.PayManager;
        pay.mFirstPayed.Remove(pack.ProductId);
        try
        {
            Store.SetPurchase(pack.ProductId, "receipt-" + pack.ProductId);
            int m = mRun.Mark();
            ClickCrystalPack(pack);

            var order = mRun.WaitForRequest<SprotoType.CreatePayOrder.request>(190, m);
            Assert.Equal(pack.TemplateID.ToString(), order.product_id);
            var product = mRun.WaitForRequest<SprotoType.PayProduct.request>(191, m);
            Assert.Equal(pack.TemplateID.ToString(), product.product_id);
            Assert.Equal("receipt-" + pack.ProductId, product.receipt);
            var vp = mRun.WaitForRequest<SprotoType.AdjustVp.request>(327, m);
            Assert.Equal(pack.TemplateID, vp.pay_tid);

            Assert.False(pay.CanFirstPayed(pack.ProductId));
            Assert.Empty(Store.Pending);
            Assert.False(ThridManager.Ins.HasPurchase);
        }
        finally
        {
            CloseShop();
        }
    }

    // From palace level 2 the main menu shows the VIP icon, which opens the VIP screen; its 1-day button,
    // confirmed, charges its crystals, adds the day of VIP time and sends ActiveVip 323 (act_type 1); a point pack,
    // confirmed, charges its price, adds its points and sends UpgradeVip 322 with the pack's id.
    [Fact]
    public void VipIsActivatedAndPointsAreBoughtForCrystals()
    {
        GameGui gui = GameApp.GameGui;
        CommonSettings.VipConfigTable vip = CommonSettings.VipConfig;
        VIPPointProductTemplate pack = VIPPointProductTemplate.GetTemplate(1);
        EnsureCrystal(vip.ActiveOneDay + pack.Price);
        int crystals = Town.CrystalNumber;
        int left = Town.ActiveTimeLeft;
        int points = Town.VipPoint;
        int palace = Town.PalaceLevel;
        try
        {
            Town.PalaceLevel = vip.OpenPalaceLevel;
            MainMenuController menu = GameRun.Menu();
            Assert.True(GameRun.RunUntil(() => menu.VipIcon.gameObject.activeSelf, 3)); // the menu updates every second
            GameRun.Click(menu.VipIcon.GetComponent<UIButton>());
            Assert.True(gui.IsOpenUi(EUiPanel.VIP));
            VIPController screen = (VIPController)gui.GetUI(EUiPanel.VIP);
            GameObject panel = screen.gameObject;
            EngineLoop.RunFrame();
            int m = mRun.Mark();
            screen.ButtonActive_1.gameObject.SendMessage("OnClick");
            ClickYes();
            var active = mRun.WaitForRequest<SprotoType.ActiveVip.request>(323, m);
            Assert.Equal(1, active.act_type);
            Assert.Equal(crystals - vip.ActiveOneDay, Town.CrystalNumber);
            Assert.InRange(Town.ActiveTimeLeft, left + vip.ActiveOneDayTime - 2, left + vip.ActiveOneDayTime);

            screen.ButtonAdd.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            VIPPointAddInfo row = panel.GetComponentsInChildren<VIPPointAddInfo>(true).First(r => r.gameObject.activeSelf && r.TemplateID == pack.TemplateID);
            m = mRun.Mark();
            row.SureBuy.gameObject.SendMessage("OnClick");
            ClickYes();
            var upgrade = mRun.WaitForRequest<SprotoType.UpgradeVip.request>(322, m);
            Assert.Equal(pack.TemplateID, upgrade.upgrade_type);
            Assert.Equal(crystals - vip.ActiveOneDay - pack.Price, Town.CrystalNumber);
            Assert.Equal(points + pack.VIPPoint, Town.VipPoint);
        }
        finally
        {
            gui.CloseUI(EUiPanel.WindowUseCrystal);
            gui.CloseUI(EUiPanel.VIP);
            Town.PalaceLevel = palace;
        }
    }

    // The month card screen's buy button orders card 1 and, paid in the store, the card is owned for 30 days;
    // on a later day its get button gives the daily crystals and blood, sends GetMonthCardReward 2100, marks
    // the day claimed and shows the card's countdown in place of the button.
    [Fact]
    public void MonthCardIsBoughtAndItsDailyRewardClaimed()
    {
        GameGui gui = GameApp.GameGui;
        PayTemplate card = PayTemplate.MonthCardList["MC_1"];
        MonthCardTemplate reward = MonthCardTemplate.GetTemplate(card.MonthCardId);
        MonthCard before = MonthCardManager.Ins.Get(card.MonthCardId);
        int expiry = before != null ? before.expiry_time : GameApp.GameSystemTime;
        try
        {
            gui.OpenUI(EUiPanel.MonthCards);
            MonthCardsController screen = (MonthCardsController)gui.GetUI(EUiPanel.MonthCards);
            EngineLoop.RunFrame();
            Store.SetPurchase(card.ProductId, "receipt-card");
            int m = mRun.Mark();
            screen.m_button_buy_card_1.gameObject.SendMessage("OnClick");
            Assert.Equal(card.TemplateID.ToString(), mRun.WaitForRequest<SprotoType.CreatePayOrder.request>(190, m).product_id);
            Assert.Equal("receipt-card", mRun.WaitForRequest<SprotoType.PayProduct.request>(191, m).receipt);
            mRun.WaitForRequest<SprotoType.AdjustVp.request>(327, m); // the server's answer was taken
            MonthCard owned = MonthCardManager.Ins.Get(card.MonthCardId);
            Assert.NotNull(owned);
            Assert.InRange(owned.expiry_time - expiry, 29 * 86400, 30 * 86400);
            Assert.True(owned.is_receive_today);

            owned.reward_time -= 86400; // a day later
            screen.RefreshStatus();
            Assert.False(owned.is_receive_today);
            Assert.True(screen.m_obj_s2_card_1.activeSelf);
            int crystals = Town.CrystalNumber;
            m = mRun.Mark();
            screen.m_button_get_card_1.gameObject.SendMessage("OnClick");
            var claim = mRun.WaitForRequest<SprotoType.GetMonthCardReward.request>(2100, m);
            Assert.Equal(card.MonthCardId, claim.type);
            Assert.Equal(crystals + reward.DailyRewardCrystal, Town.CrystalNumber);
            Assert.True(owned.is_receive_today);
            Assert.False(screen.m_obj_s2_card_1.activeSelf); // the get button goes; the countdown shows
            Assert.True(screen.m_obj_s3_card_1.activeSelf);
        }
        finally
        {
            gui.CloseUI(EUiPanel.WindowProductback);
            gui.CloseUI(EUiPanel.MonthCards);
        }
    }

    // The 7-day track as the town loaded it, opened from its place in the settings; the claim button gives day
    // 1's reward, sends ClaimContinueSign 308, counts the day signed and claimed and starts the 24 h countdown from
    // the refresh time; once the countdown has run out (here from its last second), the screen opened again shows the
    // claim button for the next day.
    [Fact]
    public void SevenDayLoginRewardIsClaimedForTheDay()
    {
        GameGui gui = GameApp.GameGui;
        SignSystem sign = GameApp.SignSystem;
        try
        {
            SettingController settings = GameRun.OpenSettings();
            GameRun.Click(settings.Sign7DayObj.GetComponent<UIButton>());
            Assert.True(gui.IsOpenUi(EUiPanel.DailyCheckIn7));
            DailyCheckIn7Controller screen = (DailyCheckIn7Controller)gui.GetUI(EUiPanel.DailyCheckIn7);
            if (screen.Sign7InfoList.Count == 0) // the screen's seven day slots, as its prefab holds them
                for (int i = 1; i <= 7; i++)
                    screen.Sign7InfoList.Add(screen.transform.Find("Day" + i).GetComponent<Sign7Info>());
            EngineLoop.RunFrame();
            sign.InitSign7DayInfo(Town.Sign7DayIndex, Town.GetSign7DayIndex, Town.Sign7DayLastTime);
            Assert.Equal(0, sign.ProcessGetID7Day);
            Sign7Info day1 = sign.SignInfo7DayDic[0];
            Assert.NotEqual(16, day1.ResourceType);
            ECurrencyType currency = (ECurrencyType)day1.ResourceType;
            Town.ReductResources(currency, Town.GetResourcesNumber(currency)); // room in the storages
            int before = Town.GetResourcesNumber(currency);

            int m = mRun.Mark();
            screen.ButtonGet.gameObject.SendMessage("OnClick");
            mRun.WaitForRequest<SprotoType.ClaimContinueSign.request>(308, m);
            Assert.Equal(before + day1.NumberOrHeroTID, Town.GetResourcesNumber(currency));
            Assert.Equal(1, sign.ProcessGetID7Day);
            Assert.Equal(1, sign.ProcessSignID7Day);
            Assert.InRange(sign.CountDown7DayTime, sign.RefreshTime + 86400 - GameApp.GameSystemTime - 2, sign.RefreshTime + 86400 - GameApp.GameSystemTime);
            Assert.False(screen.ButtonGet.gameObject.activeSelf);
            gui.CloseUI(EUiPanel.DailyCheckIn7);

            sign.CountDown7DayTime = 1;
            Assert.True(GameRun.RunUntil(() => sign.CountDown7DayTime <= 0, 10));
            GameRun.Click(settings.Sign7DayObj.GetComponent<UIButton>());
            Assert.True(gui.IsOpenUi(EUiPanel.DailyCheckIn7));
            Assert.True(screen.ButtonGet.gameObject.activeSelf);
        }
        finally
        {
            gui.CloseUI(EUiPanel.DailyCheckIn7);
            gui.CloseUI(EUiPanel.Setting);
        }
    }

    // The daily medal gift the server sent (can_get 1) shows on the achievement screen the main menu opens: its
    // get button adds the gift to the town, sends ClaimDailyMedal 305 with the gifts, and the gift is claimed once.
    [Fact]
    public void DailyMedalGiftIsClaimedOnce()
    {
        GameGui gui = GameApp.GameGui;
        GameWorld world = GameApp.GameWorld;
        var gifts = new System.Collections.Generic.List<SprotoType.common.GiftReward>
        {
            new SprotoType.common.GiftReward { type = (int)ECurrencyType.Crystal, amount = 25 },
        };
        world.InitDailyMedalGift(new SprotoType.stat.DailyMedal { medal = 100, gifts = gifts, can_get = 1, next_time = GameApp.GameSystemTime + 3600 });
        try
        {
            GameRun.Click(GameRun.Menu().ButtonAchievement);
            Assert.True(gui.IsOpenUi(EUiPanel.Achievement));
            AchievementController screen = (AchievementController)gui.GetUI(EUiPanel.Achievement);
            EngineLoop.RunFrame();
            Assert.True(screen.DailyInfo.ButtonGet.gameObject.activeSelf);
            Assert.Equal("100", screen.DailyInfo.MedalValue.text);
            int crystals = Town.CrystalNumber;

            int m = mRun.Mark();
            screen.DailyInfo.ButtonGet.gameObject.SendMessage("OnClick");
            var claim = mRun.WaitForRequest<SprotoType.ClaimDailyMedal.request>(305, m);
            Assert.Equal((int)ECurrencyType.Crystal, claim.gifts.Single().type);
            Assert.Equal(25, claim.gifts.Single().amount);
            Assert.Equal(crystals + 25, Town.CrystalNumber);
            Assert.True(world.mDaily.mIsGet);

            screen.DailyInfo.ButtonGet.gameObject.SendMessage("OnClick");
            Assert.Equal(crystals + 25, Town.CrystalNumber);
        }
        finally
        {
            gui.CloseUI(EUiPanel.Mail);
            gui.CloseUI(EUiPanel.Achievement);
        }
    }

    // The water screen's button waters the bean with a free worker (UpgradeMagicBean 132) for the watering cost:
    // the first watering plants the level-0 bean (level 1), the next one adds the level's growth.
    [Fact]
    public void WateringThePlantsTheBeanAndThenGrowsIt()
    {
        GameGui gui = GameApp.GameGui;
        MagicBeanSystem bean = GameApp.MagicBeanSystem;
        Assert.Equal(0, bean.Level);
        Assert.Equal(ECurrencyType.Meat, bean.WaterCostType);
        if (Town.GetResourcesNumber(ECurrencyType.Meat) < 2 * bean.WaterCostValue)
            Town.AddResources(ECurrencyType.Meat, 2 * bean.WaterCostValue, false);
        WorkerHut hut = Town.GetFreeWorkerHut() ?? (WorkerHut)Town.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.Worker][1]);
        Assert.NotNull(hut);
        try
        {
            gui.OpenUI(EUiPanel.MagicBeansWater);
            MagicBeansWaterController screen = (MagicBeansWaterController)gui.GetUI(EUiPanel.MagicBeansWater);
            EngineLoop.RunFrame();
            int meat = Town.GetResourcesNumber(ECurrencyType.Meat);
            int cost = bean.WaterCostValue;
            int m = mRun.Mark();
            screen.ButtonWater.gameObject.SendMessage("OnClick");
            Assert.Equal(hut.FacilityId, mRun.WaitForRequest<SprotoType.UpgradeMagicBean.request>(132, m).ubid);
            Assert.Equal(meat - cost, Town.GetResourcesNumber(ECurrencyType.Meat));
            Assert.Equal(1, bean.Level);
            Assert.Equal(0, bean.GetExp());

            meat = Town.GetResourcesNumber(ECurrencyType.Meat);
            cost = bean.WaterCostValue;
            m = mRun.Mark();
            screen.ButtonWater.gameObject.SendMessage("OnClick");
            mRun.WaitForRequest<SprotoType.UpgradeMagicBean.request>(132, m);
            Assert.Equal(meat - cost, Town.GetResourcesNumber(ECurrencyType.Meat));
            Assert.Equal(1, bean.Level);
            Assert.Equal(bean.Template.GetEXP, bean.GetExp());
            Assert.True(bean.GetExp() > 0);
        }
        finally
        {
            gui.CloseUI(EUiPanel.MagicBeansWater);
        }
    }

    /// <summary>Says yes in the crystal window that a button opened.</summary>
    static void ClickYes()
    {
        Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.WindowUseCrystal));
        var window = (WindowUseCrystalController)GameApp.GameGui.GetUI(EUiPanel.WindowUseCrystal);
        EngineLoop.RunFrame();
        window.ButtonYes.gameObject.SendMessage("OnClick");
    }

    static void EnsureCrystal(int amount)
    {
        if (Town.CrystalNumber < amount)
            Town.AddResources(ECurrencyType.Crystal, amount - Town.CrystalNumber, false);
    }

    /// <summary>The ids of the requests the server receives while it is held.</summary>
    sealed class Watch : System.IDisposable
    {
        readonly GameServer.Server mServer;
        readonly System.Collections.Generic.List<int> mIds = new System.Collections.Generic.List<int>();

        public Watch(GameRun run)
        {
            mServer = run.Server;
            mServer.Received += OnReceived;
        }

        void OnReceived(int id, Sproto.SprotoTypeBase body)
        {
            lock (mIds) mIds.Add(id);
        }

        public bool Saw(int id)
        {
            lock (mIds) return mIds.Contains(id);
        }

        public void Dispose()
        {
            mServer.Received -= OnReceived;
        }
    }
}
