/*
 * Shows one collect panel over each gold or meat mine in the current town, cloning a hidden
 * template panel and placing it over the mine's on-screen position in the UI camera's space.
 * PresentData syncs the mine-to-panel dictionary on each call, adding panels for mines that ask to
 * show one and removing the rest. Camera-move events, subscribed in Start, hide all panels while
 * the camera moves and reposition and re-animate them when it stops. The shared mIsMoving flag
 * also makes PresentData skip syncing during movement, so no panels are added at stale positions.
 */
using System.Collections.Generic;
using UnityEngine;


public class CollectController : GuiController
{
    public Collect CollectModel;
    private int mFrameLeft;
    /// <summary>
    /// True between a move-start event and the matching stop event; while set, panels stay hidden
    /// and are not synced.
    /// </summary>
    private bool mIsMoving;

    /// <summary>
    /// Holds at most one panel per mine, because AddCollectPanel is only reached after a
    /// ContainsKey check.
    /// </summary>
    Dictionary<Mine, Collect> mCollects = new Dictionary<Mine, Collect>();

    public CollectController()
    { }

    public void Start()
    {
        GameApp.GameGui.OnMoveCamera += OnMoveCamera;
    }

    public override void BeforeShow()
    {
        // Only clones are ever shown; the template stays inactive.
        CollectModel.gameObject.SetActive(false);

        if (GameApp.GameWorld.PlayerTown != null)
        {
            // Repositions any panels kept from earlier, since the camera may have moved while this
            // GUI was hidden.
            AninationShow();
            mIsMoving = false;
        }
    }

    public override void PresentData(float elapsed)
    {
        if (mIsMoving)
        {
            return;
        }

        if (GameApp.GameWorld.CurrentTown != null)
        {
            foreach (var building in GameApp.GameWorld.CurrentTown.Facilities.Values)
            {
                if (building.FacilityTemplate.FacilityCase == EFacilityCase.Building)
                {
                    if (building.FacilityTemplate.BuildType == EBuildingType.GoldMine || building.FacilityTemplate.BuildType == EBuildingType.MeatMine)
                    {
                        Mine mine = (Mine)building;
                        //升级时，暂时不显示收获点
                        if (mine.BuildingState == EBuildingState.Upgrade && mCollects.ContainsKey(mine))
                        {
                            // Removal happens before the show check, so an upgrading mine loses
                            // its panel first.
                            DeleteCollectPanel(mine);
                        }

                        if (mine.IsShowCollectPanel())
                        {
                            if (!mCollects.ContainsKey(mine))
                            {
                                AddCollectPanel(mine);
                            }
                        }
                        else
                        {
                            if (mCollects.ContainsKey(mine))
                            {
                                DeleteCollectPanel(mine);
                            }
                        }
                    }
                }
            }
        }
    }

    void AddCollectPanel(Mine mine)
    {
        // The clone is put under the template's parent with its scale, so it sits in the same UI
        // hierarchy.
        Collect collectPanel = GameObject.Instantiate(CollectModel, CollectModel.transform.position, Quaternion.identity);
        collectPanel.transform.parent = CollectModel.transform.parent;
        collectPanel.transform.localScale = CollectModel.transform.localScale;
        collectPanel.gameObject.SetActive(true);
        collectPanel.Mine = mine;
        // The sprite name is the currency enum's name, so the atlas needs a sprite per currency
        // value.
        collectPanel.Icon.spriteName = mine.FacilityTemplate.ProductCurrencyType.ToString();
        collectPanel.mType = mine.FacilityTemplate.ProductCurrencyType;
        collectPanel.CollectController = this;

        mCollects.Add(mine, collectPanel);

        //计算屏幕坐标
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(mine.GetFacilityCenterPostion());
        // Converts from the main camera to screen pixels, then into the UI camera's world space.
        // The panel keeps its own z so its UI depth is unchanged.
        Vector3 uiWorldPos = GameGui.GameUICamera.ScreenToWorldPoint(screenPosition);
        Vector3 panelPos = new Vector3(uiWorldPos.x, uiWorldPos.y, collectPanel.transform.position.z);
        collectPanel.transform.position = panelPos;
        //播放动画
        collectPanel.GetComponent<Animation>().PlayQueued("Collect", QueueMode.CompleteOthers);
    }

    public void DeleteCollectPanel(Mine mine)
    {
        if (mCollects.ContainsKey(mine))
        {
            Collect collecPanel = mCollects[mine];
            if (collecPanel != null)
            {
                GameObject.Destroy(collecPanel.gameObject);
                mCollects.Remove(mine);
            }
        }
    }

    //主城生产资源点，在相机移动时，显示与隐藏
    public void OnMoveCamera(bool isMove)
    {
        // Events are ignored with no player town, during a battle stage, or while this object is
        // inactive, and mIsMoving is then left as it was.
        if(GameApp.GameWorld.PlayerTown == null || GameApp.BattleSystem.CurrentStage != null || !gameObject.activeInHierarchy)
        {
            return;
        }
        
        if (isMove)
        {
            // Repeated move events while already moving do nothing.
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

    void AnimationHidden()
    {
        foreach (Collect collect in mCollects.Values)
        {
            collect.gameObject.SetActive(false);
        }
    }

    void AninationShow()
    {
        foreach (Mine mine in mCollects.Keys)
        {
            Collect collectPanel = mCollects[mine];

            //计算屏幕坐标
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(mine.GetFacilityCenterPostion());
            Vector3 uiWorldPos = GameGui.GameUICamera.ScreenToWorldPoint(screenPosition);
            Vector3 panelPos = new Vector3(uiWorldPos.x, uiWorldPos.y, collectPanel.transform.position.z);
            collectPanel.transform.position = panelPos;
            collectPanel.gameObject.SetActive(true);
            //播放动画
            collectPanel.GetComponent<Animation>().PlayQueued("TimingAnimationOut", QueueMode.PlayNow);
            // TimingAnimationOut plays at once, and Collect is queued to start after it finishes.
            collectPanel.GetComponent<Animation>().PlayQueued("Collect", QueueMode.CompleteOthers);
        }
    }
}
