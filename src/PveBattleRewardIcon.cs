/*
 * Shows one reward: an icon sprite from a given atlas and an amount.
 */
using System;
using UnityEngine;

public class PveBattleRewardIcon : MonoBehaviour
{
    #region UI组件
    
    public UISprite SpriteIcon;
    public UILabel LabelNumber;
    
    #endregion
    
    #region 初始化
    
    public void InitInfo(string icon, int number, UIAtlas atlas)
    {
        SpriteIcon.spriteName = icon;
        // Any name containing "HeroExp" is replaced, by "HeroExp2" when the game language is
        // Chinese and by "HeroExp" otherwise.
        if (icon.Contains("HeroExp"))
        {
            if (GameApp.msLanguage == LanguageType.Chinese)
            {
                SpriteIcon.spriteName = "HeroExp2";
            }
            else
            {
                SpriteIcon.spriteName = "HeroExp";
            }
        }
        LabelNumber.text = number + string.Empty;
        SpriteIcon.atlas = atlas;
    }
    
    #endregion
}
