/*
 * Drives one dragon button in the combat bar. Init binds a DragonCombatUnit and sets the button's
 * enabled state and Photo atlas from its breath count. Update then copies the unit's cooldown
 * progress and breath count into the fill sprite and label every frame. A click hands the bound
 * unit to the battle assist as the chosen dragon. Start registers the click handler and, when
 * Photo was not assigned, looks it up among the children by the name "Photo".
 */
using UnityEngine;

public class CombatButtonDragonIcon : MonoBehaviour
{
    public UIButton DragonIcon;
    public UILabel UseCountLabel;
    public UISprite TimeCool;
    public UISprite Photo;
    /// <summary>
    /// Set only by Init, and Update reads it without a null check, so Init must run before the
    /// first Update.
    /// </summary>
    DragonCombatUnit mDragonCombatUnit;

    public void Init(DragonCombatUnit dragonCombatUnit)
    {
        mDragonCombatUnit = dragonCombatUnit;
        TimeCool.gameObject.SetActive(true);
        UseCountLabel.text = dragonCombatUnit.BreathNum.ToString();
        // With zero breaths the button starts disabled and the photo goes through AtlasToGray;
        // with one or more it is enabled and goes through AtlasBack.
        if (dragonCombatUnit.BreathNum > 0)
        {
            DragonIcon.isEnabled = true;
            if (Photo != null)
                Photo.atlas = GameGui.AtlasBack(Photo.atlas);
        }
        else
        {
            DragonIcon.isEnabled = false;
            if (Photo != null)
                Photo.atlas = GameGui.AtlasToGray(Photo.atlas);
        }
        TimeCool.fillAmount = 0;
    }

    void Start()
    {
        if (DragonIcon != null)
        {
            DragonIcon.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickIcon)));
        }
        if (Photo == null)
        {
            GameObject GameObject = XUtility.FindGameObjectInChildrenRecursively(this.gameObject, "Photo");
            if (GameObject != null)
                Photo = GameObject.GetComponent<UISprite>();
        }
    }

    void Update()
    {
        TimeCool.fillAmount = mDragonCombatUnit.GetCDProgress();
        UseCountLabel.text = mDragonCombatUnit.BreathNum.ToString();
        // Update only ever disables the button; enabling happens solely in Init.
        if (mDragonCombatUnit.BreathNum == 0)
        {
            DragonIcon.isEnabled = false;
            if (Photo != null)
                Photo.atlas = GameGui.AtlasToGray(Photo.atlas);
        }
    }

    void OnclickIcon()
    {
        GameApp.BattleSystem.Assist.SetChooseDragon(mDragonCombatUnit);
    }
}
