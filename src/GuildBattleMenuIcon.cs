/*
 * Shows one guild's score, name, banner and country flag in a battle menu.
 */
using UnityEngine;

public class GuildBattleMenuIcon : MonoBehaviour
{

    public UILabel LabelGuildScore;
    public UILabel LabelGuildName;
    public UISprite SpriteFlagBG;
    public UISprite SpriteFlagIcon;
    public UISprite CountryFlag;



    public void InitInfo(int score, string name, int[] flagIds, int countryFlag)
    {
        LabelGuildScore.text = score + string.Empty;
        LabelGuildName.text = name;
        // flagIds is indexed by EBannerPartType: the back and icon area ids pick banner images,
        // and the back and icon color ids pick tints from ColorTemplate.
        SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(flagIds[(int)EBannerPartType.BackArea]).Img;
        SpriteFlagBG.color = ColorTemplate.GetTemplate(flagIds[(int)EBannerPartType.BackColor]).Color;
        SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(flagIds[(int)EBannerPartType.IconArea]).Img;
        SpriteFlagIcon.color = ColorTemplate.GetTemplate(flagIds[(int)EBannerPartType.IconColor]).Color;

        CountryFlag.spriteName = GameApp.GetCountryName(countryFlag);
    }
}
