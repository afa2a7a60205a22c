using UnityEngine;
using NG;

/// <summary>
/// The new-player guide's steps. Load nodes run by palace level and are keyed by their order
/// (LocalSaved.LNG, the step inside one being LocalSaved.NG); click nodes run on the first tap on
/// a building (1 the magic room, 2 the laboratory); campaign nodes run after a stage is won.
/// The guide talks through the story panel's speaker (the same objects the story player uses), and
/// points with the help arrow at the buttons, named by their screen and field (the button in its field's holder).
/// </summary>
public partial class NGController : MonoBehaviour
{
    private const string NgStory = "UI Root/UIPanel/Story";
    private const string NgBlack = "UI Root/UIPanel/Story/NPCBlack";
    private const string NgTalk = "UI Root/UIPanel/Story/NPCtalk";
    private const string NgTalkLabel = "UI Root/UIPanel/Story/NPCtalk/Sprite/Label";
    private const string NgTalkNext = "UI Root/UIPanel/Story/NPCtalk/Black";
    private const string NgArrows = "UI Root/UIPanel/Story/HelpArrows";

    /// <summary>
    /// Loads the guide's nodes (run once, by InitNG).
    /// </summary>
    void OnStart()
    {
        mLoadNodes.Clear();
        mClickNodes.Clear();
        mPveNodes.Clear();

        // 1: the opening, at the first palace level.
        loadNode = new LoadNode { LoadId = 1, LoadType = LoadType.PalaceLevel, BuildingType = EBuildingType.Palace, BuldingLevel = 1 };
        CreateNewNode();
        node.Add(NodeChild.Wait(WaitType.CreateAccount));
        node.Add(NodeChild.Start(StartType.StartScene));
        node.Add(NodeChild.Wait(WaitType.StartSceneOver));
        CreateNewNode();
        AddTalk(node, "NG_Welcome1", "NG_Welcome2");
        CreateNewNode();
        node.Add(NodeChild.OpenBuild(EBuildType.Defense));
        AddPoint(node, "UI Root/UIPanel/MainMenu/ButtonShop/ButtonShop", "NG_BuildDefense");
        node = null;
        CreateNewLoadNode();

        // 2: barracks and troops, once the palace reaches level 2 and a barracks fits.
        loadNode = new LoadNode { LoadId = 2, LoadType = LoadType.PalaceLevel, BuildingType = EBuildingType.Palace, BuldingLevel = 2, IsFreeRooms = true, FreeRoomsType = EBuildingType.Barracks };
        CreateNewNode();
        AddTalk(node, "NG_Barracks1");
        CreateNewNode();
        node.Add(NodeChild.OpenBuild(EBuildType.Building));
        AddPoint(node, "UI Root/UIPanel/MainMenu/ButtonShop/ButtonShop", "NG_Barracks2");
        CreateNewNode();
        AddPoint(node, "UI Root/UIPanel/MainMenu/ButtonBattlePrepare/ButtonBattlePrepare", "NG_Train");
        node.Add(NodeChild.Wait(WaitType.ProducingMonster));
        CreateNewNode();
        AddTalk(node, "NG_Train2");
        CreateNewNode();
        node.Add(NodeChild.OpenHero(EHeroAttributeType.Blood));
        AddPoint(node, "UI Root/UIPanel/MainMenu/ButtonHeroSummon/ButtonHeroSummon", "NG_Hero");
        node = null;
        CreateNewLoadNode();

        // 3: the first campaign battle.
        loadNode = new LoadNode { LoadId = 3, LoadType = LoadType.PalaceLevel, BuildingType = EBuildingType.Palace, BuldingLevel = 3 };
        CreateNewNode();
        AddTalk(node, "NG_Pve1");
        CreateNewNode();
        node.Add(NodeChild.OpenPve());
        AddPoint(node, "UI Root/UIPanel/MainMenu/ButtonBattle/ButtonBattle", "NG_Pve2");
        node = null;
        CreateNewLoadNode();

        // Click 1: the magic room.
        clickNode = new LoadNode { LoadId = 1, BuildingType = EBuildingType.MagicRoom };
        CreateNewClickNode();
        AddTalk(node, "NG_MagicRoom");
        node = null;
        CreateClickNode();

        // Click 2: the laboratory.
        clickNode = new LoadNode { LoadId = 2, BuildingType = EBuildingType.Laboratory };
        CreateNewClickNode();
        AddTalk(node, "NG_Laboratory");
        node = null;
        CreateClickNode();

        // Campaign: after the first stage is won, on to the town's defences.
        pveNode = new LoadNode { LoadId = 1, LoadType = LoadType.FinishPve, PveLevel = 1 };
        CreateNewPveNode();
        node.Add(NodeChild.ClosePve());
        AddTalk(node, "NG_PveWin");
        node.Add(NodeChild.OpenPve());
        node = null;
        CreatePveNode();
    }

    /// <summary>
    /// The speaker says each line in turn, each held until the player taps.
    /// </summary>
    private static void AddTalk(Node step, params string[] lines)
    {
        step.Add(NodeChild.Show(new string[] { NgStory, NgBlack, NgTalk }));
        foreach (string line in lines)
        {
            step.Add(NodeChild.Say(NgTalkLabel, line));
            step.Add(NodeChild.Click(NgTalkNext));
        }
        step.Add(NodeChild.Hidden(new string[] { NgTalk, NgBlack }));
    }

    /// <summary>
    /// The speaker's line, then the help arrow on a button until the player taps it.
    /// </summary>
    private static void AddPoint(Node step, string button, string line)
    {
        step.Add(NodeChild.Show(new string[] { NgStory, NgTalk }));
        step.Add(NodeChild.Say(NgTalkLabel, line));
        step.Add(NodeChild.Show(new string[] { NgArrows }));
        step.Add(NodeChild.Move(NgArrows, button, Vector3.zero, Vector3.zero));
        step.Add(NodeChild.Click(button));
        step.Add(NodeChild.Hidden(new string[] { NgArrows, NgTalk }));
    }
}
