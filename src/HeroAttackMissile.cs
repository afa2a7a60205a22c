/*
 * Fires tweened missiles at random targets. CreatAttack at once freezes movement and AI and loops
 * "Skill1". Init, 1.8 s later, picks the targets and launches one bullet per target. The targets
 * and Effects lists are filled in pairs, and OnMovingFinished consumes them in pairs as each tween
 * lands. Update runs only after the battle has started. It fills the energy bar from the cooldown,
 * switches any stopped missile tween back on, and on a voluntary quit destroys pending targets and
 * missiles and stops all coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAttackMissile : HeroAttack
{
    public List<BattleUnit> targets;
    public List<GameObject> Effects;
    public List<GameObject> NeedDestoryObj;
    public List<int> targetsNum;

    private void Start()
    {
        targets = new List<BattleUnit>();
        Effects = new List<GameObject>();
        targetsNum = new List<int>();
        mCdTimeByBuff = BufferManager.GetInstance().GetHeroCdTime(GetComponent<Monster>(), EHeroType.Teddy);
        // The cooldown is shortened by the buffed fraction: CDTime 10 with a 0.3 reduction gives 7
        // s.
        SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
    }

    private void Update()
    {
        if (GameApp.BattleSystem.Context.IsStarted == true)
        {
            // Energy rises as 1 minus the remaining share of the cooldown and is pinned at 1 once
            // full, when the timer is rewound.
            if (GetComponent<AttackTarget>().Energy < 1f && GetComponent<AttackTarget>().Energy >= 0f)
            {
                SkillCDTime -= Time.deltaTime;
                GetComponent<AttackTarget>().SetHeroEnergy(1 - (SkillCDTime / (mTemplate.CDTime * (1 - mCdTimeByBuff))));
            }

            if (GetComponent<AttackTarget>().Energy >= 1f)
            {
                SkillCDTime = mTemplate.CDTime * (1 - mCdTimeByBuff);
                GetComponent<AttackTarget>().SetHeroEnergy(1);
            }

            // A missile whose TweenPosition has been disabled is switched back on each frame so it
            // keeps travelling toward its target.
            for (int i = 0; i < Effects.Count; i++)
            {
                if (Effects[i] != null)
                {
                    if (Effects[i].gameObject.GetComponent<TweenPosition>() != null)
                    {
                        if (Effects[i].gameObject.GetComponent<TweenPosition>().enabled == false)
                        {
                            Effects[i].gameObject.GetComponent<TweenPosition>().enabled = true;
                        }
                    }
                }
            }

            // On a voluntary quit, pending missiles and their targets are torn down, and any Init
            // still waiting is stopped before it can launch more.
            if (GameApp.BattleSystem.Context.VoluntarilyQuit == true)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    if (targets[i] != null)
                    {
                        Destroy(targets[i]);
                    }
                }

                targets.Clear();
                for (int i = 0; i < Effects.Count; i++)
                {
                    if (Effects[i] != null)
                    {
                        Destroy(Effects[i]);
                    }
                }

                StopAllCoroutines();
                return;
            }
        }
    }

    public override void CreatAttack()
    {
        if (GetComponent<MovementAgent>().IsMoving)
        {
            GetComponent<MovementAgent>().enabled = false;
        }

        GetComponent<AIAgent>().enabled = false;
        if (GetComponent<Animation>().isPlaying)
        {
            GetComponent<Animation>().Stop();
        }

        GetComponent<Animation>().Play("Skill1");
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
        StartCoroutine(Init());
    }

    public IEnumerator Init()
    {
        yield return new WaitForSeconds(1.8f);
        // A hero that died during the wind-up stays stopped and fires nothing.
        if (GetComponent<AttackTarget>().Health <= 0)
        {
            yield break;
        }

        List<AttackTarget> tempList = new List<AttackTarget>();
        // Control returns to movement, and outside replays to the AI, before any missile is
        // launched.
        GetComponent<MovementAgent>().enabled = true;
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                GetComponent<AIAgent>().enabled = true;
            }
        }

        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                var targetList = SelectMissileTargets(mTemplate.BuffRange);
                // Live battles draw MagicBulletNumber targets at random with repeats allowed, so 3
                // bullets over candidates A and B may give A, A, B. An empty or null candidate
                // list yields no missiles.
                for (int i = 0; i < mTemplate.MagicBulletNumber; i++)
                {
                    if (targetList != null && targetList.Count > 0)
                    {
                        int RandomNum = Random.Range(0, targetList.Count);
                        tempList.Add(targetList[RandomNum]);
                    }
                }

                // The draw is handed to the recorder. Replays and battles without a settlement
                // read their list from the player's mMissleTargets instead of rolling.
                GameApp.BattleSystem.Recorder.RecordMissileTargets(tempList);
            }
            else
            {
                tempList = GameApp.BattleSystem.Player.mMissleTargets;
            }
        }
        else
        {
            tempList = GameApp.BattleSystem.Player.mMissleTargets;
        }

        if (tempList != null)
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                if (tempList[i] != null)
                {
                    var missile = GameApp.InstantiatePrefab("Effect/Prefabs", "TeddyBullet6");

                    //设定泰迪熊导弹位置                    

                    missile.transform.position = gameObject.GetComponent<BattleUnit>().transform.position;

                    missile.SetActive(true);
                    if (missile.GetComponent<EffectPrefab>() == null)
                    {
                        // A missile prefab lacking EffectPrefab gets one with LifeTime 1.
                        missile.AddComponent<EffectPrefab>().LifeTime = 1;
                    }

                    Vector2 missilePos = missile.transform.position;
                    Vector2 DestPos = tempList[i].transform.position;
                    float distance = Vector2.Distance(missilePos, DestPos);
                    // The tween duration is distance / 100, giving a fixed speed of 100 units per
                    // second: a target 250 units away is reached in 2.5 s.
                    float currentSpeed = distance / 100;

                    TweenPosition tween = TweenPosition.Begin(missile, currentSpeed, DestPos);

                    // targets and Effects grow in step; OnMovingFinished takes the index of the
                    // missile whose tween finished.
                    targets.Add(tempList[i].GetComponent<BattleUnit>());

                    Effects.Add(missile);
                    tween.onFinished.Add(new EventDelegate(OnMovingFinished));
                }
            }
        }
    }

    /// <summary>
    /// Each landing damages the landed missile's target and removes that missile, keeping both lists
    /// paired.
    /// </summary>
    public void OnMovingFinished()
    {
        // The finished tween's object locates its pair in Effects. If there is no current tweener,
        // or its object is not in the list, the first pair is used.
        int idx = UITweener.current != null ? Effects.IndexOf(UITweener.current.gameObject) : 0;
        if (idx < 0) idx = 0;
        Vector3 Pos = targets[idx].transform.position;
        DamgeOnTarget(targets[idx].GetComponent<AttackTarget>());
        targets.RemoveAt(idx);
        var effect = EffectControl.Instance.CreatNormalEffect("TeddyBullethit1");
        effect.transform.position = Pos;
        Destroy(Effects[idx]);
        Effects.RemoveAt(idx);
    }
}
