/*
 * Shows one row of a guild challenge ranking and passes a click on abourtButton to abourtHandler,
 * handing over the row itself so the listener can read its playerId. Reset clears both the id and
 * the handler so the row can be filled again. If abourtButton is unassigned, Awake adds no
 * listener and the row never raises the handler.
 */
using UnityEngine;

public class GuildMemberChallengeRankInfo : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel levelLabel;
    public UISprite countryFlagSprite;
    public UISprite directionIconSprite;
    public UILabel nameLabel;
    public UILabel battleNumLabel;
    public UILabel attackPercentLabel;
    public UILabel defencePercentLabel;
    public UILabel battlePointLabel;
    public UIButton abourtButton;
    [HideInInspector]
    public int playerId;
    public System.Action<GuildMemberChallengeRankInfo> abourtHandler;  // 放弃挑战的回调

    private Transform m_cachedTransform;

    #region public methods

    public Transform CachedTransform
    {
        get
        {
            // Looks up the transform on first access only, and later reads reuse it.
            if (null == m_cachedTransform)
            {
                m_cachedTransform = transform;
            }
            return m_cachedTransform;
        }
    }

    #endregion

    #region private methods

    private void Awake()
    {
        if (null != abourtButton)
        {
            abourtButton.onClick.Add(new EventDelegate(OnClickAbourtButton));
        }
    }

    private void OnClickAbourtButton()
    {
        if (null != abourtHandler)
        {
            abourtHandler(this);
        }
    }

    #endregion

    #region

    public void Reset()
    {
        playerId = 0;
        abourtHandler = null;
    }

    #endregion
}
