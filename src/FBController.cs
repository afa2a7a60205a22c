/*
 * Wraps the Facebook Unity SDK in static members covering initialization, login, profile and
 * friend loading, sharing, invites and photo uploads. Init must run first, because its completion
 * callback sets isInit, and Login checks that flag. When a session already exists at init, the
 * profile is loaded the same way a fresh login loads it. LoadMeInfo fills the shared mMe player
 * and then chains into LoadFriends, which caches installed friends in mFriends and notifies the
 * friend system; Logout resets both. Most actions that need a session show a one-button
 * "Login_FB_first" window when nobody is logged in.
 */
using UnityEngine;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using LitJson;


public class FBController
{
    /// <summary>
    /// Set only by OnInitComplete; until it is true, Login logs a message and passes an empty
    /// string to its callback.
    /// </summary>
    static bool isInit = false;
    /// <summary>
    /// Reads the SDK's live session state on each access instead of keeping a cached copy.
    /// </summary>
    public static bool isLogin
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    /// <summary>
    /// The page that OpenLikeUrl opens in an external browser.
    /// </summary>
    static string LikeURL = "https://www.facebook.com/YOUR_PAGE_ID";

    /// <summary>
    /// While true, Login does not open another dialog; the login callback resets it to false.
    /// </summary>
    public static bool isConnect = false;

    /// <summary>
    /// Replaced by a new instance on each LoadMeInfo and Logout, so a reference kept from earlier
    /// can go stale.
    /// </summary>
    public static FBPlayer mMe = new FBPlayer();
    /// <summary>
    /// Becomes true once the /me callback has stored name, id and email; the picture may still be
    /// downloading at that point.
    /// </summary>
    public static bool mIsLoadMeOver = false;
    /// <summary>
    /// Assigned only from a successful login's raw result, so it stays empty when the session was
    /// restored during init.
    /// </summary>
    static string userId = string.Empty;
    public static string UserId
    {
        get { return userId; }
    }

    public static void Init()
    {
        Debug.Log("Facebook start init!");
        // OnInitComplete runs once the SDK is ready; OnHideUnity receives game visibility changes.
        FB.Init(OnInitComplete, OnHideUnity, null);
    }

