/*
 * Runs the VIP panel: activation buttons priced from CommonSettings.VipConfig, VIP level icons, a
 * progress bar toward the next level and VIP point purchase entries. BeforeShow collects the level
 * icons once, refreshes them and scrolls to the player's level after a short delay. PresentData
 * then switches between the active and inactive views and updates the bar and the point count.
 * Each activation button checks crystals and opens a confirmation window; on confirmation,
 * crystals are deducted, VIP is activated, the action is recorded and the server is sent a
 * request. The purchase entries are built on the first Add click.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public class VIPController : GuiController
{
	public GameObject ObjUnActive;
	public GameObject ObjActive;
	public UILabel LabelActiveTime;
	public UIButton ButtonActive;
    public UIScrollView ScrollViewIcon;
    public UIScrollBar ScrollerBarIcon;
    public UILocalize LocalizeActive_1;
    public UIButton ButtonActive_1;
	public UILabel LabelActiveCost_1;
    public UILocalize LocalizeActive_7;
    public UIButton ButtonActive_7;
    public UILabel LabelActiveCost_7;
    public UILocalize LocalizeActive_30;
    public UIButton ButtonActive_30;
    public UILabel LabelActiveCost_30;
	public GameObject ObjActiveRoot;
    /// <summary>
    /// Cached in Start and enabled after each successful activation.
    /// </summary>
    Animation mAnimation;
    /// <summary>
    /// Level icons keyed by VIPIcon.Level, filled once from the scroll view's children.
    /// </summary>
    Dictionary<int, VIPIcon> mVIPIcons = new Dictionary<int, VIPIcon>();
    /// <summary>
    /// Purchase entries keyed by template id, created on the first Add click.
    /// </summary>
    Dictionary<int, VIPPointAddInfo> mVipPointAddDic = new Dictionary<int, VIPPointAddInfo>();
    public UITable InfoTable;
    public UISlider PointProcessBar;
    public UILocalize DailyLoginPoint;
    public UILabel CurrentVipPoint;
    public UITable PointBuyTable;
    public VIPPointAddInfo Model;
    public UIButton ButtonAdd;
    /// <summary>
    /// Guards OnButtonAdd so the purchase entries are instantiated only once.
    /// </summary>
    public bool DoOnce = false;
    void Start()
	{
		ButtonActive.onClick.Add(new EventDelegate(OnclickActive));
		ButtonActive_1.onClick.Add(new EventDelegate(OnclickActive_1));
		ButtonActive_7.onClick.Add(new EventDelegate(OnclickActive_7));
		ButtonActive_30.onClick.Add(new EventDelegate(OnclickActive_30));

        LabelActiveCost_1.text = CommonSettings.VipConfig.ActiveOneDay.ToString();
		LabelActiveCost_7.text = CommonSettings.VipConfig.ActiveSevenDay.ToString();
		LabelActiveCost_30.text = CommonSettings.VipConfig.ActiveThirtyDay.ToString();

		// Each key receives the crystal cost and the day count as its parameters.
		LocalizeActive_1.SetKey("ActiveVIP", CommonSettings.VipConfig.ActiveOneDay.ToString(), "1");
        LocalizeActive_7.SetKey("ActiveVIP", CommonSettings.VipConfig.ActiveSevenDay.ToString(), "7");
        LocalizeActive_30.SetKey("ActiveVIP", CommonSettings.VipConfig.ActiveThirtyDay.ToString(), "30");

		mAnimation = GetComponent<Animation>();

        ButtonAdd.onClick.Add(new EventDelegate(OnButtonAdd));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // Icons are gathered only while the dictionary is empty, and two icons with the same Level
        // would make Add throw.
        if (mVIPIcons.Count == 0)
        {
            VIPIcon[] iIcons = ScrollViewIcon.GetComponentsInChildren<VIPIcon>();
            foreach (VIPIcon iIcon in iIcons)
            {
                iIcon.InitIcon();
                mVIPIcons.Add(iIcon.Level, iIcon);
            }
        }

        UpdateAllIcons();
        // The coroutine waits 0.35 s before moving the list to the icon for the player's current
        // level.
        StartCoroutine(ShowProcessViewBar(GameApp.GameWorld.PlayerTown.VIPLevel));
        DailyLoginPoint.SetKey("DailyVIPPoint_Info",GameApp.GameWorld.PlayerTown.CurrentLoginPoint+string.Empty);
    }

	public override void PresentData(float elapsed)
	{
		int iTimeLeft = GameApp.GameWorld.PlayerTown.ActiveTimeLeft;
		// Any time left shows the active view with its countdown; zero or less shows the inactive
		// view.
		if(iTimeLeft > 0)
		{
			if(ObjActive.activeInHierarchy == false)
			{
				ObjActive.gameObject.SetActive(true);
			}
			if(ObjUnActive.activeInHierarchy == true)
			{
				ObjUnActive.gameObject.SetActive(false);
			}

			LabelActiveTime.text = GameWorld.GetTimeString(iTimeLeft, false);
		}
		else
		{
			if(ObjActive.activeInHierarchy == true)
			{
				ObjActive.gameObject.SetActive(false);
			}
			if(ObjUnActive.activeInHierarchy == false)
			{
				ObjUnActive.gameObject.SetActive(true);
			}
		}
        InfoTable.GetComponent<UITable>().enabled = true;

        ShowProcessBar();
        CurrentVipPoint.text = GameApp.GameWorld.PlayerTown.VipPoint+string.Empty;
    }
    public void ShowProcessBar()
    {
        // Below the top level, the bar shows progress inside the current level. With thresholds of
        // 100 and 300 and 150 points, Current is 50 and Max is 200, which gives 0.25. At the top
        // level the bar is full.
        if (GameApp.GameWorld.PlayerTown.VIPLevel < CommonSettings.VipConfig.LevelMax)
        {
            int Max = VIPTemplate.GetTemplate(GameApp.GameWorld.PlayerTown.VIPLevel + 1).VIPPoint -
            VIPTemplate.GetTemplate(GameApp.GameWorld.PlayerTown.VIPLevel).VIPPoint;

            int Current = GameApp.GameWorld.PlayerTown.VipPoint -
            VIPTemplate.GetTemplate(GameApp.GameWorld.PlayerTown.VIPLevel).VIPPoint;

            if (GameApp.GameWorld.PlayerTown.VIPLevel != CommonSettings.VipConfig.LevelMax)
            {
                PointProcessBar.value = Current / (float)Max;
            }
        }
        else
            PointProcessBar.value = 1.0f;
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public void UpdateAllIcons()
    {
        foreach (VIPIcon iVIPIcon in mVIPIcons.Values)
        {
            iVIPIcon.UpdateIcon();
        }
    }
    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.VIP);
        return true;
    }
    void OnclickActive()
    {

    }

    void OnclickActive_1()
    {
        // Opens the confirmation window only if there are enough crystals, and otherwise opens the
        // window for getting crystals.
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal,CommonSettings.VipConfig.ActiveOneDay))
        {
			XTable iXTable = new XTable();
			// Passes the window type, the crystal cost and the day count; SureActive_1 runs on
			// confirm.
			iXTable["Type"] = 10;
			iXTable["Crystal"] = CommonSettings.VipConfig.ActiveOneDay;
			iXTable["Day"] = 1;
			GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, iXTable, SureActive_1);
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
    }

    void SureActive_1()
    {
        // Every step below depends on the deduction succeeding. The value 1 used for both the
        // record and act_type matches 2 and 3 in the 7-day and 30-day handlers.
        if (GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal,CommonSettings.VipConfig.ActiveOneDay,"unknow", 1))
        {
            GameApp.GameWorld.PlayerTown.VIPActive(CommonSettings.VipConfig.ActiveOneDayTime);
            GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_VIPACTIVE, GameApp.GameSystemTime, 1);
            mAnimation.enabled = true;

            // The checksum is generated after the deduction, so it reflects the new crystal
            // balance.
            GameApp.SendToServer(new SprotoType.ActiveVip.request
            {
                act_type = 1,
                checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
            }, Protocol.ActiveVip.Tag);
        }
    }

    void OnclickActive_7()
    {
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal,CommonSettings.VipConfig.ActiveSevenDay))
        {
			XTable iXTable = new XTable();
			iXTable["Type"] = 10;
			iXTable["Crystal"] = CommonSettings.VipConfig.ActiveSevenDay;
			iXTable["Day"] = 7;
			GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, iXTable, SureActive_7);
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
    }

    void SureActive_7()
    {
        if (GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal,CommonSettings.VipConfig.ActiveSevenDay ,"unknow", 1))
        {
            GameApp.GameWorld.PlayerTown.VIPActive(CommonSettings.VipConfig.ActiveSevenDayTime);
            GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_VIPACTIVE, GameApp.GameSystemTime, 2);
            mAnimation.enabled = true;

            GameApp.SendToServer(new SprotoType.ActiveVip.request
            {
                act_type = 2,
                checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
            }, Protocol.ActiveVip.Tag);
        }
    }

    void OnclickActive_30()
    {
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal,CommonSettings.VipConfig.ActiveThirtyDay))
        {
			XTable iXTable = new XTable();
			iXTable["Type"] = 10;
			iXTable["Crystal"] = CommonSettings.VipConfig.ActiveThirtyDay;
			iXTable["Day"] = 30;
			GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, iXTable, SureActive_30);
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
    }

    void SureActive_30()
    {
        if (GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal,CommonSettings.VipConfig.ActiveThirtyDay ,"unknow", 1))
        {
            GameApp.GameWorld.PlayerTown.VIPActive(CommonSettings.VipConfig.ActiveThirtyDayTime);
            GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_VIPACTIVE, GameApp.GameSystemTime, 3);
            mAnimation.enabled = true;

            GameApp.SendToServer(new SprotoType.ActiveVip.request
            {
                act_type = 3,
                checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
            }, Protocol.ActiveVip.Tag);
        }
    }
    void OnButtonAdd()
    {
        if (!DoOnce)
        {
            Model.gameObject.SetActive(false);
            mVipPointAddDic.Clear();
            // Templates are read in reverse order: with 3 templates, i values of 0, 1 and 2 fetch
            // keys 3, 2 and 1.
            for (int i = 0; i < VIPPointProductTemplate.msTemplates.Count; i++)
            {
                VIPPointAddInfo iVIPPointAdd = GameObject.Instantiate(Model, Model.transform.position,Quaternion.identity);
                iVIPPointAdd.transform.parent = Model.transform.parent;
                iVIPPointAdd.transform.localScale = Model.transform.localScale;
                iVIPPointAdd.gameObject.SetActive(true);
                iVIPPointAdd.TemplateID = VIPPointProductTemplate.GetTemplate(VIPPointProductTemplate.msTemplates.Count-i).TemplateID;
                mVipPointAddDic.Add(iVIPPointAdd.TemplateID, iVIPPointAdd);
                iVIPPointAdd.InitInfo();
            }
            // The entries are laid out only on this first pass; later clicks only refresh the buy
            // controls.
            PointBuyTable.Reposition();
            DoOnce = true;
        }
        UpdateBuyPointIcon();
    }
    public void UpdateBuyPointIcon()
    {
        // At or above the level-10 template's point threshold, every entry's buy button and cost
        // are hidden.
        if (GameApp.GameWorld.PlayerTown.VipPoint >= VIPTemplate.GetTemplate(10).VIPPoint)
        {
            foreach (VIPPointAddInfo iPointProduct in mVipPointAddDic.Values)
            {
                iPointProduct.SureBuy.gameObject.SetActive(false);
                iPointProduct.PointCost.gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (VIPPointAddInfo iPointProduct in mVipPointAddDic.Values)
            {
                // For entries whose TemplateID is at most 2 and whose points would lift the total
                // past that threshold, the entry with id + 1 loses its buy button and cost; that
                // key must exist in the dictionary.
                if(iPointProduct.TemplateID<=2)
                if (GameApp.GameWorld.PlayerTown.VipPoint + VIPPointProductTemplate.GetTemplate(iPointProduct.TemplateID).VIPPoint
                    > VIPTemplate.GetTemplate(10).VIPPoint)
                {
                    mVipPointAddDic[iPointProduct.TemplateID + 1].SureBuy.gameObject.SetActive(false);
                    mVipPointAddDic[iPointProduct.TemplateID + 1].PointCost.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Requires an icon for VipLevel. After the delay, it sets the scroll view's y to the icon's
    /// absolute y and the panel's clip offset y to the negative of that value, moving them in
    /// opposite directions.
    /// </summary>
    public IEnumerator ShowProcessViewBar(int VipLevel)
    {
        yield return new WaitForSeconds(0.35f);
        ScrollViewIcon.transform.localPosition = new Vector3(ScrollViewIcon.transform.localPosition.x,
            Mathf.Abs(mVIPIcons[VipLevel].gameObject.transform.localPosition.y), ScrollViewIcon.transform.localPosition.z);
        ScrollViewIcon.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(ScrollViewIcon.gameObject.GetComponent<UIPanel>().clipOffset.x,
            -Mathf.Abs(mVIPIcons[VipLevel].gameObject.transform.localPosition.y));
    }
}
