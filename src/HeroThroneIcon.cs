/*
 * A single hero slot on the throne screen. With isStation true it shows the hero stationed at the
 * throne; with isStation false it shows one hero from the roster list. InitHero stores the throne,
 * hero and mode, then fills the face, stars, level, experience, HP, rest marker, evolution arrows
 * and spirit timer. In list mode it also picks a stationed, owned, locked or purchasable look. The
 * click handlers read the fields InitHero stored. Unlocking ends in SureUnlockHero, which recruits
 * the hero, redraws the slot, reports to the server and may station the hero at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroThroneIcon : MonoBehaviour
{
    /// <summary>
    /// Invoked with no arguments after OnclickFace cancels or completes a stationing, before the
    /// server is told.
    /// </summary>
    public OnStationHero OnStationHero;
    public UIButton ButtonInfo;
    public GameObject ObjLock;
    public GameObject ObjCommand;
    public UIButton ButtonStation;
    public UIButton ButtonAddStar;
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
    public UISprite SpriteBackGroud;

    public GameObject ObjRest;

    public GameObject ObjArrows;

    public UILabel LabelSpiritTime;

    public GameObject Stationed;

    public UIButton ButtonUnlock;

    public UISprite UnlockCurrency;

    public UILabel UnlockPrice;

    HeroThrone mHeroThrone;

    Hero mHero;

    bool mIsStation;

    /// <summary>
    /// Set by InitHero only when a listed hero is already stationed at some throne or owned by the
    /// throne's town; OnclickFace will not station a hero without it.
    /// </summary>
    bool mIsCanStation;

    /// <summary>
    /// Star clones made by InitStar; every call destroys them and builds a fresh set, so stars
    /// never pile up across redraws.
    /// </summary>
    List<GameObject> mStars = new List<GameObject>();

    /// <summary>
    /// Raised by SureUnlockHero with the newly recruited hero, after the slot has been redrawn.
    /// </summary>
    public System.Action<Hero> ActionRecruitHero;

    public UISprite ExpIcon;

    void Start()
    {
        ButtonInfo.onClick.Add(new EventDelegate(OnclickInfo));
        // The station, add-star and unlock buttons may be left unassigned, so each is checked for
        // null; ButtonInfo is always wired.
        if (ButtonStation != null)
            ButtonStation.onClick.Add(new EventDelegate(OnclickFace));
        if (ButtonAddStar != null)
            ButtonAddStar.onClick.Add(new EventDelegate(OnclickAddStar));
        if (ButtonUnlock != null)
            ButtonUnlock.onClick.Add(new EventDelegate(OnclickUnlock));
    }

    public void InitHero(HeroThrone heroThrone, Hero hero, bool isStation)
    {
        mHeroThrone = heroThrone;
        mHero = hero;
        mIsStation = isStation;
        gameObject.SetActive(true);
        // In station mode an empty slot hides the whole icon. In list mode it stays visible, with
        // no face, stars, info button, experience bar or HP bar.
        if (hero == null)
        {
            Face.spriteName = string.Empty;
            InitStar(0);
            ButtonInfo.gameObject.SetActive(false);
            ExpSlider.gameObject.SetActive(false);
            HPSlider.gameObject.SetActive(false);
            if (!mIsStation)
            {

                Stationed.SetActive(false);
                ButtonUnlock.gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            ButtonInfo.gameObject.SetActive(true);
            ExpSlider.gameObject.SetActive(true);
            if (ObjLock != null)
            {
                ObjLock.SetActive(false);
            }
            HPSlider.gameObject.SetActive(true);
            Face.spriteName = hero.mMonsterTemplate.ExtendTemplate.Face;

            // Any gray atlas left by an earlier InitHero on this reused icon is restored first,
            // because the locked branches below switch these sprites to gray.
            Face.atlas = GameGui.AtlasBack(Face.atlas);


            SpriteType.spriteName = hero.mMonsterTemplate.ExtendTemplate.AttibuteTypeSprite;
            SpriteType.atlas = GameGui.AtlasBack(SpriteType.atlas);
            InitStar(hero.mStar);


            LevelLabel.text = hero.mMonsterTemplate.Level + string.Empty;
            // The sprite is swapped only if its name already contains "HeroExpIcon";
            // "HeroExpIcon2" also matches, so the icon can switch in either direction when the
            // language changes.
            if(ExpIcon != null && ExpIcon.spriteName.Contains("HeroExpIcon"))
            {
                if(GameApp.msLanguage == LanguageType.Chinese)
                {
                    ExpIcon.spriteName = "HeroExpIcon2";
                }
                else
                {
                    ExpIcon.spriteName = "HeroExpIcon";
                }
            }
            ExpSlider.gameObject.SetActive(true);
            ExpLabel.text = hero.mExperience + "/" + hero.mMonsterTemplate.UpgradeEXP;
            // The fill is experience over the level-up cost; for example, 30 of 120 gives 0.25.
            ExpSlider.value = (float)hero.mExperience / hero.mMonsterTemplate.UpgradeEXP;
            // A template with UpdateTo of 0 counts as max level: the bar is forced full, the
            // number is hidden and the max marker is shown.
            if (mHero.mMonsterTemplate.UpdateTo == 0)
            {
                ObjLevelMax.SetActive(true);
                ExpLabel.gameObject.SetActive(false);
                ExpSlider.value = 1;
            }
            else
            {
                ObjLevelMax.SetActive(false);
                ExpLabel.gameObject.SetActive(true);
            }

            // mHpLife is a fraction of HealthValue, and the current HP is truncated to an int;
            // HealthValue 800 with mHpLife 0.5 shows "400 / 800" and a half-full bar.
            HPLabel.text = (int)(hero.HealthValue * hero.mHpLife) + " / " + hero.HealthValue;
            HPSlider.value = hero.mHpLife;


            ObjRest.SetActive(mHero.mState != 0);

            SpriteBackGroud.atlas = GameGui.AtlasBack(SpriteBackGroud.atlas);

            EHeroEvolutionStateType evolutionState = mHero.GetEvolutionState();
            if (evolutionState == EHeroEvolutionStateType.Ready
                || evolutionState == EHeroEvolutionStateType.LessResource)
            {
                ObjArrows.SetActive(true);
            }
            else
            {
                ObjArrows.SetActive(false);
            }

            // The time left is written once per InitHero call; nothing in this class refreshes it
            // afterwards.
            if (mHero.SpiritStartTime > 0)
            {
                LabelSpiritTime.parent.gameObject.SetActive(true);
                LabelSpiritTime.text = GameWorld.GetTimeString(mHero.GetSpiritTimeLeft(), false) + string.Empty;
            }
            else
            {
                LabelSpiritTime.parent.gameObject.SetActive(false);
            }

            // Cleared before the branches so that only the stationed and owned cases below
            // re-enable stationing.
            mIsCanStation = false;

            // List-mode branches are tested in order and the first match wins: stationed
            // somewhere, owned, never recruitable (negative RecruitPiece, grayed with a lock), not
            // yet unlockable (grayed, no button), or unowned and unlockable (grayed, with a price
            // button).
            if (!mIsStation)
            {
                if (GameApp.GameWorld.PlayerTown.GetHeroSationThrone(mHero) != null)
                {
                    Stationed.SetActive(true);
                    ButtonUnlock.gameObject.SetActive(false);
                    mIsCanStation = true;
                }
                else if (mHeroThrone.mTown.Heroes.ContainsKey(mHero.mMonsterTemplate.HeroType))
                {
                    Stationed.SetActive(false);
                    ButtonUnlock.gameObject.SetActive(false);
                    mIsCanStation = true;
                }
                else if (mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece < 0)
                {
                    if (ObjLock != null)
                    {
                        ObjLock.SetActive(true);
                    }
                    Face.atlas = GameGui.AtlasToGray(Face.atlas);
                    SpriteType.atlas = GameGui.AtlasToGray(SpriteType.atlas);

                    Stationed.SetActive(false);
                    ButtonUnlock.gameObject.SetActive(false);
                    ExpSlider.gameObject.SetActive(false);
                    HPSlider.gameObject.SetActive(false);

                    SpriteBackGroud.atlas = GameGui.AtlasToGray(SpriteBackGroud.atlas);
                }
                else if (!mHeroThrone.mTown.IsCanUnlockHero(mHero.mMonsterTemplate.HeroType))
                {
                    Face.atlas = GameGui.AtlasToGray(Face.atlas);
                    SpriteType.atlas = GameGui.AtlasToGray(SpriteType.atlas);

                    Stationed.SetActive(false);
                    ButtonUnlock.gameObject.SetActive(false);
                    ExpSlider.gameObject.SetActive(false);
                    HPSlider.gameObject.SetActive(false);

                    SpriteBackGroud.atlas = GameGui.AtlasToGray(SpriteBackGroud.atlas);
                }
                else if (!mHeroThrone.mTown.Heroes.ContainsKey(mHero.mMonsterTemplate.HeroType))
                {
                    Stationed.SetActive(false);

                    Face.atlas = GameGui.AtlasToGray(Face.atlas);
                    SpriteType.atlas = GameGui.AtlasToGray(SpriteType.atlas);
                    ButtonUnlock.gameObject.SetActive(true);
                    UnlockCurrency.spriteName = mHero.mMonsterTemplate.RecruitCurrencyType.ToString();
                    // A RecruitPiece of 0 shows "Free"; any other value shows the number.
                    UnlockPrice.text = mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece == 0 ? "Free" : mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece + string.Empty;
                    ExpSlider.gameObject.SetActive(false);
                    HPSlider.gameObject.SetActive(false);
                    // The price turns to the shortage colour when the player cannot afford it, but
                    // the button stays active.
                    if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(
                        mHero.mMonsterTemplate.RecruitCurrencyType,
                        mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece))
                    {
                        UnlockPrice.color = Color.white;
                    }
                    else
                    {
                        UnlockPrice.color = CommonSettings.ColorLess;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the command object and hides the station and add-star buttons, each only if it is
    /// assigned.
    /// </summary>
    public void HiddenButtons()
    {
        if (ObjCommand != null)
        {
            ObjCommand.SetActive(true);
        }
        if (ButtonStation != null)
        {
            ButtonStation.gameObject.SetActive(false);
        }
        if (ButtonAddStar != null)
        {
            ButtonAddStar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clones the hidden star template once per star under the template's parent, keeping its local
    /// scale, then re-lays the table. For example, star 3 yields three clones.
    /// </summary>
    void InitStar(int star)
    {
        foreach (GameObject go in mStars)
        {
            Destroy(go);
        }
        mStars.Clear();

        ObjStarModel.SetActive(false);
        for (int i = 0; i < star; i++)
        {
            GameObject starModel = Instantiate(ObjStarModel, ObjStarModel.transform.position,
                Quaternion.identity);

            starModel.transform.parent = ObjStarModel.transform.parent;
            starModel.transform.localScale = ObjStarModel.transform.localScale;

            starModel.SetActive(true);
            mStars.Add(starModel);
        }
        TableStar.enabled = true;
        TableStar.Reposition();

        // At five or more stars, the add-star button sprite is grayed.
        if (star >= 5 && ButtonAddStar != null)
        {
            UISprite spriteStar = ButtonAddStar.GetComponent<UISprite>();
            spriteStar.atlas = GameGui.AtlasToGray(spriteStar.atlas);
        }
    }

    /// <summary>
    /// Redraws the stars from the stored hero, and does nothing for an empty slot.
    /// </summary>
    public void InitStar()
    {
        if (mHero != null)
        {
            InitStar(mHero.mStar);
        }
    }

    void OnclickInfo()
    {
        GameApp.GameWorld.CloseBattlePrepare();

        // The battle-prepare view is closed before the hero panel opens with the stored hero.
        GameApp.GameGui.OpenUI(EUiPanel.Hero, new XTable(), mHero);
    }

    void OnclickFace()
    {
        // In station mode a click always unstations. In list mode, stationing needs mIsCanStation
        // and a true result from StationHero. A hero that can never be recruited gets a tip, and
        // any other case does nothing.
        if (mIsStation)
        {
            mHeroThrone.CancelStationHero();
            if (OnStationHero != null)
            {
                OnStationHero();
            }

            // The cancellation is reported with a value of 0, in place of the monster type sent
            // when stationing.
            GameApp.GameWorld.SendStationedHero(0);
        }
        else if (mIsCanStation && mHeroThrone.StationHero(mHero.mMonsterTemplate.HeroType) == true)
        {
            if (OnStationHero != null)
            {
                OnStationHero();
            }

            if (mHero != null)
            {
                GameApp.GameWorld.SendStationedHero((int)mHero.mMonsterTemplate.MonsterType);
            }
        }
        else if (mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece < 0)
        {
            GameApp.GameGui.AddTips(ETipsType.CanotRecruitHero);
        }
    }

    void OnclickAddStar()
    {
        // Upgrades are offered only below five stars, matching the gray-out in InitStar.
        if (mHero.mStar < 5)
        {
            XTable data = new XTable();
            data["HeroType"] = (int)mHero.mMonsterTemplate.HeroType;
            data["IsUpgrade"] = 1;
            GameApp.GameGui.OpenUI(EUiPanel.HeroAddStarPrepare, data);
        }
    }

    /// <summary>
    /// A free hero is recruited at once. Otherwise a confirmation window opens, and SureUnlockHero
    /// runs only when the player accepts.
    /// </summary>
    void OnclickUnlock()
    {
        if (mHero.mMonsterTemplate.ExtendTemplate.RecruitPiece == 0)
        {
            SureUnlockHero();
        }
        else
        {
            XTable data = new XTable();
            data["Type"] = 8;
            data["HeroId"] = mHero.mMonsterTemplate.TemplateID;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, data, new OnClickYes(SureUnlockHero));
        }
    }

    void SureUnlockHero()
    {
        // A null result means the recruit did not happen, and nothing else runs.
        Hero hero = GameApp.GameWorld.PlayerTown.RecruitHero(
            mHero.mMonsterTemplate.HeroType, true);
        if (hero != null)
        {
            // Redrawing in list mode with the new hero replaces mHero. Because the hero is now
            // owned, this sets mIsCanStation, which lets the OnclickFace call below station it.
            InitHero(mHeroThrone, hero, false);

            if (ActionRecruitHero != null)
            {
                ActionRecruitHero(mHero);
            }

            // If the currently chosen throne has no stationed hero, the new recruit is stationed
            // there automatically.
            HeroThrone throne = (HeroThrone)GameApp.GameGui.ChoisedFacility;
            GameApp.GameWorld.SendUnlockHero(hero);
            if (throne != null && throne.mStationHero == null)
            {
                OnclickFace();
            }
        }
    }
}