    static void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        isInit = true;
        // Activation runs only after init completes, since the SDK must be ready first.
        InitADS();
        // A restored session skips the dialog: the profile is loaded and the login is reported to
        // GameApp.
        if (FB.IsLoggedIn)
        {
            LoadMeInfo(() =>
                {
                    GameApp.msInstance.FBLogin(false);
                });
        }
    }

    static void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }


    public static void InitADS()
    {
        FB.ActivateApp ();
    }

    /// <summary>
    /// cb receives the user id on success, and an empty string on error, on cancel or before init;
    /// when a dialog is already pending, cb is not called.
    /// </summary>
    public static void Login(Action<string> cb)
    {
        if (isInit)
        {
            Debug.Log("Facebook login!");
            if (!isConnect)
            {
                var perms = new List<string>() { "public_profile", "email", "user_friends" };
                FB.LogInWithReadPermissions(perms, delegate(ILoginResult result)
                {
                    if (result.Error != null)
                    {
                        Debug.LogError("Error Response:\n" + result.Error);
                        cb(string.Empty);
                    }
                    else if (!FB.IsLoggedIn || result.Cancelled)
                    {
                        // Covers both a dialog that was dismissed and one that returned without a
                        // session; the waiting overlay is swapped for the cancel panel.
                        Debug.Log("Login cancelled by Player");

                        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
                        GameApp.GameGui.OpenUI(EUiPanel.FBLoginCancel);

                        cb(string.Empty);
                    }
                    else
                    {
                        Debug.Log("Login was successful!");

                        // The user id is taken from the raw JSON of the login response, parsed
                        // with LitJson.
                        var aToken = JsonMapper.ToObject(result.RawResult);
                        userId = (string)aToken["user_id"];
                        Debug.Log("facebook userId = " + userId);

                        // The profile loads asynchronously, so GameApp.FBLogin fires only after
                        // /me returns, while cb below runs right away.
                        LoadMeInfo(() =>
                            {
                                GameApp.msInstance.FBLogin(false);
                            });


                        // This waiting overlay is the one the cancel path closes.
                        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
                        cb(userId);

                    }
                    // Cleared after every outcome, so a later Login can open a new dialog.
                    isConnect = false;
                });
                // Marks the dialog as pending.
                isConnect = true;
            }
        }
        else
        {
            Debug.Log("please init facebook first!");
            cb(string.Empty);
        }
    }


    /// <summary>
    /// Sends two independent Graph requests whose callbacks can arrive in either order, and both
    /// write into the mMe created here. The /me callback sets mIsLoadMeOver, runs loadBack and then
    /// starts LoadFriends.
    /// </summary>
    public static void LoadMeInfo(Action loadBack = null)
    {
        Debug.Log("LoadMeInfo");
        mMe = new FBPlayer();
        FB.API("/me?fields=name,id,email", HttpMethod.GET, delegate(IGraphResult meresult)
            {
                Debug.Log("Text:" + meresult.RawResult);
                var aDic = Json.Deserialize(meresult.RawResult) as Dictionary<string, object>;
                string aName = (string)aDic["name"];
                string aId = (string)aDic["id"];
                // Email is missing from the response when it is not granted, in which case an
                // empty string is stored.
                string aEmail = aDic.ContainsKey("email") ? (string)aDic["email"] : string.Empty;
                mMe.mFBName = aName;
                mMe.mFBId = aId;
                mMe.mEmail = aEmail;
                mIsLoadMeOver = true;
                if (loadBack != null)
                {
                    loadBack();
                    loadBack = null;
                }
                LoadFriends();
            });
        
        // With redirect=false, the endpoint returns JSON whose data.url holds the image address,
        // not the image bytes.
        FB.API("/me/picture?redirect=false&type=square", HttpMethod.GET, delegate(IGraphResult picresult)
            {
                Debug.Log("Text:" + picresult.RawResult);
                
                var aList = Json.Deserialize(picresult.RawResult) as Dictionary<string, object>;
                var aData = aList["data"] as Dictionary<string,object>;

                mMe.mFBPictureUrl = (string)aData["url"];
                // No callback is passed here, so listeners must set mMe.mLoadPictureDone instead.
                mMe.DownLoadPicture(null);
            });
    }

    /// <summary>
    /// Does nothing when not logged in; otherwise it drops the cached profile and friends so the
    /// next login reloads them.
    /// </summary>
    public static void Logout()
    {
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
            mMe = new FBPlayer();
            mIsLoadMeOver = false;
            mFriends.Clear();
        }
    }

    public static void OpenLikeUrl()
    {
        if (FB.IsLoggedIn)
        {
            isConnect = true;
            Application.OpenURL(LikeURL);
        }
        else
        {
            // Builds the same prompt used by Share and UploadPicture: the "Login_FB_first" key
            // under "Msg" in an XTable.
            XTable aXtable = new XTable();
            aXtable["Msg"] = "Login_FB_first";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, aXtable);
        }
    }

    /// <summary>
    /// Keyed by Facebook user id and filled by LoadFriends.
    /// </summary>
    public static Dictionary<string, FBPlayer> mFriends = new Dictionary<string, FBPlayer>();

    public static void LoadFriends()
    {
        if (!FB.IsLoggedIn)
        {
            return;
        }
        // Once any friend is cached, the list is never fetched again. Logout clears
        // mFriends.
        if(mFriends.Count!=0)
        {
            GameApp.FriendSystem.GetFriends();
            return;
        }
        // installed=true limits results to friends who also use this app; each friend's picture
        // URL is nested under picture.data.url.
        FB.API("/me/friends?installed=true&fields=name,id,picture", HttpMethod.GET, delegate(IGraphResult result)
            {
                Debug.Log("Text:" + result.RawResult);

                var list = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                var data = list["data"] as List<object>;
                
                foreach (var item in data)
                {
                    var dict = item as Dictionary<string, object>;
                    string name = (string)dict["name"];
                    string id = (string)dict["id"];
                    
                    Dictionary<string, object> pic = dict["picture"] as Dictionary<string, object>;
                    Dictionary<string, object> detail = pic["data"] as Dictionary<string, object>;
                    string url = (string)detail["url"];
                    
                    FBPlayer aPlayer = new FBPlayer(id, name, url, string.Empty);
                    // When an id appears twice, the first entry is kept.
                    if (!mFriends.ContainsKey(aPlayer.mFBId))
                    {
                        mFriends.Add(aPlayer.mFBId, aPlayer);
                    }
                }
                
                GameApp.FriendSystem.GetFriends();
            });
    }

    /// <summary>
    /// Holds the callback for the pending share, which is invoked once and then cleared; a second
    /// Share call replaces it.
    /// </summary>
    public static Action<bool> mActionShare = null;

    public static void Share(string title, string content, string caption, string picture, Action<bool> action)
    {
        if (FB.IsLoggedIn)
        {
            mActionShare = action;
            Debug.Log("Share : " + title + " _ " + content + " _ " + caption + " _ " + picture);
            isConnect = true;
            // Any completed dialog adds one ShareFB task point and passes true to the stored
            // action. picture must be an absolute URI string for the Uri constructor to accept it.
            FB.FeedShare(string.Empty, new Uri("http://monstercastle.example"), title, caption, content, new Uri(picture), string.Empty, delegate(IShareResult result)
                {
                    GameApp.TaskSystem.AddPoint(ETaskType.ShareFB, 0, 1);
                    if (mActionShare != null)
                    {
                        mActionShare(true);
                        mActionShare = null;
                    }
                });
        }
        else
        {
            XTable aXtable = new XTable();
            aXtable["Msg"] = "Login_FB_first";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, aXtable);
        }
    }

    /// <summary>
    /// Does not check login state before opening the request dialog.
    /// </summary>
    public static void Invite(Action action)
    {
        string aContent = Localization.Get("InviteContent");

        List<object> aFilter = new List<object>();
        aFilter.Add("app_non_users");
        // The "app_non_users" filter offers only people who do not use the app, with at most 10
        // recipients per request.
        FB.AppRequest(aContent, null, aFilter, null, 10, string.Empty, Localization.Get("InviteTittle"), delegate(IAppRequestResult result)
        {
            Debug.Log(result.RawResult);
            if (action != null)
                action();
            // The task point is added on every callback, whatever the result.
            GameApp.TaskSystem.AddPoint(ETaskType.IviteFriend, 0, 1);
        });
    }

    /// <summary>
    /// Posts the fixed value "10" as the score parameter; the response is only logged.
    /// </summary>
    public static void UploadScore()
    {
        Dictionary<string, string> aDic = new Dictionary<string, string>();
        aDic.Add("score", "10");
        FB.API("/me/scores", HttpMethod.POST, delegate(IGraphResult result)
        {
            Debug.Log("UploadScore Result:" + result.RawResult);
        }, aDic);
    }

    /// <summary>
    /// The response is only logged and never parsed.
    /// </summary>
    public static void GetFriendsScore()
    {
        FB.API("/me/friends?fields=name,id,picture", HttpMethod.GET, delegate(IGraphResult result)
        {
            Debug.Log("Text:" + result.RawResult);
        });
    }

    public static void GetFriendsPircture()
    {
    }

    /// <summary>
    /// Encodes the texture as PNG and posts it as multipart "image" with a "link" field to
    /// me/photos. Success here means Error is null.
    /// </summary>
    public static void UploadPicture(Texture2D texture, string picName)
    {
        if (FB.IsLoggedIn)
        {
            
            var wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", texture.EncodeToPNG(), picName);
            wwwForm.AddField("link", "http://monstercastle.example");
            
            Debug.Log("trying to post screenshot");
            FB.API("me/photos", HttpMethod.POST, delegate(IGraphResult result)
               {
                    Debug.Log("Error:" + result.Error);
                    Debug.Log("Text:" + result.RawResult);
                    if (result.Error == null)
                    {
                        GameApp.GameGui.AddTips(ETipsType.UploadPhotoSuccess);
                    }
                    else
                    {
                        GameApp.GameGui.AddTips(ETipsType.UploadPhotoFaile);
                    }
               }, wwwForm);
        }
        else
        {
            XTable aXtable = new XTable();
            aXtable["Msg"] = "Login_FB_first";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, aXtable);
        }
    }

    /// <summary>
    /// Does the same as UploadPicture, but takes bytes that are already encoded and reports through
    /// OnUpdateImageToFBDone.
    /// </summary>
    public static void UploadImage(byte[] rawImage, string name)
    {
        Debug.Log("UploadImage");
        if (FB.IsLoggedIn)
        {
            var wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", rawImage, name);
            wwwForm.AddField("link", "http://monstercastle.example");

            Debug.Log("trying to post screenshot");
            FB.API("me/photos", HttpMethod.POST, OnUpdateImageToFBDone, wwwForm);
        }
        else
        {
            Debug.Log("Login");
            XTable aXtable = new XTable();
            aXtable["Msg"] = "Login_FB_first";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, aXtable);
        }
    }

    /// <summary>
    /// Counts both a null and an empty error as success.
    /// </summary>
    private static void OnUpdateImageToFBDone(IResult result)
    {
        Debug.Log("Upload image to fb done.");
        if (string.IsNullOrEmpty(result.Error))
        {
            GameApp.GameGui.AddTips(ETipsType.UploadPhotoSuccess);
        }
        else
        {
            GameApp.GameGui.AddTips(ETipsType.UploadPhotoFaile);
        }
    }
}

