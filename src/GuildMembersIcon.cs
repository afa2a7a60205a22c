/*
 * Shows one row of a guild member list, with medal tier, contribution and time since last login.
 * It raises OnclickIcon with itself when the function button is clicked. InitInfo stores the
 * member and fills every widget. UpdateInfo re-reads only the position text from that stored
 * member and leaves the position sprite as it was.
 */
using System;
using UnityEngine;

public class GuildMembersIcon : MonoBehaviour
{
    public UILabel LabelRank;
    public UILabel LabelName;
    public UILocalize LocalizePosition;
    public UISprite SpritePosition;
    public UILabel LabelLevel;
    public UILabel LabelMedal;
    public UISprite MedalDan;
    public UILabel LabelContribute;
    public UILabel LabelLastLoginTime;
    public UIButton ButtonFunction;
    public Action<GuildMembersIcon> OnclickIcon;
    public GuildMember mGuildMember;
    public UISprite CountryFlag;

	// Use this for initialization
	void Start ()
    {
        ButtonFunction.onClick.Add(new EventDelegate(OnclickFuction));
	}

    public void InitInfo(int rank, GuildMember member)
    {
        mGuildMember = member;
        LabelRank.text = rank + "";
        LabelLevel.text = mGuildMember.PlayerLevel + "";
        LabelMedal.text = mGuildMember.Medal + "";
        MedalDan.atlas = GameGui.NGUIBig2;
        // The medal sprite name is "medal" followed by whatever GetMedalDanInfo returns for the
        // medal count. It is drawn from the NGUIBig2 atlas set just before.
        MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(mGuildMember.Medal);
        LabelName.text = mGuildMember.PlayerName;
        LocalizePosition.SetKey(mGuildMember.PositionType.ToString());
        SpritePosition.spriteName = "pos" + (int)mGuildMember.PositionType;
        LabelContribute.text = mGuildMember.Contribute + "";
        // The time since last login is the current game time minus LastLoginTime, formatted by
        // GetTimeString.
        LabelLastLoginTime.text = GameWorld.GetTimeString(GameApp.GameSystemTime - mGuildMember.LastLoginTime);
        CountryFlag.spriteName = GameApp.GetCountryName(member.CountryFlag);
        // With no current guild there is no own-member entry to compare against, so the button is
        // hidden.
        if (GameApp.GuildSystem.MyGuild == null)
        {
            ButtonFunction.gameObject.SetActive(false);
        }
        else
        {
            ButtonFunction.gameObject.SetActive(member != GameApp.GuildSystem.MyGuild.MyMemberInfo);
        }
        
    }

    public void UpdateInfo()
    {
        LocalizePosition.SetKey(mGuildMember.PositionType.ToString());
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
