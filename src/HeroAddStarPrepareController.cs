/*
 * Shows a hero's star progress and lets the player spend hero cards to add star experience.
 * BeforeShow picks the hero from PlayerTown.Heroes by the "HeroType" attribute, MK2 when absent,
 * and shows Upgrade or OK according to "IsUpgrade". InitStar lights the earned stars and writes
 * "exp/max" on the label of the next star. Upgrade opens a resource confirm window whose callback
 * calls AddStarExp and, on success, plays an effect, redraws the stars and refreshes the hero
 * throne icon if that view is active. OK and back both close the panel and run OnClickYes.
 */
using UnityEngine;

public class HeroAddStarPrepareController : GuiController
{
    public UISprite SpriteIcon;
    public GameObject ObjStar_1;
    public GameObject ObjStar_2;
    public GameObject ObjStar_3;
    public GameObject ObjStar_4;
    public GameObject ObjStar_5;
    public UILabel LabelStar_1;
    public UILabel LabelStar_2;
    public UILabel LabelStar_3;
    public UILabel LabelStar_4;
    public UILabel LabelStar_5;
    public UILabel LabelCost;           // 升星消耗
    public UIButton ButtonUpgrade;
    public UIButton ButtonOk;           // 关闭按钮与OK重叠
    public GameObject ObjButtonAddGray;         // 加星变灰标记
    public GameObject ObjButtonClose;           // 关闭按钮

    private Hero mHero;     // 当前升星英雄

    void Start()
    {
        ButtonUpgrade.onClick.Add(new EventDelegate(OnclickUpgrade));
        ButtonOk.onClick.Add(new EventDelegate(OnclickOK));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        EHeroType heroType = EHeroType.MK2;
        if (Attribute.Contains("HeroType"))
        {
            heroType = (EHeroType)Attribute.Int("HeroType");
        }
        // Any "IsUpgrade" value other than 1 shows OK in place of Upgrade and hides the close
        // button.
        bool isUpgrade = Attribute.Int("IsUpgrade") == 1;
        ButtonUpgrade.gameObject.SetActive(isUpgrade);
        ButtonOk.gameObject.SetActive(!isUpgrade);
        ObjButtonClose.SetActive(isUpgrade);
        // The gray marker starts shown; InitStar hides it at exactly five stars.
        ObjButtonAddGray.SetActive(true);

        mHero = GameApp.GameWorld.PlayerTown.Heroes[heroType];
        SpriteIcon.spriteName = mHero.mMonsterTemplate.ExtendTemplate.Face;
        LabelCost.text = mHero.mMonsterTemplate.ExtendTemplate.AddStarPiece.ToString();
        InitStar();
        // A negative piece cost hides Upgrade whatever "IsUpgrade" says.
        if (mHero.mMonsterTemplate.ExtendTemplate.AddStarPiece < 0)
        {
            ButtonUpgrade.gameObject.SetActive(false);
        }
        // Above five stars Upgrade hides; InitStar then lights all five stars and shows no exp
        // label.
        if (mHero.mStar > 5)
        {
            ButtonUpgrade.gameObject.SetActive(false);
            ObjButtonAddGray.SetActive(true);
        }
    }

    public override void PresentData(float elapsed)
    {
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        OnclickOK();
        return true;
    }

