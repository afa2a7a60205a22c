/*
 * Shows one blood offer and handles its purchase. InitIcon fills the fixed labels from the
 * ShopTemplate. UpdateInfo refreshes the remaining purchase count and the price colour. A click
 * opens the crystal window, and that window's callback buys the product through ShopSystem.
 */
using UnityEngine;

public class ShopBloodIcon : MonoBehaviour
{
	public UIButton ButtonIcon;
	public UILocalize LabelName;
	public UISprite SpriteIcon;
	
	public UILabel LabelGetNumber;
	
	public UISprite SpritePurchaseIcon;
	public UILabel LabelPurchaseNumber;
	
	public ShopTemplate mShopTemplate;
	
	public UILocalize LocalizeBuyCount;
	
	int mBuyCount;
	
	void Start ()
	{
		ButtonIcon.onClick.Add (new EventDelegate (OnclickIcon));
	}
	
	public void InitIcon (ShopTemplate template)
	{
		mShopTemplate = template;
		LabelName.SetKey (mShopTemplate.Name);
		SpriteIcon.spriteName = mShopTemplate.Icon;
		LabelGetNumber.text = mShopTemplate.Value + "";
		SpritePurchaseIcon.spriteName = mShopTemplate.PurchaseCurrencyType.ToString ();
		LabelPurchaseNumber.text = mShopTemplate.PurchasePrice + "";
	}
	
	public void UpdateInfo ()
	{
		int c = GameApp.ShopSystem.GetPurchaseCount (mShopTemplate);
		mBuyCount = c;
		
		// Counts above 100000 hide the 'TimesLeft' label entirely; any count up to that, including
		// 0, is shown as a number.
		if (mBuyCount > 100000)
		{
			LocalizeBuyCount.gameObject.SetActive (false);	
		}
		else
		{
			LocalizeBuyCount.gameObject.SetActive (true);	
			LocalizeBuyCount.SetKey ("TimesLeft", new object[] {mBuyCount + ""});
		}
		
		if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency (mShopTemplate.PurchaseCurrencyType,mShopTemplate.PurchasePrice))
		{
			LabelPurchaseNumber.color = Color.white;
		}
		else
		{
			LabelPurchaseNumber.color = CommonSettings.ColorLess;
		}
	}
	
	void OnclickIcon ()
	{
		// mBuyCount holds whatever the last UpdateInfo stored, so a click sees the count from the
		// most recent refresh rather than a fresh query.
		if (mBuyCount > 0)
		{
			XTable x = new XTable ();
			// The table sends Type 14 together with the gained and paid currencies and amounts to
			// WindowUseCrystal; the purchase runs only from that window's callback.
			x["Type"] = 14;
			x["GetType"] = mShopTemplate.GetCurrency;
			x["GetValue"] = mShopTemplate.Value;
			x["PurchaseType"] = mShopTemplate.PurchaseCurrency;
			x["PurchaseValue"] = mShopTemplate.PurchasePrice;
			
			GameApp.GameGui.OpenUI (EUiPanel.WindowUseCrystal,x, delegate() {
				GameApp.ShopSystem.BuyPruduct(mShopTemplate);
			});
		}
		else
		{
			GameApp.GameGui.AddTips (ETipsType.CanotBuyBlood);
		}
	}
}
