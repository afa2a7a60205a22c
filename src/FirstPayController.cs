/*
 * Shows a timed purchase offer filled from the panel's Attribute: "pay" supplies a PayTemplate
 * with the price, texts, three resource images and amounts, and the discount, while "type" chooses
 * which timer counts down. BeforeShow fills the labels and derives the discount percentage and the
 * original price from the displayed price text. PresentData shows the remaining time and closes
 * the panel when it runs out. Get sets the product to buy and, on the Self channels, creates a pay
 * order. Both buttons close the panel.
 */
using UnityEngine;
using System;
using System.Globalization;

public class FirstPayController : GuiController
{
    public UILocalize LocalizeTittle;
    public UILocalize LocalizeDescription;
    public UISprite SpriteResource_1;
    public UILocalize LocalizeResouce_1;
    public UISprite SpriteResource_2;
    public UILocalize LocalizeResouce_2;
    public UISprite SpriteResource_3;
    public UILocalize LocalizeResouce_3;
    public UILabel PayAmount;
    public UIButton ButtonLater;
    public UIButton ButtonGet;
    public UILabel TimeLeft;
    public UILabel LabelDiscount;
    public UILabel LabelOriginalCost;

    /// <summary>
    /// Reads the template from the "pay" key, logging an error and returning null if it is absent.
    /// </summary>
    PayTemplate PayConfig
    {
        get
        {
            if (Attribute.Contains("pay"))
            {
                return Attribute.Node("pay") as PayTemplate;
            }
            Debug.LogError("payTemplate is null");
            return null;
        }
    }

    /// <summary>
    /// Type 1 uses the pay-package timer and any other value uses the level package's timer. A
    /// missing "type" gives 0, which PresentData treats as expired.
    /// </summary>
    int PayTimeLeft
    {
        get
        {
            if (Attribute.Contains("type"))
            {
                if (Attribute.Int("type") == 1)
                {
                    return GameApp.ActivitiesSystem.mPayPackageTimeLeft;
                }
                else
                {
                    return GameApp.ActivitiesSystem.LevelPackage.TimeLeft;
                }
            }
            Debug.LogError("type is null");
            return 0;
        }
    }

	// Use this for initialization
	void Start () {
        ButtonLater.onClick.Add(new EventDelegate(OnclickLater));
        ButtonGet.onClick.Add(new EventDelegate(OnclickGet));
	}

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        PayTemplate pt = PayConfig;
        // pPrice is shown when it is not empty; otherwise Price is shown.
        string payPrice = pt.pPrice.Length > 0 ? pt.pPrice : pt.Price;
        PayAmount.text = payPrice;

        LocalizeTittle.SetKey(pt.VPTittleKey);
        LocalizeDescription.SetKey(pt.VPDescriptionKey);

        // Indexes 0 to 2 are read, so each of these arrays needs at least three entries.
        SetAtlas(SpriteResource_1, pt.VPImageAtlas_Bigs[0]);
        SpriteResource_1.spriteName = pt.VPImage_Bigs[0];
        SetAtlas(SpriteResource_2, pt.VPImageAtlas_Bigs[1]);
        SpriteResource_2.spriteName = pt.VPImage_Bigs[1];
        SetAtlas(SpriteResource_3, pt.VPImageAtlas_Bigs[2]);
        SpriteResource_3.spriteName = pt.VPImage_Bigs[2];

        LocalizeResouce_1.SetKey(pt.VPNumber_s[0]);
        LocalizeResouce_2.SetKey(pt.VPNumber_s[1]);
        LocalizeResouce_3.SetKey(pt.VPNumber_s[2]);

