/*
 * Shows one passive skill from its template: the icon, a frame sprite named from the star count (3
 * gives "ps_frame_3"), and a localized description with its parameters.
 */
using UnityEngine;

public class ReplaySkillIcon : MonoBehaviour
{
    public UISprite SpriteIcon;//技能/魔法 图标
    public UISprite SpritSkillLevel;//技能/魔法的星级
    public UILocalize LocalizeSkillDes;//技能描述

    public void InitSkillInfo(int skillId)
    {
        PassiveSkillTemplate PassiveSkill = PassiveSkillTemplate.GetTemplate(skillId);//技能/魔法
        SpriteIcon.spriteName = PassiveSkill.Icon;
        SpritSkillLevel.spriteName = "ps_frame_" + PassiveSkill.Star;
        LocalizeSkillDes.SetKey(PassiveSkill.Info, PassiveSkill.InfoParam);
    }
}
