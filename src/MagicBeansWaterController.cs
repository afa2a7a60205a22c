using UnityEngine;

/// <summary>
/// Watering the magic bean: its level, the growth towards the next level and the cost of one
/// watering, with the button that waters it.
/// </summary>
public class MagicBeansWaterController : GuiController
{
    public UILabel LabelLevel;
    public UISlider ExpProgress;
    public UILabel LabelExp;
    public UISprite CostIcon;
    public UILabel CostValue;
    public UIButton ButtonWater;
    public UIButton ButtonClose;

    void Start()
    {
        ButtonWater.onClick.Add(new EventDelegate(OnclickWater));
        ButtonClose.onClick.Add(new EventDelegate(OnclickClose));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        GameApp.MagicBeanSystem.WaterDataChanged += OnWaterDataChanged;
        GameApp.MagicBeanSystem.ResourceChanged += Refresh;
        Refresh();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.MagicBeanSystem.WaterDataChanged -= OnWaterDataChanged;
        GameApp.MagicBeanSystem.ResourceChanged -= Refresh;
    }

    public override bool ReturnBack()
    {
        OnclickClose();
        return true;
    }

    private void Refresh()
    {
        MagicBeanSystem bean = GameApp.MagicBeanSystem;
        LabelLevel.text = bean.Template.ShowLevel.ToString();
        int total = bean.GetTotalExp();
        // At the top level there is nothing left to grow, so the bar is full.
        ExpProgress.value = total > 0 ? (float)bean.GetExp() / total : 1f;
        LabelExp.text = total > 0 ? bean.GetExp() + "/" + total : string.Empty;
        CostIcon.spriteName = bean.WaterCostType.ToString();
        CostValue.text = bean.WaterCostValue.ToString();
        // A bean that is hunting, or cannot grow any more, cannot be watered.
        MagicBeanSystem.BeanState state = bean.GetState();
        ButtonWater.gameObject.SetActive(!bean.IsMaxLevel() && (state == MagicBeanSystem.BeanState.ReadyWater || state == MagicBeanSystem.BeanState.ReadyHunt));
    }

    private void OnWaterDataChanged(int oldLevel, float oldValue, int newLevel, float newValue)
    {
        Refresh();
        ExpProgress.value = newValue;
    }

    private void OnclickWater()
    {
        GameApp.MagicBeanSystem.WaterMagicBean();
    }

    private void OnclickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.MagicBeansWater);
    }
}
