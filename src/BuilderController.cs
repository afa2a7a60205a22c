/*
 * Shows one card for each worker hut slot the player town may have at its palace level. Each hut
 * already built in the current town gets a live card, and each remaining slot gets a purchase
 * card. Cards are clones of the hidden BuilderModel under its parent and are tracked in builders,
 * so ClearBuilders can destroy them before each rebuild and PresentData can refresh each one every
 * frame. A live card's finish-now action completes its hut's work. A purchase card spends crystal,
 * places a new hut, sends a build request and rebuilds the list.
 */
using System.Collections.Generic;
using UnityEngine;
using SprotoType;

public class BuilderController : GuiController
{
    public Builder BuilderModel;

    public UIButton Black;
    public UIButton  ButtonClose;

    public UITable Grid;

    /// <summary>
    /// Holds only the clones made by ShowWorkers; BuilderModel itself is not added.
    /// </summary>
    private List<Builder> builders;

    public BuilderController()
    {
        builders = new List<Builder>();
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        Black.onClick.Clear();
        ButtonClose.onClick.Clear();
        Black.onClick.Add(new EventDelegate(OnclickClose));
        ButtonClose.onClick.Add(new EventDelegate(OnclickClose));

        // The template stays hidden; only its clones are shown.
        BuilderModel.gameObject.SetActive(false);

        ClearBuilders();
        ShowWorkers();
    }

    public override void PresentData(float elapsed)
    {
        if (builders.Count > 0)
        {
            foreach (Builder builder in builders)
            {
                builder.PresentData();
            }
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);

        Grid.enabled = true;

        GameApp.GameGui.CloseUI(EUiPanel.Builder);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Builder);

        return true;
    }

    public void ClearBuilders()
    {
        foreach (Builder item in this.builders)
        {
            // Detaching first matters because Destroy takes effect only at the end of the frame;
            // otherwise the Grid.Reposition that follows in ShowWorkers would still lay out the
            // old cards.
            item.transform.parent = null;
            GameObject.Destroy(item.gameObject);
        }
        this.builders.Clear();
    }

    /// <summary>
    /// 展示所有工匠
    /// </summary>
    public void ShowWorkers()
    {
        // Number of slots allowed at the current palace level; built huts fill slots first.
        int maxNumber = BuildTemplate.BuildDic[EBuildingType.Worker].GetMaxNumber(GameApp.GameWorld.PlayerTown.PalaceLevel);
        int count = 0;
        //已经建造的工匠屋
        foreach (Facility item in GameApp.GameWorld.CurrentTown.Facilities.Values)
        {
            if (item.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (item.FacilityTemplate.BuildType == EBuildingType.Worker)
                {
                    // Clones copy the template's position and scale and share its parent, so Grid
                    // can arrange them.
                    Builder builder = GameObject.Instantiate(BuilderModel, BuilderModel.transform.position, Quaternion.identity);
                    builder.transform.parent = BuilderModel.transform.parent;
                    builder.transform.localScale = BuilderModel.transform.localScale;

                    builder.gameObject.SetActive(true);

                    builder.IniInfo(true, (WorkerHut)item, OnclickFinishNow, null);

                    builders.Add(builder);
                    count++;
                }
            }
        }

        //尚未建造的建造屋
        for (int i = 0; i < maxNumber - count; i++)
        {
            Builder builder = GameObject.Instantiate(BuilderModel, BuilderModel.transform.position, Quaternion.identity);
            builder.transform.parent = BuilderModel.transform.parent;
            builder.transform.localScale = BuilderModel.transform.localScale;

            builder.gameObject.SetActive(true);

            builder.IniInfo(false, null, null, OnclickAddWorker);

            builders.Add(builder);
        }

        Grid.Reposition();
    }

    /// <summary>
    /// 立即完成
    /// </summary>
    /// <param name="builder"></param>
    private void OnclickFinishNow(Builder builder)
    {
        // The card's worker hut names the building it is working on; that building is finished at
        // once and the panel closes.
        Building building = (Building)GameApp.GameWorld.CurrentTown.GetFacilityByID(builder.WorkerHut.BuildingId);
        GameApp.GameWorld.CurrentTown.FinishWorkeNow(building); 

        GameApp.GameGui.CloseUI(EUiPanel.Builder);
    }

    /// <summary>
    /// 新增工匠
    /// </summary>
    private void OnclickAddWorker()
    {
        Debug.Log("OnclickAddWorker");
        //花水晶购买工位
        int fixPlayerCurrencyNumber = GameApp.GameWorld.PlayerTown.WorkerMaxNumber; //fixPlayerCurrencyNumber 表示当前已经购买的工位数
        // The price comes from a configured function given the slots already bought and the hut's
        // base price; its double result is truncated to int for both the check and the deduction.
        double needCrystal = (double)GameApp.InvokeFunction(EClientConfig_FuncName.WorkerHurtCrystal.ToString(), fixPlayerCurrencyNumber, BuildTemplate.BuildDic[EBuildingType.Worker].Price);

        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, (int)needCrystal))
        {
            //花去水晶
            GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, (int)needCrystal, "unknow", 1);

            //装上工匠屋
            Building building = GameApp.GameWorld.PlayerTown.AddBuilding(FacilityTemplate.BuildingDic[EBuildingType.Worker][1]);

            SprotoType.Build.request request = new SprotoType.Build.request();
            request.bid = building.FacilityId;
            // A worker hut is sent with worker id 0; other building types carry the worker id
            // found for their facility.
            if (building.FacilityTemplate.BuildType == EBuildingType.Worker)
            {
                request.worker_id = 0;
            }
            else
            {
                request.worker_id = GameApp.GameWorld.PlayerTown.GetWorkerIdFromFacilityId(building.FacilityId);
            }
            // Rows go in x and columns in y.
            request.x = building.LocationRows;
            request.y = building.LocationColumns;

            GameApp.SendToServer(request, Protocol.Build.Tag);

            // Rebuilding the cards turns the bought slot into a live card.
            ClearBuilders();
            ShowWorkers();

            Debug.Log(GameApp.GameGui.ChoisedFacility != null);

            if (GameApp.GameGui.ChoisedFacility != null)
            {
                // A new worker can change whether the chosen facility may move, so its state is
                // refreshed.
                GameApp.GameGui.RefreshIsCanMoveChoiseFacility();
            }
        }
        else
        {
            //水晶不够，打开水晶购买界面
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
    }

    private void OnclickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Builder);
    }
}
