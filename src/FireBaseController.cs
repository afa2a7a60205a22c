using System;
using UnityEngine;

/// <summary>
/// The push messaging component on the GameApp object. The push service hands it the device token
/// (OnTokenReceived, by message to this object); the token is kept in PlayerPrefs as
/// "firebase_token", where ThridManager.InitPush and the login read it, and passed to onGetToken.
/// </summary>
public class FireBaseController : MonoBehaviour
{
    private Action<string> mOnGetToken;

    public Action<string> onGetToken
    {
        set { mOnGetToken = value; }
    }

    void OnTokenReceived(string token)
    {
        PlayerPrefs.SetString("firebase_token", token);
        if (mOnGetToken != null)
        {
            mOnGetToken(token);
        }
    }
}
