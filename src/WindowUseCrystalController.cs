/*
 * Confirmation window for spending a currency, mostly crystals, to finish an action or buy missing
 * resources. BeforeShow hides every message block, resets the cost icon to crystal, reads the
 * "Type" attribute and calls one Init routine. That routine shows its block and sets the cost
 * (mCrystal) and the currency (mCurrencyType). OnclickYes closes the window and checks the cost
 * against the player's town. For NeedMore it charges crystals and grants each resource itself; for
 * other types it only checks the balance and leaves the action to the OnClickYes callback.
 */
using UnityEngine;

public class WindowUseCrystalController : GuiController
{
    public UILocalize LocalizeFinishNow;

    public GameObject TextFinishTraining;
    public UILabel FinishTrainingNumber;

    public GameObject TextFinishResearch;
    public UILocalize FinishResearchName;
    public UILabel FinishResearchNumber;

    public GameObject TextNeedMore;
    public UIGrid GridNeedMore;
    public UILabel NeedMoreGold;
    public UILabel NeedMoreMeat;
    public UILabel NeedMoreBlood;

    public GameObject TitleFinishNow;

    public GameObject TextFinishPoint;
    public UILabel FinishPointNumber;

    public GameObject TextFinishHeal;
    public UILabel FinishHealNumber;

    public GameObject TextFinishEvolution;
    public UILabel FinishEvolutionNumber;

    public GameObject TextUnlockHero;
    public UISprite SpriteHeroFace;
    public UILocalize LocalizeUnlockHeroName;

    public UILocalize LocalizeCommon;

    public GameObject TextBuyBlood;
    public UISprite SpriteGetBloodIcon;
    public UILabel LabelGetBloodValue;

    public UIButton ButtonYes;

    public UILabel CrystalNumber;
    public UISprite SpriteCrystal;

    /// <summary>
    /// Chosen in BeforeShow and read again by OnclickYes to pick the confirm path.
    /// </summary>
    private EUseCrystalType mType;
    /// <summary>
    /// The amount charged, counted in mCurrencyType units. For example, it holds hero pieces for
    /// UnlockHero and Blood1 for ReplaceSkill.
    /// </summary>
    private int mCrystal;
    private string mName;

    /// <summary>
    /// Amounts to buy in NeedMore mode. Zero means that resource is not part of the purchase.
    /// </summary>
    private int mGold;
    private int mMeat;
    private int mBlood;

    /// <summary>
    /// The currency whose balance OnclickYes checks. It is reset to Crystal on each show.
    /// </summary>
    private ECurrencyType mCurrencyType;

