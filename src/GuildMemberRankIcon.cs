/*
 * Shows one guild member in a ranking list and reports clicks on its function button through
 * OnclickIcon. InitIcon fills every widget from a GuildMember and keeps it in mMember.
 * UpdatePosition later refreshes only the position text and sprite from that stored member, so
 * InitIcon must run first.
 */
using System;
using UnityEngine;

public class GuildMemberRankIcon : MonoBehaviour
{
    public UILabel LabelRank;
    public UILabel LabelName;
    public UILocalize LocalizePostion;
    public UISprite SpritePosition;
    public UILabel LabelValue;
    public UILabel LabelLevel;
    public UILabel LabelLastOnlineTimeLeft;
    public UIButton ButtonFunction;
    public UISprite CountryFlag;
    public Action<GuildMemberRankIcon> OnclickIcon;
    public GuildMember mMember;

	// Use this for initialization
	void Start()
    {
        ButtonFunction.onClick.Add(new EventDelegate(OnclickFuction));
	}

    public void InitIcon(int rank,bool isMedal, GuildMember member, bool isBossScore = false)
    {
        mMember = member;
        LabelRank.text = rank + "";
        LabelName.text = member.PlayerName;
        LocalizePostion.SetKey(member.PositionType.ToString());
        // The sprite name is "pos" followed by the enum's integer value, e.g. a PositionType of 2
        // gives "pos2".
        SpritePosition.spriteName = "pos" + (int)member.PositionType;
        if (isBossScore)
        {
            // Boss score is read from the local player's own guild member table by PlayerId, not
            // from the passed member.
            LabelValue.text = GameApp.GuildSystem.MyGuild.Members[member.PlayerId].BossScore.ToString();
        }
        else
        {
            LabelValue.text = isMedal ? member.Medal + "" : member.Contribute + "";
        }
        LabelLevel.text = member.PlayerLevel + "";
        LabelLastOnlineTimeLeft.text = GameWorld.GetTimeString(GameApp.GameSystemTime - member.LastLoginTime);
        CountryFlag.spriteName = GameApp.GetCountryName(member.CountryFlag);
        // Hides the button on the row that shows the local player's own member entry.
        ButtonFunction.gameObject.SetActive(member != GameApp.GuildSystem.MyGuild.MyMemberInfo);
	}

    public void UpdatePosition()
    {
        LocalizePostion.SetKey(mMember.PositionType.ToString());
        SpritePosition.spriteName = "pos" + (int)mMember.PositionType;
    }

    private void OnclickFuction()
    {
        Debug.Log("OnclickFuction");
        if (OnclickIcon != null)
        {
            OnclickIcon(this);
        }
    }
}
