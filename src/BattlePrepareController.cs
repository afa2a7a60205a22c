/*
 * Runs a tabbed battle-preparation panel with one base page, up to three barracks training pages,
 * up to three hero throne pages and a magic page, each chosen by its own toggle. Awake wires every
 * toggle and the left and right buttons. BeforeShow rebuilds the toggles from the player's town
 * and opens the tab named by the Type and Id attributes. When a toggle turns on, it selects its
 * facility, opens the matching sub-controller and calls SetCurrentPage, which activates exactly
 * one sub-panel and records the page. The arrow buttons walk the tabs as a ring, and PresentData
 * forwards frames to the active sub-panels and re-checks building states.
 */
using UnityEngine;

public class BattlePrepareController : GuiController
{
    public UIButton ButtonLeft, ButtonRight, ButtonClose;

    public BattlePrepareBase BattlePrepareBase;
    public TrainController TrainController;
    public HeroThroneController HeroThroneController;
    public MagicController MagicController;

    public UITable TableToggle;
    public BattlePrepareToggle BattlePrepareToggle_base;
    public BattlePrepareToggle BattlePrepareToggle_train_1;
    public BattlePrepareToggle BattlePrepareToggle_train_2;
    public BattlePrepareToggle BattlePrepareToggle_train_3;
    public BattlePrepareToggle BattlePrepareToggle_herothrone_1;
    public BattlePrepareToggle BattlePrepareToggle_herothrone_2;
    public BattlePrepareToggle BattlePrepareToggle_herothrone_3;
    public BattlePrepareToggle BattlePrepareToggle_magic;

    /// <summary>
    /// The tab the arrow buttons step from; SetCurrentPage sets it whenever a toggle turns on.
    /// </summary>
    private BattlePrepareToggle mCurrentPage;

    void Awake()
    {
        // Each handler runs on every change of its toggle, including when it turns off, so each
        // one acts only when its toggle's value is true.
        BattlePrepareToggle_base.ToggleButton.onChange.Add(new EventDelegate(OnChangeBase));
        BattlePrepareToggle_train_1.ToggleButton.onChange.Add(new EventDelegate(OnChangeTrain_1));
        BattlePrepareToggle_train_2.ToggleButton.onChange.Add(new EventDelegate(OnChangeTrain_2));
        BattlePrepareToggle_train_3.ToggleButton.onChange.Add(new EventDelegate(OnChangeTrain_3));
        BattlePrepareToggle_herothrone_1.ToggleButton.onChange.Add(new EventDelegate(OnChangeHeroThrone_1));
        BattlePrepareToggle_herothrone_2.ToggleButton.onChange.Add(new EventDelegate(OnChangeHeroThrone_2));
        BattlePrepareToggle_herothrone_3.ToggleButton.onChange.Add(new EventDelegate(OnChangeHeroThrone_3));
        BattlePrepareToggle_magic.ToggleButton.onChange.Add(new EventDelegate(OnChangeMagic));

        ButtonLeft.onClick.Add(new EventDelegate(OnclickLeft));
        ButtonRight.onClick.Add(new EventDelegate(OnclickRight));

        // Starts on the base page so the arrow buttons have a position before any toggle has
        // fired.
        mCurrentPage = BattlePrepareToggle_base;
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // Toggles must be rebuilt before OpenToggle, because OpenToggle matches the facility id
        // against the Barracks and HeroThrone values set on them here.
        InitToggle();

        // Without attributes the panel opens on the base page. Type is read as the integer value
        // of EBattlePrepareType and Id as a facility id, which only the Train and HeroThrone cases
        // compare.
        EBattlePrepareType type = EBattlePrepareType.Base;
        int facilityId = 0;
        if (Attribute.Contains("Type"))
        {
            type = (EBattlePrepareType)(Attribute.Int("Type"));
        }
        if (Attribute.Contains("Id"))
        {
            facilityId = Attribute.Int("Id");
        }

        OpenToggle(type, facilityId);
    }

