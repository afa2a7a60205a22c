using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// J61 first-pay and gift package offers (the level package cannot open here: the sheet has no level package row).
[Collection("game")]
public class OfferTests
{
    readonly GameRun mRun;

    public OfferTests(GameRun run)
    {
        mRun = run;
    }

    // J61: the main menu's package input picks the typed gift package (its building rule holds) and tells the server
    // (RefeshVp 324, type 1); the first-pay button shows the offer at its price and discount, and its get button orders
    // it (CreatePayOrder 190). The store answers unpaid: nothing is granted and the offer stays.
    [Fact]
    public void GiftPackageIsOfferedAndOrderedUnpaid()
    {
        GameGui gui = GameApp.GameGui;
        ActivitiesSystem activities = GameApp.ActivitiesSystem;
        PayTemplate package = PayTemplate.PackageList["Pay_Package_1"];
        Town town = GameApp.GameWorld.PlayerTown;
        bool active = activities.mPayPackageActive;
        PayTemplate before = activities.mPayPackageTemplate;
        EChannelType channel = CommonSettings.ServerType;
        bool menuOpen = gui.IsOpenUi(EUiPanel.MainMenu);
        if (!menuOpen) gui.OpenUI(EUiPanel.MainMenu);
        MainMenuController menu = (MainMenuController)gui.GetUI(EUiPanel.MainMenu);
        try
        {
            GameRun.Frame();
            menu.InputPayPackage.value = "Pay_Package_1";
            int m = mRun.Mark();
            GameRun.Click(menu.BUttonPayPackage);
            var refresh = mRun.WaitForRequest<SprotoType.RefeshVp.request>(324, m);
            Assert.Equal(package.TemplateID, refresh.pay_tid);
            Assert.Equal(1, refresh.pay_vp_type);
            Assert.Same(package, activities.mPayPackageTemplate);
            Assert.InRange(activities.mPayPackageTimeLeft, package.VPLifeTime - 2, package.VPLifeTime);

            GameRun.Click(menu.ButtonFirstPay);
            FirstPayController screen = (FirstPayController)gui.GetUI(EUiPanel.FirstPay);
            Assert.True(gui.IsOpenUi(EUiPanel.FirstPay));
            GameRun.Frame();
            Assert.Equal("1.99", screen.PayAmount.text);
            Assert.Equal("-50%", screen.LabelDiscount.text);
            Assert.Equal("3.98", screen.LabelOriginalCost.text);

            int gold = town.GoldStockTotal;
            Assert.True(PayTemplate.ProductIdDic.ContainsKey(package.ProductId)); // the products as this channel lists them
            CommonSettings.ServerType = EChannelType.Self_Android; // the channel whose first-pay screen orders
            m = mRun.Mark();
            GameRun.Click(screen.ButtonGet);
            Assert.Equal(package.TemplateID.ToString(), mRun.WaitForRequest<SprotoType.CreatePayOrder.request>(190, m).product_id);
            Assert.False(gui.IsOpenUi(EUiPanel.FirstPay));
            GameRun.RunUntil(() => false, 0.5);
            Assert.Equal(gold, town.GoldStockTotal);
            Assert.True(activities.mPayPackageActive);
            Assert.False(ThridManager.Ins.HasPurchase);
            Assert.Empty(Store.Pending);
        }
        finally
        {
            CommonSettings.ServerType = channel;
            gui.CloseUI(EUiPanel.FirstPay);
            activities.mPayPackageTemplate = before;
            activities.mPayPackageActive = active;
            if (!menuOpen) gui.CloseUI(EUiPanel.MainMenu);
        }
    }
}
