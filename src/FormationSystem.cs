using System.Collections.Generic;
using SprotoType;

/// <summary>
/// The player's town layouts (阵型): each layout id keeps a place for every facility, one of them
/// is the layout in use, and a layout opens once the palace reaches its level
/// (ClientConfig.dat GetFormationConfig). Saving and switching are told to the server
/// (SaveLayout, UseLayout).
/// </summary>
public class FormationSystem : KernelSystem
{
    /// <summary>
    /// Layout id -> facility id -> place.
    /// </summary>
    private Dictionary<int, Dictionary<int, BuildingProfile>> mFormations = new Dictionary<int, Dictionary<int, BuildingProfile>>();

    private List<int> mUnlockLevels;

    public int CurrentUseID;

    public FormationSystem()
    {
    }

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    /// <summary>
    /// Takes the saved layouts and the one in use from the player's town record; with none saved,
    /// layout 0 is the town as it stands.
    /// </summary>
    public void Init(Town playerTown, town.Town proto)
    {
        mFormations.Clear();
        CurrentUseID = 0;
        if (proto.layout_ext != null)
        {
            CurrentUseID = (int)proto.layout_ext.current;
            if (proto.layout_ext.profiles != null)
            {
                foreach (town.TownLayoutProfile profile in proto.layout_ext.profiles.Values)
                {
                    Dictionary<int, BuildingProfile> formation = new Dictionary<int, BuildingProfile>();
                    if (profile.layout != null)
                    {
                        foreach (town.BuildingProfile building in profile.layout.Values)
                        {
                            BuildingProfile p = new BuildingProfile();
                            p.bid = (int)building.bid;
                            p.level = (int)building.level;
                            p.x = (int)building.x;
                            p.y = (int)building.y;
                            formation[p.bid] = p;
                        }
                    }
                    mFormations[(int)profile.layout_id] = formation;
                }
            }
        }
        InitUsingFormation(playerTown);
    }

    /// <summary>
    /// Every facility of the player's town that the layout dock can hold (a kind the shop builds, or a
    /// stair: FormationBuildingIcon), grouped by building type and level; the others keep their place.
    /// </summary>
    public List<BuildingClass> BuildingClassList
    {
        get
        {
            List<BuildingClass> list = new List<BuildingClass>();
            Town town = GameApp.GameWorld.PlayerTown;
            if (town == null)
            {
                return list;
            }
            foreach (Facility facility in town.Facilities.Values)
            {
                EBuildingType type = facility.FacilityTemplate.BuildType;
                int level = facility.FacilityTemplate.Level;
                if (type != EBuildingType.Staircase && !BuildTemplate.BuildDic.ContainsKey(type))
                {
                    continue;
                }
                BuildingClass group = list.Find(c => c.type == type && c.level == level);
                if (group == null)
                {
                    group = new BuildingClass();
                    group.bids = new List<int>();
                    group.type = type;
                    group.level = level;
                    list.Add(group);
                }
                group.bids.Add(facility.FacilityId);
            }
            return list;
        }
    }

    /// <summary>
    /// The layout in use becomes the places the town's facilities stand on now.
    /// </summary>
    public void InitUsingFormation(Town town)
    {
        Dictionary<int, BuildingProfile> formation = new Dictionary<int, BuildingProfile>();
        foreach (Facility facility in town.Facilities.Values)
        {
            BuildingProfile p = new BuildingProfile();
            p.bid = facility.FacilityId;
            p.level = facility.FacilityTemplate.Level;
            p.x = facility.LocationRows;
            p.y = facility.LocationColumns;
            formation[p.bid] = p;
        }
        mFormations[CurrentUseID] = formation;
    }

    /// <summary>
    /// The places of a layout by facility id; empty for a layout never saved.
    /// </summary>
    public Dictionary<int, BuildingProfile> GetFormation(int id)
    {
        Dictionary<int, BuildingProfile> formation;
        if (!mFormations.TryGetValue(id, out formation))
        {
            formation = new Dictionary<int, BuildingProfile>();
        }
        return formation;
    }

    /// <summary>
    /// Palace level that opens each layout, by layout id (the rows of GetFormationConfig in key
    /// order, each with its UnlockLevel).
    /// </summary>
    private List<int> UnlockLevels
    {
        get
        {
            if (mUnlockLevels == null)
            {
                mUnlockLevels = new List<int>();
                XTable table = (XTable)GameApp.InvokeFunction(EClientConfig_FuncName.GetFormationConfig.ToString());
                List<int> keys = new List<int>();
                foreach (object key in table.Keys)
                {
                    keys.Add(System.Convert.ToInt32(key));
                }
                keys.Sort();
                foreach (int key in keys)
                {
                    mUnlockLevels.Add(table.Node<XTable>(key).Int("UnlockLevel"));
                }
            }
            return mUnlockLevels;
        }
    }

