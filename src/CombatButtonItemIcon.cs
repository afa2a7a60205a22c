/*
 * Drives a consumable item button. InitInfo sets the icon and background from the template,
 * restores both atlases with AtlasBack and stores the click callback. Used grays both sprites, and
 * a click runs the callback when one is set.
 */
using UnityEngine;

public class CombatButtonItemIcon : MonoBehaviour
{
    public UIButton ButtonIcon;
    public UISprite SpriteFace;
    public UISprite SpriteBackGround;
    public UISprite SpriteItemTips;

    public System.Action mAction;
    private ConsumablesTemplate mTemplate = null;

    void Start()
    {
        ButtonIcon.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickIcon)));
    }

    void Update()
    {
        
    }

    public void InitInfo(ConsumablesTemplate template, System.Action action)
    {
        mTemplate = template;
        SpriteFace.spriteName = mTemplate.Icon;
        SpriteBackGround.spriteName = mTemplate.BGName;
        SpriteFace.atlas = GameGui.AtlasBack(SpriteFace.atlas);
        SpriteBackGround.atlas = GameGui.AtlasBack(SpriteBackGround.atlas);
        mAction = action;
    }

    /// <summary>
    /// Used changes only the look; clicks still run mAction afterwards.
    /// </summary>
    public void Used()
    {
        SpriteFace.atlas = GameGui.AtlasToGray(SpriteFace.atlas);
        SpriteBackGround.atlas = GameGui.AtlasToGray(SpriteBackGround.atlas);
    }

    void OnclickIcon()
    {
        if (mAction != null)
            mAction();
    }	
}
