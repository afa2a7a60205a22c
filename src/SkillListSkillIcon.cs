/*
 * Shows a passive skill's icon from its level-1 template and passes the skill type to an optional
 * click callback set by InitIcon. UpdateIcon switches the sprite's atlas between the ones returned
 * by GameGui.AtlasToGray and GameGui.AtlasBack.
 */
using UnityEngine;
using System;

public class SkillListSkillIcon : MonoBehaviour
{
    public UISprite SpriteIcon;

    Action<EPassiveSkillType> mActionOnclick;

    EPassiveSkillType mType;

    int mLevel;

    void Start()
    {
        GetComponent<UIButton>().onClick.Add(new EventDelegate(OnclickIcon));
    }

    public void InitIcon(EPassiveSkillType type, Action<EPassiveSkillType> action = null)
    {
        mType = type;
        mActionOnclick = action;
        PassiveSkillTemplate template = PassiveSkillTemplate.LevelDics[type][1];
        SpriteIcon.spriteName = template.Icon;
    }

    /// <summary>
    /// False gives the gray atlas and true the one from AtlasBack.
    /// </summary>
    public void UpdateIcon(bool isShow)
    {
        if (isShow)
        {
            SpriteIcon.atlas = GameGui.AtlasBack(SpriteIcon.atlas);
        }
        else
        {
            SpriteIcon.atlas = GameGui.AtlasToGray(SpriteIcon.atlas);
        }
    }

    void OnclickIcon()
    {
        // The callback defaults to null, and with no callback a click does nothing.
        if (mActionOnclick != null)
        {
            mActionOnclick(mType);
        } 
    }
}
