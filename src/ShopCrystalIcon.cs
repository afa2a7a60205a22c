/*
 * Shows one real-money crystal package and starts its payment. InitInfo copies display data from a
 * PayTemplate and keeps the template in PayInfo. UpdateInfo, which ShopCrystal calls after
 * InitInfo, asks the PayManager about this ProductId and toggles the gift badges. A click records
 * the package in GameApp.Pay and then dispatches to the payment path chosen by
 * CommonSettings.ServerType.
 */
using UnityEngine;

public class ShopCrystalIcon : MonoBehaviour
{
    public UIButton ButtonIcon;

    public UILabel Name;
    public UILocalize LocalizeName;
    public UISprite Photo;
    public UISprite Currency;
    public UILabel PriceValue;
    public UILocalize LabelTag;

    //First Gift
    public GameObject ObjFirstPay;
    public UISprite SpriteFirstPrice;
    public UILabel LabelFirstPriceValue;

    //Purchase
    public GameObject ObjPurchaseGift;
    public UISprite SpritePurchaseGift;
    public UILabel LabelPurchaseGift;

    public UILabel LabelFreeGiftValue;
    
    private PayTemplate PayInfo;
    
    void Start()
    {
        ButtonIcon.onClick.Add(new EventDelegate(OnclickButton));
    }
    
    public void InitInfo(PayTemplate goods)
    {
        Currency.spriteName = string.Empty;
        Name.text = goods.Name;

        // The localized name is filled with NameParam as its single format argument, alongside the
        // plain Name label set above.
        LocalizeName.SetKey(goods.Name, new object[]{goods.NameParam.ToString()});
        Photo.spriteName = goods.Photo;
        // A non-empty pPrice replaces Price as the price string shown.
        PriceValue.text = goods.pPrice.Length > 0 ? goods.pPrice : goods.Price;
        // A tag appears only when TagType is non-empty and not "0"; that value is then used as the
        // localization key.
        if (goods.TagType.Length > 0 && !goods.TagType.Equals("0"))
        {
            LabelTag.gameObject.SetActive(true);
            LabelTag.SetKey(goods.TagType);
        }
        else
        {
            LabelTag.gameObject.SetActive(false);
        }

        // Bonus crystals are shown only when GiftCrystal is positive.
        if (goods.GiftCrystal > 0)
        {
            LabelFreeGiftValue.gameObject.SetActive(true);
            LabelFreeGiftValue.text = goods.GiftCrystal + "";
        }
        else
        {
            LabelFreeGiftValue.gameObject.SetActive(false);
        }
        
        // PayInfo is stored last. UpdateInfo and the click handler both read it, so neither may
        // run before InitInfo.
        PayInfo = goods;
    }

    public void UpdateInfo()
    {
        //Purchase
        if (GameApp.ActivitiesSystem.PayManager.CanPurchasePayed(PayInfo.ProductId) && PayInfo.PurchaseGift > 0)
        {
            ObjPurchaseGift.SetActive(true);
            SpritePurchaseGift.spriteName = ((ECurrencyType)PayInfo.PurchaseGiftType).ToString();
            LabelPurchaseGift.text = PayInfo.PurchaseGift.ToString();
        }
        else
        {
            ObjPurchaseGift.SetActive(false);
        }

        //First Gift
        if (GameApp.ActivitiesSystem.PayManager.CanFirstPayed(PayInfo.ProductId) && PayInfo.FirstGift > 0)
        {
            ObjFirstPay.SetActive(true);
            SpriteFirstPrice.spriteName = ((ECurrencyType)PayInfo.FirstGiftType).ToString();
            LabelFirstPriceValue.text = PayInfo.FirstGift.ToString();
        }
        else
        {
            ObjFirstPay.SetActive(false);
        }

        //PurchaseGift
        if (PayInfo.PurchaseGift > 0)
        {
            ObjPurchaseGift.SetActive(true);
            SpritePurchaseGift.spriteName = ((ECurrencyType)PayInfo.PurchaseGiftType).ToString();
            LabelPurchaseGift.text = PayInfo.PurchaseGift.ToString();
        }
        else
        {
            ObjPurchaseGift.SetActive(false);
        }
    }
    
    void OnclickButton()
    {
        // The purchase calls below take no product argument, so the chosen PayTemplate is left in
        // GameApp.Pay.PurchaseProduct before dispatching.
        GameApp.Pay.PurchaseProduct = PayInfo;
        Debug.Log("Set PurchaseProduct :" + GameApp.Pay.PurchaseProduct.ProductId);
        //WFK平台
        if (CommonSettings.ServerType == EChannelType.WP_WFK)
        {
        }
        //GOOGLE和IOS
        else if (CommonSettings.ServerType == EChannelType.Android_GooglePlay_Tencent || CommonSettings.ServerType == EChannelType.IOS_Tencent)
        {
            // Tencent-published Google Play and iOS builds go through PurchaseIMC, and mainland
            // Tencent Android builds go through PurchaseMSDK below.
            GameApp.Pay.PurchaseIMC();
        }
        //腾讯
        else if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
        {
            GameApp.Pay.PurchaseMSDK();
        }
        //Kakao
        else if (CommonSettings.ServerType == EChannelType.Android_Google_Kakao ||
            CommonSettings.ServerType == EChannelType.Android_Onestroe_Kakao ||
            CommonSettings.ServerType == EChannelType.iOS_Kakao)
        {
        }
        else if(CommonSettings.ServerType == EChannelType.PC || CommonSettings.ServerType == EChannelType.Self_Android || CommonSettings.ServerType == EChannelType.Self_Ios)
        {
            // PC and self-run builds create a pay order from the template id instead of calling a
            // store purchase.
            GameApp.Pay.CreatePayOrder(PayInfo.TemplateID);
        }
    }
    
}