    private void InitStar()
    {
        // Example: star 2, StarExp 40 and HeroStarExpMax 100 light stars 1 and 2 and show "40/100"
        // on LabelStar_3.
        int star = mHero.mStar;
        string starExp = mHero.StarExp + "/" + mHero.HeroStarExpMax;
        ObjStar_1.SetActive(star >= 1);
        ObjStar_2.SetActive(star >= 2);
        ObjStar_3.SetActive(star >= 3);
        ObjStar_4.SetActive(star >= 4);
        ObjStar_5.SetActive(star >= 5);
        LabelStar_1.gameObject.SetActive(false);
        LabelStar_2.gameObject.SetActive(false);
        LabelStar_3.gameObject.SetActive(false);
        LabelStar_4.gameObject.SetActive(false);
        LabelStar_5.gameObject.SetActive(false);
        if (star == 0)
        {
            LabelStar_1.gameObject.SetActive(true);
            LabelStar_1.text = starExp;
        }
        else if (star == 1)
        {
            LabelStar_2.gameObject.SetActive(true);
            LabelStar_2.text = starExp;
        }
        else if (star == 2)
        {
            LabelStar_3.gameObject.SetActive(true);
            LabelStar_3.text = starExp;
        }
        else if (star == 3)
        {
            LabelStar_4.gameObject.SetActive(true);
            LabelStar_4.text = starExp;
        }
        else if (star == 4)
        {
            LabelStar_5.gameObject.SetActive(true);
            LabelStar_5.text = starExp;
        }
        else if (star == 5)
        {
            // At five stars there is no next star, so no exp label shows and both buttons and the
            // gray marker hide; ObjButtonClose keeps its "IsUpgrade" state.
            Debug.Log("Max!!!!");
            // 满星时，按钮消失
            ButtonUpgrade.gameObject.SetActive(false);
            ButtonOk.gameObject.SetActive(false);
            ObjButtonAddGray.SetActive(false);
        }
    }

    // 单击了升级按钮
    private void OnclickUpgrade()
    {
        XTable parameters = new XTable();
        parameters["Keys"] = "HeroUI_ConfirmAddStar";
        // The confirm window gets the text key, item type HeroCard and the piece count to spend.
        parameters["Type"] = (int)EItemType.HeroCard;
        parameters["Number"] = mHero.mMonsterTemplate.ExtendTemplate.AddStarPiece;
        GameApp.GameGui.OpenUI(EUiPanel.WindowUseResources, parameters, () =>
        {
            // Runs only on confirm; when AddStarExp returns false nothing on the panel changes.
            if (mHero.AddStarExp())
            {
                // PlayEffect comes before InitStar so the effect lands on the label that was
                // showing, before the redraw can move progress to the next star.
                PlayEffect();
                InitStar();
                // 从英雄台
                BattlePrepareController battlePrepareController = (BattlePrepareController)GameApp.GameGui.GetUI(EUiPanel.BattlePrepare);
                // The throne icon is refreshed only while the throne view is active in the battle
                // prepare panel.
                if (battlePrepareController.HeroThroneController.gameObject.activeInHierarchy)
                {
                    // 刷新头像        
                    battlePrepareController.HeroThroneController.RefreshHeroIcon(mHero.mMonsterTemplate.HeroType);
                }
            }
        });
        
    }
    // 播放升星动画
    private void PlayEffect()
    {
        // Only the first active label gets an effect, and it needs a child named Effect1 to
        // Effect5 matching its star.
        if (LabelStar_1.gameObject.activeInHierarchy)
        {
            LabelStar_1.transform.FindChild("Effect1").gameObject.SetActive(true);
        }
        else if (LabelStar_2.gameObject.activeInHierarchy)
        {
            LabelStar_2.transform.FindChild("Effect2").gameObject.SetActive(true);
        }
        else if (LabelStar_3.gameObject.activeInHierarchy)
        {
            LabelStar_3.transform.FindChild("Effect3").gameObject.SetActive(true);
        }
        else if (LabelStar_4.gameObject.activeInHierarchy)
        {
            LabelStar_4.transform.FindChild("Effect4").gameObject.SetActive(true);
        }
        else if (LabelStar_5.gameObject.activeInHierarchy)
        {
            LabelStar_5.transform.FindChild("Effect5").gameObject.SetActive(true);
        }



    }

    // 单击OK按钮
    private void OnclickOK()
    {
        GameApp.GameGui.CloseUI(EUiPanel.HeroAddStarPrepare);
        if (OnClickYes != null)
        {
            OnClickYes();
        }
    }
}
