/*
 * Tech icon cell. InitIcon copies a TechTemplate's type, icon and level into the cell.
 * SetPreChoise drives the toggle and SetChoised drives the chosen marker, independently of each
 * other.
 */
using UnityEngine;

public class WeaponIcon : MonoBehaviour
{
    public int mTechType;

    public UIToggle ToggleIcon;

    public UILabel LabelLevel;
    public UISprite SpriteTechIcon;

    public GameObject ObjChosed;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void InitIcon(TechTemplate techTemplate, bool locked, bool isDefaultIcon)
    {
        mTechType = techTemplate.TechType;
        SpriteTechIcon.atlas = techTemplate.AtlasIcon;
        SpriteTechIcon.spriteName = techTemplate.Icon;
        LabelLevel.text = techTemplate.Level.ToString();

        // The level label is hidden for default icons and for level 0. Locked icons are switched
        // to the gray atlas.
        LabelLevel.gameObject.SetActive(!isDefaultIcon && techTemplate.Level > 0);

        if (locked)
        {
            SpriteTechIcon.atlas = GameGui.AtlasToGray(SpriteTechIcon.atlas);
        }
    }

    public void SetPreChoise(bool preChoise)
    {
        ToggleIcon.Set(preChoise);
    }

    public void SetChoised(bool choised)
    {
        ObjChosed.SetActive(choised);
    }
}
