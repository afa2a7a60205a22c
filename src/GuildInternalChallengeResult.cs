/*
 * Shows one finished challenge result row and turns three inputs into owner callbacks: a replay
 * button click, and a press on each of two tip areas for the attacker and the defender. Each
 * callback receives the row itself, so the owner reads challengeId, senderId, accepterId or
 * videoId from it.
 */
using UnityEngine;
using System;

public class GuildInternalChallengeResult : MonoBehaviour
{
    public UISprite [] starSprite;
    public UILabel resultPercentLabel;
    public UILabel challengeTimeLabel;
    public UILabel nameLabel1;
    public UISprite flagSprite1;
    public UILabel nameLabel2;
    public UISprite flagSprite2;
    public UIButton replayButton;
    public UILabel tipLevel1;
    public UISprite tipFlag1;
    public UILabel tipName1;
    public UILabel tipAttackWinningPercent1;
    public UILabel tipDefenseWinningPercent1;
    public UILabel tipIntegral1;
    public UILabel tipLevel2;
    public UISprite tipFlag2;
    public UILabel tipName2;
    public UILabel tipAttackWinningPercent2;
    public UILabel tipDefenseWinningPercent2;
    public UILabel tipIntegral2;
    public GameObject attackWin;
    public GameObject attackFailed;
    public UIEventListener tip1Trigger;
    public UIEventListener tip2Trigger;
    [HideInInspector]public int challengeId;
    [HideInInspector]public int senderId;
    [HideInInspector]public int accepterId;
    [HideInInspector]public string videoId;

    /// <summary>
    /// When one of these is left null, its matching input does nothing.
    /// </summary>
    public Action<GuildInternalChallengeResult> replayButtonHandler;
    public Action<GuildInternalChallengeResult> queryAttackerChallengeHandler;
    public Action<GuildInternalChallengeResult> queryDefencerChallengeHandler;
	private void Awake()
	{
        if (null != replayButton)
        {
            replayButton.onClick.Add(
                new EventDelegate(OnClickChallengeReplayButton));
        }

        // The press listener fires on both press-down and release, and the handlers use the bool
        // to tell the two apart.
        if (null != tip1Trigger)
        {
            tip1Trigger.onPress += OnClickQueryAttackerChallengeButton;
        }

        if (null != tip2Trigger)
        {
            tip2Trigger.onPress += OnClickQueryDefencerChallengeButton;
        }
    }

    private void OnClickChallengeReplayButton()
    {
        if (null != replayButtonHandler)
        {
            replayButtonHandler(this);
        }
    }

    private void OnClickQueryAttackerChallengeButton(GameObject go, bool state)
    {
        // Only press-down, where state is true, raises the callback, so a single tap calls the
        // attacker query once rather than twice.
        if (state && null != queryAttackerChallengeHandler)
        {
            queryAttackerChallengeHandler(this);
        }
    }

    private void OnClickQueryDefencerChallengeButton(GameObject go, bool state)
    {
        // The same press-down filter applies to the defender query.
        if (state && null != queryDefencerChallengeHandler)
        {
            queryDefencerChallengeHandler(this);
        }
    }

    /// <summary>
    /// Clears challengeId and all three callbacks. senderId, accepterId and videoId keep their
    /// previous values until the owner assigns new ones.
    /// </summary>
    public void Reset()
    {
        this.challengeId = 0;
        this.queryAttackerChallengeHandler = null;
        this.queryDefencerChallengeHandler = null;
        this.replayButtonHandler = null;
    }
}
