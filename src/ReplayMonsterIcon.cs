/*
 * Shows a monster from a battle record with its level, count and face, plus a tech badge when the
 * unit has a tech other than the default. The badge and the object's BoxCollider start disabled
 * and are turned on only after both checks below pass.
 */
using UnityEngine;

public class ReplayMonsterIcon : MonoBehaviour
{
    public UILabel MonsterLevel;
    public UILabel MonsterCount;
    public UISprite MonsterIcon;
    public UISprite TechIcon;
    public UISprite TechLevel;
    public UILocalize TechName;
    public UILocalize TechInfo;

    public void Init(MailBattleUnit battleUnit)
    {
        this.MonsterLevel.text = battleUnit.mLevel.ToString();
        this.MonsterCount.text = battleUnit.mFightNumber.ToString();
        int id = battleUnit.GetTemplateId();
        this.MonsterIcon.spriteName = MonsterTemplate.GetTemplate(id).ExtendTemplate.Face;

        TechIcon.gameObject.SetActive(false);
        GetComponent<BoxCollider>().enabled = false;
        // When the tech type has no entry in MonsterTechDic, the badge stays hidden and the
        // collider stays off.
        if (!TechTemplate.MonsterTechDic.ContainsKey(battleUnit.mTechType))
        {
            return;
        }
        TechTemplate template = TechTemplate.MonsterTechDic[battleUnit.mTechType][battleUnit.mTechLevel];
        // A tech equal to the default for this monster type also leaves the badge hidden.
        bool isDefault = template.TechType == TechTemplate.GetDefaultTechMonster(MonsterTemplate.GetTemplate(id).MonsterType);
        if (isDefault)
        {
            return;
        }
        GetComponent<BoxCollider>().enabled = true;
        TechIcon.gameObject.SetActive(true);
        TechIcon.spriteName = template.Icon.ToString();
        // The sprite name is built from the tech level, so level 2 gives "TechLevel2".
        TechLevel.spriteName = "TechLevel" + battleUnit.mTechLevel;
        TechName.SetKey(template.NameKey);
        WeaponController.SetTechInfo(TechInfo, template);
    }
}
