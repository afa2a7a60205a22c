using System;
using System.Collections.Generic;
using Sproto;
using UnityEngine;

/// <summary>
/// The screen manager. Each panel is made once from its prefab under "UI Root/UIPanel", named after
/// its EUiPanel value, and opened and closed through its controller; the controllers report
/// themselves with OpenedUI/ClosedUI, and the last one reported is the active panel. The town
/// camera and the building editing are in GameGui.TownCamera.cs.
/// </summary>
public partial class GameGui : KernelSystem
{
    /// <summary>
    /// Panels are prefabs in this Resources folder, one per EUiPanel name (and the few helper
    /// screens: Collect, Mistiness, GM, Loading).
    /// </summary>
    private const string PanelPrefabPath = "Gui/Prefabs/";

    private const string AtlasPath = "Gui/Atlases/";

    private const string PanelRootPath = "UI Root/UIPanel";

    /// <summary>
    /// Panels whose controller is not named after the panel with "Controller" appended.
    /// </summary>
    private static readonly Dictionary<EUiPanel, Type> msControllerTypes = new Dictionary<EUiPanel, Type>
    {
        { EUiPanel.AlchemyRoom, typeof(AlchemyController) },
        { EUiPanel.GuildInfo, typeof(GuildInfoConroller) },
        { EUiPanel.LevelUP, typeof(LevelUpController) },
        { EUiPanel.MagicBeansHavest, typeof(MagicBeanHarvestController) },
        { EUiPanel.MagicBeansHavestTips, typeof(MagicBeanHavestTipController) },
        { EUiPanel.FBLoginCancel, typeof(FBLoginCancel) },
        { EUiPanel.ActivityCastleIntrude3, typeof(SamHeroPreparController) },
        { EUiPanel.ActivityCastleIntrude3Heros, typeof(SamHeroChooseHeroController) },
    };

    private readonly Dictionary<string, Component> mPanels = new Dictionary<string, Component>();

    private readonly Dictionary<GameObject, EUiPanel> mPanelOfObject = new Dictionary<GameObject, EUiPanel>();

    /// <summary>
    /// Panels that reported themselves open, oldest first.
    /// </summary>
    private readonly List<EUiPanel> mOpenedPanels = new List<EUiPanel>();

    /// <summary>
    /// False while an error window is up, so the net error window does not stack on it;
    /// WindowOneButton's button sets it back.
    /// </summary>
    public bool mIsShowNetErrorView = true;

    public bool mIsShowRateAward = true;

