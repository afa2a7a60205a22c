/*
 * Part of NGController that decides which numbered node to run, starts it as a coroutine and hides
 * or restores UI objects according to palace level. CheckLoadNode works out a progress pair (LNG,
 * NG) from the town's state and the saved values, and writes it back to LocalSaved. It then drops
 * nodes the player has passed and starts the current one. The other Check methods match load,
 * click and PVE nodes against a game event. UpdatePalaceRule, ShowPalaceRule and HiddenPalaceRule
 * share mPalaceRules and mCurrentPalaceLevel, and reach their objects through the FindObj cache.
 */
using UnityEngine;
using System.Collections;
using NG;
using System.Collections.Generic;
using System;

public partial class NGController : MonoBehaviour
{
#region Object_for_check

    /// <summary>
    /// Polls once a second until the player's town returns a birth location for entry 1 of this
    /// node's FreeRoomsType list, then starts ClickBegin; it keeps polling for as long as that
    /// location is null.
    /// </summary>
    IEnumerator CheckClickFreeRooms(LoadNode loadNode)
    {
        while (GameApp.GameWorld.PlayerTown.GetVirtualBuildingBirthLocation(FacilityTemplate.BuildingDic[loadNode.FreeRoomsType][1]) == null)
            yield return new WaitForSeconds(1f);
        StartCoroutine(ClickBegin(loadNode));
    }

    /// <summary>
    /// Resolves a hierarchy path to a GameObject and caches it, with one cache for rule objects and
    /// one for all others. The cache matters because GameObject.Find skips inactive objects, so a
    /// rule object that has been deactivated can only be reached again through its cached entry.
    /// </summary>
    private GameObject FindObj(string name, bool isRules = false)
    {
        Dictionary<string, GameObject> list = isRules ? mGameObjectsRuels : mGameObjects;
        try
        {
            // A path not yet cached is first looked up as a whole with GameObject.Find, which sees
            // only active objects.
            if (!list.ContainsKey(name))
            {
                GameObject obj = GameObject.Find(name);
                if (obj != null)
                {
                    list.Add(name, obj);
                }
                else
                {
                    if (!isRules)
                    {
                        // Non-rule lookups fall back to finding the root and then searching below
                        // it with Transform.FindChild, which can also reach inactive children. For
                        // example, "UI Root/UIPanel/FirstPay" is split into root "UI Root" and
                        // child path "UIPanel/FirstPay". If the root is missing, the null
                        // dereference is caught below and the method returns null.
                        string[] naes = name.Split('/');
                        string objName = naes[0];
                        GameObject findRoot = GameObject.Find(objName);
                        Transform pos = findRoot.transform.FindChild(name.Replace(objName + "/", string.Empty));
                        if (pos == null)
                            Debug.Log("find object is null :   " + name);
                        else
                        {
                            obj = pos.gameObject;
                            list.Add(name, obj);
                            return obj;
                        }
                    }
                    return null;
                }
            }
            else if (list[name] == null)
            {
                list.Remove(name);
                FindObj(name, isRules);
            }
        }
        catch (Exception e)
        {
            Debug.Log("ExceptionName:" + name);
            Debug.LogException(e);
            return null;
        }
        // Reached after a first-time find or a re-lookup; an entry is present only if one of those
        // lookups succeeded.
        if (!list.ContainsKey(name))
        {
            Debug.Log("Not Fond :" + name);
            return null;
        }
        return list[name];
    }
#endregion

    /// <summary>
    /// Advances mIsClick from 1 to 2 and turns off CanRay; any other value of mIsClick leaves both
    /// untouched.
    /// </summary>
    void OnClick()
    {
        if (mIsClick == 1)
        {
            mIsClick = 2;
            CanRay = false;
        }
    }

