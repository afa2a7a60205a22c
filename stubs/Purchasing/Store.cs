// Stands in for the app store behind UnityEngine.Purchasing. Every purchase answers unpaid; only a
// test's own call (SetPurchase) lets the next purchase of one product be paid. A paid purchase
// stays pending until it is confirmed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static readonly List<Product> products = new List<Product>();
        static readonly Dictionary<string, string> granted = new Dictionary<string, string>();
        static readonly Dictionary<string, string> pending = new Dictionary<string, string>();

        /// <summary>The products the store lists (those a test added).</summary>
        public static Product[] Products
        {
            get { return products.ToArray(); }
        }

        /// <summary>Paid purchases not confirmed yet: product id and receipt.</summary>
        public static KeyValuePair<string, string>[] Pending
        {
            get { return new List<KeyValuePair<string, string>>(pending).ToArray(); }
        }

        /// <summary>For tests: lists a product.</summary>
        public static void AddProduct(string productId, string localizedPriceString)
        {
            products.Add(new Product(productId, localizedPriceString));
        }

        /// <summary>For tests only: the next purchase of productId is paid with this receipt.</summary>
        public static void SetPurchase(string productId, string receipt)
        {
            granted[productId] = receipt;
        }

        /// <summary>
        /// Answers done(paid, productId, receipt): unpaid with an empty receipt unless a test set
        /// this purchase.
        /// </summary>
        public static void Purchase(string productId, Action<bool, string, string> done)
        {
            string receipt;
            if (granted.TryGetValue(productId, out receipt))
            {
                granted.Remove(productId);
                pending[productId] = receipt;
                done(true, productId, receipt);
            }
            else
            {
                done(false, productId, string.Empty);
            }
        }

        public static void Confirm(string productId)
        {
            pending.Remove(productId);
        }
    }
}
