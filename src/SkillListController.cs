/*
 * Lists heroes and passive skills and filters the skills by hero. The first BeforeShow clones one
 * hero icon per EHeroType value and one skill icon per key of PassiveSkillTemplate.LevelDics from
 * hidden templates. It keeps them in two dictionaries, so later shows reuse them. Clicking a hero
 * marks which skills that hero has, and clicking a skill fills the four choice icons with its
 * levels 1 to 4.
 */
using System;
using UnityEngine;

public class SkillListController : GuiController
{

    public UITable TableHeroIcon;

    public SkillListHeroIcon AllHero;
    public SkillListHeroIcon HeroIconModel;

    public UIGrid GridSkillIcon;
    public SkillListSkillIcon SkillIconModel;

    public SkillListChoiseIcon ChoiseIcon_1;
    public SkillListChoiseIcon ChoiseIcon_2;
    public SkillListChoiseIcon ChoiseIcon_3;
    public SkillListChoiseIcon ChoiseIcon_4;

    private System.Collections.Generic.Dictionary<int, SkillListHeroIcon> mHeroIcons =
        new System.Collections.Generic.Dictionary<int, SkillListHeroIcon>();
    private System.Collections.Generic.Dictionary<EPassiveSkillType, SkillListSkillIcon> mSkillIcons =
        new System.Collections.Generic.Dictionary<EPassiveSkillType, SkillListSkillIcon>();

    /// <summary>
    /// Limits the automatic filter from the Id attribute to the first show that carries one.
    /// </summary>
    private bool mIsFirst = true;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // Key 0 is the all-heroes icon, so no EHeroType value may be 0, since Dictionary.Add
        // throws on a repeated key.
        if (mHeroIcons.Count == 0)
        {
            HeroIconModel.gameObject.SetActive(false);
            SkillIconModel.gameObject.SetActive(false);

            AllHero.InitIcon(0, OnclickHeroIcon);
            mHeroIcons.Add(0, AllHero);

            foreach (int i in Enum.GetValues(typeof(EHeroType)))
            {
                EHeroType eType = (EHeroType)i;
                SkillListHeroIcon tmpIcon =
                    UnityEngine.GameObject.Instantiate(HeroIconModel, HeroIconModel.transform.position, Quaternion.identity);

                // Clones go under the template's parent and take its scale, so the table and grid
                // lay them out alongside each other.
                tmpIcon.transform.parent = HeroIconModel.transform.parent;
                tmpIcon.transform.localScale = HeroIconModel.transform.localScale;
                tmpIcon.gameObject.SetActive(true);

                tmpIcon.InitIcon(i, OnclickHeroIcon);

                mHeroIcons.Add(i, tmpIcon);
            }

            foreach (EPassiveSkillType i in PassiveSkillTemplate.LevelDics.Keys)
            {
                SkillListSkillIcon tmpIcon =
                    UnityEngine.GameObject.Instantiate(SkillIconModel, SkillIconModel.transform.position, Quaternion.identity);

                tmpIcon.transform.parent = SkillIconModel.transform.parent;
                tmpIcon.transform.localScale = SkillIconModel.transform.localScale;

                tmpIcon.gameObject.SetActive(true);

                tmpIcon.InitIcon(i, OnclickSkillIcon);

                mSkillIcons.Add(i, tmpIcon);
            }

            TableHeroIcon.Reposition();
        }

        // Turns on the hero icon whose key matches Id and turns the rest off; an id with no icon
        // leaves all of them off.
        if (Attribute.Contains("Id"))
        {
            var tmpId = Attribute.Int("Id");
            foreach (var i in mHeroIcons.Keys)
            {
                mHeroIcons[i].Toggle.Set(i == tmpId);
            }

            if (mIsFirst)
            {
                OnclickHeroIcon(tmpId);
                mIsFirst = false;
            }
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.SkillList);
        return true;
    }

    void OnclickHeroIcon(int id)
    {
        foreach (var i in mSkillIcons.Keys)
        {
            var tmpIsMatch = false;
            // Id 0 matches every skill. For any other id, a skill matches when entry 1 of that
            // hero's template list names it. So id 2 lights only the skills in
            // HeroDic[(EHeroType)2][1].
            if (id != 0 && MonsterTemplate.HeroDic[(EHeroType)id][1].PassiveSkillListTypes.Contains(i) ||
                id == 0)
            {
                tmpIsMatch = true;
            }
            mSkillIcons[i].UpdateIcon(tmpIsMatch);
        }
    }

    void OnclickSkillIcon(EPassiveSkillType type)
    {
        // The four choice icons show the chosen skill at levels 1, 2, 3 and 4.
        ChoiseIcon_1.InitIcon(type, 1);
        ChoiseIcon_2.InitIcon(type, 2);
        ChoiseIcon_3.InitIcon(type, 3);
        ChoiseIcon_4.InitIcon(type, 4);
    }
}
