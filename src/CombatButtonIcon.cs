/*
 * Drives one unit button in the combat bar for a monster, a magic or, by fallback, a hero unit
 * bound by Init. Each frame Update shows the unit's remaining count and, while a free-count tech
 * applies, its free count in an extra badge. Init fills the photo, level and object name from the
 * matching template and shows a tech badge for monsters that use a non-default tech. SetLock grays
 * the photo and disables the collider, and a click forwards the unit through the mdButtonIcon
 * delegate unless the button is locked.
 */
using UnityEngine;

public class CombatButtonIcon : MonoBehaviour
{
    public OnclickButtonIcon mdButtonIcon;
    public UIButton ButtonIcon;
    public UISprite Background;
    public GameObject ObjLock;
    public UISprite LevelStar1;
    public UISprite LevelStar2;
    public UISprite LevelStar3;
    public UISprite LevelStar4;
    public UISprite LevelStar5;
    public UISprite LevelStar6;
    public UILabel LevelValue;
    public UISprite Photo;
    public UILabel TextX;
    public UILabel Value;
    public CombatUnit mMonster;
    public bool mIsLock;

    public UISprite TechLevel;
    public UISprite TechIcon;

    public GameObject AdditionalGo;
    public UILabel AdditionalValue;

    void Start()
    {
        ButtonIcon.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickIcon)));
    }

    void Update()
    {
        // Tolerates a button that was never initialised by doing nothing.
        if (mMonster != null)
        {
            Value.text = mMonster.Count + "";
            // At zero or below, Background and Photo go through AtlasToGray each frame; nothing in
            // this class restores Background.
            if (mMonster.Count <= 0)
            {
                Background.atlas = GameGui.AtlasToGray(Background.atlas);
                Photo.atlas = GameGui.AtlasToGray(Photo.atlas);
            }

            // The badge follows IsFreeCountTech on every frame, so it can appear or vanish
            // mid-battle.
            if (mMonster.IsFreeCountTech())
            {
                AdditionalGo.SetActive(true);
                AdditionalValue.text = mMonster.FreeCount + "";
            }
            else
            {
                AdditionalGo.SetActive(false);
            }

        }
    }

    public void Init(CombatUnit monster)
    {
        mMonster = monster;
        mIsLock = false;
        ObjLock.SetActive(false);
        // Both tech sprites are hidden first so a reused button drops an earlier badge; only the
        // monster branch can show them again.
        TechIcon.gameObject.SetActive(false);
        TechLevel.gameObject.SetActive(false);
        // Any type other than Magic or Monster falls through to the hero branch and is named by
        // HeroType.
        if (monster.CombatUnitType == ECombatUnitType.Magic)
        {
            Photo.spriteName = mMonster.MagicTemplate.Face;
            LevelValue.text = mMonster.MagicTemplate.Level + "";
            // Prefixes the type number to the object name, e.g. type 4 and "Icon" become "4Icon";
            // each further call prepends again.
            this.gameObject.name = (int)mMonster.MagicTemplate.MagicType + this.gameObject.name;
        }
        else if (monster.CombatUnitType == ECombatUnitType.Monster)
        {
            Photo.spriteName = mMonster.MonsterTemplate.ExtendTemplate.Face;
            LevelValue.text = mMonster.MonsterTemplate.Level + "";
            this.gameObject.name = (int)mMonster.MonsterTemplate.MonsterType + this.gameObject.name;
            Tech techUse = GameApp.GameWorld.PlayerTown.GetMonsterTech(mMonster.MonsterTemplate.MonsterType);
            if (techUse != null && !techUse.isUseDefaultTech())
            {
                TechTemplate techTemplate = techUse.GetTechTemplateUse();
                TechIcon.spriteName = techTemplate.Icon.ToString();
                TechIcon.atlas = GameGui.GetAtlas(techTemplate.IconAtlas);
                // The level picks the sprite by name, e.g. level 2 gives "TechLevel2".
                TechLevel.spriteName = "TechLevel" + techTemplate.Level;
                TechIcon.gameObject.SetActive(true);
                TechLevel.gameObject.SetActive(true);
            }
        }
        else
        {
            Photo.spriteName = mMonster.MonsterTemplate.ExtendTemplate.Face;
            LevelValue.text = mMonster.MonsterTemplate.Level + "";
            this.gameObject.name = (int)mMonster.MonsterTemplate.HeroType + this.gameObject.name;
        }
    }

    public void SetLock(bool isLock)
    {
        mIsLock = isLock;
        ObjLock.SetActive(mIsLock);
        if (isLock)
        {
            Photo.atlas = GameGui.AtlasToGray(Photo.atlas);
            ButtonIcon.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            Photo.atlas = GameGui.AtlasBack(Photo.atlas);
            ButtonIcon.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Overwrites the level text that Init set.
    /// </summary>
    public void InitLevel(int level)
    {
        LevelValue.text = level + "";
    }

    void OnclickIcon()
    {
        if (!mIsLock)
        {
            // Always passes MonsterTemplate and a null magic template, whatever the unit type. The
            // delegate must be assigned before any click.
            mdButtonIcon(mMonster.CombatUnitType, mMonster.MonsterTemplate, null);
        }
    }
}
