/*
 * Lazily created singleton that wraps the platform services: Google Play sign-in, achievements and
 * leaderboards through one static GooglePlayGameController, in-app purchases through IAPController
 * and IAPManager, and push-token binding on the server. initGooglePlay must run before the login,
 * achievement and leaderboard calls, because they all use that controller. Purchase results flow
 * through the shared onPayResult callback, which receives the product's TemplateID from
 * PayTemplate.ProductIdDic. HasPurchase, Purchasing and IsInitPayment keep the purchase state
 * between calls.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Facebook.Unity;
using zalsatra;

public class ThridManager
{
    private static ThridManager s_ins = null;
    /// <summary>
    /// Static, so every instance shares it; it stays null until initGooglePlay runs.
    /// </summary>
    private static GooglePlayGameController googlePlayController;
    public bool Purchasing;
    public bool IsInitPayment = false;
    public bool HasPurchase = false;
    public Action<bool, int, string> onPayResult = null;

    public ThridManager()
    {
    }

    public static ThridManager Ins
    {
        get
        {
            if (s_ins == null)
            {
                s_ins = new ThridManager();
            }

            return s_ins;
        }
    }

    #region Google Play

    public void initGooglePlay()
    {
        Debug.Log("initGooglePlay");
        googlePlayController = new GooglePlayGameController();
        googlePlayController.init();
    }

    public void GPLogin(Action<string> cb)
    {
        if (googlePlayController == null)
        {
            Debug.Log("please init googleplay first!");
            // The callback still fires, with an empty id, so the caller's flow always continues.
            cb(string.Empty);
            return;
        }

        googlePlayController.login((id) =>
        {
            Debug.Log("playerId id = " + id);
            cb(id);
        });

        // Set as soon as login is started, before the callback reports an id.
        GPGSController.isConnect = true;
    }

    public void GPLogout()
    {
        googlePlayController.logout();
    }

    public bool GPIsLogin
    {
        get { return googlePlayController.isLoggedIn(); }
    }

    #endregion

    #region Game Center

    /// <summary>
    /// Goes through the same Google Play controller as GPLogin, with the same init check and
    /// isConnect flag.
    /// </summary>
    public void GCLogin(Action<string> cb)
    {
        if (googlePlayController == null)
        {
            Debug.Log("please init googleplay first!");
            cb(string.Empty);
            return;
        }

        googlePlayController.login((id) =>
        {
            Debug.Log("playerId id = " + id);
            cb(id);
        });

        GPGSController.isConnect = true;
    }

    public void GCLogout()
    {
        googlePlayController.logout();
    }

    public bool GCIsLogin
    {
        // Always reports not logged in.
        get { return false; }
    }

    #endregion

    #region Achievement

    public void ShowAchivement()
    {
        googlePlayController.showAchievements();
    }

    public void UnlockAchivement(string key)
    {
        googlePlayController.unlockAchievement(key, 1000);
    }

    #endregion

    #region LeaderBoard

    public void ShowLeaderbord(string id)
    {
        googlePlayController.showLeaderboard(id);
    }

    public void UpdateLeaderbordScore(string id, int score)
    {
        googlePlayController.submitLeaderboardScore(id, score);
    }

    #endregion

    #region IAP

    public void initIAP()
    {
        IAPController iap = new IAPController();
        IsInitPayment = false;
        // For each store result, the callback forwards it to onPayResult, then refreshes the local
        // prices, and only then marks payment as initialised.
        iap.init((result, id, data) =>
        {
            Debug.Log("result = " + result);
            if (result)
            {
                Debug.Log("id = " + id);
                Debug.Log("data = " + data);
            }

            HasPurchase = true;
            // id must be a key of PayTemplate.ProductIdDic; its TemplateID is what onPayResult
            // receives.
            onPayResult(result, PayTemplate.ProductIdDic[id].TemplateID, data);
            getProductsInfo();
            IsInitPayment = true;
        });
    }

    public void buyItem(string productId, string payLoad)
    {
        // A purchase may start when the store reports itself enabled or after the init callback
        // has run.
        if (IAPManager.isIAPEnable() || IsInitPayment)
        {
            // While HasPurchase is set, a new buy is refused and the product-back window opens
            // with Result 0 instead.
            if (!HasPurchase)
            {
                HasPurchase = true;
                Purchasing = true;
                IAPManager.buy(productId, payLoad, (result, id, data) =>
                {
                    Debug.Log("result = " + result);
                    if (result)
                    {
                        Debug.Log("id = " + id);
                        Debug.Log("data = " + data);
                    }

                    onPayResult(result, PayTemplate.ProductIdDic[id].TemplateID, data);
                });
            }
            else
            {
                Debug.Log("is purchasing!!");
                XTable XTable = new XTable();
                XTable["Result"] = 0;
                GameApp.GameGui.OpenUI(EUiPanel.WindowProductback, XTable);
            }
        }
        else
        {
            Debug.Log("IAP not ready!");
        }
    }

    public void getProductsInfo()
    {
        if (IAPManager.isIAPEnable())
        {
            Product[] products = IAPManager.getProductsInfo();
            foreach (var product in products)
            {
                // Stores each store product's localized price string under its product id.
                PayTemplate.SetPriceLocal(product.definition.id, product.metadata.localizedPriceString);
            }
        }
        else
        {
            Debug.Log("IAP not ready!");
        }
    }

    public void confirmBuyProduct(string product_id)
    {
        if (IAPManager.isIAPEnable())
        {
            IAPManager.confirmBuyProduct(product_id);
        }
        else
        {
            Debug.Log("IAP not ready!");
        }
    }

    #endregion

    #region Push

    /// <summary>
    /// 初始化推送服务
    /// </summary>
    public void InitPush()
    {
        // A token already saved under firebase_token is sent at once; otherwise, on the
        // Self_Android channel only, sending waits for the FireBaseController token callback.
        if (PlayerPrefs.HasKey("firebase_token"))
        {
            string token = PlayerPrefs.GetString("firebase_token");
            SendPush(token);
        }
        else if (CommonSettings.ServerType == EChannelType.Self_Android)
        {
            GameApp.FireBaseController.onGetToken = (token) => { SendPush(token); };
        }
    }

    private void SendPush(string token)
    {
        #region 如果是游戏内设置打开绑定推送服务
        // An IsOpenPush of 0 binds this device token; both branches send the channel's numeric
        // ServerType as the platform string.
        if (LocalSaved.Instance.IsOpenPush == 0)
        {
            GameApp.SendToServer(
            new SprotoType.PushBind.request
            {
                device_addr = token,
                platform = ((int)CommonSettings.ServerType).ToString()
            },
            Protocol.PushBind.Tag);
        }
        else
        {
            //如果是退出则发个送空的device_addr通知服务端注销绑定
            GameApp.SendToServer(
            new SprotoType.PushBind.request
            {
                device_addr = string.Empty,
                platform = ((int)CommonSettings.ServerType).ToString()
            },
            Protocol.PushBind.Tag);
        }
        #endregion
    }
    #endregion
}