    public GameGui()
    {
    }

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
        UpdateCameraInertia(elapsed);
    }

    public void Quit()
    {
        mPanels.Clear();
        mPanelOfObject.Clear();
        mOpenedPanels.Clear();
    }

    #region Panels

    /// <summary>
    /// The panel most recently reported open that is still open; the main menu, which every other
    /// panel opens over (shown again after a battle or the map, it stays under a pop-up), when none is.
    /// </summary>
    public EUiPanel ActiveUIPanel
    {
        get
        {
            for (int i = mOpenedPanels.Count - 1; i >= 0; i--)
            {
                if (mOpenedPanels[i] != EUiPanel.MainMenu && IsOpenUi(mOpenedPanels[i]))
                {
                    return mOpenedPanels[i];
                }
            }
            return EUiPanel.MainMenu;
        }
    }

    public GuiController GetUI(EUiPanel panel)
    {
        GuiController controller = GetPanel(panel.ToString(), ControllerType(panel)) as GuiController;
        if (controller != null)
        {
            mPanelOfObject[controller.gameObject] = panel;
        }
        return controller;
    }

    public GameObject OpenUI(EUiPanel panel)
    {
        return Open(panel, null, null, null, null);
    }

    public GameObject OpenUI(EUiPanel panel, XTable msg)
    {
        return Open(panel, msg, null, null, null);
    }

    /// <summary>
    /// A Guild or a Hero for the panel's ParamS.
    /// </summary>
    public GameObject OpenUI(EUiPanel panel, object paramS)
    {
        return Open(panel, null, null, null, paramS);
    }

    public GameObject OpenUI(EUiPanel panel, XTable msg, OnClickYes onClickYes)
    {
        return Open(panel, msg, onClickYes, null, null);
    }

    public GameObject OpenUI(EUiPanel panel, XTable msg, object paramS)
    {
        return Open(panel, msg, null, null, paramS);
    }

    public GameObject OpenUI(EUiPanel panel, object paramS, OnClickYes onClickYes)
    {
        return Open(panel, null, onClickYes, null, paramS);
    }

    /// <summary>
    /// The optional msg also makes OpenUI(panel, null, null) pick the XTable form above.
    /// </summary>
    public GameObject OpenUI(EUiPanel panel, OnClickYes onClickYes, OnClickNo onClickNo, XTable msg = null)
    {
        return Open(panel, msg, onClickYes, onClickNo, null);
    }

    /// <summary>
    /// The message and callbacks are set before the controller's Open, so BeforeShow reads them; a
    /// panel that is already open keeps showing and only gets the new values.
    /// </summary>
    private GameObject Open(EUiPanel panel, XTable msg, OnClickYes onClickYes, OnClickNo onClickNo, object paramS)
    {
        GuiController controller = GetUI(panel);
        if (controller == null)
        {
            return null;
        }
        controller.PanelMsg = msg;
        controller.Attribute = msg ?? new XTable();
        controller.OnClickYes = onClickYes;
        controller.OnClickNo = onClickNo;
        controller.ParamS = paramS;
        AttachToPanelRoot(controller.gameObject);
        controller.Open();
        return controller.gameObject;
    }

    public void CloseUI(EUiPanel panel)
    {
        GuiController controller = FindMade(panel.ToString()) as GuiController;
        if (controller != null && controller.IsOpen)
        {
            controller.Close();
        }
    }

    public void CloseUI(GameObject panel)
    {
        if (panel == null)
        {
            return;
        }
        EUiPanel name;
        if (mPanelOfObject.TryGetValue(panel, out name))
        {
            CloseUI(name);
            return;
        }
        GuiController controller = panel.GetComponent<GuiController>();
        if (controller != null && controller.IsOpen)
        {
            controller.Close();
        }
    }

    public bool IsOpenUi(EUiPanel panel)
    {
        GuiController controller = FindMade(panel.ToString()) as GuiController;
        return controller != null && controller.IsOpen;
    }

    /// <summary>
    /// Shows the panel afresh whether or not it was open, so BeforeShow runs again.
    /// </summary>
    public void ReOpen(EUiPanel panel)
    {
        GuiController controller = GetUI(panel);
        if (controller != null)
        {
            AttachToPanelRoot(controller.gameObject);
            controller.ReOpen();
        }
    }

    public void OpenedUI(GameObject panel)
    {
        EUiPanel name;
        if (panel == null || !TryGetPanel(panel, out name))
        {
            return;
        }
        mOpenedPanels.Remove(name);
        mOpenedPanels.Add(name);
    }

    public void ClosedUI(GameObject panel)
    {
        EUiPanel name;
        if (panel == null || !TryGetPanel(panel, out name))
        {
            return;
        }
        mOpenedPanels.Remove(name);
    }

    /// <summary>
    /// Runs the panel's mEvent, the hook a panel sets to refresh itself from outside.
    /// </summary>
    public void ExcuteEvent(EUiPanel panel)
    {
        GuiController controller = GetUI(panel);
        if (controller != null && controller.mEvent != null)
        {
            controller.mEvent();
        }
    }

    /// <summary>
    /// The town overlays that follow buildings: the timing bars and the collect icons.
    /// </summary>
    public void OpenDynamicPanel()
    {
        OpenUI(EUiPanel.Timing);
        GuiController collect = GetPanel("Collect", typeof(CollectController)) as GuiController;
        if (collect != null)
        {
            AttachToPanelRoot(collect.gameObject);
            collect.Open();
        }
    }

    public void CloseDynamicPanel()
    {
        CloseUI(EUiPanel.Timing);
        GuiController collect = FindMade("Collect") as GuiController;
        if (collect != null && collect.IsOpen)
        {
            collect.Close();
        }
    }

    public void AddTips(ETipsType type, params object[] param)
    {
        AlertController alert = (AlertController)GetUI(EUiPanel.Alert);
        if (alert == null)
        {
            return;
        }
        if (!alert.IsOpen)
        {
            OpenUI(EUiPanel.Alert);
        }
        alert.AddTips(type, param);
    }

    /// <summary>
    /// Fades the full-screen cover; over runs at the peak (ToAlpha255, PingPong) or the end.
    /// </summary>
    public void PlayAlpha(Color color, int time, PlayType type, Action over)
    {
        MistinessController mistiness = GetPanel("Mistiness", typeof(MistinessController)) as MistinessController;
        if (mistiness == null)
        {
            return;
        }
        AttachToPanelRoot(mistiness.gameObject);
        mistiness.Play(color, time, type, over);
    }

    public LoadingController LoadingController
    {
        get
        {
            LoadingController loading = FindMade("Loading") as LoadingController;
            if (loading != null)
            {
                return loading;
            }
            // The loading screen sits in the loading scene beside UIPanel; it is made from its
            // prefab only where that scene does not hold one.
            GameObject root = GameObject.Find("UI Root");
            if (root != null)
            {
                LoadingController[] found = root.GetComponentsInChildren<LoadingController>(true);
                if (found.Length > 0)
                {
                    mPanels["Loading"] = found[0];
                    return found[0];
                }
            }
            loading = GetPanel("Loading", typeof(LoadingController)) as LoadingController;
            if (loading != null && root != null)
            {
                loading.transform.parent = root.transform;
            }
            return loading;
        }
    }

    /// <summary>
    /// The story player lives on the UIPanel object, whose Story child it shows and hides.
    /// </summary>
    public StoryController StoryController
    {
        get
        {
            GameObject root = FindPanelRoot();
            if (root == null)
            {
                return null;
            }
            StoryController story = root.GetComponent<StoryController>();
            return story != null ? story : root.AddComponent<StoryController>();
        }
    }

    /// <summary>
    /// Called before the game reloads after a long pause: the reconnect windows are dropped.
    /// </summary>
    public void ClearReconnect()
    {
        CloseUI(EUiPanel.NetError);
        CloseUI(EUiPanel.NetIsNotGood);
        CloseUI(EUiPanel.BoxColliderWaitting);
        mIsShowNetErrorView = true;
    }

    /// <summary>
    /// Server error notice (OopsNotify, id 1010): the one-button window with the notice's type and
    /// its code in brackets.
    /// </summary>
    public void OnSC_MessageError(SprotoTypeBase message)
    {
        SprotoType.OopsNotify.request request = message as SprotoType.OopsNotify.request;
        if (request == null)
        {
            return;
        }
        XTable table = new XTable();
        table["Type"] = (int)request.otype;
        table["OopsCode"] = request.code ?? string.Empty;
        mIsShowNetErrorView = false;
        OpenUI(EUiPanel.WindowOneButton, table);
    }

    /// <summary>
    /// GM switches (GmNotify, id 1022): shows or hides the GM panel and sets its toggles to the
    /// server's state.
    /// </summary>
    public void OnSC_GMNotify(SprotoTypeBase message)
    {
        SprotoType.GmNotify.request request = message as SprotoType.GmNotify.request;
        if (request == null)
        {
            return;
        }
        GMController gm = GetPanel("GM", typeof(GMController)) as GMController;
        if (gm == null)
        {
            return;
        }
        if (request.HasSam)
        {
            gm.SamChallengeEnable = request.sam != 0;
        }
        if (request.HasHerosam)
        {
            gm.HeroChallengeEnable = request.herosam != 0;
        }
        if (request.HasJim)
        {
            gm.JimChallengeEnable = request.jim != 0;
        }
        if (request.HasChallenge_boss)
        {
            gm.WorldBossEnable = request.challenge_boss != 0;
        }
        if (request.HasGuild_league)
        {
            gm.GuildEnable = request.guild_league != 0;
        }
        if (request.HasGm_panel)
        {
            if (request.gm_panel != 0)
            {
                AttachToPanelRoot(gm.gameObject);
                gm.Open();
            }
            else if (gm.IsOpen)
            {
                gm.Close();
            }
        }
    }

    private static Type ControllerType(EUiPanel panel)
    {
        Type type;
        if (msControllerTypes.TryGetValue(panel, out type))
        {
            return type;
        }
        return Type.GetType(panel + "Controller");
    }

    private Component FindMade(string name)
    {
        Component panel;
        if (mPanels.TryGetValue(name, out panel) && panel != null)
        {
            return panel;
        }
        return null;
    }

    /// <summary>
    /// Makes the panel on first use: the prefab instance is named after the panel and kept closed,
    /// then its controller is taken (or added), so nothing shows before Open.
    /// </summary>
    private Component GetPanel(string name, Type controllerType)
    {
        Component panel = FindMade(name);
        if (panel != null || controllerType == null)
        {
            return panel;
        }
        GameObject go = GameApp.InstantiatePrefab(PanelPrefabPath + name);
        if (go == null)
        {
            Debug.LogError("Panel prefab not found: " + PanelPrefabPath + name);
            return null;
        }
        go.name = name;
        go.SetActive(false);
        AttachToPanelRoot(go);
        panel = go.GetComponent(controllerType);
        if (panel == null)
        {
            panel = go.AddComponent(controllerType);
        }
        mPanels[name] = panel;
        return panel;
    }

    /// <summary>
    /// Puts a panel under "UI Root/UIPanel" once that object is there (it comes with the UIPanel
    /// scene), keeping the prefab's local placement.
    /// </summary>
    private static void AttachToPanelRoot(GameObject panel)
    {
        if (panel.transform.parent != null)
        {
            return;
        }
        GameObject root = FindPanelRoot();
        if (root == null)
        {
            return;
        }
        Vector3 position = panel.transform.localPosition;
        Quaternion rotation = panel.transform.localRotation;
        Vector3 scale = panel.transform.localScale;
        panel.transform.parent = root.transform;
        panel.transform.localPosition = position;
        panel.transform.localRotation = rotation;
        panel.transform.localScale = scale;
        panel.layer = root.layer;
    }

    /// <summary>
    /// The UIPanel object, under "UI Root" once the loading screen has put it there.
    /// </summary>
    private static GameObject FindPanelRoot()
    {
        GameObject root = GameObject.Find(PanelRootPath);
        return root != null ? root : GameObject.Find("UIPanel");
    }

    private bool TryGetPanel(GameObject panel, out EUiPanel name)
    {
        if (mPanelOfObject.TryGetValue(panel, out name))
        {
            return true;
        }
        // A panel found in the scene rather than made here is known by its name.
        if (Enum.IsDefined(typeof(EUiPanel), panel.name))
        {
            name = (EUiPanel)Enum.Parse(typeof(EUiPanel), panel.name);
            mPanelOfObject[panel] = name;
            return true;
        }
        return false;
    }

    #endregion

    #region Atlases

    private static readonly Dictionary<string, UIAtlas> msAtlases = new Dictionary<string, UIAtlas>();

    private static readonly Dictionary<UIAtlas, UIAtlas> msGrayAtlases = new Dictionary<UIAtlas, UIAtlas>();

    private static readonly Dictionary<UIAtlas, UIAtlas> msNormalAtlases = new Dictionary<UIAtlas, UIAtlas>();

    public static UIAtlas NGUI { get { return GetAtlas("NGUI"); } }

    public static UIAtlas NGUI2 { get { return GetAtlas("NGUI2"); } }

    public static UIAtlas NGUI3 { get { return GetAtlas("NGUI3"); } }

    public static UIAtlas NGUIGuild { get { return GetAtlas("NGUIGuild"); } }

    public static UIAtlas NGUIBig2 { get { return GetAtlas("NGUIBig2"); } }

    public static UIAtlas NGUIHero { get { return GetAtlas("NGUIHero"); } }

    /// <summary>
    /// Atlas ids of the sheets: 1 NGUI, 2 NGUI2, 3 NGUI3, 4 NGUIGuild, 5 NGUIBig2, 6 NGUIHero;
    /// any other id names the atlas "NGUI" + id.
    /// </summary>
    public static UIAtlas GetAtlas(int id)
    {
        switch (id)
        {
            case 1:
                return NGUI;
            case 2:
                return NGUI2;
            case 3:
                return NGUI3;
            case 4:
                return NGUIGuild;
            case 5:
                return NGUIBig2;
            case 6:
                return NGUIHero;
            default:
                return GetAtlas("NGUI" + id);
        }
    }

    public static UIAtlas GetAtlas(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        UIAtlas atlas;
        if (!msAtlases.TryGetValue(name, out atlas) || atlas == null)
        {
            atlas = Resources.Load<UIAtlas>(AtlasPath + name);
            msAtlases[name] = atlas;
        }
        return atlas;
    }

    /// <summary>
    /// The gray copy of an atlas is the atlas of the same name with "Gray" appended; an atlas
    /// without one stays as it is.
    /// </summary>
    public static UIAtlas AtlasToGray(UIAtlas atlas)
    {
        if (atlas == null || msNormalAtlases.ContainsKey(atlas))
        {
            return atlas;
        }
        UIAtlas gray;
        if (!msGrayAtlases.TryGetValue(atlas, out gray) || gray == null)
        {
            gray = GetAtlas(atlas.name + "Gray");
            if (gray == null)
            {
                return atlas;
            }
            msGrayAtlases[atlas] = gray;
            msNormalAtlases[gray] = atlas;
        }
        return gray;
    }

    public static void AtlasToGray(UISprite sprite)
    {
        if (sprite != null)
        {
            sprite.atlas = AtlasToGray(sprite.atlas);
        }
    }

    public static UIAtlas AtlasBack(UIAtlas atlas)
    {
        UIAtlas normal;
        if (atlas != null && msNormalAtlases.TryGetValue(atlas, out normal))
        {
            return normal;
        }
        return atlas;
    }

    public static void AtlasBack(UISprite sprite)
    {
        if (sprite != null)
        {
            sprite.atlas = AtlasBack(sprite.atlas);
        }
    }

    #endregion

    private static Camera msGameUICamera;

    /// <summary>
    /// The NGUI camera that draws the panels.
    /// </summary>
    public static Camera GameUICamera
    {
        get
        {
            if (msGameUICamera == null)
            {
                msGameUICamera = UICamera.mainCamera;
            }
            if (msGameUICamera == null)
            {
                GameObject camera = GameObject.Find("UI Root/Camera");
                if (camera != null)
                {
                    msGameUICamera = camera.GetComponent<Camera>();
                }
            }
            return msGameUICamera;
        }
    }
}
