/*
 * Shows one hero as a toggle icon in a skill list. InitIcon stores the hero type and callback, and
 * for a nonzero type fills the face and attribute sprites from the hero's level-1 template. Start
 * hooks the toggle's change event, and OnChangeHeroIcon reports the stored type to the callback
 * only when the toggle turns on.
 */
using UnityEngine;
using System;

public class SkillListHeroIcon : MonoBehaviour
{
    public UISprite SpriteHeroType;

    int mHeroType;

    Action<int> ActionClickIcon;

    UIToggle mToggle;
    public UIToggle Toggle
    {
        get
        {
            if (mToggle == null)
            {
                mToggle = GetComponent<UIToggle>();
            }
            return mToggle;
        }
    }

    void Start()
    {
        Toggle.onChange.Add(new EventDelegate(OnChangeHeroIcon));
    }

    /// <summary>
    /// 初始化头像界面
    /// </summary>
    /// <param name="type">头像的类型</param>
    /// <param name="action">回调</param>
    public void InitIcon(int type, Action<int> action)
    {
        ActionClickIcon = action;
        mHeroType = type;
        // Type 0 leaves the sprites and object name untouched, but the type and callback are still
        // stored.
        if (mHeroType != 0)
        {
            GetComponent<UISprite>().spriteName = MonsterTemplate.HeroDic[(EHeroType)mHeroType][1].ExtendTemplate.Face;
            SpriteHeroType.spriteName = MonsterTemplate.HeroDic[(EHeroType)mHeroType][1].ExtendTemplate.AttibuteTypeSprite;
            // Appends 10 minus the hero stage to the object name. For example, stage 3 appends
            // "7", and a stage above 10 appends a negative number.
            gameObject.name += (10 - MonsterTemplate.HeroDic[(EHeroType)mHeroType][1].ExtendTemplate.HeroStage);
        }
    }

    void OnChangeHeroIcon()
    {
        // Fires only when the toggle becomes on, so switching it off never calls back.
        if (GetComponent<UIToggle>().value && ActionClickIcon != null)
        {
            ActionClickIcon(mHeroType);
        }
    }
}
