/*
 * Keeps a dock of unplaced building icons in an NGUI table, with one icon per level-and-type group
 * and each group holding a list of facility ids. Init fills the table from a list of groups, Add
 * puts one id into a matching group or a new icon, and Remove takes the first id out of a group
 * and destroys the icon once the group is empty. Dragging an icon far enough upward removes one
 * id, shows that facility in the world at the icon's screen position and hands it to
 * PlaceFormation. A press resets the drag state, so each press can start at most one placement.
 */
using System.Collections.Generic;
using UnityEngine;


public class BuildingDock
{
    const float mDragThreshold = 15f;

    /// <summary>
    /// Sum of vertical drag since the last press; OnPress sets it back to zero.
    /// </summary>
    float mDragTotalThreshold;

    /// <summary>
    /// Set once a drag has started a placement; later drag events of the same press are ignored
    /// until OnPress clears it.
    /// </summary>
    bool isDraging;

    /// <summary>
    /// Maps each icon object to its group; Add and Remove look groups up by icon through this map.
    /// </summary>
    Dictionary<GameObject, BuildingClass> mBuildingMap = new Dictionary<GameObject, BuildingClass>();

    public GameObject mBuildingPrefab;

    public UITable BuildingTable;

    public BuildingDock()
    {
    }

    public bool IsPlacedAllBuilding()
    {
        return mBuildingMap.Count == 0;
    }

    public int BuildingCount
    {
        get
        {
            return mBuildingMap.Count;
        }
    }

    public void Init(List<BuildingClass> buildingClass)
    {
        mBuildingMap.Clear();
        // Looping to the larger count both fills every group and reaches every spare child. With 3
        // groups and 5 children, children 0–2 are reused and 3–4 hidden. With 5 groups and 3
        // children, two new icons are added.
        int n = Mathf.Max(buildingClass.Count, BuildingTable.transform.childCount);
        for (int i = 0; i < n; ++i)
        {
            if (i < buildingClass.Count)
            {
                GameObject go;
                if (i < BuildingTable.transform.childCount)
                {
                    go = BuildingTable.transform.GetChild(i).gameObject;
                }
                else
                {
                    go = NGUITools.AddChild(BuildingTable.gameObject, mBuildingPrefab);
                }
                FormationBuildingIcon gameObj = go.GetComponent<FormationBuildingIcon>();

                gameObj.Init(buildingClass[i]);
                mBuildingMap.Add(go, buildingClass[i]);
                go.SetActive(true);
                // Handlers are assigned rather than added, so a reused child never ends up with
                // duplicate handlers.
                UIEventListener.Get(go).onDrag = OnDragBuilding;
                UIEventListener.Get(go).onPress = OnPress;
            }
            else
            {
                BuildingTable.transform.GetChild(i).gameObject.SetActive(false);
            }

        }

        BuildingTable.repositionNow = true;
        BuildingTable.Reposition();

    }

    void OnDragBuilding(GameObject go, Vector2 dt)
    {
        if (isDraging)
        {
            return;
        }

        mDragTotalThreshold += dt.y;
        // Placement starts when one step moves more than 15 up, or when the running total reaches
        // 60. Steps of 10 give totals 10…60, and the sixth step passes. Downward moves lower the
        // total.
        if (dt.y <= mDragThreshold && mDragTotalThreshold < 4 * mDragThreshold)
        {
            return;
        }

        GameApp.GameGui.OnSaveFacilityNewLocation();
        // The icon's position goes from UI camera space through the viewport into main-camera
        // world space.
        var pos = UICamera.mainCamera.WorldToViewportPoint(go.transform.position);
        pos = Camera.main.ViewportToWorldPoint(pos);
        pos.z = -20f;
        pos.y += 12;

        FormationController form = (FormationController)GameApp.GameGui.GetUI(EUiPanel.Formation);
        // Releases the scroll view's press and the current touch so that neither keeps treating
        // the icon as pressed.
        form.BuildingIconSV.Press(false);
        UICamera.currentTouch.pressed = null;

        // The position is taken before this call because Remove may destroy the icon.
        int id = Remove(go);
        var facility = GameApp.GameWorld.PlayerTown.Facilities[id];

        if (facility.FacilityTemplate.Type == (int)EBuildingType.STAIR)//楼梯
        {
            ((Stair)facility).SetGameobjectNormal();
        }

        facility.GameObject.SetActive(true);
        facility.GameObject.transform.position = pos;

        GameApp.GameGui.PlaceFormation(facility);

        isDraging = true;
    }

    void OnPress(GameObject go, bool state)
    {
        isDraging = false;
        mDragTotalThreshold = 0f;
    }

    public void Add(Facility facility)
    {
        if (facility == null || facility.FacilityTemplate == null)
        {
            return;
        }
        Add(facility.FacilityTemplate.Level, (EBuildingType)facility.FacilityTemplate.Type, facility.FacilityId);
    }

    /// <summary>
    /// Groups match on both level and type. A match only appends the id and updates the count;
    /// otherwise a new icon is appended to the table.
    /// </summary>
    public void Add(int level, EBuildingType type, int bid)
    {
        foreach (var pair in mBuildingMap)
        {
            if (level == pair.Value.level
              && type == pair.Value.type)
            {
                pair.Value.bids.Add(bid);
                pair.Key.GetComponent<FormationBuildingIcon>().SetCount(pair.Value.bids.Count);
                return;
            }
        }

        GameObject go = NGUITools.AddChild(BuildingTable.gameObject, mBuildingPrefab);
        UIEventListener.Get(go).onDrag = OnDragBuilding;
        UIEventListener.Get(go).onPress = OnPress;
        BuildingClass c = new BuildingClass();
        c.bids = new List<int>();
        c.bids.Add(bid);
        c.level = level;
        c.type = type;
        go.GetComponent<FormationBuildingIcon>().Init(c);
        go.SetActive(true);
        mBuildingMap.Add(go, c);

        BuildingTable.Reposition();
    }

    public int Remove(GameObject go)
    {
        // Throws KeyNotFoundException if the icon is not in the map. Ids leave in the order they
        // were added.
        BuildingClass c = mBuildingMap[go];
        int bid = c.bids[0];
        c.bids.RemoveAt(0);
        if (c.bids.Count == 0)
        {
            // The icon is unhooked and dropped from the map before DestroyImmediate, so no stale
            // key remains.
            go.SetActive(false);
            UIEventListener.Get(go).onDrag = null;
            mBuildingMap.Remove(go);
            GameObject.DestroyImmediate(go);
            BuildingTable.Reposition();
        }
        else
        {
            go.GetComponent<FormationBuildingIcon>().SetCount(c.bids.Count);
        }
        return bid;
    }
}
