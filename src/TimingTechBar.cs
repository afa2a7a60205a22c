/*
 * Holds references to the widgets of a timed tech bar: slider, item icon, combat bonus sprites and
 * time label. It has no behaviour of its own.
 */
using UnityEngine;

public class TimingTechBar : MonoBehaviour
{
    public UISlider techBarSlider;
    public UISprite itemIconSprite;

    public GameObject combatPlusGameObject;
    public UISprite combatPlusFaceSprite;
    public UISprite combatPlusMonsterCionSprite;

    public UISprite combatPlusIconSprite;

    public UILabel timeLabel;
}
