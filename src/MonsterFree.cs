/*
 * Runs one monster model that wanders between the rooms of a town around its home building.
 * CreatMonsterFree instantiates the model; for heroes it also attaches a level label, a sleep
 * effect and a blood bar. It then calls InitInfo, which seeds a per-instance random generator,
 * places the monster at a random spot in its building's room and sets up a ground shadow. Each
 * LateUpdate dispatches on mMState: Free counts down and then calls MoveTo, which builds waypoints
 * through stairs with GetKeyPoints, and UpdateMove walks toward the first waypoint until the list
 * is used up. Update keeps a hero's blood bar in step with the town's hero HP.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 怪物自由移动
/// </summary>
public class MonsterFree : MonoBehaviour
{
    /// <summary>
    /// Each member is turned into a clip name with ToString() in Play, UpdateHappy and UpdateSleep,
    /// so each name must match a clip on the model's Animation component.
    /// </summary>
    private enum AnimationName
    {
        Run,
        Stand,
        Victory,
        Sleep,
    }

    /// <summary>
    /// Free is the default value, so a new monster starts in Free and begins its first move on the
    /// first LateUpdate. Sleep is entered and left only through Sleep(bool).
    /// </summary>
    private enum MovementState
    {
        /// <summary>
        /// 自由走动
        /// </summary>
        Free,
        /// <summary>
        /// 移动
        /// </summary>
        Move,

        Victory,

        Sleep,
    }

    /// <summary>
    /// InitInfo places each monster at depth randomZ = ZIndexMax + (ZIndexMin - ZIndexMax) *
    /// randomValue. For example, randomValue 0.5 gives -60 + (-120 * 0.5) = -120. Heroes use
    /// randomValue 1.5 or similar, giving -240, which lies past ZIndexMin.
    /// </summary>
    public static float ZIndexMin = -180;

    public static float ZIndexMax = -60;

    /// <summary>
    /// Shared counter read only through RandomSeed, so monsters created one after another get
    /// different seeds.
    /// </summary>
    private static int mRandomSeed;

    /// <summary>
    /// 怪物的巢
    /// </summary>
    public Building mBuilding;
    public MonsterTemplate Template;

    private System.Random mRandom;
    public BloodBar HeroBloodBar;
    public BattleUnit BattleUnitComp;

    /// <summary>
    /// 怪物状态
    /// </summary>
    MovementState mMState;
    /// <summary>
    /// 移动方向
    /// </summary>
    Vector3 mMoveVector;

    /// <summary>
    /// Waypoints of the current move; index 0 is the point being walked to and is removed once
    /// passed.
    /// </summary>
    List<Vector3> mMovePoints;

    /// <summary>
    /// Room the monster last stood in; GetKeyPoints starts paths here and refreshes it from the
    /// world position for walking monsters.
    /// </summary>
    int mBeforeRows;
    int mBeforeColumns;
    /// <summary>
    /// Room chosen by MoveTo; used by flying and same-row paths and copied into mBeforeRows/Columns
    /// when a path ends.
    /// </summary>
    int mTargetRows;
    int mTargetColumns;
    /// <summary>
    /// StandPoint的在prefab中的高度差
    /// </summary>
    float mStandPointYOffset = 0;

    /// <summary>
    /// State restored when the Victory clip ends; Play also uses it to choose whether Run or Stand
    /// is queued after Victory.
    /// </summary>
    MovementState mBeforeHappy;
    /// <summary>
    /// Multiplied by 1.8 and subtracted from the stand height in GetRandomRoomPosition; heroes are
    /// fixed at 1, so they stand 1.8 units lower.
    /// </summary>
    float randomOffsetY = 0;
    float randomZ = 0;
    /// <summary>
    /// Shadow transform, either a child of the prefab or one created in InitInfo; null for flying
    /// monsters.
    /// </summary>
    Transform mShadow;

    /// <summary>
    /// 自动由走动将倒计时
    /// </summary>
    private static int mFreeTime = 10;

    /// <summary>
    /// 在设施内自由走动倒计时
    /// </summary>
    float mFreeTimeLeft;

    /// <summary>
    /// 等级显示
    /// </summary>
	public GameObject mLevel;
    /// <summary>
    /// 创建一个自由移动的MonsterFree星妖
    /// </summary>
    /// <param name="template"></param>
    /// <returns></returns>
    public static MonsterFree CreatMonsterFree(MonsterTemplate template, int star, Building building)
    {
        // Returns null without creating anything if the template is missing or the prefab fails to
        // instantiate, so callers must check the result.
        if (null == template)
        {
            return null;
        }
        GameObject go = GameApp.InstantiatePrefab(template.Model);
        if (go == null)
        {
            return null;
        }

        go.name = "Monster_" + template.TemplateID;
        // Removes the prefab's AnimationController; clips on this model are played through Play
        // instead.
        Object.Destroy(go.GetComponent<AnimationController>());

        MonsterFree free = go.AddComponent<MonsterFree>();
        //绑定血条
        if (template.IsItHero)
        {
			// The hero's level label is a copy of the HeroLevel panel's label, parented under that
			// panel; LateUpdate moves it over the model every frame.
			HeroLevelController mHlc =((HeroLevelController) GameApp.GameGui.GetUI(EUiPanel.HeroLevel));
			free.mLevel = GameObject.Instantiate(mHlc.mLevel);
			free.mLevel.transform.parent = mHlc.gameObject.transform;
			free.mLevel.transform.localScale = Vector3.one; 
			free.mLevel.SetActive(true);
			free.mLevel.GetComponent<HeroLevelIcon>().mLevel.text = template.Level.ToString();
            //  睡觉的粒子！
            GameObject sore = GameApp.InstantiatePrefab("Effect/Prefabs/SleepFx/Comafx");
            // The effect is created inactive under the name "Comafx"; UpdateSleep turns it on and
            // the other state updates turn it off, all finding it by this name.
            sore.transform.parent = go.transform;
            sore.transform.localPosition = new Vector3(0, 0, -350);
            sore.name = "Comafx";
            sore.SetActive(false);

            // The blood bar hangs under the model's HeadPoint child, so the model must have one;
            // Update shows it and fills it from the town's hero HP.
            BloodBar bar = GameApp.BattleSystem.Assist.InitBloodBar(false);
            bar.InitObject(false);
            free.HeroBloodBar = bar;
            bar.Bloodred.SetActive(false);
            free.HeroBloodBar.transform.parent = XUtility.FindGameObjectInChildrenRecursively(go, "HeadPoint").transform;
            free.HeroBloodBar.transform.localPosition = Vector3.zero;
            free.HeroBloodBar.gameObject.SetActive(true);
            // Enables the child named "Horror" plus the star count, for example "Horror3" for star
            // 3, if the model has it.
            if (null != XUtility.FindGameObjectInChildrenRecursively(go, "Horror" + star))
            {
                XUtility.FindGameObjectInChildrenRecursively(go, "Horror" + star).gameObject.SetActive(true);
            }
        }
        // Runs for heroes and ordinary monsters alike; without it mBuilding stays null and
        // LateUpdate does nothing.
        free.InitInfo(building, template);


        return free;
    }

    /// <summary>
    /// Returns the counter, then increments it. After returning 10000 the next read resets it to 0,
    /// so seeds cycle from 0 to 10000.
    /// </summary>
    private static int RandomSeed
    {
        get 
        {
            if (mRandomSeed > 10000)
            {
                mRandomSeed = 0;
            }
            return mRandomSeed++;
        }
    }
	void LateUpdate()
	{
		// Nothing moves until InitInfo has set mBuilding.
		if (mBuilding == null)
			return;
		float elapsed = Time.deltaTime;
		switch (mMState)
		{
		case MovementState.Move:
			UpdateMove(elapsed);
			break;
		case MovementState.Free:
			UpdateFree(elapsed);
			break;
		case MovementState.Victory:
			UpdateHappy(elapsed);
			break;
		case MovementState.Sleep:
			UpdateSleep(elapsed);
			break;
		default:
			break;
		}
		
		
		// The level label is shown only while none of the PveMenu, GuildBattleMenu, HeroSummon and
		// Formation panels is open; otherwise it is hidden.
		if (mLevel != null&&!GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu)&&!GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleMenu)&&!GameApp.GameGui.IsOpenUi(EUiPanel.HeroSummon)&&!GameApp.GameGui.IsOpenUi(EUiPanel.Formation))
        {   
            if (!mLevel.activeSelf)
            {
                mLevel.SetActive(true);
            }
            //改变级别显示坐标的大小  这样只要定义一个固定的级别就行了  
			var pos = WorldToUI(this.gameObject.transform.position);

			// The label is placed at the UI-camera world point that overlays the model's position
			// on screen.
			mLevel.transform.position= new Vector3(pos.x,pos.y,pos.z);
		}
		else
		{
			if (mLevel != null && mLevel.activeSelf)
			{
				mLevel.SetActive(false);
			}
		}
	
  	}

	void Update() 
    {
        // Update waits until a player town exists.
        if (GameApp.GameWorld.PlayerTown == null)
        {
            return;
        }
        // Only heroes in the player's own town that have an entry in Heroes update their bar.
        if (Template != null && Template.IsItHero && GameApp.GameWorld.IsPlayersTown)
        {
            if (GameApp.GameWorld.PlayerTown.Heroes.ContainsKey(Template.HeroType))
            {//更新量
                float value = GameApp.GameWorld.PlayerTown.Heroes[Template.HeroType].mHpLife;
                // mHpLife is passed with a maximum of 1, so it is read as a fraction where 1 means
                // full health.
                HeroBloodBar.UpdateBlood(value, 1);
                // The bar is a descendant of the model, so it is mirrored whenever the model
                // flips. Giving its x scale the same sign as the model's cancels that mirroring.
                if (this.gameObject.transform.localScale.x > 0)
                {
                    if (HeroBloodBar.transform.localScale.x < 0)
                    {
                        HeroBloodBar.transform.localScale = new Vector3(-HeroBloodBar.transform.localScale.x, HeroBloodBar.transform.localScale.y, HeroBloodBar.transform.localScale.z);
                    }
                }
                if (this.gameObject.transform.localScale.x < 0)
                {
                    if (HeroBloodBar.transform.localScale.x > 0)
                    {
                        HeroBloodBar.transform.localScale = new Vector3(-HeroBloodBar.transform.localScale.x, HeroBloodBar.transform.localScale.y, HeroBloodBar.transform.localScale.z);
                    }
                }
                // The bar is hidden only at exactly full health (value 1) and shown at any other
                // value.
                if (value == 1 && HeroBloodBar.gameObject.activeSelf == true)
                {
                    HeroBloodBar.gameObject.SetActive(false);
                }
                else if (value != 1 && HeroBloodBar.gameObject.activeSelf == false)
                {
                    HeroBloodBar.gameObject.SetActive(true);
                }
            }
        }
	}
	/// <summary>
	/// Only heroes have mLevel, so for other monsters this does nothing.
	/// </summary>
	public void UpdateLevel(int level)
	{
		if (mLevel != null) 
		{
            mLevel.GetComponent<HeroLevelIcon>().mLevel.text = level.ToString();
		}
	}
    /// <summary>
    /// 初始化怪物
    /// </summary>
    /// <param name="building">怪物属于哪个建筑</param>
    /// <param name="template">怪兽模型</param>
    public void InitInfo(Building building, MonsterTemplate template)
    {
        // A fresh generator per init, seeded from the shared counter, so monsters created together
        // do not walk in lockstep.
        mRandom = new System.Random(RandomSeed);
        mBuilding = building;
        Template = template;

        // The start room is the building's own location.
        mBeforeRows = mBuilding.LocationRows;
        mBeforeColumns = mBuilding.LocationColumns;

        // Height of the root above its StandPoint child, so positions computed for the feet can be
        // applied to the root; the model must have a StandPoint child.
        mStandPointYOffset = transform.position.y - transform.FindChild("StandPoint").position.y;

        float randomValue;
        if (Template.IsItHero)
        {
            randomOffsetY = 1;
            // Heroes draw randomValue from [1, 2) and so always sit deeper than non-heroes, whose
            // value is in [0, 1).
            randomValue = 1 + (float)mRandom.NextDouble();

        }
        else
        {
            randomOffsetY = (float)mRandom.NextDouble();
            randomValue = randomOffsetY;
        }
        randomZ = ZIndexMax + (ZIndexMin - ZIndexMax) * randomValue;
        // randomOffsetY and randomZ must be set before this call, because GetRandomRoomPosition
        // reads both.
        transform.position = GetRandomRoomPosition(mBeforeRows, mBeforeColumns);

        // Flying monsters get no shadow.
        if (!template.FlightProperties)
        {
            Transform shadowStand = transform.FindChild("StandPoint");
            Transform shadow = shadowStand.Find("Charactershadow");
            if (null == shadow)
            {
                // 我创建
                GameObject shadowGo = GameApp.InstantiatePrefab("Effect/Prefabs/Charactershadow");
                // A created shadow sits at the StandPoint's x and y but at depth ZIndexMax.
                shadowGo.transform.position = new Vector3(shadowStand.position.x, shadowStand.position.y, ZIndexMax);
                shadowGo.transform.parent = transform;
                shadowGo.name = "Charactershadow";
                mShadow = shadowGo.transform;
                if (shadowGo != null)
                {
                    if (template.IsItHero)
                    {
                        if (template.HeroType == EHeroType.GhostWarrior
                            || template.HeroType == EHeroType.Lava
                            || template.HeroType == EHeroType.Yeti
                            || template.HeroType == EHeroType.Mummy)
                        {
                            // Heroes get a shadow at twice the prefab size for these four hero
                            // types and 1.5 times the size for all others.
                            shadowGo.transform.localScale *= 2.0f;
                        }
                        else
                        {
                            shadowGo.transform.localScale *= 1.5f;
                        }
                    }
                    else if (template.MonsterType == EMonsterType.FlyBoom)
                    {
                        // FlyBoom monsters shrink their shadow to 1 percent.
                        shadowGo.transform.localScale *= 0.01f;
                    }
                }
            }
            else
            {
                // 预置身上包含影子
                shadow.gameObject.SetActive(true);
                mShadow = shadow;
            }
        }
    }
	/// <summary>
	/// Projects a world point to the screen through the main game camera, then back into world
	/// space through the UI camera, so a UI object placed there overlays the model.
	/// </summary>
	private Vector3 WorldToUI(Vector3 point)
	{
		Vector3 Pos = CameraControl.Instance.gameObject.GetComponent<Camera>().WorldToScreenPoint(point);
		Vector3 UIPos = GameGui.GameUICamera.ScreenToWorldPoint(Pos);
		return UIPos;
	}
    /// <summary>
    /// 显示兴奋
    /// </summary>
    public void Happy()
    {
        // Records the current state unless it is already Sleep or Victory, so that returning from
        // Victory never lands in either of those states.
        if (mMState != MovementState.Sleep && mMState != MovementState.Victory)
        {
            mBeforeHappy = mMState;
        }
    }

    /// <summary>
    /// 睡觉
    /// </summary>
    public void Sleep(bool sleep)
    {
        // Calling with the state it is already in does nothing; waking always returns to Free and
        // the Stand clip.
        if (mMState == MovementState.Sleep && !sleep)
        {
            mMState = MovementState.Free;
            Play(AnimationName.Stand);
        }
        else if (mMState != MovementState.Sleep && sleep)
        {
            mMState = MovementState.Sleep;
            Play(AnimationName.Sleep);
        }
    }

    Vector3 GetRandomRoomPosition(int rows, int columns)
    {

        // If no room exists at that location, the result is Vector3.zero.
        Room room = mBuilding.mTown.GetRoomByLocation(rows, columns);

        if (room != null)
        {
            // x is uniform between the room's left and right edges; for example, edges 0 and 10
            // with NextDouble 0.3 give x = 3. y is the right edge's height plus the stand offset
            // minus randomOffsetY * 1.8, and z is this monster's fixed depth.
            float x = ((float)(room.RoomRightWorldPoint.x - room.RoomLeftWorldPoint.x) * (float)mRandom.NextDouble()) + room.RoomLeftWorldPoint.x;
            return new Vector3(x, room.RoomRightWorldPoint.y + mStandPointYOffset - randomOffsetY * 1.8f, randomZ);
        }
        return Vector3.zero;
    }
    int GetRandomColumns()
    {
        // The upper bound is exclusive, giving columns 0 to ColumnsNumber - 1.
        return mRandom.Next(0, mBuilding.mTown.ColumnsNumber);
    }
    Vector3 GetRandomFloorPosition(int rows)
    {
        return GetRandomRoomPosition(rows, GetRandomColumns());
    }


    /// <summary>
    /// Sets the Move state and builds the path. The path end passed to GetKeyPoints is the
    /// building's own location, while the given row and column are kept as the target for the
    /// flying and same-row cases.
    /// </summary>
    void MoveTo(int rows, int columns)
    {
        mMState = MovementState.Move;
        mTargetRows = rows;
        mTargetColumns = columns;
        mMovePoints = GetKeyPoints(mBuilding.LocationRows, mBuilding.LocationColumns);//计算下一个需要走的房间
        InitMoveNewTartgetPosition();
    }
    List<Vector3> GetKeyPoints(int rows, int columns)
    {
        List<Vector3> points = new List<Vector3>();
        // Flying monsters skip stairs and head straight to a random point in the target room.
        if (Template.FlightProperties)
        {
            points.Add(GetRandomRoomPosition(mTargetRows, mTargetColumns));
            return points;
        }
        else
        {
            // Walking monsters restart from the room they are in now, if one is found at their
            // position.
            Room room = mBuilding.mTown.GetRoomByWorldPosition(transform.position);
            if (room != null)
            {
                mBeforeRows = room.Rows;
                mBeforeColumns = room.Columns;
            }
        }
        // Stairs is indexed by row. If the start room holds its row's stair, the path first steps
        // to a point inside that room.
        if (mBuilding.mTown.Stairs[mBeforeRows].LocationColumns == mBeforeColumns)
        {
            points.Add(GetRandomRoomPosition(mBeforeRows, mBeforeColumns));
        }
        // Going up from row 1 to row 3 adds stair 1 and the room above it, then stair 2 and the
        // room above it. It ends on row 3 at columns plus a random offset below the facility's
        // Tile count.
        if (rows > mBeforeRows)
        {
            for (int i = mBeforeRows; i <= rows; i++)
            {
                if (i == rows)
                {
                    points.Add(GetRandomRoomPosition(rows, columns + mRandom.Next(mBuilding.FacilityTemplate.Tile)));
                    continue;
                }
                Stair stair = mBuilding.mTown.Stairs[i];
                points.Add(GetRandomRoomPosition(stair.LocationRows, stair.LocationColumns));
                points.Add(GetRandomRoomPosition(stair.LocationRows + 1, stair.LocationColumns));
            }
        }
        else if (rows < mBeforeRows)
        {
            // Going down uses the stair of the row below, Stairs[i - 1], entering at its upper
            // room and leaving at its lower one.
            for (int i = mBeforeRows; i >= rows; i--)
            {
                if (i == rows)
                {
                    points.Add(GetRandomRoomPosition(rows, columns + mRandom.Next(mBuilding.FacilityTemplate.Tile)));
                    continue;
                }
                Stair stair = mBuilding.mTown.Stairs[i - 1];
                points.Add(GetRandomRoomPosition(stair.LocationRows + 1, stair.LocationColumns));
                points.Add(GetRandomRoomPosition(stair.LocationRows, stair.LocationColumns));
            }
        }
        else
        {
            // On the same row the path is a single point in the target room.
            points.Add(GetRandomRoomPosition(mTargetRows, mTargetColumns));
        }
        
        
        return points;
    }
    void InitMoveNewTartgetPosition()
    {
        
        // The shadow is detached while the model flips and then reattached, so it keeps its world
        // scale and is not mirrored.
        if (mShadow != null)
        {
            mShadow.parent = null;
        }
        Vector3 vect = mMovePoints[0] - transform.position;
        Vector3 planarDirection = new Vector3(vect.x, vect.y, 0);
        // Dividing the direction by (distance / Speed) yields a vector of length Speed; for
        // example, (3,4) with Speed 2 gives (1.2,1.6) units per second.
        Vector3 velocity = planarDirection / (planarDirection.magnitude / Template.Speed);
        mMoveVector = new Vector3(velocity.x, velocity.y, 0);
        //水平坐标因为cell的位置显示在界面中间 所以 要注意缩放的位置
        if (mMoveVector.x > 0)
        {
            if (transform.localScale.x < 0)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
        }
        else
        {
            if (transform.localScale.x > 0)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
        }
        if (mShadow != null)
        {
            mShadow.parent = transform;
        }
        
    }

    void UpdateMove(float elapsed)
    {
        bool needNextPoint = false;
        if (mMovePoints.Count > 0)
        {
            Vector3 pos = mMovePoints[0];
            transform.Translate(mMoveVector.x * elapsed, mMoveVector.y * elapsed, 0);
            // A waypoint counts as reached once the x position passes it in the direction of
            // travel; y is not checked.
            if (mMoveVector.x > 0)
            {
                if (transform.position.x > pos.x)
                {
                    needNextPoint = true;
                }
            }
            else
            {
                if (transform.position.x < pos.x)
                {
                    needNextPoint = true;
                }
            }
            if (needNextPoint)
            {
                //移动到目的地
                if (mBuilding.LocationRows == mTargetRows)
                {
                    mMovePoints.Remove(pos);
                    if (mMovePoints.Count > 0)
                    {
                        InitMoveNewTartgetPosition();
                    }
                }
                else
                {
                    mMState = MovementState.Free;
                    mFreeTimeLeft = 0;
                    mMovePoints.Clear();
                }

            }
        }
        else
        {
            // When no waypoints remain, the target becomes the new current room and the monster
            // stands.
            mBeforeRows = mTargetRows;
            mBeforeColumns = mTargetColumns;
            mMState = MovementState.Free;
            Play(AnimationName.Stand);
        }

        // A hero's sleep effect is hidden whenever it walks.
        if (Template.IsItHero && transform.FindChild("Comafx").gameObject.activeSelf)
        {
            transform.FindChild("Comafx").gameObject.SetActive(false);
        }
    }

    void UpdateFree(float elapsed)
    {
        if (mMState == MovementState.Free)
        {
            mFreeTimeLeft -= elapsed;
            if (mFreeTimeLeft < 0)
            {
                // When the countdown expires, the monster walks to a random column on its
                // building's row. The next wait is Next(5, mFreeTime), a whole number from 5 to 9
                // seconds.
                MoveTo(mBuilding.LocationRows, GetRandomColumns());
                Play(AnimationName.Run);
                mFreeTimeLeft = mRandom.Next(5, mFreeTime);
            }
            if (Template.IsItHero && transform.FindChild("Comafx").gameObject.activeSelf)
            {
                transform.FindChild("Comafx").gameObject.SetActive(false);
            }
        }
    }

    void UpdateHappy(float elapsed)
    {//兴奋
        if (mMState == MovementState.Victory)
        {
            // When the one-shot Victory clip has finished, loop mode is restored and the state
            // before Victory is resumed.
            if (!GetComponent<Animation>().IsPlaying(AnimationName.Victory.ToString()))
            {
                GetComponent<Animation>().wrapMode = WrapMode.Loop;
                mMState = mBeforeHappy;
            }
            if (Template.IsItHero && transform.FindChild("Comafx").gameObject.activeSelf)
            {
                transform.FindChild("Comafx").gameObject.SetActive(false);
            }
        }
    }

    void UpdateSleep(float elasped)
    {
        if (mMState == MovementState.Sleep)
        {
            // Once the Sleep clip is no longer playing, the wrap mode is set back to loop; the
            // hero's sleep effect stays shown while asleep.
            if (!GetComponent<Animation>().IsPlaying(AnimationName.Sleep.ToString()))
            {
                GetComponent<Animation>().wrapMode = WrapMode.Loop;
            }
            if (Template.IsItHero && !transform.FindChild("Comafx").gameObject.activeSelf)
            {
                transform.FindChild("Comafx").gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 动画播放控制
    /// </summary>
    void Play(AnimationName name)
    {
        // Each clip cross-fades in over 0.2 seconds and starts at once. Victory plays once and is
        // followed by a queued Run or Stand, chosen by mBeforeHappy; every other clip loops.
        string animationName = name.ToString();
        if (name == AnimationName.Victory)
        {
            GetComponent<Animation>().CrossFadeQueued(animationName, 0.2f, QueueMode.PlayNow);
            GetComponent<Animation>().wrapMode = WrapMode.Once;
            if (mBeforeHappy == MovementState.Move)
            {
                GetComponent<Animation>().CrossFadeQueued(AnimationName.Run.ToString(), 0.2f, QueueMode.CompleteOthers);
            }
            else if (mBeforeHappy == MovementState.Free)
            {
                GetComponent<Animation>().CrossFadeQueued(AnimationName.Stand.ToString(), 0.2f, QueueMode.CompleteOthers);
            }
        }
        else
        {
            GetComponent<Animation>().CrossFadeQueued(animationName, 0.2f, QueueMode.PlayNow);
            GetComponent<Animation>().wrapMode = WrapMode.Loop;
        }
    }
}
