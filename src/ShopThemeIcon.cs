/*
 * Shows one ornament theme with a state badge and routes clicks by that state. InitInfo and
 * UpdateInfo both fetch the EOrnamentState from OrnamentSystem and rebuild the visuals through
 * InitState. OnclickFace reads the cached mState, so it reflects the most recent refresh.
 */
using UnityEngine;

public class ShopThemeIcon : MonoBehaviour
{
    public EOrnamentTargetType TargetType;

    public UIButton ButtonFace;
    public UILocalize LocalizeName;
    public GameObject ObjNews;
    public UISprite SpriteIcon;
    public UILabel LabelPrice;

    public GameObject ObjLocked;
    public GameObject ObjSelected;
    public GameObject ObjBought;
    public GameObject ObjFestival;

    public UISprite SpriteBackground;
    public UISprite SpriteBackgroundTips;

    OrnamentTemplate mTemplate;
    EOrnamentState mState;

    void Start()
    {
        ButtonFace.onClick.Add(new EventDelegate(OnclickFace));
    }

    public void InitInfo(OrnamentTemplate template)
    {
        mTemplate = template;
        LocalizeName.SetKey(mTemplate.Name);
        // The "new" marker shows only when NewsTips equals 1.
        ObjNews.SetActive(template.NewsTips == 1);
        SpriteIcon.spriteName = mTemplate.Icon;

        mState = GameApp.OrnamentSystem.GetStateByOrnamentTemplate(template);

        InitState(mState);
    }

    void InitState(EOrnamentState state)
    {
        // Every badge is switched off first, so a refresh never leaves the previous state's
        // overlay visible.
        LabelPrice.transform.parent.gameObject.SetActive(false);
        ObjLocked.SetActive(false);
        ObjSelected.SetActive(false);
        ObjBought.SetActive(false);
        ObjFestival.SetActive(false);

        // Atlases first go through AtlasBack, and only the Locked case applies AtlasToGray. An
        // icon refreshed after it leaves the Locked state therefore does not stay gray.
        SpriteBackground.atlas = GameGui.AtlasBack(SpriteBackground.atlas);
        SpriteBackgroundTips.atlas = GameGui.AtlasBack(SpriteBackgroundTips.atlas);
        SpriteIcon.atlas = GameGui.AtlasBack(SpriteIcon.atlas);

        switch (state)
        {
            //已经装备
            case EOrnamentState.Equipped:
                ObjSelected.SetActive(true);
                break;
            //未装备（已解锁）
            case EOrnamentState.UnEquipped:
                ObjBought.SetActive(true);
                break;
            //已解锁
            case EOrnamentState.Unlock:
                LabelPrice.transform.parent.gameObject.SetActive(true);
                // The price badge is the label's parent sprite and is named after the currency
                // enum. The price turns ColorLess when the player cannot afford CostValue.
                LabelPrice.transform.parent.GetComponent<UISprite>().spriteName = mTemplate.CurrencyType.ToString();
                LabelPrice.text = mTemplate.CostValue.ToString();
                if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(mTemplate.CurrencyType, mTemplate.CostValue))
                {
                    LabelPrice.color = Color.white;
                }
                else
                {
                    LabelPrice.color = CommonSettings.ColorLess;
                }
                break;
            //未解锁
            case EOrnamentState.Locked:
                ObjLocked.SetActive(true);
                // The locked overlay's UILocalize shows the unlock condition together with its
                // parameters.
                ObjLocked.GetComponent<UILocalize>().SetKey(mTemplate.UnlockInfo, mTemplate.InfoParam);
                SpriteBackground.atlas = GameGui.AtlasToGray(SpriteBackground.atlas);
                SpriteBackgroundTips.atlas = GameGui.AtlasToGray(SpriteBackgroundTips.atlas);
                SpriteIcon.atlas = GameGui.AtlasToGray(SpriteIcon.atlas);
                break;
            //节日风格
            case EOrnamentState.Festival:
                ObjFestival.SetActive(true);
                break;
        }
    }

    public void UpdateInfo()
    {
        // Re-reads the state so the badges and the click routing follow any change made elsewhere.
        mState = GameApp.OrnamentSystem.GetStateByOrnamentTemplate(mTemplate);

        InitState(mState);
    }

    void OnclickFace()
    {
        if (mState == EOrnamentState.Equipped)
        {
            GameApp.GameGui.AddTips(ETipsType.Theme_AlreadyUsed);
        }
        else if (mState == EOrnamentState.Locked)
        {
            GameApp.GameGui.AddTips(ETipsType.Theme_NeedUnlock);
        }
        else
        {
            GameApp.OrnamentSystem.PreviewStyle(mTemplate.TemplateID);
        }
    }
}
