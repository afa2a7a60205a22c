using System;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app purchase calls of ThridManager: buy a product, list the store's products with their
/// prices, and confirm a paid purchase once the server has granted it, all handed on to the store.
/// </summary>
public static class IAPManager
{
    /// <summary>
    /// The store is ready as soon as the game runs.
    /// </summary>
    public static bool isIAPEnable()
    {
        return true;
    }

    /// <summary>
    /// Buys productId; cb gets (paid, product id, receipt). The payload is the server's order
    /// reference; the store does not keep it.
    /// </summary>
    public static void buy(string productId, string payLoad, Action<bool, string, string> cb)
    {
        Store.Purchase(productId, cb);
    }

    public static Product[] getProductsInfo()
    {
        return Store.Products;
    }

    /// <summary>
    /// Ends a paid purchase, so the store stops handing it out again at start-up.
    /// </summary>
    public static void confirmBuyProduct(string productId)
    {
        Store.Confirm(productId);
    }
}
