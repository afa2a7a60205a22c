using UnityEngine;
using UnityEngine.Purchasing;
using System.Linq;
using Xunit;

// First-pay, gift package and level package offers.
[Collection("game")]
public class OfferTests
{
    readonly GameRun mRun;

    public OfferTests(GameRun run)
    {
        mRun = run;
    }

    // The town load hands the server's open gift package over and the game picks it by itself (RefeshVp 324).
    [Fact]
    public void GiftPackageIsPickedAtTheTownLoad()
    {
        Assert.Same(PayTemplate.PackageList["Pay_Package_1"], GameApp.ActivitiesSystem.mPayPackageTemplate);
        Assert.True(GameApp.ActivitiesSystem.mPayPackageActive);
    }

    // The main menu's package input picks the typed gift package (its building rule holds) and tells the server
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
            GameRun.Click(screen.ButtonLater);
            Assert.False(gui.IsOpenUi(EUiPanel.FirstPay));
            GameRun.Click(menu.ButtonFirstPay);
            GameRun.Frame();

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

    // Experience that lifts the player to the level package's level offers it: RefeshVp 324 (type 2) names the
    // channel's level package, the offer screen opens at its price, and the main menu shows the level-pay button.
    [Fact]
    public void LevelPackageIsOfferedAtItsLevel()
    {
        GameGui gui = GameApp.GameGui;
        LevelPackage offer = GameApp.ActivitiesSystem.LevelPackage;
        Town town = GameApp.GameWorld.PlayerTown;
        PayTemplate package = PayTemplate.msTemplates.Values.First(t => t.ProductType == 5 && t.ChannelType == CommonSettings.ServerType);
        int level = town.PlayerLevel;
        int exp = town.ExpNumber;
        bool guide = NGController.mIsNGing;
        bool menuOpen = gui.IsOpenUi(EUiPanel.MainMenu);
        if (!menuOpen) gui.OpenUI(EUiPanel.MainMenu);
        MainMenuController menu = (MainMenuController)gui.GetUI(EUiPanel.MainMenu);
        try
        {
            NGController.mIsNGing = false; // past the guide, which hides the menu's offers
            offer.SetInValid();
            town.PlayerLevel = package.TriggerLv - 1;
            town.ExpNumber = 0;
            int m = mRun.Mark();
            town.AddExprince(GameWorld.GetExpMaxByLevelUp(town.PlayerLevel));
            Assert.Equal(package.TriggerLv, town.PlayerLevel);
            var refresh = mRun.WaitForRequest<SprotoType.RefeshVp.request>(324, m);
            Assert.Equal(package.TemplateID, refresh.pay_tid);
            Assert.Equal(2, refresh.pay_vp_type);
            Assert.True(gui.IsOpenUi(EUiPanel.FirstPay));
            GameRun.Frame();
            Assert.Equal(package.Price, ((FirstPayController)gui.GetUI(EUiPanel.FirstPay)).PayAmount.text);
            Assert.True(offer.IsPackageValid);
            gui.CloseUI(EUiPanel.FirstPay);
            gui.CloseUI(EUiPanel.UserLevelUP);
            Assert.True(GameRun.RunUntil(() => menu.ButtonLevelPay.gameObject.activeSelf, 3));
        }
        finally
        {
            NGController.mIsNGing = guide;
            offer.SetInValid();
            town.PlayerLevel = level;
            town.ExpNumber = exp;
            LocalSaved.Instance.PlayerLevel = level;
            gui.CloseUI(EUiPanel.FirstPay);
            gui.CloseUI(EUiPanel.UserLevelUP);
            if (!menuOpen) gui.CloseUI(EUiPanel.MainMenu);
        }
    }

    // A level package the server keeps as offered (RefeshVp 324 of an earlier session) is offered again after a
    // relaunch: the main menu's level-pay button opens the offer screen at the package's price.
    [Fact]
    public void KeptLevelPackageIsOfferedAfterARelaunch()
    {
        PayTemplate package = PayTemplate.msTemplates.Values.First(t => t.ProductType == 5 && t.ChannelType == CommonSettings.ServerType);
        int m = mRun.Mark();
        GameApp.SendToServer(new SprotoType.RefeshVp.request { pay_tid = package.TemplateID, pay_vp_type = 2 }, 324);
        mRun.WaitForRequest<SprotoType.RefeshVp.request>(324, m);
        mRun.Relaunch();
        GameGui gui = GameApp.GameGui;
        bool guide = NGController.mIsNGing;
        try
        {
            NGController.mIsNGing = false; // past the guide, which hides the menu's offers
            MainMenuController menu = (MainMenuController)gui.GetUI(EUiPanel.MainMenu);
            Assert.True(GameRun.RunUntil(() => menu.ButtonLevelPay.gameObject.activeSelf, 3));
            GameRun.Click(menu.ButtonLevelPay);
            Assert.True(gui.IsOpenUi(EUiPanel.FirstPay));
            GameRun.Frame();
            Assert.Equal(package.Price, ((FirstPayController)gui.GetUI(EUiPanel.FirstPay)).PayAmount.text);
        }
        finally
        {
            NGController.mIsNGing = guide;
            GameApp.ActivitiesSystem.LevelPackage.SetInValid();
            gui.CloseUI(EUiPanel.FirstPay);
        }
    }

    // On a device whose decimal mark is a comma (here German), the first-pay screen shows the gift package's
    // sheet price at half price as 3.98, not 398.
    [Fact]
    public void FirstPayShowsTheOriginalPriceOnACommaDecimalDevice()
    {
        GameGui gui = GameApp.GameGui;
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        bool menuOpen = gui.IsOpenUi(EUiPanel.MainMenu);
        if (!menuOpen) gui.OpenUI(EUiPanel.MainMenu);
        MainMenuController menu = (MainMenuController)gui.GetUI(EUiPanel.MainMenu);
        try
        {
            GameRun.Frame();
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            GameRun.Click(menu.ButtonFirstPay);
            FirstPayController screen = (FirstPayController)gui.GetUI(EUiPanel.FirstPay);
            Assert.True(gui.IsOpenUi(EUiPanel.FirstPay));
            Assert.Equal("1.99", screen.PayAmount.text);
            Assert.Equal("-50%", screen.LabelDiscount.text);
            Assert.Equal("3.98", screen.LabelOriginalCost.text);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
            gui.CloseUI(EUiPanel.FirstPay);
            if (!menuOpen) gui.CloseUI(EUiPanel.MainMenu);
        }
    }
}