    /// <summary>
    /// Starts only the first node in mLoadNodes that matches the type, building type and level.
    /// Free-room nodes go through CheckFreeRooms and the rest through Begin.
    /// </summary>
    public void CheckLoadNode(LoadType loadType, EBuildingType buildingType, int level)
    {
        foreach (LoadNode node in mLoadNodes.Values)
        {
            if (node.LoadType == loadType && node.BuildingType == buildingType && node.BuldingLevel == level)
            {
                if (node.IsFreeRooms)
                    StartCoroutine(CheckFreeRooms(node));
                else
                {
                    StartCoroutine(Begin(node));
                }
                break;
            }
        }
    }
    /// <summary>
    /// Works like CheckLoadNode but over mClickNodes. Free-room nodes wait in CheckClickFreeRooms
    /// before ClickBegin runs.
    /// </summary>
    public void CheckClickLoadNode(LoadType loadType, EBuildingType buildingType, int level)
    {
        foreach (LoadNode node in mClickNodes.Values)
        {
            if (node.LoadType == loadType && node.BuildingType == buildingType && node.BuldingLevel == level)
            {
                if (node.IsFreeRooms)
                    StartCoroutine(CheckClickFreeRooms(node));
                else
                {
                    StartCoroutine(ClickBegin(node));
                }
                break;
            }
        }
    }

    /// <summary>
    /// Nothing happens once mIsLoadOver is set. A node fires only when the saved GuidePve is lower
    /// than the level, and the level is saved before PveBegin starts so the node cannot fire again.
    /// For example, GuidePve 3 with level 5 saves 5 and starts the node, and a later call for level
    /// 5 is then skipped.
    /// </summary>
    public void CheckPveFinishNode(LoadType loadType, int level)
    {
        if (mIsLoadOver)
            return;
        foreach (LoadNode node in mPveNodes.Values)
        {
            if (node.LoadType == loadType && node.PveLevel == level && LocalSaved.Instance.GuidePve < level)
            {
                LocalSaved.Instance.GuidePve = level;
                LocalSaved.Instance.SavedFile();
                StartCoroutine(PveBegin(node));
                break;
            }
        }
    }
    /// <summary>
    /// Returns the PveLevel of the first FinishPve node in the dictionary's enumeration order, or 0
    /// if there is none.
    /// </summary>
    public int GetGuidePveLevel()
    {
        foreach (LoadNode node in mPveNodes.Values)
        {
            if (node.LoadType == LoadType.FinishPve)
            {
                return node.PveLevel;
            }
        }
        return 0;
    }
    /// <summary>
    /// 检查加载引导
    /// </summary>
    public void CheckLoadNode()
    {
        #region calculate

        // LNG selects a key in mLoadNodes and NG is a sub-step within it. Both are worked out here
        // from the town and the saved values, then saved.
        int LNG = 0;
        int NG = 0;

        Town town = GameApp.GameWorld.PlayerTown;
        // With no town, the progress is forced to node 1 with sub-step 0.
        if (town == null)
        {
            Debug.Log("城堡为空");
            LNG = 1;
            NG = 0;
        }
        else if (LocalSaved.Instance.LNG > mLoadNodeCount)
        {
            LNG = LocalSaved.Instance.LNG;
            NG = 0;
        }
        else
        {
            // Palace level 1 has three cases. With saved LNG 0 and NG above 0 the result is (1,1).
            // With NG above 0, a nonzero LNG and the palace not upgrading, it is (1,6) if an
            // Autoballista building exists and (1,3) if not. With both saved values 0, it is (1,6)
            // with an Autoballista and (0,0) without. Any other state at level 1 is left at (0,0).
            int level = town.Palace.FacilityTemplate.Level;
            if (level == 1)
            {
                if (LocalSaved.Instance.LNG == 0 && LocalSaved.Instance.NG > 0)
                {
                    LNG = 1;
                    NG = 1;
                }
                else if (town.Palace.BuildingState != EBuildingState.Upgrade && LocalSaved.Instance.NG > 0)
                {
                    bool haveAut = false;
                    foreach (Facility item in town.Facilities.Values)
                    {
                        if (item.FacilityTemplate.FacilityCase == EFacilityCase.Building && item.FacilityTemplate.BuildType == EBuildingType.Autoballista)
                        {
                            haveAut = true;
                            break;
                        }
                    }
                    if (haveAut)
                    {
                        LNG = 1;
                        NG = 6;
                    }
                    else
                    {
                        LNG = 1;
                        NG = 3;
                    }
                }
                else if (LocalSaved.Instance.LNG == 0 && LocalSaved.Instance.NG == 0)
                {
                    bool haveAut = false;
                    foreach (Facility item in town.Facilities.Values)
                    {
                        if (item.FacilityTemplate.FacilityCase == EFacilityCase.Building && item.FacilityTemplate.BuildType == EBuildingType.Autoballista)
                        {
                            haveAut = true;
                            break;
                        }
                    }
                    if (haveAut)
                    {
                        LNG = 1;
                        NG = 6;
                    }
                    else
                    {
                        LNG = 0;
                        NG = 0;
                    }
                }
            }
            else if (level == 2 && town.Palace.BuildingState != EBuildingState.Upgrade)
            {
                if (town.Barracks.Count > 0)                    
                {
                    if (town.Heroes.Count > 0)
                    {
                        LNG = 3;
                        NG = 0;
                    }
                    else
                    {
                        LNG = 2;
                        NG = 4;
                    }
                }
                else
                {
                    LNG = 2;
                    NG = 1;
                }
            }
            else if (level > 2 && level < 9)
            {
                // At levels 3 to 8, a nonzero saved NG moves on to the next node, so saved LNG 2
                // becomes 3. Otherwise a saved LNG of 0 jumps to 10 and any other saved LNG is
                // kept.
                if (LocalSaved.Instance.NG != 0)
                {
                    LNG = LocalSaved.Instance.LNG + 1;
                    NG = 0;
                }
                else
                {
                    if (LocalSaved.Instance.LNG == 0)
                    {
                        LNG = 10;
                        NG = 0;
                    }
                    else
                    {
                        LNG = LocalSaved.Instance.LNG;
                        NG = 0;
                    }
                }
                // At level 5, having no SummonKey_1 and an LNG below 4 forces node 5.
                if (level == 5 && GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_1) == 0 && LNG < 4)
                {
                    LNG = 5;
                    NG = 0;
                }
            }
            else if (level >= 9)
            {
                LNG = 10;
                NG = 0;
            }
        }
        // At palace level 2 or higher a result of 0 would send the player back to node 1. This
        // happens, for example, at level 2 while upgrading, and the saved LNG is kept instead.
        if (LNG == 0 && town.Palace.FacilityTemplate.Level >= 2)
        {
            LNG = LocalSaved.Instance.LNG;
            NG = 0;
        }
        LocalSaved.Instance.LNG = LNG;
        LocalSaved.Instance.NG = NG;
        LocalSaved.Instance.SavedFile();