/// <summary>
/// Holds one user's id, name, email, picture URL and downloaded texture.
/// </summary>
public class FBPlayer
{
    public string mFBId;
    public string mFBName;
    public string mEmail;
    public string mFBPictureUrl;
    public Texture2D mFBPicture;

    /// <summary>
    /// Runs after each picture download, after the per-call action.
    /// </summary>
    public Action mLoadPictureDone;

    public FBPlayer()
    {
    }

    public FBPlayer(string id, string name, string pUrl, string email)
    {
        mFBId = id;
        mFBName = name;
        mFBPictureUrl = pUrl;
        mEmail = email;
    }

    /// <summary>
    /// Downloads from mFBPictureUrl through GameApp.msInstance.DownLoadImg, stores the texture,
    /// then calls action and then mLoadPictureDone, either of which may be null.
    /// </summary>
    public void DownLoadPicture(Action<Texture2D> action)
    {
        Debug.Log(mFBPictureUrl);
        GameApp.msInstance.DownLoadImg(mFBPictureUrl, (texture, obj) =>
             {
                Debug.Log(mFBPictureUrl + "　　　　　ok");
                 mFBPicture = texture;
                 if (action != null)
                     action(mFBPicture);
                 if (mLoadPictureDone != null)
                 {
                     mLoadPictureDone();
                 }
             }, 56, 56);
    }
}
