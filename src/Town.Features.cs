/*
 * Town features outside core building: the VIP model and its active timer, magic bean,
 * black-market trader and dragon lair setup, building and monster tech records, tracking of viewed
 * techs, new-building notices and unit visibility. Building techs are keyed by facility id and
 * monster techs by monster type. LoadTech fills both maps from the town message, and the upgrade,
 * finish, view and template methods then look them up, logging an error or returning null on a
 * missing key. Viewed-tech ids and notices are persisted through LocalSaved, and several setup
 * steps act only when mIsControlAnimation is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Town
{
	/// <summary>
	/// Acts only once the palace reaches the VIP opening level. The old model is destroyed first,
	/// so repeated calls never leave two. A new model is made only for a VIP level above 0 outside
	/// a world boss war. The VIP panel is closed during a boss war and reopened otherwise.
	/// </summary>
	public void CreateVIPGameObject()
	{
		if (GameApp.GameWorld.PlayerTown.PalaceLevel >= CommonSettings.VipConfig.OpenPalaceLevel)
		{
			if (this.mVIPGameObject != null)
			{
				UnityEngine.Object.Destroy(this.mVIPGameObject);
			}
			if (this.VIPLevel > 0 && !GameApp.ActivitiesSystem.ChallengeWorldBoss.IsInBossWar)
			{
				// The prefab suffix depends on the remaining active time: 1 when none is left, 2
				// while time remains.
				string name = "Facilities/Vipbuilding/Prefabs/Vipbuilding" + ((this.ActiveTimeLeft <= 0) ? "1" : "2");
				this.mVIPGameObject = GameApp.InstantiatePrefab(name);
				this.mVIPGameObject.name = "Vipbuilding";
				this.mVIPGameObject.layer = LayerMask.NameToLayer("VIP");
				this.mVIPGameObject.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
				GameApp.GameWorld.SetNode(this.mVIPGameObject, EGameWorldNode.Town);
			}
			if (GameApp.ActivitiesSystem.ChallengeWorldBoss.IsInBossWar)
			{
				GameApp.GameGui.CloseUI(EUiPanel.VIPinfo);
			}
			else
			{
				GameApp.GameGui.ReOpen(EUiPanel.VIPinfo);
			}
		}
	}

	/// <summary>
	/// Sets the start time only on first activation. If the end time has already passed, counting
	/// restarts from now, so 600 added after expiry gives now plus 600 rather than stacking on the
	/// old end. The model is then rebuilt.
	/// </summary>
	public void VIPActive(int time)
	{
		if (this.mActiveStartTime == 0)
		{
			this.mActiveStartTime = GameApp.GameSystemTime;
		}
		if (this.mActiveEndTime < GameApp.GameSystemTime)
		{
			this.mActiveEndTime = GameApp.GameSystemTime;
		}
		this.mActiveEndTime += time;
		this.CreateVIPGameObject();
	}

	private void InitMagicBean()
	{
		if (this.CurrentMagicBeanBuilding == null)
		{
			return;
		}
		// Only a town with animation control registers its bean building with MagicBeanSystem.
		bool isControlAnimation = this.mIsControlAnimation;
		this.CurrentMagicBeanBuilding.CreateBean();
		if (isControlAnimation)
		{
			GameApp.MagicBeanSystem.MagicBeanBuilding = this.CurrentMagicBeanBuilding;
		}
		this.CheckMagicBeanVisible();
	}

	private GameObject CreateBlackMarketGameObject()
	{
		string name = "Facilities/MysteriousTrader/Prefabs/MysteriousTrader";
		GameObject gameObject = GameApp.InstantiatePrefab(name);
		gameObject.name = "BlackMarket";
		gameObject.layer = LayerMask.NameToLayer("BlackMarket");
		GameApp.GameWorld.SetNode(gameObject, EGameWorldNode.Town);
		gameObject.AddComponent<BlackMarketTraderAnim>();
		return gameObject;
	}

	private void InitBlackMarket()
	{
		int palaceLevel = GameApp.GameWorld.PlayerTown.PalaceLevel;
		int viewStartPalaceLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.BlackMarketIcon);
		// The trader is always created, but it is active only when the palace reaches its view
		// level and the town has animation control.
		bool isActive = palaceLevel >= viewStartPalaceLevel && this.mIsControlAnimation;
		this.mBlackMargetGameObject = this.CreateBlackMarketGameObject();
		// CreateBlackMarketGameObject set only the root's layer; this applies the same layer to
		// every child.
		XUtility.SetLayerRecursively(this.mBlackMargetGameObject, "BlackMarket");
		this.mBlackMargetGameObject.SetActive(isActive);
	}

	/// <summary>
	/// Each lair creates its dragon. Dragons are shown only when the current town's palace reaches
	/// the dragon view level and no boss war is running. Hatching lairs also join the upgrade list,
	/// and the dragon panel follows the same visibility.
	/// </summary>
	private void InitDragonLairs()
	{
		if (this.m_dragonLairs == null || this.m_dragonLairs.Count == 0)
		{
			return;
		}
		int viewStartPalaceLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.DragonLair);
		bool showDragons = GameApp.GameWorld.CurrentTown.PalaceLevel >= viewStartPalaceLevel;
		showDragons = (showDragons && !GameApp.ActivitiesSystem.ChallengeWorldBoss.IsInBossWar);
		for (int i = 0; i < this.m_dragonLairs.Count; i++)
		{
			this.m_dragonLairs[i].CreateDragon();
			this.m_dragonLairs[i].ActiveDragon(showDragons);
			if (this.m_dragonLairs[i].IsHatchingNow)
			{
				this.AddUpGradeBuilding(this.m_dragonLairs[i]);
			}
		}
		if (showDragons)
		{
			GameApp.GameGui.OpenUI(EUiPanel.DragonInfo);
		}
		else
		{
			GameApp.GameGui.CloseUI(EUiPanel.DragonInfo);
		}
	}

	/// <summary>
	/// True when the level's reward task is not yet recorded, including when no list exists yet.
	/// </summary>
	public bool GetKakaoFriendRewardTaskState(int level)
	{
		return this.m_invitedTasks == null || !this.m_invitedTasks.Contains(level);
	}

	/// <summary>
	/// Records a level once, creating the list on first use; duplicates are ignored.
	/// </summary>
	public void UpdateKakaoInviteTaskState(int level)
	{
		if (this.m_invitedTasks == null)
		{
			this.m_invitedTasks = new List<long>
			{
				level
			};
		}
		else if (!this.m_invitedTasks.Contains(level))
		{
			this.m_invitedTasks.Add(level);
		}
	}

	/// <summary>
	/// Builds techs in three passes: saved building and troop techs from the profile extension,
	/// then a default MonsterTech for each type in MonsterTypesDic that still lacks one, then a
	/// default BuildingTech for each laid-out building whose type has tech templates and whose id
	/// has none. Dictionary.Add throws on a duplicate key, so both maps must start without these
	/// keys.
	/// </summary>
	public void LoadTech(SprotoType.town.Town info)
	{
		Dictionary<long, SprotoType.town.BuildingTech> buildingTechs = null;
		Dictionary<long, SprotoType.town.TroopTech> troopTechs = null;
		if (info.HasProfile_ext)
		{
			buildingTechs = info.profile_ext.building_techs;
			troopTechs = info.profile_ext.troop_techs;
		}
		if (buildingTechs != null)
		{
			foreach (SprotoType.town.BuildingTech buildingTechData in buildingTechs.Values)
			{
				BuildingTech buildingTech = new BuildingTech();
				buildingTech.InitTech(buildingTechData, this);
				this.mBuildingTechs.Add(buildingTech.mFacilityId, buildingTech);
			}
		}
		if (troopTechs != null)
		{
			foreach (SprotoType.town.TroopTech troopTechData in troopTechs.Values)
			{
				MonsterTech monsterTech = new MonsterTech();
				monsterTech.InitTech(troopTechData, this);
				this.mMonsterTechs.Add(monsterTech.mMonsterType, monsterTech);
			}
		}
		foreach (EMonsterType monsterType in TechTemplate.MonsterTypesDic.Keys)
		{
			if (!this.mMonsterTechs.ContainsKey(monsterType))
			{
				MonsterTech monsterTech2 = new MonsterTech();
				monsterTech2.InitTech(monsterType, this);
				this.mMonsterTechs.Add(monsterType, monsterTech2);
			}
		}
		if (info.HasLayout)
		{
			foreach (KeyValuePair<long, SprotoType.town.BuildingProfile> layoutEntry in info.layout)
			{
				SprotoType.town.BuildingProfile value = layoutEntry.Value;
				// The building type is the layout key modulo 256, so key 517 gives type 5.
				EBuildingType buildingType = (EBuildingType)(layoutEntry.Key % 256L);
				int bid = (int)value.bid;
				if (!this.mBuildingTechs.ContainsKey(bid) && TechTemplate.BuildingTypesDic.ContainsKey(buildingType))
				{
					BuildingTech buildingTech2 = new BuildingTech();
					buildingTech2.InitTech(bid, buildingType, this);
					this.mBuildingTechs.Add(buildingTech2.mFacilityId, buildingTech2);
				}
			}
		}
	}

	/// <summary>
	/// Adds a default BuildingTech for each trap facility whose type has tech templates but whose
	/// id has no tech yet.
	/// </summary>
	private void CheckReloadTech()
	{
		foreach (Facility facility in this.Facilities.Values)
		{
			if (Building.IsTrap(facility.FacilityTemplate.BuildType) && !this.mBuildingTechs.ContainsKey(facility.FacilityId) && TechTemplate.BuildingTypesDic.ContainsKey(facility.FacilityTemplate.BuildType))
			{
				BuildingTech buildingTech = new BuildingTech();
				buildingTech.InitTech(facility.FacilityId, facility.FacilityTemplate.BuildType, this);
				this.mBuildingTechs.Add(buildingTech.mFacilityId, buildingTech);
			}
		}
	}

	/// <summary>
	/// This method and the finish and load-upgrade methods below share one lookup rule: a missing
	/// key logs an error and changes nothing.
	/// </summary>
	public void FinishUpGradeTechBuilding(Building build)
	{
		if (!this.mBuildingTechs.ContainsKey(build.FacilityId))
		{
			Debug.LogError("cant find building tech " + build.FacilityId);
			return;
		}
		Tech tech = this.mBuildingTechs[build.FacilityId];
		tech.FinishUpgrade(false);
	}

	public void FinishUpgradeTechMonster(EMonsterType monsterType, int techType)
	{
		if (!this.mMonsterTechs.ContainsKey(monsterType))
		{
			Debug.LogError("cant find monster tech " + monsterType);
			return;
		}
		Tech tech = this.mMonsterTechs[monsterType];
		tech.FinishUpgrade(false);
	}

	public void LoadUpgradeBuildingTech(int bid, int techType, int startUpgradeTime)
	{
		if (!this.mBuildingTechs.ContainsKey(bid))
		{
			Debug.LogError("cant find building tech " + bid);
			return;
		}
		Tech tech = this.mBuildingTechs[bid];
		tech.LoadUpgradeInfo(techType, startUpgradeTime);
	}

	public void LoadUpgradeMonsterTech(EMonsterType monsterType, int techType, int startUpgradeTime)
	{
		if (!this.mMonsterTechs.ContainsKey(monsterType))
		{
			Debug.LogError("cant find monster tech " + monsterType);
			return;
		}
		Tech tech = this.mMonsterTechs[monsterType];
		tech.LoadUpgradeInfo(techType, startUpgradeTime);
	}

	/// <summary>
	/// The facility is cast to Building, so the id must name a building.
	/// </summary>
	public void ChangeTechView(int bid)
	{
		((global::Building)this.GetFacilityByID(bid)).ChangeTechView();
		GameApp.GameGui.ShowChoiseFacilityRange();
	}

	/// <summary>
	/// Rebuilds all monster objects, not only the given type.
	/// </summary>
	public void ChangeTechView(EMonsterType monsterType)
	{
		this.ResetMonstersObject();
	}

	/// <summary>
	/// Applies the building's skill buff model and removes any earlier tech_level child. For a
	/// non-default tech it attaches a Weapon prefab numbered by the tech level clamped to 1..5, so
	/// level 7 uses Weapon5. The weapon is placed just right of RootPoint, or of the object itself
	/// when RootPoint is absent.
	/// </summary>
	public void ChangeBuildTechView(GameObject go, int bid)
	{
		if (go == null)
		{
			return;
		}
		if (!this.mBuildingTechs.ContainsKey(bid))
		{
			return;
		}
		TechModelBuffShow component = go.GetComponent<TechModelBuffShow>();
		if (component == null)
		{
			return;
		}
		int mTechUsed = this.mBuildingTechs[bid].mTechUsed;
		Tech tech = this.mBuildingTechs[bid];
		component.InitBuildingTechModel(((BuildingTech)tech).GetSkillBuff());
		GameObject gameObject = XUtility.FindGameObjectInChildrenRecursively(go, "tech_level");
		if (gameObject != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		if (!tech.IsUseDefaultTech())
		{
			int weaponLevel = tech.GetTechTemplateUse().Level;
			weaponLevel = Mathf.Clamp(weaponLevel, 1, 5);
			gameObject = GameApp.InstantiatePrefab("Facilities/Weapon/Prefabs", "Weapon" + weaponLevel, false);
			GameObject rootPoint = XUtility.FindGameObjectInChildrenRecursively(go, "RootPoint");
			Transform transform = (rootPoint == null) ? go.transform : rootPoint.transform;
			gameObject.name = "tech_level";
			gameObject.transform.parent = go.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = transform.transform.localPosition + new Vector3(0.1f, 0f, 0f);
		}
	}

	/// <summary>
	/// Applies the monster's tech buff model, or Normal when useNormal is set.
	/// </summary>
	public void ChangeTechView(GameObject go, EMonsterType monsterTyp, bool useNormal = false)
	{
		if (go == null)
		{
			return;
		}
		if (go.GetComponent<TechModelBuffShow>() == null)
		{
			return;
		}
		if (!this.mMonsterTechs.ContainsKey(monsterTyp))
		{
			return;
		}
		MonsterTech monsterTech = this.mMonsterTechs[monsterTyp] as MonsterTech;
		TechModelBuffShow component = go.GetComponent<TechModelBuffShow>();
		MonsterSkillBuff skillType = monsterTech.GetSkillBuff();
		if (useNormal)
		{
			skillType = MonsterSkillBuff.Normal;
		}
		// The sign of the x scale is read before InitMonsterTechModel and multiplied into the x
		// scale afterwards.
		float xSign = Mathf.Sign(go.transform.localScale.x);
		component.InitMonsterTechModel(skillType);
		go.transform.localScale = new Vector3(go.transform.localScale.x * xSign, go.transform.localScale.y, go.transform.localScale.z);
		// Only FerventWizard gets an extra effect: a shield child created once and then reused,
		// shown and played for Witch_Shield and hidden for any other buff.
		if (monsterTyp == EMonsterType.FerventWizard)
		{
			GameObject gameObject = XUtility.FindGameObjectInChildrenRecursively(go, "tech_create_shield");
			if (skillType == MonsterSkillBuff.Witch_Shield)
			{
				if (gameObject == null)
				{
					gameObject = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Shield", false);
					gameObject.name = "tech_create_shield";
					// Keeps the prefab's own scale across reparenting.
					Vector3 localScale = gameObject.transform.localScale;
					gameObject.transform.parent = go.transform;
					gameObject.transform.localScale = localScale;
					gameObject.transform.localPosition = Vector3.zero;
				}
				gameObject.SetActive(true);
				gameObject.GetComponent<Animation>().Play("Shield");
			}
			else if (gameObject != null)
			{
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// This getter and the monster template getter below both return null when no tech exists for
	/// the key.
	/// </summary>
	public TechTemplate GetBuildingTechTemplate(int facilityID)
	{
		if (!this.mBuildingTechs.ContainsKey(facilityID))
		{
			return null;
		}
		return this.mBuildingTechs[facilityID].GetTechTemplateUse();
	}

	public TechTemplate GetMonsterTechTemplate(EMonsterType monsterType)
	{
		if (!this.mMonsterTechs.ContainsKey(monsterType))
		{
			return null;
		}
		return this.mMonsterTechs[monsterType].GetTechTemplateUse();
	}

	public Tech GetMonsterTech(EMonsterType monsterType)
	{
		if (!this.mMonsterTechs.ContainsKey(monsterType))
		{
			return null;
		}
		return this.mMonsterTechs[monsterType];
	}

	/// <summary>
	/// Loads viewed monster and building ids from comma-separated saved strings, only in a town
	/// with animation control. A non-numeric entry makes int.Parse throw.
	/// </summary>
	private void LoadTechTip()
	{
		if (!this.mIsControlAnimation)
		{
			return;
		}
		if (!string.IsNullOrEmpty(LocalSaved.Instance.MonsterTechTip))
		{
			string monsterTechTip = LocalSaved.Instance.MonsterTechTip;
			string[] monsterIds = monsterTechTip.Split(new char[]
			{
				','
			});
			for (int i = 0; i < monsterIds.Length; i++)
			{
				int monsterId = int.Parse(monsterIds[i]);
				this.viewedMonster.Add(monsterId);
			}
		}
		if (!string.IsNullOrEmpty(LocalSaved.Instance.BuildingTechTip))
		{
			string buildingTechTip = LocalSaved.Instance.BuildingTechTip;
			string[] buildingIds = buildingTechTip.Split(new char[]
			{
				','
			});
			for (int j = 0; j < buildingIds.Length; j++)
			{
				int buildingId = int.Parse(buildingIds[j]);
				this.viewedBuilding.Add(buildingId);
			}
		}
	}

	/// <summary>
	/// Writes both lists back as comma-joined ids, so 3, 7 and 9 become "3,7,9", which is the
	/// format LoadTechTip reads. It then saves the file.
	/// </summary>
	private void SaveTechTip()
	{
		if (!this.mIsControlAnimation)
		{
			return;
		}
		string monsterTechTip = string.Empty;
		for (int i = 0; i < this.viewedMonster.Count; i++)
		{
			monsterTechTip += this.viewedMonster[i];
			if (i < this.viewedMonster.Count - 1)
			{
				monsterTechTip += ",";
			}
		}
		LocalSaved.Instance.MonsterTechTip = monsterTechTip;
		string buildingTechTip = string.Empty;
		for (int j = 0; j < this.viewedBuilding.Count; j++)
		{
			buildingTechTip += this.viewedBuilding[j];
			if (j < this.viewedBuilding.Count - 1)
			{
				buildingTechTip += ",";
			}
		}
		LocalSaved.Instance.BuildingTechTip = buildingTechTip;
		LocalSaved.Instance.SavedFile();
	}

	/// <summary>
	/// True only when every monster type with tech templates, apart from the five excluded types,
	/// has been viewed. A set with no such types counts as all viewed.
	/// </summary>
	public bool IsViewAllMonsterTech()
	{
		foreach (int typeValue in Enum.GetValues(typeof(EMonsterType)))
		{
			EMonsterType eMonsterType = (EMonsterType)typeValue;
			if (eMonsterType != EMonsterType.FlyBoom && eMonsterType != EMonsterType.Skeleton && eMonsterType != EMonsterType.Present && eMonsterType != EMonsterType.MokeySummon && eMonsterType != EMonsterType.MokeyKingSummon)
			{
				if (TechTemplate.MonsterTypesDic.ContainsKey(eMonsterType))
				{
					if (!this.IsViewMonsterTech(eMonsterType))
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	public bool IsViewMonsterTech(EMonsterType monsterType)
	{
		return this.viewedMonster.Contains((int)monsterType);
	}

	/// <summary>
	/// This method and ViewBuildTech save only when the id is new.
	/// </summary>
	public void ViewMonsterTech(EMonsterType monsterType)
	{
		if (!this.viewedMonster.Contains((int)monsterType))
		{
			this.viewedMonster.Add((int)monsterType);
			this.SaveTechTip();
		}
	}

	public bool IsViewBuildingTech(EBuildingType buildingType)
	{
		return this.viewedBuilding.Contains((int)buildingType);
	}

	public void ViewBuildTech(EBuildingType buildingType)
	{
		if (!this.viewedBuilding.Contains((int)buildingType))
		{
			this.viewedBuilding.Add((int)buildingType);
			this.SaveTechTip();
		}
	}

	/// <summary>
	/// Refreshes build notices. Opens the level-up panel when the player level has risen past a
	/// saved level above 1. Reruns load-node checks when the palace level differs from the saved
	/// one. Each saved value is then updated, so every change triggers once.
	/// </summary>
	public void LoginPlayerTown()
	{
		this.UpdateBuildNews(this.PalaceLevel);
		if (this.PlayerLevel > LocalSaved.Instance.PlayerLevel && LocalSaved.Instance.PlayerLevel > 1)
		{
			GameApp.GameGui.OpenUI(EUiPanel.UserLevelUP);
			LocalSaved.Instance.PlayerLevel = this.PlayerLevel;
			LocalSaved.Instance.SavedFile();
		}
		if (LocalSaved.Instance.PalaceLevel != this.PalaceLevel)
		{
			GameApp.msInstance.GetNGController().CheckLoadNode();
			GameApp.msInstance.GetNGController().CheckLoadNode(NG.LoadType.PalaceLevel, EBuildingType.Palace, GameApp.GameWorld.PlayerTown.PalaceLevel);
			LocalSaved.Instance.PalaceLevel = this.PalaceLevel;
			LocalSaved.Instance.SavedFile();
		}
	}

	/// <summary>
	/// Counts the remaining build slots per template for this palace level.
	/// </summary>
	public void UpdateBuildNews(int palaceLevel)
	{
		// Counts existing buildings per type, only for facilities whose case is Building.
		Dictionary<EBuildingType, int> builtCounts = new Dictionary<EBuildingType, int>();
		foreach (Facility facility in this.Facilities.Values)
		{
			if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
			{
				if (!builtCounts.ContainsKey(facility.FacilityTemplate.BuildType))
				{
					builtCounts.Add(facility.FacilityTemplate.BuildType, 0);
				}
				Dictionary<EBuildingType, int> dictionary2;
				EBuildingType buildType;
				(dictionary2 = builtCounts)[buildType = facility.FacilityTemplate.BuildType] = dictionary2[buildType] + 1;
			}
		}
		foreach (BuildTemplate template in BuildTemplate.msTemplates.Values)
		{
			// Only templates with BuildCase at most 3 and a BuildingType other than 6 get notices.
			if (template.BuildCase <= 3 && template.BuildingType != 6)
			{
				int maxNumber = template.GetMaxNumber(palaceLevel);
				int builtNumber = 0;
				if (builtCounts.ContainsKey((EBuildingType)template.BuildingType))
				{
					builtNumber = builtCounts[(EBuildingType)template.BuildingType];
				}
				// Free slots are the maximum minus the number built, floored at 0: a maximum of 3
				// with 1 built gives 2. A template with no free slots keeps any earlier entry
				// unchanged.
				int freeSlots = (maxNumber - builtNumber >= 0) ? (maxNumber - builtNumber) : 0;
				if (freeSlots > 0)
				{
					if (!this.mBuildNews.ContainsKey(template))
					{
						this.mBuildNews.Add(template, 0);
					}
					this.mBuildNews[template] = freeSlots;
				}
			}
		}
		// Recomputes NewValue and clears the saved BuildNews string.
		this.CountNews();
		LocalSaved.Instance.BuildNews = string.Empty;
		LocalSaved.Instance.SavedFile();
	}

	/// <summary>
	/// Uses up one notice for the template, removes the entry when the last one is gone, then
	/// recounts.
	/// </summary>
	public void DeleteBuildNews(BuildTemplate template)
	{
		if (this.mBuildNews.ContainsKey(template))
		{
			if (this.mBuildNews[template] > 1)
			{
				Dictionary<BuildTemplate, int> dictionary;
				(dictionary = this.mBuildNews)[template] = dictionary[template] - 1;
			}
			else
			{
				this.mBuildNews.Remove(template);
			}
			this.CountNews();
		}
	}

	/// <summary>
	/// NewValue is the sum of free slots across all templates; entries of 2 and 1 give 3.
	/// </summary>
	private void CountNews()
	{
		int total = 0;
		foreach (int count in this.mBuildNews.Values)
		{
			total += count;
		}
		this.NewValue = total;
	}

	/// <summary>
	/// Returns 0 when there is no alchemy room; the add method below does nothing in that case.
	/// </summary>
	public int GetAlchemyDailyMadeCount(int id)
	{
		if (this.CurrentAlchemyRoom != null)
		{
			return this.CurrentAlchemyRoom.GetAlchemyDailyMadeCount(id);
		}
		return 0;
	}

	public void AddAlchemyDailyMadeCount(int id)
	{
		if (this.CurrentAlchemyRoom != null)
		{
			this.CurrentAlchemyRoom.AddAlchemyDailyMadeCount(id);
		}
	}

	/// <summary>
	/// Showing destroys and rebuilds monsters and workers, then shows barracks monsters and resets
	/// monster objects. Hiding only hides barracks monsters, workers and heroes, without destroying
	/// them.
	/// </summary>
	public void SetMonsterVisible(bool visible)
	{
		if (visible)
		{
			this.DestroyMonster();
			this.DestroyWorker();
			this.InitWorker();
			using (List<Barracks>.Enumerator barracksEnumerator = this.Barracks.GetEnumerator())
			{
				while (barracksEnumerator.MoveNext())
				{
					Barracks barracks = barracksEnumerator.Current;
					barracks.SetMonsterVisible(visible);
				}
			}
			this.ResetMonstersObject();
		}
		else
		{
			using (List<Barracks>.Enumerator barracksEnumerator = this.Barracks.GetEnumerator())
			{
				while (barracksEnumerator.MoveNext())
				{
					Barracks barracks = barracksEnumerator.Current;
					barracks.SetMonsterVisible(visible);
				}
			}
			using (List<WorkerHut>.Enumerator workerHutEnumerator = this.WorkerHuts.GetEnumerator())
			{
				while (workerHutEnumerator.MoveNext())
				{
					WorkerHut workerHut = workerHutEnumerator.Current;
					workerHut.SetWorkerVisible(visible);
				}
			}
			using (List<HeroThrone>.Enumerator heroThroneEnumerator = this.HeroThrones.GetEnumerator())
			{
				while (heroThroneEnumerator.MoveNext())
				{
					HeroThrone heroThrone = heroThroneEnumerator.Current;
					heroThrone.SetHeroVisible(visible);
				}
			}
		}
	}
}
