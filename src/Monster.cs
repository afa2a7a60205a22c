/*
 * Builds and runs monster and hero units in battle. Create instantiates a template's model,
 * attaches BattleUnit, MovementAgent, AttackCaster, AttackTarget and an AI component chosen by
 * name, scales stats by an optional level template, records heroes in static dictionaries keyed by
 * hero type, and adds the unit to Instances. After creation, Update drives a small state machine:
 * the Play methods set mStatus and mStage, and UpdateStand, UpdateVictory and UpdateDeath advance
 * it, using mTime as a countdown in seconds. LateUpdate keeps a hero's level icon over the unit in
 * UI space. DestroyAll and OnDestroy keep the static registry and the icons in step with the
 * scene.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Monster : MonoBehaviour
{
	/// <summary>
	/// Registry of units made by Create; OnDestroy removes each unit and DestroyAll clears it.
	/// </summary>
	public static List<Monster> Instances = new List<Monster>();
	public static List<Monster> MonsterForShow = new List<Monster>();
	//伤害英雄的英雄字典
	public static Dictionary<EHeroType, Monster> AttackHeroDic = new Dictionary<EHeroType, Monster>();
	//防御英雄的英雄字典
	public static Dictionary<EHeroType, Monster> DefenceHeroDic = new Dictionary<EHeroType, Monster>();

	public MonsterTemplate Template;

	/// <summary>
	/// UpdateDeath also uses this as the key into the current town's Facilities.
	/// </summary>
	public int OwnerId; // For graveStone

	public MovementAgent MovementAgentComp;
	public BattleUnit BattleUnitComp;
	public AttackCaster AttackCasterComp;
	public AttackTarget AttackTargetComp;
	public AIAgent AIAgentComp;

	public bool isSummon = false;
	public bool isPropCreat = false;
	public bool isIgnoreBuff = false;
	public bool isIgnoreDamageBuff = false;
	// for SpecificBattle, whether is have hero Sprite or not
	public bool mIsHaveSprite = false;
	/// <summary>
	/// Selects which Update routine runs each frame; None runs none.
	/// </summary>
	public MonsterStatus mStatus;
	/// <summary>
	/// Phase within the current status: Play methods set 1, and each Update routine moves it on.
	/// </summary>
	int mStage;
	/// <summary>
	/// Countdown in seconds that the Update routines decrease by the frame time.
	/// </summary>
	float mTime;
	string mDeathAnim;
	/// <summary>
	/// Read only in death stage 3 to decide whether a gravestone is added at the unit's grid cell.
	/// </summary>
	bool mShowGravestone;
	//清除场上的怪兽
	public bool mHideMonster;
	public bool mIsHeroImm;
	public bool mIsReBorn;// 复活
	//英雄等级外挂
	public GameObject mLevel;
	//动画组件
	Animation animation;

	/// <summary>
	/// Resolves the template by id and delegates to the template overload, which returns null for a
	/// null template.
	/// </summary>
	public static Monster Create(
		int templateId,
		BattleUnitSide side,
		float posZ,
		int row = 0,
		int col = -1,
		int ownerId = 0,
		int star = 0,
		LevelTemplate levleTemplate = null,
		bool isHaveSprite = false,
		bool isStart = true,
		bool isBiggerMonster = false,
		bool isUseTech = true,
		bool isReborn = false)
	{
		MonsterTemplate template = MonsterTemplate.GetTemplate(templateId);
		return Create(template, side, posZ, row, col, ownerId, star, levleTemplate, isHaveSprite, isStart, isBiggerMonster, isUseTech, isReborn);
	}

	/// <summary>
	/// Component setup order matters: BattleUnitComp is assigned before the buff queries, and
	/// AttackTarget and AttackCaster exist before the level scaling and the tech buffs change them.
	/// </summary>
	public static Monster Create(
		MonsterTemplate template,
		BattleUnitSide side,
		float posZ,
		int row = 0,
		int col = -1,
		int ownerId = 0,
		int star = 0,
		LevelTemplate levleTemplate = null,
		bool isHaveSprite = false,
		bool isStart = true,
		bool isBiggerMonster = false,
		bool isUseTech = true,
		bool isReborn = false)
	{
		// The first creation with isStart set starts battle timing; StartTime is taken once, and
		// later creations leave it unchanged. This runs even when template turns out to be null.
		if (!GameApp.BattleSystem.IsStartRecord && isStart)
		{
			GameApp.BattleSystem.IsStartRecord = true;
			Debug.Log("开始计时：" + GameApp.BattleSystem.Recorder.Time);
			GameApp.BattleSystem.StartTime = GameApp.BattleSystem.Recorder.Time;
		}

		if (template == null) return null;

		GameObject monster = GameApp.InstantiatePrefab(template.Model);
		if (monster == null) return null;
		monster.name = "Monster_" + template.TemplateID;
		monster.transform.parent = GameApp.msInstance.transform;

		Monster monsterComp = monster.AddComponent<Monster>();
		monsterComp.Template = template;
		monsterComp.OwnerId = ownerId;
		monsterComp.mIsHeroImm = false;
		monsterComp.mIsReBorn = isReborn;

		BattleUnit battleUnitComp = monster.AddComponent<BattleUnit>();
		battleUnitComp.Type = BattleUnitType.Monster;
		// FlightProperties picks both the battle group here and the move mode below.
		battleUnitComp.Group = template.FlightProperties ? BattleUnitGroup.Flight : BattleUnitGroup.Floor;
		battleUnitComp.Side = side;
		battleUnitComp.TemplateId = template.TemplateID;
		battleUnitComp.SpeciesId = template.ExtendTemplate.Type;
		battleUnitComp.isBiggerMonster = isBiggerMonster;
		battleUnitComp.isUseTech = isUseTech;

		// Bat and Ghost are separate types, so at most one of these two blocks sets the extra miss
		// chance from the side's buffs.
		if (monsterComp.Template.MonsterType == EMonsterType.Bat)
		{
			battleUnitComp.ExtraProblityMis = BufferManager.GetInstance().BatAbilityMis(side);
		}

   	   if (monsterComp.Template.MonsterType == EMonsterType.Ghost)
		{
			battleUnitComp.ExtraProblityMis = BufferManager.GetInstance().GhostAbilityMisUp(side);
		}

		monsterComp.BattleUnitComp = battleUnitComp;


		// Each SideB unit raises the count of attack targets in the battle context.
		if (side == BattleUnitSide.SideB)
		{
			GameApp.BattleSystem.Context.AttackTargetCount++;
		}

		MovementAgent movementAgent = monster.AddComponent<MovementAgent>();
		movementAgent.Mode = (template.FlightProperties ? MovementAgent.MoveMode.Fly : MovementAgent.MoveMode.Walk);
		movementAgent.BaseSpeed = template.Speed;
		monsterComp.MovementAgentComp = movementAgent;

		// Places the unit on grid row and column at depth posZ; col defaults to -1.
		movementAgent.StandAt(row, col, posZ); // stand position

		AttackCaster attackCaster = monster.AddComponent<AttackCaster>();
		attackCaster.PhysicalDamage = template.Damage;
		attackCaster.MagicalDamage = template.MagicDamage;
		attackCaster.DefaultAttackId = template.DefaultAttackId;
		attackCaster.SkillAttackId = 0; // NOT set for test
		monsterComp.AttackCasterComp = attackCaster;


		AttackTarget attackTarget = monster.AddComponent<AttackTarget>();
		attackTarget.Health = template.Health;
		attackTarget.HealthMax = template.Health;
		attackTarget.Weight = template.Weight;
		attackTarget.PhysicalDefense = template.PhysicalDefense;
		attackTarget.MagicalDefense = template.MagicDefense;
		attackTarget.ExperienceValue = template.ExperienceValue;   // 经验
		monsterComp.AttackTargetComp = attackTarget;

		// Level values are fractional increases: HealthMax 1000 with levleTemplate.Health 0.2
		// gives 1000 + 200 = 1200. Health and HealthMax are scaled separately, so their ratio
		// stays as the template set it.
		if (levleTemplate != null)
		{
			attackTarget.HealthMax += (int)(attackTarget.HealthMax * levleTemplate.Health);
			attackTarget.Health += (int)(attackTarget.Health * levleTemplate.Health);

			attackTarget.MagicalDefense += attackTarget.MagicalDefense * levleTemplate.MagicDefense;
			attackTarget.PhysicalDefense += attackTarget.PhysicalDefense * levleTemplate.PhysicalDefense;

			attackCaster.PhysicalDamage += attackCaster.PhysicalDamage * levleTemplate.PhysicalDamage;
			attackCaster.MagicalDamage += attackCaster.MagicalDamage * levleTemplate.MagicDamage;
		}

		// SideB shamans that are not heroes and SideB JungleDrummer heroes get ShamaAttackerAI,
		// other SideB units get MovableAttackerAI, and SideA or Neutral units get FloorRangerAI.
		string aiClassName = ((side == BattleUnitSide.SideB && (monsterComp.Template.MonsterType == EMonsterType.Shaman && !monsterComp.Template.IsItHero)) ||(side == BattleUnitSide.SideB && ( monsterComp.Template.HeroType == EHeroType.JungleDrummer && monsterComp.Template.IsItHero))) ? "ShamaAttackerAI" :
			(side == BattleUnitSide.SideB ? "MovableAttackerAI" : "FloorRangerAI");
		// The as cast leaves aiAgent null if the added component is not an AIAgent, and then none
		// of the AI settings below are applied.
		AIAgent aiAgent = monster.AddComponent(Type.GetType(aiClassName)) as AIAgent;
		if (aiAgent != null)
		{
			aiAgent.AttackTimes = template.NumberOfAttacks;
			aiAgent.AttackCount = template.BulletNumberPerShoot;
			aiAgent.TargetGroup = template.TargetType;
			aiAgent.TargetCount = template.NumberOfTarget;
			aiAgent.AttackRange = template.Range;
			aiAgent.AlertRange = template.WarningArea;
			aiAgent.AttackSpeed = template.Reload;
			aiAgent.CloseRange = 0f; // NOT set for test
			aiAgent.ActionTimeofAttack = template.ActionTimeOfAttack;//设置攻击动画时间
			//设置攻击优先级列表
			aiAgent.AttackFavor = template.AttackFavorList;
			aiAgent.AttackAvers = template.AttackAversList;
			aiAgent.HiddenInBattle = false;
			aiAgent.NeedBeDestroyed = true;
			// The agent starts disabled, so the unit does not act until other code enables it.
			aiAgent.enabled = false;

		}

		monsterComp.AIAgentComp = aiAgent;
		// A hero's model carries no attack class here, so the hero gets its skill class by name.
		if (template.IsItHero) GameApp.BattleSystem.AddHeroAttack(monsterComp);

		//影子
		if (battleUnitComp.Group == BattleUnitGroup.Floor)
		{
			// ShowCharacterShadow looks up a StandPoint child, so floor models are expected to
			// have one.
			monsterComp.ShowCharacterShadow(true);
		}

		// With colour change on, optimisation on and no voluntary quit, eligible units get
		// MonsterColorChange; otherwise eligible units get the ColorMix shader and black colour
		// directly. Setting sharedMaterial.shader changes the material asset shared by every
		// renderer that uses it, while material gives this renderer its own copy.
		if (GameApp.BattleSystem.Context.IsMonsterColorChange && !GameApp.BattleSystem.Context.VoluntarilyQuit && BattleExpand.Instance.IsOptimization)
		{
			//非英雄攻城的怪兽才添加颜色变黑的脚本
			if (template.Type != (int)ECombatantIdentity.MonsterArmy && template.Type != (int)ECombatantIdentity.MonsterHero)
			{
				monsterComp.gameObject.AddComponent<MonsterColorChange>();
			}
		}
		else
		{
			if (monsterComp.transform.GetComponentInChildren<Renderer>() != null)
			{
				Renderer[] renders = monsterComp.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
				for (int i = 0; i < renders.Length; i++)
				{
					//非英雄攻城的怪兽才添加颜色变黑的脚本
					if (template.Type != (int)ECombatantIdentity.MonsterArmy && template.Type != (int)ECombatantIdentity.MonsterHero)
					{
						renders[i].sharedMaterial.shader = UnityEngine.Shader.Find("Castle/ColorMix");
						renders[i].material.SetColor("_Color", new Color(0, 0, 0));
					}
				}
			}
		}

		// Attacking heroes are keyed by hero type, so a later hero of the same type replaces the
		// earlier entry.
		if (monsterComp.Template.IsItHero && side == BattleUnitSide.SideB)
		{
			//把士兵加入相应的英雄的字典中
			if (AttackHeroDic.ContainsKey(monsterComp.Template.HeroType))
			{
				AttackHeroDic[monsterComp.Template.HeroType] = monsterComp;
			}
			else
			{
				AttackHeroDic.Add(monsterComp.Template.HeroType, monsterComp);
			}
		}

		// SideA and Neutral heroes go to the defence dictionary, again one entry per hero type.
		if (monsterComp.Template.IsItHero)
		{
			//把士兵加入相应的英雄的字典中
			if (side == BattleUnitSide.SideA || side == BattleUnitSide.Neutral)
			{
				if (DefenceHeroDic.ContainsKey(monsterComp.Template.HeroType))
				{
					DefenceHeroDic[monsterComp.Template.HeroType] = monsterComp;
				}
				else
				{
					DefenceHeroDic.Add(monsterComp.Template.HeroType, monsterComp);
				}
			}
		}


		//外挂等级
		if (monsterComp.Template.IsItHero)
		{
			// The level icon is cloned from the HeroLevel panel and parented under it; LateUpdate
			// then moves it over the unit each frame.
			HeroLevelController h_Ctrl = (HeroLevelController)GameApp.GameGui.GetUI(EUiPanel.HeroLevel);

			monsterComp.mLevel = GameObject.Instantiate(h_Ctrl.mLevel);
			monsterComp.mLevel.transform.parent = h_Ctrl.gameObject.transform;
			monsterComp.mLevel.transform.localScale = Vector3.one;
			monsterComp.mLevel.SetActive(true);
			monsterComp.mLevel.GetComponent<HeroLevelIcon>().mLevel.text = monsterComp.Template.Level.ToString();
		}

		if (monsterComp.Template.IsItHero)
		{
			// The coma effect is added as a hidden child named Comafx, and the Horror child
			// matching the star count is shown if the model has one.
			GameObject heroComa = GameApp.InstantiatePrefab("Effect/Prefabs/SleepFx/Comafx");
			heroComa.transform.parent = monster.transform;
			heroComa.transform.localPosition = new Vector3(0, 0, -350);
			heroComa.name = "Comafx";
			heroComa.SetActive(false);

			// 英雄生成时恐惧效果
			if (XUtility.FindGameObjectInChildrenRecursively(monster, "Horror" + star) != null)
			{
				XUtility.FindGameObjectInChildrenRecursively(monster, "Horror" + star).gameObject.SetActive(true);
			}
		}

		if (monsterComp.Template.IsItHero)
		{
			// for SpecificBattle
			monsterComp.mIsHaveSprite = isHaveSprite;
		}
		// Only non-hero units using tech get the side's tech buff; the model must carry
		// TechModelBuffShow, since GetComponent's result is used without a check.
		if(monsterComp.Template.IsItHero==false)
			if (isUseTech)
			{
				var monsterSkillTemp = BufferManager.GetInstance().GetMonsterTechTemplate(side, template.MonsterType);
				if (monsterSkillTemp != null)
				{
					MonsterSkillBuff type = (MonsterSkillBuff)monsterSkillTemp.TechType;
					monsterComp.GetComponent<TechModelBuffShow>().InitMonsterTechModel(type);
					BufferManager.GetInstance().AddTechOnMonster(type, monsterComp, monsterSkillTemp);

					//（给法师添加护盾）
					if (monsterComp.Template.MonsterType == EMonsterType.FerventWizard)
					{
						BufferManager.GetInstance().WitchShield(side, monsterComp.Template.MonsterType, attackTarget);
					}
				}
			}


		// The Contains check keeps the registry free of duplicates.
		if (!Instances.Contains(monsterComp)) Instances.Add(monsterComp);
		return monsterComp;
	}

	/// <summary>
	/// Unity defers Destroy to the end of the frame, so OnDestroy's Instances.Remove does not alter
	/// the list during this loop.
	/// </summary>
	public static void DestroyAll()
	{
		foreach (Monster monsterComp in Instances)
		{
			if (monsterComp.mLevel != null)
			{
				GameObject.Destroy(monsterComp.mLevel);
			}
			GameObject.Destroy(monsterComp.gameObject);
		}
		Instances.Clear();

		AttackHeroDic.Clear();
		DefenceHeroDic.Clear();
	}

	/// <summary>
	/// Only in optimisation mode, and only if no Bleed child exists yet; Random.Range(1, 6) on ints
	/// picks 1 to 5, choosing one of five blood effects placed at a random point of the unit's
	/// area.
	/// </summary>
	public void PlayBleedFx()
	{
		if (BattleExpand.Instance.IsOptimization)
		{
			int index = UnityEngine.Random.Range(1, 6);
			//方便手机上同1属性怪兽的运算
			if (null == XUtility.FindGameObjectInChildren(this.gameObject, "Bleed"))
			{
				Vector3 pos = BattleUnitComp.RandomPointInArea;
				pos.z = -360f;
				EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterBlood, "BloodFx/Bleed" + index, pos, this.BattleUnitComp);
			}
		}
	}

	/// <summary>
	/// If no shadow exists, one is created whatever the value of active; heroes get 2x or 1.5x
	/// scale, FlyBoom 0.01x, and WereWolf is shifted 1.5 down. An existing shadow is just shown or
	/// hidden.
	/// </summary>
	public void ShowCharacterShadow(bool active = true)
	{
		GameObject standPoint = XUtility.FindGameObjectInChildren(this.gameObject, "StandPoint");
 
	    GameObject ChaShadow=XUtility.FindGameObjectInChildren(standPoint.gameObject, "Charactershadow");
		if (null == ChaShadow)
		{
			GameObject shadow = GameApp.InstantiatePrefab("Effect/Prefabs/Charactershadow");
			if (shadow != null)
			{
				Vector3 position = this.gameObject.transform.FindChild("StandPoint").transform.position;
				shadow.transform.position = new Vector3(position.x, position.y, -60);
				shadow.transform.parent = this.gameObject.transform;
				if (Template.IsItHero)
				{
					if (Template.HeroType == EHeroType.GhostWarrior || Template.HeroType == EHeroType.Lava || Template.HeroType == EHeroType.Yeti ||Template.HeroType == EHeroType.Mummy)
					{
						shadow.transform.localScale = shadow.transform.localScale * 2f;
					}
					else
					{
						shadow.transform.localScale = shadow.transform.localScale * 1.5f;
					}

					if (Template.HeroType == EHeroType.WereWolf)
					{
						shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x, shadow.transform.localPosition.y - 1.5f, shadow.transform.localPosition.z);
					}
				}
				else if (Template.MonsterType == EMonsterType.FlyBoom)
				{
					shadow.transform.localScale = shadow.transform.localScale * 0.01f;
				}
			
				shadow.name = "Charactershadow";
			}
		}
        else if(active)
        {
			ChaShadow.SetActive(true);
        }
        else
        {
			ChaShadow.SetActive(false);
        }
	}

	/// <summary>
	/// The transfer effect is only shown when the battle context has a Settlement.
	/// </summary>
	public void ShowAppearFx()
	{
		if (GameApp.BattleSystem.Context.Settlement != null)
		{
			GameObject fx = GameApp.InstantiatePrefab("Effect/Prefabs/Transfer1");
			if (fx != null)
			{

				fx.transform.parent = this.gameObject.transform.FindChild("StandPoint").transform;
				fx.transform.localPosition = Vector3.zero;
			}
		}
	}



	// 胜利动作
	public void PlayHappyFx()
	{
		// mTime at 0 makes the next UpdateVictory start the Victory clip at once.
		MovementAgentComp.StopMove();
		mStatus = MonsterStatus.Happy;
		mStage = 1;
		mTime = 0f;
	}


	public void StopHappyFx()
	{
		MovementAgentComp.StopMove();

		mStatus = MonsterStatus.None;
		mStage = 0;
	}

	public void PlayWanderFx()
	{

	}

	/// <summary>
	/// The early return keeps repeated calls from restarting the Stand sequence.
	/// </summary>
	public void PlayStand()
	{
		if (mStatus == MonsterStatus.Stand) return;
		MovementAgentComp.StopMove();
		mStatus = MonsterStatus.Stand;
		mStage = 1;
		mTime = 0f;
	}

	public void StopWanderFx()
	{
		MovementAgentComp.StopMove();
		mStatus = MonsterStatus.None;
		mStage = 0;
	}

	//死亡动作
	public void PlayDeathFx(string deathAnim, bool showGravestone)
	{
		// Falls back to Death1 when the model has no clip named deathAnim.
		mStatus = MonsterStatus.Death;

		mDeathAnim = animation[deathAnim] != null ? deathAnim : "Death1";
		mShowGravestone = false;

		mStage = 1;
		mTime = 0f;

		// Make health to 0, because units who is ready to death but not attacked yet
		if (AttackTargetComp.Health > 0)
		{
			AttackTargetComp.Health = 0;
		}
	}

	//睡眠
	public void PlaySleep()
	{
	}

	//播放死亡声音实践
	public void PlayDeathSound(string deathAnim)
	{
		// The sound key is the template's NameKey, an underscore and the clip name, so Death1
		// gives NameKey_Death1.
		deathAnim = this.Template.ExtendTemplate.NameKey + "_" + deathAnim;
		GameApp.PlaySound(deathAnim);
	}

	void Awake()
	{
	}

	void Start()
	{
		mHideMonster = false;
		animation = GetComponent<Animation>();
	}

	// Update is called once per frame
	void Update()
	{
		// While paused, animation is stopped and no state advances; otherwise the status routine
		// runs, and a model with nothing playing falls back to looping Stand.
		if (!CommonSettings.Pause)
		{
			float elapsed = Time.deltaTime;

			switch (mStatus)
			{
				case MonsterStatus.None:
					break;
				case MonsterStatus.Happy:
					UpdateVictory(elapsed);
					break;
				case MonsterStatus.Death:
					UpdateDeath(elapsed);
					break;
				case MonsterStatus.Stand:
					UpdateStand(elapsed);
					break;

				default:
					break;
			}

			if (mHideMonster)
			{
				// The flag is reset right after, so each request starts the coroutine once.
				StartCoroutine(HideMonster());
				mHideMonster = false;
			}

			if (!animation.isPlaying)
			{
				animation.CrossFade("Stand");
				animation.wrapMode = WrapMode.Loop;
			}
		}
		else
		{
			GetComponent<Animation>().Stop();
		}
	}

	public void LateUpdate()
	{
		// The icon is shown and tracked unless the PveMenu, GuildBattleMenu or HeroSummon panel is
		// open, in which case it is hidden.
		if (mLevel != null && !GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu) && !GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleMenu) && !GameApp.GameGui.IsOpenUi(EUiPanel.HeroSummon))
		{
			if (!mLevel.activeSelf)
			{
				mLevel.SetActive(true);
			}
			Vector3 v = WorldToUI(gameObject.transform.position);
			mLevel.transform.position = new Vector3(v.x, v.y, v.z);
		}
		else if (mLevel != null && mLevel.activeSelf)
		{
			mLevel.SetActive(false);
		}
	}


	/// <summary>
	/// Projects a world point to the screen through the battle camera, then back into world space
	/// through the UI camera.
	/// </summary>
	public Vector3 WorldToUI(Vector3 point)
	{
		Vector3 v = CameraControl.Instance.gameObject.GetComponent<Camera>().WorldToScreenPoint(point);
		Vector3 UiPos = GameGui.GameUICamera.ScreenToWorldPoint(v);
		return UiPos;
	}


	//站立
	public void UpdateStand(float elapsed)
	{
		string defaultAct = "Stand";
		// mTime starts at 0 from PlayStand, so the first frame restarts Stand once; stage 2 then
		// lets the loop play on.
		mTime -= Time.deltaTime;
		if (mTime <= 0f && mStage == 1)
		{
			animation.Stop();
			animation.CrossFade(defaultAct);
			animation.wrapMode = WrapMode.Loop;
			mStage = 2;
		}
	}

	/// <summary>
	/// Alternates between stage 1 and 2 every 3 to 5 seconds, cross-fading to the looping Victory
	/// clip each time.
	/// </summary>
	public void UpdateVictory(float elapsed)
	{
		string defaultAct = "Victory";
		mTime -= Time.deltaTime;

		if (mTime <= 0f)
		{
			if (mStage == 1)
			{
				animation.CrossFade(defaultAct);
				animation.wrapMode = WrapMode.Loop;
				mStage = 2;
				mTime = UnityEngine.Random.Range(3f, 5f);
			}

			else if (mStage == 2)
			{
				animation.CrossFade(defaultAct);
				animation.wrapMode = WrapMode.Loop;
				mStage = 1;
				mTime = UnityEngine.Random.Range(3f, 5f);
			}

		}

	}



	/// <summary>
	/// Stage 1 plays the death sound and clip, stage 2 waits out the fade time, and stage 3
	/// optionally adds a gravestone, then deactivates the unit and destroys its icon. Deactivation
	/// stops Update, so stage 3 runs once.
	/// </summary>
	public void UpdateDeath(float elapsed)
	{
		Facility town = null;
		if (GameApp.GameWorld.CurrentTown.Facilities.ContainsKey(this.OwnerId))
		{
			town = GameApp.GameWorld.CurrentTown.Facilities[this.OwnerId];
		}



		if (mStage == 1)
		{
			string sr = this.Template.Model;

			// The sound name comes from the model path's second segment: a model path A/B with
			// Death1 plays B_Death1, and a path with no slash plays nothing.
			string[] s = sr.Split('/');
			if (s.Length >= 2)
			{
				string modelName = s[1];
				GameApp.PlaySound(modelName + "_" + mDeathAnim);
			}

			// ClampForever holds the last frame of the death clip instead of looping it.
			animation.wrapMode = WrapMode.ClampForever;
			animation.CrossFade(mDeathAnim);

			mStage = 2;
			// NGAttack battles hold the death pose for 2 seconds instead of DeathFadeTime.
			mTime = CommonSettings.DeathFadeTime;
			//混乱战场里死亡时间时间会长
			if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NGAttack)
			{
				mTime = 2f;
			}
		}

		else if (mStage == 2)
		{
			mTime -= Time.deltaTime;
			if (mTime < 0f)
			{
				mStage = 3;
				mTime = 0f;
			}
		}

		else if (mStage == 3)
		{
			if (mShowGravestone)
			{
				int row = this.BattleUnitComp.PosR;
				int col = this.BattleUnitComp.PosC;
				Vector3 pos = this.BattleUnitComp.StandPoint.transform.position;
				GameApp.GameWorld.CurrentTown.AddGraveStone(row, col, pos);
			}
			//勾叉浏览报错，不能在player中调用SetActive(false)
			gameObject.SetActive(false);
			if (mLevel != null)
			{
				GameObject.Destroy(mLevel);

			}
		}
	}
	/// <summary>
	/// Waits 3 to 5 seconds, then hides the unit's direct children while the root object stays
	/// active, and destroys the level icon.
	/// </summary>
	public IEnumerator HideMonster()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 5f));
		foreach (Transform m in this.transform)
		{
			m.gameObject.SetActive(false);
		}
		if (mLevel != null)
		{
			GameObject.Destroy(mLevel);

		}
	}

	/// <summary>
	/// Removes the unit from the registry and destroys its level icon, which lives under the UI
	/// panel and not under this object.
	/// </summary>
	void OnDestroy()
	{
		Instances.Remove(this);
		if (mLevel != null)
		{
			GameObject.Destroy(mLevel);
		}
	}


}
