/*
 * Shows a top-up offer for gold or meat. The amount and crystal cost are worked out at refresh
 * time rather than taken from fixed template labels. UpdateInfo hides the icon when the player
 * already holds the template's share of capacity. Otherwise it sets the amount, the crystal price
 * and the price colour. A click hands the template to ShopSystem.
 */
using UnityEngine;

public class ShopResourceIcon : MonoBehaviour
{
    public UIButton ButtonIcon;
    public UILocalize LabelName;
    public UISprite SpriteIcon;

    public UILabel LabelGetNumber;

    public UISprite SpritePurchaseIcon;
    public UILabel LabelPurchaseNumber;

    public ShopTemplate mShopTemplate;

    void Start()
    {
        ButtonIcon.onClick.Add(new EventDelegate(OnclickIcon));
    }

    public void InitIcon(ShopTemplate template)
    {
        mShopTemplate = template;
        LabelName.SetKey(mShopTemplate.Name);
        SpriteIcon.spriteName = mShopTemplate.Icon;

		SpritePurchaseIcon.spriteName = mShopTemplate.PurchaseCurrencyType.ToString();
    }

    public void UpdateInfo()
    {
		// Value is a percentage of storage capacity and is passed as a fraction (Value 50 becomes
		// 0.5f); the offer shows only when this check fails.
		if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrencyPrecent(mShopTemplate.GetCurrencyType, mShopTemplate.Value / 100.0f))
		{
            int r = 0;

            if (mShopTemplate.GetCurrencyType == ECurrencyType.Gold)
            {
                // For a Value of 100 or more, the amount comes from PlayerTown.ResourcesDvalue
                // applied to the scaled capacity.
                if (mShopTemplate.Value >= 100)
                {
                    r = GameApp.GameWorld.PlayerTown.ResourcesDvalue(ECurrencyType.Gold, GameApp.GameWorld.PlayerTown.GoldMax * mShopTemplate.Value / 100);
                }
                else
                {
                    // Below 100 the amount is that share of capacity in integer math, multiplied
                    // before dividing: GoldMax 5000 and Value 30 give 150000 / 100 = 1500.
                    r = GameApp.GameWorld.PlayerTown.GoldMax * mShopTemplate.Value / 100;
                }
            }
            else
            {
                // Any GetCurrencyType other than Gold takes this meat branch.
                if (mShopTemplate.Value >= 100)
                {
                    r = GameApp.GameWorld.PlayerTown.ResourcesDvalue(ECurrencyType.Meat, GameApp.GameWorld.PlayerTown.MeatMax * mShopTemplate.Value / 100);
                }
                else
                {
                    r = GameApp.GameWorld.PlayerTown.MeatMax * mShopTemplate.Value / 100;
                }
            }

			// The crystal price comes from GameWorld.ResourceCostCrystal applied to the amount,
			// and the affordability colour checks crystals rather than PurchaseCurrencyType.
			int c = GameWorld.ResourceCostCrystal(r);

			LabelGetNumber.text = r + "";
			
			LabelPurchaseNumber.text = c + "";
			
			if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency (ECurrencyType.Crystal,c))
			{
				LabelPurchaseNumber.color = Color.white;
			}
			else
			{
				LabelPurchaseNumber.color = CommonSettings.ColorLess;
			}
			
			gameObject.SetActive (true);
		}
		else
		{
			gameObject.SetActive (false);
		}
	}
	
	void OnclickIcon ()
	{
		GameApp.ShopSystem.BuyPruduct (mShopTemplate);
	}
}
