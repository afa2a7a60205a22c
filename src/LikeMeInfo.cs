/*
 * Like button that hides itself at Start when CommonSettings.IsOpenShare is off. When FBController
 * reports a login, a click opens the like page, grants the crystal reward locally, records the
 * action and marks the town as liked. It then hides itself and sends the server a Like request
 * carrying the same amount and a resource checksum. Without a login it instead opens a one-button
 * window showing Login_FB_first.
 */
using UnityEngine;
using SprotoType;
using System.Collections.Generic;
using static SprotoType.common;

public class LikeMeInfo : MonoBehaviour {

    /// <summary>
    /// 水晶数目
    /// </summary>
    public UILabel CrystalNumber;

    /// <summary>
    /// 赞按钮
    /// </summary>
    public UIButton ButtonLike;

	// Use this for initialization
	void Start () {
        ButtonLike.onClick.Add(new EventDelegate(OnclicLike));
        if (!CommonSettings.IsOpenShare)
        {
            gameObject.SetActive(false);
        }
	}

    void OnclicLike()
    {
        if ( FBController.isLogin )
        {
            FBController.OpenLikeUrl();
            // The same crystal value is added locally and sent in the gift, so both sides see one
            // amount.
            int crystal = GameWorld.GetFBLikeCrystal();
            GameApp.GameWorld.PlayerTown.AddResources( ECurrencyType.Crystal, crystal, true, "facebook_like");
            GameApp.GameWorld.AddRecordAction(ERecordAction.LikeFB);
            GameApp.GameWorld.PlayerTown.mIsLike = true;
            gameObject.SetActive(false);

            SprotoType.Like.request mSendMSG = new SprotoType.Like.request();
            List<GiftReward> giftList = new List<GiftReward>();
            var nodegift = new GiftReward();
            nodegift.type = 2;
            nodegift.amount = crystal;
            giftList.Add(nodegift);
            mSendMSG.gifts = giftList;
            // The checksum is generated after AddResources, so it covers the balance including the
            // new crystals.
            mSendMSG.checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum();
            GameApp.SendToServer(mSendMSG, Protocol.Like.Tag);
        }
        else
        {
            XTable UIParam = new XTable();
            UIParam["Msg"] = "Login_FB_first";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, UIParam);
            return; 
        }
    }

}
