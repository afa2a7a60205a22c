using System;
using System.Collections.Generic;
using SprotoType;

/// <summary>
/// The black market: the goods the server offers until its refresh time, what each costs now,
/// and buying them (BuyBlackMarket).
/// </summary>
public class BlackMarketSystem : KernelSystem
{
    public List<BlackMarketGoods> GoodsList = new List<BlackMarketGoods>();

    /// <summary>
    /// The goods were replaced or one was bought.
    /// </summary>
    public event Action MarketDataChanged;

    /// <summary>
    /// The player's resources changed through a purchase.
    /// </summary>
    public event Action ResourceChanged;

    private int mRefreshTime;

    public BlackMarketSystem()
    {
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

    public int GoodsCount
    {
        get { return GoodsList.Count; }
    }

    /// <summary>
    /// Seconds until the goods on offer are replaced; negative once the market has ended.
    /// </summary>
    public int RefreshTimeLeft
    {
        get { return mRefreshTime - GameApp.GameSystemTime; }
    }

    /// <summary>
    /// Takes the goods from the server's market snapshot (town load and the daily task push); no
    /// snapshot empties the market.
    /// </summary>
    public void InitGoodsInfo(stat.BlackMarket market)
    {
        GoodsList.Clear();
        mRefreshTime = 0;
        if (market != null)
        {
            mRefreshTime = (int)market.refresh_time;
            if (market.items != null)
            {
                foreach (stat.BlackMarketItem item in market.items)
                {
                    BlackMarketGoods goods = new BlackMarketGoods();
                    goods.BoxID = (int)item.box_id;
                    goods.ItemID = item.item_id;
                    goods.ItemCount = item.item_amount;
                    goods.ResType = (ECurrencyType)item.res_id;
                    goods.ResBaseCount = item.res_amount;
                    goods.BuyRate = item.buy_rate;
                    goods.BuyCount = item.buy_count;
                    goods.BuyLimit = item.buy_limit;
                    goods.BuyDiscount = item.buy_discount;
                    CountPrice(goods);
                    GoodsList.Add(goods);
                }
            }
        }
        if (MarketDataChanged != null)
        {
            MarketDataChanged();
        }
    }

    /// <summary>
    /// Buys one lot of the goods with this item id: the price is paid, the items are given and the
    /// server is told. Sold-out goods and a price the player cannot pay buy nothing.
    /// </summary>
    public void BuyGoods(long itemId)
    {
        BlackMarketGoods goods = GoodsList.Find(g => g.ItemID == itemId);
        if (goods == null || goods.SellOut)
        {
            return;
        }
        Town town = GameApp.GameWorld.PlayerTown;
        int price = (int)goods.ResCount;
        if (!town.IsEnoughCurrency(goods.ResType, price))
        {
            switch (goods.ResType)
            {
                case ECurrencyType.Crystal:
                    GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
                    break;
                case ECurrencyType.Blood1:
                    GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
                    break;
                case ECurrencyType.HeroPiece:
                    GameApp.GameGui.AddTips(ETipsType.NoMoreHeroPiece);
                    break;
                case ECurrencyType.Gold:
                    GameApp.GameGui.AddTips(ETipsType.NoMoreGold);
                    break;
                case ECurrencyType.Meat:
                    GameApp.GameGui.AddTips(ETipsType.NoMoreMeat);
                    break;
            }
            return;
        }
        town.ReductResources(goods.ResType, price, "black_market", 1);
        GameApp.ItemSystem.AddItem((int)goods.ItemID, (int)goods.ItemCount, true);
        GameApp.SendToServer(new BuyBlackMarket.request()
        {
            item_id = goods.ItemID,
            checksum = town.GenResourceCheckSum()
        }, Protocol.BuyBlackMarket.Tag);

        goods.BuyCount++;
        CountPrice(goods);
        if (ResourceChanged != null)
        {
            ResourceChanged();
        }
        if (MarketDataChanged != null)
        {
            MarketDataChanged();
        }
    }

    /// <summary>
    /// The price of the next lot, from the base price, the rise per lot already bought and the
    /// discount (ClientConfig.dat GetBlackMarketPrice).
    /// </summary>
    private void CountPrice(BlackMarketGoods goods)
    {
        object price = GameApp.InvokeFunction(EClientConfig_FuncName.GetBlackMarketPrice.ToString(),
            goods.ResBaseCount, goods.BuyRate, goods.BuyCount, goods.BuyDiscount);
        goods.ResCount = (long)Math.Ceiling(Convert.ToDouble(price));
    }
}
