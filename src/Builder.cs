/*
 * Drives one worker slot in the worker-hut list. IniInfo chooses between two views: ObjHas for a
 * hired worker and ObjHasNot for a slot that can be bought. A hired worker is shown as busy when
 * the building id it holds resolves to a building, with a magic-bean, dragon-egg or hammer-upgrade
 * look. Otherwise it is shown idle, and the finish button and timer are hidden. PresentData
 * updates the progress bar, remaining time and crystal cost to finish now. Button passes this row
 * to OnclickBuilder, and ButtonBuy opens a two-button confirmation that runs ActionBuy.
 */
using System;
using UnityEngine;

public class Builder : MonoBehaviour
{
    public GameObject ObjHas;
    public UIButton Button;
    public UILabel ButtonValue;
    public UILabel Doing;
    public UILocalize DoingName;
    public UISprite Photo;
    public UILabel TextFinishNow;
    public UILabel TextHire;
    public UILabel TextIdle;
    public UISlider TimeBar;
    public UILabel TimeValue;

    public GameObject ObjHasNot;
    public UIButton ButtonBuy;
    public UILabel LabelValue;

    public GameObject Hanmmer;
    public GameObject MagicBean;
    public GameObject Dragon;

    public WorkerHut WorkerHut= null;
    public Action<Builder> OnclickBuilder;
    public Action ActionBuy;
    /// <summary>
    /// Set by IniInfo. PresentData does nothing unless this is true.
    /// </summary>
    private bool hasWork = true;

    public void Start()
    {
        Button.onClick.Add(new EventDelegate(this.OnlickButton));
        ButtonBuy.onClick.Add(new EventDelegate(OnclickBuy));
    }

    public void IniInfo(bool has,WorkerHut workhut, Action<Builder> action, Action action2)
    {
        hasWork = has;
        if (hasWork)
        {
            ObjHas.SetActive(true);
            ObjHasNot.SetActive(false);
            MagicBean.SetActive(false);
            Dragon.SetActive(false);
            Hanmmer.SetActive(false);

            this.WorkerHut = workhut;
            OnclickBuilder = action;
            var b = GameApp.GameWorld.CurrentTown.GetFacilityByID(WorkerHut.BuildingId) as Building;
            // Busy only when the hut holds a nonzero building id that resolves to a Building. A
            // failed cast or a missing facility falls to the idle layout.
            if (b != null && this.WorkerHut.BuildingId != 0) //正在工作
            {
                if (b.FacilityTemplate.BuildType == EBuildingType.MagicBean)
                {
                    var bu = b as MagicBeanBuilding;
                    DoingName.SetKey(bu.ExtendFacilityTemplate.Name);
                    Photo.gameObject.SetActive(false);
                    MagicBean.SetActive(true);
                }
                else if (b.FacilityTemplate.BuildType == EBuildingType.DragonLair)
                {
                    var dl = b as DragonLair;
                    DoingName.SetKey("DragonUI_DragonEgg");
                    Photo.gameObject.SetActive(false);
                    Dragon.SetActive(true);
                }
                else
                {
                    // Ordinary buildings show the hammer and upgrade text; only this branch sets
                    // Photo's sprite. The magic-bean and dragon branches hide Photo instead.
                    Hanmmer.SetActive(true);
                    Doing.text = GameApp.GetGameTip(EGameTip.Upgrading.ToString());
                    DoingName.SetKey(b.FacilityTemplate.Names[1]);
                    Photo.spriteName = b.FacilityTemplate.Face;
                }
                TextFinishNow.gameObject.SetActive(true);
                TextHire.gameObject.SetActive(false);
                TextIdle.gameObject.SetActive(false); 
            }
            else               //空闲
            {
                Photo.spriteName = "WorkerDorm";
                TextFinishNow.gameObject.SetActive(false);
                TextHire.gameObject.SetActive(false);
                TextIdle.gameObject.SetActive(true);       
                Button.gameObject.SetActive(false);
                TimeBar.gameObject.SetActive(false);
                TimeValue.gameObject.SetActive(false);
            }           
        }
        else
        {
            ObjHas.SetActive(false);
            ObjHasNot.SetActive(true);

            var number = GameApp.GameWorld.PlayerTown.WorkerMaxNumber;
            var workerTemplate = BuildTemplate.BuildDic[EBuildingType.Worker];
            // The next worker's crystal price comes from a config function given the current
            // maximum worker count and the worker template's base price. The double result is
            // truncated, so 149.9 shows "149".
            double value = (double)GameApp.InvokeFunction(EClientConfig_FuncName.WorkerHurtCrystal.ToString(), number, workerTemplate.Price);
            LabelValue.text = (int)value + "";
            // Each view stores only its own callback: OnclickBuilder for hired rows, ActionBuy for
            // the buy slot.
            ActionBuy = action2;
        }
    }

    public void PresentData()
    {
        if (hasWork)
        {
            if (WorkerHut.BuildingId != 0)
            {
                var b = GameApp.GameWorld.CurrentTown.GetFacilityByID(WorkerHut.BuildingId) as Building;
                // Uses the same lookup as IniInfo, but only the nonzero id is checked before the
                // building is used.
                TimeBar.value = b.GetFinishUpgradeTimePercent();
                TimeValue.text = b.GetFinishUpgradeLeftTimeString();

                var value = 0;
                if (b.FacilityTemplate.BuildType == EBuildingType.MagicBean)
                {
                    // Magic-bean cost uses a false flag, and the progress bar hides once that cost
                    // reaches 0. Other buildings pass whether the hut's SubType is 0.
                    value = GameWorld.TimeCostCrystal(b.GetFinishUpgradeLeftTime(), false);
                    TimeBar.gameObject.SetActive(value > 0);
                }
                else
                {
                    value = GameWorld.TimeCostCrystal(b.GetFinishUpgradeLeftTime(), this.WorkerHut.SubType == 0);
                }
                // A cost of 0 shows the localized "Free" text instead of a number.
                ButtonValue.text = value == 0 ? Localization.Get("Free") : value.ToString();

                // Marks the cost in the shortage color when the current town has fewer crystals
                // than needed.
                if (GameApp.GameWorld.CurrentTown.CrystalNumber < value)
                {
                    ButtonValue.color = CommonSettings.ColorLess;
                }
            }
            else
            {
                // Covers a worker that became free after IniInfo, switching the row to the same
                // idle layout.
                Doing.text = string.Empty;
                TextFinishNow.gameObject.SetActive(false);
                TextHire.gameObject.SetActive(false);
                TextIdle.gameObject.SetActive(true);
                Button.gameObject.SetActive(false);
                TimeBar.gameObject.SetActive(false);
                TimeValue.gameObject.SetActive(false);
            }
        }
    }

    public void OnlickButton()
    {
        if (OnclickBuilder != null)
        {
            OnclickBuilder(this);
        }
    }

    private void OnclickBuy()  //buy btn
    {
        XTable table = new XTable();
        table["Type"] = (int)ENotificationType.BuyWorder;
        // ActionBuy is read when the window invokes the callback, not when the window opens.
        GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, table, () =>
        {
            if (ActionBuy != null)
            {
                ActionBuy();
            }
        });
    }
}
