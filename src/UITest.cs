/*
 * MonoBehaviour whose public methods drive each platform service by hand: Google Play sign-in,
 * leaderboards and achievements, store purchases, Facebook, reward ads and loading the splash
 * level. It uses fixed product, leaderboard and achievement ids and mostly just logs the results.
 * initGooglePlay must run before gpLogin and the leaderboard and achievement methods. The IAP
 * calls act only once IAPManager reports the store enabled.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using zalsatra;

public class UITest : MonoBehaviour
{
    /// <summary>
    /// Static, so once initGooglePlay has run it stays set for every instance.
    /// </summary>
    static GooglePlayGameController googlePlayController;
    static GooglePlayGameController.LoginDelegate gpLoginDelegate;
    static IAPController.IAPResultDelegate iapResultDelegate;
    static IAPController.IAPResultDelegate recoverResultDelegate;
    static System.Action<string> fbLoginDelegate;
    static ADController.adDelegate adDelegate;
    #region monodevelop
    void Start()
    {
    }

    #endregion

    #region GP

    public void initGooglePlay()
    {
        googlePlayController = new GooglePlayGameController();
        googlePlayController.init();
    }

    public void gpLogin()
    {
        if (googlePlayController == null)
        {
            Debug.Log("please init googleplay first!");
            return;
        }

        // Only logs the returned player id; nothing else in this class reads it.
        googlePlayController.login((id) =>
        {
            Debug.Log("playerId id = " + id);
        });
    }

    #endregion GP

    #region iap

    public void initIAP()
    {
        IAPController iap = new IAPController();
        iap.init((result, id, data) =>
        {
            Debug.Log("result = " + result);
            Debug.Log("id = " + id);
            Debug.Log("data = " + data);

            // Successful results are confirmed at once with the returned product id; failures are
            // only logged.
            if (result)
            {
                IAPManager.confirmBuyProduct(id);
            }

        });
    }

    public void buyItem()
    {
        if (IAPManager.isIAPEnable())
        {
            string productId = string.Empty;
            productId = "cry_gp_99";
            // Buys the fixed product with an empty payload and only logs the result; confirming it
            // is left to confirmBuyProduct or the init callback.
            IAPManager.buy(productId, string.Empty, (result, id, data) =>
            {
                Debug.Log("result = " + result);
                Debug.Log("id = " + id);
                Debug.Log("data = " + data);
                if (result)
                {
                }
            });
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
            Product[] ps = IAPManager.getProductsInfo();
            foreach (var p in ps)
            {
                Debug.Log("product = " + p.ToString());
            }
        }
        else
        {
            Debug.Log("IAP not ready!");
        }
    }

    public void confirmBuyProduct()
    {
        if (IAPManager.isIAPEnable())
        {
            string product_id = string.Empty;
            product_id = "cry_gp_99";
            // Confirms the same fixed product id that buyItem buys.
            IAPManager.confirmBuyProduct(product_id);
        }
        else
        {
            Debug.Log("IAP not ready!");
        }
    }

    #endregion

    #region facebook
    public void initFaceBook()
    {
        FBController.Init();
    }

    public void facebookLogin()
    {
        FBController.Login((id) =>
        {
        });
    }

    public void facebookFriend()
    {
        FBController.LoadFriends();
    }

    #endregion

    #region LeaderBoard / Achievement

    public void showLeaderBoards()
    {
        googlePlayController.showLeaderboard("LEADERBOARD_ID");
    }

    public void showAchievements()
    {
        googlePlayController.showAchievements();
    }

    public void unlockAchievements()
    {
        googlePlayController.unlockAchievement("ACHIEVEMENT_ID", 1000);
    }

    public void submitLeaderboardScore()
    {
        googlePlayController.submitLeaderboardScore("LEADERBOARD_ID", 100);
    }

    #endregion

    #region - - -
    public void initAD()
    {
        ADController.init();
    }

    public void showAD()
    {
        Debug.Log("ad isReady = " + ADController.isReady());
        // Shows the reward ad placement ad1 and logs its result; isReady is logged first but does
        // not gate the call.
        ADController.showRewardAd("ad1", (result) =>
        {
            Debug.Log("ad play result = " + result);
        });
    }
    #endregion

    public void enterGame()
    {
        // Leaves this test scene by loading the splash level by its path.
        Application.LoadLevel("Levels/Splash");
    }
}
