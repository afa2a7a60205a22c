/*
 * Battle helper component reached through the static Instance, polling global battle state each
 * frame in Update. The CommonSettings.DestoryAllBuildings flag starts the DestoryAllBuildings
 * coroutine. A voluntary quit or the main menu destroys tracked effects, a countdown hides the
 * Champion model, and during world boss AI the elapsed BossValueTime drives SendMonster, which
 * reads the BossRule schedule to move the entrance effect and start BossCreateMonster coroutines.
 * Freezing halts a building or monster and adds its ice effect to needDestoryObj, which Update
 * later empties; NeedDestoryObjM and DragonObj are emptied by their Clear methods or the main menu
 * check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SprotoType;

public class BattleExpand : MonoBehaviour
{
    /// <summary>
    /// Where the Curtain goes after a replay. Worldmap and Domain are "BackType" values (2 the world
    /// map, 3 the domain, as CombatEndController passes them); the others are "BattleType" values:
    /// HomeIsland goes home after the end (4, as CombatEndController), Replay plays the battle again
    /// (8, as CombatEndController.StartReplay), ReplayHome leaves a running replay.
    /// </summary>
    public enum GoBackTypes { Worldmap = 2, Domain = 3, HomeIsland = 4, Replay = 8, ReplayHome = 32 }

    /// <summary>
    /// When true, the loop in DestoryAllBuildings skips every remaining building, because the flag
    /// is checked once per building; ShakeCtl sets it and Update resets it to false before starting
    /// that coroutine.
    /// </summary>
    public bool StopShake;

    public bool IsOptimization = true;
    /// <summary>
    /// Must be assigned before Update first sees TimeLeft at or below zero, because Update then
    /// reads Champion.activeSelf every frame.
    /// </summary>
    public GameObject Champion;
    /// <summary>
    /// Seconds left before the Champion is hidden; Update subtracts Time.deltaTime each frame, so a
    /// value of 3 hides the model about three seconds later, and only when the battle is in the
    /// player's own town.
    /// </summary>
    public float TimeLeft;
    /// <summary>
    /// Set in Awake, so if several instances exist the last one to wake is the one other code
    /// reaches.
    /// </summary>
    public static BattleExpand Instance = null;
    //正常时间
    public float BossValueTime;
    /// <summary>
    /// Single entrance effect shared by all anchors: SendMonster creates it once and later only
    /// moves it, and Update destroys it when the settlement's battle type is None.
    /// </summary>
    public GameObject WorldBossBornEffect;
    /// <summary>
    /// Holds the anchor_id of the latest anchor whose start time has passed; 1 selects row 5 column
    /// 0, any other value row 5 column 9. BossCreateMonster reads it for each monster it spawns, so
    /// a later anchor also moves troops that are still spawning.
    /// </summary>
    public int LeftOrRight;

    /// <summary>
    /// Filled by other code; ClearDragon destroys the non-null entries and empties the list.
    /// </summary>
    public List<GameObject> DragonObj = new List<GameObject>();

    //需要销毁的东西
    public List<GameObject> needDestoryObj = new List<GameObject>();
    //需要销毁的东西2
    public List<GameObject> NeedDestoryObjM = new List<GameObject>();
    void Start()
    {
    }
    public void Awake()
    {
        // Other scripts call Freezing, ShakeCtl and the Clear methods through this reference, so
        // it must be set before they run.
        Instance = this;
    }

    //控制晃动
    public void ShakeCtl(bool isStopShake)
    {
        StopShake = isStopShake;
    }

    void Update()
    {
        // StartCoroutine runs the coroutine up to its first yield at once, and it clears this flag
        // before that yield, so the coroutine starts only once for each time the flag is set.
        if (CommonSettings.DestoryAllBuildings)
        {
            // Without this reset, an earlier ShakeCtl(true) would make the destruction loop skip
            // every building.
            StopShake = false;
            StartCoroutine(DestoryAllBuildings());
        }
        //主动退出战斗 停止所有AI
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            // Runs every frame for as long as VoluntarilyQuit stays true; StopAllCoroutines then
            // also halts any boss spawning or building destruction started by this component.
            for (int i = 0; i < AIAgent.Instances.Count; i++)
            {
                AIAgent.Instances[i].enabled = false;
            }
            for (int j = 0; j < needDestoryObj.Count; j++)
            {
                Destroy(needDestoryObj[j]);
            }
            needDestoryObj.Clear();
            StopAllCoroutines();
        }
        //返回主界面 需要销毁的东西销毁
        if (GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu))
        {
            // Both tracked lists are destroyed here, while a voluntary quit destroys only
            // needDestoryObj.
            if (needDestoryObj.Count > 0)
            {
                for (int i = 0; i < needDestoryObj.Count; i++)
                {
                    Destroy(needDestoryObj[i]);
                }
                needDestoryObj.Clear();
            }
            if (NeedDestoryObjM.Count > 0)
            {
                for (int i = 0; i < NeedDestoryObjM.Count; i++)
                {
                    Destroy(NeedDestoryObjM[i]);
                }
                NeedDestoryObjM.Clear();
            }
        }

        //倒计时结束后隐藏人物的模型
        if (TimeLeft > 0)
        {
            // Once TimeLeft drops to zero or below it is no longer decremented, and the else
            // branch is checked each frame instead.
            TimeLeft -= Time.deltaTime;
        }
        else if (Champion.activeSelf)
        {
            if (GameApp.GameWorld.IsPlayersTown)
            {
                HideChampion();
            }
        }
        if (GameApp.BattleSystem.IsWorldBossAIStart)
        {
            // BossValueTime only advances while at least one qualifying defender monster is alive,
            // so the boss schedule pauses whenever none is.
            if (Monster.Instances.Count > 0 && CheckIsSideB())
            {
                BossValueTime += Time.deltaTime;
                SendMonster();
            }
        }

        // A settlement with battle type None ends the boss sequence here: the entrance effect, all
        // monsters and this component's coroutines are removed.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.None)
        {
            if (WorldBossBornEffect != null)
                Destroy(WorldBossBornEffect.gameObject);
            if (Monster.Instances.Count > 0)
            {
                Monster.DestroyAll();
            }
            StopAllCoroutines();
        }
    }
    void OnGUI()
    {
    }
    //检测是否有存活的防守方怪物
    private bool CheckIsSideB()
    {
        // Returns true on the first SideB monster that has health left and a PosR of at least 5;
        // returns false for an empty monster list.
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            if (Monster.Instances[i].BattleUnitComp.Side == BattleUnitSide.SideB && Monster.Instances[i].AttackTargetComp.Health > 0 && Monster.Instances[i].BattleUnitComp.PosR >= 5)
            {
                return true;
            }
        }
        return false;
    }

    void SendMonster()
    {
        // Times in BossRule are start_ts divided by 100 and compared with BossValueTime in
        // seconds; for example, start_ts 1500 fires once more than 15 seconds have been counted.
        // The (int) cast applies to start_ts before the division.
        if (GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule != null)
        {
            if (GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.anchors.Count > 0)
            {
                for (int i = 0; i < GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.anchors.Count; i++)
                {
                    if ((int)GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.anchors[i].start_ts / 100f < BossValueTime)
                    {
                        Debug.Log("&&&&&&&&&&" + (int)GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.anchors[i].start_ts / 100f + "BossValueTime:" + BossValueTime);
                        LeftOrRight = (int)GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.anchors[i].anchor_id;
                        // Removing the anchor once it has passed keeps it from firing again on the
                        // next frame.
                        GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.anchors.Remove(GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.anchors[i]);
                        if (WorldBossBornEffect == null)
                        {
                            // Only the first passed anchor creates the prefab; later anchors reuse
                            // it and only change its position.
                            WorldBossBornEffect = GameApp.InstantiatePrefab("Effect/Prefabs/Entrance");
                            if (LeftOrRight == 1)
                            {
                                // The same room coordinates, row 5 and column 0 or 9, are the ones
                                // BossCreateMonster passes to Monster.Create, so the effect marks
                                // where troops appear.
                                WorldBossBornEffect.transform.position = GameApp.GameWorld.PlayerTown.GetRoomByLocation(5, 0).Position;
                            }
                            else
                            {
                                WorldBossBornEffect.transform.position = GameApp.GameWorld.PlayerTown.GetRoomByLocation(5, 9).Position;
                            }
                        }
                        else
                        {
                            if (LeftOrRight == 1)
                            {
                                WorldBossBornEffect.transform.position = GameApp.GameWorld.PlayerTown.GetRoomByLocation(5, 0).Position;
                            }
                            else
                            {
                                WorldBossBornEffect.transform.position = GameApp.GameWorld.PlayerTown.GetRoomByLocation(5, 9).Position;
                            }
                        }
                    }
                }
            }
            if (GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.troops.Count > 0)
            {
                for (int i = 0; i < GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.troops.Count; i++)
                {
                    if ((int)GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.troops[i].start_ts / 100f < BossValueTime)
                    {
                        Debug.Log("^^^^^^^^^^" + (int)GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.troops[i].start_ts / 100f + "BossValueTime:" + BossValueTime);
                        // The troop's level comes from the client config function for its
                        // troop_type and the palace level; a troop whose result is -1 is neither
                        // started nor removed, so it is checked again on every later frame.
                        double unitLevel = (double)GameApp.InvokeFunction(EClientConfig_FuncName.WorldBossUnitLevel.ToString(), (int)GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.troops[i].troop_type, GameApp.GameWorld.PlayerTown.PalaceLevel);
                        int res = (int)unitLevel;
                        if (res != -1)
                        {
                            // Each due troop gets its own coroutine, so several troops can spawn
                            // at the same time.
                            StartCoroutine(BossCreateMonster(GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.troops[i]));
                            GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.troops.Remove(GameApp.ActivitiesSystem.ChallengeWorldBoss.BossRule.troops[i]);
                        }
                    }
                }
            }
        }
    }


    IEnumerator BossCreateMonster(SprotoType.fight.BossTroopRule troops)
    {
        // The level is computed again here; SendMonster only starts this coroutine after the same
        // call returned something other than -1, and this branch only logs a warning and carries
        // on.
        double TempMonsterLevel = (double)GameApp.InvokeFunction(EClientConfig_FuncName.WorldBossUnitLevel.ToString(), (int)troops.troop_type, GameApp.GameWorld.PlayerTown.PalaceLevel);
        int MonsterLevel = (int)TempMonsterLevel;
        if (MonsterLevel == -1)
        {
            Debug.LogWarning("EClientConfig_FuncName.WorldBossUnitLevel function return a value -1");
        }
        for (int i = 0; i < troops.troop_amount; i++)
        {
            // MonsterDic is looked up first by monster type, cast from troop_type, and then by
            // level.
            MonsterTemplate template = MonsterTemplate.MonsterDic[(EMonsterType)(int)troops.troop_type][MonsterLevel];
            Monster monster;
            if (LeftOrRight == 1)
            {
                // LeftOrRight is read again for every monster, so the spawn side follows whichever
                // anchor fired last.
                monster = Monster.Create(template, BattleUnitSide.None, CommonSettings.MonsterPosz, 5, 0, 0, 0, null, false, true, false, true, false);
                //行为树设计不同于以往的战斗仿真系统，在生成Monster不测试是否进入战斗
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    // Creations are recorded only when the battle is not a replay, so a replay
                    // does not record them a second time.
                    GameApp.BattleSystem.Recorder.Record_CreateMonster(monster, 0, 0, 0, 100);
                }
            }
            else
            {
                monster = Monster.Create(template, BattleUnitSide.None, CommonSettings.MonsterPosz, 5, 9, 0, 0, null, false, true, false, true, false);
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    GameApp.BattleSystem.Recorder.Record_CreateMonster(monster, 0, 0, 0, 100);
                }
            }

            // AI and movement are switched on only while a settlement exists and the enemy palace
            // still stands; otherwise the monster is created but left idle.
            if (GameApp.BattleSystem.Context.Settlement != null && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed)
            {
                monster.gameObject.GetComponent<AIAgent>().enabled = true;
                monster.gameObject.GetComponent<MovementAgent>().enabled = true;
            }
            // The interval is in hundredths of a second: interval 50 with troop_amount 4 spawns
            // four monsters 0.5 s apart, and troop_amount 0 spawns nothing.
            yield return new WaitForSeconds(troops.interval / 100f);
        }
    }


    //终结技 （旧版R.T.S）
    public IEnumerator DestoryAllBuildings()
    {
        // The settlement figures are counted from building health before the loop further down
        // kills the remaining buildings, so they show the state at the moment the finisher starts.
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            //正在计算分泌物前停止该计算
            GameApp.BattleSystem.Context.Settlement.DestoryPalaceStopCalculateSymbol = true;
            // Counters are zeroed first so that running the finisher again recounts them and does
            // not add to earlier totals.
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildTotal = 0;
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount1 = 0;
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount2 = 0;
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount3 = 0;
            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount5 = 0;
            //新界面 
            GameApp.BattleSystem.Context.Settlement.BuildCount2 = 0;
            GameApp.BattleSystem.Context.Settlement.BuildTotalDamageTotal2 = 0;
            GameApp.BattleSystem.Context.Settlement.BuildEndHP2 = 0;
            GameApp.BattleSystem.Context.Settlement.BuildEndCount2 = 0;
            // Only facilities whose template can be attacked add to any counter.
            foreach (var temComp in GameApp.GameWorld.CurrentTown.Facilities.Values)
            {
                if (temComp.FacilityTemplate.CanBeAttacked)
                {
                    // DestroyEnemyBuildTotal and DestroyEnemyBuildCount1 use the same health test,
                    // so both end up with the same count.
                    if (temComp.GameObject.GetComponent<AttackTarget>().Health <= 0)
                    {
                        //摧毁的防御建筑数量 （已使用）
                        GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildTotal += 1;
                    }
                    //摧毁建筑的数量
                    if (temComp.GameObject.GetComponent<AttackTarget>().Health <= 0)
                    {
                        GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount1 += 1;
                    }
                    //摧毁摇钱树的数量
                    if (temComp.FacilityTemplate.BuildType == EBuildingType.GoldMine)
                    {
                        if (temComp.GameObject.GetComponent<AttackTarget>().Health <= 0)
                        {
                            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount2 += 1;
                        }
                    }
                    //摧毁array的数量
                    if (temComp.FacilityTemplate.BuildType == EBuildingType.MeatMine)
                    {
                        if (temComp.GameObject.GetComponent<AttackTarget>().Health <= 0)
                        {
                            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount3 += 1;
                        }
                    }
                    //摧毁牢房的数量
                    if (temComp.FacilityTemplate.BuildType == EBuildingType.SentryRoom)
                    {
                        if (temComp.GameObject.GetComponent<AttackTarget>().Health <= 0)
                        {
                            GameApp.BattleSystem.Context.Settlement.DestroyEnemyBuildCount5 += 1;
                        }
                    }

                    //摧毁主城的血量
                    if (temComp.FacilityTemplate.BuildType == EBuildingType.Palace)
                    {
                        //摧毁主城后剩余血量（已使用）
                        GameApp.BattleSystem.Context.Settlement.BuildEndHP1 = (int)temComp.GameObject.GetComponent<AttackTarget>().Health;
                        //摧毁主城的伤害（已使用）
                        GameApp.BattleSystem.Context.Settlement.BuildTotalDamageTotal1 = ((int)temComp.GameObject.GetComponent<AttackTarget>().HealthMax - (int)temComp.GameObject.GetComponent<AttackTarget>().Health);
                    }

                    //新界面数据
                    //摧毁的建筑数量（已使用）
                    GameApp.BattleSystem.Context.Settlement.BuildCount2 += 1;
                    //存活数量
                    if (temComp.GameObject.GetComponent<AttackTarget>().Health > 0)
                    {

                        // BuildCount2 counts every attackable facility, while BuildEndCount2
                        // counts only the ones still above zero health.
                        GameApp.BattleSystem.Context.Settlement.BuildEndCount2 += 1;
                    }
                    //总共所有建筑存活血量
                    if ((int)temComp.GameObject.GetComponent<AttackTarget>().Health > 0)
                    {

                        // For a facility with HealthMax 1000 and Health 400, this adds 400 to
                        // BuildEndHP2 and the line below adds 600 to BuildTotalDamageTotal2.
                        GameApp.BattleSystem.Context.Settlement.BuildEndHP2 += (int)temComp.GameObject.GetComponent<AttackTarget>().Health;

                    }
                    //加上一座建筑的损失(所有的损失）
                    GameApp.BattleSystem.Context.Settlement.BuildTotalDamageTotal2 += ((int)temComp.GameObject.GetComponent<AttackTarget>().HealthMax - (int)temComp.GameObject.GetComponent<AttackTarget>().Health);

                }
            }
        }
        // Cleared before the first yield; see Update.
        CommonSettings.DestoryAllBuildings = false;
        //停止释放周围怪物
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            // Monster AI is switched off before buildings start to fall, so no monster keeps
            // fighting during the sequence.
            Monster.Instances[i].AIAgentComp.enabled = false;
        }
        // StopShake is tested for each building, so ShakeCtl(true) during the sequence skips every
        // building not yet reached.
        for (int i = 0; i < GameApp.GameWorld.CurrentTown.Buildings.Count; i++)
        {
            if (!StopShake)
            {
                Building tempBuidling = GameApp.GameWorld.CurrentTown.Buildings[i];

                if (tempBuidling.FacilityTemplate.CanBeAttacked)
                {
                    // The palace is never killed by this loop; only its health and damage are
                    // recorded in the statistics above.
                    if (tempBuidling.FacilityTemplate.BuildType != EBuildingType.Palace)
                    {
                        if (tempBuidling.GameObject.transform.GetComponent<AttackTarget>() != null)
                        {

                            if (tempBuidling != null && tempBuidling.GameObject.transform.GetComponent<AttackTarget>().Health > 0)
                            {
                                // Health is set to zero and the Death1 animation played before
                                // tempBuidling.Destroy is called.
                                tempBuidling.GameObject.transform.GetComponent<AttackTarget>().Health = 0;
                                tempBuidling.GameObject.transform.GetComponent<Animation>().Play("Death1");
                                if (GameApp.BattleSystem.Context.Settlement != null)
                                {
                                    // Task points are counted only for these battle types, one for
                                    // the given building type and one for any building.
                                    if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online ||
                           GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle ||
                           GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.CastleIntrude ||
                           GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeJim ||
                           GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam ||
                           GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
                                    {
                                        //统计任务目标: 摧毁XX建筑物
                                        GameApp.TaskSystem.AddPoint(ETaskType.DestroyBuilding, tempBuidling.FacilityTemplate.Type, 1);

                                        //统计任务目标: 摧毁任意一座建筑物
                                        GameApp.TaskSystem.AddPoint(ETaskType.DestroyAnyBuilding, 0, 1);
                                    }
                                }

                                tempBuidling.Destroy();
                                // Each gold or meat mine spawns 20 effects; Random.Range with int
                                // arguments leaves out the upper bound, so the suffix is 1, 2 or
                                // 3.
                                for (int j = 0; j < 20; j++)
                                {
                                    //类型对应资源
                                    if (tempBuidling.FacilityTemplate.BuildType == EBuildingType.GoldMine)
                                    {
                                        string str = "Goldwine";
                                        str += UnityEngine.Random.Range(1, 4);
                                        GameObject effect = GameApp.InstantiatePrefab("Effect/Prefabs/" + str);
                                        if (effect != null)
                                        {
                                            effect.transform.position = tempBuidling.GameObject.transform.GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0, -5f, 0);
                                            effect.AddComponent<CoinFx>();
                                        }
                                    }
                                    if (tempBuidling.FacilityTemplate.BuildType == EBuildingType.MeatMine)
                                    {
                                        string str = "Liqueur";
                                        str += UnityEngine.Random.Range(1, 4);
                                        GameObject effect = GameApp.InstantiatePrefab("Effect/Prefabs/" + str);
                                        if (effect != null)
                                        {
                                            effect.transform.position = tempBuidling.GameObject.transform.GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0, -5f, 0);
                                            effect.AddComponent<CoinFx>();
                                        }
                                    }
                                }
                                // The camera shakes only when the facility's template has a
                                // nonzero ShakeID, and all four values are taken from ShakeInfo's
                                // entry for that id.
                                Facility facilityDieMaker = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(tempBuidling.GameObject);
                                //晃动
                                if (facilityDieMaker.FacilityTemplate.ShakeID != 0)
                                {
                                    ShakeInfo.shakeInfo.CameraObj.AddComponent<XShake>();
                                    XShake currentCameraShake = ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>();
                                    currentCameraShake.TimeLength = ShakeInfo.GetShakeLevelInfo(facilityDieMaker.FacilityTemplate.ShakeID).TimeLength;
                                    currentCameraShake.ShakeRange = ShakeInfo.GetShakeLevelInfo(facilityDieMaker.FacilityTemplate.ShakeID).ShakeRange;
                                    currentCameraShake.Frequency = ShakeInfo.GetShakeLevelInfo(facilityDieMaker.FacilityTemplate.ShakeID).Frequency;
                                    currentCameraShake.Damping = ShakeInfo.GetShakeLevelInfo(facilityDieMaker.FacilityTemplate.ShakeID).Damping;
                                }
                                // Each killed building waits 0.3 s, so ten remaining buildings
                                // take about 3 s; buildings already at zero health are skipped
                                // without a wait.
                                yield return new WaitForSeconds(0.3f);
                            }
                        }
                    }
                }
            }
        }
        // Set after the loop even when StopShake ended it early.
        GameApp.BattleSystem.DestoryPercent = 1;
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            // Only these battle types leave the battle on their own here; the others stay open
            // after the finisher.
            if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online ||
                GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense ||
                GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcAttack ||
                GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.GuildInternalChallenge ||
                GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.AttackFriend)
            {
                //自动退出战斗
                GameApp.BattleSystem.ExitBattle();
            }
        }
    }

    public void ShowChampion()
    {
        Champion.SetActive(true);
    }

    public void HideChampion()
    {
        Champion.SetActive(false);
    }

    //清空特效列表
    public void ClearDragon()
    {
        // Null entries are skipped, and the list is emptied even when some of its objects were
        // already gone.
        for (int i = 0; i < DragonObj.Count; i++)
        {
            if (DragonObj[i] != null)
                Destroy(DragonObj[i]);
        }
        DragonObj.Clear();
    }

    //清空需要销毁的对象
    public void ClearNeedDestoryObj()
    {
        // Stopping every coroutine here also ends boss troop spawning and a running
        // DestoryAllBuildings.
        StopAllCoroutines();
        for (int i = 0; i < NeedDestoryObjM.Count; i++)
        {
            if (NeedDestoryObjM[i] != null)
                Destroy(NeedDestoryObjM[i]);
        }
        NeedDestoryObjM.Clear();
    }

    //减速
    public void Freezing(BattleUnit at, float time)
    {
        //处于保护状态 不做处理
        if (at.isProtected)
        {
            // A protected unit gets no timer, no effect and no change to its AI.
            return;
        }
        //给游戏体添加减速定时器 因为怪物有可能被多个伤害同时 所以DoOnce 需要多次执行
        if (at.gameObject.GetComponent<MagicLifeTime>() == null)
        {
            
            // MagicLifeTime times the freeze; for a unit that already has one, DoOnce is set again
            // so that hits landing close together are each handled.
            at.gameObject.AddComponent<MagicLifeTime>();
        }
        else
        {
            at.gameObject.GetComponent<MagicLifeTime>().DoOnce = true;
        }
        //如果 计时器已经开始计时 且时间小于预设值 重新刷新时间（这种情况出现在被施加多次魔法）
        if (at.GetComponent<MagicLifeTime>().LiftTime < time)
        {
            // The longer time wins: a timer at 2 hit with time 5 becomes 5, while a timer at 5 hit
            // with time 2 stays at 5.
            at.GetComponent<MagicLifeTime>().LiftTime = time;
        }
        // For buildings, AI is switched off unless the building is a SpikeTrap, TarTrap,
        // Guillotine, CircularSaw or SwingingMace; the first four get isFreezing instead, and a
        // SwingingMace only gets the effect.
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
        {
            Facility tempBuilding = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(at.gameObject);
            if (at.GetComponent<AIAgent>() != null)
            {
                if (tempBuilding.FacilityTemplate.BuildType != EBuildingType.SpikeTrap
                && tempBuilding.FacilityTemplate.BuildType != EBuildingType.TarTrap
                && tempBuilding.FacilityTemplate.BuildType != EBuildingType.Guillotine
                && tempBuilding.FacilityTemplate.BuildType != EBuildingType.CircularSaw
                && tempBuilding.FacilityTemplate.BuildType != EBuildingType.SwingingMace)
                    at.GetComponent<AIAgent>().enabled = false;
            }
            if (tempBuilding.FacilityTemplate.BuildType == EBuildingType.SpikeTrap
                || tempBuilding.FacilityTemplate.BuildType == EBuildingType.TarTrap
                || tempBuilding.FacilityTemplate.BuildType == EBuildingType.Guillotine
                || tempBuilding.FacilityTemplate.BuildType == EBuildingType.CircularSaw)
                at.GetComponent<BattleUnit>().isFreezing = true;

            // Autoballista uses Ice6, Guillotine uses Ice7, and every other building gets Ice3,
            // Ice4 or Ice5. Each effect is parented to the unit, placed at the building's
            // RootPoint and added to needDestoryObj.
            if (tempBuilding.FacilityTemplate.BuildType == EBuildingType.Autoballista)
            {
                GameObject effect = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice6");
                effect.transform.parent = at.transform;
                effect.transform.position = tempBuilding.GameObject.transform.FindChild("RootPoint").position;
                needDestoryObj.Add(effect);
            }
            else if (tempBuilding.FacilityTemplate.BuildType == EBuildingType.Guillotine)
            {
                GameObject effect = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice7");
                effect.transform.parent = at.transform;
                effect.transform.position = tempBuilding.GameObject.transform.FindChild("RootPoint").position;
                needDestoryObj.Add(effect);
            }
            else
            {
                GameObject effect = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice" + UnityEngine.Random.Range(3, 6));
                effect.transform.parent = at.transform;
                effect.transform.position = tempBuilding.GameObject.transform.FindChild("RootPoint").position;
                needDestoryObj.Add(effect);
            }
        }
        // For monsters the stop is recorded before movement is switched off, and the animation is
        // halted. The Ice1 or Ice2 effect is placed at StandPoint and stored both in
        // MagicLifeTime.MonsterEffect and in needDestoryObj.
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            if (at.GetComponent<AIAgent>() != null)
            {
                at.GetComponent<AIAgent>().enabled = false;
                GameApp.BattleSystem.Recorder.Record_StopMove(at.GetComponent<MovementAgent>());
            }
            if (at.GetComponent<MovementAgent>() != null)
                at.GetComponent<MovementAgent>().enabled = false;
            at.GetComponent<Animation>().Stop();
            GameObject effect = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice" + UnityEngine.Random.Range(1, 3));
            effect.transform.parent = at.transform;
            effect.transform.position = at.transform.FindChild("StandPoint").position;
            at.GetComponent<MagicLifeTime>().MonsterEffect.Add(effect);
            needDestoryObj.Add(effect);
        }
    }
}
