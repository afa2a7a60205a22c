/*
 * Holds one black-market offer with its price and purchase counts; SellOut is true only when
 * BuyCount exactly equals BuyLimit.
 */
using UnityEngine;

public class BlackMarketGoods
{
    public int BoxID;
    public long ItemID;
    public long ItemCount;
    public ECurrencyType ResType;
    public long ResBaseCount;
    public long ResCount;
    public long BuyRate;
    public long BuyCount;
    public long BuyLimit;
    public long BuyDiscount;

    public bool SellOut { get { return BuyCount == BuyLimit; } }
}
