/*
 * Shows one guild's row in a guild league ranking and lets the player open that guild's member
 * list. InitInfo fills the banner, level, name, score, medal total, league participation and
 * country flag from a RankGuildLeagueKid. It shows ranks up to 3 as a sprite and higher ranks as
 * text. It also saves the guild id, which the optional Visit button uses to query the members and
 * open the GuildMembers panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankLeagueGuildKidInfo : MonoBehaviour {
    public UISprite SpriteFlagBG;
    public UISprite SpriteFlagIcon;
    public UILabel LabelLevel;
    public UILabel LabelName;
    public UILabel LabelMedalTotal;
    public UILabel JoinLeagueCount;

    RankGuildLeagueKid mRankLeagueKid;

    public UISprite CountryFlag;

    
    public UILabel LabelRank;
    public UILabel Point;
    public UISprite Rank1_3;
    public UIButton Visit;

    /// <summary>
    /// Set by InitInfo; OnclickVisit reads it, so InitInfo must run before a click.
    /// </summary>
    int GuildId;
    void Start() {
        // Visit may be left unassigned, in which case the row has no visit action.
        if (Visit != null)
         Visit.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickVisit)));
    }

    void Update() {

    }

    public void InitInfo(RankGuildLeagueKid kid) {
        mRankLeagueKid = kid;
        SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[0]).Img;
        SpriteFlagBG.color = (ColorTemplate.GetTemplate(kid.mBanner[1]).Color);
        SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[2]).Img;
        SpriteFlagIcon.color = (ColorTemplate.GetTemplate(kid.mBanner[3]).Color);
        LabelLevel.text = kid.mLevel.ToString();
        LabelName.text = kid.mGuildName;
        GuildId = kid.mGuildId;
        Point.text = kid.mScore.ToString();
        LabelMedalTotal.text = kid.mMedalTotal.ToString();
        // Shows participations against the configured count, e.g. mLeagueJoin 3 with a setting of
        // 5 gives "3/5".
        JoinLeagueCount.text = kid.mLeagueJoin.ToString()+"/"+CommonSettings.GuildConfigs.GuiidWeeksIntegralNumber.ToString();
        CountryFlag.spriteName = GameApp.GetCountryName(kid.mCountryFlag);
        // Any rank of 3 or less picks the sprite named "Rank" plus the number, e.g. rank 2 gives
        // "Rank2". Both branches set the visibility of both widgets, so a row filled again with a
        // different rank doesn't keep the old display.
        if (kid.mRank <= 3) {
            Rank1_3.gameObject.SetActive(true);
            LabelRank.gameObject.SetActive(false);
            Rank1_3.spriteName = "Rank"+kid.mRank;
        }
        else { 
            Rank1_3.gameObject.SetActive(false);
            LabelRank.gameObject.SetActive(true);
            LabelRank.text = kid.mRank.ToString();
        }
    }


    void OnclickVisit()
    {
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        GameApp.GuildSystem.QueryGuildMembers(GuildId, (List<GuildMember> members, Guild guild) =>
        {
            // The waiting panel opened before the query is closed only in this reply callback.
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            Dictionary<int, GuildMember> dicMembers = new Dictionary<int, GuildMember>();
            foreach (var i in members)
            {
                // Dictionary.Add throws if two returned members share a PlayerId.
                dicMembers.Add(i.PlayerId, i);
            }

            // Only GuildBase and the rebuilt member dictionary are passed on in a new Guild.
            Guild g = new Guild();
            g.GuildBase = guild.GuildBase;
            g.Members = dicMembers;
            var xt = new XTable();
            GameApp.GameGui.OpenUI(EUiPanel.GuildMembers, xt, g);
        });
    }
}
