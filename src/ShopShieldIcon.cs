/*
 * One shield offer. InitIcon fills the price, name and discount labels and stores the callback
 * that ShopShield uses to start a cooldown. ShopShield.Update feeds the remaining cooldown in
 * through UpdateShieldCD. A click with no cooldown opens a two-button window. Its callback,
 * SureBuyShield, applies the shield, reports back through the callback and fires the Build panel
 * event.
 */
using UnityEngine;

public class ShopShieldIcon : MonoBehaviour
{
    public UIButton ButtonIcon;

    public UILocalize Name;
    public UISprite Photo;
    public UISprite Currency;
    public UILabel PriceValue;
    public UILabel BuyCD;
    
    public UILabel LabelDiscount;
    public UILabel LabelDiscountPrecent;			

    public ShopTemplate mTemplate;

    /// <summary>
    /// The last remaining cooldown pushed in by ShopShield; 0 means the offer can be bought.
    /// </summary>
    int mCD;

    public OnClickShieldIcon mClickIcon;

    void Start()
    {
        ButtonIcon.onClick.Add(new EventDelegate(OnclickButton));
    }

    public void InitIcon(ShopTemplate template, OnClickShieldIcon eventClick)
    {
        mTemplate = template;
        Currency.spriteName = ((ECurrencyType)template.PurchaseCurrency).ToString();
        Name.SetKey(mTemplate.Name);
        Photo.spriteName = mTemplate.Icon;
        PriceValue.text = mTemplate.PurchasePrice + "";
        mClickIcon = eventClick;

        // A negative Discount shows the percentage and the OriginalPrice; otherwise the discount
        // label is hidden.
        if (template.Discount < 0)
        {
            LabelDiscount.gameObject.SetActive(true);
            LabelDiscountPrecent.text = template.Discount + "%";
            LabelDiscount.text = template.OriginalPrice.ToString();
        }
        else
        {
            LabelDiscount.gameObject.SetActive(false);
        }
        
        UpdateIcon();
    }

    public void UpdateIcon()
    {
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency((ECurrencyType)mTemplate.PurchaseCurrency, mTemplate.PurchasePrice))
        {
            PriceValue.color = Color.white;
        }
        else
        {
            PriceValue.color = CommonSettings.ColorLess;
        }
    }

    public void UpdateShieldCD(int cd)
    {
        mCD = cd;

        // The countdown label's parent object is the badge that is hidden or shown.
        if (cd == 0)
        {
            BuyCD.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            BuyCD.transform.parent.gameObject.SetActive(true);
            BuyCD.text = GameWorld.GetTimeString(cd, false);
        }
    }

    void OnclickButton()
    {
        if (mCD == 0)
        {
            XTable x = new XTable();
            x["Type"] = 5;
            // SureBuyShield is passed to the window opened with Type 5 as its callback.
            GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, x, SureBuyShield);
        }
        else
        {
            GameApp.GameGui.AddTips(ETipsType.CannotBuyRepeat);
        }
    }

    void SureBuyShield()
    {
        // Without enough crystals nothing is bought and the get-crystal window opens instead.
        if (GameApp.GameWorld.CurrentTown.IsEnoughCurrency(ECurrencyType.Crystal, mTemplate.PurchasePrice))
        {
            GameApp.GameWorld.CurrentTown.AddProtect(mTemplate);

            // The callback starts the cooldown in ShopShield, which then saves it.
            if (mClickIcon != null)
            {
                mClickIcon(this);
            }

            GameApp.GameGui.ExcuteEvent(EUiPanel.Build);
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
    }
}
