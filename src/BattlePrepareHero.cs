/*
 * Renders one hero slot: face, type, star row, level, experience, HP, rest state, spirit timer and
 * evolution arrows. InitHero fills everything from a Hero and rebuilds the star row. UpdateHero,
 * called repeatedly by the parent, refreshes only HP, rest state and the spirit timer. mHero also
 * tells the parent whether this slot holds a hero.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePrepareHero : MonoBehaviour
{
    public UISprite Face;
    public UISprite SpriteType;
    public UITable TableStar;
    public GameObject ObjStarModel;
    public UISlider ExpSlider;
    public UILabel ExpLabel;
    public UILabel LevelLabel;
    public GameObject ObjLevelMax;
    public UISlider HPSlider;
    public UILabel HPLabel;
    public GameObject ObjRest;
    public GameObject ObjArrows;
    public UILabel LabelSpiritTime;
    
    /// <summary>
    /// Null for an empty slot. InitHero(null) returns early and leaves the other visuals as they
    /// were.
    /// </summary>
    public Hero mHero;
    private List<GameObject> mStars = new List<GameObject>();
    
    public void InitHero(Hero hero)
    {
        mHero = hero;
        if (mHero == null)
        {
            return;
        }
        gameObject.SetActive(true);
        ExpSlider.gameObject.SetActive(true);
        HPSlider.gameObject.SetActive(true);

        Face.spriteName = hero.mMonsterTemplate.ExtendTemplate.Face;
        Face.atlas = GameGui.AtlasBack(Face.atlas);

        SpriteType.spriteName = hero.mMonsterTemplate.ExtendTemplate.AttibuteTypeSprite;
        SpriteType.atlas = GameGui.AtlasBack(SpriteType.atlas);

        InitStar(hero.mStar);

        LevelLabel.text = hero.mMonsterTemplate.Level + string.Empty;

        ExpSlider.gameObject.SetActive(true);
        ExpLabel.text = hero.mExperience + "/" + hero.mMonsterTemplate.UpgradeEXP;
        // The float cast avoids integer division: 30 of 120 gives 0.25.
        ExpSlider.value = (float)hero.mExperience/hero.mMonsterTemplate.UpgradeEXP;
        // An UpdateTo of zero marks the top level, where the experience text is hidden and the bar
        // shows full.
        if (mHero.mMonsterTemplate.UpdateTo == 0)
        {
            ObjLevelMax.SetActive(true);
            ExpLabel.gameObject.SetActive(false);
            ExpSlider.value = 1f;
        }
        else
        {
            ObjLevelMax.SetActive(false);
            ExpLabel.gameObject.SetActive(true);
        }

        // mHpLife is a fraction of HealthValue. Example: 1200 max at 0.5 shows "600 / 1200",
        // truncated to an int.
        HPLabel.text = (int)(hero.HealthValue * hero.mHpLife) + " / " + hero.HealthValue;
        HPSlider.value = hero.mHpLife;

        ObjRest.SetActive(mHero.mState == EHeroState.Rest);
        
        EHeroEvolutionStateType evolutionState = mHero.GetEvolutionState();

        // Arrows show when evolution is Ready or only short of resources.
        if (evolutionState == EHeroEvolutionStateType.Ready ||
            evolutionState == EHeroEvolutionStateType.LessResource)
        {
            ObjArrows.SetActive(true);
        }
        else
        {
            ObjArrows.SetActive(false);
        }

        // A positive SpiritStartTime shows the timer. The label's parent is toggled so its
        // container hides along with the text.
        if (mHero.SpiritStartTime > 0)
        {
            LabelSpiritTime.parent.gameObject.SetActive(true);
            LabelSpiritTime.text = GameWorld.GetTimeString(mHero.GetSpiritTimeLeft(), false) + string.Empty;
        }
        else
        {
            LabelSpiritTime.parent.gameObject.SetActive(false);
        }

    }

    public void UpdateHero() //刷新数据
    {
        if (mHero != null)
        {
            HPLabel.text = (int)(mHero.HealthValue * mHero.mHpLife) + " / " + mHero.HealthValue;
            HPSlider.value = mHero.mHpLife;
            ObjRest.SetActive(mHero.mState == EHeroState.Rest);
			
            if (mHero.SpiritStartTime > 0)
            {
                LabelSpiritTime.parent.gameObject.SetActive(true);
                LabelSpiritTime.text = GameWorld.GetTimeString(mHero.GetSpiritTimeLeft(), false) + string.Empty;
            }
            else
            {
                LabelSpiritTime.parent.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Destroys the previous stars before cloning the hidden template, so re-initialising never
    /// piles up stars; a star count of zero leaves an empty row.
    /// </summary>
    void InitStar(int star)
    {
        foreach (GameObject item in mStars)
        {
            Destroy(item);
        }
        mStars.Clear();
        ObjStarModel.SetActive(false);
        for (int i = 0; i < star; i++)
        {
            GameObject obj = Instantiate(ObjStarModel, ObjStarModel.transform.position, Quaternion.identity);
            obj.transform.parent = ObjStarModel.transform.parent;
            obj.transform.localScale = ObjStarModel.transform.localScale;
            obj.SetActive(true);
            mStars.Add(obj);
        }
        TableStar.Reposition();
    }
}
