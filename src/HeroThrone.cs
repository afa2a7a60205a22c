using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄王座: holds at most one stationed hero, who walks about in the throne's room and defends the
/// town while the throne is not upgrading.
/// </summary>
public class HeroThrone : Building
{
    public Hero mStationHero;

    /// <summary>
    /// The stationed hero's figure in the town.
    /// </summary>
    private MonsterFree mHeroGameObject;

    private GameObject mEvolutionTips;

    private bool mIsHeroVisible = true;

    /// <summary>
    /// The hero stationed here when the town was loaded.
    /// </summary>
    public void InitStationHero(Hero hero)
    {
        mStationHero = hero;
    }

    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    /// <summary>
    /// HeroId is the stationed hero's template id; the town's heroes are loaded before its
    /// facilities.
    /// </summary>
    public override void LoadBuildingInfo(FacilityInformation information)
    {
        mStationHero = null;
        foreach (Hero hero in mTown.Heroes.Values)
        {
            if (hero.mMonsterTemplate.TemplateID == information.HeroId)
            {
                mStationHero = hero;
                break;
            }
        }
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
        information.HeroId = (short)(mStationHero == null ? 0 : mStationHero.mMonsterTemplate.TemplateID);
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
                {
                    list.Add(EUIPanelBuildFunction.Upgrade);
                }
                if (mStationHero == null)
                {
                    list.Add(EUIPanelBuildFunction.StationHero);
                }
                else
                {
                    list.Add(EUIPanelBuildFunction.Hero);
                    list.Add(EUIPanelBuildFunction.ChangeHero);
                    if (mStationHero.mHpLife < 1f)
                    {
                        list.Add(EUIPanelBuildFunction.Heal);
                    }
                    if (mTown.Spirit > 0 && mStationHero.SpiritStartTime == 0)
                    {
                        list.Add(EUIPanelBuildFunction.Spirit);
                    }
                }
                break;
            case EBuildingState.Upgrade:
                list.Add(EUIPanelBuildFunction.UpgradeCancel);
                list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;
        }
        return list;
    }

    public override void FixedUpdate(float elapsed)
    {
    }

    /// <summary>
    /// Stations the town's hero of this type here, taking it off any other throne and sending the
    /// hero stationed here before back; false when the town has no such hero.
    /// </summary>
    public bool StationHero(EHeroType type)
    {
        Hero hero;
        if (!mTown.Heroes.TryGetValue(type, out hero))
        {
            return false;
        }
        HeroThrone other = mTown.GetHeroSationThrone(hero);
        if (other != null && other != this)
        {
            other.CancelStationHero();
        }
        if (mStationHero != null && mStationHero != hero)
        {
            CancelStationHero();
        }
        mStationHero = hero;
        hero.ThroneId = FacilityId;
        hero.mIsChange = true;
        mTown.mIsHeroesChanged = true;
        mIsChanged = true;
        ShowHero();
        return true;
    }

    public void CancelStationHero()
    {
        if (mStationHero == null)
        {
            return;
        }
        mStationHero.ThroneId = 0;
        mStationHero.mIsChange = true;
        mStationHero = null;
        mTown.mIsHeroesChanged = true;
        mIsChanged = true;
        DestroyHero();
        UpdateEvolutionTips();
    }

    /// <summary>
    /// The hero that defends the town from this throne: none while the throne upgrades or the hero
    /// is down.
    /// </summary>
    public Hero GetDefenseHero()
    {
        if (mStationHero != null && BuildingState != EBuildingState.Upgrade && mStationHero.mState == 0)
        {
            return mStationHero;
        }
        return null;
    }

    public MonsterFree GetHeroGameobject()
    {
        return mHeroGameObject;
    }

    /// <summary>
    /// Puts the stationed hero's figure in the throne's room (once; only for a town that shows its
    /// figures).
    /// </summary>
    public void ShowHero()
    {
        if (mStationHero == null || !mTown.mIsControlAnimation || GameObject == null)
        {
            return;
        }
        if (mHeroGameObject != null && mHeroGameObject.Template == mStationHero.mMonsterTemplate)
        {
            return;
        }
        DestroyHero();
        mHeroGameObject = MonsterFree.CreatMonsterFree(mStationHero.mMonsterTemplate, mStationHero.mStar, this);
        if (mHeroGameObject != null)
        {
            mHeroGameObject.Sleep(mStationHero.mState != 0);
            mHeroGameObject.gameObject.SetActive(mIsHeroVisible);
        }
    }

    public void DestroyHero()
    {
        if (mHeroGameObject != null)
        {
            if (mHeroGameObject.mLevel != null)
            {
                Object.Destroy(mHeroGameObject.mLevel);
            }
            Object.Destroy(mHeroGameObject.gameObject);
            mHeroGameObject = null;
        }
    }

    /// <summary>
    /// Makes the figure again, after the hero's looks changed (a new star).
    /// </summary>
    public void ReloadHero()
    {
        DestroyHero();
        ShowHero();
    }

    public void SetHeroVisible(bool visible)
    {
        mIsHeroVisible = visible;
        if (mHeroGameObject != null)
        {
            mHeroGameObject.gameObject.SetActive(visible);
            if (mHeroGameObject.mLevel != null)
            {
                mHeroGameObject.mLevel.SetActive(visible);
            }
        }
    }

    /// <summary>
    /// A mark over the throne while its hero is ready to evolve.
    /// </summary>
    public void UpdateEvolutionTips()
    {
        bool isShow = mStationHero != null && GameObject != null && mTown == GameApp.GameWorld.PlayerTown
            && mStationHero.GetEvolutionState() == EHeroEvolutionStateType.Ready;
        if (isShow && mEvolutionTips == null)
        {
            mEvolutionTips = GameApp.InstantiatePrefab("Effect/Prefabs/Evolutiontips" + FacilityTemplate.Tile);
            if (mEvolutionTips != null)
            {
                mEvolutionTips.transform.position = Position.position;
                mEvolutionTips.transform.parent = GameObject.transform;
            }
        }
        else if (!isShow && mEvolutionTips != null)
        {
            Object.Destroy(mEvolutionTips);
            mEvolutionTips = null;
        }
    }
}
