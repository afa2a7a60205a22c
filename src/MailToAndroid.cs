using UnityEngine;

/// <summary>
/// On the guild member menu's inform button: a click opens the device's mail app with a new mail
/// naming the member (id and name), to report the player.
/// </summary>
public class MailToAndroid : MonoBehaviour
{
    private string mPlayerId = string.Empty;
    private string mPlayerName = string.Empty;

    public void SetAttribute(string playerId, string playerName)
    {
        mPlayerId = playerId;
        mPlayerName = playerName;
    }

    void OnClick()
    {
        string subject = System.Uri.EscapeDataString(mPlayerName + " (" + mPlayerId + ")");
        Application.OpenURL("mailto:?subject=" + subject);
    }
}