    public int UnlockLevel(int id)
    {
        if (id < 0 || id >= UnlockLevels.Count)
        {
            return int.MaxValue;
        }
        return UnlockLevels[id];
    }

    /// <summary>
    /// The palace level at which layouts open at all (that of the first layout).
    /// </summary>
    public int GetUnlockLevel()
    {
        return UnlockLevel(0);
    }

    public bool IsUnlocked(int id)
    {
        Town town = GameApp.GameWorld.PlayerTown;
        return town != null && town.PalaceLevel >= UnlockLevel(id);
    }

    public bool IsUnlockedOnlyOne()
    {
        int count = 0;
        for (int i = 0; i < UnlockLevels.Count; i++)
        {
            if (IsUnlocked(i))
            {
                count++;
            }
        }
        return count <= 1;
    }

    /// <summary>
    /// Yes: the layout in use; Uncomplete: not every facility has a place in it; Using: ready to be
    /// used.
    /// </summary>
    public FormationUseState UseFormationState(int id)
    {
        if (id == CurrentUseID)
        {
            return FormationUseState.Yes;
        }
        if (!IsValidFormation(new List<BuildingProfile>(GetFormation(id).Values), true))
        {
            return FormationUseState.Uncomplete;
        }
        return FormationUseState.Using;
    }

    /// <summary>
    /// Whether the places fit the town: each inside the rooms, none sharing a room layer with
    /// another; with isComplete every facility of the town must also have a place.
    /// </summary>
    public bool IsValidFormation(List<BuildingProfile> formation, bool isComplete)
    {
        Town town = GameApp.GameWorld.PlayerTown;
        if (town == null)
        {
            return false;
        }
        HashSet<string> used = new HashSet<string>();
        HashSet<int> placed = new HashSet<int>();
        foreach (BuildingProfile profile in formation)
        {
            Facility facility;
            if (!town.Facilities.TryGetValue(profile.bid, out facility))
            {
                continue;
            }
            placed.Add(profile.bid);
            FacilityTemplate template = facility.FacilityTemplate;
            for (int i = 0; i < template.Tile; i++)
            {
                if (town.GetRoomByLocation(profile.x, profile.y + i) == null)
                {
                    return false;
                }
                string room = profile.x + "," + (profile.y + i) + ",";
                if ((template.PlacementCeiling && !used.Add(room + "c"))
                    || (template.PlacementWall && !used.Add(room + "w"))
                    || (template.PlacementFloor && !used.Add(room + "f")))
                {
                    return false;
                }
            }
        }
        if (isComplete)
        {
            foreach (int bid in town.Facilities.Keys)
            {
                if (!placed.Contains(bid))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void Save(int id, List<BuildingProfile> formation)
    {
        Dictionary<int, BuildingProfile> saved = new Dictionary<int, BuildingProfile>();
        foreach (BuildingProfile profile in formation)
        {
            saved[profile.bid] = profile;
        }
        mFormations[id] = saved;
        SendSave(id);
    }

    public void CopyFormation(int fromId, int toId)
    {
        Dictionary<int, BuildingProfile> copy = new Dictionary<int, BuildingProfile>();
        foreach (BuildingProfile profile in GetFormation(fromId).Values)
        {
            BuildingProfile p = new BuildingProfile();
            p.bid = profile.bid;
            p.level = profile.level;
            p.x = profile.x;
            p.y = profile.y;
            copy[p.bid] = p;
        }
        mFormations[toId] = copy;
        SendSave(toId);
    }

    /// <summary>
    /// The layout becomes the one in use (the town shows it already when the layout screen is
    /// open on it).
    /// </summary>
    public void Use(int id)
    {
        CurrentUseID = id;
        GameApp.SendToServer(new UseLayout.request()
        {
            layout_id = id
        }, Protocol.UseLayout.Tag);
    }

    private void SendSave(int id)
    {
        Dictionary<long, town.BuildingProfile> layout = new Dictionary<long, town.BuildingProfile>();
        foreach (BuildingProfile profile in GetFormation(id).Values)
        {
            town.BuildingProfile p = new town.BuildingProfile();
            p.bid = profile.bid;
            p.level = profile.level;
            p.x = profile.x;
            p.y = profile.y;
            layout[p.bid] = p;
        }
        GameApp.SendToServer(new SaveLayout.request()
        {
            layout_id = id,
            layout = layout
        }, Protocol.SaveLayout.Tag);
    }
}
