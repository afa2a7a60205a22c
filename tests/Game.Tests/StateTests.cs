using System.IO;
using System.Linq;
using System.Reflection;
using SprotoType;
using UnityEngine;
using Xunit;

// The player's state the server stand-in keeps: a new player's town holds what the jobs start from, and what the
// player did is there again when the game starts anew.
[Collection("game")]
public class StateTests
{
    readonly GameRun mRun;

    public StateTests(GameRun run)
    {
        mRun = run;
    }

    static Town Town
    {
        get { return GameApp.GameWorld.PlayerTown; }
    }

    // A new player (the game started with no account) has the alchemy room, the magic bean, hero potions and pieces,
    // main and daily quests, the daily medal gift and the black market. The palace upgraded through its buttons and
    // finished for crystals, a black market lot bought and the 7-day track's first day claimed are all there again
    // after a relaunch: the castle has the floors of palace level 2, where the 30-day calendar opens by itself. So are
    // the player level the palace's experience gave (a town save), two orcs put in training, VIP points bought and the
    // share used of the day's.
    [Fact]
    public void WhatANewPlayerDidIsThereAfterARelaunch()
    {
        int potion = CommonSettings.HeroConfigs.Upgrade1ItemID;
        mRun.AsNewPlayer(() =>
        {
            Assert.NotNull(Town.CurrentAlchemyRoom);
            Assert.Equal(0, GameApp.MagicBeanSystem.Level);
            Assert.NotNull(Town.CurrentMagicBeanBuilding);
            Assert.True(GameApp.ItemSystem.GetItemCount(potion) > 0);
            Assert.True(Town.HeroPiece > 0);
            Assert.NotEmpty(GameApp.TaskSystem.mTaskGroups);
            Assert.NotEmpty(GameApp.DailyQuestSystem.DailyQuestList);
            Assert.False(GameApp.GameWorld.mDaily.mIsGet);
            BlackMarketGoods goods = GameApp.BlackMarketSystem.GoodsList.Find(g => g.ItemID == potion);
            int potions = GameApp.ItemSystem.GetItemCount(potion);
            int vip = Town.VipPoint, shares = GameApp.ActivitiesSystem.ShareMaxCount;

            GameGui gui = GameApp.GameGui;
            Palace palace = Town.Palace;
            gui.SetCholiseFacilityActive(palace); // as a tap on the palace chooses it
            BuildFunctionController functions = (BuildFunctionController)gui.GetUI(EUiPanel.BuildFunction);
            GameRun.Frame();
            int m = mRun.Mark();
            GameRun.Click(functions.Upgrade);
            BuildingInfoController info = (BuildingInfoController)gui.GetUI(EUiPanel.BuildingInfo);
            GameRun.Frame();
            GameRun.Click(info.ButtonUpgrade);
            mRun.WaitForRequest<Upgrade.request>(Protocol.Upgrade.Tag, m);
            GameRun.Frame();
            GameRun.Click(functions.UpgradeFinishNow);
            var window = (WindowUseCrystalController)gui.GetUI(EUiPanel.WindowUseCrystal);
            GameRun.Frame();
            GameRun.Click(window.ButtonYes);
            mRun.WaitForRequest<FinishUpgrade.request>(Protocol.FinishUpgrade.Tag, m);
            Assert.Equal(2, Town.PalaceLevel);

            gui.OpenUI(EUiPanel.BlackMarket);
            GameRun.Frame();
            BlackMarketGoodsBar bar = System.Array.Find(gui.GetUI(EUiPanel.BlackMarket).GetComponentsInChildren<BlackMarketGoodsBar>(),
                b => b.Count.text == goods.ItemCount.ToString() && b.PriceLabel.text == goods.ResCount.ToString());
            GameRun.Click(bar);
            mRun.WaitForRequest<BuyBlackMarket.request>(Protocol.BuyBlackMarket.Tag, m);

            gui.OpenUI(EUiPanel.DailyCheckIn7);
            DailyCheckIn7Controller week = (DailyCheckIn7Controller)gui.GetUI(EUiPanel.DailyCheckIn7);
            GameRun.Frame();
            GameRun.Click(week.ButtonGet);
            mRun.WaitForRequest<ClaimContinueSign.request>(Protocol.ClaimContinueSign.Tag, m);

            MonsterTemplate orc = GameWorld.GetMonsterTemplateByType(EMonsterType.Orc, Town);
            Town.Barracks[0].ProductOneMonster(orc);
            Town.Barracks[0].ProductOneMonster(orc);
            mRun.WaitForRequest<UpdateTraining.request>(Protocol.UpdateTraining.Tag, m, u => u.troops[0].amount == 2);
            Town.VIPBuyPoint(1, VIPPointProductTemplate.GetTemplate(1).VIPPoint);   // the VIP screen's first points
            GameApp.ActivitiesSystem.Share(EShareType.PalaceUpgrade, string.Empty, null);
            mRun.WaitForRequest<Share.request>(Protocol.Share.Tag, m);

            mRun.Relaunch();
            Assert.Equal(2, Town.PalaceLevel);
            Assert.Equal(2, Town.Palace.FacilityTemplate.Level);
            Assert.Equal(CastleTemplate.GetTemplateByLevel(2).FloorsQuantity, Town.RowsNumber);
            Assert.True(GameApp.GameGui.IsOpenUi(EUiPanel.DailyCheckIn));
            Assert.Equal(1, GameApp.BlackMarketSystem.GoodsList.Find(g => g.ItemID == potion).BuyCount);
            Assert.Equal(potions + goods.ItemCount, GameApp.ItemSystem.GetItemCount(potion));
            Assert.Equal(1, GameApp.SignSystem.ProcessGetID7Day);
            Assert.True(GameApp.SignSystem.CountDown7DayTime > 0);
            Assert.Equal(2, Town.PlayerLevel);
            int queued;
            Town.Barracks[0].MonstersProducting.TryGetValue(EMonsterType.Orc, out queued);
            Assert.Equal(2, queued + (Town.Monsters.ContainsKey(EMonsterType.Orc) ? Town.Monsters[EMonsterType.Orc] : 0));
            Assert.Equal(vip + VIPPointProductTemplate.GetTemplate(1).VIPPoint, Town.VipPoint);
            Assert.Equal(shares - 1, GameApp.ActivitiesSystem.ShareMaxCount);
        });
    }
}
