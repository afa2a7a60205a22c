/*
 * Lets the player spend one of three kinds of building speed-up items on the chosen building's
 * running upgrade, or cancel that upgrade. On show it reads the stock, picks a default item kind
 * and sets the use count to the most items that are useful. The toggles, the slider and the add
 * and remove buttons then move mUseCount within 0..mTotalCount, and UpdateUseCount redraws the
 * count, the time it buys and the Use button. Each frame PresentData recomputes mTotalCount. When
 * that differs from mBeforeTotalCount, it re-reads the slider and closes the panel once the
 * building is no longer upgrading.
 */
using UnityEngine;

public class BuildSpeedyController : GuiController
{
    public UISlider SliderTimeLeft;
    public UILabel LabelTimeLeft;
    public UIToggle ToggleItem_1;
    public UIToggle ToggleItem_2;
    public UIToggle ToggleItem_3;
    public UILabel LabelItemCount_1;
    public UILabel LabelItemCount_2;
    public UILabel LabelItemCount_3;
    public UIButton ButtonDel;
    public UIButton ButtonAdd;
    public UISlider SliderUseCount;
    public UILabel LabelUseCount;
    public UILabel LabelSpeedTimes;
    public UIButton ButtonUse;
    public UnityEngine.GameObject ObjGray;
    public UIButton ButtonCancel;

    /// <summary>
    /// Cast from the chosen facility in BeforeShow; the other methods assume it is set.
    /// </summary>
    private Building mBuilding;
    private ECurrencyType mUseType;
    private int mUseCount;
    /// <summary>
    /// mTotalCount is the upper bound for mUseCount: the smaller of the stock of the selected kind
    /// and the number of items needed to cover the remaining time. mBeforeTotalCount holds the last
    /// value seen, so PresentData can detect a change.
    /// </summary>
    private int mTotalCount;
    private int mBeforeTotalCount;

    void Start()
    {
        ToggleItem_1.onChange.Add(new EventDelegate(OnChoiseItem1));
        ToggleItem_2.onChange.Add(new EventDelegate(OnChoiseItem2));
        ToggleItem_3.onChange.Add(new EventDelegate(OnChoiseItem3));

        ButtonDel.onClick.Add(new EventDelegate(OnclickDel));
        // Registering on continuous click lets a held button keep stepping the count.
        ButtonDel.onContinuousClick.Add(new EventDelegate(OnclickDel));
        ButtonAdd.onClick.Add(new EventDelegate(OnclickAdd));
        ButtonAdd.onContinuousClick.Add(new EventDelegate(OnclickAdd));

        SliderUseCount.onChange.Add(new EventDelegate(OnChangeUserSlider));
        ButtonUse.onClick.Add(new EventDelegate(OnclickUse));
        ButtonCancel.onClick.Add(new EventDelegate(OnclickCancel));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // Only a chosen Building has an upgrade timer to speed up; any other case closes the panel
        // at once.
        if (GameApp.GameGui.ChoisedFacility == null || GameApp.GameGui.ChoisedFacility.FacilityTemplate.FacilityCase != EFacilityCase.Building)
        {
            Debug.Log("open build speedy wrong!");
            GameApp.GameGui.CloseUI(EUiPanel.BuildSpeedy);
        }
        else
        {
            mBuilding = (Building)GameApp.GameGui.ChoisedFacility;

            UpdateItemCount();
            SetDefaultType();
            ResetUseCount();//类型不同，总数不同，则要重置

            mBeforeTotalCount = mTotalCount;
        }
    }

    public override void PresentData(float elapsed)
    {
        SliderTimeLeft.value = mBuilding.GetFinishUpgradeTimePercent();
        LabelTimeLeft.text = mBuilding.GetFinishUpgradeLeftTimeString();

        SetTotalCount();

        //当建造完成时，刷新
        if (mBeforeTotalCount != mTotalCount)
        {
            mBeforeTotalCount = mTotalCount;
            OnChangeUserSlider();

            //升级结束关闭
            if (mBuilding.BuildingState != EBuildingState.Upgrade)
            {
                GameApp.GameGui.CloseUI(EUiPanel.BuildSpeedy);
            }
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BuildSpeedy);

        return true;
    }

