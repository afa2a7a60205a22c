/*
 * Shows one shop tab at a time, chosen by the ShopType attribute passed in when the panel opens.
 * Start hides each tab's icon template and adds a handler to mEvent that refreshes the crystal
 * icons and the resource, blood and heart info. BeforeShow clears all five toggles, then turns on
 * only the matching one.
 */
using System;
using UnityEngine;

public class ShopController : GuiController
{
    public UIToggle ToggleCrystal;
    public ShopCrystal ShopCrystal;

    public UIToggle ToggleBlood;
    public ShopBlood ShopBlood;

    public UIToggle ToggleShield;
    public ShopShield ShopShield;

    public UIToggle ToggleHeart;
    public ShopHeart ShopHeart;

    public UIToggle ToggleResource;
    public ShopResource ShopResource;

    public void Start()
    {
        ShopCrystal.IconModel.gameObject.SetActive(false);
        ShopBlood.IconModel.gameObject.SetActive(false);
        ShopShield.IconModel.gameObject.SetActive(false);
        ShopHeart.IconModel.gameObject.SetActive(false);
        ShopResource.IconModel.gameObject.SetActive(false);

        mEvent += delegate()
        {
            // 刷新Icon
            ShopCrystal.UpdateIcons();
            ShopResource.UpdateInfo();
            ShopBlood.UpdateInfo();
            ShopHeart.UpdateInfo();
        };
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // The attribute is read as an int and cast to EShopType.
        var tmpShopType = (EShopType)Attribute.Int("ShopType");
        ToggleCrystal.Set(false);
        ToggleBlood.Set(false);
        ToggleHeart.Set(false);
        ToggleShield.Set(false);
        ToggleResource.Set(false);

        // A type outside the five listed cases leaves every tab off.
        switch (tmpShopType)
        {
            case EShopType.Crystal:
                ToggleCrystal.Set(true);
                break;
            case EShopType.Blood:
                ToggleBlood.Set(true);
                break;
            case EShopType.Heart:
                ToggleHeart.Set(true);
                break;
            case EShopType.Shield:
                ToggleShield.Set(true);
                break;
            case EShopType.Resource:
                ToggleResource.Set(true);
                break;
            default:
                break;
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        // Going back deactivates the object directly instead of closing it through the GUI
        // manager.
        gameObject.SetActive(false);
        return true;
    }
}
