/*
 * Removes targets in the cast room and then in a symmetric run of rooms on both sides of the same
 * row. After mtime, Init shows the main effect on the cast room and waits 1.5 s before calling
 * RemoveTargets there. It then waits for ShowEffect to finish before destroying the magic object.
 * ShowEffect uses GetShowNum to list the side columns and clears one pair of rooms every 0.3 s,
 * moving outward. A voluntary quit makes Update hide the effect and stop the sequence.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MagicRemoveTrap : Magic
{
    private List<GameObject> mUndestroyGameObjects;
    private List<int> LeftRoom;
    private List<int> RightRoom;
    private GameObject RemoveTrap;
    private float mtime;
    public MagicRemoveTrap()
    {
        mtime = 1.1f;
    }
    void Update()
    {
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            for (int i = 0; i < needDestoryObj.Count; i++)
            {
                Destroy(needDestoryObj[i]);
            }
            needDestoryObj.Clear();
            if (RemoveTrap != null)
            {
                RemoveTrap.SetActive(false);
            }
            Destroy(mOwnMagic);
            StopAllCoroutines();

        }
    }
    public void Start()
    {
        StartCoroutine(Init(mPostion, mTemplate));
    }
    public IEnumerator Init(Vector2 pos, MagicTemplate template)
    {
        yield return new WaitForSeconds(mtime);
        RemoveTrap = EffectControl.Instance.CreatNormalEffect(template.Effect, false);
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(pos);
        PlayAttackAudio(template.sound);
        if (RemoveTrap != null)
        {
            RemoveTrap.transform.position = new Vector2(r.Position.x, r.Position.y);
        }
        yield return new WaitForSeconds(1.5f);
        RemoveTargets(r);
        // Yielding on the nested coroutine keeps the magic object alive until the whole outward
        // sweep has run.
        yield return StartCoroutine(ShowEffect(r, template.Range));
        Destroy(mOwnMagic);
    }
    public IEnumerator ShowEffect(Room r, int range)
    {
        yield return new WaitForSeconds(0.1f);
        GetShowNum(r, range);
        // LeftRoom and RightRoom always have the same length, so one index walks both sides.
        // Columns below 0 or at or beyond ColumnsNumber are skipped, but the 0.3 s step still
        // passes.
        for (int i = 0; i < LeftRoom.Count; i++)
        {
            if (LeftRoom[i] >= 0)
            {
                Room r2 = GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, LeftRoom[i]);
                GameObject effect = EffectControl.Instance.CreatMagicEffect("MagicFx/RemoveTrap2");
                if (effect != null)
                {
                    effect.transform.position = new Vector2(r2.Position.x, r2.Position.y);
                }
                RemoveTargets(r2);
            }
            if (RightRoom[i] < GameApp.GameWorld.CurrentTown.ColumnsNumber)
            {
                Room r3 = GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, RightRoom[i]);
                GameObject effect = EffectControl.Instance.CreatMagicEffect("MagicFx/RemoveTrap2");
                if (effect != null)
                {
                    effect.transform.position = new Vector2(r3.Position.x, r3.Position.y);
                }
                RemoveTargets(r3);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }
    /// <summary>
    /// For an odd range the side columns are at offsets 1 through range/2: range 5 at column 4
    /// gives Right 5, 6 and Left 3, 2. Range 1 gives none, and an even range leaves both lists
    /// empty, so only the cast room is cleared.
    /// </summary>
    public void GetShowNum(Room pos, int range)
    {
        LeftRoom = new List<int>();
        RightRoom = new List<int>();
        if (range % 2 == 0)
        {



        }
        else
        {
            for (int i = range / 2, j = 1; j <= i; j++)
            {
                RightRoom.Add(pos.Columns + j);
                LeftRoom.Add(pos.Columns - j);
            }

        }
    }

}
