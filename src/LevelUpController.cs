/*
 * Shows the palace level-up screen. On show it hides the current menus and moves the main camera
 * to x=3000, over a freshly spawned animated backdrop. It also fills a table with one icon per
 * building whose allowed count rises at the new level. The go-home button and ReturnBack both
 * start the out animation. PresentData watches that animation, restores the camera while it runs
 * and closes the panel once it ends. mIsOpenMailMenu, set in BeforeShow, decides which menus
 * BeforeHidden reopens and whether the PVE camera is turned back on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelUpController : GuiController
{
    public UIButton ButtonGoHome;
    public UITable TableIcon;
    public BuildingInfoIcon ModelIcon;
    public UIButton ButtonShare;
    public UILabel LabelShareReward;
    public GameObject ObjIntorMagicBean;
    public GameObject ObjIntorBlackMarket;
    public GameObject ObjIntorDragon;

    /// <summary>
    /// Clones made by InitInfoes; BeforeHidden destroys them and clears the list, so each showing
    /// starts empty.
    /// </summary>
    private List<BuildingInfoIcon> mIcons = new List<BuildingInfoIcon>();
    /// <summary>
    /// Set while the out animation is seen playing; lets PresentData close the panel on the first
    /// frame after it stops.
    /// </summary>
    private bool mIsPlayEnd = false;
    /// <summary>
    /// Guards OnclickGoHome so the out animation and the backdrop's Death1 clip start only once per
    /// showing; BeforeShow resets it.
    /// </summary>
    private bool mIsPlayed = false;
    private EventDelegate mOnclick;
    private int mLevel;
    private Animation mBackGround;
    /// <summary>
    /// True when the main menu was open at show time, false on the PVE path; decides what is
    /// reopened on hide and whether the PVE camera is re-enabled.
    /// </summary>
    private bool mIsOpenMailMenu;
    /// <summary>
    /// Camera state saved in BeforeShow and written back by PresentData while the out animation
    /// plays.
    /// </summary>
    private Vector3 mMainCameraPosition;
    private float mMainCameraSize;
    public GameObject ObjIntorFormation;
    public GameObject ObjIntorTech;

	void Start ()
	{
        ButtonShare.onClick.Add(new EventDelegate(OnclickShare));
        ButtonGoHome.onClick.Add(new EventDelegate(OnclickGoHome));
	}

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(this.gameObject);

        if (StoryController.mIsStorying)
        {
            GameApp.GameGui.StoryController.StopStory();
        }

        GameApp.GameGui.StopMoveCameraInertia();

        // Two entry paths: from the main menu, or otherwise from the PVE menu, whose own camera is
        // switched off so only the main camera renders.
        if (GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu))
        {
            GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
            GameApp.GameGui.CloseDynamicPanel();
            GameApp.GameGui.OnSaveFacilityNewLocation();
            GameApp.GameGui.CloseUI(EUiPanel.Chat);
            mIsOpenMailMenu = true;
        }
        else
        {
            GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
            GameApp.GameGui.CloseUI(EUiPanel.Chat);
            mIsOpenMailMenu = false;
            PveLevelManager.Instances.mCamera.gameObject.SetActive(false);
        }

        // The camera is saved first, then moved to x=3000 with size 10.5 so it frames the backdrop
        // placed at the same x below.
        mMainCameraPosition = Camera.main.transform.position;
        mMainCameraSize = Camera.main.orthographicSize;
        Camera.main.transform.position = new Vector3(3000f, 0, 0);
        Camera.main.orthographicSize = 10.5f;

        mBackGround = GameApp.InstantiatePrefab("Facilities/Upgrade/Prefabs/Upgrade").GetComponent<Animation>();
        mBackGround.transform.position = new Vector3(3000f, 0, 600f);
        // Run plays once and Stand is queued to follow it; OnclickGoHome later cuts in with
        // Death1.
        mBackGround.Play("Run");
        mBackGround.PlayQueued("Stand");
        mIsPlayed = false;
        ButtonShare.gameObject.SetActive(CommonSettings.IsOpenShare);

        // The level comes from the panel's attribute table and drives both the icon diff and the
        // share call.
        mLevel = Attribute.Int("level");
        InitInfoes(mLevel);
        GetComponent<Animation>().PlayQueued("LevelUPin");
        LabelShareReward.text = SocialShareTemplate.GetTemplate(7).Crystal + "";
    }

    public override void PresentData(float elapsed)
    {
        // Called every frame; on each frame the out clip plays, the same saved camera values are
        // written again.
        if (this.GetComponent<Animation>().IsPlaying("LevelUPout"))
        {
            mIsPlayEnd = true;
            if (!mIsOpenMailMenu)
            {
                PveLevelManager.Instances.mCamera.gameObject.SetActive(true);
            }
            Camera.main.transform.position = mMainCameraPosition;
            Camera.main.orthographicSize = mMainCameraSize;
        }

        // Both conditions are needed, so the panel closes only after the out clip was seen playing
        // and has stopped; clearing the flag makes this happen once.
        if (mIsPlayEnd && !this.GetComponent<Animation>().IsPlaying("LevelUPout"))
        {
            GameApp.GameGui.CloseUI(EUiPanel.LevelUP);
            mIsPlayEnd = false;

            GameApp.msInstance.GetNGController().CheckLoadNode();
            GameApp.msInstance.GetNGController().CheckLoadNode(NG.LoadType.PalaceLevel, EBuildingType.Palace, GameApp.GameWorld.PlayerTown.PalaceLevel);
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(this.gameObject);
        // Only the clones are destroyed; ModelIcon itself is not in the list and is kept.
        foreach (var item in mIcons)
        {
            Destroy(item.gameObject);
        }
        mIcons.Clear();
        if (mIsOpenMailMenu)
        {
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            GameApp.GameGui.OpenDynamicPanel();
            GameApp.GameGui.OpenUI(EUiPanel.Chat);

        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.PveMenu);
            GameApp.GameGui.OpenUI(EUiPanel.Chat);
        }
        // The backdrop is spawned on each show, so it is destroyed here rather than kept between
        // showings.
        if (mBackGround.gameObject != null)
        {
            Destroy(mBackGround.gameObject);
            mBackGround = null;
        }
    }

    public override bool ReturnBack()
    {
        OnclickGoHome();
        return true;
    }

    void InitInfoes(int level)
    {
        Dictionary<BuildTemplate, int> dic = new Dictionary<BuildTemplate, int>();
        // For each template, takes the rise in allowed count from level-1 to level; e.g. a max of
        // 2 at level 4 and 3 at level 5 gives an icon showing 1, while templates with no rise get
        // no icon.
        foreach (BuildTemplate plate in BuildTemplate.msTemplates.Values)
        {
            int number = plate.GetMaxNumber(level) - plate.GetMaxNumber(level - 1);
            if (number > 0)
                dic.Add(plate, number);
        }

        // ModelIcon is a hidden template; each clone copies its position, parent and scale and is
        // then activated.
        ModelIcon.gameObject.SetActive(false);

        foreach (var n in dic.Keys)
        {
            FacilityTemplate ft = FacilityTemplate.GetTemplate(n.Building);
            BuildingInfoIcon b = Instantiate(ModelIcon, ModelIcon.transform.position, Quaternion.identity);
            b.transform.parent = ModelIcon.transform.parent;
            b.transform.localScale = ModelIcon.transform.localScale;
            b.gameObject.SetActive(true);
            b.InitIcon(n.Icon, dic[n], ft.Names[1]);
            mIcons.Add(b);
            
        }

        // Lays out the table once, after every clone has been added.
        TableIcon.Reposition();

        // At most one of these three intros shows: all are cleared, then the first matching level
        // wins, so Dragon takes priority if the levels coincide; Tech and Formation are set
        // independently below.
        ObjIntorMagicBean.SetActive(false);
        ObjIntorBlackMarket.SetActive(false);
        ObjIntorDragon.SetActive(false);

        if (level == GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.DragonLair))
        {
            ObjIntorDragon.SetActive(true);
        }
        else if (level == GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.BlackMarketIcon))
        {
            ObjIntorBlackMarket.SetActive(true);
        }
        else if (level == GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.MagicBean))
        {
            ObjIntorMagicBean.SetActive(true);
        }
         ObjIntorTech.SetActive(level == GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Tech));
        ObjIntorFormation.SetActive(level == GameApp.FormationSystem.GetUnlockLevel());
        // Re-lays out the grid holding the formation intro, if there is one, since toggling its
        // children changes what it contains.
        var grid = ObjIntorFormation.GetComponentInParent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
    }


    private void OnclickGoHome()
    {
        if (!mIsPlayed)
        {
            mIsPlayed = true;
            GetComponent<Animation>().PlayQueued("LevelUPout");
            // PlayNow interrupts the queued Stand, so the backdrop plays Death1 right away,
            // alongside the panel's out clip.
            mBackGround.PlayQueued("Death1", QueueMode.PlayNow);
        }
    }

    private void OnclickShare()
    {
        // With IsKakaoChannel set the button hides at once; otherwise it hides only when the share
        // callback reports a true result.
        if (CommonSettings.IsKakaoChannel)
        {
            ButtonShare.gameObject.SetActive(false);
        }
        GameApp.ActivitiesSystem.Share(EShareType.PalaceUpgrade, string.Empty, (result) => { if (result) ButtonShare.gameObject.SetActive(false); }, mLevel); 
    }
}
