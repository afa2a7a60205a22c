/*
 * Describes a passive skill tier by the range its info parameters span across the tier's ten
 * template levels.
 */
using UnityEngine;

public class SkillListChoiseIcon : MonoBehaviour
{
    public UISprite SpriteIcon;
    public UILocalize LocalizeName;
    public UILocalize LocalizeInfo;

    public void InitIcon(EPassiveSkillType type, int level)
    {
        // Each tier covers ten template levels, so tier 2 reads levels 11 and 20. level must be at
        // least 1, and both keys must exist in LevelDics.
        PassiveSkillTemplate t = PassiveSkillTemplate.LevelDics[type][(level - 1) * 10 + 1];
        PassiveSkillTemplate t2 = PassiveSkillTemplate.LevelDics[type][level * 10];

        float p1 = CommonSettings.ToFloat(t.InfoParam[0]);
        float p2 = CommonSettings.ToFloat(t.InfoParam[1]);

        float pp1 = CommonSettings.ToFloat(t2.InfoParam[0]);
        float pp2 = CommonSettings.ToFloat(t2.InfoParam[1]);

        string[] st = new string[2];

        // Equal endpoints print one value; otherwise the text is "first-last", so 5 and 8 give
        // "5-8".
        if (p1 == pp1)
        {
            st[0] = p1.ToString();
        }
        else
        {
            st[0] = p1 + "-" + pp1;
        }

        if (p2 == pp2)
        {
            st[1] = p2.ToString();
        }
        else
        {
            st[1] = p2 + "-" + pp2;
        }

        SpriteIcon.spriteName = t.Icon;
        LocalizeName.SetKey(t.Names[1]);
        LocalizeInfo.SetKey(t.Info, st);


    }
}
