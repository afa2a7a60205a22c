/*
 * Shows a four-guild battle scoreboard: one header per orientation slot and a table of per-player
 * rows under it. On each show, InitScoreInfo fills the headers through InitGuildInfo and destroys
 * the rows spawned last time, which are tracked in GbibDic. It then clones a hidden template row
 * for every player of every guild, picking the template by that guild's orientation slot. Because
 * the fresh rows are added during the frame, table layout is deferred to the Reposition coroutine
 * at the end of the frame. All data comes from GameApp.GuildSystem.GuildActivityInfo and is read
 * for orientation slots 0 to 3 without checks.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class GuildBattleInfoController : GuiController
{

	/// <summary>
	/// The four headers are filled in slot order: head 1 shows the guild at orientation slot 0, and
	/// head 4 the one at slot 3.
	/// </summary>
	public GuildBattleInfoHead GuildBattleInfoHead_1;
	public GuildBattleInfoHead GuildBattleInfoHead_2;
	public GuildBattleInfoHead GuildBattleInfoHead_3;
	public GuildBattleInfoHead GuildBattleInfoHead_4;
	/// <summary>
	/// Each table lays out rows cloned from the template row beside it. The template itself stays
	/// inactive and only serves as the source for the clone's position, parent and scale.
	/// </summary>
	public UITable TablePlayer_1;
	public GuildBattleInfoBody GuildBattleInfoBodyModel_1;
	public UITable TablePlayer_2;
	public GuildBattleInfoBody GuildBattleInfoBodyModel_2;

	public UITable TablePlayer_3;
	public GuildBattleInfoBody GuildBattleInfoBodyModel_3;

	public UITable TablePlayer_4;
	public GuildBattleInfoBody GuildBattleInfoBodyModel_4;

	/// <summary>
	/// Rebuilds all content before the tables are enabled, so each show starts from current
	/// activity data.
	/// </summary>
	public override void BeforeShow()
	{
		InitScoreInfo();
		TablePlayer_1.enabled = true;
		TablePlayer_2.enabled = true;
		TablePlayer_3.enabled = true;
		TablePlayer_4.enabled = true;
	}

	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
		TablePlayer_1.enabled = true;
		TablePlayer_2.enabled = true;
		TablePlayer_3.enabled = true;
		TablePlayer_4.enabled = true;
	}

	/// <summary>
	/// Returning true reports the back action as handled after closing this panel.
	/// </summary>
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.GuildBattleInfo);
		return true;
	}
	public void InitScoreInfo()
	{
		GuildActivityInfo Gai = GameApp.GuildSystem.GuildActivityInfo;

		InitGuildInfo();
		// Templates are hidden on every build so only cloned rows appear in the tables; each clone
		// is activated explicitly below.
		GuildBattleInfoBodyModel_4.gameObject.SetActive(false);
		GuildBattleInfoBodyModel_3.gameObject.SetActive(false);
		GuildBattleInfoBodyModel_2.gameObject.SetActive(false);
		GuildBattleInfoBodyModel_1.gameObject.SetActive(false);

		// Clears the previous build. Each row is detached first because Destroy only takes effect
		// at the end of the frame, and a row still parented under the table would be counted by
		// the table layout in the meantime.
		foreach (int key in GbibDic.Keys)
		{
			for(int i = 0;i<GbibDic[key].Count;i++)
			{
				GbibDic[key][i].transform.parent = null;
				Destroy(GbibDic[key][i].gameObject);
			}
		}
		GbibDic.Clear();
		// Loops over orientation slots 0 to 3, resolving each slot to a guild ID. A slot whose
		// guild has no entry in EachPlayerInfoDic still gets an empty list in GbibDic.
		for (int i = 0; i < 4; i++)
		{
			List<GuildBattleInfoBody> TempGBIB = new List<GuildBattleInfoBody>();
			if (GameApp.GuildSystem.GuildActivityInfo.EachPlayerInfoDic.ContainsKey(Gai.OrientationIdToGuildID[i]))
			{
				for (int j = 0; j < GameApp.GuildSystem.GuildActivityInfo.EachPlayerInfoDic[Gai.OrientationIdToGuildID[i]].Count; j++)
				{
					Debug.Log("Gai.GuildIDToOrientationId[Gai.OrientationIdToGuildID[j]]+" + Gai.GuildIDToOrientationId[Gai.OrientationIdToGuildID[i]]);
					GuildBattleInfoBody GBI;
					// The template, and so the table, is chosen by mapping the guild ID back to
					// its orientation: 0, 1 and 2 pick templates 1 to 3, and any other value picks
					// template 4. For example, if slot 2 holds guild 57 and
					// GuildIDToOrientationId[57] is 2, each player of guild 57 gets a clone of
					// template 3.
					if (Gai.GuildIDToOrientationId[Gai.OrientationIdToGuildID[i]] == 0)
					{
                        GBI = Instantiate(GuildBattleInfoBodyModel_1, GuildBattleInfoBodyModel_1.transform.position, Quaternion.identity);
						// Assigning transform.parent keeps the world scale, so the template's
						// local scale is copied back afterwards to match the sibling rows.
						GBI.transform.parent = GuildBattleInfoBodyModel_1.transform.parent;
						GBI.transform.localScale = GuildBattleInfoBodyModel_1.transform.localScale;
						GBI.gameObject.SetActive(true);
						GBI.InitInfo(GameApp.GuildSystem.GuildActivityInfo.EachPlayerInfoDic[Gai.OrientationIdToGuildID[i]][j]);
					}
					else if (Gai.GuildIDToOrientationId[Gai.OrientationIdToGuildID[i]] == 1)
					{
                        GBI = Instantiate(GuildBattleInfoBodyModel_2, GuildBattleInfoBodyModel_2.transform.position, Quaternion.identity);
						GBI.transform.parent = GuildBattleInfoBodyModel_2.transform.parent;
						GBI.transform.localScale = GuildBattleInfoBodyModel_2.transform.localScale;
						GBI.gameObject.SetActive(true);
						GBI.InitInfo(GameApp.GuildSystem.GuildActivityInfo.EachPlayerInfoDic[Gai.OrientationIdToGuildID[i]][j]);
					}
					else if (Gai.GuildIDToOrientationId[Gai.OrientationIdToGuildID[i]] == 2)
					{
                        GBI = Instantiate(GuildBattleInfoBodyModel_3, GuildBattleInfoBodyModel_3.transform.position, Quaternion.identity);
						GBI.transform.parent = GuildBattleInfoBodyModel_3.transform.parent;
						GBI.transform.localScale = GuildBattleInfoBodyModel_3.transform.localScale;
						GBI.gameObject.SetActive(true);
						GBI.InitInfo(GameApp.GuildSystem.GuildActivityInfo.EachPlayerInfoDic[Gai.OrientationIdToGuildID[i]][j]);
					}
					else
					{
                        GBI = Instantiate(GuildBattleInfoBodyModel_4, GuildBattleInfoBodyModel_4.transform.position, Quaternion.identity);
						GBI.transform.parent = GuildBattleInfoBodyModel_4.transform.parent;
						GBI.transform.localScale = GuildBattleInfoBodyModel_4.transform.localScale;
						GBI.gameObject.SetActive(true);
						GBI.InitInfo(GameApp.GuildSystem.GuildActivityInfo.EachPlayerInfoDic[Gai.OrientationIdToGuildID[i]][j]);
					}
					// Rows are stored per slot i, not per chosen template; this per-slot grouping
					// is what the cleanup at the top of the next call walks.
					TempGBIB.Add(GBI);
				}
			}
			GbibDic.Add(i,TempGBIB);
		}
		TablePlayer_1.enabled = true;
		TablePlayer_2.enabled = true;
		TablePlayer_3.enabled = true;
		TablePlayer_4.enabled = true;
		// Layout waits for the coroutine rather than running now, while the new rows are still
		// being set up this frame.
		StartCoroutine(Reposition());
	}
	IEnumerator Reposition()
	{
		// Waiting for the end of the frame lets the destroyed rows be removed and the new rows
		// finish their frame before the tables lay them out.
		yield return new WaitForEndOfFrame();
		TablePlayer_1.Reposition();
		TablePlayer_2.Reposition();
		TablePlayer_3.Reposition();
		TablePlayer_4.Reposition();
	}
	/// <summary>
	/// Maps slot index 0 to 3 to the rows cloned for that slot's guild. It persists between shows
	/// so the next InitScoreInfo can destroy those rows.
	/// </summary>
	Dictionary<int, List<GuildBattleInfoBody>> GbibDic = new Dictionary<int, List<GuildBattleInfoBody>>();
	public void InitGuildInfo()
	{
		GuildActivityInfo Gai = GameApp.GuildSystem.GuildActivityInfo;
		// Each header takes the guild at the matching slot: its name from AllGuild, and its score
		// from UnionInfo as text.
		GuildBattleInfoHead_1.LabelName.text = Gai.AllGuild[Gai.OrientationIdToGuildID[0]].GuildBase.Name;
		GuildBattleInfoHead_1.LabelScore.text = Gai.UnionInfo[Gai.OrientationIdToGuildID[0]].ToString();
		// BannerArr is read as four template IDs: entries 0 and 2 name the background and icon
		// sprites through GuildBannerTemplate, and entries 1 and 3 give their colors through
		// ColorTemplate.
		GuildBattleInfoHead_1.SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[0]].GuildBase.BannerArr[0]).Img;
		GuildBattleInfoHead_1.SpriteFlagBG.color = ColorTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[0]].GuildBase.BannerArr[1]).Color;
		GuildBattleInfoHead_1.SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[0]].GuildBase.BannerArr[2]).Img;
		GuildBattleInfoHead_1.SpriteFlagIcon.color = ColorTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[0]].GuildBase.BannerArr[3]).Color;

		GuildBattleInfoHead_2.LabelName.text = Gai.AllGuild[Gai.OrientationIdToGuildID[1]].GuildBase.Name;
		GuildBattleInfoHead_2.LabelScore.text = Gai.UnionInfo[Gai.OrientationIdToGuildID[1]].ToString();
		GuildBattleInfoHead_2.SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[1]].GuildBase.BannerArr[0]).Img;
		GuildBattleInfoHead_2.SpriteFlagBG.color = ColorTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[1]].GuildBase.BannerArr[1]).Color;
		GuildBattleInfoHead_2.SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[1]].GuildBase.BannerArr[2]).Img;
		GuildBattleInfoHead_2.SpriteFlagIcon.color = ColorTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[1]].GuildBase.BannerArr[3]).Color;

		GuildBattleInfoHead_3.LabelName.text = Gai.AllGuild[Gai.OrientationIdToGuildID[2]].GuildBase.Name;
		GuildBattleInfoHead_3.LabelScore.text = Gai.UnionInfo[Gai.OrientationIdToGuildID[2]].ToString();
		GuildBattleInfoHead_3.SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[2]].GuildBase.BannerArr[0]).Img;
		GuildBattleInfoHead_3.SpriteFlagBG.color = ColorTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[2]].GuildBase.BannerArr[1]).Color;
		GuildBattleInfoHead_3.SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[2]].GuildBase.BannerArr[2]).Img;
		GuildBattleInfoHead_3.SpriteFlagIcon.color = ColorTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[2]].GuildBase.BannerArr[3]).Color;

		GuildBattleInfoHead_4.LabelName.text = Gai.AllGuild[Gai.OrientationIdToGuildID[3]].GuildBase.Name;
		GuildBattleInfoHead_4.LabelScore.text = Gai.UnionInfo[Gai.OrientationIdToGuildID[3]].ToString();
		GuildBattleInfoHead_4.SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[3]].GuildBase.BannerArr[0]).Img;
		GuildBattleInfoHead_4.SpriteFlagBG.color = ColorTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[3]].GuildBase.BannerArr[1]).Color;
		GuildBattleInfoHead_4.SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[3]].GuildBase.BannerArr[2]).Img;
		GuildBattleInfoHead_4.SpriteFlagIcon.color = ColorTemplate.GetTemplate(Gai.AllGuild[Gai.OrientationIdToGuildID[3]].GuildBase.BannerArr[3]).Color;

		// Country flags are set for all four slots after the banners, from each guild's
		// CountryFlag value resolved to a sprite name by GameApp.GetCountryName.
		GuildBattleInfoHead_1.CountryFlag.spriteName = GameApp.GetCountryName(Gai.AllGuild[Gai.OrientationIdToGuildID[0]].GuildBase.CountryFlag);
		GuildBattleInfoHead_2.CountryFlag.spriteName = GameApp.GetCountryName(Gai.AllGuild[Gai.OrientationIdToGuildID[1]].GuildBase.CountryFlag);
		GuildBattleInfoHead_3.CountryFlag.spriteName = GameApp.GetCountryName(Gai.AllGuild[Gai.OrientationIdToGuildID[2]].GuildBase.CountryFlag);
		GuildBattleInfoHead_4.CountryFlag.spriteName = GameApp.GetCountryName(Gai.AllGuild[Gai.OrientationIdToGuildID[3]].GuildBase.CountryFlag);
	}
}
