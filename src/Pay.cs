/*
 * Drives in-app purchases for a MonoBehaviour. The main path is: CreatePayOrder asks the server
 * for an order and remembers the template id, OnCreatePayOrder passes that product id and the
 * server payload to ThridManager.buyItem, the store result returns through OnPayResult (registered
 * in Start), which forwards the receipt, and OnPayProduct acts on the server's verdict code. The
 * other callbacks query crystals with CrystalQuery, and ReceiveGetCrystal retries every 3 seconds
 * while none arrive. WindowProductback gets Result 0 on failure, 1 when crystals arrive and 2 for
 * a verified purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using SprotoType;
using System;

public class Pay : MonoBehaviour
{
    public PayTemplate PurchaseProduct;
    bool mIsSupposePurchase = false;
    public bool mIsReceivePayCheck = false;
    string mPublishKey = "YOUR_PUBLIC_KEY";
    
    /// <summary>
    /// OnPayResult only receives store results after this component's Start has run.
    /// </summary>
    void Start()
    {
        ThridManager.Ins.onPayResult = this.OnPayResult;
    }
    
    public void PurchaseIMC()
    {
        GameApp.GameWorld.mIsPaying = true;
        Debug.Log("PurchaseIMC id:" + PurchaseProduct.ProductId);
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);

    }
    private void PurchaseCallBack(int code)
    {
        if (code == 0)
        {
            GameApp.ActivitiesSystem.PurchaseComplete(PurchaseProduct);

            StartCoroutine(CheckCrystalQuery(0));
            // The price text is split on the currency codes and spaces are removed. Example: "4.99
            // USD" becomes "4.99".
            string _currencyprice = PurchaseProduct.Price.Split(new string[] { "USD", "KRW" }, StringSplitOptions.RemoveEmptyEntries)[0].Replace(" ", string.Empty);
            float _price = 0;
            if (float.TryParse(_currencyprice, out _price))
            {
            }
            else
            {
                Debug.LogError("Parse price failed:" + _currencyprice);
            }
        }
        else
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            XTable _table = new XTable();
            _table["Result"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback,_table);
        }
    }

    /// <summary>
    /// A positive amount closes the waiting panel, credits crystals and shows Result 1. Zero or
    /// less schedules another query in 3 seconds, so polling continues until the server reports
    /// crystals.
    /// </summary>
    public void ReceiveGetCrystal(int number)
    {
        if (number > 0)
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Crystal, number, true,"IAP");
            XTable _table = new XTable();
            _table["Result"] = 1;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback, _table);
        }
        else
        {
            StartCoroutine(CheckCrystalQuery(3));
        }
    }
    /// <summary>
    /// Coroutine that waits the given seconds, then sends the crystal query. The reply arrives
    /// later through ReceiveGetCrystal.
    /// </summary>
    public IEnumerator CheckCrystalQuery(int time)
    {
        yield return new WaitForSeconds(time);
        GameApp.SendToServer(null, (int)Protocol.CrystalQuery.Tag);
    }

    public void PurchaseMSDK()
    {
        GameApp.GameWorld.mIsPaying = true;
        Debug.Log("PurchaseMSDK id:" + PurchaseProduct.ProductId);
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);

    }

    void PurchaseMsdkCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            GameApp.ActivitiesSystem.PurchaseComplete(PurchaseProduct);

            StartCoroutine(CheckCrystalQuery(0));
        }
        else
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            XTable _table = new XTable();
            _table["Result"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback,_table);
        }
    }

    public void CreatePayOrder(int paytemplate_id)
    {
        GameApp.SendToServer(new SprotoType.CreatePayOrder.request { product_id = paytemplate_id + "" }, Protocol.CreatePayOrder.Tag);
        // OnCreatePayOrder reads this stored id. A second order sent before the response replaces
        // it, so the response is matched to the later id.
        m_pre_paytemplate_id = paytemplate_id;
    }
    public void OnCreatePayOrder(Sproto.SprotoTypeBase body)
    {
        SprotoType.CreatePayOrder.response response = (SprotoType.CreatePayOrder.response)body;
        ThridManager.Ins.buyItem(PayTemplate.GetTemplate(m_pre_paytemplate_id).ProductId,response.payload);
    }

    private int m_pre_paytemplate_id;
    /// <summary>
    /// On success the store receipt is sent with the template id as a string. On failure only
    /// HasPurchase is cleared.
    /// </summary>
    void OnPayResult(bool result,int paytemplate_id, string data)
    {
        if (result)
        {
            GameApp.SendToServer(new SprotoType.PayProduct.request { product_id = paytemplate_id + "",
                                                                     receipt = data
            }, Protocol.PayProduct.Tag);
        }
        else
        {
            ThridManager.Ins.HasPurchase = false;
        }

    }
    public void OnPayProduct(Sproto.SprotoTypeBase body)
    {
        SprotoType.PayProduct.response response = (SprotoType.PayProduct.response)body;
        if (response.code == 0)
        {
            // The server returns the template id as a string, which int.Parse converts back. A
            // non-numeric value throws.
            PayTemplate entity = PayTemplate.GetTemplate(int.Parse(response.product_id));
            ThridManager.Ins.confirmBuyProduct(entity.ProductId);

            GameApp.ActivitiesSystem.PurchaseComplete(entity);
            MonthCardManager.Ins.OnPruchase(entity);
            XTable _table = new XTable();
            _table["Result"] = 2;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback, _table);
            ThridManager.Ins.HasPurchase = false;
        }
        else if (response.code == 1)
        {
            Debug.Log("OnPayProduct : 重复订单");
            PayTemplate entity = PayTemplate.GetTemplate(int.Parse(response.product_id));
            ThridManager.Ins.confirmBuyProduct(entity.ProductId);
            ThridManager.Ins.HasPurchase = false;
        }
        else
        {
            if (response.code == 2)
            {
                Debug.Log("OnPayProduct : 校验失败");
            }
            else if (response.code == -1)
            {
                Debug.Log("OnPayProduct : token过期");
            }
            else if (response.code == -2)
            {
                Debug.Log("OnPayProduct : 没有透参");
            }
            XTable _table = new XTable();
            _table["Result"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback, _table);
        }
    }
}
