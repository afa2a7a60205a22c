/*
 * Drives the barracks training panel. Open binds a barracks, creates the monster icon grid once,
 * rebuilds the queue of training icons and then calls PresentData, which refreshes the counters on
 * each later call. PresentData does nothing until Open has run, and stops again once the component
 * is disabled, so Open must come first on every showing. UpdateMonsterProducting keeps the queue
 * icons in step with the barracks list, fills in the total time and finish-now price, and sets
 * IsCanFinishNow, which the finish-now handler reads. Icon clicks call PresentData so the view
 * refreshes at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainController : MonoBehaviour
{
    public UIButton ButtonFinishNow;
    public GameObject ObjTrainTips;
    public UISprite ButtonFinishNowBackGround;
    public UILabel FinishNowPriceValue;
    public UITable TableMonster;
    public UITable TableTraining;
    public UILabel TextFinishTraining;
    public UILabel TextTotalTime;
    public UILabel TotalTime;
    public UILabel TrainValue;
    public UILabel TroopCapacity;
    public MonsterIcon MonsterIconModel;
    public TrainingIcon TrainingIconModel;
    public TrainingMonsterInfo TrainingInfo;
    public GameObject FreeObj;
    /// <summary>
    /// Built on the first Open only and reused afterwards, one clone per monster type that this
    /// panel shows, keyed by type.
    /// </summary>
    Dictionary<EMonsterType, MonsterIcon> mMonsterIcons;
    Dictionary<EMonsterType, TrainingIcon> mTrainingIcons = new Dictionary<EMonsterType, TrainingIcon>();
    Barracks mBarrack;
    /// <summary>
    /// Set by UpdateMonsterProducting from the population check and read only by the finish-now
    /// click handler.
    /// </summary>
    bool IsCanFinishNow = false;
    bool mIsOpened = false;

    void Start()
    {
        ButtonFinishNow.onClick.Add(new EventDelegate(OnlickFinishNow));
    }

    public void Open(Barracks barracks)
    {
        // The model icons stay hidden, since they only serve as templates whose parent, position
        // and scale the clones copy.
        MonsterIconModel.gameObject.SetActive(false);
        TrainingIconModel.gameObject.SetActive(false);

        mBarrack = barracks;

        // Later opens reuse the existing clones and only rebind them to the new barracks through
        // InitMonsterIconsInfo.
        if (mMonsterIcons == null)
        {
            InitMonsterIconsGameObject();
        }

        InitMonsterIconsInfo();
        TableMonster.enabled = true;
        TableMonster.Reposition();

        InitMonsterProducting();
        TableTraining.enabled = true;
        TableTraining.Reposition();

        // Must be set before the PresentData call below, which returns early while this is false.
        mIsOpened = true;

        PresentData(0f);
    }

    public void PresentData(float elapsed)
    {
        if (!mIsOpened)
        {
            return;
        }

        UpdateMonsterProducting();

        // Shows this barracks' training population over its capacity, so 12 of 20 reads "12/20".
        TrainValue.text = mBarrack.MonsterProductingPopula + "/" + mBarrack.FacilityTemplate.Training;
        int monsterNumber = 0;
        // Counts the units in the current town plus the units queued in every player barracks:
        // with 30 in town, barracks queuing 5 and 7, and a maximum of 60, the label reads "42/60".
        foreach (Barracks barrack in GameApp.GameWorld.PlayerTown.Barracks)
        {
            monsterNumber += barrack.MonsterProductingPopula;
        }
        TroopCapacity.text = (GameApp.GameWorld.CurrentTown.MonsterPopula + monsterNumber) + "/" +
        GameApp.GameWorld.PlayerTown.MaxCapacityPopulation;
    }

    void OnDisable()
    {
        mIsOpened = false;
    }

    #region implement
    void InitMonsterIconsInfo()
    {
        foreach (EMonsterType iType in mMonsterIcons.Keys)
        {
            if (iType == EMonsterType.FlyBoom ||
            iType == EMonsterType.Skeleton ||
            iType == EMonsterType.Present ||
            iType == EMonsterType.MokeySummon ||
            iType == EMonsterType.MokeyKingSummon)
            {
                continue;
            }
            // Templates are looked up against the player's town, and each icon is bound to the
            // current barracks, so reopening the panel on another barracks rebinds every icon.
            MonsterTemplate iTemplate = GameWorld.GetMonsterTemplateByType(iType, GameApp.GameWorld.PlayerTown);
            mMonsterIcons[iType].InitIcon(iTemplate, mBarrack);

            mMonsterIcons[iType].mOnClickInfo = OnClickInfo;
        }
    }

    void InitMonsterIconsGameObject()
    {
        mMonsterIcons = new Dictionary<EMonsterType, MonsterIcon>();
        foreach (var monsterType in Enum.GetValues(typeof(EMonsterType)))
        {
            EMonsterType iMonsterType = (EMonsterType)monsterType;
            if (iMonsterType == EMonsterType.FlyBoom ||
            iMonsterType == EMonsterType.Skeleton ||
            iMonsterType == EMonsterType.Present ||
            iMonsterType == EMonsterType.MokeySummon ||
            iMonsterType == EMonsterType.MokeyKingSummon)
            {
                continue;
            }
            // Each clone starts at the model's position and goes under the model's parent so that
            // TableMonster lays it out with its siblings.
            MonsterIcon iMonsterIcon = GameObject.Instantiate(MonsterIconModel,
            MonsterIconModel.transform.position, Quaternion.identity);
            iMonsterIcon.transform.parent = MonsterIconModel.transform.parent;
            iMonsterIcon.transform.localScale = MonsterIconModel.transform.localScale;
            iMonsterIcon.gameObject.SetActive(true);

            // Puts the numeric enum value in front of the clone's name, so a type with value 3 and
            // the name "Icon(Clone)" becomes "3Icon(Clone)".
            iMonsterIcon.name = (int)iMonsterType + iMonsterIcon.name;
            iMonsterIcon.ButtonIcon.onClick.Add(new EventDelegate(OnclickIcon));

            mMonsterIcons.Add(iMonsterType, iMonsterIcon);
        }
    }

    void InitMonsterProducting()
    {
        ClearMonsterProductingList();

        // Creates one icon per queued type; if a type appears twice in the list, the dictionary
        // Add throws ArgumentException.
        foreach (EMonsterType iProducting in mBarrack.ProductingList)
        {
            MonsterTemplate iTemplate = GameWorld.GetMonsterTemplateByType(iProducting, mBarrack.mTown);
            TrainingIcon iTrainingIcon = GameObject.Instantiate(TrainingIconModel,
            TrainingIconModel.transform.position, Quaternion.identity);
            iTrainingIcon.transform.parent = TrainingIconModel.transform.parent;
            iTrainingIcon.transform.localScale = TrainingIconModel.transform.localScale;
            iTrainingIcon.gameObject.SetActive(true);

            iTrainingIcon.InitInfo(iTemplate, mBarrack);
            // The close button also triggers a refresh, and if the list length has changed by
            // then, that refresh rebuilds the queue.
            iTrainingIcon.ButtonClose.onClick.Add(new EventDelegate(OnclickIcon));

            mTrainingIcons.Add(iProducting, iTrainingIcon);
        }
    }

    void ClearMonsterProductingList()
    {
        foreach (TrainingIcon iIcon in mTrainingIcons.Values)
        {
            // The icon is detached before Destroy because Destroy only takes effect at the end of
            // the frame, and the icon would otherwise still be a table child when Reposition runs
            // straight after.
            iIcon.transform.parent = null;
            GameObject.Destroy(iIcon.gameObject);
        }
        mTrainingIcons.Clear();
    }

    void UpdateMonsterProducting()
    {
        // Equal lengths are treated as the same queue and refreshed in place; any change in length
        // rebuilds every queue icon.
        if (mBarrack.ProductingList.Count == mTrainingIcons.Count)
        {
            foreach (EMonsterType iType in mTrainingIcons.Keys)
            {
                // Only the first list entry gets the countdown. Indexing it is safe because the
                // loop runs only when icons exist, and the equal count then means the list is
                // non-empty.
                if (iType == mBarrack.ProductingList[0])
                {
                    // update the time
                    mTrainingIcons[iType].UpdateTiming(mBarrack.CurrentProductingTimeLeft);
                }
                mTrainingIcons[iType].UpdateInfo(mBarrack);
            }
        }
        else
        {
            InitMonsterProducting();
            
            TableTraining.Reposition();
        }

        if (mTrainingIcons.Count > 0)
        {
            if (ObjTrainTips.activeInHierarchy == true)
            {
                ObjTrainTips.SetActive(false);
            }
        } 
        else
        {
            if (ObjTrainTips.activeInHierarchy == false)
            {
                ObjTrainTips.SetActive(true);
            }
        }
        float iTimeLeft = 0;
        if (mBarrack.ProductingList.Count > 0)
        {
            iTimeLeft = mBarrack.GetTimeLeftTotal();
        }

        if (mBarrack.ProductingList.Count > 0)
        {
            // In this mode a free marker replaces the crystal price, and the hidden label's text
            // becomes "Free".
            if (NGController.mIsNGing)
            {
                FreeObj.SetActive(true);
                FinishNowPriceValue.gameObject.SetActive(false);
            }
            else
            {
                FreeObj.SetActive(false);
                FinishNowPriceValue.gameObject.SetActive(true);
            }
			FinishNowPriceValue.text = NGController.mIsNGing?"Free":GameWorld.TimeCostCrystal(iTimeLeft, false, 2) + string.Empty;
            TotalTime.text = GameWorld.GetTimeString((int)iTimeLeft, false);

            if (TextFinishTraining.gameObject.activeInHierarchy == false)
            {
                TextFinishTraining.gameObject.SetActive(true);
            }
            if (TextTotalTime.gameObject.activeInHierarchy == false)
            {
                TextTotalTime.gameObject.SetActive(true);
            }
            if (ButtonFinishNow.gameObject.activeInHierarchy == false)
            {
                ButtonFinishNow.gameObject.SetActive(true);
            }
        }
        else
        {
            FinishNowPriceValue.text = string.Empty;
            TotalTime.text = string.Empty;
            if (TextFinishTraining.gameObject.activeInHierarchy == true)
            {
                TextFinishTraining.gameObject.SetActive(false);
            }
            if (TextTotalTime.gameObject.activeInHierarchy == true)
            {
                TextTotalTime.gameObject.SetActive(false);
            }
            if (ButtonFinishNow.gameObject.activeInHierarchy == true)
            {
                ButtonFinishNow.gameObject.SetActive(false);
            }
        }
        // Finishing now is allowed only if this barracks' queued population fits into the town's
        // free space. With a maximum of 60, 50 units in town and 12 queued, 12 is more than 10, so
        // IsCanFinishNow is false and the button turns grey.
        if (mBarrack.MonsterProductingPopula <= GameApp.GameWorld.PlayerTown.MaxCapacityPopulation - GameApp.GameWorld.CurrentTown.MonsterPopula)
        {
            IsCanFinishNow = true;
            ButtonFinishNowBackGround.atlas = GameGui.AtlasBack(ButtonFinishNowBackGround.atlas);
        }
        else
        {
            IsCanFinishNow = false;
            ButtonFinishNowBackGround.atlas = GameGui.AtlasToGray(ButtonFinishNowBackGround.atlas);
        }
    }

    void OnlickFinishNow()
    {
        // Uses the flag from the last refresh; when it is false, a population tip is shown and
        // nothing is finished.
        if (IsCanFinishNow)
        {
            if (NGController.mIsNGing)
            {
                mBarrack.FinishNowNG();
            }
            else
            {
                mBarrack.FinishNow();
            }
        }
        else
        {
            GameApp.GameGui.AddTips(ETipsType.NoMorePopular);
        }
    }

    void OnClickInfo(MonsterTemplate template)
    {
        TrainingInfo.UpdateInfo(template);
    }

    void OnclickIcon()
    {
        PresentData(0f);
    }
    #endregion
}
