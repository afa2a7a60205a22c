/*
 * Fills one row of a guild boss ranking from a RankBossGuildKid and lets the player open that
 * guild's member list. InitInfo copies the entry's rank, banner, level, name, medal total, country
 * flag and score into the UI, and keeps the guild id. The Visit button, wired in Start, uses that
 * id to query the guild's members and opens the GuildMembers panel with the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankBossGuildKidInfo : MonoBehaviour
{
    public UILabel LabelRank;
    public UISprite SpriteFlagBG;
    public UISprite SpriteFlagIcon;
    public UILabel LabelLevel;
    public UILabel LabelName;
    public UILabel LabelMedalTotal;
    public UILabel Score;
    private RankBossGuildKid mRankKid;
    public UISprite CountryFlag;
    public UISprite Rank1_3;
    /// <summary>
    /// Set by InitInfo and read by the Visit click; it stays 0 until InitInfo runs.
    /// </summary>
    private int GuildId;
    public UIButton Visit;

    void Start()
    {
        if (Visit != null)
        {
            // Registered once in Start, so each click of Visit runs OnclickVisit.
            Visit.onClick.Add(new EventDelegate(OnclickVisit));
        }
    }

    void Update()
    {

    }

    public void InitInfo(RankBossGuildKid kid)
    {
        mRankKid = kid;
        LabelRank.text = kid.mRank.ToString();
        // mBanner holds four indices in order: background image, background color, icon image,
        // icon color.
        SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[0]).Img;
        SpriteFlagBG.color = ColorTemplate.GetTemplate(kid.mBanner[1]).Color;
        SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[2]).Img;
        SpriteFlagIcon.color = ColorTemplate.GetTemplate(kid.mBanner[3]).Color;
        LabelLevel.text = kid.mLevel.ToString();
        LabelName.text = kid.mGuildName;
        LabelMedalTotal.text = kid.mMedalTotal.ToString();
        CountryFlag.spriteName = GameApp.GetCountryName(kid.mCountryFlag);
        Score.text = kid.Scores.ToString();
        GuildId = kid.mGuildId;
        // Ranks of 3 or less replace the number label with a sprite named from the rank; for
        // example, rank 2 shows sprite Rank2.
        if (kid.mRank <= 3)
        {
            Rank1_3.gameObject.SetActive(true);
            LabelRank.gameObject.SetActive(false);
            Rank1_3.spriteName = "Rank" + kid.mRank;
        }
        else
        {
            Rank1_3.gameObject.SetActive(false);
            LabelRank.gameObject.SetActive(true);
            LabelRank.text = kid.mRank.ToString();
        }
    }

    void OnclickVisit()
    {
        // The waiting overlay stays open until the query callback closes it.
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        GameApp.GuildSystem.QueryGuildMembers(GuildId, (List<GuildMember> members, Guild guild) =>
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            // Members are keyed by PlayerId; Dictionary.Add throws if two members share one.
            Dictionary<int, GuildMember> new_members = new Dictionary<int, GuildMember>();
            foreach (var i in members)
            {
                new_members.Add(i.PlayerId, i);
            }
            Guild guildnew = new Guild();
            guildnew.GuildBase = guild.GuildBase;
            guildnew.Members = new_members;
            XTable xTable = new XTable();
            GameApp.GameGui.OpenUI(EUiPanel.GuildMembers, xTable, guildnew);
        });
    }
}