    private void Start()
    {
        // Registered once in Start, so reshowing the same instance does not add a second handler.
        ButtonYes.onClick.Add(new EventDelegate(OnclickYes));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // Every block is hidden because the instance is reused; each Init routine turns on only
        // its own block.
        LocalizeFinishNow.gameObject.SetActive(false);
        TextFinishTraining.SetActive(false);
        TextNeedMore.SetActive(false);
        TextFinishResearch.SetActive(false);
        TextFinishPoint.SetActive(false);
        TextFinishEvolution.SetActive(false);
        TextFinishHeal.SetActive(false);
        TitleFinishNow.SetActive(false);
        TextUnlockHero.SetActive(false);
        TextBuyBlood.SetActive(false);

        LocalizeCommon.gameObject.SetActive(false);

        SpriteCrystal.spriteName = ECurrencyType.Crystal.ToString();
        mCurrencyType = ECurrencyType.Crystal;

        // Values come from the window's Attribute store. A type with no case leaves every block
        // hidden and mCrystal unchanged from the previous show.
        mType = (EUseCrystalType)Attribute.Int("Type");
        switch(mType)
        {
            case EUseCrystalType.NeedMore:
                InitNeedMore();
                break;
            case EUseCrystalType.FinishNow:
                InitFinishNow();
                break;
            case EUseCrystalType.FinishTraining:
                InitFinishTraining();
                break;
            case EUseCrystalType.FinishResearch:
                InitFinishResearch();
                break;
            case EUseCrystalType.FinishPoint:
                InitFinishPoint();
                break;
            case EUseCrystalType.FinishiEvolution:
                InitFinishiEvolution();
                break;
            case EUseCrystalType.FinishiHealthHero:
                InitFinishiHealthHero();
                break;
            case EUseCrystalType.UnlockHero:
                InitUnlockHero();
                break;
			case EUseCrystalType.UpgradeVIP:
				{
					// The VIP cases pass their values as format arguments, and InitCommon shows
					// the Crystal attribute as the price.
					int vip = Attribute.Int("VIPLevel");
					mCrystal = Attribute.Int("Crystal");
					int time = Attribute.Int("Time");
					InitCommon("UpgradeVIP", vip.ToString(), mCrystal.ToString(), time.ToString());
				}
			break;
			case EUseCrystalType.ActiveVIP:
				{
					mCrystal = Attribute.Int("Crystal");
					int day = Attribute.Int("Day");
					InitCommon("ActiveVIP", mCrystal.ToString(), day.ToString());
				}
			break;
			case EUseCrystalType.BuyHeart:
				{
					mCrystal = Attribute.Int("Crystal");
					int number = Attribute.Int("Number");
					InitCommon("BuyHeart", mCrystal.ToString(), number.ToString());
				}
			break;
			case EUseCrystalType.FinishGuildTech:
				{
					mCrystal = Attribute.Int("Crystal");
					InitCommon("FinishGuildTech", mCrystal.ToString());
				}
			break;
            case EUseCrystalType.ReplaceSkill:
                {
                    // The Blood1 amount is stored in mCrystal, and InitCommonBlood switches the
                    // currency to Blood1.
                    mCrystal = Attribute.Int("Blood1");
                    InitCommonBlood("SureReplaceSkill", mCrystal.ToString());
                }
                break;
            case EUseCrystalType.BuyBlood:
                InitBuyBlood();
                break;
            case EUseCrystalType.BuyPoint:
                {
                // The price is read from Crystal, but InitCommonPoint sets the currency to
                // VIP_Point, so confirming checks the VIP_Point balance against this amount.
                mCrystal = Attribute.Int("Crystal");
                    int point = Attribute.Int("Point");
                    InitCommonPoint("BuyVIPPoint_Info", point.ToString());
                }
                break;
            default:
                break;
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);

        // Hiding also asks GameGui to close this panel, so both ways of dismissing it go through
        // CloseUI.
        GameApp.GameGui.CloseUI(EUiPanel.WindowUseCrystal);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.WindowUseCrystal);

