/*
 * Drives the hero panel for one HeroThrone. Open stores the throne, builds or refreshes one icon
 * per hero type, shows the hero-piece count and blood button, and in guided mode ticks the toggle
 * that matches the requested attribute. Icons are cloned from three templates according to
 * HeroStage and kept in mHeroIcons by hero type; the first build creates them and later calls only
 * re-initialize them. Station and recruit callbacks from the icons come back here to rebuild the
 * list, reopen the BuildFunction panel and update the buttons, while PresentData keeps the heal
 * button and its crystal cost current.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HeroThroneController : MonoBehaviour
{
    public UIButton ButtonSummon;
    public UILabel LabelHeroPieceNumber;
    public UILabel HeroNumberLabel;
    public GameObject ObjNoHero;
    public HeroThroneIcon StationHeroIcon;

    public UIGrid GridBloodHeroes;
    public HeroThroneIcon HeroIconBloodModel;
    public UIGrid GridAttackHeroes;
    public HeroThroneIcon HeroIconAttackModel;
    public UIGrid GridSupportHeroes;
    public HeroThroneIcon HeroIconSupportModel;


    public UIToggle Toggle1;
    public UIToggle Toggle2;
    public UIToggle Toggle3;

    /// <summary>
    /// Set by Open. UpdateHealthButton checks it for null, but the click handlers and InitHeroList
    /// expect Open to have run first.
    /// </summary>
    HeroThrone mHeroThrone;

    public UIButton ButtonBlood;
    public UILabel LabelBloodNumber;


    public UIButton ButtonHealth;
    public UILabel LabelHealthCostCrystal;

    public UIButton ButtonSkillList;

    /// <summary>
    /// One cloned icon per hero type. It stays null until the first InitHeroList call, which
    /// HiddenAll allows for.
    /// </summary>
    Dictionary<EHeroType, HeroThroneIcon> mHeroIcons;

	// Use this for initialization
    void Start()
    {
        // Button callbacks are attached once here. Every handler reads state that Open sets later.
        ButtonSummon.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnClickSummon)));
        ButtonSkillList.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickSkillList)));

        ButtonBlood.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnClickBlood)));

        ButtonHealth.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnClickHealth)));
	}

    public void Open(HeroThrone heroThrone)
    {
        mHeroThrone = heroThrone;
        InitHeroList();
        LabelHeroPieceNumber.text = GameApp.GameWorld.PlayerTown.HeroPiece.ToString();


        UpdateBloodButton();

        // All three toggles are cleared before one is set, so only the matching one ends up on:
        // Blood picks Toggle1, Attack picks Toggle2, and any other type picks Toggle3.
        if(NGController.mIsNGing)
        {
            EHeroAttributeType type = GameApp.msInstance.GetNGController().mHeroAttributeType;
            Toggle2.Set(false);
            Toggle3.Set(false);
            Toggle1.Set(false);
            if(type == EHeroAttributeType.Blood)
            {
                Toggle1.Set(true);
            }
            else if(type == EHeroAttributeType.Attack)
            {
                Toggle2.Set(true);
            }
            else
            {
                Toggle3.Set(true);
            }
        }

        // Runs after the list is built or refreshed, so each hero icon starts with its per-icon
        // buttons hidden. The station icon is not part of mHeroIcons.
        HiddenAll();
    }

    public void PresentData(float elapsed)
    {
        UpdateHealthButton();

    }

    /// <summary>
    /// Re-draws the stars on that type's icon, if one exists, and always on the station icon.
    /// </summary>
    public void RefreshHeroIcon(EHeroType type)
    {
        if (mHeroIcons.ContainsKey(type))
        {
			mHeroIcons[type].InitStar();
        }

		StationHeroIcon.InitStar();
    }

    void HiddenAll()
    {
        if (mHeroIcons != null )
        {
            foreach (HeroThroneIcon icon in mHeroIcons.Values)
            {
                icon.HiddenButtons();
            }
        }
    }

    void InitHeroList()
    {
        // The first call creates the icons. Later calls go to UpdateHeroes and reuse the same
        // clones.
        if(mHeroIcons == null)
        {
            mHeroIcons = new Dictionary<EHeroType, HeroThroneIcon>();
            // The templates stay hidden, and each clone is activated on its own.
            HeroIconBloodModel.gameObject.SetActive(false);
            HeroIconAttackModel.gameObject.SetActive(false);
            HeroIconSupportModel.gameObject.SetActive(false);
            List<Hero> tempHeroList = mHeroThrone.mTown.GetAllHero();

            // With no stationed hero, the placeholder object is shown and the hidden station icon
            // is initialized with a null hero.
            if(mHeroThrone.mStationHero == null)
            {
                ObjNoHero.gameObject.SetActive(true);
                StationHeroIcon.gameObject.SetActive(false);
                StationHeroIcon.InitHero(mHeroThrone, null, true);
            }
            else
            {
                ObjNoHero.gameObject.SetActive(false);
                StationHeroIcon.gameObject.SetActive(true);
            }

            StationHeroIcon.OnStationHero = OnStationHero;

            foreach(Hero hero in tempHeroList)
            {
                if (mHeroThrone.mStationHero == hero)
                {
                    StationHeroIcon.InitHero(mHeroThrone, hero, true);
                }

                HeroThroneIcon tempHeroIconModel = null;
                // HeroStage 1, 2 and 3 choose the blood, attack and support template, and so the
                // grid that the clone ends up in.
                if (hero.mMonsterTemplate.ExtendTemplate.HeroStage == 1)
                {
                    tempHeroIconModel = HeroIconBloodModel;
                }
                else if (hero.mMonsterTemplate.ExtendTemplate.HeroStage == 2)
                {
                    tempHeroIconModel = HeroIconAttackModel;
                }
                else if (hero.mMonsterTemplate.ExtendTemplate.HeroStage == 3)
                {
                    tempHeroIconModel = HeroIconSupportModel;
                }

                HeroThroneIcon tempHeroIcon = UnityEngine.Object.Instantiate(tempHeroIconModel, tempHeroIconModel.transform.position, Quaternion.identity);
                // Assigning transform.parent keeps the world scale, so the template's local scale
                // is copied back afterwards to match the template.
                tempHeroIcon.transform.parent = tempHeroIconModel.transform.parent;
                tempHeroIcon.transform.localScale = tempHeroIconModel.transform.localScale;
                tempHeroIcon.gameObject.SetActive(true);
                // Adds the stage digit and the hero type padded to two digits. For example, stage
                // 2 and type 7 add "207".
                tempHeroIcon.name += hero.mMonsterTemplate.ExtendTemplate.HeroStage + ((int)hero.mMonsterTemplate.HeroType).ToString().PadLeft(2, '0');

                tempHeroIcon.InitHero(mHeroThrone, hero, false);
                tempHeroIcon.ActionRecruitHero = OnRecuitHero;
                tempHeroIcon.OnStationHero += OnStationHero;
                // Dictionary.Add throws if a type is already present, so each HeroType may appear
                // only once in GetAllHero.
                mHeroIcons.Add(hero.mMonsterTemplate.HeroType, tempHeroIcon);
            }

            // Owned heroes over all heroes. For example, 3 owned out of 12 shows "3/12".
            HeroNumberLabel.text = mHeroThrone.mTown.Heroes.Count + "/" +tempHeroList.Count;
        }
        else
        {
            UpdateHeroes();
        }

        // Runs on both paths, so the grids re-lay out their children after every build or refresh.
        GridBloodHeroes.Reposition();
        GridAttackHeroes.Reposition();
        GridSupportHeroes.Reposition();
    }


    void UpdateHeroes()
    {
        if (mHeroThrone.mStationHero == null)
        {
            ObjNoHero.gameObject.SetActive(true);
            StationHeroIcon.gameObject.SetActive(false);
        }
        else
        {
            ObjNoHero.gameObject.SetActive(false);
            StationHeroIcon.gameObject.SetActive(true);
        }


        // Only types that already have an icon are refreshed. A hero type added after the first
        // build gets no icon.
        foreach(EHeroType type in mHeroIcons.Keys)
        {
            Hero tempHero;
            if(mHeroThrone.mTown.Heroes.ContainsKey(type))
            {
                tempHero = mHeroThrone.mTown.Heroes[type];
                if (mHeroThrone.mStationHero == tempHero)
                {
                    StationHeroIcon.InitHero(mHeroThrone, tempHero, true);
                }
            }
            else
            {
                // A type the town does not own gets a fresh Hero(type), so its icon can still be
                // drawn in its unowned state.
                tempHero = new Hero(type);
            }

            mHeroIcons[type].InitHero(mHeroThrone, tempHero, false);
        }

        HeroNumberLabel.text = mHeroThrone.mTown.Heroes.Count + "/" + mHeroThrone.mTown.GetAllHero().Count;
    }
    void UpdateStationButton()
    {
        UpdateBloodButton();
        UpdateHealthButton();
    }

    void UpdateBloodButton()
    {
        // Shown only when spirit is above 0 and a hero is stationed. The label is updated even
        // while the button is hidden.
        ButtonBlood.gameObject.SetActive(GameApp.GameWorld.PlayerTown.Spirit > 0 && mHeroThrone.mStationHero != null);
        LabelBloodNumber.text = GameApp.GameWorld.PlayerTown.Spirit.ToString();
    }


    void UpdateHealthButton()
    {
        if (mHeroThrone != null && mHeroThrone.mStationHero != null)
        {
            // mHpLife below 1 counts as needing healing. The crystal price is worked out from the
            // remaining heal time.
            if (mHeroThrone.mStationHero.mHpLife < 1)
            {
                ButtonHealth.gameObject.SetActive(true);
                LabelHealthCostCrystal.text = GameWorld.TimeCostCrystal(mHeroThrone.mStationHero.GetHealTimeLeft(), false, 1).ToString();
            }
            else
            {
                ButtonHealth.gameObject.SetActive(false);
            }
        }
        else
        {
            ButtonHealth.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the icons, reopens the BuildFunction panel, and then refreshes the blood and heal
    /// buttons for the new station hero.
    /// </summary>
    void OnStationHero()
    {
        InitHeroList();
        GameApp.GameGui.ReOpen(EUiPanel.BuildFunction);
        UpdateStationButton();
    }

    	
	void OnRecuitHero(Hero hero)
    {
        // Refreshes the piece count, since recruiting can spend pieces, before the GetHero panel
        // opens with the recruited hero.
        LabelHeroPieceNumber.text = GameApp.GameWorld.PlayerTown.HeroPiece.ToString();
        GameApp.GameGui.OpenUI(EUiPanel.GetHero, null, hero);
    }

    void OnClickSummon()
    {
        GameApp.HeroSystem.QuerySummonAnimationInfo();
        GameApp.GameWorld.CloseBattlePrepare();
    }

    void OnclickSkillList()
    {
        XTable table = new XTable();
        // The skill list panel is opened with Id 0 in its parameter table.
        table["Id"] = 0;
        GameApp.GameGui.OpenUI(EUiPanel.SkillList, table);
    }

    void OnClickBlood()
    {
        GameApp.GameGui.OpenUI(EUiPanel.WindowUseHeroBlood, null, 
        new OnClickYes(delegate()
        {
            // Runs only after the confirmation window's Yes. Open is then called again to refresh
            // the icons, counts and buttons.
            mHeroThrone.mStationHero.UseSprite();
            Open(mHeroThrone);
        })
        );
    }

    void OnClickHealth()
    {
        // The heal button and its cost update on the next PresentData call.
        mHeroThrone.mStationHero.HealthHero();
    }
}
