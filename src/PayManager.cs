/*
 * Keeps per-product purchase history keyed by store product id. InitFirstPayed and
 * InitPurchasePayed turn server template ids into product ids to fill mFirstPayed and
 * mPurchasePayed. CanFirstPayed reports whether a product has no first purchase recorded.
 * PaySuccess records the first purchase of a crystal product and fires the Build panel's event.
 */
using System;
using System.Collections.Generic;

public class PayManager
{
    private List<IntPair> mPayments;
    public List<string> mFirstPayed = new List<string>();
    public Dictionary<string, int> mPurchasePayed = new Dictionary<string, int>();

    /// <summary>
    /// Template ids with no template are skipped, and Contains prevents duplicate entries.
    /// </summary>
    public void InitFirstPayed(List<short> firstPayed)
    {
		foreach(var payed in firstPayed)
		{
			var template = PayTemplate.GetTemplate(payed);
			if (template != null && !mFirstPayed.Contains(template.ProductId))
			{
				mFirstPayed.Add(template.ProductId);
				UnityEngine.Debug.Log("已经首次充值:" + template.ProductId);
			}
		}
    }

    /// <summary>
    /// The server's count overwrites any earlier count. Any product with recorded purchases is also
    /// marked as first-paid.
    /// </summary>
    public void InitPurchasePayed(Dictionary<long, SprotoType.town.Item> purchasePayedStr)
    {
        if (purchasePayedStr == null)
        {
            return;
        }
        foreach(var item in purchasePayedStr.Values)
        {
            var template = PayTemplate.GetTemplate((int)item.id);
            if (template != null)
            {
                if (!mPurchasePayed.ContainsKey(template.ProductId))
                {
                    mPurchasePayed.Add(template.ProductId, 0);
                }
                mPurchasePayed[template.ProductId] = (int)item.count;
                UnityEngine.Debug.Log("支付奖励:" + template.ProductId + " 已经支付" + item.count + "次");
                if (!mFirstPayed.Contains(template.ProductId))
                {
                    mFirstPayed.Add(template.ProductId);
                    UnityEngine.Debug.Log("已经首次充值:" + template.ProductId);
                }
            }
        }

    }

    public void InitUnhandlePayment(List<IntPair> payments)
    {
        mPayments = payments;
    }

    public void CheckUnhandlePayment()
    {
    }

    public bool CanFirstPayed(string productId)
    {
        return !mFirstPayed.Contains(productId);
    }

    public bool CanPurchasePayed(string productId)
    {
        var payTemplate = PayTemplate.ProductIdDic[productId];
        if (payTemplate == null)
            return false;
        return false;
    }

    /// <summary>
    /// Only crystal products are recorded. The Build panel's event fires only on a product's first
    /// recorded purchase, and later successes change nothing.
    /// </summary>
    public void PaySuccess(string productId)
    {
        var payTemplate = PayTemplate.ProductIdDic[productId];
        if (payTemplate == null)
            return;
        if (payTemplate.PayProductType == EPayProductType.Crystal)
        {
            if (CanFirstPayed(productId))
            {
                mFirstPayed.Add(productId);
                GuiController _controller = GameApp.GameGui.GetUI(EUiPanel.Build);
                if (_controller != null && _controller.mEvent != null)
                {
                    _controller.mEvent();
                }
            }
        }
    }
}
