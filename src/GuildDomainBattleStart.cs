/*
 * Battle-start notice for a domain battle among four guilds. InitInfo copies the dictionary's
 * values into a list and fills four fixed banner-and-name slots from list entries 0 to 3. Update
 * rewrites the remaining countdown every frame. The OK button hides the notice and opens the union
 * activity map.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildDomainBattleStart : MonoBehaviour 
{
	public UILabel LabelTimeLeft;
	public UISprite SpriteFlagBGGuild_1;
	public UISprite SpriteFlagIconGuild_1;
	public UILabel LabelNameGuild_1;
	public UISprite SpriteFlagBGGuild_2;
	public UISprite SpriteFlagIconGuild_2;
	public UILabel LabelNameGuild_2;
	public UISprite SpriteFlagBGGuild_3;
	public UISprite SpriteFlagIconGuild_3;
	public UILabel LabelNameGuild_3;
	public UISprite SpriteFlagBGGuild_4;
	public UISprite SpriteFlagIconGuild_4;
	public UILabel LabelNameGuild_4;
	public UIButton ButtonOk;
	
	// Use this for initialization
	void Start () 
	{
		ButtonOk.onClick.Add(new EventDelegate(OnclickOK));
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The countdown from UnionActivityControl is cast to int before formatting, which drops
		// the fraction.
		LabelTimeLeft.text = GameWorld.GetTimeString((int)GameApp.GuildSystem.UnionActivityControl.GetCountDownTime(), false);
	}
	
	public void InitInfo(Dictionary<int, Guild> guilds)
	{
		// Values are copied in the dictionary's enumeration order, so that order, not the keys,
		// decides which guild goes in which slot.
		List<Guild> guildlist = new List<Guild>();
		
		foreach (Guild each in guilds.Values)
		{
                guildlist.Add(each);
		}
		
		// Each slot reads BannerArr by EBannerPartType for the background image and color, then
		// the icon image and color. With fewer than four guilds the list index throws; guilds past
		// the fourth are not shown.
		SpriteFlagBGGuild_1.spriteName = GuildBannerTemplate.GetTemplate(guildlist[0].GuildBase.BannerArr[(int)EBannerPartType.BackArea]).Img;
		SpriteFlagBGGuild_1.color = ColorTemplate.GetTemplate(guildlist[0].GuildBase.BannerArr[(int)EBannerPartType.BackColor]).Color;
		SpriteFlagIconGuild_1.spriteName = GuildBannerTemplate.GetTemplate(guildlist[0].GuildBase.BannerArr[(int)EBannerPartType.IconArea]).Img;
		SpriteFlagIconGuild_1.color = ColorTemplate.GetTemplate(guildlist[0].GuildBase.BannerArr[(int)EBannerPartType.IconColor]).Color;
		LabelNameGuild_1.text = guildlist[0].GuildBase.Name;
		
		// The second slot uses the same mapping from list entry 1.
		SpriteFlagBGGuild_2.spriteName = GuildBannerTemplate.GetTemplate(guildlist[1].GuildBase.BannerArr[(int)EBannerPartType.BackArea]).Img;
		SpriteFlagBGGuild_2.color = ColorTemplate.GetTemplate(guildlist[1].GuildBase.BannerArr[(int)EBannerPartType.BackColor]).Color;
		SpriteFlagIconGuild_2.spriteName = GuildBannerTemplate.GetTemplate(guildlist[1].GuildBase.BannerArr[(int)EBannerPartType.IconArea]).Img;
		SpriteFlagIconGuild_2.color = ColorTemplate.GetTemplate(guildlist[1].GuildBase.BannerArr[(int)EBannerPartType.IconColor]).Color;
		LabelNameGuild_2.text = guildlist[1].GuildBase.Name;
		
		
		// The third slot uses list entry 2.
		SpriteFlagBGGuild_3.spriteName = GuildBannerTemplate.GetTemplate(guildlist[2].GuildBase.BannerArr[(int)EBannerPartType.BackArea]).Img;
		SpriteFlagBGGuild_3.color = ColorTemplate.GetTemplate(guildlist[2].GuildBase.BannerArr[(int)EBannerPartType.BackColor]).Color;
		SpriteFlagIconGuild_3.spriteName = GuildBannerTemplate.GetTemplate(guildlist[2].GuildBase.BannerArr[(int)EBannerPartType.IconArea]).Img;
		SpriteFlagIconGuild_3.color = ColorTemplate.GetTemplate(guildlist[2].GuildBase.BannerArr[(int)EBannerPartType.IconColor]).Color;
		LabelNameGuild_3.text = guildlist[2].GuildBase.Name;
		
		// The fourth slot uses list entry 3, the last one read.
		SpriteFlagBGGuild_4.spriteName = GuildBannerTemplate.GetTemplate(guildlist[3].GuildBase.BannerArr[(int)EBannerPartType.BackArea]).Img;
		SpriteFlagBGGuild_4.color = ColorTemplate.GetTemplate(guildlist[3].GuildBase.BannerArr[(int)EBannerPartType.BackColor]).Color;
		SpriteFlagIconGuild_4.spriteName = GuildBannerTemplate.GetTemplate(guildlist[3].GuildBase.BannerArr[(int)EBannerPartType.IconArea]).Img;
		SpriteFlagIconGuild_4.color = ColorTemplate.GetTemplate(guildlist[3].GuildBase.BannerArr[(int)EBannerPartType.IconColor]).Color;
		LabelNameGuild_4.text = guildlist[3].GuildBase.Name;
	}
	
	
	void OnclickOK()
	{
		// The notice is hidden before the map is opened, so it is already gone when the map
		// appears.
		gameObject.SetActive(false);
		GameApp.GuildSystem.UnionActivityControl.ShowUnionActivityMap();
	}
}
