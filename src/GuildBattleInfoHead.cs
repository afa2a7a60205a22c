/*
 * Holds one guild's header widgets for battle results: name, banner parts, score and country flag.
 */
using UnityEngine;

public class GuildBattleInfoHead : MonoBehaviour 
{
    public UILabel LabelName;
    public UISprite SpriteFlagBG;
    public UISprite SpriteFlagIcon;
    public UILabel LabelScore;
    public UISprite CountryFlag;

}
