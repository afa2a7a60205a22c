/*
 * Holds a storage building's gold and meat stock, saved and loaded only through
 * FacilityInformation, with setters that flag mIsChanged only on a real change. Every FixedUpdate
 * calls UpdateLevel, which picks gold or meat from the template's gold capacity and shows the
 * child of "Stock" named after the fill level. A finished upgrade makes the town recount its
 * maximums and resets mLevel, so the next tick reloads the sprite object and redraws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 仓库
/// </summary>
public class Storage : Building
{
    private int mGoldStock;
    private int mMeatStock;

    public int GoldStock
    {
        get { return mGoldStock; }
        set
        {
            if (mGoldStock != value)
                mIsChanged = true;
            mGoldStock = value;
        }
    }

    public int MeatStock
    {
        get { return mMeatStock; }
        set
        {
            if (mMeatStock != value)
                mIsChanged = true;
            mMeatStock = value;
        }
    }

    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void LoadBuildingInfo(FacilityInformation information)
    {
        GoldStock = information.Gold;
        MeatStock = information.Meat;
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
        information.Gold = GoldStock;
        information.Meat = MeatStock;
    }

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();

        list.Add(EUIPanelBuildFunction.Info);

        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:
                if (FacilityTemplate.UpdateTo > 0)
                    list.Add(EUIPanelBuildFunction.Upgrade);
                break;
            case EBuildingState.Upgrade:
                list.Add(EUIPanelBuildFunction.UpgradeCancel);
                list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;
            case EBuildingState.Destroyed:
            default:
                break;
        }

        return list;
    }

    public override void FixedUpdate(float elapsed)
    {
        UpdateLevel();
    }

    public override void FinishUpGrade(bool isLevelUp)
    {
        base.FinishUpGrade(isLevelUp);
        GameApp.GameWorld.CurrentTown.CountGoldAndMeatMax();
        // With mLevel at -1, the next FixedUpdate refetches the Stock object and redraws against
        // the new capacity.
        mLevel = -1;
    }

    #region SpriteUpadate
    private GameObject mLevelObject = null;
    public int mLevel = -1;
    public void UpdateLevel()
    {
        if (GameApp.GameGui.ChoisedFacility == this)
            return;
        int newLevel = 0;
        int storage = 0;
        int storageMax = 0;

        // A template with any non-zero gold capacity is treated as gold storage; otherwise the
        // meat figures are used.
        if( FacilityTemplate.CapacityGold != 0 )
        {
            storage = GoldStock;
            storageMax = FacilityTemplate.CapacityGold;
        }
        else
        {
            storage = MeatStock;
            storageMax = FacilityTemplate.CapacityMeat;
        }

        // The float cast avoids integer division: 450 of 1000 gives 0.45 and so level 2, where
        // integer division would give 0.
        float itemBound = (float)storage / storageMax;
        if (itemBound > 0.1)
            newLevel = 1;
        if (itemBound > 0.3)
            newLevel = 2;
        if (itemBound > 0.6)
            newLevel = 3;
        if (itemBound > 0.8)
            newLevel = 4;

        // The Stock lookup and child toggling run only when the level changes, not on every tick.
        if( mLevel != newLevel)
        {
            if (mLevelObject == null || mLevel == -1)
            {
                mLevelObject = XUtility.FindGameObjectInChildrenRecursively(GameObject, "Stock");
            }
            for (int i = 0; i < mLevelObject.transform.childCount; i++)
            {
                Transform child = mLevelObject.transform.GetChild(i);
                if (!child.name.Equals(newLevel+""))
                {
                    child.gameObject.SetActive(false);
                }
                else
                {
                    child.gameObject.SetActive(true);
                }
            }

            mLevel = newLevel;
        }
    }
    #endregion
}
