/*
 * Shows one friend in a ranking list and handles that row's visit, heart get and give, and battle
 * buttons. InitKid fills the labels and shows or hides each button depending on whether the row is
 * the local player and on the friend's flags. It also stores the RankFriendKid that the click
 * handlers and the icon callback read later. While the row is enabled it listens for downloaded
 * icons and applies the one whose friend id matches. The give and battle handlers call
 * SendMessageUpwards so that a parent object can refresh its counters.
 */
using UnityEngine;

public class RankFriendKidInfo : MonoBehaviour
{
    public UILabel Rank;
    public UILabel FBName;
    public UILabel PlayerName;
    public UILabel Medal;
    public UITexture Face;
    public UILabel Level;
    public UIButton ButtonVisit;
    public UIButton BottonGet;
    public UIButton ButtonGive;
    private RankFriendKid mKid;
    public UISprite MedalDan;
    public UIButton ButtonBattle;

    private void Start() 
    {
        if (ButtonVisit != null)
        {
            ButtonVisit.onClick.Add(new EventDelegate(this.OnclickVisit));
        }
        if (BottonGet != null)
        {
            BottonGet.onClick.Add(new EventDelegate(this.OnclickGet));
        }
        if (ButtonGive != null)
        {
            ButtonGive.onClick.Add(new EventDelegate(this.OnclickGive));
        }
        if (ButtonBattle != null)
        {
            ButtonBattle.onClick.Add(new EventDelegate(this.OnclickBattle));
        }
    }

    private void OnEnable()
    {
        // Subscribed only while enabled and removed again in OnDisable, so a hidden row receives
        // no icon events.
        GlobalEvent.IconDownloaded += SetIcon;
    }

    private void OnDisable()
    {
        GlobalEvent.IconDownloaded -= SetIcon;
    }

    private void SetIcon(Texture2D texture, string frdID)
    {
        // Only the icon for this row's friend id is applied; downloads for other friends are
        // ignored.
        if (mKid.mFrdID == frdID)
        {
            Face.mainTexture = texture;
        }
    }

    public void InitKid(RankFriendKid kid)
    {
        Rank.text = kid.mRank + string.Empty;
        FBName.text = kid.mName;
        PlayerName.text = kid.mPlayerName;
        Medal.text = kid.mMedal + string.Empty;
        MedalDan.atlas = GameGui.NGUIBig2;
        MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(kid.mMedal);
        if (kid.mFace != null)
        {
            Face.mainTexture = kid.mFace;
        }
        // When CommonSettings.IsKakaoChannel is set, the face is assigned even if mFace is null.
        if (CommonSettings.IsKakaoChannel)
        {
            Face.mainTexture = kid.mFace;
        }
        bool isMe = kid.mPlayerId == GameApp.GameWorld.PlayerTown.PlayerId;
        // Adds a callback so that a picture loaded later updates this row; each InitKid call with
        // the same kid adds one more handler.
        kid.mActionLoadPicture += () => { Face.mainTexture = kid.mFace; };
        Level.text = kid.mLevel + string.Empty;
        if (ButtonVisit != null)
        {
            ButtonVisit.gameObject.SetActive(!isMe);
        }
        if (ButtonGive != null)
        {
            // Give and get appear only for other players who have the matching flag. Battle hides
            // for the local player and for friends already attacked.
            ButtonGive.gameObject.SetActive(kid.mIsGive && !isMe);
        }
        if (BottonGet != null)
        {
            BottonGet.gameObject.SetActive(kid.mIsGet && !isMe);
        }
        if (ButtonBattle != null)
        {
            ButtonBattle.gameObject.SetActive(!isMe && !kid.attacked);
        }
        mKid = kid;
        // Runs after mKid is stored because UpdateHeartButton reads it. It sets the get button
        // from mIsGet alone, so it overrides the isMe check made just above.
        this.UpdateHeartButton();
    }

    public void UpdateHeartButton()
    {
        if (BottonGet != null)
        {
            BottonGet.gameObject.SetActive(mKid.mIsGet);
        }
    }
    private void OnclickVisit()
    {
        XTable data = new XTable();
        data["BattleType"] = 11;
        data["PlayerId"] = mKid.mPlayerId;
        data["VisitType"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, data);
    }

    private void OnclickGet()
    {
        // The flag is cleared before the request, so the button hides at once and the row no
        // longer reports a heart to collect.
        mKid.mIsGet = false;
        GameApp.FriendSystem.GetHeart(mKid.mFBId);
        BottonGet.gameObject.SetActive(mKid.mIsGet);
    }

    private void OnclickGive()
    {
        mKid.mIsGive = false;
        GameApp.FriendSystem.GiveHeart(mKid.mFBId);
        ButtonGive.gameObject.SetActive(mKid.mIsGive);
        // Counts the give locally, then asks parent objects to refresh their give count;
        // DontRequireReceiver avoids an error when no parent handles the message.
        GameApp.GameWorld.PlayerTown.DailyGivedCount++;
        SendMessageUpwards("RefreshGiveCount", SendMessageOptions.DontRequireReceiver);
    }

    private void OnclickBattle()
    {
        // Sends the attack request, then opens the Curtain panel with the AttackFriend battle type
        // for this friend.
        GameApp.FriendSystem.AttackFriend(mKid.mPlayerId);
        SendMessageUpwards("RefreshBattleCount", SendMessageOptions.DontRequireReceiver);
        XTable data = new XTable();
        data["BattleType"] = (int)EBattleType.AttackFriend;
        data["PlayerId"] = mKid.mPlayerId;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, data);
    }
}