        // The small bias offsets float error before truncating. With Discount 0.7, 1 − 0.7 may be
        // 0.2999…, and adding it gives 30, so the label reads "-30%".
        LabelDiscount.text = "-" + (int)((1 - pt.Discount + 0.00001f) * 100) + "%";
        float num = 0f;
        int startIndex = -1;
        int endIndex = -1;
        char[] chars = payPrice.ToCharArray();
        // Only the first and last digit positions are recorded, and everything between them is
        // kept. "$1,299.99" gives indexes 1 and 8, so the number text is "1,299.99".
        for (int i = 0; i < payPrice.Length; i++)
        {
            if (char.IsNumber(chars[i]))
            {
                if (startIndex == -1)
                {
                    startIndex = i;
                    endIndex = i;
                }
                else
                {
                    endIndex = i;
                }
            }
        }
        Debug.Log(pt.TemplateID + " ? " + payPrice + ":" + startIndex + " - " + endIndex);
        if (startIndex != -1 && endIndex != -1)
        {
            string numstr = payPrice.Substring(startIndex, endIndex - startIndex + 1);
            // The sheet's Price is written with a dot; a store price comes in the device's format.
            CultureInfo culture = pt.pPrice.Length > 0 ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture;
            // Float with AllowThousands accepts group separators and a decimal point in the chosen
            // culture.
            if (float.TryParse(numstr, NumberStyles.Float | NumberStyles.AllowThousands, culture, out num))
            {
                // Divides by the discount and rounds half up to cents. 4.99 / 0.5 = 9.98, plus
                // 0.005 gives 9.985, times 100 gives 998 after truncation, so the result is 9.98.
                float oriPrice = (int)((num / pt.Discount + 0.005f) * 100) / 100f;
                // Only the number part of the text is replaced, so currency symbols and spacing
                // stay. ToString drops trailing zeros, so 10.00 shows as "10".
                LabelOriginalCost.text = payPrice.Replace(numstr, oriPrice.ToString(culture));
            }
            else
            {
                // If the number cannot be parsed, the plain price is shown and the discount label
                // is left blank.
                LabelOriginalCost.text = payPrice;
                LabelDiscount.text = string.Empty;
            }
        }
        else
        {
            LabelOriginalCost.text = payPrice;
            LabelDiscount.text = string.Empty;
        }
    }

    public override void PresentData(float elapsed)
    {
        int left = PayTimeLeft;
        if (left <= 0)
        {
            GameApp.GameGui.CloseUI(EUiPanel.FirstPay);
        }
        else
        {
            TimeLeft.text = GameWorld.GetTimeString(left, false);
        }
    }
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.FirstPay);
        return true;
    }

    /// <summary>
    /// Maps a numeric atlas id to an atlas; any id not listed falls back to the same atlas as id 1.
    /// </summary>
    void SetAtlas(UISprite sprite, int id)
    {
        if (id == 1)
        {
            sprite.atlas = GameGui.NGUI;
        }
        else if (id == 2)
        {
            sprite.atlas = GameGui.NGUI2;
        }
        else if (id == 3)
        {
            sprite.atlas = GameGui.NGUI3;
        }
        else if (id == 4)
        {
            sprite.atlas = GameGui.NGUIGuild;
        }
        else if(id == 5)
        {
            sprite.atlas = GameGui.NGUIBig2;
        }
        else if (id == 6)
        {
            sprite.atlas = GameGui.NGUIHero;
        }
        else
        {
            sprite.atlas = GameGui.NGUI;
        }
    }

    void OnclickLater()
    {
        GameApp.GameGui.CloseUI(EUiPanel.FirstPay);
    }

    void OnclickGet()
    {
        Debug.Log("OnclickGet");
        Debug.Log(PayTimeLeft + "_" + PayConfig.ProductId + "_" + PayTemplate.ProductIdDic.ContainsKey(PayConfig.ProductId));
        // Buys only while the timer is still running and the product id is in ProductIdDic. The
        // panel closes in every case.
        if (PayTimeLeft > 0 && PayTemplate.ProductIdDic.ContainsKey(PayConfig.ProductId))
        {

            GameApp.Pay.PurchaseProduct = PayTemplate.ProductIdDic[PayConfig.ProductId];
            if (CommonSettings.ServerType == EChannelType.Self_Android ||
                CommonSettings.ServerType == EChannelType.Self_Ios)
            {
                GameApp.Pay.CreatePayOrder(PayConfig.TemplateID);
            }
        }
        GameApp.GameGui.CloseUI(EUiPanel.FirstPay);
    }
}
