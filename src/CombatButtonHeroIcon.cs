/*
 * Drives one hero button in combat, bound to a CombatUnit by InitInfo. InitInfo also fixes the
 * mode: an NpcDefense battle uses Monster.DefenceHeroDic, and any other battle uses
 * Monster.AttackHeroDic. Each frame Update finds the live monster for the hero type and copies its
 * AttackTarget health and energy into the slider and skill overlay. It writes the health back to
 * the unit and marks the skill as ready while the hero is alive with full energy. The icon and
 * skill buttons share one rule: an unsent attacking hero is requested through the mButtonIcon
 * delegate, and a sent, ready hero launches its skill with argument 2 in attack or 1 in defence.
 * The star row is rebuilt from a hidden template object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatButtonHeroIcon : MonoBehaviour
{
    public UIButton ButtonHeroSkill;
    public UIButton ButtonHeroIcon;	
	public UISprite SpriteFace;
	public GameObject ObjLock;
    public UISlider SliderHp;
    public UISprite SpriteSkill;
    public UISprite SpriteSkillIcon;
    public UITable TableStar;
    public GameObject ObjStarModel;
	
    /// <summary>
    /// Update reads mHero.MonsterTemplate in both branches before its own null check, so InitInfo
    /// must run before the first Update.
    /// </summary>
    public CombatUnit mHero;
    /// <summary>
    /// Called with no null check, so the owner must assign it before any click.
    /// </summary>
    public OnclickButtonIcon mButtonIcon;
    /// <summary>
    /// Latches to true once the hero counts as sent and never resets here; from then on the skill
    /// sprites stay shown and the sent check stops running.
    /// </summary>
    bool mIsSended = false;
    /// <summary>
    /// True only when the last Update saw the hero alive with Energy exactly 1. The click handlers
    /// clear it after a launch, so a second click before the next Update does nothing.
    /// </summary>
    bool mIsCanLaunchingSkill = false;
    public bool mIsLock;
	List<GameObject> StarList = new List<GameObject>();


    /// <summary>
    /// Starts true and only InitInfo can switch it to false. It picks the dictionary Update reads
    /// and the skill argument, 2 or 1, passed to CreatHeroSkill.
    /// </summary>
    bool mIsBattleAttack = true;

    void Start()
    {
        ButtonHeroSkill.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickHeroSkill)));
        ButtonHeroIcon.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickHeroIcon)));
    }

    void Update()
    {
        if (mIsBattleAttack)
        {
            // SpriteSkill is an overlay that shrinks as energy fills: Energy 0.25 gives fillAmount
            // 0.75.
            if (Monster.AttackHeroDic.ContainsKey(mHero.MonsterTemplate.HeroType))
            {
                Monster monster = Monster.AttackHeroDic[mHero.MonsterTemplate.HeroType];
                // A key mapped to null ends the whole frame, which also skips the sent check at
                // the end of Update.
                if (monster == null)
                {
                    return;
                }				
                AttackTarget attackTarget = monster.GetComponent<AttackTarget>();
                SliderHp.value = attackTarget.HealthPercent;
                SpriteSkill.fillAmount = 1-attackTarget.Energy;
                mHero.HeroHealthPoint = attackTarget.HealthPercent;
                if (attackTarget.HealthPercent > 0)
                {
                    // Exact float equality, so Energy 0.999 does not count as ready.
                    if (attackTarget.Energy == 1)
                    {
                        SpriteSkillIcon.gameObject.SetActive(true);
                        mIsCanLaunchingSkill = true;
                    }
                    else
                    {
                        SpriteSkillIcon.gameObject.SetActive(false);
                        mIsCanLaunchingSkill = false;
                    }
                }
                else
                {
                    SpriteSkillIcon.gameObject.SetActive(false);
                    mIsCanLaunchingSkill = false;
                    // A dead hero's face goes through AtlasToGray again on every frame while
                    // health stays at zero or below.
                    SpriteFace.atlas = GameGui.AtlasToGray(SpriteFace.atlas);
                }				
            }
        }
        else
        {
            if (Monster.DefenceHeroDic.ContainsKey(mHero.MonsterTemplate.HeroType))
            {
                // In defence mode, being present in DefenceHeroDic is what marks the hero as sent,
                // independent of the assist.
                if (!mIsSended)
                {
                    mIsSended = true;
                    SpriteSkillIcon.gameObject.SetActive(true);
                    SpriteSkill.gameObject.SetActive(true);
                }
                if (Monster.DefenceHeroDic[mHero.MonsterTemplate.HeroType] == null)
                {
                    return;
                }
                AttackTarget attackTarget = Monster.DefenceHeroDic[mHero.MonsterTemplate.HeroType].GetComponent<AttackTarget>();
                SliderHp.value = attackTarget.HealthPercent;
                SpriteSkill.fillAmount = 1 - attackTarget.Energy;
                mHero.HeroHealthPoint = attackTarget.HealthPercent;
                if (attackTarget.HealthPercent > 0)
                {
                    if (attackTarget.Energy == 1)
                    {
                        SpriteSkillIcon.gameObject.SetActive(true);
                        mIsCanLaunchingSkill = true;
                    }
                    else
                    {
                        SpriteSkillIcon.gameObject.SetActive(false);
                        mIsCanLaunchingSkill = false;
                    }
                }
                else
                {                
                    SpriteSkillIcon.gameObject.SetActive(false);
                    mIsCanLaunchingSkill = false;
                    SpriteFace.atlas = GameGui.AtlasToGray(SpriteFace.atlas);
                }
            }
        }
        // In attack mode the sent state comes only from the assist, polled each frame until it
        // latches.
        if (mHero != null && !mIsSended)
        {
            if(GameApp.BattleSystem.Assist.IsSendHero(mHero.MonsterTemplate.HeroType))
            {
                mIsSended = true;
                SpriteSkillIcon.gameObject.SetActive(true);
                SpriteSkill.gameObject.SetActive(true);
            }
        }
    }

    public void InitInfo(CombatUnit hero)
    {
        mHero = hero;
        mIsLock = false;
        ObjLock.SetActive(false);
        if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense)
        {
            mIsBattleAttack = false;
        }
        // Prefixes the hero type number to the object name, e.g. type 3 and "HeroIcon" become
        // "3HeroIcon"; each further call prepends again.
        this.gameObject.name = (int)mHero.MonsterTemplate.HeroType + this.gameObject.name;		
        SpriteFace.spriteName = mHero.MonsterTemplate.ExtendTemplate.Face;
        SliderHp.value = mHero.HeroHealthPoint;
        SpriteSkill.fillAmount = 0;
        if(mHero.MonsterTemplate.SkillTemplate != null)
            SpriteSkillIcon.spriteName = mHero.MonsterTemplate.SkillTemplate.Icon;
        InitStar(mHero.HeroStar);
        // The skill sprites stay hidden until Update latches mIsSended and shows them.
        SpriteSkillIcon.gameObject.SetActive(false);
        SpriteSkill.gameObject.SetActive(false);	
    }
	
    /// <summary>
    /// Destroys earlier clones, then clones the template star once per point, copying its parent
    /// and scale. A count of zero or less leaves no stars.
    /// </summary>
    void InitStar(int star)
    {
        foreach (GameObject obj in StarList)
        {
            Destroy(obj);
        }
        StarList.Clear();
        for (int i = 0; i < star; i++)
        {
            GameObject StarObj = Instantiate(ObjStarModel, ObjStarModel.transform.position, Quaternion.identity);
            StarObj.transform.parent = ObjStarModel.transform.parent;
            StarObj.transform.localScale = ObjStarModel.transform.localScale;
            StarObj.SetActive(true);
            StarList.Add(StarObj);
        }
        // The template is hidden after cloning, so TableStar lays out only the clones.
        ObjStarModel.SetActive(false);
        TableStar.Reposition();
    }

    public void SetLock(bool isLock)
    {
        mIsLock = isLock;
        ObjLock.SetActive(mIsLock);
        if (isLock)
        {
            SpriteFace.atlas = GameGui.AtlasToGray(SpriteFace.atlas);
            // Disabling the collider stops clicks from reaching the button; the handlers also
            // return early while mIsLock is set.
            ButtonHeroIcon.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            SpriteFace.atlas = GameGui.AtlasBack(SpriteFace.atlas);
            ButtonHeroIcon.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Unlike OnclickHeroSkill, a skill launch from the icon also calls mButtonIcon first. In
    /// defence mode the click acts only when the skill is ready.
    /// </summary>
    void OnclickHeroIcon()
    {
        if (mIsLock)
        {
            return;
        }        
        if (mIsBattleAttack)
        {
            if (!GameApp.BattleSystem.Assist.IsSendHero(mHero.MonsterTemplate.HeroType))
            {
                mButtonIcon(ECombatUnitType.Hero, mHero.MonsterTemplate, null);
            }
            else if (mIsCanLaunchingSkill)
            {
                mButtonIcon(ECombatUnitType.Hero, mHero.MonsterTemplate, null);
                GameApp.BattleSystem.CreatHeroSkill(mHero.MonsterTemplate.HeroType, 2);
                mIsCanLaunchingSkill = false;
            }
        }
        else
        {
            if (mIsCanLaunchingSkill)
            {
                mButtonIcon(ECombatUnitType.Hero, mHero.MonsterTemplate, null);
                GameApp.BattleSystem.CreatHeroSkill(mHero.MonsterTemplate.HeroType, 1);
                mIsCanLaunchingSkill = false;
            }
        }
    }

    /// <summary>
    /// Makes the same decisions as OnclickHeroIcon, but a launch does not call mButtonIcon.
    /// </summary>
    void OnclickHeroSkill()
    {
        if (mIsLock)
        {
            return;
        }
        if (mIsBattleAttack)
        {
            if (!GameApp.BattleSystem.Assist.IsSendHero(mHero.MonsterTemplate.HeroType))
            {
                mButtonIcon(ECombatUnitType.Hero, mHero.MonsterTemplate, null);
            }
            else if (mIsCanLaunchingSkill)
            {
                GameApp.BattleSystem.CreatHeroSkill(mHero.MonsterTemplate.HeroType, 2);
                mIsCanLaunchingSkill = false;
            }
        }
        else
        {
            if (mIsCanLaunchingSkill)
            {
                GameApp.BattleSystem.CreatHeroSkill(mHero.MonsterTemplate.HeroType, 1);
                mIsCanLaunchingSkill = false;
            }
        }
    }

}
