/*
 * Shows one guild row in a guild search list and handles its visit and join buttons. InitInfo
 * fills the banner, name, member count, country flag, invite type, medal threshold, description
 * and medal total from a GuildBase, and keeps that GuildBase for the button handlers. Start wires
 * the buttons. Visit asks for the guild's members and opens the members panel. Join checks the
 * invite type and medal threshold before sending a join request. InitInfo must run before either
 * button is clicked, because both handlers read mGuildBase.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildSearchIcon : MonoBehaviour
{
	public UIButton ButtonVisit;
	public UIButton ButtonJoin;
	public UISprite SpriteFlagBG;
	public UISprite SpriteFlagIcon;
	public UILabel LabelGuildName;			//名称
	public UILabel LabelMembers;			//当前人数/最大人数
	public UILocalize LocalizeInvite;
	public UILabel LabelInviteMedal;		//门槛奖牌
	public UILabel LabelDescription;		//描述
	public UILabel LabelMedalTotal;			//战力
	public GuildBase mGuildBase;
	public UISprite CountryFlag;

	void Start()
	{
		ButtonVisit.onClick.Add(new EventDelegate(OnclickVisit));
		ButtonJoin.onClick.Add(new EventDelegate(OnclickJoin));
	}

	public void InitInfo(GuildBase guildBase)
	{
		mGuildBase = guildBase;
		// BannerArr is read as four entries in order: background template, background color, icon
		// template and icon color, so it needs at least four elements.
		int[] banner = mGuildBase.BannerArr;
		SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(banner[0]).Img;
		SpriteFlagBG.color = ColorTemplate.GetTemplate(banner[1]).Color;
		SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(banner[2]).Img;
		SpriteFlagIcon.color = ColorTemplate.GetTemplate(banner[3]).Color;
		LabelGuildName.text = mGuildBase.Name;
		LabelMembers.text = mGuildBase.MembersNumber;
        CountryFlag.spriteName = GameApp.GetCountryName(mGuildBase.CountryFlag);
        LocalizeInvite.SetKey(mGuildBase.InviteType.ToString());
		// The medal threshold label is shown only for Apply and Open; any other invite type hides
		// it.
		if (mGuildBase.InviteType == EGuildInviteType.Apply || mGuildBase.InviteType == EGuildInviteType.Open)
		{
			LabelInviteMedal.gameObject.SetActive(true);
			LabelInviteMedal.text = mGuildBase.MedalMin + string.Empty;
		}
		else LabelInviteMedal.gameObject.SetActive(false);
		LabelDescription.text = mGuildBase.Description;
		LabelMedalTotal.text = mGuildBase.MedalTotal + string.Empty;
	}

	//拜访
	private void OnclickVisit()
	{
		GameApp.GuildSystem.QueryGuildMembers(mGuildBase.GuildId, (members, guild) => {
            Dictionary<int, GuildMember> memberMap = new Dictionary<int, GuildMember>();
            foreach (GuildMember guildMembers in members)
            {
                // Dictionary.Add throws if two members share a PlayerId.
                memberMap.Add(guildMembers.PlayerId, guildMembers);
            }
            var newGuild = new Guild();
            // The GuildBase comes from the callback's guild, not from mGuildBase.
            newGuild.GuildBase = guild.GuildBase;
            newGuild.Members = memberMap;
            GameApp.GameGui.OpenUI(EUiPanel.GuildMembers, null, newGuild);
        });
	}

	//加入
	private void OnclickJoin()
	{
        if (mGuildBase.InviteType == EGuildInviteType.Open || mGuildBase.InviteType == EGuildInviteType.Apply)
        {
            // Equal counts pass: 500 medals meets a MedalMin of 500.
            if (GameApp.GameWorld.PlayerTown.Medal >= mGuildBase.MedalMin)
            {
                GameApp.GuildSystem.JoinGuild(mGuildBase.GuildId, (int resultCode) =>
                {
                    // Whatever resultCode comes back, the main menu's guild recommend is stopped
                    // if that panel is open, and this row is then hidden.
                    if (GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu))
                    {
                        MainMenuController mainMenuController = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
                        mainMenuController.StopGuildRecommend();
                    }
                    this.gameObject.SetActive(false);
                });
                return;
            }
        }
        // Reached when the invite type is neither Open nor Apply, or when the player's medals are
        // below MedalMin.
        GameApp.GuildSystem.Tips("条件不符");
	}
}
