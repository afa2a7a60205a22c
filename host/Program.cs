// The host: does the engine's part for the game. It starts the first scene (Splash), builds in each loaded
// scene the objects the code expects there (the splash controller; the main scene's "UI Root", main camera,
// "PveLevel", battle singletons and the "GameApp" object; the loading scene's camera), runs the frames at a
// fixed length (1/30 s) kept to the clock, and takes the user's input from standard input, one command a line:
//   click PATH        the object's OnClick (refused when there is no active object at PATH)
//   type PATH TEXT    sets the UIInput's value to TEXT and submits it
//   wait SECONDS      runs the frames for that many seconds
//   show [PATH]       each active object under PATH (default: the open screens under "UI Root") with the
//                     text, sprite and value of its widgets; [click] marks what takes a click; without PATH
//                     also what a finger can tap in the world (buildings, level markers, guild war castles, a
//                     battle's spots)
//   tap PATH | tap X Y          a finger put down on the object's point on the screen (or on the screen point X Y,
//                               from the bottom left) and lifted at the next frame
//   drag FROM TO      a finger put down on the first point, moved to the second over half a second and lifted;
//                     each end is a PATH or a screen point X Y
//   key NAME          a key pressed for a frame and let go (Escape, A, B, Q)
//   quit              (also at the end of the input)
// PATH is the object's path as GameObject.Find takes it ("UI Root/UIPanel/MainMenu/..." or a name); Name[2] is the
// second active sibling of that name (for a root, the second root of that name). A tap, drag or key reaches the
// game only through the engine's Input.
// Options: --work DIR (the save folder: persistentDataPath and PlayerPrefs; default ./work); --channel NAME (the
// build's channel, CommonSettings.ServerType, as EChannelType names it, e.g. Self_Android; default PC).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameHost
{
    public static class Program
    {
        /// <summary>Frames run after each command so that the game moves on.</summary>
        const float SettleSeconds = 0.5f;

        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static int Main(string[] args)
        {
            string work = "work";
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--work") work = args[++i];
                else if (args[i] == "--channel") CommonSettings.ServerType = (EChannelType)Enum.Parse(typeof(EChannelType), args[++i], true);

            EngineLoop.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
            EngineLoop.SaveFolder = Path.GetFullPath(work);
            EngineLoop.FrameLength = 1f / 30f;
            EngineLoop.SceneLoaded += BuildScene;
            EngineLoop.PrefabLoaded += BuildPrefab;
            EngineLoop.AssetKind = AssetKind;
            EngineLoop.RequiredKind = RequiredKind;

            Application.LoadLevel("Splash");
            RunFor(SettleSeconds);

            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space);
                string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                if (command == "quit") break;
                try
                {
                    switch (command)
                    {
                        case "click": Click(rest); break;
                        case "type": TypeText(rest); break;
                        case "tap": TapCommand(rest); break;
                        case "drag": DragCommand(rest); break;
                        case "key":
                            KeyCode key;
                            if (Enum.TryParse(rest, true, out key)) Key(key);
                            else Console.WriteLine("keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode))));
                            break;
                        case "wait":
                            float seconds;
                            if (float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                                RunFor(seconds);
                            else
                                Console.WriteLine("wait SECONDS");
                            continue;
                        case "show": Show(rest); continue;
                        default: Console.WriteLine("commands: click PATH | type PATH TEXT | tap PATH | tap X Y | drag FROM TO (PATH or X Y each) | key NAME | wait SECONDS | show [PATH] | quit"); continue;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                RunFor(SettleSeconds);
            }

            Application.Quit();
            EngineLoop.Reset();
            Environment.Exit(0);
            return 0;
        }

        /// <summary>Builds what a scene holds that the code finds by name, by tag or by the Instance an Awake sets;
        /// the rest of a scene is its blank root.</summary>
        public static void BuildScene(string scene)
        {
            switch (scene)
            {
                case "Splash":
                    SceneRoot(scene).AddComponent<SplashController>();
                    break;
                case "main":
                    Transform main = SceneRoot(scene).transform;
                    // The scene's objects that the code reaches by name, by the MainCamera tag or by the Instance
                    // their Awake sets; as scene objects the repository does not hold, they are the scene's blank
                    // children. The widgets' root is a root object ("UI Root/..." paths), far above the town, where no
                    // ray of the town's cameras goes; its camera looks straight at it, a unit to a pixel, and is NGUI's event
                    // camera, which takes the finger to the widgets' colliders.
                    Transform ui = main.Find("UI Root");
                    ui.parent = null;
                    ui.position = new Vector3(0, 10000, 0);
                    Camera uiCamera = ui.Find("Camera").GetComponent<Camera>();
                    uiCamera.orthographic = true;
                    uiCamera.orthographicSize = Screen.height / 2f;
                    uiCamera.transform.localPosition = new Vector3(0, 0, -100);
                    uiCamera.gameObject.AddComponent<UICamera>();
                    // The town's camera looks straight at the town from the front, orthographic (GameGui sizes its view); its
                    // event camera takes the finger to the black market's trader, on its layer (BlackMarketTraderAnim.OnClick).
                    Build(main, "Main Camera", "MainCamera", typeof(Camera));
                    main.Find("Main Camera").GetComponent<Camera>().orthographic = true;
                    main.Find("Main Camera").gameObject.AddComponent<UICamera>().eventReceiverMask = 1 << LayerMask.NameToLayer("BlackMarket");
                    Build(main, "PveLevel", null, typeof(PveLevelManager), typeof(UnionActivityControl), typeof(GuildActivityInfo));
                    // The map, wired in the scene: the five road segments ShowProcessRoad turns on (RoadList) and the
                    // level anchors under PosList, one per level of the five chapters of 40 (ShowBossPicture), laid
                    // on the ground in rows of 20, 3 units apart and rows 4 apart, where the map's camera, 22 units
                    // back, can face each (CommonSettings.CameraRange_*). The map's part (PveLevel) is hidden until
                    // ShowPveLevel shows it: its camera, which CameraMoveControl moves, the anchors and the level
                    // markers. A marker is picked by a ray (CheckRayHit): the marker kinds carry a box collider a
                    // quarter unit wide (2.5 once a marker is shown ten times its size).
                    PveLevelManager pve = main.Find("PveLevel").GetComponent<PveLevelManager>();
                    for (int i = 1; i <= 5; i++) pve.RoadList.Add(pve.transform.Find("Road" + i).gameObject);
                    pve.PveLevel.SetActive(false);
                    Transform map = pve.PveLevel.transform;
                    foreach (Transform part in new[] { pve.mCamera.transform, pve.PosList.transform, pve.LevelTransform, pve.MapTransform })
                        part.parent = map;
                    pve.mCamera.gameObject.AddComponent<CameraMoveControl>().mCamera = pve.mCamera;
                    for (int i = 1; i <= 200; i++)
                        pve.PosList.transform.Find(i.ToString()).position = new Vector3(((i - 1) % 20 - 9.5f) * 3f, 0, (i - 1) / 20 * 4f - 18f);
                    foreach (GameObject marker in new[] { pve.Attack, pve.Defence, pve.Introduce, pve.Story, pve.Lock, pve.Collect })
                        marker.AddComponent<BoxCollider>().size = Vector3.one * 0.25f;
                    // The guild war's map (UnionActivityControl), hidden until ShowUnionActivityMap shows it: its camera,
                    // which ActivityCameraMoveControl moves (to 60 up and 50 back, looking 50 degrees down at the middle),
                    // and the 40 castle places InitCastles walks ("A1".."A40": ten a guild, the tenth its big castle),
                    // four rows of ten on the ground, 8 units apart and rows 8 apart; a castle is picked by a ray
                    // (CheckRayHit), the castle kinds carry a box collider of 4 units. The map's ground (Map) is not in the
                    // scene: LoadGuildMap loads it under MapTransform when the map is first shown.
                    UnionActivityControl war = main.Find("PveLevel").GetComponent<UnionActivityControl>();
                    war.UnionActivityMapObj.SetActive(false);
                    Object.DestroyImmediate(war.Map);
                    foreach (Transform part in new[] { war.mCamera.transform, war.CastlesTransform, war.MapTransform })
                        part.parent = war.UnionActivityMapObj.transform;
                    war.mCamera.gameObject.AddComponent<ActivityCameraMoveControl>().mCamera = war.mCamera;
                    for (int i = 1; i <= 40; i++)
                        war.CastlesTransform.Find("A" + i).position = new Vector3(((i - 1) % 10 - 4.5f) * 8f, 0, (i - 1) / 10 * 8f);
                    foreach (GameObject castle in new[] { war.LittleCastle, war.BigCastle })
                        castle.AddComponent<BoxCollider>().size = Vector3.one * 4f;
                    Build(main, "Battle", null, typeof(BattleFactory), typeof(BattleExpand), typeof(EffectControl));
                    // The GameApp object is built inactive and then switched on, as a scene wakes: every component is
                    // there when GameApp.Awake takes them, and GameApp.Awake runs first, because it sets msLanguage
                    // (LoadLanguage) and ResLoader.Awake then registers the localization file of that language.
                    // Units are made under it (Monster.Create) and strike a building only when their height under it
                    // stands a unit above the floor (MovableAttackerAI.TargetAttackable), while they walk half a unit
                    // above it (MovementAgent): the object sits a unit below the town.
                    GameObject app = new GameObject("GameApp");
                    app.transform.position = new Vector3(0, -1, 0);
                    app.SetActive(false);
                    new GameObject("Sound").transform.parent = app.transform;
                    app.AddComponent<GameApp>();
                    app.AddComponent<ResLoader>();
                    app.AddComponent<WWWFileHandle>();
                    app.AddComponent<FireBaseController>();
                    app.AddComponent<Pay>();
                    app.AddComponent<NGController>();
                    // The scene's input reader (the map's taps and drags, the back key); after GameApp, which reads
                    // the frame's touches (GameApp.Input) in its own Update.
                    app.AddComponent<GameInputControl>();
                    app.SetActive(true);
                    break;
                case "LoadingSD":
                    Build(SceneRoot(scene).transform, "LoadingSceneCamera", null, typeof(LodingSceneControl));
                    break;
            }
        }

        /// <summary>The summon portal's materials, which its effect loads untyped (ConveyInfo.Start).</summary>
        public static System.Type AssetKind(string path)
        {
            return path.StartsWith("Effect/Models/Convematerials/") ? typeof(Material) : null;
        }

        /// <summary>The widget a UILocalize needs (the one component that requires a widget) is the label it writes,
        /// as on the prefabs: a tip's, a window's or a story line's text shows.</summary>
        public static System.Type RequiredKind(System.Type kind)
        {
            return kind == typeof(UIWidget) ? typeof(UILabel) : null;
        }

        /// <summary>Gives a blank prefab what it holds that the code finds by walking its children: a mine's or a
        /// storage's model holds "Stock" with one child per fill level, "0" to "4" (Mine/Storage.UpdateLevel); a unit's
        /// model holds its "HeadPoint" and its "StandPoint" (MonsterFree). A unit's or a defence's model strikes.</summary>
        public static void BuildPrefab(string path, GameObject prefab)
        {
            if (path.StartsWith(ScreenPath)) ScreenPrefab(path.Substring(ScreenPath.Length), prefab);
            foreach (MonsterTemplate m in MonsterTemplate.msTemplates.Values)
            {
                if (m.Model != path) continue;
                prefab.transform.Find("HeadPoint");
                prefab.transform.Find("StandPoint");
                Strikes(prefab);
                return;
            }
            // The level-up screen comes in and goes out by clips of a second; it closes when the going out ends
            // (LevelUpController.PresentData), which it looks at every frame (mUpdateTime 0).
            if (path == "Gui/Prefabs/LevelUP")
            {
                prefab.GetComponent<LevelUpController>().mUpdateTime = 0f;
                foreach (string name in new[] { "LevelUPin", "LevelUPout" })
                    prefab.GetComponent<Animation>().AddClip(new AnimationClip { name = name, length = 1f }, name);
                return;
            }
            // A tip stays while its clip "Hint" plays (AlertController.PresentData), which each copy plays as it comes on.
            if (path == "Gui/Prefabs/Alert")
            {
                Animation hint = prefab.GetComponent<AlertController>().ModelTipsInfo.GetComponent<Animation>();
                hint.clip = new AnimationClip { name = "Hint", length = 2f };
                hint.AddClip(hint.clip, "Hint");
                return;
            }
            // The guild form's invite types are toggles under ObjInviteTypes whose Ids are the EGuildInviteType values
            // (GuildSettingInfo.Init): "Open" takes anyone at once, "Apply" asks for an application.
            if (path == "Gui/Prefabs/Guild")
            {
                Transform types = prefab.GetComponent<GuildController>().GuildSettingInfo.ObjInviteTypes;
                for (int id = 1; id <= 2; id++) types.Find(((EGuildInviteType)id).ToString()).GetComponent<UIToggleEvent>().Id = id;
                // The member pop-up is hidden until a member is chosen (GuildFunction.InitInfo shows it); its inform button
                // carries the MailToAndroid that InitInfo gives the member and a click opens.
                GuildFunction function = prefab.GetComponent<GuildController>().GuildFunction;
                function.ButtonInform.gameObject.AddComponent<MailToAndroid>();
                function.gameObject.SetActive(false);
                // The war map's button sits in the war's part (ObjBeginning, which InitActivity shows while the war is on): the map
                // needs the war's guilds and castles, which its start brings (GuildSystem.OnSC_NotifyLordWarStart).
                GuildMainPanel main = prefab.GetComponent<GuildController>().GuildMainPanel;
                main.ButtonBattleInfo.transform.parent = main.ObjBeginning.transform;
                return;
            }
            // The building screen's price labels sit in their buttons, so a hidden button hides its price
            // (BuildFunctionController.PresentData reads a price while it shows); the bean's water button holds its price's
            // icon and value.
            if (path == "Gui/Prefabs/BuildFunction")
            {
                BuildFunctionController screen = prefab.GetComponent<BuildFunctionController>();
                screen.UpgradeFinishNowPrice.transform.parent = screen.UpgradeFinishNow.transform;
                screen.FullNowPrice.transform.parent = screen.FullNow.transform;
                screen.HuntFinishNowPrice.transform.parent = screen.ButtonHuntFinishNow.transform;
                screen.ButtonMagicBeanWater.transform.Find("CostIcon").GetComponent<UISprite>();
                screen.ButtonMagicBeanWater.transform.Find("Value").GetComponent<UILabel>();
                return;
            }
            // The summon screen: four portals, each of its summon type (HeroSummonIcon.InitInfo), the chosen portal's
            // part hidden until one is chosen (OnclickSummonIcon) and the ten places of a ten-summon's heroes.
            if (path == "Gui/Prefabs/HeroSummon")
            {
                HeroSummonController screen = prefab.GetComponent<HeroSummonController>();
                screen.HeroSummonIconNormal.SummonType = ESummonType.Normal;
                screen.HeroSummonIconHigher.SummonType = ESummonType.Higher;
                screen.HeroSummonIconMaster.SummonType = ESummonType.Master;
                screen.HeroSummonIconActivity.SummonType = ESummonType.Activity;
                screen.AnimationSummon.gameObject.SetActive(false);
                foreach (UIButton button in new[] { screen.ButtonBack, screen.ButtonSummonFree, screen.ButtonSummonNormal, screen.ButtonSummonSuper, screen.ButtonSummonGet })
                {
                    Transform part = button.transform;
                    while (part.parent != prefab.transform) part = part.parent;
                    part.parent = screen.AnimationSummon.transform;
                }
                for (int i = 0; i < screen.HeroSummonRewardIcon_10.Length; i++)
                    screen.HeroSummonRewardIcon_10[i] = screen.HeroSummonRewardIcon10Node.transform.Find("Icon" + i).GetComponent<HeroSummonRewardIcon>();
                return;
            }
            // The bean's hunt screen: a bar for each of the three hunts, each with the places of its three rewards.
            if (path == "Gui/Prefabs/MagicBeansHunt")
            {
                MagicBeansHuntController screen = prefab.GetComponent<MagicBeansHuntController>();
                screen.HuntBars = new MagicBeanHuntBar[3];
                for (int i = 0; i < 3; i++)
                {
                    MagicBeanHuntBar bar = screen.HuntBars[i] = prefab.transform.Find("HuntBar" + i).gameObject.AddComponent<MagicBeanHuntBar>();
                    bar.Rewards = new Transform[3]; bar.RewardHeros = new UISprite[3]; bar.RewardItems = new UISprite[3];
                    bar.RewardPlusQuality = new UISprite[3]; bar.RewardPlusFace = new UISprite[3]; bar.RewardValue = new UILabel[3];
                    bar.RewardUnkown = new GameObject[3];
                    for (int k = 0; k < 3; k++)
                    {
                        Transform reward = bar.Rewards[k] = bar.transform.Find("Reward" + k);
                        bar.RewardHeros[k] = reward.Find("Hero").GetComponent<UISprite>();
                        bar.RewardItems[k] = reward.Find("Item").GetComponent<UISprite>();
                        bar.RewardPlusQuality[k] = reward.Find("Plus").GetComponent<UISprite>();
                        bar.RewardPlusFace[k] = bar.RewardPlusQuality[k].transform.Find("Face").GetComponent<UISprite>();
                        bar.RewardValue[k] = reward.Find("Value").GetComponent<UILabel>();
                        bar.RewardUnkown[k] = reward.Find("Unknown").gameObject;
                    }
                }
                return;
            }
            // Its harvest screen holds, as a hunt bar does, the places of the hunt's three rewards in its grid.
            if (path == "Gui/Prefabs/MagicBeansHavest")
            {
                MagicBeanHarvestController screen = prefab.GetComponent<MagicBeanHarvestController>();
                screen.Rewards = new Transform[3]; screen.RewardHeros = new UISprite[3]; screen.RewardItems = new UISprite[3];
                screen.RewardPlusQuality = new UISprite[3]; screen.RewardPlusFace = new UISprite[3]; screen.RewardValue = new UILabel[3];
                for (int k = 0; k < 3; k++)
                {
                    Transform reward = screen.Rewards[k] = screen.Grid.transform.Find("Reward" + k);
                    screen.RewardHeros[k] = reward.Find("Hero").GetComponent<UISprite>();
                    screen.RewardItems[k] = reward.Find("Item").GetComponent<UISprite>();
                    screen.RewardPlusQuality[k] = reward.Find("Plus").GetComponent<UISprite>();
                    screen.RewardPlusFace[k] = screen.RewardPlusQuality[k].transform.Find("Face").GetComponent<UISprite>();
                    screen.RewardValue[k] = reward.Find("Value").GetComponent<UILabel>();
                }
                // Its one button claims (OnclickHarvest) and hides the screen, as the battle screen's close button does: the code
                // closes it nowhere.
                Activates(screen.HarvestButton, prefab, false);
                return;
            }
            // The hero adventure's screen shows the level's three stars (SamHeroPreparController.BeforeShow).
            if (path == "Gui/Prefabs/ActivityCastleIntrude3")
            {
                SamHeroPreparController screen = prefab.GetComponent<SamHeroPreparController>();
                screen.Stars = new GameObject[3];
                for (int i = 0; i < 3; i++)
                    screen.Stars[i] = prefab.transform.Find("Star" + (i + 1)).gameObject;
                return;
            }
            // Its hero choice lists the heroes of each of the three stages in a grid of its own, copying the grid's
            // icon (SamHeroChooseHeroController.InitHero).
            if (path == "Gui/Prefabs/ActivityCastleIntrude3Heros")
            {
                SamHeroChooseHeroController screen = prefab.GetComponent<SamHeroChooseHeroController>();
                screen.HeroTable = new UIGrid[3];
                screen.HeroIconPrefab = new SamHeroSmallIcon[3];
                for (int i = 0; i < 3; i++)
                {
                    screen.HeroTable[i] = prefab.transform.Find("Stage" + (i + 1) + "/Grid").GetComponent<UIGrid>();
                    screen.HeroIconPrefab[i] = prefab.transform.Find("Stage" + (i + 1) + "/Icon").GetComponent<SamHeroSmallIcon>();
                    screen.HeroIconPrefab[i].gameObject.SetActive(false);
                }
                return;
            }
            // The alchemy screen holds its controller with, per page, the list item it copies (under the page's grid)
            // and the page's toggle (AlchemyController.Awake).
            if (path == "Gui/Prefabs/AlchemyRoom")
            {
                AlchemyController screen = prefab.GetComponent<AlchemyController>();
                for (int i = 0; i < screen.template.Length; i++)
                {
                    screen.template[i] = prefab.transform.Find("Page" + i + "/Grid/Item").GetComponent<AlchemyItem>();
                    screen.toggles[i] = prefab.transform.Find("Toggle" + i).GetComponent<UIToggleEvent>();
                }
                return;
            }
            // The seven-day screen holds its seven day slots (DailyCheckIn7Controller.UpdateShowInfo fills them in turn).
            if (path == "Gui/Prefabs/DailyCheckIn7")
            {
                DailyCheckIn7Controller screen = prefab.GetComponent<DailyCheckIn7Controller>();
                for (int i = 1; i <= 7; i++)
                    screen.Sign7InfoList.Add(prefab.transform.Find("Day" + i).GetComponent<Sign7Info>());
                return;
            }
            // The VIP screen's icon list holds an icon per VIP level (VIPController.BeforeShow keys them by their Level).
            if (path == "Gui/Prefabs/VIP")
            {
                Transform icons = prefab.GetComponent<VIPController>().ScrollViewIcon.transform;
                foreach (VIPTemplate t in VIPTemplate.msTemplates.Values)
                    icons.Find("VIP" + t.VIPLevel).GetComponent<VIPIcon>().Level = t.VIPLevel;
                return;
            }
            // The settings' language list, hidden until its button shows it (SettingController.OnclickLanguage), holds an
            // option per language (LanguageChange); its flag list, hidden until the flag button shows it, a flag per country
            // named by its code (FlagChange, its toggles one group), whose choice shows the confirm window (its confirm button
            // and its No, which hides it), hidden until then. The hidden replay view's id is a box the user types into
            // (SettingController.OnReplay).
            if (path == "Gui/Prefabs/Setting")
            {
                SettingController screen = prefab.GetComponent<SettingController>();
                screen.ObjLanguageRoot.SetActive(false);
                foreach (LanguageType type in Enum.GetValues(typeof(LanguageType)))
                    screen.ObjLanguageRoot.transform.Find(type.ToString()).gameObject.AddComponent<LanguageChange>().Type = type;
                screen.CountryListObj.SetActive(false);
                screen.WindowTwoButton.SetActive(false);
                screen.ComfireButton.transform.parent = screen.WindowTwoButton.transform;
                Activates(screen.WindowTwoButton.transform.Find("ButtonNo"), screen.WindowTwoButton, false);
                // The battle-effect button's toggle comes before its button, so a click flips it before OnclickButton reads it.
                GameObject fx = screen.BattleFxButton.gameObject;
                Object.DestroyImmediate(screen.BattleFxButton);
                fx.AddComponent<UIToggle>();
                screen.BattleFxButton = fx.AddComponent<UIButton>();
                // The volume sliders lie one above the other, each a hundred pixels wide, where a finger moves them.
                screen.MusicSlider.transform.localPosition = new Vector3(0, 100, 0);
                screen.SoundSlider.transform.localPosition = new Vector3(0, -100, 0);
                foreach (UISlider slider in new[] { screen.MusicSlider, screen.SoundSlider })
                    slider.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 40, 1);
                foreach (string country in Enum.GetNames(typeof(ECountryCode)))
                {
                    Transform flag = screen.CountryListObj.transform.Find(country);
                    flag.GetComponent<UIToggle>().group = 3;
                    flag.gameObject.AddComponent<FlagChange>();
                }
                Typed(screen.ReplayId.transform.parent.gameObject.AddComponent<UIInput>(), screen.ReplayId);
                // The hidden server view holds the address box (Info, typed into) and its OK; the replay view the id box and
                // its play button (SettingController.PresentData shows them after ten taps).
                Boxes(screen.Info);
                foreach (Component part in new Component[] { screen.Info.transform.parent, screen.ClickOK })
                    part.transform.parent = screen.View.transform;
                foreach (Component part in new Component[] { screen.ReplayId.transform.parent, screen.ClickPlay })
                    part.transform.parent = screen.ReplayView.transform;
                return;
            }
            // The layouts screen holds an icon per layout of GetFormationConfig, in layout order (FormationController's
            // FormationIcons, which the layout ids index).
            if (path == "Gui/Prefabs/Formation")
            {
                FormationController screen = prefab.GetComponent<FormationController>();
                screen.FormationIcons = new FormationIcon[3];
                for (int i = 0; i < screen.FormationIcons.Length; i++)
                    screen.FormationIcons[i] = prefab.transform.Find("Formation" + i).GetComponent<FormationIcon>();
                // The dock: its scroll view, at the bottom left of the screen, holds the table of building icons, each a cell of
                // the table that a finger presses and drags by its box (BuildingDock.Init listens to it).
                screen.TableBuildings.transform.parent = screen.BuildingIconSV.transform;
                screen.BuildingIconSV.transform.localPosition = new Vector3(-580, -300, 0);
                screen.BuildingIcon.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
                // The edit part (the dock and the buttons Update and LateUpdate drive each frame whatever the state), hidden
                // until Edit shows it; the cancel-edit button's animation, which the code plays when an edit is saved or
                // cancelled (not on its click, which asks first), hides it again.
                GameObject edit = prefab.transform.Find("EditPart").gameObject;
                foreach (Component part in new Component[] { screen.BuildingIconSV, screen.BuildingIconListBg.transform, screen.ButtonFinishLater,
                    screen.ButtonSave, screen.ButtonDelete, screen.ObjSelectTips.transform, screen.ButtonCancelEdit })
                    part.transform.parent = edit.transform;
                edit.SetActive(false);
                Activates(screen.ButtonEdit, edit, true);
                UIPlayAnimation back = screen.ButtonCancelEdit.gameObject.AddComponent<UIPlayAnimation>();
                back.enabled = false;
                back.target = edit.AddComponent<Animation>();
                back.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;
                return;
            }
            // The chat screen's text box shows what is typed in the label the send reads (ChatController.OnclickSend); each
            // channel's line model sits in its table, where its copies go.
            if (path == "Gui/Prefabs/Chat")
            {
                ChatController screen = prefab.GetComponent<ChatController>();
                Typed(screen.InputContent, screen.LalbelContent);
                screen.ChatWorldIconModel.transform.parent = screen.TableWorld.transform;
                screen.ChatGuildIconModel.transform.parent = screen.TableGuild.transform;
                screen.ChatLangueIconModel.transform.parent = screen.TableLangue.transform;
                return;
            }
            // The NPC tool's count, start, interval, time point and import/export texts are boxes the user types into.
            if (path == "Gui/Prefabs/NpcTool")
            {
                NpcToolController screen = prefab.GetComponent<NpcToolController>();
                Boxes(screen.MonsterNumber, screen.SendStartTime, screen.SendIntervalTime, screen.TimePoint_1, screen.TimePoint_2,
                    screen.TimePoint_3, screen.TimePoint_4, screen.TimePoint_5, screen.InfoString, screen.PointTimeString);
                return;
            }
            // So are the GM mail form's receivers, title, text, amounts and sender (SentMailController.OnclickSendMail reads
            // the labels).
            if (path == "Gui/Prefabs/SentMail")
            {
                SentMailController screen = prefab.GetComponent<SentMailController>();
                Boxes(screen.Receiver, screen.Title, screen.Content, screen.Gold, screen.Meat, screen.Crystal, screen.Heat, screen.Blood1,
                    screen.Blood2, screen.Blood3, screen.Blood4, screen.Spirite, screen.SendName);
                return;
            }
            // The troop info pane is hidden until a troop's info button shows it (TrainController.OnClickInfo fills it); the
            // close button hides the screen.
            if (path == "Gui/Prefabs/BattlePrepare")
            {
                TrainController train = prefab.GetComponent<BattlePrepareController>().TrainController;
                train.TrainingInfo.gameObject.SetActive(false);
                Activates(train.MonsterIconModel.ButtonInfo, train.TrainingInfo.gameObject, true);
                Activates(prefab.GetComponent<BattlePrepareController>().ButtonClose, prefab, false);
                // A hero card shows its command part and hides its station and add-star buttons (HeroThroneIcon.HiddenButtons);
                // a click on the card's face brings the two buttons and puts the command part away.
                HeroThroneController throne = prefab.GetComponent<BattlePrepareController>().HeroThroneController;
                foreach (HeroThroneIcon card in new[] { throne.HeroIconBloodModel, throne.HeroIconAttackModel, throne.HeroIconSupportModel })
                    foreach (GameObject part in new[] { card.ButtonStation.gameObject, card.ButtonAddStar.gameObject, card.ObjCommand })
                    {
                        Activates(card.Face, part, part != card.ObjCommand);
                    }
                // The stationed slot's unlock button (InitHero shows it only for a list card) starts hidden.
                throne.StationHeroIcon.ButtonUnlock.gameObject.SetActive(false);
                return;
            }
            // The hero screen's evolution group, shown only while the hero can evolve, holds the evolve button and its price;
            // the evolving group, shown only while it evolves, the time left, the finish-now button and its price
            // (HeroController.InitEvolutionInfo). The back button, which opens the hero list (OnclickBack), hides the screen.
            if (path == "Gui/Prefabs/Hero")
            {
                HeroController screen = prefab.GetComponent<HeroController>();
                Activates(screen.ButtonBack, prefab, false);
                // The skill choice is hidden until ButtonLearnSkill shows it (OnclickLearnSkill fills it; its OK hides it).
                screen.HeroSkillLearnPanel.gameObject.SetActive(false);
                Activates(screen.ButtonLearnSkill, screen.HeroSkillLearnPanel.gameObject, true);
                foreach (Component part in new Component[] { screen.ButtonEvolution, screen.SpriteCurrencyIcon, screen.LabelEvolutionPrice })
                    part.transform.parent = screen.ObjEvolution.transform;
                foreach (Component part in new Component[] { screen.LabelEvolutioningTimeLeft, screen.ButtonFinishEvolutioning, screen.LabelFinishEvolutioningCrystalNumber })
                    part.transform.parent = screen.ObjEvolutioning.transform;
                return;
            }
            // The weapon screen's resource table shows gold, meat, white iron ore and ingots (WeaponController.RefreshRes).
            if (path == "Gui/Prefabs/Weapon")
            {
                WeaponController screen = prefab.GetComponent<WeaponController>();
                screen.ResLabels = new UILabel[4];
                for (int i = 0; i < 4; i++)
                    screen.ResLabels[i] = screen.ResTable.transform.Find("Res" + i).GetComponent<UILabel>();
                // Its icons, one for each tech of the unit or building with the most (Tech.GetTechList, from the sheets), whose
                // toggles are one group (one on at a time, as WeaponController.OnClickWeaponIcon reads them).
                // The upgrade panel, hidden until Upgrade shows it, holds its OK, Cancel, cost and the two levels; the
                // unlock, upgrade and finish buttons hold their costs and times, the tips their lock text.
                int most = 0;
                foreach (List<int> techs in TechTemplate.MonsterTypesDic.Values) most = Math.Max(most, techs.Count);
                foreach (List<int> techs in TechTemplate.BuildingTypesDic.Values) most = Math.Max(most, techs.Count);
                screen.WeaponIcons = new WeaponIcon[most];
                for (int i = 0; i < most; i++)
                {
                    screen.WeaponIcons[i] = prefab.transform.Find("WeaponIcon" + i).GetComponent<WeaponIcon>();
                    screen.WeaponIcons[i].ToggleIcon.group = 1;
                }
                foreach (Transform part in new[] { screen.ButtonUpgradeOK.transform, screen.ButtonUpgradeCancel.transform,
                    screen.SpriteUpgradeIcon1.transform, screen.LabelUpgradeCost1.transform, screen.SpriteUpgradeIcon2.transform,
                    screen.LabelUpgradeCost2.transform, screen.LabelUpgradeTime1.transform, screen.LocalizeNameCurrentLevel.transform,
                    screen.LocalizeInfoCurrentLevel.transform, screen.SpriteTechIconCurrentLevel.transform, screen.NowGrid.transform,
                    screen.NowDamage.transform, screen.NowDamageValue.transform, screen.NowDamageAdd.transform, screen.NowDamageInfo.transform,
                    screen.NowHealInfo.transform, screen.NowHealth.transform, screen.NowHealthValue.transform, screen.NowHealthAdd.transform,
                    screen.LocalizeNameNextLevel.transform, screen.LocalizeInfoNextLevel.transform, screen.SpriteTechIconNextLevel.transform,
                    screen.NextGrid.transform, screen.NextDamage.transform, screen.NextDamageValue.transform, screen.NextDamageAdd.transform,
                    screen.NextDamageInfo.transform, screen.NextHealInfo.transform, screen.NextHealth.transform,
                    screen.NextHealthValue.transform, screen.NextHealthAdd.transform })
                    part.parent = screen.ObjUpgradePanel.transform;
                foreach (Component part in new Component[] { screen.SpriteUnlockIcon_1, screen.LabelUnlockCost_1, screen.SpriteUnlockIcon_2,
                    screen.LabelUnlockCost_2, screen.LabelUnlockTime })
                    part.transform.parent = screen.ButtonUnlock.transform;
                foreach (Component part in new Component[] { screen.SpriteUpgradeIcon_1, screen.LabelUpgradeCost_1, screen.SpriteUpgradeIcon_2,
                    screen.LabelUpgradeCost_2, screen.LabelUpgradeTime })
                    part.transform.parent = screen.ButtonUpgrade.transform;
                screen.LabelFinishTimes.transform.parent = screen.LbaleFinishCost.transform.parent = screen.ButtonFinish.transform;
                screen.LocalizeLockTips.transform.parent = screen.ObjTips.transform;
                CloseButton(prefab);
                return;
            }
            // The troops' tech screen (TechController), the daily sign-in, the guild war's one-castle pop-up and its award have
            // their close buttons too.
            if (path == "Gui/Prefabs/Tech" || path == "Gui/Prefabs/DailyCheckIn" || path == "Gui/Prefabs/GuildBattle"
                || path == "Gui/Prefabs/GuildBattleAward")
            {
                CloseButton(prefab);
                return;
            }
            // The rank screen's row templates (its *KidModel fields), which the code copies and shows, start hidden.
            if (path == "Gui/Prefabs/Rank")
            {
                RankController screen = prefab.GetComponent<RankController>();
                foreach (FieldInfo field in typeof(RankController).GetFields())
                    if (field.Name.EndsWith("KidModel")) ((Component)field.GetValue(screen)).gameObject.SetActive(false);
                return;
            }
            // The two-button window's No, close button and black background close it, as its ReturnBack does (No runs
            // OnclickNo first): the code leaves the closing to the prefab.
            if (path == "Gui/Prefabs/WindowTwoButton")
            {
                WindowTwoButtonController screen = prefab.GetComponent<WindowTwoButtonController>();
                foreach (UIButton button in new[] { screen.ButtonNo, screen.ButtonClose, screen.Black })
                    Activates(button, prefab, false);
                return;
            }
            // The speed-up screen's three item toggles are one group (one chosen at a time), as the weapon screen's icons.
            if (path == "Gui/Prefabs/BuildSpeedy")
            {
                BuildSpeedyController screen = prefab.GetComponent<BuildSpeedyController>();
                foreach (UIToggle toggle in new[] { screen.ToggleItem_1, screen.ToggleItem_2, screen.ToggleItem_3 })
                    toggle.group = 2;
                return;
            }
            // A month card's buy button sits in its state "not owned" (m_obj_s1_card_N), its claim button in "owned, not
            // claimed today" (m_obj_s2_card_N), which MonthCardsController.RefreshStatus shows and hides.
            if (path == "Gui/Prefabs/MonthCards")
            {
                MonthCardsController screen = prefab.GetComponent<MonthCardsController>();
                screen.m_button_buy_card_1.transform.parent = screen.m_obj_s1_card_1.transform;
                screen.m_button_buy_card_2.transform.parent = screen.m_obj_s1_card_2.transform;
                screen.m_button_buy_card_3.transform.parent = screen.m_obj_s1_card_3.transform;
                screen.m_button_get_card_1.transform.parent = screen.m_obj_s2_card_1.transform;
                screen.m_button_get_card_2.transform.parent = screen.m_obj_s2_card_2.transform;
                return;
            }
            // The daily quests' three reward tiers sit in ObjRewards, which AchievementController.UpdateDailyQuest shows only
            // while there are quests (from palace 3).
            if (path == "Gui/Prefabs/Achievement")
            {
                AchievementController screen = prefab.GetComponent<AchievementController>();
                foreach (Component part in new Component[] { screen.RewardInfo_1, screen.RewardInfo_2, screen.RewardInfo_3 })
                    part.transform.parent = screen.ObjRewards.transform;
                return;
            }
            // The guild war map's ground lies under the castles (at the map's origin, A1..A40 on it) and around them as far as
            // the map's camera sees: a ray that misses a castle hits it (UnionActivityControl.CheckRayHit).
            if (path == "PveLevel/Guildmap")
            {
                BoxCollider box = prefab.AddComponent<BoxCollider>();
                box.center = new Vector3(0, -3, 0);
                box.size = new Vector3(1000, 2, 1000);
                return;
            }
            // The black market's model holds the trader (BlackMarketTraderAnim finds it by name) and stands on the ground left of
            // the bean, where a tap picks it by its box, a room wide (the town camera's event camera sends it OnClick).
            if (path == "Facilities/MysteriousTrader/Prefabs/MysteriousTrader")
            {
                prefab.transform.Find("Trader");
                prefab.transform.position = new Vector3(-16, 0, 0);
                BoxCollider box = prefab.AddComponent<BoxCollider>();
                box.center = new Vector3(0, 7, 0);
                box.size = new Vector3(10, 14, 10);
                return;
            }
            // The battle screen's dragon button is hidden until the screen shows it for a dragon (CombatController
            // InitReadyCombatUnitIcon; a defence battle never does). The screen is kept hidden, so that a copy wakes
            // when it opens and not already when it is made.
            if (path == "Gui/Prefabs/Combat")
            {
                prefab.GetComponent<CombatController>().DragonIcon.gameObject.SetActive(false);
                prefab.SetActive(false);
                return;
            }
            // The loading screen's window, hidden until the version check shows it for maintenance or an update: it holds
            // its close button, the maintenance part (its words, its two buttons, its code) and the update part (its words,
            // its button), each shown by the code (LoadingController.ShowServerMaintain, ShowNewClientVersion). The prefab
            // is kept inactive, so that the screen holding the controller wakes once, when it is shown.
            if (path == "Gui/Prefabs/Loading")
            {
                prefab.SetActive(false);
                LoadingController screen = prefab.GetComponent<LoadingController>();
                screen.WindowObj.SetActive(false);
                foreach (Component part in new Component[] { screen.ServersMaintenace.transform, screen.UpdateObj.transform, screen.Close })
                    part.transform.parent = screen.WindowObj.transform;
                foreach (Component part in new Component[] { screen.ServersMaintenaceWords.transform, screen.ServersMaintenaceYes, screen.ServersMaintenaceCancel, screen.MaintenaceCode })
                    part.transform.parent = screen.ServersMaintenace.transform;
                screen.UpdateWords.transform.parent = screen.UpdateYes.transform.parent = screen.UpdateObj.transform;
                // The login buttons sit in the parts the controller shows after a failed login (ObjLoginSelf), the Tencent
                // login (ObjLogin) and the Kakao login (KakaoObj, hidden until ShowKakaoLoginView; its terms pop-ups until
                // their buttons), so none takes a click while the game loads.
                foreach (Component part in new Component[] { screen.m_button_guest, screen.m_button_gp, screen.m_button_facebook, screen.m_button_gc })
                    part.transform.parent = screen.ObjLoginSelf.transform;
                screen.ButtonLoginQQ.transform.parent = screen.ButtonLoginWX.transform.parent = screen.ObjLogin.transform;
                foreach (Component part in new Component[] { screen.KakaoLogin, screen.KakaoGuestLogin, screen.KakaoTerms1, screen.KakaoTerms2, screen.kakaoEulaButton1, screen.kakaoEulaButton2 })
                    part.transform.parent = screen.KakaoObj.transform;
                screen.eulaClose1.transform.parent = screen.kakaoEulaObject1.transform;
                screen.eulaClose2.transform.parent = screen.kakaoEulaObject2.transform;
                foreach (GameObject part in new[] { screen.KakaoObj, screen.kakaoEulaObject1, screen.kakaoEulaObject2 })
                    part.SetActive(false);
                return;
            }
            // The end screen's hero level-up panel holds its OK button and is hidden until a hero's level-up shows it
            // (CombatEndController.OpenLevelUp).
            if (path == "Gui/Prefabs/CombatEnd")
            {
                CombatEndController screen = prefab.GetComponent<CombatEndController>();
                screen.ButtonOk.transform.parent = screen.AnimationHeroLevelUp.transform;
                screen.AnimationHeroLevelUp.gameObject.SetActive(false);
                return;
            }
            // The tile that marks a room (where a battle's units may be put down): its art spans the room, 10 by 14 from
            // the corner it stands on; the box is the part a finger hits.
            if (path == "Effect/Prefabs/Latticegow2")
            {
                BoxCollider box = prefab.AddComponent<BoxCollider>();
                box.center = new Vector3(5, 7, 0);
                box.size = new Vector3(10, 14, 1);
                return;
            }
            // A dragon's model (its egg too) is picked by a ray (GameGui.OnClickTown): it carries a box a room wide, on
            // the roof it lies on.
            foreach (ExtendFacilityTemplate t in ExtendFacilityTemplate.msTemplates.Values)
            {
                if (t.Model != path || t.BuildingType != (int)EBuildingType.DragonLair) continue;
                BoxCollider box = prefab.AddComponent<BoxCollider>();
                box.center = new Vector3(0, 5, 0);
                box.size = new Vector3(10, 10, 10);
                return;
            }
            // The magic bean's model holds the road its hunter walks up the tree, "Road0" on (Worker.GetTreePath), and is
            // picked by a ray as the dragon is: a box a room wide, where it stands on the ground left of the castle.
            foreach (ExtendFacilityTemplate t in ExtendFacilityTemplate.msTemplates.Values)
            {
                if (t.Model != path || t.BuildingType != (int)EBuildingType.MagicBean) continue;
                for (int i = 0; i < 3; i++) prefab.transform.Find("Road" + i);
                prefab.transform.position = new Vector3(-6, 0, 0);
                BoxCollider box = prefab.AddComponent<BoxCollider>();
                box.center = new Vector3(0, 7, 0);
                box.size = new Vector3(10, 14, 10);
                return;
            }
            foreach (FacilityTemplate t in FacilityTemplate.msTemplates.Values)
            {
                if (t.Model != path) continue;
                EBuildingType type = t.BuildType;
                if (type == EBuildingType.GoldMine || type == EBuildingType.MeatMine || type == EBuildingType.GoldStorage || type == EBuildingType.MeatStorage)
                    for (int i = 0; i <= 4; i++) prefab.transform.Find("Stock/" + i);
                if (t.AI.Length > 1) Strikes(prefab);
                return;
            }
        }

        const string ScreenPath = "Gui/Prefabs/";

        static readonly MethodInfo ControllerType = typeof(GameGui).GetMethod("ControllerType", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>A screen's prefab holds the controller GameGui takes for it and is kept inactive, so that the controller wakes
        /// when the screen first opens. The controller's mUpdateTime is a second, as GuiController.Update takes it: each update
        /// hands PresentData the time to the next one, so at 0 a countdown got a frame's time only every second frame.</summary>
        static void ScreenPrefab(string name, GameObject prefab)
        {
            EUiPanel panel;
            System.Type type = Enum.TryParse(name, out panel) ? (System.Type)ControllerType.Invoke(null, new object[] { panel })
                : typeof(GuiController).Assembly.GetType(name + "Controller");
            if (type == null || !typeof(GuiController).IsAssignableFrom(type)) return;
            prefab.SetActive(false);
            ((GuiController)prefab.GetComponent(type)).mUpdateTime = 1f;
        }

        /// <summary>The screen's close button (ButtonClose), which hides the screen, as the battle screen's does: the code wires
        /// no handler to it, and hiding does what GuiController.Close does when the screen has no "windowOut" clip.</summary>
        static void CloseButton(GameObject prefab)
        {
            Activates(prefab.transform.Find("ButtonClose"), prefab, false);
        }

        /// <summary>A click on the button shows (state true) or hides the target, as a prefab's UIButtonActivate does; the blank
        /// child the stand-in gave its target field goes.</summary>
        static void Activates(Component button, GameObject target, bool state)
        {
            UIButtonActivate activate = button.gameObject.AddComponent<UIButtonActivate>();
            Object.DestroyImmediate(activate.target);
            activate.target = target;
            activate.state = state;
        }

        /// <summary>Each label shows what is typed in a box that holds it (the label's holder).</summary>
        static void Boxes(params UILabel[] labels)
        {
            foreach (UILabel label in labels)
                Typed(label.transform.parent.gameObject.AddComponent<UIInput>(), label);
        }

        /// <summary>The box shows what is typed in the label (in place of the blank one it was given).</summary>
        static void Typed(UIInput box, UILabel label)
        {
            if (box.label != null && box.label != label) Object.DestroyImmediate(box.label.transform.parent.gameObject);
            box.label = label;
            label.transform.parent = box.transform;
        }

        /// <summary>The model's attack clips (AttackObject.PlayAttackAnim and PlayAttackTechAnim) last a second and
        /// land the blow half way: the focus event its AnimationController hands to the attack.</summary>
        static void Strikes(GameObject prefab)
        {
            prefab.GetComponent<AnimationController>();
            Animation animation = prefab.GetComponent<Animation>();
            foreach (string name in new[] { "Attack1", "Attack2", "Attack3", "Attack4" })
            {
                AnimationClip clip = new AnimationClip { name = name, length = 1f };
                clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "AnimFocus", stringParameter = name });
                animation.AddClip(clip, name);
            }
        }

        /// <summary>The scene's blank child of that name, with the tag and the components.</summary>
        static void Build(Transform scene, string name, string tag, params System.Type[] components)
        {
            GameObject go = scene.Find(name).gameObject;
            if (tag != null) go.tag = tag;
            foreach (System.Type type in components) go.AddComponent(type);
        }

        /// <summary>The newest root object named after the scene (the scene's blank stand-in).</summary>
        static GameObject SceneRoot(string scene)
        {
            List<Transform> roots = Roots();
            return roots.FindLast(t => t.name == scene).gameObject;
        }

        /// <summary>Runs the frames for the given seconds, each frame kept to the clock so that replies from the server arrive.</summary>
        static void RunFor(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / EngineLoop.FrameLength));
            double start = clock.Elapsed.TotalSeconds;
            for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
            {
                EngineLoop.RunFrame();
                int ms = (int)((start + (i + 1) * EngineLoop.FrameLength - clock.Elapsed.TotalSeconds) * 1000);
                if (ms > 0) Thread.Sleep(ms);
            }
        }

        /// <summary>Frames a drag lasts between putting the finger down and lifting it (half a second).</summary>
        const int DragFrames = 15;

        /// <summary>A finger put down on the screen point and lifted at the next frame.</summary>
        public static void Tap(Vector2 point)
        {
            EngineLoop.SetFinger(point);
            EngineLoop.RunFrame();
            EngineLoop.SetFinger(null);
            EngineLoop.RunFrame();
        }

        /// <summary>A finger put down on the first point, moved to the second over DragFrames frames, and lifted.</summary>
        public static void Drag(Vector2 from, Vector2 to)
        {
            EngineLoop.SetFinger(from);
            EngineLoop.RunFrame();
            for (int i = 1; i <= DragFrames; i++)
            {
                EngineLoop.SetFinger(from + (to - from) * ((float)i / DragFrames));
                EngineLoop.RunFrame();
            }
            EngineLoop.SetFinger(null);
            EngineLoop.RunFrame();
        }

        /// <summary>A key pressed for a frame and let go.</summary>
        public static void Key(KeyCode key)
        {
            EngineLoop.SetKey(key, true);
            EngineLoop.RunFrame();
            EngineLoop.SetKey(key, false);
            EngineLoop.RunFrame();
        }

        /// <summary>Where the object shows on the screen (z: its depth), through the camera that shows it: the level map's
        /// or the guild war map's own camera for what lies on that map, the UI camera for the widgets, else the main camera;
        /// null when there is no such camera. The object's point is the middle of its box collider, a building's middle as
        /// the game takes it (GetFacilityCenterPostion), else its position.</summary>
        public static Vector3? ScreenPoint(GameObject go)
        {
            Camera camera = Camera.main;
            PveLevelManager map = PveLevelManager.Instances;
            UnionActivityControl war = UnionActivityControl.Instance;
            for (Transform t = go.transform; t != null; t = t.parent)
                if (map != null && t.gameObject == map.PveLevel) camera = map.mCamera;
                else if (war != null && t.gameObject == war.UnionActivityMapObj) camera = war.mCamera;
                else if (t.parent == null && t.name == "UI Root") camera = UICamera.mainCamera;
            if (camera == null) return null;
            Vector3 point = go.transform.position;
            BoxCollider[] boxes = go.GetComponents<BoxCollider>();
            Facility building = BuildingOf(go);
            if (boxes.Length > 0) point = go.transform.TransformPoint(boxes[0].center);
            else if (building != null) point = building.GetFacilityCenterPostion();
            return camera.WorldToScreenPoint(point);
        }

        /// <summary>The building of the town on screen whose model this is, or null.</summary>
        static Facility BuildingOf(GameObject go)
        {
            foreach (Facility f in Buildings())
                if (f.GameObject == go) return f;
            return null;
        }

        /// <summary>The town on screen; none before the game's systems exist.</summary>
        static Town ShownTown()
        {
            return GameApp.msInstance == null || GameApp.GameWorld == null ? null : GameApp.GameWorld.CurrentTown;
        }

        /// <summary>The facilities of the town on screen, its dragon and its magic bean, whose models show.</summary>
        static List<Facility> Buildings()
        {
            Town town = ShownTown();
            List<Facility> list = new List<Facility>();
            if (town == null) return list;
            list.AddRange(town.Facilities.Values);
            if (town.CurrentDragonRoom != null) list.Add(town.CurrentDragonRoom);
            if (town.CurrentMagicBeanBuilding != null) list.Add(town.CurrentMagicBeanBuilding);
            return list.FindAll(f => f.GameObject != null && f.GameObject.activeInHierarchy);
        }

        /// <summary>The point on the screen where a finger taps the object; null when no camera shows it or it lies off
        /// the screen.</summary>
        public static Vector2? PointOf(GameObject go)
        {
            Vector3? point = ScreenPoint(go);
            return point != null && OnScreen(point.Value) ? new Vector2(point.Value.x, point.Value.y) : (Vector2?)null;
        }

        /// <summary>The screen point of the active object at PATH; null (and why, printed) when there is none or it lies
        /// off the screen.</summary>
        static Vector2? PointAt(string path)
        {
            GameObject go = Lookup(path);
            Vector2? point = go == null ? null : PointOf(go);
            if (go == null) Console.WriteLine("no active object at " + path);
            else if (point == null) Console.WriteLine(path + " is off the screen" + (ScreenPoint(go) == null ? "" : ", at " + Format(ScreenPoint(go).Value)) + ": drag the view first");
            return point;
        }

        static bool OnScreen(Vector3 p) => p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;

        static string Format(Vector3 p) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0} {1:0}", p.x, p.y);

        /// <summary>"X Y" as a screen point, or null.</summary>
        static Vector2? Numbers(string text)
        {
            string[] parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x, y;
            System.Globalization.NumberStyles style = System.Globalization.NumberStyles.Float;
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
            if (parts.Length == 2 && float.TryParse(parts[0], style, culture, out x) && float.TryParse(parts[1], style, culture, out y))
                return new Vector2(x, y);
            return null;
        }

        static void TapCommand(string rest)
        {
            Vector2? point = Numbers(rest) ?? PointAt(rest);
            if (point != null) Tap(point.Value);
        }

        /// <summary>Each end "X Y" or a PATH (which may hold spaces: the first split whose two ends are there is taken).</summary>
        static void DragCommand(string rest)
        {
            for (int i = rest.IndexOf(' '); i >= 0; i = rest.IndexOf(' ', i + 1))
            {
                string from = rest.Substring(0, i).Trim(), to = rest.Substring(i + 1).Trim();
                if ((Numbers(from) == null && Lookup(from) == null) || (Numbers(to) == null && Lookup(to) == null)) continue;
                Vector2? a = Numbers(from) ?? PointAt(from), b = Numbers(to) ?? PointAt(to);
                if (a != null && b != null) Drag(a.Value, b.Value);
                return;
            }
            Console.WriteLine("drag FROM TO (each PATH or X Y): no two ends in: " + rest);
        }

        static void Click(string path)
        {
            GameObject go = Lookup(path);
            if (go == null) Console.WriteLine("no active object at " + path);
            else go.SendMessage("OnClick");
        }

        /// <summary>PATH may hold spaces: the first split whose left part is an active object with a UIInput is taken.</summary>
        static void TypeText(string rest)
        {
            for (int i = rest.IndexOf(' '); ; i = rest.IndexOf(' ', i + 1))
            {
                string path = i < 0 ? rest : rest.Substring(0, i);
                GameObject go = Lookup(path);
                UIInput[] inputs = go == null ? new UIInput[0] : go.GetComponents<UIInput>();
                if (inputs.Length > 0)
                {
                    inputs[0].value = i < 0 ? "" : rest.Substring(i + 1);
                    inputs[0].Submit();
                    return;
                }
                if (i < 0) break;
            }
            Console.WriteLine("no active input in: " + rest);
        }

        /// <summary>The root objects while show prints (looking them up walks every object).</summary>
        static List<Transform> shownRoots;

        static void Show(string path)
        {
            shownRoots = Roots();
            try { ShowAll(path); }
            finally { shownRoots = null; }
        }

        static void ShowAll(string path)
        {
            GameObject top = Lookup(path.Length > 0 ? path : "UI Root");
            if (top != null) Show(top);
            else if (path.Length > 0) Console.WriteLine("no active object at " + path);
            else foreach (Transform root in shownRoots) Show(root.gameObject);
            if (path.Length == 0) ShowTaps();
        }

        /// <summary>What a finger can tap in the world, with the path to give and the screen point: the guild war's
        /// castles that have a guard while its map shows, the level markers while the level map shows; else the buildings
        /// of the town on screen, what the town camera's event camera takes (the trader) and, in a battle, the tiles where
        /// units may be put down.</summary>
        static void ShowTaps()
        {
            List<KeyValuePair<GameObject, string>> taps = new List<KeyValuePair<GameObject, string>>();
            PveLevelManager map = PveLevelManager.Instances;
            Town town = ShownTown();
            UnionActivityControl war = UnionActivityControl.Instance;
            if (war != null && war.UnionActivityMapObj.activeInHierarchy)
            {
                foreach (KeyValuePair<GameObject, int> castle in war.CastlesToId)
                {
                    EachTownInfo guard;
                    if (castle.Key.activeInHierarchy && GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic.TryGetValue(castle.Value, out guard))
                        taps.Add(new KeyValuePair<GameObject, string>(castle.Key, "castle " + castle.Value + " (" + guard.PlayerName + ")"));
                }
            }
            else if (map != null && map.PveLevel.activeInHierarchy)
            {
                foreach (KeyValuePair<int, GameObject> level in map.LevelList)
                {
                    LevelTemplate t = LevelTemplate.GetTemplate(level.Key);
                    if (level.Value.activeInHierarchy)
                        taps.Add(new KeyValuePair<GameObject, string>(level.Value, "level " + level.Key + " (" + t.Levels[0] + "-" + t.Levels[1] + " " + t.LevelType + ")"));
                }
            }
            else if (town != null)
            {
                foreach (Facility f in Buildings())
                    taps.Add(new KeyValuePair<GameObject, string>(f.GameObject, f.FacilityTemplate.BuildType + " level " + f.FacilityTemplate.Level));
                // What the town camera's event camera sends a tap to (OnClick): the objects on its layers (the black market's trader).
                foreach (UICamera events in Camera.main.GetComponents<UICamera>())
                    foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
                        if ((events.eventReceiverMask & 1 << box.gameObject.layer) != 0)
                            taps.Add(new KeyValuePair<GameObject, string>(box.gameObject, box.name + " (OnClick)"));
                if (GameApp.BattleSystem.CurrentStage != null)
                    foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
                    {
                        if (box.transform.parent != null) continue;
                        Vector3 middle = box.transform.TransformPoint(box.center);
                        Room room = town.GetRoomByWorldPosition(middle);
                        taps.Add(new KeyValuePair<GameObject, string>(box.gameObject, room != null ? "room " + room.Rows + "," + room.Columns : "the corner units come in by"));
                    }
            }
            foreach (KeyValuePair<GameObject, string> tap in taps)
            {
                Vector3? point = ScreenPoint(tap.Key);
                string where = point == null ? "" : OnScreen(point.Value) ? " at " + Format(point.Value) : " off the screen at " + Format(point.Value);
                Console.WriteLine("tap " + PathOf(tap.Key.transform) + "  " + tap.Value + where);
            }
        }

        static void Show(GameObject go)
        {
            string widgets = Describe(go);
            if (widgets.Length > 0) Console.WriteLine(PathOf(go.transform) + widgets);
            foreach (Transform child in Children(go)) Show(child.gameObject);
        }

        /// <summary>The active children, in the order a grid or table lays them out.</summary>
        static List<Transform> Children(GameObject go)
        {
            UIGrid[] grids = go.GetComponents<UIGrid>();
            if (grids.Length > 0) return grids[0].GetChildList();
            UITable[] tables = go.GetComponents<UITable>();
            if (tables.Length > 0) return tables[0].GetChildList();
            List<Transform> list = new List<Transform>();
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) list.Add(child);
            return list;
        }

        static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            bool clickable = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is UILabel label && !string.IsNullOrEmpty(label.text)) sb.Append(" text=").Append(Quote(label.text));
                else if (c is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" sprite=").Append(sprite.spriteName);
                else if (c is UIToggle toggle) sb.Append(" value=").Append(toggle.value);
                else if (c is UISlider slider) sb.Append(" value=").Append(slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                else if (c is UIInput input) sb.Append(" value=").Append(Quote(input.value));
                else if (c is UIPopupList popup) sb.Append(" value=").Append(Quote(popup.value));
                clickable |= c is MonoBehaviour && HasOnClick(c.GetType());
            }
            return clickable ? " [click]" + sb : sb.ToString();
        }

        static bool HasOnClick(System.Type type)
        {
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                    return true;
            return false;
        }

        static string Quote(string s) => "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";

        /// <summary>The path Lookup takes back to the object: Name[n] where it is the n-th active sibling of that name.</summary>
        static string PathOf(Transform t)
        {
            int n = 0, index = 0;
            foreach (Transform s in t.parent == null ? shownRoots ?? Roots() : Children(t.parent))
                if (s.name == t.name)
                {
                    n++;
                    if (s == t) index = n;
                }
            string name = index > 1 ? t.name + "[" + index + "]" : t.name;
            return t.parent == null ? name : PathOf(t.parent) + "/" + name;
        }

        /// <summary>The active children in their order (not a grid's).</summary>
        static List<Transform> Children(Transform t)
        {
            List<Transform> list = new List<Transform>();
            foreach (Transform child in t)
                if (child.gameObject.activeSelf) list.Add(child);
            return list;
        }

        /// <summary>The active root objects, oldest first.</summary>
        static List<Transform> Roots()
        {
            List<Transform> roots = new List<Transform>();
            foreach (Transform t in Object.FindObjectsOfType<Transform>())
                if (t.parent == null) roots.Add(t);
            return roots;
        }

        /// <summary>The active object at PATH as GameObject.Find reads it, found among the objects there are:
        /// looking does not make the blank children that a lookup by the code makes. A part Name[n] is the n-th active
        /// sibling of that name (a path of one plain name is looked for anywhere, as GameObject.Find does).</summary>
        static GameObject Lookup(string path)
        {
            string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            if (parts.Length == 1 && !parts[0].EndsWith("]")) return GameObject.Find(parts[0]);
            Transform t = Walk(Roots(), parts, 0);
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        /// <summary>The object at parts[i..] among these siblings: a plain name takes the first that leads on.</summary>
        static Transform Walk(List<Transform> siblings, string[] parts, int i)
        {
            string name = parts[i];
            int n = 0, seen = 0;
            int open = name.LastIndexOf('[');
            if (name.EndsWith("]") && open > 0 && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out n))
                name = name.Substring(0, open);
            foreach (Transform t in siblings)
            {
                if (t.name != name || (n > 0 && ++seen != n)) continue;
                Transform found = i + 1 == parts.Length ? t : Walk(Children(t), parts, i + 1);
                if (found != null || n > 0) return found;
            }
            return null;
        }
    }
}
