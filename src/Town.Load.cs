/*
 * Rebuilds a town's client state from server data and keeps its castle layout and timers current.
 * Either LoadTownInfo overload fills profile fields, heroes, a rows-by-columns room grid, one
 * stair slot per row and the Facilities dictionary keyed by facility id. The SprotoType overload
 * also loads worker states, the magic bean building and dragon lairs. Only when isMe is set does
 * either overload write local saves or initialise game-wide systems. Scene objects are built
 * afterwards: CreateTownGameObject builds the castle, door and background, and
 * CreateFaciliesGameObject builds each facility's object. When the palace level changes,
 * ReloadRoomAndStairs grows the grid and stairs in place and rebuilds the castle; heart and shield
 * timers count down against GameApp.GameSystemTime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SprotoType;

public partial class Town
{
	
	/// <summary>
	/// Instantiates the castle prefab for the current palace and wall style, places it at the
	/// origin under the Town node, adds the door and then the background. It can be called again to
	/// rebuild the scene, as ReloadRoomAndStairs does. It reads Palace.FacilityTemplate and
	/// mStyleTheme, so a town must already be loaded.
	/// </summary>
	private void CreateTownGameObject ()
	{
			
			

		// The previous castle and door are destroyed first, so a rebuild does not leave two copies
		// in the scene.
		if (mTownGameObject != null) {
					
			UnityEngine.Object.Destroy (mTownGameObject);
		} 

		if (mTownDoor != null) {
					
			UnityEngine.Object.Destroy (mTownDoor);
		} 
		
		
				
				
		int palaceId;
				
		// Template ID 512 always uses prefab index 2; any other palace uses its template level as
		// the index.
		if (Palace.FacilityTemplate.TemplateID == 512) {
					
			palaceId = 2;
			
		} else {
					
			palaceId = Palace.FacilityTemplate.Level;
		}			
					

	    // Each festival theme supplies its own wall and background IDs. Summer replaces only the
	    // background and keeps the player's castle style; with no active theme both IDs come from
	    // the player's style.
	    int mWallID = 0;
	    int mBackID = 0;
	    if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.SpringFestival)// for spring festival
	    {
	        mWallID = 6;
	        mBackID = 6;
	    }//end   
        else if(GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.Christmas)//for christmas festival 
	    {
	        mWallID = 5;
	        mBackID = 5;
	    }//end
		else if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.Summer)// for summer
		{
			mBackID = 7;
			mWallID = mStyleTheme.CastleStyle;
		}//end
		else if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.MidAutumn)// for mid-autumn
		{
			mWallID = 11;
            mBackID = 8;
        }//end
		else if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.Halloween)// for Halloween
		{
			mWallID = 7;
            mBackID = 9;
        }//end
        else
	    {
	        mWallID = mStyleTheme.CastleStyle;
	        mBackID = mStyleTheme.BackgroundStyle;
        }
            // Theme IDs apply only where the player has opted in, and a zero UseThemeCastle or
            // UseThemeBackground falls back to the player's own style. For example, during the
            // Christmas theme with UseThemeCastle 1 and UseThemeBackground 0, the wall becomes 5
            // while the background stays at BackgroundStyle.
            mCastleWallStyle = mStyleTheme.UseThemeCastle == 0 ? mStyleTheme.CastleStyle : mWallID;
			mBackGroundStyle = mStyleTheme.UseThemeBackground == 0 ? mStyleTheme.BackgroundStyle : mBackID;

            // Wall style 101 uses its own prefab, which is not indexed by palace level and gets no
            // door below.
            if (mCastleWallStyle == 101)
            {
                mTownGameObject = GameApp.InstantiatePrefab("Facilities/Movingcastle/Prefabs", "Movingcastle1", true);
            }
		    else
		    {
		        // The prefab name is PrefabTown, then the palace index, then "_S" and the wall
		        // style, so palace index 3 with style 2 gives PrefabTown + "3_S2".
		        mTownGameObject = GameApp.InstantiatePrefab(CommonSettings.PrefabTown + palaceId + "_S" + mCastleWallStyle);
            }
                    
			mTownGameObject.transform.position = new UnityEngine.Vector3 (0, 0, 0);
		    GameApp.GameWorld.SetNode(mTownGameObject, EGameWorldNode.Town);

        if (mCastleWallStyle != 101)
        {
            mTownDoor = GameApp.InstantiatePrefab(CommonSettings.PrefabDoor);

            mTownDoor.transform.position = new UnityEngine.Vector3(0, 0, 0);
            GameApp.GameWorld.SetNode(mTownDoor, EGameWorldNode.Town);
            // While mIsControlAnimation is set, the door is created hidden.
            if (mIsControlAnimation)
            {
                mTownDoor.SetActive(false);
            }
        }


			// The style 11 prefab is expected to have children named Rabbit1 and Rabbit2, and each
			// gets a RandomAnimation component.
			if (mCastleWallStyle == 11)
			{
				mTownGameObject.transform.FindChild("Rabbit1").gameObject.AddComponent<RandomAnimation> ();
				mTownGameObject.transform.FindChild("Rabbit2").gameObject.AddComponent<RandomAnimation> ();
		    
				
			}
		CreateBackGroundGameObject();	
          
	}
			
			
  		
	/// <summary>
	/// Creates the scene object of every loaded facility. Buildings in the Upgrade state also get
	/// their upgrade object. The Playback callback, when registered, receives each building's
	/// instance id and object; chests, decorations and stairs are not passed to it.
	/// </summary>
	private void CreateFaciliesGameObject ()
	{
					
		foreach (Facility facility in Facilities.Values) {
						
			facility.CreateGameObject ();
						
			if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building) {
							
				Building building = (Building)facility;
								
				if (building.BuildingState == EBuildingState.Upgrade) {
									
					building.CreateUpgradeObject ();
				}
								
				if (Playback != null) {
									
					Playback (facility.InstanceId, facility.GameObject);
				}
			}
		}
	}
			
	

	/// <summary>
	/// Finds the worker dorm whose working_bid equals the building id and reports that building as
	/// upgrading. The dorm's timestamp becomes the end time, and its sub type and sub id are
	/// returned as well. The first matching dorm wins; with a null dictionary or no match the state
	/// is Free and every out value is 0.
	/// </summary>
	private EBuildingState GetBuildingStateFromWorker (Dictionary<long , SprotoType.town.WorkerDorm> workers, int id, out int endTime, out int subType, out int subId)
	{
		endTime = 0;
		subType = 0;
		subId = 0;
		EBuildingState state = EBuildingState.Free;
					
		if (workers != null) {
							
			foreach (SprotoType.town.WorkerDorm data in workers.Values) {
							
				if (data.working_bid == id) {
								
					state = EBuildingState.Upgrade;
					endTime = (int)data.timestamp;
					subType = (int)data.sub_type;
					subId = (int)data.sub_id;
					return state;
				}
			}
		}
		
		return state;
	}

  
	/// <summary>
	/// Scans Heroes for the hero whose ThroneId equals the given building id and returns the first
	/// match. If none matches it returns false and hero stays null. Heroes must be loaded before
	/// this is called.
	/// </summary>
	private bool GetStationHeroFromHeroThroneTID (int bid, out Hero hero)
	{
					
		hero = null;
					
		foreach (KeyValuePair <EHeroType, Hero> item in Heroes) {
						
			Hero tempHero = item.Value;
						
			if (tempHero.ThroneId == bid) {
							
				hero = tempHero;
								
				return true;
			}
		}
					
		return false;
	}
					
	#region 加载数据

	/// <summary>
	/// Loads another player's town: isMe is false, so no local save, account data or game-wide
	/// system is touched.
	/// </summary>
	public void LoadTownInfo(SprotoType.town.Town town)
	{
		LoadTownInfo(town, false);
		
	}

	/// <summary>
	/// 第一次加载数据
	/// </summary>
	public void LoadTownInfo (SprotoType.town.Town town, bool isMe)
	{
		// Fills the town from a protocol message, and the order of steps matters. Heroes are
		// rebuilt before the layout so HeroThrone facilities can find their stationed hero. The
		// room grid and stair array are sized from the castle level before the layout writes
		// stairs by row. Worker states are applied only after Facilities holds every building.
		SprotoType.town.Town proto = town;
		
		// A null name becomes an empty string, as the guild name does below; numeric fields are
		// cast down to int.
		NickName = proto.profile.name == null ? string.Empty : proto.profile.name;
		PlayerId = (int)proto.uid;
		Medal = (int)proto.profile.medal;
		Blood1 = (int)proto.profile.blood1;
		Blood2 = (int)proto.profile.blood2;
		Blood3 = (int)proto.profile.blood3;
		Blood4 = (int)proto.profile.blood4;
		
		mGoldStockTotal = (int)proto.profile.gold;
		mMeatStockTotal = (int)proto.profile.meat;
		
		Spirit = (int)proto.profile.spirit;
		CrystalNumber = (int)proto.profile.crystal;
		HeroPiece = (int)proto.profile.hero_piece;
		ExpNumber = (int)proto.profile.experience;
		PlayerLevel = (int)proto.profile.level;

        GuildId = (int)proto.profile.guild_id;
        GuildName = proto.profile.guild_name == null ? string.Empty : proto.profile.guild_name;
        CountryFlag = (int)proto.profile.country;
		
        SpeederBuilding1 = (int)proto.profile.speeder_building1;
        SpeederBuilding2 = (int)proto.profile.speeder_building2;
        SpeederBuilding3 = (int)proto.profile.speeder_building3;

        Activity_Point = (int)proto.profile.activity_point;

		InitResearch (proto.profile.troop_levels, proto.profile.magic_levels);

        // The castle theme is built for every town loaded; CreateTownGameObject reads it later.
        mStyleTheme = new OrnamentStyle(proto.profile.castle_theme);
        // During the spring festival the LightningStorm magic icon is swapped, whichever town is
        // being loaded.
        if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType == EThemeType.SpringFestival)// for spring festival
        {
            MagicTemplate.UpdateMagicIcon(EMagicType.LightningStorm, "Lightning2");
        }//end

        // A non-zero league cup id records the champion and shows its marker; zero hides the
        // marker and leaves ChampionId as it was.
        if (proto.profile.league_cup_id != 0)
        {
            this.ChampionId = (int)proto.profile.league_cup_id;
            BattleExpand.Instance.ShowChampion();
        }
        else
        {
            BattleExpand.Instance.HideChampion();
        }

        if (isMe)
        {
            // On the two channels checked here the country number is fixed; on any other channel
            // CountryNumber keeps its current value.
            if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
                CountryNumber = 156;
			else if (CommonSettings.IsKakaoChannel)
			    CountryNumber = 410;

            // The login country code is stored only while the saved value is still 0, so it is
            // written once.
            if (CommonSettings.IsKakaoChannel || CommonSettings.ServerType == EChannelType.Android_Tencent_China)
            {
                if (LocalSaved.Instance.LoginCountryCode == 0)
                {
                    LocalSaved.Instance.LoginCountryCode = CountryNumber;
                    LocalSaved.Instance.SavedFile();
                }
            }

            // The local flag follows the server's country, and the save file is written only when
            // the two differ.
            if (CountryFlag != LocalSaved.Instance.Flag)
            {
                LocalSaved.Instance.Flag = CountryFlag;
                LocalSaved.Instance.SavedFile();
            }

            

            // Any troop of type 1 above level 1 marks the laboratory as already visited, and the
            // loop stops at the first one so the file is saved only once. The magic loop below
            // does the same for the magic room and skips null entries.
            if (proto.profile.troop_levels != null)
            {
                foreach (var troopLevel in proto.profile.troop_levels.Values)
                {
                    if (troopLevel.troop_type == 1 && troopLevel.level > 1)
                    {
                        LocalSaved.Instance.LaboratoryClick = 1;
                        LocalSaved.Instance.SavedFile();
                        break;
                    }
                }
                
            }
            if (proto.profile.magic_levels != null)
            {
                foreach (var magicLevel in proto.profile.magic_levels.Values)
                {
                    if (magicLevel != null && magicLevel.level > 1)
                    {
                        LocalSaved.Instance.MagicRoomClick = 1;
                        LocalSaved.Instance.SavedFile();
                        break;
                    }
                }
            }

            // When modify_country_num is -1, the client sends a country derived from the device's
            // country code with update_type 1. It then stores that country locally as the chosen
            // flag.
            if (proto.personal.modify_country_num == -1)
            {
                SprotoType.UpdateCountry.request country = new SprotoType.UpdateCountry.request();
                country.country = GameApp.GetCountryId(UtilsProxy.GetCountryCode());
                country.update_type = 1;
                GameApp.SendToServer(country, Protocol.UpdateCountry.Tag);

                LocalSaved.Instance.Flag = (int)country.country;
                LocalSaved.Instance.SetFlag = 1;
                LocalSaved.Instance.SavedFile();
            }
            

			GameApp.AccountSystem.ChangeNameNum = (int)proto.personal.change_name_num;
			

			// Shield and heart timers are restored only for the player's own town; another town's
			// timers keep whatever they held.
			LoadProtect ((int)proto.profile.protect_starttime, (int)proto.profile.protect_time);
			LoadHeart ((int)proto.profile.heart, (int)proto.profile.heart_starttime);
			
			LoadPrivateInfo (proto.personal);
			
			GameApp.ItemSystem.LoadItems (proto.profile.items);
			GameApp.OrnamentSystem.InitStyle (mStyleTheme);
            GameApp.MagicBeanSystem.Init(town);
        }

		
		LoadTech (proto);
				
		//加载怪物
		if (proto.profile.HasTroops) {
						
			foreach (KeyValuePair<long, SprotoType.common.Troop> item in proto.profile.troops) {
							
				SprotoType.common.Troop t = item.Value;
							
				Monsters.Add ((EMonsterType)(int)item.Key, (int)t.amount);
			}
		}
					
		//加载英雄
		Heroes.Clear ();
		
		// Heroes are keyed by hero type, so when two entries share a type the later one replaces
		// the earlier.
		if (proto.profile.HasHeroes) {
						
			foreach (KeyValuePair<long, SprotoType.town.Hero> item in proto.profile.heroes) {
							
				Hero hero = new Hero (item.Value);
				if (Heroes.ContainsKey (hero.mMonsterTemplate.HeroType)) {
									
					Heroes [hero.mMonsterTemplate.HeroType] = hero;
				} else {
									
					Heroes.Add (hero.mMonsterTemplate.HeroType, hero);
				}
			}
		}
		
		
		// The castle level sets the grid size: FloorsQuantity rows by RoomQuantity columns, with
		// one stair slot per row. ClearFacilityId runs before the SetFacilityId calls below record
		// each id read from the layout.
		PalaceLevel = (int)proto.profile.castle_level;
		CastleTemplate castleTemplate = CastleTemplate.GetTemplateByLevel (PalaceLevel);
		RowsNumber = castleTemplate.FloorsQuantity;
		ColumnsNumber = castleTemplate.RoomQuantity;
		LoadRooms (RowsNumber, ColumnsNumber);
		mStairs = new Stair[RowsNumber];
		ClearFacilityId ();
					
		if (proto.HasLayout) {
						
			// Each layout entry is one placed facility. Its building type is the key modulo 256,
			// so key 1029 gives type 5, and its template comes from that type and the entry's
			// level.
			foreach (KeyValuePair <long, SprotoType.town.BuildingProfile> item in proto.layout) {
							
				SprotoType.town.BuildingProfile building = item.Value;
								
				EBuildingType id = (EBuildingType)(int)(item.Key % 256L);
								
				FacilityTemplate facilityTemplate = FacilityTemplate.GetTemplateFromLevelAndType (id, (int)building.level);
								
				Facility facility = null;
				
				switch (facilityTemplate.FacilityCase) {
					
				case EFacilityCase.Building: //只用于常规建筑
										
					// Mines, worker dorms, barracks and sentry rooms each have a detail record per
					// building, matched to the layout entry by bid. The first match is loaded and
					// the search stops.
					if (id == EBuildingType.MeatMine || id == EBuildingType.GoldMine) {
											
						if(proto.buildings.HasMines)
						{
                            
                            foreach (SprotoType.town.Mine mineBuilding in proto.buildings.mines.Values)
							{
								
                                if (mineBuilding.bid == building.bid)
                                {

                                    Building mine = Building.NewChildClass(id);
                                    mine.mTown = this;
                                    mine.LoadBuildingInfo(mineBuilding);
                                    facility = mine;
                                    break;
                                }
							}
						}
										
					} else if (id == EBuildingType.Worker) {
											
						if(proto.buildings.HasWorker_dorms)
						{
							
                            foreach (SprotoType.town.WorkerDorm workerBuilding in proto.buildings.worker_dorms.Values)
							{
								
                                if (workerBuilding.bid == building.bid)
                                {

                                    Building worker = Building.NewChildClass(id);
                                    worker.mTown = this;
                                    worker.LoadBuildingInfo(workerBuilding);
                                    facility = worker;
                                    break;
                                }
							}
						}
										
					} else if (id == EBuildingType.Barracks) {
											
						if(proto.buildings.HasBarracks)
						{
							
							foreach (SprotoType.town.Barrack barrackBuilding in proto.buildings.barracks.Values)
							{
								
								if (barrackBuilding.bid == building.bid)
								{
									
									Building barrack = Building.NewChildClass(id);
                                    barrack.mTown = this;
                                    barrack.LoadBuildingInfo(barrackBuilding);
									facility = barrack;
									break;
								}
							}
						}
										
					} else if (id == EBuildingType.Laboratory) {
											
						// The laboratory, magic room and alchemy room each have a single detail
						// record rather than a dictionary of them.
						if(proto.buildings.HasLaboratory)
						{
							
							SprotoType.town.Laboratory labBuilding = proto.buildings.laboratory;
								
								Building lab = Building.NewChildClass(id);
                                lab.mTown = this;
                                lab.LoadBuildingInfo(labBuilding);
								facility = lab;
							
						}
										
					} else if (id == EBuildingType.MagicRoom) {
											
						if(proto.buildings.HasMagic_room)
						{
							
							SprotoType.town.MagicRoom magicBuilding = proto.buildings.magic_room;
								
								Building magic = Building.NewChildClass(id);
                                magic.mTown = this;
								magic.LoadBuildingInfo(magicBuilding);
								facility = magic;
							
						}                  

					} else if (id == EBuildingType.SentryRoom) {
											
						if(proto.buildings.HasSentry_rooms)
						{
							
                            foreach (SprotoType.town.SentryRoom sentryBuilding in proto.buildings.sentry_rooms.Values)
							{
								
                                if (sentryBuilding.bid == building.bid)
                                {

                                    Building sentry = Building.NewChildClass(id);
                                    sentry.mTown = this;
                                    sentry.LoadBuildingInfo(sentryBuilding);
                                    facility = sentry;
                                    break;
                                }
							}
						}
									
					} else if (id == EBuildingType.HeroThrone) {
											
						// A hero throne loads no detail record; it is linked to the hero whose
						// ThroneId equals this bid, if there is one.
						HeroThrone heroThrone = new HeroThrone ();
						
						Hero stationHero = null ;
						
						if (GetStationHeroFromHeroThroneTID ((int)building.bid, out stationHero)) {
													
							heroThrone.InitStationHero (stationHero);
						}
                        heroThrone.mTown = this;
                        facility = heroThrone;

                    } else if (id == EBuildingType.AlchemyRoom) {

                        //로드 데이터.
                        if (proto.buildings.HasAlchemist_hut)
                        {
                            Building alchemistHut = Building.NewChildClass(id);
                            alchemistHut.mTown = this;
                            alchemistHut.LoadBuildingInfo(proto.buildings.alchemist_hut);
                            facility = alchemistHut;
                        }
                        
                    }
                    else 
					{
						
					    // Every other building type is created from its type alone, with no detail
					    // record loaded.
					    Building building1 = Building.NewChildClass(id);
                        building1.mTown = this;
						facility = building1;
					}
										
					break;
				
				// 其他类型的建筑满足不了需求再另外增加
				case EFacilityCase.Chest:
					
					facility = new Chest ();
					break;
								
				case EFacilityCase.Decorate:
					facility = new Decorate ();
					break;
								
				case EFacilityCase.Stair:
					
					Stair stair = new Stair ();
					// Stairs are indexed by their row, x, so each row holds at most one stair from
					// the layout.
					mStairs [(int)building.x] = stair;
					
					facility = stair;
					break;
				}
								
				// These fields are common to every facility kind. Facilities from this message
				// always start with InstanceId 0, x is the row and y the column, and SaveRoomId is
				// called once the position is set.
				facility.mTown = this;
				facility.FacilityId = (int)building.bid;
				facility.FacilityTemplate = facilityTemplate;
				
				SetFacilityId (facility.FacilityId);
								
				facility.InstanceId = 0;
				facility.LocationRows = (int)building.x;
				facility.LocationColumns = (int)building.y;
				facility.SaveRoomId (this);
				Facilities.Add (facility.FacilityId, facility);
			}
		}
		
		// The magic bean building and dragon lairs are kept outside Facilities. The bean building
		// goes in CurrentMagicBeanBuilding, which GetFacilityByID checks separately, and each
		// dragon goes in m_dragonLairs. The bean building reads the whole message rather than a
		// single record.
		CurrentMagicBeanBuilding = null;
		if (proto.buildings.magic_bean != null)
		{
            CurrentMagicBeanBuilding = Building.NewChildClass(EBuildingType.MagicBean) as MagicBeanBuilding;
			CurrentMagicBeanBuilding.mTown = this;
			CurrentMagicBeanBuilding.LoadBuildingInfo(proto);
		}

		if (proto.buildings.HasDragons) 
		{
			foreach (var value in proto.buildings.dragons.Values)
			{
				DragonLair dragonLair = (DragonLair)Building.NewChildClass(EBuildingType.DragonLair);
				dragonLair.mTown = this;
				dragonLair.LoadBuildingInfo(value);
				m_dragonLairs.Add(dragonLair);
			}
		}
		
					
		// In a second pass over the loaded buildings, each one takes its state from the worker
		// dorms. It is Upgrade, with the dorm's end time, when a worker is on it, and Free with
		// zeros otherwise; non-building facilities are skipped.
		foreach (Facility facility in Facilities.Values) {
						
			if (facility.FacilityTemplate.FacilityCase != EFacilityCase.Building) {
							
				continue;
			}
						
			if (!facility.GetType ().IsSubclassOf (typeof(Facility))) {
							
				continue;
			}
						
			Building building = (Building)facility;
					
			int endTime = 0;
			int subType = 0;
			int subId = 0;
			
			EBuildingState initBState = GetBuildingStateFromWorker (proto.buildings.worker_dorms, facility.FacilityId, out endTime, out subType, out subId);
					
			int startTime = endTime - facility.FacilityTemplate.UpgradeTime;
					
			building.InitBuildingState ((int)initBState, endTime, subType, subId);
		}
					
		// VIP, login streak and country-change count apply to any town. The stair check then fills
		// every row the layout left without a stair, and only after that are population and hourly
		// production counted.
		LoadVIP ((int)proto.profile.vip_point, (int)proto.profile.vip_end_ts);
		
		ContinuousLoginDay = (int)proto.personal.last_login_num;
        CurrentLoginPoint = (int)proto.personal.vip_update_point;
        FlagChangeTime = (int)proto.personal.modify_country_num;

        CheckStair ();
		CountMonsterPopula ();
		CountProductHour ();
					
		// Only the player's own town clears its change marks and initialises formations.
		if (isMe) {
						
			ClearChangeMark ();
			GameApp.FormationSystem.Init (this, town);
		}
		
		//魔法间提示
		if (GameApp.GameWorld.PlayerTown.MagicRoom != null && isMe &&
		GameApp.GameWorld.PlayerTown.MagicRoom.FacilityTemplate.Level >= 2 && LocalSaved.Instance.MagicRoomClick == 0) {
			
			// The magic room tip is marked as seen once the player's own magic room reaches level
			// 2. The check reads GameApp.GameWorld.PlayerTown rather than this instance.
			LocalSaved.Instance.MagicRoomClick = 1;
			LocalSaved.Instance.SavedFile ();
		}

        // Daily alchemy counts are applied only when the message carries them and an alchemy room
        // was loaded.
        if (proto.HasDaily_task)
        {
            if (proto.daily_task.HasAlchemists)
            {
                if(CurrentAlchemyRoom != null)
                    CurrentAlchemyRoom.InitDailyMakingCount(proto.daily_task.alchemists);
            }
        }
    }

    /// <summary>
    /// 第一次加载数据
    /// </summary>
    public void LoadTownInfo (SCTOWN town)
	{
        // Same as the two-argument overload with isMe false.
        LoadTownInfo(town, false);
    }
    /// <summary>
    /// Fills the town from an SCTOWN record. Unlike the protocol overload, building states come
    /// straight from each record and instance ids are kept. PalaceLevel is read back from the
    /// loaded palace facility, so the facility list must contain one.
    /// </summary>
    public void LoadTownInfo (SCTOWN town, bool isMe)
	{
		Blood1 = town.Blood1;
		Blood2 = town.Blood2;
		Blood3 = town.Blood3;
		Blood4 = town.Blood4;
		Spirit = town.SpiritNum;

        CrystalNumber = town.CrystalNumber;
		HeroPiece = town.HeroPiece;

		NickName = town.NickName;

		CountryFlag = town.Country;
		ExpNumber = town.Experience;
		PlayerLevel = town.Level;

        GuildId = town.GuildId;
        GuildName = town.GuildName;

        DailySignLastIndex = town.DailySignLastIndex;
		DailySignLastTime = town.DailySignLastTime;
		
       
        
        CountryFlag = town.Country;
		
        // Player-only data comes next: the local flag sync, PvE, task and achievement systems, the
        // timers, and the first private info entry.
        if (isMe) {
						
			if (CountryFlag != LocalSaved.Instance.Flag) {
							
				LocalSaved.Instance.Flag = CountryFlag;
				LocalSaved.Instance.SavedFile ();
			}
			
			InitNpcInfo (town.PveInfoes);
			GameApp.TaskSystem.InitInfo (town.TaskInfo);
			
			LoadProtect (town.ProtectStartTime, town.ProtectTime);
			
			GameApp.AchievementSystem.InitData (town.AchievementInfo);
			
			LoadHeart (town.HeartNumber, town.HeartStartTime);
			
			LoadPrivateInfo (town.PrivateInfo[0]);
		}
		
		
		Medal = town.Medal;
		PlayerId = town.PlayerId;
			
		
		
		// CastleStyle is a comma-separated pair of wall style and background style, so "3,5" gives
		// wall 3 and background 5 with both theme overrides off. A null or empty string gives 0
		// for both and leaves the override flags as the OrnamentStyle constructor set them.
		mStyleTheme = new OrnamentStyle ();
		string style = town.CastleStyle;
		
		if (style == null || style.Length == 0) {
						
			mStyleTheme.CastleStyle = 0;
			mStyleTheme.BackgroundStyle = 0;
					
		} else {
						
			string[] s = style.Split (new char[1] {','});
			
			mStyleTheme.CastleStyle = int.Parse (s [0]);
			mStyleTheme.BackgroundStyle = int.Parse (s [1]);
						
			mStyleTheme.UseThemeCastle = 0;
			mStyleTheme.UseThemeBackground = 0;
		}
		
					
		//加载英雄
		Heroes.Clear ();
		
		foreach (HeroInformation item in town.Heroes) {
						
			Hero hero = new Hero (item);
			if (Heroes.ContainsKey (hero.mMonsterTemplate.HeroType)) {
							
				Heroes [hero.mMonsterTemplate.HeroType] = hero;
			} else {
							
				Heroes.Add (hero.mMonsterTemplate.HeroType, hero);
			}
		}

        CastleTemplate castleTemplate = CastleTemplate.GetTemplateByLevel (town.CastleLevel);
		RowsNumber = castleTemplate.FloorsQuantity;
		ColumnsNumber = castleTemplate.RoomQuantity;
		LoadRooms (RowsNumber, ColumnsNumber);
		mStairs = new Stair[RowsNumber];
		
		ClearFacilityId ();
					
		foreach (FacilityInformation item in town.Facilities) {
						
			FacilityTemplate facilityTemplate = FacilityTemplate.GetTemplate (item.TemplateId);
					
			Facility facility = null;
						
			switch (facilityTemplate.FacilityCase) {
					
			case EFacilityCase.Building:
				// The building subclass is chosen by parsing the template's Type, as a string,
				// into EBuildingType. The record's State is then applied with zero end time, sub
				// type and sub id.
				Building building = Building.NewChildClass ((EBuildingType)Enum.Parse (typeof(EBuildingType), facilityTemplate.Type + string.Empty));
                building.mTown = this;
				building.LoadBuildingInfo (item);
				facility = building;
                facility.FacilityTemplate = FacilityTemplate.GetTemplate(item.TemplateId);
                building.InitBuildingState(item.State, 0, 0, 0);
                break;
				// 其他类型的建筑满足不了需求再另外增加
			case EFacilityCase.Chest:
					
				facility = new Chest ();
				break;
						
			case EFacilityCase.Decorate:
				facility = new Decorate ();
				break;
						
			case EFacilityCase.Stair:
					
				facility = new Stair ();
				// The stair is stored at its row position.
				mStairs [item.RowPosition] = (Stair)facility;
				break;
			}
						
            facility.mTown = this;
            // Here the instance id comes from the record, so GetFacilityByInstanceID can match
            // these facilities individually.
            facility.InstanceId = item.InstId;
			facility.FacilityId = item.IdNumber;
			SetFacilityId (facility.FacilityId);
			facility.FacilityTemplate = FacilityTemplate.GetTemplate (item.TemplateId);
			facility.LocationRows = item.RowPosition;
			facility.LocationColumns = item.ColumnPosition;
			facility.SaveRoomId (this);
			Facilities.Add (facility.FacilityId, facility);
		}
					
		// Palace must resolve at this point, after all facilities have been added.
		PalaceLevel = Palace.FacilityTemplate.Level;
		
		LoadVIP (town.VIP);
		CheckStair ();
		
		//加载怪物
		foreach (MonsterInformation monster in town.Monsters) {
						
			Monsters.Add ((EMonsterType)(int)monster.MonsterType, monster.Number);
		}
		
		CountMonsterPopula ();
		CountProductHour ();
					
		if (isMe) {
			ClearChangeMark ();
		}
	}
	
	#endregion
	

  

	#region 方法
	
	/// <summary>
	/// 创建房间 第一次创建使用 不是重新创建
	/// </summary>
	private void LoadRooms (int rows, int columns)
	{
					
		// Allocates a fresh grid and creates one Room per cell with its row and column. Unlike
		// AddRoom, it creates no room game objects.
		mRooms = new Room[rows, columns];
					
		for (int row = 0; row < rows; row ++) {
						
			for (int column = 0; column < columns; column ++) {
							
				Room room = new Room ();
				room.Rows = row;
				room.Columns = column;
				mRooms [row, column] = room;
			}
		}
	}
	
	/// <summary>
	/// Resets ceiling, wall and floor of every room to 0 without resizing the grid.
	/// </summary>
	public void ReloadRooms ()
	{
		foreach (Room room in mRooms) {
						
			room.Ceiling = 0;
			room.Wall = 0;
			room.Floor = 0;
		}
	}
	
	/// <summary>
	/// Applies a new palace level. The old sizes are captured before RowsNumber and ColumnsNumber
	/// change, because AddRoom and AddStair copy the old cells across and create only the new ones.
	/// The castle prefab depends on the palace level, so it is rebuilt last.
	/// </summary>
	public void ReloadRoomAndStairs (FacilityTemplate facilityTemplate)
	{
		//step 1 add room
		PalaceLevel = facilityTemplate.Level;
			
		int newRows = 0;
		int newColumns = 0;
		int oldRows = RowsNumber;
		int oldColumns = ColumnsNumber;
					
		
		CastleTemplate castleTemplate = CastleTemplate.GetTemplateByLevel (PalaceLevel);
					
		newRows = castleTemplate.FloorsQuantity;
		newColumns = castleTemplate.RoomQuantity;
		RowsNumber = newRows;
		ColumnsNumber = newColumns;
					
		mRooms = AddRoom (newRows, newColumns, oldRows, oldColumns);
		
		//step add stairs
		mStairs = AddStair (newRows, newColumns, oldRows, oldColumns);

		// The egg lies on the roof, which the new floors have raised.
		if (CurrentDragonRoom != null && CurrentDragonRoom.IsDragonEgg && CurrentDragonRoom.GameObject != null)
			CurrentDragonRoom.GameObject.transform.position = CurrentDragonRoom.HatchPosition;
				
		CreateTownGameObject ();
	}
	
	/// <summary>
	/// 在房间数变更时调用  第一次创建不使用
	/// 新开启的楼层都在左侧楼梯间
	/// 重新创建新开启的房间
	/// </summary>
	private Room[,] AddRoom (int newRowsNumber, int newColumnsNumber, int oldRowsNumber, int oldColumnsNumber)
	{
		
		// Old rooms keep their objects. New rows are filled across the old columns, then new
		// columns across all new rows, so the corner cell comes from the column pass. Growing 3×4
		// to 4×5 creates row 3, columns 0–3, then column 4, rows 0–3. Every new room gets its game
		// object at once.
		Room[,] rooms = new Room[newRowsNumber, newColumnsNumber];
					
		for (int i = 0; i < oldRowsNumber; i ++) {
						
			for (int j = 0; j < oldColumnsNumber; j ++) {
							
				rooms [i, j] = mRooms [i, j];
			}
		}
					
		if (newRowsNumber > oldRowsNumber) {
						
			for (int i = 0; i < newRowsNumber - oldRowsNumber; i ++) {
							
				for (int j = 0; j < oldColumnsNumber; j ++) {
								
					Room room = new Room ();
					
					room.Rows = oldRowsNumber + i;
					room.Columns = j;
					
					room.CreateGameObject ();
					
					rooms [oldRowsNumber + i, j] = room;
				}
			}
		}
				
		if (newColumnsNumber > oldColumnsNumber) {
						
			for (int i = 0; i < newColumnsNumber - oldColumnsNumber; i ++) {
							
				for (int j = 0; j < newRowsNumber; j ++) {
								
					Room room = new Room ();
					room.Rows = j;
					room.Columns = oldColumnsNumber + i;
					
					room.CreateGameObject ();
					
					rooms [j, oldColumnsNumber + i] = room;
				}
			}
		}
					
		return rooms;
	}
	
	/// <summary>
	/// Fills each empty row of mStairs with a new stair that copies row 0's template and gets a
	/// fresh id. Its column is the first room in the row that IsCanMoveWithOneRoom accepts; if none
	/// does, LocationColumns is not set here. Row 0 must hold a stair, since every new stair copies
	/// its template.
	/// </summary>
	private void CheckStair ()
	{
					
		for (int i = 0; i < mStairs.Length; i ++) {
						
			Stair stair = mStairs [i];
						
			if (stair == null) {
							
				stair = new Stair ();
				mStairs [i] = stair;
				
				stair.mTown = this;
				stair.FacilityId = GetFacilityId (mStairs [0].FacilityTemplate.Type);
				SetFacilityId (stair.FacilityId);
				stair.FacilityTemplate = mStairs [0].FacilityTemplate;
				stair.LocationRows = i;
								
				for (int j = 0; j < ColumnsNumber; j ++) {
								
					Room room = GetRoomByLocation (i, j);
									
					if (IsCanMoveWithOneRoom (room, stair.FacilityTemplate)) {
										
						stair.LocationColumns = j;
						break;
					}
				}
				
				
				stair.SaveRoomId (this);
				
				// The stair is added to Facilities only when its id is not already there.
				if (!Facilities.ContainsKey (stair.FacilityId)) {
								
					Facilities.Add (stair.FacilityId, stair);
				}
			}
		}
	}
	
 
	/// <summary>
	/// Builds the enlarged stair array, copying existing stairs by row. Each added row gets a stair
	/// in column 0 with row 0's template, a fresh id, a game object and a click mapping, and the
	/// stair then enters Facilities.
	/// </summary>
	private Stair[] AddStair (int newRowsNumber, int newColumnsNumber, int oldRowsNumber, int oldColumnsNumber)
	{
		
		Stair[] stairs = new Stair[newRowsNumber];
					
		for (int i = 0; i < mStairs.Length; i ++) {
						
			stairs [i] = mStairs [i];
		}
					
		if (newRowsNumber > oldRowsNumber) {
						
			for (int i = 0; i < newRowsNumber - oldRowsNumber; i ++) {
							
				Stair stair = new Stair ();
				stairs [mStairs.Length + i] = stair;
								
				stair.mTown = this;
				stair.FacilityId = GetFacilityId (stairs [0].FacilityTemplate.Type);
				stair.FacilityTemplate = stairs [0].FacilityTemplate;
				stair.LocationRows = mStairs.Length + i;
				stair.LocationColumns = 0;
				
				stair.SaveRoomId (this);
				
				stair.CreateGameObject ();
				AddFacilityGameObjects (stair);
				
				Facilities.Add (stair.FacilityId, stair);
			}

            // When rows were added, the stair on the old top row is switched back to its normal
            // object.
            stairs[oldRowsNumber - 1].SetGameobjectNormal();
		}
					
		return stairs;
	}
	
	//--------------------- 体力
	private void LoadHeart (int heartNumber, int heartStartTime)
	{
		
		// The heart regeneration period is the configured HeartNumberTime rounded up and
		// multiplied by 60, so 3.2 gives 240.
		double heartBigTime = (double)GameApp.InvokeFunction (EClientConfig_FuncName.HeartNumberTime.ToString ());
		CommonSettings.HeartTime = (int)System.Math.Ceiling (heartBigTime) * 60;
		
		HeartNumber = heartNumber;
		HeartStartTime = heartStartTime;
				
		// A zero start time means no countdown. Below 5 hearts, whole periods that passed while
		// away are credited at once: with period 240 and 500 elapsed, 2 hearts are added up to the
		// cap of 5. The start time then moves forward 480, 220 remain, and the server is told the
		// new count and start. At 5 or more hearts the start time is reset to now.
		if (HeartStartTime == 0) {
						
			mHeartTimeLeft = 0;
			
		} else if (HeartNumber < 5) {
						
			int heartTimeElapsed = GameApp.GameSystemTime - HeartStartTime;
						
			if (heartTimeElapsed > CommonSettings.HeartTime) {
							
				int fullHeartNumber = heartTimeElapsed / CommonSettings.HeartTime;
				mHeartTimeLeft = CommonSettings.HeartTime * (fullHeartNumber + 1) - heartTimeElapsed;
				HeartStartTime += CommonSettings.HeartTime * fullHeartNumber;
								
				AddHeart (fullHeartNumber, false, false);
				
				//发送消息至服务器
                //参数: 当前体力, 体力开始时间
				GameApp.GameWorld.SendFinishHeart (HeartNumber, HeartStartTime);
			} else {
							
				mHeartTimeLeft = CommonSettings.HeartTime - heartTimeElapsed;
			}
			
		} else {
						
			HeartStartTime = GameApp.GameSystemTime;
		}
	}

    //领取体力
	//参数: 体力数量, 是否可超过上限
    public void AddHeart (int number, bool canOverMax, bool isTips = true)
	{
		
		// Without canOverMax the count is capped at 5, so 4 plus 3 gives 5; with it the full
		// amount is added, even past 5. The reward tip shows the requested number, not the amount
		// actually added.
		if (canOverMax) {
						
			HeartNumber += number;
			
		} else if (HeartNumber + number > 5) {
						
			HeartNumber = 5;
			
		} else {
						
			HeartNumber += number;
		}
					
        if (isTips)
        {
            GameApp.GameGui.AddTips(ETipsType.GetRewards, "Heart", number + string.Empty);
        }
    }
	
	/// <summary>
	/// 更新生命
	/// </summary>
	
	public void UpdateHeart (float elapsed)
	{
				
		// Time left is recomputed from the start time on every call, and elapsed is not used. When
		// it reaches zero or below, one heart is added, the overshoot carries into the next period
		// (−10 with period 240 leaves 230), and the start moves forward one period. Only one heart
		// is added per call even if several periods have passed.
		if (HeartNumber < 5) {
						
			mHeartTimeLeft = CommonSettings.HeartTime - (GameApp.GameSystemTime - HeartStartTime);
						
			if (mHeartTimeLeft <= 0) {
							
				HeartNumber++;
				mHeartTimeLeft = CommonSettings.HeartTime + mHeartTimeLeft;
				HeartStartTime += CommonSettings.HeartTime;
				
				//发送消息至服务器
                //参数: 当前体力, 体力开始时间
				GameApp.GameWorld.SendFinishHeart (HeartNumber, HeartStartTime);
								
				Debug.Log ("Add heart :" + HeartNumber + " ? " + HeartStartTime);
			}
		} else {
						
			// At 5 or more hearts the countdown is held full and restarted at now.
			mHeartTimeLeft = CommonSettings.HeartTime;
			HeartStartTime = GameApp.GameSystemTime;
		}
	}
	
	//--------------------- 保护罩
	private void LoadProtect (int protectStartTime, int protectTime)
	{
				
		// A zero start time leaves the shield fields untouched. Otherwise an expired shield is
		// cleared and a live one gets its remaining time: start 1000, length 3600 and now 2000
		// leave 2600.
		if (protectStartTime == 0) {
						
			return;
		}
				
		ProtectStartTime = protectStartTime;
		ProtectTime = protectTime;
		
		if (GameApp.GameSystemTime - ProtectStartTime > ProtectTime) {
						
			ProtectStartTime = 0;
			ProtectTime = 0;
			mProtectTimeLeft = 0;
		} else {
						
			mProtectTimeLeft = ProtectTime - (GameApp.GameSystemTime - ProtectStartTime);
		}
	}
	
	public void AddProtect (ShopTemplate template)
	{
				
		// Crystals are spent first, and nothing else happens if ReductResources refuses. The
		// purchase label pads the template id to two digits, so 3 gives buy_shield03.
		if (ReductResources (ECurrencyType.Crystal, template.PurchasePrice, "buy_shield" + template.TemplateID.ToString ("00"), 1)) {
						
            GameApp.GameWorld.AddRecordAction(ERecordAction.BuyProtect, new int[1] { template.TemplateID });
            // A first shield starts now with the template's length. A running one is extended by
            // that length on both ProtectTime and the time left, and the server is then asked to
            // exchange the item.
            if (ProtectStartTime == 0) {
							
				ProtectStartTime = GameApp.GameSystemTime;
				ProtectTime = template.Value;
				mProtectTimeLeft = ProtectTime;
			} else {
							
				ProtectTime += template.Value;
				mProtectTimeLeft += template.Value;
			}
					
            //发送相应的请求兑换物品的网络消息
            GameApp.GameWorld.SendExchangeRes(template.TemplateID);
		}
	}
	
	public void ClearProtect ()
	{
				
		// Zeroes start, length and time left, the same state LoadProtect writes for an expired
		// shield.
		ProtectStartTime = 0;
		ProtectTime = 0;
		mProtectTimeLeft = 0;
	}
	
	//---------------------------

	public Facility GetFacilityByID (int facilityId)
	{
				
		// Id 0 always yields null. Facilities is checked first, then the magic bean building and
		// the dragon room, which are kept outside that dictionary.
		if (facilityId == 0) {
						
			return null;
		}
				
		if (Facilities.ContainsKey (facilityId)) {
						
			return Facilities [facilityId];
		}
					
		if (CurrentMagicBeanBuilding != null && CurrentMagicBeanBuilding.FacilityId == facilityId) {
						
			return CurrentMagicBeanBuilding;
		}
		
		if (CurrentDragonRoom != null && CurrentDragonRoom.FacilityId == facilityId)
		{			
			return CurrentDragonRoom;
		}
		
		return null;
	}
	
	public Facility GetFacilityByInstanceID (int instanceID)
	{
					
		// A linear scan returns the first facility with this instance id. Facilities loaded from
		// the protocol message all have InstanceId 0, so a lookup of 0 returns whichever of them
		// comes first.
		foreach (Facility sceneFacility in Facilities.Values) {
						
			if (sceneFacility.InstanceId == instanceID) {
							
				return sceneFacility;
			}
		}
					
		return null;
	}
	
	public Room GetRoomByLocation (int row, int columns)
	{
					
		// An out-of-range row or column returns null rather than indexing outside mRooms.
		if (row < 0 || row >= RowsNumber || columns < 0 || columns >= ColumnsNumber) {
						
			return null;
		}
				
		return mRooms [row, columns];
	}
		
	public Facility GetFacilityByGameObject (GameObject gameObject)
	{
					
		// Maps a scene object back to its facility; only objects registered through
		// AddFacilityGameObjects resolve.
		if (FacilityGameObjects.ContainsKey (gameObject)) {
						
			return FacilityGameObjects [gameObject];
		}
					
		return null;
	}
	
	/// <summary>
	/// 获取空闲工人小屋
	/// </summary>
	public WorkerHut GetFreeWorkerHut ()
	{

        // Returns the first worker hut whose BuildingId is 0; if none matches, Find gives the
        // default value.
        var entry = WorkerHuts.Find(w => w.BuildingId == 0);
        return entry;
	}
	
	/// <summary>
	/// 外部可调用, 用于添加点击节点对象
	/// </summary>
	public void AddFacilityGameObjects (Facility facility)
	{
					
		// Registering an object a second time is ignored, so the first facility mapped to that
		// object keeps it.
		if (!FacilityGameObjects.ContainsKey (facility.GameObject)) {
						
			FacilityGameObjects.Add (facility.GameObject, facility);
		}
	}
	
    /// <summary>
    /// 外部可调用, 用于移除点击节点对象
    /// </summary>
    public void RemoveFacilityGameObjects(Facility facility)
    {
        // Removing an object that was never registered does nothing.
        if (FacilityGameObjects.ContainsKey(facility.GameObject))
        {
            FacilityGameObjects.Remove(facility.GameObject);
        }
    }
	public int GetFaiclityNumber (FacilityTemplate facilityTemplate)
	{
					
		int number = 0;
					
		foreach (Facility town in Facilities.Values) {
						
			// Counts placed buildings that share the template's BuildType. When the given template
			// is not a building, the count is always 0.
			if (town.FacilityTemplate.FacilityCase == facilityTemplate.FacilityCase && town.FacilityTemplate.FacilityCase == EFacilityCase.Building
				&& town.FacilityTemplate.BuildType == facilityTemplate.BuildType) {
							
				number ++;
			}
		}
					
		return number;
	}
	
	#endregion
}
