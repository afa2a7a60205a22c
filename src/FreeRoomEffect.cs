/*
 * Pools highlight effects and places one on each room that CanBornRooms(false) returns, whenever
 * the town layout changes while the formation panel is detecting free rooms. Start subscribes to
 * the layout event, and Stop unsubscribes and destroys every active and pooled effect.
 * CloseAllEffect hides the active effects and puts them back in the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeRoomEffect
{
    List<GameObject> mUnusedEffect = new List<GameObject>();
    Dictionary<Room, GameObject> mUsingEffect = new Dictionary<Room, GameObject>();

    public FreeRoomEffect()
    {
    }

    public void Start()
    {
        GlobalEvent.TownLayoutChanged += ShowFreeRoomEffect;
    }

    public void Stop()
    {
        GlobalEvent.TownLayoutChanged -= ShowFreeRoomEffect;
        foreach (var e in mUsingEffect.Values)
        {
            GameObject.Destroy(e);
        }
        mUsingEffect.Clear();

        foreach (var e in mUnusedEffect)
        {
            GameObject.Destroy(e);
        }
        mUnusedEffect.Clear();
    }

    GameObject GetEffect()
    {
        // Reuses a pooled effect before instantiating a new prefab.
        if (mUnusedEffect.Count > 0)
        {
            var e = mUnusedEffect[0];
            mUnusedEffect.RemoveAt(0);
            return e;
        }
        else
        {
            var e = GameApp.InstantiatePrefab("Effect/Prefabs/Latticegow2");
            return e;
        }
    }

    void ShowFreeRoomEffect()
    {
        var formation = (FormationController)GameApp.GameGui.GetUI(EUiPanel.Formation);
        if (!formation.IsDetectFreeRoom)
        {
            return;
        }

        // Earlier markers are returned first, so rooms that are no longer free lose theirs and the
        // map starts empty.
        CloseAllEffect();

        var rooms = GameApp.GameWorld.CurrentTown.CanBornRooms(false);
        foreach (var room in rooms)
        {
            var e = GetEffect();
            e.transform.position = room.Position;
            e.SetActive(true);
            var animator = e.GetComponentInChildren<Animator>();
            animator.SetBool("IsLoop", true);
            mUsingEffect.Add(room, e);
        }
    }

    public void CloseAllEffect()
    {
        foreach (var e in mUsingEffect.Values)
        {
            e.SetActive(false);
            mUnusedEffect.Add(e);
        }
        mUsingEffect.Clear();
    }
}
