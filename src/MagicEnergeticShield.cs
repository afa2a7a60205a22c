/*
 * Runs a timed protection effect over the room under the cast position. Start resolves that room,
 * destroys leftover tracked objects and starts Init. After a delay, Init spawns the shield effect
 * and sets mStartProtect, so Update calls MagicShowNow every frame and adds protected time to
 * SumProtectTime. When the hold and BuffTime waits end, Init plays the closing animation and
 * stores the total in the settlement. It then clears isProtected on every monster and destroys the
 * magic object. A voluntary quit makes Update do the same teardown early and stop the coroutine.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MagicEnergeticShield : Magic
{
    private List<GameObject> mUndestroyGameObjects;
    private GameObject EffectMagic;
    public float mTime;
    public bool mStartProtect;
    public Room mRoom;
    /// <summary>
    /// Running total returned by ProtectTargets each frame; it is truncated when stored, so 7.9
    /// becomes 7.
    /// </summary>
    public float SumProtectTime;

    public MagicEnergeticShield()
    {
        // Delay in seconds before Init creates the shield effect.
        mTime = 1.1f;
        mStartProtect = false;
    }
    void Update()
    {
        // Protection runs only between Init raising mStartProtect and clearing it, and only while
        // a room was resolved in Start.
        if (mStartProtect && mRoom != null)
        {
            MagicShowNow(mRoom);
        }
        // A voluntary quit still reports the protected time so far before the effect objects are
        // torn down.
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            if (GameApp.BattleSystem.Context.Settlement != null)
            {
                GameApp.BattleSystem.Context.Settlement.UseMagicTime3 = (int)SumProtectTime;
            }
            for (int i = 0; i < needDestoryObj.Count; i++)
            {
                Destroy(needDestoryObj[i]);
            }
            needDestoryObj.Clear();
            Destroy(mOwnMagic);
            StopAllCoroutines();
        }
    }
    public void Start()
    {
        SumProtectTime = 0;
        // The room is resolved once here; Update and Init both reuse it instead of looking it up
        // again.
        mRoom = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(mPostion);
        for (int i = 0; i < needDestoryObj.Count; i++)
        {
            Destroy(needDestoryObj[i]);
        }
        needDestoryObj.Clear();
        StartCoroutine(Init(mPostion, mTemplate));
    }
    #region Function

    public IEnumerator Init(Vector2 pos, MagicTemplate template)
    {
        yield return new WaitForSeconds(mTime);
        EffectMagic = EffectControl.Instance.CreatNormalEffect(template.Effect, false);
        EffectMagic.transform.parent = mOwnMagic.transform;
        EffectMagic.transform.position = new Vector3(mRoom.Position.x + 5, mRoom.Position.y + 2, -350);
        PlayAttackAudio(template.sound);
        yield return new WaitForSeconds(0.15f);
        Animator animator = EffectMagic.transform.FindChild("Magicshieldmd").GetComponent<Animator>();
        animator.SetBool("PlayStand", true);
        mStartProtect = true;
        // Only mType 1 and 2 add a mode-specific hold; any other value waits only BuffTime before
        // the shield closes.
        if (mType == 2)//pve
        {
            yield return new WaitForSeconds(template.PVEShield);
        }
        if (mType == 1)//pvp
        {
            yield return new WaitForSeconds(template.PVPShield);
        }
        yield return new WaitForSeconds(BuffTime);
        animator.SetBool("PlayDeath", true);
        yield return new WaitForSeconds(1.05f);
        // Clearing the flag after the closing animation stops Update from protecting again before
        // cleanup runs.
        mStartProtect = false;
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            GameApp.BattleSystem.Context.Settlement.UseMagicTime3 = (int)SumProtectTime;
        }
        // Every monster in the list is unprotected, whichever unit this spell actually covered.
        for (int j = 0; j < Monster.Instances.Count; j++)
        {
            Monster m = Monster.Instances[j];
            m.GetComponent<BattleUnit>().isProtected = false;
        }

        Destroy(mOwnMagic);
    }
    public void MagicShowNow(Room room)
    {
        // The total is passed in and returned so each frame adds to it.
        SumProtectTime = ProtectTargets(SelectProtectTargets(room), SumProtectTime);
        UnProtectTargets(SelectUnProtectTargets(room));
    }

    #endregion
}
