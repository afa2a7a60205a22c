/*
 * Shows one incoming challenge row and hands a tap on its accept button to whatever callback the
 * owner assigns. The row passes itself, so the owner reads senderId and challengeId from it.
 */
using UnityEngine;
using System;

/// <summary>
/// Guild internal challenge item.
/// </summary>
public class GuildInternalChallengeItem : MonoBehaviour
{
    public UIButton acceptChallengeButton;
    public UIButton acceptChallengeDisableButton;
    public UILabel senderLevelLabel;
    public UILabel senderNameLabel;
    public UISprite senderFlagSprite;
    public UILabel challengeTime;
    [HideInInspector]public int senderId;
    [HideInInspector]public int challengeId;
    public Action<GuildInternalChallengeItem> acceptButtonClickHandler;

	/// <summary>
	/// The click is wired once here; with no accept button assigned, the row never raises the
	/// callback.
	/// </summary>
	private void Awake()
	{
	    if (null != acceptChallengeButton)
	    {
	        acceptChallengeButton.onClick.Add(
                new EventDelegate(OnClickAcceptChallengeButton));
	    }
	}

    private void OnClickAcceptChallengeButton()
    {
        if (null != acceptButtonClickHandler)
        {
            acceptButtonClickHandler(this);
        }
    }

    /// <summary>
    /// Clears the ids and the callback so a reused row cannot report old ids to a previous owner;
    /// labels keep their text.
    /// </summary>
    public void Reset()
    {
        this.senderId = 0;
        this.challengeId = 0;
        this.acceptButtonClickHandler = null;
    }
}
