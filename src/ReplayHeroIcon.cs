/*
 * Builds a hero icon for a replay: the face sprite and level come from the hero template, and the
 * icon gets one star object per star and one skill icon per skill id. Each InitHeroInfo call
 * destroys the stars and skill icons made by the previous call before cloning new ones from the
 * hidden models, so one icon can be reused for different heroes. After cloning, each group's
 * UITable is repositioned to lay out the new children.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReplayHeroIcon : MonoBehaviour
{

    public UISprite SpriteIcon;//英雄头像

    public UILabel LabelHeroLevel;//英雄等级

    public UITable TableStar;//星级格子
    public GameObject ObjStarModel;//星级模板

    public UITable TableSkills;//魔法或者技能的格子
    public ReplaySkillIcon SkillIconModel;//魔法图标相关

    private List<GameObject> mStarList = new List<GameObject>();
    private List<ReplaySkillIcon> mSkillIconList = new List<ReplaySkillIcon>();

    public void InitHeroInfo(int templateId, int star, List<int> skills)
    {
        MonsterTemplate hero = MonsterTemplate.GetTemplate(templateId);
        SpriteIcon.spriteName = hero.ExtendTemplate.Face;
        LabelHeroLevel.text = hero.Level.ToString();
        this.InitStar(star);//初始化星级

        // Clones from an earlier call are destroyed and the list is cleared. The model itself is
        // kept but hidden, so it is neither shown nor laid out.
        foreach (ReplaySkillIcon icon in mSkillIconList)
        {
            Destroy(icon.gameObject);
        }
        mSkillIconList.Clear();
        SkillIconModel.gameObject.SetActive(false);
        // An empty skill list leaves no icons, but the table is still repositioned.
        if (skills.Count > 0)
        {
            foreach (int theId in skills)
            {
                // Each clone is parented next to the model and copies its scale so that it lands
                // in the same table; it is activated only after parenting.
                ReplaySkillIcon theicon = Object.Instantiate<ReplaySkillIcon>(SkillIconModel, SkillIconModel.transform.position, Quaternion.identity);
                theicon.transform.parent = SkillIconModel.transform.parent;
                theicon.transform.localScale = SkillIconModel.transform.localScale;
                theicon.transform.position = SkillIconModel.transform.position;
                theicon.gameObject.SetActive(true);
                theicon.InitSkillInfo(theId);
                mSkillIconList.Add(theicon);
            }
        }
        TableSkills.Reposition();
    }

    private void InitStar(int star)
    {
        foreach (GameObject temStar in mStarList)
        {
            Destroy(temStar);
        }
        mStarList.Clear();
        ObjStarModel.SetActive(false);

        // A star count of zero or less creates no stars; a count of 3 creates three clones.
        for (int i = 0; i < star; ++i)
        {
            GameObject starObj = Object.Instantiate<GameObject>(ObjStarModel, ObjStarModel.transform.position, Quaternion.identity);
            starObj.transform.parent = ObjStarModel.transform.parent;
            starObj.transform.position = ObjStarModel.transform.position;
            starObj.transform.localScale = ObjStarModel.transform.localScale;
            starObj.SetActive(true);
            mStarList.Add(starObj);
        }
        TableStar.Reposition();
    }
}
