/*
 * Fills one battle log entry with a level, name, remaining time text and a flag sprite named after
 * the country code.
 */
using UnityEngine;

public class BattlelogIcon : MonoBehaviour {
    public UILabel Level;
    public UILabel Name;
    public UILabel TimeLeft;
    public UISprite CountryFlag;

    public void InitInfo(int level, string name, string timeLeft, int countryFlag)
    {
        Level.text = level + string.Empty;
        Name.text = name;
        TimeLeft.text = timeLeft;
        CountryFlag.spriteName = GameApp.GetCountryName(countryFlag);
    }
}
