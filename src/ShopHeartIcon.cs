/*
 * Shows one heart offer and its purchase flow. InitIcon sets the name, icon, amount, price and
 * discount labels. UpdateInfo refreshes the purchase count and the price colour from the player's
 * currency. A click opens the crystal confirmation window, whose callback buys the product through
 * ShopSystem.
 */
using UnityEngine;

public class ShopHeartIcon : MonoBehaviour
{
    public UIButton ButtonIcon;
    public UILocalize LabelName;
    public UISprite SpriteIcon;

    public UILabel LabelGetNumber;

    public UISprite SpritePurchaseIcon;
    public UILabel LabelPurchaseNumber;

    public ShopTemplate mShopTemplate;

    public UILocalize LocalizeBuyCount;

    public UILabel LabelDiscount;
    public UILabel LabelDiscountPrecent;

    int mBuyCount;

    void Start()
    {
        ButtonIcon.onClick.Add(new EventDelegate(OnclickIcon));
    }

    public void InitIcon(ShopTemplate template)
    {
        mShopTemplate = template;
        LabelName.SetKey(mShopTemplate.Name);
        SpriteIcon.spriteName = mShopTemplate.Icon;
        LabelGetNumber.text = mShopTemplate.Value + "";
        SpritePurchaseIcon.spriteName = mShopTemplate.PurchaseCurrencyType.ToString();
        LabelPurchaseNumber.text = mShopTemplate.PurchasePrice + "";

        // Only a negative Discount counts as a discount: -20 shows "-20%" next to the
        // OriginalPrice, while zero or a positive value hides the discount label.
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
    }

    public void UpdateInfo()
    {
        int c = GameApp.ShopSystem.GetPurchaseCount(mShopTemplate);
        mBuyCount = c;

        // Counts above 100000 hide the remaining-times label; lower counts, including 0, are
        // displayed.
        if (mBuyCount > 100000)
        {
            LocalizeBuyCount.gameObject.SetActive(false);
        }
        else
        {
            LocalizeBuyCount.gameObject.SetActive(true);
            LocalizeBuyCount.SetKey("TimesLeft", new object[] { mBuyCount + "" });
        }

        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(mShopTemplate.PurchaseCurrencyType, mShopTemplate.PurchasePrice))
        {
            LabelPurchaseNumber.color = Color.white;
        }
        else
        {
            LabelPurchaseNumber.color = CommonSettings.ColorLess;
        }
    }

    void OnclickIcon()
    {
        // The check uses the count stored by the last UpdateInfo; at zero only a tip is shown.
        if (mBuyCount > 0)
        {
            XTable x = new XTable();
            // Type 11 is sent with only the 'Crystal' price and the 'Number' gained; unlike the
            // blood icon, no currency types are passed.
            x["Type"] = 11;
            x["Crystal"] = mShopTemplate.PurchasePrice;
            x["Number"] = mShopTemplate.Value;

            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, x, delegate()
            {
                GameApp.ShopSystem.BuyPruduct(mShopTemplate);
            });
        }
        else
        {
            GameApp.GameGui.AddTips(ETipsType.CanotBuyHeart);
        }

    }
}
