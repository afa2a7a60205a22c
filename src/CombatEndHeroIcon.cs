/*
 * Fills one hero row of the end-of-battle summary. InitHeroIcon looks up the player's Hero by the
 * battle template's hero type and uses it for the evolution marker, experience bar, level, face
 * and star count. The experience gain comes from AttackHeroExpDic and the health from the combat
 * unit. The method returns true, after queuing a level-up animation, when the hero's current
 * template level is above the level it fought at.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatEndHeroIcon : MonoBehaviour
{
    public UISlider ExpBar;
    public UILabel ExpAddValue;
    public UILabel LevelValue;
    public UISprite Face;
    public UISlider HealthBar;
    public UITable TableStar;
    public GameObject StarModel;
    public GameObject ObjEvolution;

    public UISprite ExpSprite;

    CombatUnit mCombatUnit;
    Dictionary<int, GameObject> mStars = new Dictionary<int, GameObject>();

    public bool InitHeroIcon(CombatUnit unit)
    {
        if(GameApp.msLanguage == LanguageType.Chinese)
            ExpSprite.spriteName = "HeroExpIcon2";
        else
			ExpSprite.spriteName = "HeroExpIcon";
        // The template the hero fought with; hero.mMonsterTemplate is its current one, and the two
        // are compared to detect a level-up.
        MonsterTemplate templesate = unit.MonsterTemplate;
        Hero hero = null;
        if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NGAttack || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense)
        {
            hero = GameApp.GameWorld.PlayerTown.Heroes[templesate.HeroType];
            EHeroEvolutionStateType state = hero.GetEvolutionState();
            ObjEvolution.SetActive(state == EHeroEvolutionStateType.Ready);
            // Gain is shown only when the key exists and the value is above zero, e.g. 120 gives
            // "+120"; a missing key or zero leaves the label empty.
            if(GameApp.GameWorld.PlayerTown.BattleSettlement.AttackHeroExpDic.ContainsKey(templesate.HeroType)
                && GameApp.GameWorld.PlayerTown.BattleSettlement.AttackHeroExpDic[templesate.HeroType] > 0)
            {
                ExpAddValue.text = "+" + GameApp.GameWorld.PlayerTown.BattleSettlement.AttackHeroExpDic[templesate.HeroType];
            }
            else
            {
                ExpAddValue.text = string.Empty;
            }
        }
        else
        {
            hero = GameApp.GameWorld.PlayerTown.Heroes[templesate.HeroType];
            EHeroEvolutionStateType state = hero.GetEvolutionState();
            ObjEvolution.SetActive(state == EHeroEvolutionStateType.Ready);
            if (GameApp.GameWorld.PlayerTown.BattleSettlement.AttackHeroExpDic.ContainsKey(templesate.HeroType)
                && GameApp.GameWorld.PlayerTown.BattleSettlement.AttackHeroExpDic[templesate.HeroType] > 0)
            {
                ExpAddValue.text = "+" + GameApp.GameWorld.PlayerTown.BattleSettlement.AttackHeroExpDic[templesate.HeroType];
            }
            else
            {
                ExpAddValue.text = string.Empty;
            }
        }
        // An UpgradeEXP of zero shows a full bar instead of dividing by zero; otherwise 30 of 120
        // gives 0.25.
        if (templesate.UpgradeEXP == 0)
        {
            ExpBar.value = 1;
        }
        else
        {
            ExpBar.value = (float)hero.mExperience / templesate.UpgradeEXP;
        }
        LevelValue.text = hero.mMonsterTemplate.Level + "";
        Face.spriteName = hero.mMonsterTemplate.ExtendTemplate.Face;
        HealthBar.value = unit.HeroHealthPoint;
        InitStar(hero.mStar);
        if (hero.mMonsterTemplate.Level > templesate.Level)
        {
            // PlayNow starts the level-up clip at once rather than after clips already playing.
            GetComponent<Animation>().PlayQueued("HeroLevelUP", QueueMode.PlayNow);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Stars are keyed 1 to number, and Dictionary.Add throws on an existing key, so this runs once
    /// per icon.
    /// </summary>
    void InitStar(int number)
    {
        StarModel.SetActive(false);
        for (int i = 0; i < number; i++)
        {
            GameObject StarObj = Instantiate(StarModel, StarModel.transform.position, Quaternion.identity);
            StarObj.transform.parent = StarModel.transform.parent;
            StarObj.transform.localScale = StarModel.transform.localScale;
            StarObj.SetActive(true);
            mStars.Add(i + 1, StarObj);
        }
        TableStar.Reposition();
    }
}
