/*
 * Fills a tip popup according to its ETipsType. Most types activate the red localized label,
 * success messages use the green one, one alchemy type uses a separate hero label, and GetRewards
 * shows an icon with a count. Keys come from "Alert" plus the enum's numeric value, from the enum
 * name itself, or from a fixed key. Some types pass param through as format arguments. Every
 * branch only activates widgets and never hides one.
 */
using UnityEngine;

public class TipsInfo : MonoBehaviour
{
    public UILocalize LocalizeRed;

    public GameObject Label26;    

    public UISprite SpriteIcon26;

    public UILabel LabelIcon26;

    public UILocalize LocalizeGreen;

    public UILocalize localizeHeroTip;

    public void InitInfo(ETipsType type, params object[] param)
    {
        switch (type)
        {
            case ETipsType.NoMorePopular:
            case ETipsType.NoMoreGold:
            case ETipsType.NoMoreMeat:
            case ETipsType.NoMoreTraining:
            case ETipsType.NoMoreHeart:
            case ETipsType.CannotBuild:
            case ETipsType.CannotUnlock:
            case ETipsType.BuildMax:
            case ETipsType.NotUnlock:
            case ETipsType.AlreadyRevenge:
            case ETipsType.EnemyOnline:
            case ETipsType.EnemyPruducting:
            case ETipsType.NoSpace:
            case ETipsType.WaitMore:
            case ETipsType.CannotBuyRepeat:
            case ETipsType.MagicWrongSet:
            case ETipsType.MonsterWrongSet:
            case ETipsType.NoMoreMonster:
            case ETipsType.NoMoreMagic:
            case ETipsType.WrongPostion:
            case ETipsType.NoMoreBlood:
            case ETipsType.ChallengeLevelNotOpen:
            case ETipsType.ProcessNotReachThisLevel:
            case ETipsType.ProhibitWords:
            case ETipsType.EmptyWords:
            case ETipsType.WaitForBattleEnd:
            case ETipsType.PalaceLevelLess:
            case ETipsType.NoMoreUpgradeCount:
            case ETipsType.ExpMax:
            case ETipsType.NoMoreHeroPiece:
            case ETipsType.NoGuild:
            case ETipsType.CanotBuyHeart:
            case ETipsType.CanotBuyBlood:
            case ETipsType.NoMoreKeys:
            case ETipsType.CanotRecruitHero:
                LocalizeRed.gameObject.SetActive(true);
                // The key uses the enum's numeric value, so a type with value 5 looks up "Alert5";
                // renumbering ETipsType changes which text appears.
                LocalizeRed.SetKey("Alert" + (int)type);
                break;
            case ETipsType.GetRewards:
                Label26.SetActive(true);
                // param[0] is cast straight to string and holds either a currency name or a sprite
                // name.
                string key = (string)param[0];
                // Known currency names map to fixed sprites and atlases. For example, "VIP_Times"
                // becomes sprite VipTime in GameGui.NGUI3.
                if (key.Equals(ECurrencyType.SpeederBuilding1.ToString()))
                {
                    SpriteIcon26.atlas = GameGui.NGUIBig2;
                    key = "BuildSpeedy_1";
                }
                else if (key.Equals(ECurrencyType.SpeederBuilding2.ToString()))
                {
                    SpriteIcon26.atlas = GameGui.NGUIBig2;
                    key = "BuildSpeedy_2";
                }
                else if (key.Equals(ECurrencyType.SpeederBuilding3.ToString()))
                {
                    SpriteIcon26.atlas = GameGui.NGUIBig2;
                    key = "BuildSpeedy_3";
                }
                else if (key.Equals(ECurrencyType.VIP_Point.ToString()))
                {
                    SpriteIcon26.atlas = GameGui.NGUI3;
                    key = "VIP_Point";
                }
                else if (key.Equals(ECurrencyType.VIP_Times.ToString()))
                {
                    SpriteIcon26.atlas = GameGui.NGUI3;
                    key = "VipTime";
                }
                else if (key.Equals(ECurrencyType.Item.ToString()))
                {
                    // Item and ItemNew share the same sprite and atlas.
                    SpriteIcon26.atlas = GameGui.NGUI;
                    key = "MercenaryIcon_2";
                }
                else if (key.Equals(ECurrencyType.ItemNew.ToString()))
                {
                    SpriteIcon26.atlas = GameGui.NGUI;
                    key = "MercenaryIcon_2";
                }
                else if (param.Length > 2)
                {
                    string atlasName = (string)param[2];
                    SpriteIcon26.atlas = GameGui.GetAtlas(atlasName);
                }
                SpriteIcon26.spriteName = key;
                // param[1] is the count text, so GetRewards needs at least two params, both
                // strings.
                LabelIcon26.text = (string)param[1];
                break;
            case ETipsType.JoinSuccess:
            case ETipsType.MuteSuccess:
                LocalizeGreen.gameObject.SetActive(true);
                // Same "Alert" plus number scheme as the red group, but on the green label.
                LocalizeGreen.SetKey("Alert" + (int)type);
                break;
            case ETipsType.PalaceDamaged :
                LocalizeRed.gameObject.SetActive(true);
                LocalizeRed.GetComponent<UILabel>().color = new Color(255, 255, 0);
                LocalizeRed.SetKey("Alert" + (int)type);
                break;
            case ETipsType.StorageFull:
                LocalizeRed.gameObject.SetActive(true);
                // Passes every param as format arguments to the localized text.
                LocalizeRed.SetKey("Alert" + (int)type, param);
                break;
            case ETipsType.Chat_Banned:
            case ETipsType.UploadPhotoFaile:
            case ETipsType.ChatUI_NeedPL:
            case ETipsType.Theme_AlreadyUsed:
            case ETipsType.Theme_NeedUnlock:
            case ETipsType.HeroAdventure_Runaway:
            case ETipsType.HeroAdventure_Unready:
                LocalizeRed.gameObject.SetActive(true);
                // These types use the enum name itself as the key, for example "Chat_Banned".
                LocalizeRed.SetKey(type.ToString());
                break;
            case ETipsType.UploadPhotoSuccess:
                LocalizeGreen.gameObject.SetActive(true);
                LocalizeGreen.SetKey(type.ToString());
                break;
            case ETipsType.NoMoreActivityPoint:
                LocalizeRed.gameObject.SetActive(true);
                string hostCurrencyType = string.Empty;
                if (GameApp.ActivitiesSystem.ActivityBuff.mThemeType==EThemeType.SpringFestival)
                {
                    hostCurrencyType=Localization.Get("ItemName_ActivePoint");
                }
                else
                {
                    hostCurrencyType=Localization.Get("ItemName_ActivePoint");
                }
                
                
                // Fills the warning template with the localized name of activity points.
                LocalizeRed.SetKey("Warning_NeedMoreXXX", hostCurrencyType);
                break;
            case ETipsType.AlreadyOwnTheme:
                LocalizeRed.gameObject.SetActive(true);
                LocalizeRed.SetKey("BMarket_ThemeAlreadyHave");
                break;
            case ETipsType.NotEnoughExp1:
            case ETipsType.NotEnoughExp2:
            case ETipsType.NotEnoughExp3:
                // Activates the label and sets the key shared by all three types.
                LocalizeRed.gameObject.SetActive(true);
                LocalizeRed.SetKey("ResourceUI_EXPPotionNotEnough");
                break;
            case ETipsType.ChatMessageLengthInvalid:
                LocalizeRed.gameObject.SetActive(true);
                LocalizeRed.SetKey("ChatUI_TooLong");
                break;
            case ETipsType.ShareSuccess:
                LocalizeGreen.gameObject.SetActive(true);
                LocalizeGreen.SetKey("ShareSuccess");
                break;
            case ETipsType.GetKakaoEmoji:
                LocalizeGreen.gameObject.SetActive(true);
                LocalizeGreen.SetKey("Kakao_Invitation_Tip");
                break;
            case ETipsType.AlchemyMaterialNotEnough:
                LocalizeRed.gameObject.SetActive(true);
                LocalizeRed.SetKey("Inversion_NotMaterial");
                break;
            case ETipsType.AlchemyCountOutLimit:
                LocalizeRed.gameObject.SetActive(true);
                LocalizeRed.SetKey("Inversion_OutOfLimit");
                break;
            case ETipsType.AlchemyMakingItemExisted:
                LocalizeRed.gameObject.SetActive(true);
                LocalizeRed.SetKey("Alchemy_FullTip",param);
                break;
            case ETipsType.AlchemyMakingHeroExisted:
                // Hero alchemy uses its own label instead of LocalizeRed.
                localizeHeroTip.gameObject.SetActive(true);
                localizeHeroTip.SetKey("Alchemy_HeroFullTip", param);
                break;
            case ETipsType.Tech_FullTip:
                LocalizeRed.gameObject.SetActive(true);
                // The key is the enum name, and params fill the text's format slots.
                LocalizeRed.SetKey(type.ToString(), param);
                break;
            default:
                // Types not listed fall back to the enum name as the key on the red label.
                LocalizeRed.gameObject.SetActive(true);
                LocalizeRed.SetKey(type.ToString());
                break;
        }
    }
}
