/*
 * Shows one guild's row in a guild ranking list and lets the player open that guild's member list.
 * InitInfo copies a RankGuildKid into the labels and banner sprites and keeps it. The Visit button
 * then queries that guild's members and opens the GuildMembers panel with the result, so InitInfo
 * must run before the button is clicked.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankGuildKidInfo : MonoBehaviour {
    public UILabel LabelRank;
    public UISprite SpriteFlagBG;
    public UISprite SpriteFlagIcon;
    public UILabel LabelLevel;
    public UILabel LabelName;
    public UILabel LabelDescription;

    public UILabel LabelMembers;

    public UILabel LabelKingName;
    public UILabel LabelMedalTotal;

    public UILabel LabelChainpimCount;

    public UIButton ButtonVisit;

    void Start() {
        ButtonVisit.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickVisit)));
    }

    RankGuildKid mRankKid;

    public UISprite CountryFlag;


    public void InitInfo(RankGuildKid kid) {
        // Kept so that OnclickVisit can read the guild id later.
        mRankKid = kid;
        LabelRank.text = kid.mRank.ToString();
        // mBanner needs at least four entries: entries 0 and 2 are banner template ids for the
        // background and icon sprites, and entries 1 and 3 are color template ids that tint them.
        SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[0]).Img;
        SpriteFlagBG.color = (ColorTemplate.GetTemplate(kid.mBanner[1]).Color);
        SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(kid.mBanner[2]).Img;
        SpriteFlagIcon.color = (ColorTemplate.GetTemplate(kid.mBanner[3]).Color);
        LabelLevel.text = kid.mLevel.ToString();
        LabelName.text = kid.mGuildName;
        LabelDescription.text = kid.mDescription;
        LabelMembers.text = kid.mMembers;
        LabelMedalTotal.text = kid.mMedalTotal.ToString();
        LabelChainpimCount.text = kid.mDomainBattleWon.ToString();
        LabelKingName.text = kid.mKingName;
        CountryFlag.spriteName=GameApp.GetCountryName(kid.mCountryFlag);
    }


    void OnclickVisit() {
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        GameApp.GuildSystem.QueryGuildMembers(mRankKid.mGuildId, (List<GuildMember> members, Guild guild) => {
            // The waiting panel opened before the query is closed only here, when the reply
            // arrives.
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            Dictionary<int, GuildMember> dicMembers = new Dictionary<int, GuildMember>();
            foreach (var i in members) {
                // Members are keyed by PlayerId, and Dictionary.Add throws if two members share
                // one.
                dicMembers.Add(i.PlayerId, i);
            }

            // A fresh Guild is built that carries only the reply's GuildBase and the member
            // dictionary.
            Guild g = new Guild();
            g.GuildBase = guild.GuildBase;
            g.Members = dicMembers;
            var xt = new XTable();
            GameApp.GameGui.OpenUI(EUiPanel.GuildMembers, xt, g);
        });
    }
}
