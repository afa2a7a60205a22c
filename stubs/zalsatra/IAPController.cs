// Stands in for the SDK wrapper's IAPController (in-app purchase): init hands the purchases that
// the store (stubs/Purchasing) holds paid but unconfirmed to the given delegate. The store answers
// unpaid unless a test set a purchase.
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace zalsatra
{
    public class IAPController
    {
        public delegate void IAPResultDelegate(bool result, string id, string data);

        public void init(IAPResultDelegate cb)
        {
            foreach (KeyValuePair<string, string> purchase in Store.Pending)
            {
                cb(true, purchase.Key, purchase.Value);
            }
        }
    }
}