    #region 私有功能
    private void UpdateItemCount()
    {
        LabelItemCount_1.text = GameApp.GameWorld.PlayerTown.SpeederBuilding1 + "";
        LabelItemCount_2.text = GameApp.GameWorld.PlayerTown.SpeederBuilding2 + "";
        LabelItemCount_3.text = GameApp.GameWorld.PlayerTown.SpeederBuilding3 + "";
    }

    private void ResetUseCount()
    {
        // Defaults to using as many items as are useful; the zero check keeps the slider from
        // dividing by zero when nothing can be used.
        mUseCount = mTotalCount;
        UpdateUseCount();

        if (mTotalCount == 0)
            SliderUseCount.value = 0;
        else
            SliderUseCount.value = mUseCount / (float)mTotalCount;
    }

    private void UpdateUseCount()
    {
        LabelUseCount.text = mUseCount + "";

        int seconds = 0;
        // Any other item kind falls back to the first kind's boost time.
        if (mUseType == ECurrencyType.SpeederBuilding1)
        {
            seconds = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding1].BoostTime * mUseCount;
        }
        else if (mUseType == ECurrencyType.SpeederBuilding2)
        {
            seconds = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding2].BoostTime * mUseCount;
        }
        else if (mUseType == ECurrencyType.SpeederBuilding3)
        {
            seconds = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding3].BoostTime * mUseCount;
        }
        else
        {
            seconds = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding1].BoostTime * mUseCount;
        }
        LabelSpeedTimes.text = GameWorld.GetTimeString(seconds, false);

        // Use is shown only while at least one item is selected.
        ButtonUse.gameObject.SetActive(mUseCount!=0);
    }

    private void SetDefaultType()
    {
        // Picks the first kind in stock, in order 1, 2, 3; with no stock at all, kind 1 is
        // selected and mTotalCount becomes 0.
        if (GameApp.GameWorld.PlayerTown.SpeederBuilding1 > 0)
        {
            mUseType = ECurrencyType.SpeederBuilding1;

            ToggleItem_1.Set(true);
            ToggleItem_2.Set(false);
            ToggleItem_3.Set(false);
        }
        else if (GameApp.GameWorld.PlayerTown.SpeederBuilding2 > 0)
        {
            mUseType = ECurrencyType.SpeederBuilding2;

            ToggleItem_1.Set(false);
            ToggleItem_2.Set(true);
            ToggleItem_3.Set(false);
        }
        else if (GameApp.GameWorld.PlayerTown.SpeederBuilding3 > 0)
        {
            mUseType = ECurrencyType.SpeederBuilding3;
            
            ToggleItem_1.Set(false);
            ToggleItem_2.Set(false);
            ToggleItem_3.Set(true);
        }
        else
        {
			mUseType = ECurrencyType.SpeederBuilding1;
			
			ToggleItem_1.Set(true);
			ToggleItem_2.Set(false);
			ToggleItem_3.Set(false);
		}

        SetTotalCount();

        mBeforeTotalCount = mTotalCount;
    }

    private void SetTotalCount()
    {
        int hasNumber = 0;
        int speedyTime = 0;
        if(mUseType == ECurrencyType.SpeederBuilding1)
        {
            hasNumber = GameApp.GameWorld.PlayerTown.SpeederBuilding1;
            speedyTime = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding1].BoostTime;
        }
        else if (mUseType == ECurrencyType.SpeederBuilding2)
        {
            hasNumber = GameApp.GameWorld.PlayerTown.SpeederBuilding2;
            speedyTime = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding2].BoostTime;
        }
        else if (mUseType == ECurrencyType.SpeederBuilding3)
        {
            hasNumber = GameApp.GameWorld.PlayerTown.SpeederBuilding3;
            speedyTime = BoostTemplate.Boosts[ECurrencyType.SpeederBuilding3].BoostTime;
        }

        // Rounds up the number of items needed for the remaining time: with 250 left and a boost
        // time of 60, 250/60 = 4.17, plus 0.999 is 5.17, truncated to 5. With 3 in stock,
        // mTotalCount is then 3. Adding 0.999 rather than 1 keeps an exact multiple such as 240/60
        // = 4 at 4.
        int fixNumber = (int)( mBuilding.GetFinishUpgradeLeftTime() / ((float)speedyTime) + 0.999f);

        mTotalCount = (hasNumber >= fixNumber) ? fixNumber : hasNumber;
    }
    #endregion

    #region 监听
    private void OnChoiseItem1()
    {
        // A toggle's onChange also fires when it switches off, so only the toggle turning on acts.
        if (ToggleItem_1.value)
            OnChoiseItem(ECurrencyType.SpeederBuilding1);
    }
    private void OnChoiseItem2()
    {
        if (ToggleItem_2.value)
            OnChoiseItem(ECurrencyType.SpeederBuilding2);
    }
    private void OnChoiseItem3()
    {
        if (ToggleItem_3.value)
            OnChoiseItem(ECurrencyType.SpeederBuilding3);
    }
    private void OnChoiseItem(ECurrencyType type)
    {
        mUseType = type;

        SetTotalCount();

        ResetUseCount();//类型不同，总数不同，则要重置

        // Stored so the next PresentData does not treat the kind switch as a change in the total.
        mBeforeTotalCount = mTotalCount;
    }

    private void OnclickDel()
    {
        if (mUseCount > 0)
        {
            mUseCount--;

            UpdateUseCount();
            SliderUseCount.value = (mUseCount/(float)mTotalCount);
        }
    }

    private void OnclickAdd()
    {
        if (mUseCount < mTotalCount)
        {
            mUseCount++;

            UpdateUseCount();
            SliderUseCount.value = (mUseCount / (float)mTotalCount);
        }
    }

    private void OnChangeUserSlider()
    {
        // Rounds the slider position to the nearest whole count: a value of 0.4 with 3 in total
        // gives 1.2 + 0.5 = 1.7, truncated to 1.
        int fixUseCount = (int)((SliderUseCount.value * mTotalCount) + 0.5f);

        if(fixUseCount != mUseCount)
        {
            Debug.Log(fixUseCount+" ： "+ mUseCount);
            mUseCount = fixUseCount;
            UpdateUseCount();
        }
    }

    private void OnclickUse()
    {
        Debug.Log("OnclickUse"+mUseType+" : "+ mUseCount);
        if (mUseCount > 0 )
        {
            // After a successful spend the count goes back to zero; mTotalCount itself is
            // recomputed by the next PresentData.
            if(mBuilding.SpeederUpgrade(mUseType, mUseCount))
            {
                UpdateItemCount();
            
                mUseCount = 0;
                UpdateUseCount();
                SliderUseCount.value = (mUseCount / (float)mTotalCount);
            }
        }
    }

    /// <summary>
    /// Asks first (type 4 for a construction, level 0; type 3 for an upgrade), then the worker
    /// leaves the work unfinished.
    /// </summary>
    private void OnclickCancel()
    {
        XTable table = new XTable();
        table["Type"] = mBuilding.FacilityTemplate.Level == 0 ? 4 : 3;
        // The lambda is the confirm action of the two-button window; it cancels the upgrade and
        // closes this panel.
        GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, table, () =>
        {
            GameApp.GameWorld.PlayerTown.CancelUpGradeBuilding(mBuilding);
            GameApp.GameGui.CloseUI(EUiPanel.BuildSpeedy);
        });
    }
    #endregion
}
