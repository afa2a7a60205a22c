/*
 * Confirmation window that shows a localized message and a cost in a given currency, all read from
 * optional attributes. Yes runs the OnClickYes callback once and closes the panel.
 */
using UnityEngine;

public class WindowUseResourcesController : GuiController
{
    public UILocalize LocalizeTips;
    public UIButton ButtonOk;
    public UISprite SpriteCostCurrent;
    public UILabel LabelCostNumber;

    private void Start()
    {
        ButtonOk.onClick.Add(new EventDelegate(OnclickOk));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        
        // Missing attributes fall back to an empty key, Crystal and 0.
        string key = string.Empty;
        if (Attribute.Contains("Keys"))
            key = Attribute.String("Keys");
        ECurrencyType type = ECurrencyType.Crystal;
        if (Attribute.Contains("Type"))
            type = (ECurrencyType)Attribute.Int("Type");
        int number = 0;
        if (Attribute.Contains("Number"))
            number = Attribute.Int("Number");
        LocalizeTips.SetKey(key);
        SpriteCostCurrent.spriteName = type.ToString();
        LabelCostNumber.text = number.ToString();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.WindowUseResources);
        return true;
    }

    private void OnclickOk()
    {
        if (OnClickYes != null)
        {
            OnClickYes();
            // Cleared after one call, so a second click does not run it again unless it is
            // reassigned.
            OnClickYes = null;
        }
        GameApp.GameGui.CloseUI(EUiPanel.WindowUseResources);
    }
}
