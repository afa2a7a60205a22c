/*
 * Summons monsters into the room under the cast position. After mtime, Init plays the summon
 * effect and moves the magic object to the room. In a non-replay battle with a settlement it then
 * runs StartSummon, which creates one monster every 0.5 s and finally destroys the magic object.
 * CreatMonster marks each monster as summoned and records it. It also attaches MagicLifeTime for
 * the limited life and MonsterColorChange for the fade-in, and tracks the monster in
 * needDestoryObj so a voluntary quit in Update destroys it.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MagicSummon : Magic
{
    private List<GameObject> mUndestroyGameObjects;
    private float mtime;
    public MagicSummon()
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
            Destroy(mOwnMagic);
            StopAllCoroutines();

        }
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
    public IEnumerator Init(Vector2 pos, MagicTemplate template)
    {
        yield return new WaitForSeconds(mtime);
        GameObject TempEffect = EffectControl.Instance.CreatNormalEffect("MagicFx/Summon1",false);
        Room r = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(pos);
        OwnMagic.transform.position = new Vector2(r.Position.x, r.Position.y);
        PlayAttackAudio(template.sound);

        if (TempEffect != null)
        {

            TempEffect.transform.position = new Vector3(r.Position.x + 5, r.Position.y, -200);
        }
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            // In a replay or with no settlement StartSummon is skipped, so no monsters are created
            // here.
            yield return StartCoroutine(StartSummon(r, template));
        }
    }
    public IEnumerator StartSummon(Room r, MagicTemplate template)
    {
        yield return new WaitForSeconds(0.2f);
        // The count is NumberOfMonster plus the truncated buff, so 3 and 1.7 give 4 monsters.
        for (int i = 0; i < template.NumberOfMonster + (int)BuffMonsterNum; i++)
        {
            // mType 1 summons on SideB and stores the total in the settlement on each pass; mType
            // 2 summons with no side; any other value creates nothing but still waits.
            if (mType == 1)//pvp
            {
                CreatMonster(r, template, BattleUnitSide.SideB);
                GameApp.BattleSystem.Context.Settlement.UseMagicNum4 = template.NumberOfMonster + (int)BuffMonsterNum;
            }
            if (mType == 2)//pve
            {
                CreatMonster(r, template, BattleUnitSide.None);
            }
            yield return new WaitForSeconds(0.5f);
        }
        Destroy(mOwnMagic);
    }
    public void CreatMonster(Room r, MagicTemplate template, BattleUnitSide side)
    {
        Monster m = Monster.Create(template.Monstertype, side, CommonSettings.MonsterPosz, r.Rows, r.Columns, 0, 0, null, false, true, false, true, false);
        // Each monster is shifted by a random amount between -3 and 3 on x, so several summons in
        // one room do not stack exactly.
        m.transform.position = new Vector3(m.transform.position.x + UnityEngine.Random.Range(-3f, 3f), m.transform.position.y, m.transform.position.z);
        m.isSummon = true;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            GameApp.BattleSystem.Recorder.Record_CreateMonster(m, 0, 0, 0, 100);
        }
        m.gameObject.AddComponent<MagicLifeTime>();
        m.gameObject.AddComponent<MonsterColorChange>();
        // MagicLifeTime kills the monster after the template's existence time and destroys it 1.1
        // s later.
        m.gameObject.GetComponent<MagicLifeTime>().LiftTime = template.MonsterExistTime;
        m.gameObject.GetComponent<MagicLifeTime>().TimeToDestory = 1.1f;
        // AI and movement start only while the enemy palace still stands.
        if (GameApp.BattleSystem.Context.Settlement != null && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
        {
            m.gameObject.GetComponent<AIAgent>().enabled = true;
            m.gameObject.GetComponent<MovementAgent>().enabled = true;
        }
        needDestoryObj.Add(m.gameObject);
    }
}