        return true;
    }

    private void InitFinishNow()
    {
        TitleFinishNow.SetActive(true);
        LocalizeFinishNow.gameObject.SetActive(true);
        mCrystal = Attribute.Int("Crystal");
        mName = Attribute.String("Name");
        // The notice text takes the cost and the item name as format arguments.
        LocalizeFinishNow.SetKey("FinishNowNotice", mCrystal.ToString(), mName);
        CrystalNumber.text = mCrystal + "";
    }

    private void InitNeedMore()
    {
        TextNeedMore.SetActive(true);
        mGold = 0;
        mMeat = 0;
        mBlood = 0;
        // These crystal costs only feed the displayed total; OnclickYes recomputes them from the
        // stored amounts.
        int crystalGold = 0;
        int crystalMeat = 0;
        int crystalBlood = 0;
        
        // Each resource row is shown only when its attribute key is present.
        if(Attribute.Contains("Gold"))
        {
            mGold = Attribute.Int("Gold");
            crystalGold = GameWorld.ResourceCostCrystal(mGold);
            NeedMoreGold.text = mGold + "";
            NeedMoreGold.parent.gameObject.SetActive(true);
        }
        else
        {
            NeedMoreGold.parent.gameObject.SetActive(false);
        }
        if(Attribute.Contains("Meat"))
        {
            mMeat = Attribute.Int("Meat");
            crystalMeat = GameWorld.ResourceCostCrystal(mMeat);
            NeedMoreMeat.text = mMeat + "";
            NeedMoreMeat.parent.gameObject.SetActive(true);
        }
        else
        {
            NeedMoreMeat.parent.gameObject.SetActive(false);
        }
        if(Attribute.Contains("Blood1"))
        {
            mBlood = Attribute.Int("Blood1");
            crystalBlood = GameWorld.BloodCostCrystal(mBlood);
            NeedMoreBlood.text = mBlood + "";
            NeedMoreBlood.parent.gameObject.SetActive(true);
            
            // Asking for Blood1 adds a NoMoreBlood tip and asks GameGui to close this window
            // during setup, while the rest of the routine still runs.
            GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
			GameApp.GameGui.CloseUI(EUiPanel.WindowUseCrystal);
        }
        else
        {
            NeedMoreBlood.parent.gameObject.SetActive(false);
        }
        // Repositioned after rows are toggled, so the grid lays out only the visible rows.
        GridNeedMore.Reposition();
        // Example: if gold costs 3 crystals and meat costs 2, the window shows 5.
        mCrystal = crystalGold + crystalMeat + crystalBlood;

        CrystalNumber.text = mCrystal + "";
    }

    private void InitFinishTraining()
    {
        TitleFinishNow.SetActive(true);
        TextFinishTraining.SetActive(true);
        mCrystal = Attribute.Int("Crystal");
        FinishTrainingNumber.text = mCrystal + "";
        CrystalNumber.text = mCrystal + "";
    }

    private void InitFinishResearch()
    {
        TitleFinishNow.SetActive(true);
        TextFinishResearch.SetActive(true);
        mCrystal = Attribute.Int("Crystal");
        mName = Attribute.String("Name");
        FinishResearchName.SetKey(mName);
        FinishResearchNumber.text = mCrystal + "";
        CrystalNumber.text = mCrystal + "";
    }

    private void InitFinishPoint()
    {
        TitleFinishNow.SetActive(true);
        TextFinishPoint.SetActive(true);
        mCrystal = Attribute.Int("Crystal");
        FinishPointNumber.text = mCrystal + "";
        CrystalNumber.text = mCrystal + "";
    }

    private void InitFinishiEvolution()
    {
        TitleFinishNow.SetActive(true);
        TextFinishEvolution.SetActive(true);
        mCrystal = Attribute.Int("Crystal");
        FinishEvolutionNumber.text = mCrystal + "";
        CrystalNumber.text = mCrystal + "";
    }

    private void InitFinishiHealthHero()
    {
        TitleFinishNow.SetActive(true);
        TextFinishHeal.SetActive(true);
        mCrystal = Attribute.Int("Crystal");
        FinishHealNumber.text = mCrystal + "";
        CrystalNumber.text = mCrystal + "";
    }

    private void InitUnlockHero()
    {
        TitleFinishNow.SetActive(true);
        TextUnlockHero.SetActive(true);
        // The price is the hero template's RecruitPiece, charged in HeroPiece, so the icon and
        // currency switch away from Crystal.
        MonsterTemplate t = MonsterTemplate.GetTemplate(Attribute.Int("HeroId"));
        mCrystal = t.ExtendTemplate.RecruitPiece;
        SpriteHeroFace.spriteName = t.ExtendTemplate.Face;
        LocalizeUnlockHeroName.SetKey(t.ExtendTemplate.NameKey);
        CrystalNumber.text = mCrystal + "";
        SpriteCrystal.spriteName = ECurrencyType.HeroPiece.ToString();
        mCurrencyType = ECurrencyType.HeroPiece;
    }

    private void InitCommon(string key, params string[] args)
    {
        TitleFinishNow.SetActive(true);
        LocalizeCommon.gameObject.SetActive(true);
        LocalizeCommon.SetKey(key, args);
        // Shows the Crystal attribute directly rather than mCrystal; the callers that set mCrystal
        // set it from the same key.
        CrystalNumber.text = Attribute.Int("Crystal") + "";
    }
    
	private void InitCommonBlood(string key, params string[] args)
	{
        // ReplaceSkill is charged in Blood1, so the icon and the shown amount come from the Blood1
        // attribute.
        mCurrencyType = ECurrencyType.Blood1;
		LocalizeCommon.gameObject.SetActive(true);
		LocalizeCommon.SetKey(key, args);
        SpriteCrystal.spriteName = ECurrencyType.Blood1.ToString();
        CrystalNumber.text = Attribute.Int("Blood1") + "";
    }

    private void InitCommonPoint(string key, params string[] args)
	{
        mCurrencyType = ECurrencyType.VIP_Point;
		LocalizeCommon.gameObject.SetActive(true);
		LocalizeCommon.SetKey(key, args);
        // The icon stays Crystal even though the checked currency is VIP_Point.
        SpriteCrystal.spriteName = ECurrencyType.Crystal.ToString();
        CrystalNumber.text = Attribute.Int("Crystal") + "";
    }

    public void InitBuyBlood()
    {
        TextBuyBlood.SetActive(true);
        // Two currency pairs are read. GetType and GetValue show what the player receives;
        // PurchaseType and PurchaseValue become the icon, mCurrencyType and mCrystal that are
        // charged.
        SpriteGetBloodIcon.spriteName = ((ECurrencyType)Attribute.Int("GetType")).ToString();
        LabelGetBloodValue.text = Attribute.Int("GetValue") + "";

        SpriteCrystal.spriteName = ((ECurrencyType)Attribute.Int("PurchaseType")).ToString();
        CrystalNumber.text = Attribute.Int("PurchaseValue") + "";

        mCurrencyType = (ECurrencyType)Attribute.Int("PurchaseType");
        mCrystal = Attribute.Int("PurchaseValue");
    }

    private void OnclickYes()
    {
        // The window closes before any check, so every outcome, including a refusal, leaves it
        // closed.
        GameApp.GameGui.CloseUI(EUiPanel.WindowUseCrystal);
        if(mType == EUseCrystalType.NeedMore)
        {
            // A purchase that would overflow storage is refused and the storage upgrade opens
            // instead. Example: stock 900, max 1000, buying 200 gives 1100, which is refused. Gold
            // is checked before meat, so only the first overflow is reported.
            if(mGold != 0 && (mGold + GameApp.GameWorld.PlayerTown.GoldStockTotal) > GameApp.GameWorld.PlayerTown.GoldMax)
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreGold);
                GameApp.GameWorld.PlayerTown.OpenUpgradeStorage(ECurrencyType.Gold);
                return;
            }
            if(mMeat != 0 && (mMeat + GameApp.GameWorld.PlayerTown.MeatStockTotal) > GameApp.GameWorld.PlayerTown.MeatMax)
            {
                GameApp.GameGui.AddTips(ETipsType.NoMoreMeat);
                GameApp.GameWorld.PlayerTown.OpenUpgradeStorage(ECurrencyType.Meat);
                return;
            }
            // Recomputed from the stored amounts, so a zero amount costs nothing and skips the
            // cost lookup.
            int crystalGold = mGold == 0 ? 0 : GameWorld.ResourceCostCrystal(mGold);
            int crystalMeat = mMeat == 0 ? 0 : GameWorld.ResourceCostCrystal(mMeat);
            int crystalBlood = mBlood == 0 ? 0 : GameWorld.BloodCostCrystal(mBlood);
            mCrystal = crystalGold + crystalMeat + crystalBlood;
            // The combined total is checked once, and each resource is then charged separately.
            if(GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, mCrystal))
            {
                int action = Attribute.Int("Action");
                int id = Attribute.Int("TemplateId");
                if (mGold != 0)
                {
                    // For each resource the order is: deduct crystals, record the action, add the
                    // resource, then send the purchase to the server.
                    GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, crystalGold, "buy_gold", 1);
                    GameApp.GameWorld.AddRecordAction(ERecordAction.BuyResource, (int)ECurrencyType.Gold, mGold, action, id);
                    GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Gold, mGold, true, "buy_gold");
                    GameApp.GameWorld.SendBuyResource((int)ECurrencyType.Gold, mGold, crystalGold);
                }
                if(mMeat != 0)
                {
                    GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, crystalMeat, "buy_wine", 1);
                    GameApp.GameWorld.AddRecordAction(ERecordAction.BuyResource, (int)ECurrencyType.Meat, mMeat, action, id);
                    GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Meat, mMeat, true, "buy_wine");
                    GameApp.GameWorld.SendBuyResource((int)ECurrencyType.Meat, mMeat, crystalMeat);
                }
                if(mBlood != 0)
                {
                    GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, crystalBlood, "buy_stone", 1);
                    GameApp.GameWorld.AddRecordAction(ERecordAction.BuyResource, (int)ECurrencyType.Blood1, mBlood, action, id);
                    GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Blood1, mBlood, true, "buy_stone");
                    GameApp.GameWorld.SendBuyResource((int)ECurrencyType.Blood1, mBlood, crystalBlood);
                }
                // The callback runs only after every purchased resource has been granted.
                if(OnClickYes != null)
                    OnClickYes();
            }
            else
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
        else
        {
            // Other types only check the balance here; spending is left to the callback.
            if(GameApp.GameWorld.PlayerTown.IsEnoughCurrency(mCurrencyType, mCrystal))
            {
                if(OnClickYes != null)
                    OnClickYes();
            }
            else
            {
                // On a shortage, Crystal opens the get-crystal window and HeroPiece shows a tip.
                // Blood1 and any other currency still run the callback, leaving it to handle the
                // shortage.
                if(mCurrencyType == ECurrencyType.Crystal)
                    GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
                else if(mCurrencyType == ECurrencyType.HeroPiece)
                    GameApp.GameGui.AddTips(ETipsType.NoMoreHeroPiece);
                else if(mCurrencyType == ECurrencyType.Blood1)
                {
                    if(OnClickYes != null)
                        OnClickYes();
                }
                else if(OnClickYes != null)
                    OnClickYes();
            }
        }
    }
}
