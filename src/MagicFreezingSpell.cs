/*
 * Freezes three adjacent rooms in one row around the cast room. After mTime, Init creates the main
 * effect and picks the three columns from where the cast room sits in its row. It places ice in
 * each chosen room through CreatIce, then calls MagicShowNow once with the freeze duration for the
 * mode. It waits that duration plus BuffTime and then destroys the tracked objects and the magic
 * object. A voluntary quit makes Update tear everything down early and hide the main effect.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MagicFreezingSpell : Magic
{
    private List<GameObject> mUndestroyGameObjects;
    private GameObject EffectMagic;
    private GameObject TempEffect;
    public float mTime;
    public MagicFreezingSpell()
    {
        mTime = 1.1f;
    }
    public void Start()
    {
        for (int i = 0; i < needDestoryObj.Count; i++)
        {
            Destroy(needDestoryObj[i]);
        }
        needDestoryObj.Clear();
        StartCoroutine(Init(mPostion, mTemplate));
    }
    public void Update()
    {
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            for (int i = 0; i < needDestoryObj.Count; i++)
            {
                Destroy(needDestoryObj[i]);
            }
            needDestoryObj.Clear();
            if (TempEffect != null)
            {
                TempEffect.SetActive(false);
            }
            Destroy(mOwnMagic);
            StopAllCoroutines();
        }
    }
    public void MagicShowNow(Room room, float time)
    {
        FreezingTarget(SelectFreezingTargets(room), time);
    }
    public IEnumerator Init(Vector2 pos, MagicTemplate template)
    {
        // The effect appears mTime seconds after the spell starts.
        yield return new WaitForSeconds(mTime);
        TempEffect = EffectControl.Instance.CreatNormalEffect(template.Effect, false);
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(pos);
        PlayAttackAudio(template.sound);
        // At the leftmost column the strip runs right, covering columns 0, 1 and 2, and the main
        // effect is shifted 15 units right.
        if (r.Columns == 0)
        {
            if (TempEffect != null)
            {
                TempEffect.transform.position = new Vector2(r.Position.x + 15, r.Position.y+4);
            }
            for (int i = 0; i < 3; i++)
            {
                Room r2 = GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + i);
                CreatIce(r2);
            }

        }
        // At the rightmost column the strip runs left; with 8 columns, a cast at column 7 covers
        // 7, 6 and 5.
        if (r.Columns == GameApp.GameWorld.CurrentTown.ColumnsNumber - 1)
        {
            if (TempEffect != null)
            {
                TempEffect.transform.position = new Vector2(r.Position.x-5, r.Position.y + 4);
            }
            for (int i = 0; i < 3; i++)
            {
                Room r2 = GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - i);
                CreatIce(r2);
            }
        }
        // At an interior column c the strip is centred on it; for c = 3 it covers 2, 3 and 4.
        if (r.Columns > 0 && r.Columns < GameApp.GameWorld.CurrentTown.ColumnsNumber - 1)
        {
            if (TempEffect != null)
            {
                TempEffect.transform.position = new Vector2(r.Position.x + 5, r.Position.y + 4);
            }
            for (int i = 0; i < 3; i++)
            {
                Room r2 = GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - 1 + i);
                CreatIce(r2);
            }
        }
        // The freeze is applied once with the mode's duration, then the coroutine waits that same
        // time; any other mType freezes nothing and waits only BuffTime.
        if (mType == 1)//pvp
        {
            MagicShowNow(r, template.PvpFrozenExist);
            yield return new WaitForSeconds(template.PvpFrozenExist);
        }
        if (mType == 2)//pve
        {
            MagicShowNow(r, template.PveFrozenExist);
            yield return new WaitForSeconds(template.PveFrozenExist);
        }
        yield return new WaitForSeconds(BuffTime);
        for (int i = 0; i < needDestoryObj.Count; i++)
        {
            Destroy(needDestoryObj[i]);
        }
        needDestoryObj.Clear();
        Destroy(mOwnMagic);
    }


    /// <summary>
    /// Ice goes on an empty room (Floor 0) or on a room whose facility, looked up by Floor, has a
    /// SubType other than 2. Each effect is parented to mOwnMagic, so it is removed when mOwnMagic
    /// is destroyed.
    /// </summary>
    private void CreatIce(Room r)
    {
        if (r.Floor == 0)
        {
            EffectMagic = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice4", false);
            EffectMagic.transform.parent = mOwnMagic.transform;
            EffectMagic.transform.position = new Vector2(r.Position.x, r.Position.y);
        }
        if (r.Floor != 0)
        {
            Facility facility = GameApp.GameWorld.CurrentTown.Facilities[r.Floor];
            if (facility.FacilityTemplate.SubType != 2)
            {
                EffectMagic = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice4", false);
                EffectMagic.transform.parent = mOwnMagic.transform;
                EffectMagic.transform.position = new Vector2(r.Position.x, r.Position.y);
            }
        }
    }


}
