/*
 * Runs one dragon breath strike across a single row of the current town's room grid. Init places
 * the dragon and starts a chain of coroutines: DragonInStage shows the side effect and starts the
 * flight, DragonAttackStage sweeps the row one column per EachRoomFlyTime and hits targets in each
 * room and its two neighbours, and DragonOutStage tweens the dragon away and ends in DisAppear.
 * Damage comes from semicolon-separated template strings, is scaled by mSatiety and goes through
 * CastDamage, which handles extra health, clamping, recording, statistics and death.
 * DoOnceDamageDic is shared across the sweep so each target is judged once, and Update both moves
 * the dragon and diverts to the exit stage when the player quits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects Animation and DragonEffect components on the same object; DragonColorChange is added by
/// Init.
/// </summary>
public class DragonAttack : MonoBehaviour
{
	private void Start()
	{
	}

	/// <summary>
	/// A voluntary quit is handled only once, guarded by DoOnce: the stage coroutines are cancelled
	/// so no further columns are hit, and the exit stage starts at once. While StarFly is set, x
	/// moves toward EndPosition.x at one room width (10 units) per EachRoomFlyTime, so with 0.3 s
	/// that is about 33.3 units per second, keeping the body in step with the column sweep.
	/// </summary>
	private void Update()
	{
		if (GameApp.BattleSystem.Context.VoluntarilyQuit && !this.DoOnce)
		{
			if (this.ClickEffect != null)
			{
				UnityEngine.Object.Destroy(this.ClickEffect);
			}
			// StopAllCoroutines must run before DragonOutStage is started, or it would cancel that
			// new coroutine too.
			base.StopAllCoroutines();
			this.DoOnce = true;
			base.StartCoroutine(this.DragonOutStage());
		}
		if (this.StarFly)
		{
			if (base.transform.position.x < this.EndPosition.x)
			{
				base.transform.position += new Vector3(10f / this.EachRoomFlyTime * Time.deltaTime, 0f, 0f);
			}
			else
			{
				base.transform.position -= new Vector3(10f / this.EachRoomFlyTime * Time.deltaTime, 0f, 0f);
			}
		}
	}

	/// <summary>
	/// Pos and IsBuildingCreat must be set before this runs, because it resolves SelectRoom from
	/// Pos and picks the flight direction; Side, Template, mType and mSatiety are read later by the
	/// coroutines.
	/// </summary>
	public void Init()
	{
		base.gameObject.AddComponent<DragonColorChange>();
		base.gameObject.GetComponent<Animation>().CrossFade("Stand");
		this.SelectRoom = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(this.Pos);
		// The attacking flight goes left to right, and its end lies one column past the last: with
		// 6 columns, EndPosition.x is the start x plus 70.
		if (!this.IsBuildingCreat)
		{
			Vector3 position = base.transform.position;
			this.EndPosition = new Vector3(position.x + (GameApp.GameWorld.CurrentTown.ColumnsNumber + 1) * 10f, position.y, -550f);
		}
		else
		{
			// A building-created flight runs right to left, so the model is mirrored on x and
			// moved to start x plus (columns + 4) * 10, which is +100 with 6 columns, heading
			// toward x 0.
			base.transform.localScale = new Vector3(-base.transform.localScale.x, base.transform.localScale.y, base.transform.localScale.z);
			Vector3 position2 = base.transform.position;
			base.transform.position = new Vector3(position2.x + (GameApp.GameWorld.CurrentTown.ColumnsNumber + 4) * 10f, position2.y, -550f);
			this.EndPosition = new Vector3(0f, position2.y, -350f);
		}
		base.StartCoroutine(this.DragonInStage());
	}

	/// <summary>
	/// Waits 1.5 s in the Stand pose and shows the breath effect on the side that matches Side
	/// (left for SideB). After 0.5 s more it starts the sweep and the movement in Update together.
	/// </summary>
	private IEnumerator DragonInStage()
	{
		yield return new WaitForSeconds(1.5f);
		if (this.Side == BattleUnitSide.SideB)
		{
			this.transform.GetComponent<DragonEffect>().ShowLeftEffect();
		}
		else
		{
			this.transform.GetComponent<DragonEffect>().ShowRightEffect();
		}
		yield return new WaitForSeconds(0.5f);
		base.StartCoroutine(this.DragonAttackStage());
		this.StarFly = true;
		yield break;
	}

	/// <summary>
	/// Sweeps the row of SelectRoom, one column per EachRoomFlyTime. Each template string is split
	/// on ';' into entries whose value is the part after the first ','. Entry 0 is for heroes, 1
	/// for other monsters and 2 for buildings. Each percent value is a share of the target's
	/// HealthMax and is added to the flat amount from the matching damage string. The attacking
	/// flight uses the Breath strings and the building-created flight uses the DefenceBreath
	/// strings.
	/// </summary>
	private IEnumerator DragonAttackStage()
	{
		base.gameObject.GetComponent<Animation>().CrossFade("Attack1");
		base.gameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		// XShake is added to the camera only if missing and is then set up with the shake level 4
		// settings.
		if (ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>() == null)
		{
			ShakeInfo.shakeInfo.CameraObj.AddComponent<XShake>();
		}
		XShake mShake = ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>();
		mShake.TimeLength = ShakeInfo.GetShakeLevelInfo(4).TimeLength;
		mShake.ShakeRange = ShakeInfo.GetShakeLevelInfo(4).ShakeRange;
		mShake.Frequency = ShakeInfo.GetShakeLevelInfo(4).Frequency;
		mShake.Damping = ShakeInfo.GetShakeLevelInfo(4).Damping;
		string[] str = this.Template.BreathDamagePerCent.Split(new char[]
		{
			';'
		});
		string[] str2 = this.Template.BreathDamage.Split(new char[]
		{
			';'
		});
		string[] strDefense = this.Template.DefenceBreathDamagePerCent.Split(new char[]
		{
			';'
		});
		string[] str2Defense = this.Template.DefenceBreathDamage.Split(new char[]
		{
			';'
		});
		float percentDamage = 0f;
		float truthDamage = 0f;
		if (!this.IsBuildingCreat)
		{
			// Visits columns from 0 upward. Each step hits the room plus its SelectLRoom and
			// SelectRRoom neighbours, so one target can appear in up to three consecutive steps.
			for (int i = 0; i < GameApp.GameWorld.CurrentTown.ColumnsNumber; i++)
			{
				Room targetRoom = GameApp.GameWorld.CurrentTown.GetRoomByLocation(this.SelectRoom.Rows, i);
				Room targetRoomL = this.SelectLRoom(targetRoom);
				Room targetRoomR = this.SelectRRoom(targetRoom);
				// The hit effect is placed while inactive and only then enabled, so it starts 8
				// units above the room's position.
				GameObject obj = EffectControl.Instance.CreatNormalEffect("Dragonhit1", false);
				obj.SetActive(false);
				obj.transform.position = new Vector3(targetRoom.Position.x, targetRoom.Position.y + 8f, -550f);
				obj.SetActive(true);
				// Damage is computed only outside replays; in a replay only the hit effects play.
				if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
				{
					List<AttackTarget> selectRoomTargetRoom = this.SelectRoomTargets(targetRoom);
					List<AttackTarget> selectRoomTargetRoomL = this.SelectRoomTargets(targetRoomL);
					List<AttackTarget> selectRoomTargetRoomR = this.SelectRoomTargets(targetRoomR);
					// The merged list can repeat a target, for example at a row edge where a
					// neighbour lookup returns the same room; the DoOnceDamageDic check below
					// keeps it to one hit.
					List<AttackTarget> totalSelectRoomTargetRoom = new List<AttackTarget>();
					for (int k = 0; k < selectRoomTargetRoom.Count; k++)
					{
						totalSelectRoomTargetRoom.Add(selectRoomTargetRoom[k]);
					}
					for (int l = 0; l < selectRoomTargetRoomL.Count; l++)
					{
						totalSelectRoomTargetRoom.Add(selectRoomTargetRoomL[l]);
					}
					for (int n = 0; n < selectRoomTargetRoomR.Count; n++)
					{
						totalSelectRoomTargetRoom.Add(selectRoomTargetRoomR[n]);
					}
					for (int j = 0; j < totalSelectRoomTargetRoom.Count; j++)
					{
						// A target is marked in DoOnceDamageDic whether or not it took damage, so
						// later columns of this sweep never consider it again.
						if (!this.DoOnceDamageDic.ContainsKey(totalSelectRoomTargetRoom[j]))
						{
							if (totalSelectRoomTargetRoom[j] != null)
							{
								if (totalSelectRoomTargetRoom[j].GetComponent<BattleUnit>().Type == BattleUnitType.Building)
								{
									EBuildingType buildtype = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(totalSelectRoomTargetRoom[j].gameObject).FacilityTemplate.BuildType;
									// Gold and meat mines and storages and the alchemy room take
									// damage scaled by the BreathDamage client config, read as a
									// percentage: a config of 50 halves both the percent and the
									// flat part.
									if (buildtype != EBuildingType.GoldMine && buildtype != EBuildingType.MeatMine && buildtype != EBuildingType.GoldStorage && buildtype != EBuildingType.MeatStorage && buildtype != EBuildingType.AlchemyRoom)
									{
										percentDamage = float.Parse(str[2].Split(new char[]
										{
											','
										})[1]) / 100f * totalSelectRoomTargetRoom[j].HealthMax;
										truthDamage = float.Parse(str2[2].Split(new char[]
										{
											','
										})[1]);
									}
									else
									{
										double breathConfig = (double)GameApp.InvokeFunction(EClientConfig_FuncName.BreathDamage.ToString(), new object[0]);
										float breathRate = (float)breathConfig / 100f;
										percentDamage = float.Parse(str[2].Split(new char[]
										{
											','
										})[1]) / 100f * totalSelectRoomTargetRoom[j].HealthMax * breathRate;
										truthDamage = float.Parse(str2[2].Split(new char[]
										{
											','
										})[1]) * breathRate;
									}
								}
								else if (totalSelectRoomTargetRoom[j].GetComponent<Monster>().Template.IsItHero)
								{
									percentDamage = float.Parse(str[0].Split(new char[]
									{
										','
									})[1]) / 100f * totalSelectRoomTargetRoom[j].HealthMax;
									truthDamage = float.Parse(str2[0].Split(new char[]
									{
										','
									})[1]);
								}
								else
								{
									percentDamage = float.Parse(str[1].Split(new char[]
									{
										','
									})[1]) / 100f * totalSelectRoomTargetRoom[j].HealthMax;
									truthDamage = float.Parse(str2[1].Split(new char[]
									{
										','
									})[1]);
								}
								// Only living targets take damage, but dead ones are still marked
								// below.
								if (totalSelectRoomTargetRoom[j].Health > 0f)
								{
									float finalDamageValue = percentDamage + truthDamage;
									// Satiety scales 90% of the damage. For example, 10% of a 2000
									// HealthMax plus 50 flat gives 250, and at mSatiety 50 this
									// becomes 25 + 112.5 = 137.5, cast to 137. At 0 satiety only
									// 10% remains.
									finalDamageValue = finalDamageValue * 0.1f + finalDamageValue * 0.9f * this.mSatiety / 100f;
									this.CastDamage(totalSelectRoomTargetRoom[j], (int)finalDamageValue);
								}
							}
							this.DoOnceDamageDic.Add(totalSelectRoomTargetRoom[j], true);
						}
					}
				}
				yield return new WaitForSeconds(this.EachRoomFlyTime);
			}
		}
		else
		{
			// A building-created flight sweeps from the last column down to 0, matching its
			// right-to-left movement.
			for (int i = GameApp.GameWorld.CurrentTown.ColumnsNumber - 1; i >= 0; i--)
			{
				Room targetRoom2 = GameApp.GameWorld.CurrentTown.GetRoomByLocation(this.SelectRoom.Rows, i);
				Room targetRoomL2 = this.SelectLRoom(targetRoom2);
				Room targetRoomR2 = this.SelectRRoom(targetRoom2);
				GameObject obj2 = EffectControl.Instance.CreatNormalEffect("Dragonhit1", false);
				obj2.SetActive(false);
				obj2.transform.position = new Vector3(targetRoom2.Position.x, targetRoom2.Position.y + 8f, -550f);
				obj2.SetActive(true);
				if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
				{
					List<AttackTarget> selectRoomTargetRoom2 = this.SelectRoomTargets(targetRoom2);
					List<AttackTarget> selectRoomTargetRoomL2 = this.SelectRoomTargets(targetRoomL2);
					List<AttackTarget> selectRoomTargetRoomR2 = this.SelectRoomTargets(targetRoomR2);
					List<AttackTarget> totalSelectRoomTargetRoom2 = new List<AttackTarget>();
					for (int p = 0; p < selectRoomTargetRoom2.Count; p++)
					{
						totalSelectRoomTargetRoom2.Add(selectRoomTargetRoom2[p]);
					}
					for (int q = 0; q < selectRoomTargetRoomL2.Count; q++)
					{
						totalSelectRoomTargetRoom2.Add(selectRoomTargetRoomL2[q]);
					}
					for (int r = 0; r < selectRoomTargetRoomR2.Count; r++)
					{
						totalSelectRoomTargetRoom2.Add(selectRoomTargetRoomR2[r]);
					}
					for (int idx = 0; idx < totalSelectRoomTargetRoom2.Count; idx++)
					{
						if (!this.DoOnceDamageDic.ContainsKey(totalSelectRoomTargetRoom2[idx]))
						{
							if (totalSelectRoomTargetRoom2[idx] != null)
							{
								if (totalSelectRoomTargetRoom2[idx].GetComponent<BattleUnit>().Type == BattleUnitType.Building)
								{
									EBuildingType buildtype2 = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(totalSelectRoomTargetRoom2[idx].gameObject).FacilityTemplate.BuildType;
									// Unlike the attacking branch, only mines and storages get the
									// BreathDamage scaling here; the alchemy room takes the full
									// defence damage.
									if (buildtype2 != EBuildingType.GoldMine && buildtype2 != EBuildingType.MeatMine && buildtype2 != EBuildingType.GoldStorage && buildtype2 != EBuildingType.MeatStorage)
									{
										percentDamage = float.Parse(strDefense[2].Split(new char[]
										{
											','
										})[1]) / 100f * totalSelectRoomTargetRoom2[idx].HealthMax;
										truthDamage = float.Parse(str2Defense[2].Split(new char[]
										{
											','
										})[1]);
									}
									else
									{
										double breathConfig2 = (double)GameApp.InvokeFunction(EClientConfig_FuncName.BreathDamage.ToString(), new object[0]);
										float breathRate2 = (float)breathConfig2 / 100f;
										percentDamage = float.Parse(strDefense[2].Split(new char[]
										{
											','
										})[1]) / 100f * totalSelectRoomTargetRoom2[idx].HealthMax * breathRate2;
										truthDamage = float.Parse(str2Defense[2].Split(new char[]
										{
											','
										})[1]) * breathRate2;
									}
								}
								else if (totalSelectRoomTargetRoom2[idx].GetComponent<Monster>().Template.IsItHero)
								{
									percentDamage = float.Parse(strDefense[0].Split(new char[]
									{
										','
									})[1]) / 100f * totalSelectRoomTargetRoom2[idx].HealthMax;
									truthDamage = float.Parse(str2Defense[0].Split(new char[]
									{
										','
									})[1]);
								}
								else
								{
									percentDamage = float.Parse(strDefense[1].Split(new char[]
									{
										','
									})[1]) / 100f * totalSelectRoomTargetRoom2[idx].HealthMax;
									truthDamage = float.Parse(str2Defense[1].Split(new char[]
									{
										','
									})[1]);
								}
								if (totalSelectRoomTargetRoom2[idx].Health > 0f)
								{
									float finalDamageValue2 = percentDamage + truthDamage;
									finalDamageValue2 = finalDamageValue2 * 0.1f + finalDamageValue2 * 0.9f * this.mSatiety / 100f;
									this.CastDamage(totalSelectRoomTargetRoom2[idx], (int)finalDamageValue2);
								}
							}
							this.DoOnceDamageDic.Add(totalSelectRoomTargetRoom2[idx], true);
						}
					}
				}
				yield return new WaitForSeconds(this.EachRoomFlyTime);
			}
		}
		// Starts after the last column's wait; a voluntary quit reaches DragonOutStage through
		// Update instead.
		base.StartCoroutine(this.DragonOutStage());
		yield break;
	}

	/// <summary>
	/// Hides the side effect, then after 0.2 s switches to the looping Run animation. It tweens
	/// over 6 s to 200 units past EndPosition.x in the flight direction and 30 units higher; the
	/// tween's finish calls DisAppear.
	/// </summary>
	private IEnumerator DragonOutStage()
	{
		if (this.Side == BattleUnitSide.SideB)
		{
			this.transform.GetComponent<DragonEffect>().HideLeftEffect();
		}
		else
		{
			this.transform.GetComponent<DragonEffect>().HideRightEffect();
		}
		yield return new WaitForSeconds(0.2f);
		base.gameObject.GetComponent<Animation>().CrossFade("Run");
		base.gameObject.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		if (this.IsBuildingCreat)
		{
			TweenPosition tweenPosition = TweenPosition.Begin(base.gameObject, 6f, new Vector3(this.EndPosition.x - 200f, base.gameObject.transform.position.y + 30f, -550f));
			tweenPosition.onFinished.Add(new EventDelegate(new EventDelegate.Callback(this.DisAppear)));
		}
		else
		{
			TweenPosition tweenPosition2 = TweenPosition.Begin(base.gameObject, 6f, new Vector3(this.EndPosition.x + 200f, base.gameObject.transform.position.y + 30f, -550f));
			tweenPosition2.onFinished.Add(new EventDelegate(new EventDelegate.Callback(this.DisAppear)));
		}
		yield break;
	}

	/// <summary>
	/// Applies one hit to a target. It returns with no effect when the target has no BattleUnit, is
	/// protected or lost, is already dead, the battle is a replay, or damage is 0. The order
	/// matters: extra health absorbs first, then DamageExtra multiplies, then health is clamped,
	/// recorded and shown. Only after that do the side effects and death handling run, because they
	/// test the updated Health.
	/// </summary>
	public void CastDamage(AttackTarget at, int damage)
	{
		BattleUnit hostBattleUnit = at.GetComponent<BattleUnit>();
		if (hostBattleUnit == null)
		{
			return;
		}
		if (hostBattleUnit.isProtected || hostBattleUnit.isLostTarget)
		{
			return;
		}
		if (at.Health <= 0f)
		{
			return;
		}
		if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Replay)
		{
			return;
		}
		if (damage == 0)
		{
			return;
		}
		// NumberValue is the amount passed to the OnMonsterDamage statistics. It starts as damage
		// times DamageExtra, but if raw damage would overshoot, it becomes the health actually
		// lost: Health 100 and damage 150 give 100. Negative damage that would pass HealthMax
		// gives the room left to heal instead. It is taken before extra health absorbs anything.
		int NumberValue = (int)(damage * hostBattleUnit.DamageExtra);
		if (at.Health - damage > at.HealthMax)
		{
			NumberValue = (int)at.HealthMax - (int)at.Health;
		}
		if (at.Health - damage < 0f)
		{
			NumberValue = (int)at.Health;
		}
		float extraHealthCache = 0f;
		// After this, damage is whatever exceeded the extra health, and never less than zero.
		if (at.ExtraHealth > 0f)
		{
			// For example, ExtraHealth 80 and damage 50 leave 30 extra health and 0 damage, while
			// ExtraHealth 30 and damage 50 give a cache of -20 and damage 20.
			extraHealthCache = at.ExtraHealth - damage;
			damage = Mathf.Max(0, (int)(damage - at.ExtraHealth));
		}
		// With no extra health left, including when there was none to begin with, ExtraHealth is
		// set to zero. A visible tech shield on a monster is then switched to its disappear effect
		// and recorded as hidden.
		if (extraHealthCache > 0f)
		{
			at.ExtraHealth = extraHealthCache;
		}
		else
		{
			at.ExtraHealth = 0f;
			if (hostBattleUnit.Type == BattleUnitType.Monster && hostBattleUnit.isUseTech && hostBattleUnit.GetComponent<ShieldBuff>() != null && hostBattleUnit.GetComponent<ShieldBuff>().EffectShield.activeSelf)
			{
				hostBattleUnit.GetComponent<ShieldBuff>().EffectShield.gameObject.SetActive(false);
				hostBattleUnit.GetComponent<ShieldBuff>().EffectShieldDisAppear.SetActive(true);
				GameApp.BattleSystem.Recorder.Record_ShieldShow(hostBattleUnit.HostAttackTarget, false);
			}
		}
		// DamageExtra multiplies only the damage that got past the extra health.
		damage = (int)(damage * hostBattleUnit.DamageExtra);
		at.Health -= damage;
		// Health is kept within 0 to HealthMax; the upper clamp matters for negative damage.
		if (at.Health > at.HealthMax)
		{
			at.Health = at.HealthMax;
		}
		if (at.Health < 0f)
		{
			at.Health = 0f;
		}
		if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			GameApp.BattleSystem.Recorder.Record_Damage(at, damage);
		}
		if (at.mBloodbar != null)
		{
			// The blood bar shows only for partly damaged targets, and never for the Palace in a
			// world boss battle.
			at.mBloodbar.gameObject.SetActive(at.Health > 0f && at.Health < at.HealthMax);
			at.mBloodbar.UpdateBlood((int)at.Health, (int)at.HealthMax);
			if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss && at.battleUnit.Type == BattleUnitType.Building && at.battleUnit.HostFacility.FacilityTemplate.BuildType == EBuildingType.Palace)
			{
				at.mBloodbar.gameObject.SetActive(false);
			}
		}
		if (hostBattleUnit.Type == BattleUnitType.Monster)
		{
			Monster mMonster = at.GetComponent<Monster>();
			if (mMonster != null && damage > 0)
			{
				mMonster.PlayBleedFx();
			}
		}
		else if (hostBattleUnit.Type == BattleUnitType.Building)
		{
			this.OnBuildingDamage(at);
		}
		// In a world boss battle, a building brought to zero health adds its score before any
		// other death handling.
		if (GameApp.BattleSystem.Context.Settlement != null && hostBattleUnit.Type == BattleUnitType.Building && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss && at.Health <= 0f)
		{
			Facility mFacility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(hostBattleUnit.gameObject);
			Building mBuilding = mFacility as Building;
			if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
			{
				GameApp.BattleSystem.AddWorldBossResource_Score(mFacility);
			}
			// Scatters up to 20 effects at random points in the box between the Palace's
			// LeftTopPoint and RightBottomPoint; prefabs that fail to load are skipped.
			if (GameApp.BattleSystem.Context.Settlement != null && mFacility.FacilityTemplate.BuildType == EBuildingType.Palace && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
			{
				string effectStr = "Screws";
				for (int i = 0; i < 20; i++)
				{
					effectStr += UnityEngine.Random.Range(1, 4);
					GameObject g = GameApp.InstantiatePrefab("Effect/Prefabs/" + effectStr);
					if (g != null)
					{
						float xvalue = UnityEngine.Random.Range(mFacility.GameObject.GetComponent<BattleUnit>().LeftTopPoint.transform.position.x, mFacility.GameObject.GetComponent<BattleUnit>().RightBottomPoint.transform.position.x);
						float yvalue = UnityEngine.Random.Range(mFacility.GameObject.GetComponent<BattleUnit>().LeftTopPoint.transform.position.y, mFacility.GameObject.GetComponent<BattleUnit>().RightBottomPoint.transform.position.y);
						g.transform.position = new Vector3(xvalue, yvalue, g.transform.localPosition.z);
						g.AddComponent<CoinFx>();
					}
				}
			}
			// The Palace is never killed here. It is refilled to HealthMax and recorded, the
			// palace-destroyed event fires, and the method returns before OnMonsterDamage and the
			// death path.
			if (mFacility.FacilityTemplate.BuildType == EBuildingType.Palace)
			{
				// Other buildings are added to the destroyed list once, by the normal kill path below.
				GameApp.BattleSystem.Context.Settlement.AddDestoryBuilding(mBuilding);
				at.Health = at.HealthMax;
				GameApp.BattleSystem.Recorder.Record_ObjHealth(at, (int)at.HealthMax);
				GlobalEvent.DispatchPalaceDestoryed();
				return;
			}
		}
		// Called after health is updated, so its checks see the health left after the hit.
		this.OnMonsterDamage(at, NumberValue);
		if (at.Health <= 0f)
		{
			// AI and movement are switched off first so the dead unit stops acting.
			AIAgent aiAgent = at.GetComponent<AIAgent>();
			if (aiAgent != null)
			{
				aiAgent.enabled = false;
			}
			MovementAgent movementAgent = at.GetComponent<MovementAgent>();
			if (movementAgent != null)
			{
				movementAgent.enabled = false;
			}
			// SideB losses lower AttackTargetCount. An expedition monster that is neither a hero
			// nor prop-created is reported dead to its army entry once, guarded by its instance ID
			// in MonsterDic.
			if (hostBattleUnit.Side == BattleUnitSide.SideB)
			{
				GameApp.BattleSystem.Context.AttackTargetCount--;
				if (hostBattleUnit.Type == BattleUnitType.Monster)
				{
					if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
					{
						int monsterId = hostBattleUnit.GetComponent<Monster>().Template.TemplateID;
						if (!hostBattleUnit.GetComponent<Monster>().Template.IsItHero && GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy.ContainsKey(ECombatUnitType.Monster))
						{
							Dictionary<int, CombatUnit> monsterIdArmy = GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy[ECombatUnitType.Monster];
							if (monsterIdArmy != null && monsterIdArmy.ContainsKey(monsterId) && !hostBattleUnit.GetComponent<Monster>().isPropCreat)
							{
								if (!GameApp.BattleSystem.MonsterDic.ContainsKey(hostBattleUnit.gameObject.GetInstanceID()))
								{
									GameApp.BattleSystem.MonsterDic.Add(hostBattleUnit.gameObject.GetInstanceID(), 1);
									monsterIdArmy[monsterId].Death(hostBattleUnit.gameObject.GetComponent<AttackTarget>().battleUnit);
								}
							}
						}
					}
				}
			}
			// Any unit not on SideA counts as an enemy kill. For monsters with a nonzero OwnerId,
			// that count is undone and a defence loss is recorded instead.
			if (hostBattleUnit.Side != BattleUnitSide.SideA)
			{
				GameApp.BattleSystem.EnemyTargetKilled++;
				if (hostBattleUnit.Type == BattleUnitType.Monster)
				{
					Monster monster = hostBattleUnit.GetComponent<Monster>();
					if (monster.OwnerId != 0)
					{
						GameApp.BattleSystem.EnemyTargetKilled--;
						GameApp.BattleSystem.Context.Settlement.AddDefenseLose(monster.OwnerId, monster.Template.MonsterType, 1);
					}
					if (monster != null)
					{
						monster.PlayDeathFx("Death1", false);
						monster.PlayDeathSound("Death1");
						// Hides Horror1 to Horror5 under the monster and Swirl1 to Swirl7 under
						// this object, where present.
						for (int j = 1; j <= 5; j++)
						{
							if (XUtility.FindGameObjectInChildrenRecursively(monster.gameObject, "Horror" + j) != null)
							{
								XUtility.FindGameObjectInChildrenRecursively(monster.gameObject, "Horror" + j).gameObject.SetActive(false);
							}
						}
						for (int k = 1; k < 8; k++)
						{
							if (XUtility.FindGameObjectInChildrenRecursively(base.gameObject, "Swirl" + k) != null)
							{
								XUtility.FindGameObjectInChildrenRecursively(base.gameObject, "Swirl" + k).gameObject.SetActive(false);
							}
						}
					}
					this.OnMonsterDeath(monster);
				}
				else if (hostBattleUnit.Type == BattleUnitType.Building)
				{
					// On a building's death, door range damage runs first. The building is then
					// destroyed, added to the destroyed list, plays its death sound and is
					// deactivated.
					this.OnBuildingDeath(hostBattleUnit.HostAttackTarget);
					Facility mFacility2 = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(hostBattleUnit.gameObject);
					Building mBuilding2 = mFacility2 as Building;
					if (mBuilding2 != null)
					{
						mBuilding2.Destroy();
						if (GameApp.BattleSystem.Context.Settlement != null)
						{
							if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
							{
								GameApp.BattleSystem.Context.NormalBuildingDestoryNum++;
							}
							GameApp.BattleSystem.Context.Settlement.AddDestoryBuilding(mBuilding2);
						}
						mBuilding2.PlayDeathSound("Death1");
						at.gameObject.SetActive(false);
					}
					// Task points for destroyed buildings are earned only in these battle types.
					if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.CastleIntrude || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeJim || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
					{
						GameApp.TaskSystem.AddPoint(ETaskType.DestroyBuilding, GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mBuilding2.GameObject.gameObject).FacilityTemplate.Type, 1);
						GameApp.TaskSystem.AddPoint(ETaskType.DestroyAnyBuilding, 0, 1);
					}
					GameApp.BattleSystem.Plunder(at);
					// The destroy percent is 1 minus the share of weight still standing:
					// AllWightNum 200 with AliveWightNum 150 gives 0.25. It is capped at 1.
					GameApp.BattleSystem.Context.AliveWightNum -= GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(at.gameObject).FacilityTemplate.DestroyWeight;
					GameApp.BattleSystem.Context.DestoryPercent = 1f - (float)GameApp.BattleSystem.Context.AliveWightNum / GameApp.BattleSystem.Context.AllWightNum;
					if (GameApp.BattleSystem.Context.DestoryPercent > 1f)
					{
						GameApp.BattleSystem.Context.DestoryPercent = 1f;
					}
					GameApp.BattleSystem.EnemyBuildingKilled++;
					// Killing the building whose template matches the town's Palace starts the
					// palace destruction path.
					if (hostBattleUnit.TemplateId == GameApp.GameWorld.CurrentTown.Palace.FacilityTemplate.TemplateID)
					{
						GameApp.BattleSystem.DestoryPalace();
					}
				}
			}
			if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
			{
				GameApp.BattleSystem.Recorder.Record_Death(at, "Death1");
			}
		}
	}

	/// <summary>
	/// Passes the dead monster's side and attack target to BufferManager.ShamanSummonMonster.
	/// </summary>
	private void OnMonsterDeath(Monster monster)
	{
		BufferManager.GetInstance().ShamanSummonMonster(monster.BattleUnitComp.Side, monster.AttackTargetComp);
	}

	/// <summary>
	/// Only doors react on death, by triggering DoorRangeDamage with their facility id.
	/// </summary>
	private void OnBuildingDeath(AttackTarget target)
	{
		EBuildingType buildType = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.BuildType;
		if (buildType == EBuildingType.Door)
		{
			int mFacilityId = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityId;
			BufferManager.GetInstance().DoorRangeDamage(target, mFacilityId);
		}
	}

	/// <summary>
	/// Runs after each applied hit, with NumberValue. Outside replays, a hero reaching zero health
	/// triggers HeroImmortal once, guarded by mIsHeroImm, and any other dead monster triggers
	/// GhostReBorn. The damage is then added to UseDragonDamage under key 1 for every target. SideB
	/// heroes also add to UseHeroDamageTotal by template type, and monsters on other sides add to
	/// the enemy totals and hit counts.
	/// </summary>
	private void OnMonsterDamage(AttackTarget at, int damageValue)
	{
		if (at.battleUnit.Type == BattleUnitType.Monster)
		{
			Monster targetM = at.GetComponent<Monster>();
			if (targetM.Template.IsItHero)
			{
				if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && targetM.GetComponent<AttackTarget>().Health <= 0f && !targetM.mIsHeroImm)
				{
					targetM.mIsHeroImm = true;
					BufferManager.GetInstance().HeroImmortal(targetM);
				}
			}
			else if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay && targetM.GetComponent<AttackTarget>().Health <= 0f)
			{
				BufferManager.GetInstance().GhostReBorn(targetM.BattleUnitComp.Side, targetM.AttackTargetComp);
			}
		}
		if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
		{
			if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
			{
				if (!GameApp.BattleSystem.Context.Settlement.UseDragonDamage.ContainsKey(1))
				{
					GameApp.BattleSystem.Context.Settlement.UseDragonDamage.Add(1, damageValue);
				}
				else
				{
					GameApp.BattleSystem.Context.Settlement.UseDragonDamage[1] += damageValue;
				}
			}
			else
			{
				if (!GameApp.BattleSystem.Context.Settlement.UseDragonDamage.ContainsKey(1))
				{
					GameApp.BattleSystem.Context.Settlement.UseDragonDamage.Add(1, damageValue);
				}
				else
				{
					GameApp.BattleSystem.Context.Settlement.UseDragonDamage[1] += damageValue;
				}
				if (at.GetComponent<Monster>() != null)
				{
					Monster mm = at.GetComponent<Monster>();
					if (mm.GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
					{
						if (mm.Template.IsItHero)
						{
							if (GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal.ContainsKey(mm.Template.Type))
							{
								GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal[mm.Template.Type] += damageValue;
							}
							else
							{
								GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal.Add(mm.Template.Type, damageValue);
							}
						}
					}
					else
					{
						if (GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageTotal1.ContainsKey(mm.Template.Type))
						{
							// An existing entry adds the absolute value, while a new entry stores
							// the value as given.
							GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageTotal1[mm.Template.Type] += Mathf.Abs(damageValue);
						}
						else
						{
							GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageTotal1.Add(mm.Template.Type, damageValue);
						}
						if (GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1.ContainsKey(mm.Template.Type))
						{
							GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1[mm.Template.Type]++;
						}
						else
						{
							GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1.Add(mm.Template.Type, 1);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the building animation to play once: on quit it snaps to Stand, otherwise Hurt is
	/// queued with a 0.4 s cross-fade. A building holding gold or meat spawns one of three coin or
	/// liqueur effects, chosen by Random.Range(1, 4), which gives 1 to 3, placed 5 units below its
	/// head point.
	/// </summary>
	private void OnBuildingDamage(AttackTarget at)
	{
		at.GetComponent<Animation>().wrapMode = WrapMode.Once;
		if (GameApp.BattleSystem.Context.VoluntarilyQuit)
		{
			at.GetComponent<Animation>().Play("Stand");
		}
		else
		{
			at.GetComponent<Animation>().CrossFadeQueued("Hurt", 0.4f, (QueueMode)2);
		}
		if (at.GoldAmount > 0)
		{
			string effectStr = "Goldwine";
			effectStr += UnityEngine.Random.Range(1, 4);
			GameObject g = GameApp.InstantiatePrefab("Effect/Prefabs/" + effectStr);
			if (g != null)
			{
				g.transform.position = at.GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0f, -5f, 0f);
				g.AddComponent<CoinFx>();
			}
		}
		if (at.MeatAmount > 0)
		{
			string effectStr2 = "Liqueur";
			effectStr2 += UnityEngine.Random.Range(1, 4);
			GameObject g2 = GameApp.InstantiatePrefab("Effect/Prefabs/" + effectStr2);
			if (g2 != null)
			{
				g2.transform.position = at.GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0f, -5f, 0f);
				g2.AddComponent<CoinFx>();
			}
		}
	}

	/// <summary>
	/// Returns the enemy targets standing in the room, dropping nulls and same-Side targets. A
	/// monster must sit exactly on the room's row and column. A building matches on its row when
	/// the room's column lies from PosC to PosC + Tile inclusive: PosC 2 and Tile 2 cover columns
	/// 2, 3 and 4.
	/// </summary>
	public List<AttackTarget> SelectRoomTargets(Room room)
	{
		List<AttackTarget> targets = this.SelectAllTargets();
		targets.RemoveAll(delegate(AttackTarget target)
		{
			if (target == null)
			{
				return true;
			}
			if (target.GetComponent<BattleUnit>().Side == this.Side)
			{
				return true;
			}
			if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
			{
				if (room.Rows == target.GetComponent<BattleUnit>().PosR && room.Columns == target.GetComponent<BattleUnit>().PosC)
				{
					return false;
				}
				return true;
			}
			else
			{
				if (room.Rows == target.GetComponent<BattleUnit>().PosR && room.Columns >= target.GetComponent<BattleUnit>().PosC && room.Columns <= target.GetComponent<BattleUnit>().PosC + GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.Tile)
				{
					return false;
				}
				return true;
			}
		});
		return targets;
	}

	/// <summary>
	/// Builds a fresh candidate list on each call. With mType 1 it takes SideA monsters,
	/// non-summoned monsters on the default side and every attackable building; with mType 2 it
	/// takes only SideB monsters. Any other mType gives an empty list.
	/// </summary>
	private List<AttackTarget> SelectAllTargets()
	{
		List<AttackTarget> targets = new List<AttackTarget>();
		foreach (Monster monster in Monster.Instances)
		{
			if (this.mType == 1)
			{
				if (monster.BattleUnitComp.Side == BattleUnitSide.SideA)
				{
					targets.Add(monster.GetComponent<AttackTarget>());
				}
				if (monster.BattleUnitComp.Side == default(BattleUnitSide) && !monster.isSummon)
				{
					targets.Add(monster.GetComponent<AttackTarget>());
				}
			}
			if (this.mType == 2 && monster.BattleUnitComp.Side == BattleUnitSide.SideB)
			{
				targets.Add(monster.GetComponent<AttackTarget>());
			}
		}
		foreach (Building building in GameApp.GameWorld.CurrentTown.Buildings)
		{
			if (this.mType == 1 && building.FacilityTemplate.CanBeAttacked)
			{
				targets.Add(building.GameObject.GetComponent<AttackTarget>());
			}
		}
		return targets;
	}

	/// <summary>
	/// Returns the left neighbour; for columns 0 and 1 it returns the room itself.
	/// </summary>
	public Room SelectLRoom(Room r)
	{
		if (r.Columns > 1)
		{
			return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns - 1);
		}
		return r;
	}

	/// <summary>
	/// Returns the right neighbour, or the room itself in the last column.
	/// </summary>
	public Room SelectRRoom(Room r)
	{
		if (r.Columns < GameApp.GameWorld.CurrentTown.ColumnsNumber - 1)
		{
			return GameApp.GameWorld.CurrentTown.GetRoomByLocation(r.Rows, r.Columns + 1);
		}
		return r;
	}

	/// <summary>
	/// Called when the exit tween finishes; stops any coroutines and destroys the dragon and its
	/// click effect.
	/// </summary>
	public void DisAppear()
	{
		base.StopAllCoroutines();
		if (base.gameObject != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if (this.ClickEffect != null)
		{
			UnityEngine.Object.Destroy(this.ClickEffect);
		}
	}

	/// <summary>
	/// Holds the targets already judged during the sweep, whether damaged or skipped. Keys are
	/// never removed, so each target is hit at most once per dragon.
	/// </summary>
	private Dictionary<AttackTarget, bool> DoOnceDamageDic = new Dictionary<AttackTarget, bool>();

	/// <summary>
	/// Destroyed on quit and in DisAppear.
	/// </summary>
	public GameObject ClickEffect;

	/// <summary>
	/// The dragon's own side: it chooses the left or right effect and excludes same-side targets.
	/// </summary>
	public BattleUnitSide Side;

	/// <summary>
	/// When true, the dragon flies right to left and uses the DefenceBreath strings.
	/// </summary>
	public bool IsBuildingCreat;

	/// <summary>
	/// Resolved from Pos in Init; its row is the one swept.
	/// </summary>
	private Room SelectRoom;

	public ExtendFacilityTemplate Template;

	/// <summary>
	/// World position that Init uses to pick the room.
	/// </summary>
	public Vector2 Pos;

	/// <summary>
	/// The x target for Update's movement and the base for the exit tween.
	/// </summary>
	private Vector3 EndPosition;

	/// <summary>
	/// Limits the quit handling in Update to one run.
	/// </summary>
	private bool DoOnce;

	/// <summary>
	/// Set by DragonInStage and never cleared, so Update keeps moving the dragon until it is
	/// destroyed.
	/// </summary>
	private bool StarFly;

	/// <summary>
	/// Seconds per column; it also sets the flight speed in Update.
	/// </summary>
	private float EachRoomFlyTime = 0.3f;

	/// <summary>
	/// Target filter for SelectAllTargets, either 1 or 2.
	/// </summary>
	public int mType;

	/// <summary>
	/// Satiety on a 0 to 100 scale; it scales 90% of the breath damage.
	/// </summary>
	public float mSatiety;
}