    public override void PresentData(float elapsed)
    {
        // Sub-panels get frame updates only while active, except the hero throne controller, which
        // is updated on every frame.
        if (BattlePrepareBase.gameObject.activeInHierarchy)
        {
            BattlePrepareBase.PresentData(elapsed);
        }
        if (TrainController.gameObject.activeInHierarchy)
        {
            TrainController.PresentData(elapsed);
        }
        HeroThroneController.PresentData(elapsed);
        if (MagicController.gameObject.activeInHierarchy)
        {
            MagicController.PresentData(elapsed);
        }

        // Re-checked every frame so toggle indicators follow building state changes while the
        // panel is open.
        UpdateToggle();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        // Besides reporting the close, this also asks GameGui to close the BattlePrepare panel
        // itself.
        GameApp.GameGui.CloseUI(EUiPanel.BattlePrepare);
    }

    /// <summary>
    /// Handles the back action by closing this panel and returning true.
    /// </summary>
    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BattlePrepare);
        return true;
    }

    /// <summary>
    /// Maps slot i of each group to the i-th barracks or hero throne of the player's town, e.g.
    /// with two barracks train_1 and train_2 are shown and train_3 is hidden. Each toggle's
    /// IsUpgrade is taken from the building's state at this moment, and RefreshToggle is called
    /// after IsShow and IsUpgrade are set.
    /// </summary>
    private void InitToggle()
    {
        BattlePrepareToggle_base.UpdateState(false, false);
        for (int i = 0; i < 3; i++)
        {
            BattlePrepareToggle toggle = null;
            if (i == 0)
                toggle = BattlePrepareToggle_train_1;
            else if (i == 1)
                toggle = BattlePrepareToggle_train_2;
            else
                toggle = BattlePrepareToggle_train_3;

            // Count > i means the town has at least i + 1 barracks, e.g. Count 1 fills only slot
            // 0.
            if (GameApp.GameWorld.PlayerTown.Barracks.Count > i)
            {
                Barracks barrack = GameApp.GameWorld.PlayerTown.Barracks[i];
                toggle.Barracks = barrack;
                toggle.IsShow = true;
                toggle.IsUpgrade = barrack.BuildingState == EBuildingState.Upgrade;
            }
            else
            {
                toggle.IsShow = false;
            }

            toggle.RefreshToggle();
        }

        for (int i = 0; i < 3; i++)
        {
            BattlePrepareToggle toggle = null;
            if (i == 0)
                toggle = BattlePrepareToggle_herothrone_1;
            else if (i == 1)
                toggle = BattlePrepareToggle_herothrone_2;
            else
                toggle = BattlePrepareToggle_herothrone_3;

            if (GameApp.GameWorld.PlayerTown.HeroThrones.Count > i)
            {
                HeroThrone throne = GameApp.GameWorld.PlayerTown.HeroThrones[i];
                toggle.HeroThrone = throne;
                toggle.IsShow = true;
                toggle.IsUpgrade = throne.BuildingState == EBuildingState.Upgrade;
            }
            else
            {
                toggle.IsShow = false;
            }

            toggle.RefreshToggle();
        }

        // The magic tab is shown only when the town has a magic room, and IsUpgrade is read only
        // then, because MagicRoom is dereferenced.
        BattlePrepareToggle_magic.IsShow = GameApp.GameWorld.PlayerTown.MagicRoom != null;
        if (BattlePrepareToggle_magic.IsShow)
        {
            BattlePrepareToggle_magic.IsUpgrade = GameApp.GameWorld.PlayerTown.MagicRoom.BuildingState == EBuildingState.Upgrade;
        }
        BattlePrepareToggle_magic.UpdateState(false, false);
        BattlePrepareToggle_magic.RefreshToggle();

        UpdateToggle();

        // Lays the table out again after the toggles' visibility has been set.
        TableToggle.Reposition();
    }

    /// <summary>
    /// Only the six building-backed toggles are checked; the base and magic toggles are not updated
    /// here.
    /// </summary>
    private void UpdateToggle()
    {
        CheckUpdateToggle(BattlePrepareToggle_train_1);
        CheckUpdateToggle(BattlePrepareToggle_train_2);
        CheckUpdateToggle(BattlePrepareToggle_train_3);
        CheckUpdateToggle(BattlePrepareToggle_herothrone_1);
        CheckUpdateToggle(BattlePrepareToggle_herothrone_2);
        CheckUpdateToggle(BattlePrepareToggle_herothrone_3);
    }

    /// <summary>
    /// A shown toggle that holds a Barracks is read as a barracks; otherwise, one that holds a
    /// HeroThrone is read as a throne. If the toggle was marked upgrading when built, RefreshToggle
    /// is called once the building has left the Upgrade state. Otherwise the two UpdateState flags
    /// are fed from live data on every call.
    /// </summary>
    private void CheckUpdateToggle(BattlePrepareToggle toggle)
    {
        if (toggle.IsShow)
        {
            // Defaults used when neither building is set: a barracks in the Upgrade state.
            EBuildingType type = EBuildingType.Barracks;
            EBuildingState currentState = EBuildingState.Upgrade;
            if (toggle.Barracks != null)
            {
                type = EBuildingType.Barracks;
                currentState = toggle.Barracks.BuildingState;
            }
            else if (toggle.HeroThrone != null)
            {
                type = EBuildingType.HeroThrone;
                currentState = toggle.HeroThrone.BuildingState;
            }

            if (toggle.IsUpgrade)
            {
                if (currentState != EBuildingState.Upgrade)
                {
                    toggle.RefreshToggle();
                }
            }
            else
            {
                if (type == EBuildingType.Barracks)
                {
                    // The second flag is true while the barracks still has production time left,
                    // e.g. 30 left gives true and 0 gives false.
                    toggle.UpdateState(false, toggle.Barracks.CurrentProductingTimeLeft > 0);
                }
                else if (type == EBuildingType.HeroThrone)
                {
                    // The first flag is true while no hero is stationed on the throne.
                    toggle.UpdateState(toggle.HeroThrone.mStationHero == null, false);
                }
            }
        }
    }

    /// <summary>
    /// Clears every toggle before setting one, so at most one is on afterwards. For Train and
    /// HeroThrone, the slot whose building's FacilityId equals facilityId is turned on, checking
    /// slot 1, then 2, then 3. If none matches, every toggle stays off, no handler selects a page
    /// and the active sub-panel is left as it was.
    /// </summary>
    private void OpenToggle(EBattlePrepareType type, int facilityId = 0)
    {
        BattlePrepareToggle_base.ToggleButton.Set(false);
        BattlePrepareToggle_train_1.ToggleButton.Set(false);
        BattlePrepareToggle_train_2.ToggleButton.Set(false);
        BattlePrepareToggle_train_3.ToggleButton.Set(false);
        BattlePrepareToggle_herothrone_1.ToggleButton.Set(false);
        BattlePrepareToggle_herothrone_2.ToggleButton.Set(false);
        BattlePrepareToggle_herothrone_3.ToggleButton.Set(false);
        BattlePrepareToggle_magic.ToggleButton.Set(false);

        switch (type)
        {
            case EBattlePrepareType.Base:
                BattlePrepareToggle_base.ToggleButton.Set(true);
                break;
            case EBattlePrepareType.Train:
                if (BattlePrepareToggle_train_1.Barracks != null && BattlePrepareToggle_train_1.Barracks.FacilityId == facilityId)
                {
                    BattlePrepareToggle_train_1.ToggleButton.Set(true);
                }
                else if(BattlePrepareToggle_train_2.Barracks != null && BattlePrepareToggle_train_2.Barracks.FacilityId == facilityId)
                {
                    BattlePrepareToggle_train_2.ToggleButton.Set(true);
                }
                else if(BattlePrepareToggle_train_3.Barracks != null && BattlePrepareToggle_train_3.Barracks.FacilityId == facilityId)
                {
                    BattlePrepareToggle_train_3.ToggleButton.Set(true);
                }
                break;
            case EBattlePrepareType.HeroThrone:
                if (BattlePrepareToggle_herothrone_1.HeroThrone != null && BattlePrepareToggle_herothrone_1.HeroThrone.FacilityId == facilityId)
                {
                    BattlePrepareToggle_herothrone_1.ToggleButton.Set(true);
                }
                else if(BattlePrepareToggle_herothrone_2.HeroThrone != null && BattlePrepareToggle_herothrone_2.HeroThrone.FacilityId == facilityId)
                {
                    BattlePrepareToggle_herothrone_2.ToggleButton.Set(true);
                }
                else if(BattlePrepareToggle_herothrone_3.HeroThrone != null && BattlePrepareToggle_herothrone_3.HeroThrone.FacilityId == facilityId)
                {
                    BattlePrepareToggle_herothrone_3.ToggleButton.Set(true);
                }
                break;
            // Without a magic room the request falls back to the base page.
            case EBattlePrepareType.Magic:
                if (GameApp.GameWorld.PlayerTown.MagicRoom != null)
                {
                    BattlePrepareToggle_magic.ToggleButton.Set(true);
                }
                else
                {
                    BattlePrepareToggle_base.ToggleButton.Set(true);
                }
                break;
        }
    }

    private void OnChangeBase()
    {
        if (BattlePrepareToggle_base.ToggleButton.value)
        {
            SetCurrentPage(BattlePrepareToggle_base, EBattlePrepareType.Base);
        }
    }

    private void OnChangeTrain_1()
    {
        if (BattlePrepareToggle_train_1.ToggleButton.value)
        {
            // Selects the slot's barracks in GameGui and opens the training controller on it
            // before switching the visible sub-panel.
            GameApp.GameGui.SetCholiseFacilityActive(BattlePrepareToggle_train_1.Barracks);
            TrainController.Open(BattlePrepareToggle_train_1.Barracks);
            SetCurrentPage(BattlePrepareToggle_train_1, EBattlePrepareType.Train);
        }
    }

    private void OnChangeTrain_2()
    {
        if (BattlePrepareToggle_train_2.ToggleButton.value)
        {
            GameApp.GameGui.SetCholiseFacilityActive(BattlePrepareToggle_train_2.Barracks);
            TrainController.Open(BattlePrepareToggle_train_2.Barracks);
            SetCurrentPage(BattlePrepareToggle_train_2, EBattlePrepareType.Train);
        }
    }

    private void OnChangeTrain_3()
    {
        if (BattlePrepareToggle_train_3.ToggleButton.value)
        {
            GameApp.GameGui.SetCholiseFacilityActive(BattlePrepareToggle_train_3.Barracks);
            TrainController.Open(BattlePrepareToggle_train_3.Barracks);
            SetCurrentPage(BattlePrepareToggle_train_3, EBattlePrepareType.Train);
        }
    }

    private void OnChangeHeroThrone_1()
    {
        if (BattlePrepareToggle_herothrone_1.ToggleButton.value)
        {
            // Same sequence as the training tabs, using the slot's hero throne and the hero throne
            // controller.
            GameApp.GameGui.SetCholiseFacilityActive(BattlePrepareToggle_herothrone_1.HeroThrone);
            HeroThroneController.Open(BattlePrepareToggle_herothrone_1.HeroThrone);
            SetCurrentPage(BattlePrepareToggle_herothrone_1, EBattlePrepareType.HeroThrone);
        }
    }

    private void OnChangeHeroThrone_2()
    {
        if (BattlePrepareToggle_herothrone_2.ToggleButton.value)
        {
            GameApp.GameGui.SetCholiseFacilityActive(BattlePrepareToggle_herothrone_2.HeroThrone);
            HeroThroneController.Open(BattlePrepareToggle_herothrone_2.HeroThrone);
            SetCurrentPage(BattlePrepareToggle_herothrone_2, EBattlePrepareType.HeroThrone);
        }
    }

    private void OnChangeHeroThrone_3()
    {
        if (BattlePrepareToggle_herothrone_3.ToggleButton.value)
        {
            GameApp.GameGui.SetCholiseFacilityActive(BattlePrepareToggle_herothrone_3.HeroThrone);
            HeroThroneController.Open(BattlePrepareToggle_herothrone_3.HeroThrone);
            SetCurrentPage(BattlePrepareToggle_herothrone_3, EBattlePrepareType.HeroThrone);
        }
    }

    private void OnChangeMagic()
    {
        if (BattlePrepareToggle_magic.ToggleButton.value)
        {
            // The magic page gets no Open call; only the magic room is selected in GameGui before
            // the page switches.
            GameApp.GameGui.SetCholiseFacilityActive(GameApp.GameWorld.PlayerTown.MagicRoom);
            SetCurrentPage(BattlePrepareToggle_magic, EBattlePrepareType.Magic);
        }
    }

    /// <summary>
    /// The type alone decides which sub-panel is active. The three training tabs share
    /// TrainController and the three throne tabs share HeroThroneController, so for the arrow
    /// buttons the recorded toggle is what tells these pages apart.
    /// </summary>
    private void SetCurrentPage(BattlePrepareToggle toggle, EBattlePrepareType type)
    {
        Debug.Log("SetCurrentPage:" + type);
        mCurrentPage = toggle;
        BattlePrepareBase.gameObject.SetActive(type == EBattlePrepareType.Base);
        TrainController.gameObject.SetActive(type == EBattlePrepareType.Train);
        HeroThroneController.gameObject.SetActive(type == EBattlePrepareType.HeroThrone);
        MagicController.gameObject.SetActive(type == EBattlePrepareType.Magic);
    }

    private void OnclickLeft()
    {
        PageLeft(mCurrentPage);
    }

    private void OnclickRight()
    {
        PageRight(mCurrentPage);
    }

    /// <summary>
    /// Steps one tab backwards in the ring magic, throne 3, throne 2, throne 1, train 3, train 2,
    /// train 1, base and back to magic. A neighbour that is hidden or upgrading is skipped by
    /// recursing from it as if it were the current page. For example, from herothrone_1 with
    /// train_3 hidden and train_2 shown, the call moves on to train_2 and opens it with its
    /// barracks' FacilityId.
    /// </summary>
    private void PageLeft(BattlePrepareToggle nowPage) 
    {
        if (nowPage == BattlePrepareToggle_base) 
        {
            // The magic room id is read only when the magic tab is shown, which InitToggle allows
            // only when a magic room exists.
            if (BattlePrepareToggle_magic.IsShow && !BattlePrepareToggle_magic.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.Magic, GameApp.GameWorld.PlayerTown.MagicRoom.FacilityId);
            }
            else 
            {
                PageLeft(BattlePrepareToggle_magic);
            }
        }
        else if (nowPage == BattlePrepareToggle_train_1) 
        {
            // Unlike the other tabs, the base tab's IsShow and IsUpgrade are never assigned in
            // this class, so this check uses whatever values the toggle holds.
            if (BattlePrepareToggle_base.IsShow && !BattlePrepareToggle_base.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.Base);
            }
            else 
            {
                PageLeft(BattlePrepareToggle_base);
            }
        }
        else if (nowPage == BattlePrepareToggle_train_2) 
        {
            if (BattlePrepareToggle_train_1.IsShow && !BattlePrepareToggle_train_1.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.Train, BattlePrepareToggle_train_1.Barracks.FacilityId);
            }
            else 
            {
                PageLeft(BattlePrepareToggle_train_1);
            }
        }
        else if (nowPage == BattlePrepareToggle_train_3) 
        {
            if (BattlePrepareToggle_train_2.IsShow && !BattlePrepareToggle_train_2.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.Train, BattlePrepareToggle_train_2.Barracks.FacilityId);
            }
            else 
            {
                PageLeft(BattlePrepareToggle_train_2);
            }
        }
        else if (nowPage == BattlePrepareToggle_herothrone_1) 
        {
            if (BattlePrepareToggle_train_3.IsShow && !BattlePrepareToggle_train_3.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.Train, BattlePrepareToggle_train_3.Barracks.FacilityId);
            }
            else 
            {
                PageLeft(BattlePrepareToggle_train_3);
            }
        }
        else if (nowPage == BattlePrepareToggle_herothrone_2) 
        {
            if (BattlePrepareToggle_herothrone_1.IsShow && !BattlePrepareToggle_herothrone_1.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.HeroThrone, BattlePrepareToggle_herothrone_1.HeroThrone.FacilityId);
            }
            else
            {
                PageLeft(BattlePrepareToggle_herothrone_1);
            }
        }
        else if (nowPage == BattlePrepareToggle_herothrone_3) 
        {
            if (BattlePrepareToggle_herothrone_2.IsShow && !BattlePrepareToggle_herothrone_2.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.HeroThrone, BattlePrepareToggle_herothrone_2.HeroThrone.FacilityId);
            }
            else 
            {
                PageLeft(BattlePrepareToggle_herothrone_2);
            }
        }
        else if (nowPage == BattlePrepareToggle_magic) 
        {
            if (BattlePrepareToggle_herothrone_3.IsShow && !BattlePrepareToggle_herothrone_3.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.HeroThrone, BattlePrepareToggle_herothrone_3.HeroThrone.FacilityId);
            }
            else 
            {
                PageLeft(BattlePrepareToggle_herothrone_3);
            }
        }
    }

    /// <summary>
    /// Mirror of PageLeft, stepping forwards through base, train 1 to 3, throne 1 to 3, magic and
    /// back to base, skipping hidden or upgrading tabs the same way. For example, from base with
    /// all barracks hidden, it recurses through train_1, train_2 and train_3 and opens herothrone_1
    /// if that tab is shown and not upgrading.
    /// </summary>
    private void PageRight(BattlePrepareToggle nowPage) 
    {
        if (nowPage == BattlePrepareToggle_base) 
        {
            if (BattlePrepareToggle_train_1.IsShow && !BattlePrepareToggle_train_1.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.Train, BattlePrepareToggle_train_1.Barracks.FacilityId);
            }
            else 
            {
                PageRight(BattlePrepareToggle_train_1);
            }
        }
        else if (nowPage == BattlePrepareToggle_train_1) 
        {
            if (BattlePrepareToggle_train_2.IsShow && !BattlePrepareToggle_train_2.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.Train, BattlePrepareToggle_train_2.Barracks.FacilityId);
            } 
            else 
            {
                PageRight(BattlePrepareToggle_train_2);
            }
        }
        else if (nowPage == BattlePrepareToggle_train_2) 
        {
            if (BattlePrepareToggle_train_3.IsShow && !BattlePrepareToggle_train_3.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.Train, BattlePrepareToggle_train_3.Barracks.FacilityId);
            }
            else 
            {
                PageRight(BattlePrepareToggle_train_3);
            }
        }
        else if (nowPage == BattlePrepareToggle_train_3) 
        {
            if (BattlePrepareToggle_herothrone_1.IsShow && !BattlePrepareToggle_herothrone_1.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.HeroThrone, BattlePrepareToggle_herothrone_1.HeroThrone.FacilityId);
            }
            else 
            {
                PageRight(BattlePrepareToggle_herothrone_1);
            }
        }
        else if (nowPage == BattlePrepareToggle_herothrone_1) 
        {
            if (BattlePrepareToggle_herothrone_2.IsShow && !BattlePrepareToggle_herothrone_2.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.HeroThrone, BattlePrepareToggle_herothrone_2.HeroThrone.FacilityId);
            }
            else 
            {
                PageRight(BattlePrepareToggle_herothrone_2);
            }
        }
        else if (nowPage == BattlePrepareToggle_herothrone_2) 
        {
            if (BattlePrepareToggle_herothrone_3.IsShow && !BattlePrepareToggle_herothrone_3.IsUpgrade) 
            {
                OpenToggle(EBattlePrepareType.HeroThrone, BattlePrepareToggle_herothrone_3.HeroThrone.FacilityId);
            }
            else 
            {
                PageRight(BattlePrepareToggle_herothrone_3);
            }
        }
        else if (nowPage == BattlePrepareToggle_herothrone_3) 
        {
            // As in PageLeft, MagicRoom is dereferenced only when the magic tab is shown.
            if (BattlePrepareToggle_magic.IsShow && !BattlePrepareToggle_magic.IsUpgrade)
            {
                OpenToggle(EBattlePrepareType.Magic, GameApp.GameWorld.PlayerTown.MagicRoom.FacilityId);
            }
            else 
            {
                PageRight(BattlePrepareToggle_magic);
            }
        }
        else if (nowPage == BattlePrepareToggle_magic) 
        {
            if (BattlePrepareToggle_base.IsShow && !BattlePrepareToggle_base.IsUpgrade)
            {
                OpenToggle(EBattlePrepareType.Base);
            }
            else 
            {
                PageRight(BattlePrepareToggle_base);
            }
        }
    }
}
