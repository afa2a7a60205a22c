/*
 * Fills one row of the guild tech contribution ranking with the rank, the member's name and
 * position, their tech points and their country flag.
 */
using UnityEngine;

public class GuildTechStatisticsIcon : MonoBehaviour
{
    public UILabel LabelRank;
    public UILabel LabelPlayerName;
    public UILocalize LocalizePosition;
    public UILabel LabelTechPoint;
    public UISprite SpritePosition;
    public UISprite CountryFlag;//国家旗帜

    public void InitInfo(GuildTechRank rank)
    {
        LabelRank.text = "" + rank.Rank;
        GuildMember member = GameApp.GuildSystem.MyGuild.Members[rank.PlayerId];
        LabelPlayerName.text = member.PlayerName;
        LocalizePosition.SetKey(member.PositionType.ToString());
        LabelTechPoint.text = rank.Point + "";
        // Position sprites are named "pos" plus the numeric position value, so position value 2
        // uses sprite "pos2".
        SpritePosition.spriteName = "pos" + (int)member.PositionType;

        CountryFlag.spriteName = GameApp.GetCountryName(rank.CountryFlag);//国家旗帜
    }
}
