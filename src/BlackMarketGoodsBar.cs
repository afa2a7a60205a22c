/*
 * Shows one black-market offer as a clickable row. Refresh stores the goods id, price currency and
 * price in fields, then fills the count, remaining purchases, price and optional discount labels.
 * It then looks up the item template to pick the one icon under IconContainer to show and the name
 * key to set. After that it colors the name, marks owned ornaments as bought, grays the row's
 * sprites when the ornament is owned or the offer is sold out, and colors the price by
 * affordability. A click sends the stored goods id to BuyGoods, and RefreshResouceColor reads the
 * stored price, so both depend on an earlier Refresh.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class BlackMarketGoodsBar : MonoBehaviour
{
    public UILocalize Name;
    public UILabel Count;
    public UILabel BuyLimite;

    public UISprite PriceIcon;
    public UILabel PriceLabel;

    public UISprite DiscountPriceIcon;
    public UILabel DiscountPriceLabel;
    public UILabel DiscountLabel;

    long mGoodsID;
    ECurrencyType mPriceType;
    int mPriceValue;

    public UISprite PlusFace;
    public UISprite PlusQuality;
    public UISprite HeroIcon;
    public UISprite ItemIcon;
    public UISprite CastleIcon;
    public UISprite BackgroundIcon;
    public GameObject BoughtNode;

    public Transform IconContainer;

    void Start()
    {
        // The whole row is the click target, not a child button.
        UIEventListener.Get(gameObject).onClick = OnClickBar;
    }

    public void Refresh(BlackMarketGoods goodsInfo)
    {
        mGoodsID = goodsInfo.ItemID;
        mPriceType = goodsInfo.ResType;
        mPriceValue = (int)goodsInfo.ResCount;
        Count.text = goodsInfo.ItemCount.ToString();

        // The remaining purchases are the limit minus what has been bought, passed as the
        // localization argument (limit 5, bought 2 gives "3").
        BuyLimite.GetComponent<UILocalize>().SetKey("BMarket_SurplusNumber", (goodsInfo.BuyLimit - goodsInfo.BuyCount).ToString());
        PriceLabel.text = goodsInfo.ResCount.ToString();
        PriceIcon.spriteName = goodsInfo.ResType.ToString();
        PriceIcon.gameObject.SetActive(true);
        PriceLabel.gameObject.SetActive(true);

        // A discount of 100 means full price and hides the extra label. A value of 0 or below
        // matches neither branch and leaves the discount widgets as they were.
        if (goodsInfo.BuyDiscount == 100)
        {
            DiscountPriceLabel.gameObject.SetActive(false);
        }
        else if (goodsInfo.BuyDiscount > 0)
        {
            DiscountPriceLabel.gameObject.SetActive(true);
            DiscountPriceIcon.spriteName = PriceIcon.spriteName;
            // Derives the undiscounted price, rounded up: price 80 at discount 80 gives ceil(8000
            // / 80) = 100, and DiscountLabel shows "-20%".
            DiscountPriceLabel.text = Math.Ceiling(goodsInfo.ResCount * 100.0f / goodsInfo.BuyDiscount).ToString();
            DiscountLabel.text = string.Format("-{0}%", 100 - goodsInfo.BuyDiscount);
        }

        
        // If the template is missing, this returns before any icon, name, bought marker, graying
        // or price color is updated.
        ClientItemTemplate itemTemplate = ClientItemTemplate.GetTemplate((int)mGoodsID);
        if (itemTemplate == null)
        {
            Debug.Log("cant find template " + mGoodsID);
            return;
        }

        // Hides every icon slot first so only the icon chosen by the switch below stays visible
        // after a repeated Refresh.
        foreach (Transform child in IconContainer)
        {
            child.gameObject.SetActive(false);
        }
        switch (itemTemplate.ItemType)
        {
            case EItemType.Consumable:
                    ConsumablesTemplate ct = itemTemplate.ConsumablesTemplate;
                    if (ct == null)
                    {
                        Debug.Log("cant find consumeTemplate " + mGoodsID);
                        return;
                    }
                    //需要拼接
                    Name.SetKey(ct.Name, ct.NameSuffix);
                    PlusFace.spriteName = ct.Icon;
                    PlusQuality.spriteName = ct.BGName;
                    // Turns on all children of the quality frame as well as the frame itself.
                    foreach (Transform child in PlusQuality.transform)
                    {
                        child.gameObject.SetActive(true);
                    }
                    PlusQuality.gameObject.SetActive(true);

                break;
            case EItemType.Hero:
                {
                    // The hero's face and name come from entry 1 of the hero list stored under the
                    // template's sub-type id.
                    MonsterExtendTemplate met = MonsterTemplate.HeroDic[(EHeroType)itemTemplate.CSubTypeID][1].ExtendTemplate;
                    Name.SetKey(met.NameKey);
                    HeroIcon.spriteName = met.Face;
                    HeroIcon.gameObject.SetActive(true);
                }
                break;
            case EItemType.Ornament:
                {
                    var ot = (itemTemplate).OrnamentTemplate;
                    if (ot == null)
                    {
                        Debug.Log("ornamentTemplate is null " + mGoodsID);
                        return;
                    }
                    Name.SetKey(ot.Name);
                    // Ornaments aimed at buildings use the castle slot; every other target uses
                    // the background slot.
                    if (ot.OrnamentTargetTypeID == (int)EOrnamentTargetType.Build)
                    {
                        //is buildOrnamen
                        CastleIcon.gameObject.SetActive(true);
                        CastleIcon.spriteName = ot.Icon;
                    }
                    else
                    {
                        //is skinOrnamen
                        BackgroundIcon.gameObject.SetActive(true);
                        BackgroundIcon.spriteName = ot.Icon;
                    }
                }
                break;
            case EItemType.Resource:
                {
                    ECurrencyType et = (ECurrencyType)itemTemplate.CSubTypeID;
                    Name.SetKey(itemTemplate.ItemName);
                    this.ItemIcon.spriteName = itemTemplate.SmallIcon;
                    this.ItemIcon.atlas = itemTemplate.Atlas;
                    this.ItemIcon.gameObject.SetActive(true);
                }

                break;
            default:
                // An unhandled item type gets no icon and keeps the previous name key.
                Debug.Log("没做的类型: " + itemTemplate.ItemType);
                break;
        }
        SetNameColor(Name);
        bool gray =false;
        BoughtNode.gameObject.SetActive(false);
        // An ornament the player already owns is shown as bought: the price is hidden and the row
        // is grayed.
        if (itemTemplate.ItemType == EItemType.Ornament && GameApp.ItemSystem.HasOrnamentByItemId((int)mGoodsID))
        {
            gray = true;
            BoughtNode.gameObject.SetActive(true);
			PriceIcon.gameObject.SetActive(false);
			PriceLabel.gameObject.SetActive (false);
        }
        if (goodsInfo.SellOut)
        {
            gray = true;
        }
        // Passing false maps each atlas back through AtlasBack, so a row that was grayed returns
        // to color when refreshed as available.
        SetAtlas(gray);
        RefreshResouceColor();
    }

    /// <summary>
    /// Maps a currency to a sprite or key name: the four Blood types become their lower-cased enum
    /// name, HeroPiece keeps its enum name, Spirit uses a fixed item key, and any other type logs
    /// and falls back to its enum name.
    /// </summary>
    string GetResourceName(ECurrencyType type)
    {
        switch (type)
        {
            case ECurrencyType.Blood1:
            case ECurrencyType.Blood2:
            case ECurrencyType.Blood3:
            case ECurrencyType.Blood4:
                return type.ToString().ToLower();
            case ECurrencyType.HeroPiece:
                return type.ToString();
            case ECurrencyType.Spirit:
                return "Item_HeroBlood";
            default:
                Debug.Log("没做的类型" + type);
                return type.ToString();
        }
    }

    public void SetAtlas(bool gray)
    {
        // Without the includeInactive flag, Unity returns only components on active objects, so
        // icons hidden by Refresh are not converted.
        UISprite[] Sprites = this.GetComponentsInChildren<UISprite>();
        foreach (UISprite sp in Sprites)
        {
            if (gray)
            {
                sp.atlas = GameGui.AtlasToGray(sp.atlas);   
            }
            else
            {
                sp.atlas = GameGui.AtlasBack(sp.atlas);	
            }
        }
    }

    void OnClickBar(GameObject go)
    {
        GameApp.BlackMarketSystem.BuyGoods(mGoodsID);
    }

    public void RefreshResouceColor()
    {
        // White when the town holds at least the stored price in the stored currency, otherwise
        // the shared shortage color.
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(mPriceType, mPriceValue))
        {
            PriceLabel.color = Color.white;
        }
        else
        {
            PriceLabel.color = CommonSettings.ColorLess;
        }
    }

    void SetNameColor(UILocalize name)
    {
        UILabel label = name.GetComponent<UILabel>();
        if (label == null)
        {
            // Without a UILabel on the name object, the name keeps its current color.
            return;
        }

        string text = label.text;
        //判断文本如果含有[FFFFFF]形式的颜色标记，那么认为文本本身已经带有颜色修饰，这时候就不需要再修改颜色
        Regex reg = new Regex(@"\[(\d|[a-fA-F]){6}\]");
        if (reg.IsMatch(text))
        {
            label.color = Color.white;
        }
        else 
        {
            // Fixed name tint, about RGB (255, 188, 28), used when the text carries no color tag
            // of its own.
            label.color = new Color(1f, 0.7372549f, 0.10980392f);
        }
       
    }
}
