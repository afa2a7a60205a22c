/*
 * Draws a guild banner from a comma-separated flag string. It shows the country flag sprite, the
 * guild name and its domain battle points. Parsed values pick the banner sprites from
 * GuildBannerTemplate and their tints from ColorTemplate.
 */
using UnityEngine;

public class DomainBattleGuildIcon : MonoBehaviour 
{
	public UISprite SpriteFlagBG;
	public UISprite SpriteFlagIcon;
	public UILabel LabelGuildName;
	public UILabel LabelDomainBattlePoint;
	public UISprite CountryFlag;

	/// <summary>
	/// 0:旗帜底板形状
	/// 1:旗帜底板颜色
	/// 2:旗帜标志
	/// 3:旗帜标志颜色
	/// </summary>
	/// <param name="flag">Flag.</param>
	/// <param name="name">Name.</param>
	public void InitIcon(string flag,string name,int point,int countryFlag)
	{
		// Defaults apply when flag is empty or has fewer than four parts. "2,4" gives {2,4,9,2}.
		// More than four parts overruns the array and throws, and a non-numeric part makes
		// int.Parse throw.
		int[] flagState = new int[]{1,1,9,2};

		if(flag.Length>0)
		{
			string[] getString=flag.Split(new char[]{','});
			for(int i=0;i<getString.Length;i++)
			{
				flagState[i]=int.Parse(getString[i]);
			}
		}

		SpriteFlagBG.spriteName=GuildBannerTemplate.GetTemplate(flagState[0]).Img;
		SpriteFlagBG.color=ColorTemplate.GetTemplate(flagState[1]).Color;

		// The shape and the emblem both come from GuildBannerTemplate and differ only by id.
		SpriteFlagIcon.spriteName=GuildBannerTemplate.GetTemplate(flagState[2]).Img;
		SpriteFlagIcon.color=ColorTemplate.GetTemplate(flagState[3]).Color;

		CountryFlag.spriteName = GameApp.GetCountryName(countryFlag);

		LabelGuildName.text=name;
		LabelDomainBattlePoint.text=point.ToString();
	}
}
