/*
 * Runs a building that calls up defenders. On Start it schedules ShowHero, which spawns the
 * defense hero stationed on a hero throne at the building's row and column and scales it by star,
 * defence buffs, spirit and challenge mode. DoUpdate refreshes targets on the same floor. The
 * first time any target is held, it calls Alert once, which spawns the monster counts returned by
 * the sentry room at the same position. The shared CommonSettings.MonsterPosz is raised as heroes
 * spawn, and each creation is recorded outside replays.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

  public class StaticAlertorAI : AIAgent
  {
      /// <summary>
      /// Lowered by a fixed 0.02 per call and reset to 0.1, so targets are refreshed about every
      /// fifth call.
      /// </summary>
      private float time;
      public bool DoOnce;
      public BattleUnit battleUnit;
      public override void DoUpdate(float elapse)
      {
          time -= 0.02f;
          if (time <= 0)
          {
              // Targets are dropped when dead, on another floor, on a stair or lost. New ones must
              // also not already be held and must have a column of at least 0.
              ReduceAttackTargets(target => (target == null || target.Health <= 0 || !IsOnTheSameFloor(target) || target.movementAgent.IsOnStair || target.battleUnit.isLostTarget));
              if (AttackTargets.Count < TargetCount)
                  ReplenishAttackTargets(target => (target != null && target.Health > 0 && !IsMyTarget(target) &&
                                                    IsOnTheSameFloor(target) && TargetPosC(target) >= 0 && !target.GetComponent<BattleUnit>().isLostTarget));
              time = 0.1f;
          }


          CumulateSpeedTime();
          // Unlike the attackers, there is no TestSpeedTime or AttackCount gate: the alert fires
          // on the first call that has a target, and DoOnce keeps it to one.
          if (AttackTargets.Count > 0 && DoOnce == false)
          {
              Alert();

              AttackTimes--;

              ClearSpeedTime();

              DoOnce = true;

          }

      }

      public void Start()
      {
          battleUnit = GetComponent<BattleUnit>();
          DoOnce = false;
          
          StartCoroutine(ShowHero());
      }

      /// <summary>
      /// Re-enabling the agent also turns its Animation back on if it was off.
      /// </summary>
      private void OnEnable()
      {
          if (!GetComponent<Animation>().enabled)
          {
              GetComponent<Animation>().enabled = true;
          }
      }

      private void Alert()
      {
          BattleUnit bu = battleUnit;
          // Only a building unit alerts, and only the first sentry room at its row and column
          // answers; the break ends the search there.
          if (bu.Type == BattleUnitType.Building)
          {
              int row = bu.PosR;
              int col = bu.PosC;

              for (int i = 0; i < GameApp.GameWorld.CurrentTown.SentryRooms.Count; ++i)
              {
                  if (row == GameApp.GameWorld.CurrentTown.SentryRooms[i].LocationRows && col == GameApp.GameWorld.CurrentTown.SentryRooms[i].LocationColumns)
                  {
                      Dictionary<MonsterTemplate, int> dictionary = GameApp.GameWorld.CurrentTown.SentryRooms[i].BattleDefenseStart();
                      // Each key is a monster template and its value is how many to spawn; zero or
                      // negative counts are skipped.
                      if (dictionary != null && dictionary.Count > 0)
                      {
                          foreach (MonsterTemplate item in dictionary.Keys)
                          {
                              int count = dictionary[item];
                              if (count <= 0)
                              {
                                  continue;
                              }
                              TechTemplate techTemplate = null;
                              bool isTech = false;
                              bool isBig = false;
                              // A defense tech for the monster type marks spawns as tech and
                              // possibly big. A free-count tech raises the count by Percent,
                              // rounded up: 5 with 30 percent gives CeilToInt(6.5) = 7.
                              if (BufferManager.GetInstance().DefenseMonsterTechDic.TryGetValue(item.MonsterType, out techTemplate))
                              {
                                  isTech = true;
                                  isBig = Tech.IsBiggerTech(techTemplate.TechType);
                                  if (Tech.IsFreeCountTech(techTemplate.TechType))
                                  {
                                      count = UnityEngine.Mathf.CeilToInt(count * (1f + techTemplate.Percent / 100f));
                                  }
                              }
                              while (count > 0)
                              {
                                  // Heroes raise the shared MonsterPosz before and after creation,
                                  // so each hero gets its own depth step.
                                  if (item.IsItHero)
                                  {
                                      CommonSettings.MonsterPosz += 1.0f;
                                  }
                                  // A big spawn uses up two of the count while at least two
                                  // remain. Once fewer remain, isBig turns false for the rest of
                                  // this template, so five with a big tech gives big, big, then
                                  // one normal monster.
                                  if (isBig)
                                  {
                                      if (count - 2 >= 0)
                                      {
                                          isBig = true;
                                          count -= 2;
                                      }
                                      else
                                      {
                                          isBig = false;
                                          count--;
                                      }
                                  }
                                  else
                                  {
                                      isBig = false;
                                      count--;
                                  }
                                  int faceId=GameApp.GameWorld.CurrentTown.SentryRooms[i].FacilityId;
                                  Monster monster = Monster.Create(item, BattleUnitSide.None, CommonSettings.MonsterPosz, row, col, faceId, 0, null, false, true, isBig, isTech);
                                  if (item.IsItHero)
                                  {
                                      CommonSettings.MonsterPosz += 1.0f;
                                  }
                                  // Spreads spawns along x by a random 0 to 5 units.
                                  monster.transform.position = new Vector3(monster.transform.position.x + Random.Range(0f, 5f), monster.transform.position.y, monster.transform.position.z);
                                  monster.AIAgentComp.enabled = true;
                                  // Recorded only with a Settlement and outside replays.
                                  if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                                  {
                                      GameApp.BattleSystem.Recorder.Record_CreateMonster(monster, 0, 0, 0, 100);
                                  }
                              }
                          }
                      }
                      break;
                  }
              }
          }

      }



      /// <summary>
      /// Yielding WaitForSeconds(0) resumes the spawn on a later frame, after Start has returned.
      /// Only a throne with a defense hero at this building's row and column spawns, and IsSendHero
      /// stops any further spawn by this agent.
      /// </summary>
      public IEnumerator ShowHero()
      {
          yield return new WaitForSeconds(0);
          BattleUnit bu = battleUnit;
          int row = bu.PosR;
          int col = bu.PosC;
          for (int i = 0; i < GameApp.GameWorld.CurrentTown.HeroThrones.Count; ++i)
          {
              if ( GameApp.GameWorld.CurrentTown.HeroThrones[i].GetDefenseHero() != null&& IsSendHero==false)
              {
                  HeroThrone t = GameApp.GameWorld.CurrentTown.HeroThrones[i];
                  
                  if (row == t.LocationRows && col == t.LocationColumns)
                  {
                      // Raised by 2 before and again after creation, giving the hero its own depth
                      // step.
                      CommonSettings.MonsterPosz+=2.0f;
                      int FaceId = t.FacilityId;
                      // Created from the stationed hero's template with its star; the spirit
                      // argument is true when SpiritStartTime is above 0.
                      Monster monster_ = Monster.Create(t.mStationHero.mMonsterTemplate.TemplateID,BattleUnitSide.None, 
                          CommonSettings.MonsterPosz, row, col, FaceId,
                          GameApp.GameWorld.CurrentTown.HeroThrones[i].GetDefenseHero().mStar,
                          null, (t.GetDefenseHero().SpiritStartTime>0),false, false, true);
                      CommonSettings.MonsterPosz += 2;
                      // Star scaling multiplies health max and physical damage by 1 + AddFactor_f
                      // × star, so a factor of 0.1 and star 3 give 1.3 times.
                      monster_.GetComponent<AttackTarget>().HealthMax = (1 + CommonSettings.HeroStarConfig.AddFactor_f * GameApp.GameWorld.CurrentTown.HeroThrones[i].GetDefenseHero().mStar) * monster_.GetComponent<AttackTarget>().HealthMax;
                      monster_.GetComponent<AttackCaster>().PhysicalDamage = (1 + CommonSettings.HeroStarConfig.AddFactor_f * GameApp.GameWorld.CurrentTown.HeroThrones[i].GetDefenseHero().mStar) * monster_.GetComponent<AttackCaster>().PhysicalDamage;
                      // The defence buffs below are applied between InitBuffPercent and
                      // AddBuffPercent, each called once per spawned hero.
                      BufferManager.GetInstance().InitBuffPercent();
                      foreach (EHeroType key in BufferManager.GetInstance().DefenceBuffDic.Keys)
                      {
                          if (BufferManager.GetInstance().DefenceBuffDic[key]!=null)
                          {
                              for (int j = 0; j < BufferManager.GetInstance().DefenceBuffDic[key].Count; j++)
                              {
                                  // Each defence buff's first target name is looked up as a Lua
                                  // table, whose Hero entry lists monster type ids separated by
                                  // commas. A first entry of all or 0 means any type. With 3,5 the
                                  // buff applies only to a hero whose MonsterType casts to 3 or 5.
                                  string mtarget = BufferManager.GetInstance().DefenceBuffDic[key][j].Targets[0];
                                  if (mtarget != null)
                                  {
                                      XTable mtable = XDataExchange.Lua.GetTable(mtarget);

                                      if (mtable.Contains("Hero"))
                                      {
                                          string MonsterType = mtable.String("Hero");
                                          string[] types = MonsterType.Split(',');
                                          if (types[0] == "all" || types[0] == "0")
                                          {
                                              BufferManager.GetInstance().AddAttritubte(monster_.gameObject, BufferManager.GetInstance().DefenceBuffDic[key][j] , false);
                                          }
                                          else
                                          {
                                              for (int f = 0; f < types.Length; f++)
                                              {
                                                  if ((int)monster_.Template.MonsterType == int.Parse(types[f]))
                                                  {
                                                      BufferManager.GetInstance().AddAttritubte(monster_.gameObject, BufferManager.GetInstance().DefenceBuffDic[key][j], false);
                                                  }
                                              }
                                          }
                                      }
                                      
                                  }
                              }
                          }                          
                         
                      }
                      BufferManager.GetInstance().AddBuffPercent(false);
                      if (monster_.Template.IsItHero)
                      {
                          // Health starts at the stationed hero's saved fraction mHpLife of the
                          // already scaled HealthMax: 1000 and 0.6 give 600.
                          monster_.GetComponent<AttackTarget>().HealthPercent = t.mStationHero.mHpLife;
                          monster_.GetComponent<AttackTarget>().Health=monster_.GetComponent<AttackTarget>().HealthMax * t.mStationHero.mHpLife;
                          BufferManager.GetInstance().ResumeHelth(monster_);
                          BufferManager.GetInstance().NextHitDamageAdd(monster_);
                          if (monster_.Template.SkillTemplate != null)
                          {
                              monster_.GetComponent<AttackTarget>().SetHeroEnergy(monster_.Template.SkillTemplate.InitCDRatio);
                          }
                          Hero mhero = GameApp.GameWorld.CurrentTown.HeroThrones[i].GetDefenseHero();
                          if (mhero.GetSpiritTimeLeft() > 0)
                          {
                              // Active spirit time multiplies health, health max and physical
                              // damage by the spirit factors.
                              monster_.GetComponent<AttackTarget>().Health *= CommonSettings.SpiritEffects.f_Hp;
                              monster_.GetComponent<AttackTarget>().HealthMax *= CommonSettings.SpiritEffects.f_Hp;
                              monster_.GetComponent<AttackCaster>().PhysicalDamage *= CommonSettings.SpiritEffects.f_Damage;
                          }
                          // The ChallengeHeroSam battle template stores increases as fractions
                          // added to 1, so a HealthPercent of 0.2 makes health and its max 1.2
                          // times.
                          if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam)
                          {
                              float hp = 1f + GameApp.ActivitiesSystem.SamHeroTreasure.GetBattleTemplate().HealthPercent;
                              float pdamage = 1f + GameApp.ActivitiesSystem.SamHeroTreasure.GetBattleTemplate().PDamagePercent;
                              float mdamage = 1f + GameApp.ActivitiesSystem.SamHeroTreasure.GetBattleTemplate().MDamagePercent;
                              monster_.GetComponent<AttackTarget>().Health=monster_.GetComponent<AttackTarget>().Health * hp;
                              monster_.GetComponent<AttackTarget>().HealthMax=monster_.GetComponent<AttackTarget>().HealthMax * hp;
                              monster_.GetComponent<AttackCaster>().PhysicalDamage=monster_.GetComponent<AttackCaster>().PhysicalDamage * pdamage;
                              monster_.GetComponent<AttackCaster>().MagicalDamage=monster_.GetComponent<AttackCaster>().MagicalDamage * mdamage;
                          }
                      }
                      monster_.AIAgentComp.enabled = true;
                      // Recorded outside replays with the spirit flag as 1 or 0, the hero's star,
                      // and mHpLife as a whole percent, so 0.6 becomes 60.
                      if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                      {
                          int sprite;
                          Hero Mhero = GameApp.GameWorld.CurrentTown.HeroThrones[i].GetDefenseHero();
                          if (Mhero.GetSpiritTimeLeft() > 0)
                          {
                              sprite = 1;
                          }
                          else
                          {
                              sprite = 0;
                          }
                          GameApp.BattleSystem.Recorder.Record_CreateMonster(monster_, 0,sprite , GameApp.GameWorld.CurrentTown.HeroThrones[i].GetDefenseHero().mStar,(int)(Mhero.mHpLife * 100f));
                      }
                      IsSendHero = true;
                  }
              }
          }
      }

  }