        #endregion

        Debug.Log("CheckLoadNode:" + LocalSaved.Instance.LNG + "_" + LocalSaved.Instance.NG);


        // Removes every node whose key is below the saved LNG; with LNG 3, keys 1 and 2 are
        // removed. The keys are gathered first because a dictionary cannot be changed while it is
        // being enumerated.
        List<int> removeKeys = new List<int>();
        foreach (int key in mLoadNodes.Keys)
        {
            if (LocalSaved.Instance.LNG > key)
                removeKeys.Add(key);
        }
        foreach (int key in removeKeys)
        {
            mLoadNodes.Remove(key);
        }

        // With LNG 0 no key is removed, so node 1 is started from the beginning.
        if (LocalSaved.Instance.LNG == 0)
        {
				StartCoroutine(Begin(mLoadNodes[1]));
				return;
        }


        // A nonzero NG means a node was left part-way through, and that node is resumed.
        if (LocalSaved.Instance.NG != 0 && mLoadNodes.ContainsKey(LocalSaved.Instance.LNG))
        {
            StartCoroutine(Begin(mLoadNodes[LocalSaved.Instance.LNG]));
            return;
        }


        if (LocalSaved.Instance.NG == 0 && mLoadNodes.ContainsKey(LocalSaved.Instance.LNG))
        {
            // With NG 0, node LNG is started when mAccountId is 0 or LNG is 1 or 2. Otherwise the
            // story object is hidden and the PVE ray hit is started instead, and the method goes
            // on to CheckIsOver.
            if (GameApp.AccountSystem.mAccountId == 0 || LocalSaved.Instance.LNG == 1 || LocalSaved.Instance.LNG == 2)
            {

                StartCoroutine(Begin(mLoadNodes[LocalSaved.Instance.LNG]));
                return;
            }
            else
            {
                ObjStory.SetActive(false);
                GameApp.GuildSystem.PveLevelManager.StartRayHit();
            }
        }
        CheckIsOver();
        ObjStory.SetActive(false);
    }

    /// <summary>
    /// IsLoadNodesOver becomes true once mLoadNodes is empty.
    /// </summary>
    void CheckIsOver()
    {
        mIsLoadOver = mLoadNodes.Count == 0;
        mIsLoadOver = mClickNodes.Count == 0;
        mIsLoadOver = mPveNodes.Count == 0;
        IsLoadNodesOver = mLoadNodes.Count == 0;
    }

    void AddPalaceRule(int palaceLevel, string[] rules)
    {
        mPalaceRules.Add(palaceLevel, rules);
    }
    /// <summary>
    /// Runs only when the palace level goes up. It stops a pending ShowPalaceRule and restores the
    /// objects listed for the previous level, then starts ShowPalaceRule for the new level. A
    /// current level of 0 means no list has been applied yet, so there is nothing to restore.
    /// </summary>
    public void UpdatePalaceRule(int palaceLevel)
    {
        if (palaceLevel > mCurrentPalaceLevel)
        {
            if (mCurrentPalaceLevel != 0)
            {
                mIsCanShowPalaceRule = false;
                // StopCoroutine by name only stops coroutines started by name, so ShowPalaceRule
                // is started by name below and a pending one is stopped here.
                StopCoroutine("ShowPalaceRule");
                HiddenPalaceRule(mCurrentPalaceLevel);
            }
            StartCoroutine("ShowPalaceRule", palaceLevel);
            mCurrentPalaceLevel = palaceLevel;
        }
    }

    /// <summary>
    /// Only Laboratory and MagicRoom do anything here. Each starts its click node (key 2 and key 1
    /// respectively) just once, as recorded by its saved flag, and never while the Formation panel
    /// is open. The save is written for every building type.
    /// </summary>
    public void PlayClickBuildingGuide(EBuildingType Ebt)
    {
        switch (Ebt)
        {
            case EBuildingType.Palace:
                break;
            case EBuildingType.GoldMine:
                break;
            case EBuildingType.MeatMine:
                break;
            case EBuildingType.MeatStorage:
                break;
            case EBuildingType.GoldStorage:
                break;
            case EBuildingType.Worker:
                break;
            case EBuildingType.Barracks:
                break;
            case EBuildingType.Laboratory:
                if (LocalSaved.Instance.LaboratoryClick == 0 && !GameApp.GameGui.IsOpenUi(EUiPanel.Formation))
                {
                    LocalSaved.Instance.LaboratoryClick = 1;
                    StartCoroutine(ClickBegin(mClickNodes[2]));
                }
                break;
            case EBuildingType.MagicRoom:
                if (LocalSaved.Instance.MagicRoomClick == 0 && !GameApp.GameGui.IsOpenUi(EUiPanel.Formation))
                {
                    LocalSaved.Instance.MagicRoomClick = 1;
                    StartCoroutine(ClickBegin(mClickNodes[1]));
                }
                break;
            case EBuildingType.Horde:
                break;
            case EBuildingType.HeroHotel:
                break;
            case EBuildingType.HeroThrone:
                break;
            case EBuildingType.SentryRoom:
                break;
            case EBuildingType.Door:
                break;
            case EBuildingType.Autoballista:
                break;
            case EBuildingType.Cannon:
                break;
            case EBuildingType.MagicStand:
                break;
            case EBuildingType.SpikeTrap:
                break;
            case EBuildingType.TarTrap:
                break;
            case EBuildingType.SwingingMace:
                break;
            case EBuildingType.Guillotine:
                break;
            case EBuildingType.CircularSaw:
                break;
            case EBuildingType.DarkMagicStand:
                break;
            case EBuildingType.ShockStand:
                break;
            case EBuildingType.BoomBarrel:
                break;
            case EBuildingType.GiantBoomBarrel:
                break;
            case EBuildingType.Gargoyle:
                break;
            case EBuildingType.SpringTrap:
                break;
            case EBuildingType.RollingStone:
                break;
            case EBuildingType.SmallChest:
                break;
            case EBuildingType.Chest:
                break;
            case EBuildingType.BigChest:
                break;
            case EBuildingType.HugeChest:
                break;
            case EBuildingType.CrystalChest:
                break;
            case EBuildingType.Staircase:
                break;
            case EBuildingType.StaircaseOut:
                break;
            default:
                break;
        }
        LocalSaved.Instance.SavedFile();
    }

    /// <summary>
    /// Despite its name, this deactivates every object listed for the level, after a 0.5 second
    /// delay. Empty paths are skipped.
    /// </summary>
    IEnumerator ShowPalaceRule(int level)
    {
        yield return new WaitForSeconds(0.5f);
        mIsCanShowPalaceRule = true;
        if (mPalaceRules.ContainsKey(level))
        {
            string[] objs = mPalaceRules[level];
            List<string> removeObj = new List<string>();
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].Length > 0)
                {
                    GameObject obj = FindObj(objs[i], true);
                    if (obj != null)
                    {
                        obj.SetActive(false);
                    }
                    else
                    {
                        removeObj.Add(objs[i]);
                    }
                }
            }
            // Paths not found yet are retried every 0.5 seconds until all are found or
            // UpdatePalaceRule clears mIsCanShowPalaceRule. The loop walks a copy of the list so
            // that entries can be removed from removeObj during the pass.
            while (removeObj.Count > 0 && mIsCanShowPalaceRule)
            {
                string[] copyRemove = new string[removeObj.Count];
                removeObj.CopyTo(copyRemove);
                for (int i = 0; i < copyRemove.Length; i++)
                {
                    GameObject obj = FindObj(copyRemove[i], true);
                    if (obj != null)
                    {
                        removeObj.Remove(copyRemove[i]);
                        obj.SetActive(false);
                    }
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    /// <summary>
    /// Reactivates the objects listed for a level, which undoes ShowPalaceRule. Deactivated objects
    /// are found through FindObj's cache, because GameObject.Find cannot see them.
    /// </summary>
    void HiddenPalaceRule(int level)
    {
        if (!mPalaceRules.ContainsKey(level))
            return;
        string[] objs = mPalaceRules[level];
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i].Length > 0)
            {
                GameObject obj = FindObj(objs[i], true);
                if (obj != null)
                {
                    obj.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Builds the lists of paths hidden at palace levels 1 to 4. The lists get shorter as the level
    /// rises (17, 5, 4 and 2 paths), so more of the UI appears as the palace is upgraded. Levels
    /// without a list hide nothing.
    /// </summary>
    void InitPalaceRules()
    {
        AddPalaceRule(1, new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table/ButtonEvent",
            "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Stone",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
            "UI Root/UIPanel/FirstPay",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
            "UI Root/UIPanel/Chat/Anchor/Background/Bar",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/ButtonMail",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield",
            "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster",
			"UI Root/UIPanel/PveMenu/Multiplayer",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
            "UI Root/UIPanel/BuildFunction/Table/_52StationHero",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHeroGray",
        });
        AddPalaceRule(2, new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
            "UI Root/UIPanel/Chat/Anchor/Background/Bar",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
            "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP",
        });
        AddPalaceRule(3, new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
            "UI Root/UIPanel/Chat/Anchor/Background/Bar",
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
        });
        AddPalaceRule(4, new string[]
        {
            "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
            "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
        });
    }
}
