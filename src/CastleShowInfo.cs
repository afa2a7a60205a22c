/*
 * Holds UI references for one castle's owner display: icon, background, level, name, position,
 * flag.
 */
using UnityEngine;
public class CastleShowInfo : MonoBehaviour
{
    public UISprite Icon;
    public UISprite Bg;
    public UILabel LabelPlayerLevel;
    public UILabel LabelPlayerName;
    public UILocalize LabelPlayerPosition;
    public UISprite CountryFlag;

}
