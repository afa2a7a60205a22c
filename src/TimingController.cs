/*
 * Keeps floating UI markers over town buildings: upgrade timers, the laboratory research bar,
 * magic room points, free sentry room icons, barracks training icons, tips and timers, guide head
 * tips, a dragon satiety bar and an alchemy progress bar. Each marker is placed by projecting the
 * building center to screen space through the main camera, then back to world space through the UI
 * camera. PresentData runs the per-frame updates once Start has run and a player town exists.
 * While the camera moves, OnMoveCamera hides every marker and pauses updates, then repositions and
 * shows them when the camera stops. Per-building marker clones live in static dictionaries keyed
 * by building.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimingController : GuiController
{
    /// <summary>
    /// Template objects like this one are cloned with Instantiate into the template's parent at its
    /// scale; the template itself is left as it is.
    /// </summary>
    public GameObject TimeBar;
    public GameObject MonsterIconObj;
    public UISprite MonsterIcon;
    public GameObject FreeIcon;
    public GameObject TrainIcon;
    public GameObject TrainTimeBar;
    public GameObject TrainTips;
    public GameObject MagicPower;
    /// <summary>
    /// Looked up from MagicPower on its first update and cached after that.
    /// </summary>
    private UISlider MagicPowerTimeSlider;
    private UILabel MagicPowerTimeLabel;
    public GameObject GuideHeadIcon;
    public UISlider dragonHungryBar;
    public UILabel dragonHungryLabel;

    /// <summary>
    /// Clone of TimeBar, made once in BeforeShow and reused for the laboratory research timer.
    /// UpdateRearch, AnimationHidden and AninationShow read it, so BeforeShow must run before them.
    /// </summary>
    private GameObject MonsterTimeBar;

    /// <summary>
    /// These maps are static, so every instance shares them, and Start clears them. Each value is a
    /// marker clone that is destroyed when its entry is removed.
    /// </summary>
    private static Dictionary<Building, GameObject> mTimingBars = new Dictionary<Building, GameObject>();
    private static Dictionary<SentryRoom, GameObject> mFreeIcons = new Dictionary<SentryRoom, GameObject>();
    private static Dictionary<Barracks, GameObject> mTrainIcons = new Dictionary<Barracks, GameObject>();
    private static Dictionary<Barracks, GameObject> mTrainTimeBars = new Dictionary<Barracks, GameObject>();
    private static Dictionary<Barracks, GameObject> mTrainTips = new Dictionary<Barracks, GameObject>();
    private static Dictionary<Facility, GameObject> mGuideHeadTips = new Dictionary<Facility, GameObject>();

    /// <summary>
    /// Set by Start; PresentData and OnMoveCamera do nothing until then.
    /// </summary>
    private bool mIsInit;
    /// <summary>
    /// True between a camera move start and the following stop. While it is set, PresentData skips
    /// all updates, so hidden markers are neither moved nor recreated.
    /// </summary>
    private bool mIsMoving = false;
    public TimingTechBar techBar;
    public void Start()
    {
        // Clearing removes the map entries without destroying any GameObjects they referenced.
        mTimingBars.Clear();
        mFreeIcons.Clear();
        mTrainIcons.Clear();
        mTrainTimeBars.Clear();
        mTrainTips.Clear();
        mGuideHeadTips.Clear();

        mIsInit = true;

        // Camera movement events drive the hide and show passes through OnMoveCamera.
        GameApp.GameGui.OnMoveCamera += OnMoveCamera;
    }

    public override void BeforeShow()
    {
        gameObject.SetActive(true);

        if (MonsterTimeBar == null)
        {
            // The timer is cloned under the template's parent at the same scale and stays hidden
            // until UpdateRearch finds research time left.
            MonsterTimeBar = Instantiate(TimeBar, TimeBar.transform.position, Quaternion.identity);
            MonsterTimeBar.transform.parent = TimeBar.transform.parent;
            MonsterTimeBar.transform.localScale = TimeBar.transform.localScale;
            MonsterTimeBar.SetActive(false);
        }

        if (GameApp.GameWorld.PlayerTown != null)
        {
            // Places and shows the markers already in the maps. mIsMoving is reset afterwards so
            // that PresentData resumes updating.
            AninationShow();
            mIsMoving = false;
        }
    }

    public override void PresentData(float elapsed)
    {
        // These checks come first because the update methods read PlayerTown members without
        // checking it for null themselves.
        if (!mIsInit || GameApp.GameWorld.PlayerTown == null)
            return;

        if (mIsMoving)
            return;

        UpdateInfo();
    }

    private void UpdateInfo()
    {
		// Upgrade timers, research and magic power run only when the current town has an upgrade
		// list; the other updates need only a current town.
		if (GameApp.GameWorld.CurrentTown != null && GameApp.GameWorld.CurrentTown.UpGradeBuildings != null) {
	        UpdateBuildingUpgrade();
	        UpdateRearch();
	        UpdateMagicPower();
		}

        if (GameApp.GameWorld.CurrentTown != null)
        {
            UpdateSentryRoom();
            UpdateBarracks();
            UpdateGuideHead();
            UpdateDragonHungry();
            UpdateAlchemyMakings();
        }
    }

    private void UpdateBuildingUpgrade()
    {
        var _buildings = GameApp.GameWorld.CurrentTown.UpGradeBuildings;
        foreach (var _building in _buildings)
        {
            // A building that is new to the upgrade list gets a cloned bar placed over its center.
            // The bar's position is set only here and in AninationShow, not on every frame.
            if (!mTimingBars.ContainsKey(_building))
            {
                var _obj = Instantiate(TimeBar, TimeBar.transform.position, Quaternion.identity);
                _obj.transform.parent = TimeBar.transform.parent;
                _obj.transform.localScale = TimeBar.transform.localScale;
                _obj.SetActive(true);

                mTimingBars.Add(_building, _obj);

                // The building center goes from world to screen through the main camera, then from
                // screen back to world through the UI camera. The bar keeps its own z.
                Vector3 _pos = Camera.main.WorldToScreenPoint(_building.GetFacilityCenterPostion());
                Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, _obj.transform.position.z);
                _obj.transform.position = _nextPos;
            }
        }

        // Every building in the list is a key by this point, so a count mismatch means the map
        // holds extra entries for buildings that left the list. Only then are those entries found
        // and destroyed. For example, a list of 2 against a map of 3 means one stale bar.
        if (mTimingBars.Count != _buildings.Count)
        {
            // Removals are collected first because a Dictionary cannot be changed while it is
            // being enumerated.
            List<Building> _destroyBuilding = new List<Building>();
            foreach (var _building in mTimingBars.Keys)
            {
                if (!_buildings.Contains(_building))
                {
                    _destroyBuilding.Add(_building);
                }
            }
            foreach (var _building in _destroyBuilding)
            {
                Destroy(mTimingBars[_building]);
                mTimingBars.Remove(_building);
            }
        }

        List<Building> _destroy = new List<Building>();
        foreach (var _pair in mTimingBars)
        {
            var _building = _pair.Key;
            var _obj = _pair.Value;
            var _slider = _obj.GetComponent<UISlider>();
            var _label = _obj.GetComponentInChildren<UILabel>();
            // Progress comes from the building itself. A bar whose left time is 0 or less is
            // destroyed after this pass; if the building is still in the upgrade list next frame,
            // it gets a new bar.
            _slider.value = _building.GetFinishUpgradeTimePercent();
            _label.text = _building.GetFinishUpgradeLeftTimeString();
            if (_building.GetFinishUpgradeLeftTime() <= 0)
                _destroy.Add(_building);
        }
        foreach (var _building in _destroy)
        {
            Destroy(mTimingBars[_building]);
            mTimingBars.Remove(_building);
        }
    }

    private void UpdateRearch()
    {
        if (GameApp.GameWorld.PlayerTown.Laboratory != null)
        {
            var _lab = GameApp.GameWorld.PlayerTown.Laboratory;
            // While time is left, the shared icon and timer are shown; otherwise both are hidden
            // on every call.
            if (_lab.LevelUpTimeLeft > 0)
            {
                // Placement happens only on the call that activates the pair, so it stays where it
                // was put until it is hidden or reshown by AninationShow.
                if (!MonsterIconObj.activeInHierarchy)
                {
                    MonsterIconObj.SetActive(true);
                    MonsterTimeBar.SetActive(true);
                    Vector3 _pos = Camera.main.WorldToScreenPoint(_lab.GetFacilityCenterPostion());
                    Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                    Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, MonsterTimeBar.transform.position.z);
                    MonsterTimeBar.transform.position = _nextPos;
                    MonsterIconObj.transform.position = _nextPos;
                }
                var _slider = MonsterTimeBar.GetComponent<UISlider>();
                var _label = MonsterTimeBar.GetComponentInChildren<UILabel>();

                // ResearchType picks the icon source. Type 1 uses the monster's face and type 2
                // the magic's face, both from atlas 2; type 3 uses the tech's own icon and atlas.
                // Any other value, or a null item for its type, logs an error and leaves the
                // previous sprite in place.
                if (_lab.CurrentLevelUpMonster != null && _lab.ResearchType == 1)
                {
                    MonsterIcon.spriteName = _lab.CurrentLevelUpMonster.ExtendTemplate.Face;
                    MonsterIcon.atlas = GameGui.GetAtlas(2);
                }
                else if (_lab.CurrentLevelUpMagic != null && _lab.ResearchType == 2)
                {
                    MonsterIcon.spriteName = _lab.CurrentLevelUpMagic.Face;
                    MonsterIcon.atlas = GameGui.GetAtlas(2);
                }
                else if (_lab.CurrenLevelUpTech != null && _lab.ResearchType == 3)
                {
                    MonsterIcon.spriteName = _lab.CurrenLevelUpTech.Icon;
                    MonsterIcon.atlas = _lab.CurrenLevelUpTech.AtlasIcon;
                }
                else
                {
                    Debug.LogError("lab upgrade type is error" + _lab.ResearchType);
                }

                // The label shows the remaining time truncated to whole seconds.
                _slider.value = _lab.GetFinishLevelUpTimePercent();
                _label.text = GameWorld.GetTimeString((int)_lab.LevelUpTimeLeft);
            }
            else
            {
                MonsterIconObj.SetActive(false);
                MonsterTimeBar.SetActive(false);
            }
        }
    }

    private void UpdateMagicPower()
    {
        MagicRoom mr = GameApp.GameWorld.PlayerTown.MagicRoom;
        // The magic room marker is shown unless the room is missing or upgrading, and it is placed
        // only on the call that activates it.
        if (mr != null && mr.BuildingState != EBuildingState.Upgrade)
        {
            if (!MagicPower.activeInHierarchy)
            {
                MagicPower.SetActive(true);
                Vector3 _pos = Camera.main.WorldToScreenPoint(mr.GetFacilityCenterPostion());
                Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, MagicPower.transform.position.z);
                MagicPower.transform.position = _nextPos;
            }

            if (MagicPowerTimeSlider == null)
                MagicPowerTimeSlider = MagicPower.GetComponent<UISlider>();
            if (MagicPowerTimeLabel == null)
                MagicPowerTimeLabel = MagicPower.GetComponentInChildren<UILabel>();

            // The fraction uses float division: 3 of 10 points gives a slider value of 0.3 and the
            // label 3/10.
            MagicPowerTimeSlider.value = mr.PointNumber / (float)mr.PointMaxNumber;
            MagicPowerTimeLabel.text = mr.PointNumber + "/" + mr.PointMaxNumber;
        }
        else
        {
            MagicPower.SetActive(false);
        }
    }

    private void UpdateSentryRoom()
    {
        var _rooms = GameApp.GameWorld.CurrentTown.SentryRooms;
        foreach (var _room in _rooms)
        {
            // A room gets a free icon while it is neither full nor upgrading. Once either of those
            // changes, its icon is destroyed and its entry removed.
            if (!_room.IsFull() && _room.BuildingState != EBuildingState.Upgrade)
            {
                if (!mFreeIcons.ContainsKey(_room))
                {
                    var _obj = Instantiate(FreeIcon, FreeIcon.transform.position, Quaternion.identity);
                    _obj.transform.parent = FreeIcon.transform.parent;
                    _obj.transform.localScale = FreeIcon.transform.localScale;
                    _obj.SetActive(true);

                    mFreeIcons.Add(_room, _obj);

                    Vector3 _pos = Camera.main.WorldToScreenPoint(_room.GetFacilityCenterPostion());
                    Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                    Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, _obj.transform.position.z);
                    _obj.transform.position = _nextPos;
                }
            }
            else if (mFreeIcons.ContainsKey(_room))
            {
                Destroy(mFreeIcons[_room]);
                mFreeIcons.Remove(_room);
            }
        }
    }

    private void UpdateBarracks()
    {
        var _barracks = GameApp.GameWorld.CurrentTown.Barracks;
        foreach (var _barrack in _barracks)
        {
            // State 1 keeps a tip clone and drops any training icon and timer. State 2 keeps a
            // training icon and timer and drops any tip. Any other value drops all three.
            var _state = _barrack.GetState();
            if (_state == 1)//add do not show
            {
                if (!mTrainTips.ContainsKey(_barrack))
                {
                    var _obj = Instantiate(TrainTips, TrainTips.transform.position, Quaternion.identity);
                    _obj.transform.parent = TrainTips.transform.parent;
                    _obj.transform.localScale = TrainTips.transform.localScale;
                    _obj.SetActive(true);

                    mTrainTips.Add(_barrack, _obj);

                    Vector3 _pos = Camera.main.WorldToScreenPoint(_barrack.GetFacilityCenterPostion());
                    Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                    Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, _obj.transform.position.z);
                    _obj.transform.position = _nextPos;
                }

                // mTrainIcons and mTrainTimeBars gain and lose a barrack together, so here and in
                // the loops below a key in one is assumed to be in the other.
                if (mTrainIcons.ContainsKey(_barrack))
                {
                    Destroy(mTrainIcons[_barrack]);
                    mTrainIcons.Remove(_barrack);
                    Destroy(mTrainTimeBars[_barrack]);
                    mTrainTimeBars.Remove(_barrack);
                }
            }
            else if (_state == 2)//show
            {
                if (!mTrainIcons.ContainsKey(_barrack))
                {
                    var _icon = Instantiate(TrainIcon, TrainIcon.transform.position, Quaternion.identity);
                    _icon.transform.parent = TrainIcon.transform.parent;
                    _icon.transform.localScale = TrainIcon.transform.localScale;
                    _icon.transform.gameObject.SetActive(true);
                    mTrainIcons.Add(_barrack, _icon);

                    Vector3 _posIcon = Camera.main.WorldToScreenPoint(_barrack.GetFacilityCenterPostion());
                    Vector3 _nPosIcon = GameGui.GameUICamera.ScreenToWorldPoint(_posIcon);
                    Vector3 _nextPosIcon = new Vector3(_nPosIcon.x, _nPosIcon.y, _icon.transform.position.z);
                    _icon.transform.position = _nextPosIcon;
                }

                if (!mTrainTimeBars.ContainsKey(_barrack))
                {
                    var _bar = Instantiate(TrainTimeBar, TrainTimeBar.transform.position, Quaternion.identity);
                    _bar.transform.parent = TrainTimeBar.transform.parent;
                    _bar.transform.localScale = TrainTimeBar.transform.localScale;
                    _bar.SetActive(true);

                    mTrainTimeBars.Add(_barrack, _bar);

                    Vector3 _posIcon = Camera.main.WorldToScreenPoint(_barrack.GetFacilityCenterPostion());
                    Vector3 _nPosIcon = GameGui.GameUICamera.ScreenToWorldPoint(_posIcon);
                    Vector3 _nextPosIcon = new Vector3(_nPosIcon.x, _nPosIcon.y, _bar.transform.position.z);
                    _bar.transform.position = _nextPosIcon;
                }
                if (mTrainTips.ContainsKey(_barrack))
                {
                    Destroy(mTrainTips[_barrack]);
                    mTrainTips.Remove(_barrack);
                }
            }
            else
            {
                if (mTrainTips.ContainsKey(_barrack))
                {
                    Destroy(mTrainTips[_barrack]);
                    mTrainTips.Remove(_barrack);
                }
                if (mTrainIcons.ContainsKey(_barrack))
                {
                    Destroy(mTrainIcons[_barrack]);
                    mTrainIcons.Remove(_barrack);
                }
                if (mTrainTimeBars.ContainsKey(_barrack))
                {
                    Destroy(mTrainTimeBars[_barrack]);
                    mTrainTimeBars.Remove(_barrack);
                }
            }
        }

        // Entries are added only in state 2. On each frame their face sprite, slider and label are
        // refreshed. The slider is inverted: a train percent of 0.25 shows as 0.75.
        foreach (var _pair in mTrainIcons)
        {
            var _barrack = _pair.Key;
            var _icon = _pair.Value;
            var _bar = mTrainTimeBars[_barrack];
            var _slider = _bar.GetComponent<UISlider>();
            var _label = _bar.GetComponentInChildren<UILabel>();

            // The child named Face is looked up on every frame, so it must exist on the TrainIcon
            // template.
            _icon.transform.FindChild("Face").GetComponent<UISprite>().spriteName = _barrack.GetCurrentTrainFace();
            _slider.value = 1 - _barrack.GetCurrentTrainPercent();
            _label.text = GameWorld.GetTimeString((int)_barrack.CurrentProductingTimeLeft);
        }
    }

    private void UpdateGuideHead()
    {
        Facility fac = GameApp.GameWorld.PlayerTown.Laboratory;
        // The laboratory tip stays while the saved LaboratoryClick is 0, the lab level is above 0
        // and the player is in their own town. If any of these fails, the tip is removed.
        if (fac != null && 0 == LocalSaved.Instance.LaboratoryClick && fac.FacilityTemplate.Level > 0 && GameApp.GameWorld.IsPlayersTown)
        {
            if (!mGuideHeadTips.ContainsKey(fac))
            {
                var _go = Instantiate(GuideHeadIcon, GuideHeadIcon.transform.position, Quaternion.identity);
                _go.transform.parent = GuideHeadIcon.transform.parent;
                _go.transform.localScale = GuideHeadIcon.transform.localScale;
                _go.transform.gameObject.SetActive(true);
                mGuideHeadTips.Add(fac, _go);

                Vector3 _posIcon = Camera.main.WorldToScreenPoint(fac.GetFacilityCenterPostion());
                Vector3 _nPosIcon = GameGui.GameUICamera.ScreenToWorldPoint(_posIcon);
                Vector3 _nextPosIcon = new Vector3(_nPosIcon.x, _nPosIcon.y, _go.transform.position.z);
                _go.transform.position = _nextPosIcon;
            }
        }
        else if (fac != null && mGuideHeadTips.ContainsKey(fac))
        {
            Destroy(mGuideHeadTips[fac]);
            mGuideHeadTips.Remove(fac);
        }

        Facility magicRoom = GameApp.GameWorld.PlayerTown.MagicRoom;
        // The magic room follows the same rule using MagicRoomClick, but without the own-town
        // check. Both tips share mGuideHeadTips, keyed by facility.
        if ( magicRoom != null && 0 == LocalSaved.Instance.MagicRoomClick && magicRoom.FacilityTemplate.Level > 0)
        {
            if (!mGuideHeadTips.ContainsKey(magicRoom))
            {
                var _go = Instantiate(GuideHeadIcon, GuideHeadIcon.transform.position, Quaternion.identity);
                _go.transform.parent = GuideHeadIcon.transform.parent;
                _go.transform.localScale = GuideHeadIcon.transform.localScale;
                _go.transform.gameObject.SetActive(true);
                mGuideHeadTips.Add(magicRoom, _go);

                Vector3 _posIcon = Camera.main.WorldToScreenPoint(magicRoom.GetFacilityCenterPostion());
                Vector3 _nPosIcon = GameGui.GameUICamera.ScreenToWorldPoint(_posIcon);
                Vector3 _nextPosIcon = new Vector3(_nPosIcon.x, _nPosIcon.y, _go.transform.position.z);
                _go.transform.position = _nextPosIcon;
            }
        }
        else if (magicRoom != null && mGuideHeadTips.ContainsKey(magicRoom))
        {
            Destroy(mGuideHeadTips[magicRoom]);
            mGuideHeadTips.Remove(magicRoom);
        }
    }

    void UpdateDragonHungry() {
        // Outside the player's own town, the satiety bar is hidden and nothing else runs.
        if( !GameApp.GameWorld.IsPlayersTown ) {
            if( null != dragonHungryBar && dragonHungryBar.gameObject.activeSelf ) {
                dragonHungryBar.gameObject.SetActive(false);
            }
            return;
        }
        DragonLair lair = GameApp.GameWorld.CurrentTown.CurrentDragonRoom;
        // Unlike the other markers, this bar is repositioned on every call, and it takes the UI
        // camera point's z as it is.
        if (lair != null && lair.IsJackieChan)
        {
            if( !dragonHungryBar.gameObject.activeSelf ) {
                dragonHungryBar.gameObject.SetActive(true);
            }
            Vector3 lairPos = Camera.main.WorldToScreenPoint(lair.GetFacilityCenterPostion());
            Vector3 guiPos = GameGui.GameUICamera.ScreenToWorldPoint(lairPos);
            dragonHungryBar.transform.position = guiPos;

            // Satiety is divided by MaxSatiety and clamped to 0..1: 45 of 60 gives 0.75 and the
            // label 75%. Values above the maximum show 100%.
            float percent = Mathf.Clamp01(lair.Satiety/(float)lair.MaxSatiety);
            dragonHungryBar.value = percent;
            SetUILabelContent(dragonHungryLabel, (Mathf.RoundToInt(percent*100f)).ToString()+"%");
        }
        else {
            dragonHungryBar.gameObject.SetActive(false);
        }
    }

    private void UpdateAlchemyMakings() {
        var building = GameApp.GameWorld.CurrentTown.CurrentAlchemyRoom;
        // The alchemy bar is hidden outside the player's own town or while the alchemy room is
        // upgrading.
        if( !GameApp.GameWorld.IsPlayersTown || (building!=null && building.IsUpgradingNow())) {
            if( null != techBar && techBar.gameObject.activeSelf ) techBar.gameObject.SetActive(false);
            return;
        }
        if (building != null && building.IsMaking)
        {
            AlchemistTemplate target = AlchemistTemplate.GetTemplate(building.MakingId);
            // Icon setup runs only when the bar turns active. A new MakingId while the bar is
            // already showing keeps the old icon until the bar is hidden and shown again.
            if (!techBar.gameObject.activeSelf)
            {
                techBar.gameObject.SetActive(true);
                var itemTpl = ClientItemTemplate.GetTemplate(target.ItemType);
                // Consumable items show the combat plus sprites from the ConsumablesTemplate
                // looked up by CSubTypeID. Other items show their small icon from their own atlas.
                bool isCombatPlus = (itemTpl.ItemType == EItemType.Consumable);
                if (null != techBar.combatPlusGameObject) techBar.combatPlusGameObject.SetActive(isCombatPlus);
                if (null != techBar.itemIconSprite) techBar.itemIconSprite.cachedGameObject.SetActive(!isCombatPlus);
                if (isCombatPlus)
                {
                    var tpl = ConsumablesTemplate.GetTemplate(itemTpl.CSubTypeID);
                    if( tpl == null ) Debug.LogError("Can NOT get consumable config from id: "+itemTpl.CSubTypeID);
                    else
                    {
                        techBar.combatPlusMonsterCionSprite.spriteName = tpl.BGName;
                        SetUISpriteName(GameGui.GetAtlas("NGUI2"), techBar.combatPlusFaceSprite, tpl.Icon);
                    }
                }
                else
                {
                    SetUISpriteName(itemTpl.Atlas, techBar.itemIconSprite, itemTpl.SmallIcon);
                }
            }
            Vector3 facPos = Camera.main.WorldToScreenPoint(building.GetFacilityCenterPostion());
            Vector3 nPos = GameGui.GameUICamera.ScreenToWorldPoint(facPos);
            Vector3 nextPos = new Vector3(nPos.x, nPos.y, techBar.transform.position.z);
            techBar.transform.position = nextPos;
            // Progress is inverted from TimeLeftPercent, and the label shows EndTimeLeft truncated
            // to whole seconds.
            techBar.techBarSlider.value = 1f-building.TimeLeftPercent;
            techBar.timeLabel.text = GameWorld.GetTimeString((int)building.EndTimeLeft);
        }
        else
        {
            techBar.gameObject.SetActive(false);
        }
    }


    public void OnMoveCamera(bool isMove)
    {
        // Events are ignored before Start, without a player town, during a battle stage, or while
        // this panel is inactive; in those cases mIsMoving stays unchanged.
        if (!mIsInit || GameApp.GameWorld.PlayerTown == null || GameApp.BattleSystem.CurrentStage != null || !gameObject.activeInHierarchy)
            return;

        if (isMove)
        {
            // Only the first move event after a stop hides the markers, and only the first stop
            // event after a move shows them again, so repeated events with the same value do
            // nothing.
            if (!mIsMoving)
            {
                mIsMoving = true;
                AnimationHidden();
            }
        }
        else
        {
            if (mIsMoving)
            {
                AninationShow();
                mIsMoving = false;
            }
        }
    }

    /// <summary>
    /// Map clones are deactivated unconditionally, while the single markers are hidden only if they
    /// are currently active.
    /// </summary>
    private void AnimationHidden()
    {
        foreach (var _obj in mTimingBars.Values)
        {
            PlayHidden(_obj);
        }
        foreach (var _obj in mFreeIcons.Values)
        {
            PlayHidden(_obj);
        }
        foreach (var _obj in mTrainIcons.Values)
        {
            PlayHidden(_obj);
        }
        foreach (var _obj in mTrainTimeBars.Values)
        {
            PlayHidden(_obj);
        }
        foreach (var _obj in mTrainTips.Values)
        {
            PlayHidden(_obj);
        }
        foreach (var _go in mGuideHeadTips.Values)
        {
            PlayHidden(_go);
        }
        // MonsterIconObj follows MonsterTimeBar's state, since the two are shown and hidden as a
        // pair.
        if (MonsterTimeBar.activeInHierarchy)
        {
            PlayHidden(MonsterTimeBar);
            PlayHidden(MonsterIconObj);
        }
        if (MagicPower.activeInHierarchy)
        {
            PlayHidden(MagicPower);
        }
        if (dragonHungryBar.gameObject.activeInHierarchy) {
            PlayHidden(dragonHungryBar.gameObject);
        }
        if( techBar.gameObject.activeInHierarchy ) {
            PlayHidden( techBar.gameObject );
        }
    }

    private void PlayHidden(GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// Repositions each tracked marker over its building and replays its show animation. The dragon
    /// satiety and alchemy bars are not reactivated here; their update methods turn them back on
    /// during the next PresentData.
    /// </summary>
    private void AninationShow()
    {
        foreach (var _pair in mTimingBars)
        {
            var _building = _pair.Key;
            var _obj = _pair.Value;

            // These checks skip pairs whose key or value is missing. A destroyed GameObject
            // compares equal to null under Unity's overloaded equality.
            if (_building != null && _obj != null)
            {
                Vector3 _pos = Camera.main.WorldToScreenPoint(_building.GetFacilityCenterPostion());
                Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, _obj.transform.position.z);
                _obj.transform.position = _nextPos;

                PlayShow(_obj);
            }
        }

        // The laboratory pair is shown only while research time is left, matching UpdateRearch.
        var _pair2 = GameApp.GameWorld.PlayerTown.Laboratory;
        if (_pair2 != null && _pair2.LevelUpTimeLeft > 0)
        {
            Vector3 _pos2 = Camera.main.WorldToScreenPoint(_pair2.GetFacilityCenterPostion());
            Vector3 _nPos2 = GameGui.GameUICamera.ScreenToWorldPoint(_pos2);
            Vector3 _nextPos2 = new Vector3(_nPos2.x, _nPos2.y, MonsterTimeBar.transform.position.z);
            MonsterTimeBar.transform.position = _nextPos2;
            MonsterIconObj.transform.position = _nextPos2;
            PlayShow(MonsterTimeBar);
            PlayShow(MonsterIconObj);
        }

        MagicRoom mr = GameApp.GameWorld.PlayerTown.MagicRoom;
        if (mr != null && mr.BuildingState != EBuildingState.Upgrade)
        {
            Vector3 _pos = Camera.main.WorldToScreenPoint(mr.GetFacilityCenterPostion());
            Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
            Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, MagicPower.transform.position.z);
            MagicPower.transform.position = _nextPos;
            PlayShow(MagicPower);
        }

        foreach (var _pair in mFreeIcons)
        {
            var _building = _pair.Key;
            var _obj = _pair.Value;

            if (_building != null && _obj != null)
            {
                Vector3 _pos = Camera.main.WorldToScreenPoint(_building.GetFacilityCenterPostion());
                Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, _obj.transform.position.z);
                _obj.transform.position = _nextPos;

                PlayShow(_obj);
            }
        }

        foreach (var _pair in mTrainTips)
        {
            var _building = _pair.Key;
            var _obj = _pair.Value;

            if (_building != null && _obj != null)
            {
                Vector3 _pos = Camera.main.WorldToScreenPoint(_building.GetFacilityCenterPostion());
                Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, _obj.transform.position.z);
                _obj.transform.position = _nextPos;

                PlayShow(_obj);
            }
        }

        foreach (var _pair in mTrainIcons)
        {
            var _building = _pair.Key;
            var _obj = _pair.Value;
            // The timer is indexed before the null check, so this relies on a paired timer entry
            // existing for every training icon.
            var _bar = mTrainTimeBars[_building];

            if (_building != null && _obj != null && _bar != null)
            {
                Vector3 _pos = Camera.main.WorldToScreenPoint(_building.GetFacilityCenterPostion());
                Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, _obj.transform.position.z);
                _obj.transform.position = _nextPos;
                _bar.transform.position = _nextPos;

                PlayShow(_obj);
                PlayShow(_bar);
            }
        }

        foreach (var _pair in mGuideHeadTips)
        {
            var _building = _pair.Key;
            var _obj = _pair.Value;
            if (_building != null && _obj != null)
            {
                Vector3 _pos = Camera.main.WorldToScreenPoint(_building.GetFacilityCenterPostion());
                Vector3 _nPos = GameGui.GameUICamera.ScreenToWorldPoint(_pos);
                Vector3 _nextPos = new Vector3(_nPos.x, _nPos.y, _obj.transform.position.z);
                _obj.transform.position = _nextPos;

                PlayShow(_obj);
            }
        }
    }

    /// <summary>
    /// The object is activated before the clip plays. Every object passed in needs an Animation
    /// component, or GetComponent returns null.
    /// </summary>
    private void PlayShow(GameObject obj)
    {
        obj.SetActive(true);
        obj.GetComponent<Animation>().Play("TimingAnimationOut");
    }
}
