/*
 * Drives the panel for one castle ornament style. BeforeShow reads the "TemplateId" attribute,
 * looks up the template and, based on the ornament system's state for it, shows a grayed use
 * marker, a Use button, or a Buy button with its price. The click handlers pass the stored
 * mTemplate to the ornament system to cancel the preview, apply the style or buy it. mTemplate is
 * set only in BeforeShow, so the handlers rely on an earlier show that had the attribute.
 */
using System;
using UnityEngine;

public class CastleThemeController : GuiController
{
    public UIButton ButtonCancel;
    public UIButton ButtonUse;
    public GameObject ObjUseGray;
    public UIButton ButtonBuy;
    public UISprite SpriteCost;
    public UILabel LabelCostValue;

    OrnamentTemplate mTemplate;

    void Start()
    {
        ButtonCancel.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickCancel)));
        ButtonUse.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickUse)));
        ButtonBuy.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickBuy)));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // All three controls start hidden, so an Equipped state shows none and nothing stays
        // visible from an earlier show.
        ObjUseGray.SetActive(false);
        ButtonUse.gameObject.SetActive(false);
        ButtonBuy.gameObject.SetActive(false);

        if (Attribute.Contains("TemplateId"))
        {
            mTemplate = OrnamentTemplate.GetTemplate(Attribute.Int("TemplateId"));
            // Locked shows only the gray marker, UnEquipped and Festival share the Use button, and
            // Unlock shows Buy.
            switch (GameApp.OrnamentSystem.GetStateByOrnamentTemplate(mTemplate))
            {
                case EOrnamentState.Equipped:
                    break;
                case EOrnamentState.Locked:
                    ObjUseGray.SetActive(true);
                    break;
                case EOrnamentState.UnEquipped:
                case EOrnamentState.Festival:
                    ButtonUse.gameObject.SetActive(true);
                    break;
                case EOrnamentState.Unlock:
                    ButtonBuy.gameObject.SetActive(true);
                    SpriteCost.spriteName = mTemplate.CurrencyType.ToString();
                    LabelCostValue.text = mTemplate.CostValue.ToString();
                    // The price turns CommonSettings.ColorLess when the player town cannot pay it,
                    // and white otherwise.
                    if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(mTemplate.CurrencyType, mTemplate.CostValue))
                    {
                        LabelCostValue.color = Color.white;
                    }
                    else
                    {
                        LabelCostValue.color = CommonSettings.ColorLess;
                    }
                    break;
            }
        }
        else
        {
            // Without the attribute, mTemplate keeps any earlier value while every action control
            // stays hidden.
            Debug.Log("error params");
        }
    }

    public override void PresentData(float elapsed)
    {
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        // Going back closes the Build panel, not this one.
        GameApp.GameGui.CloseUI(EUiPanel.Build);
        return true;
    }

    void OnclickCancel()
    {
        GameApp.OrnamentSystem.BackPreview();
    }

    void OnclickUse()
    {
        GameApp.OrnamentSystem.ChangeStyle(mTemplate);
    }

    void OnclickBuy()
    {
        GameApp.OrnamentSystem.BuyStyle(mTemplate);
    }
}
