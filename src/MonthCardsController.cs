/*
 * Shows three monthly-card offers and moves each card's widgets between display states based on
 * what MonthCardManager reports for that card. RefreshStatus does all the drawing, on every show
 * and after each claim. For each card it picks one panel: s1 when there is no data (offer and
 * price), s2 when the card is owned but not claimed today (claim button and daily amount), and s3
 * when it has already been claimed (days left and countdown). Card 3 has only s1 and s3, so it has
 * no claim step here. The buy handlers start a payment order and do not redraw.
 */
using UnityEngine;

public class MonthCardsController : GuiController
{
    public GameObject m_obj_s1_card_1;
    public UILabel m_text_s1_card_1;
    public UILabel m_text_price_s1_card_1;
    public UIButton m_button_buy_card_1;

    public GameObject m_obj_s2_card_1;
    public UILabel m_text_s2_card_1;
    public UILabel m_text_number_card_1;
    public UILabel m_text_dayleft_s2_card_1;
    public UIButton m_button_get_card_1;

    public GameObject m_obj_s3_card_1;
    public UILabel m_text_s3_card_1;
    public UILabel m_text_dayleft_s3_card_1;
    public UILabel m_text_timeleft_s3_card_1;

    string name_card_1 = "MC_1";
    string desc_card_1 = "Monthly_Tip1";

    public GameObject m_obj_s1_card_2;
    public UILabel m_text_s1_card_2;
    public UILabel m_text_price_s1_card_2;
    public UIButton m_button_buy_card_2;

    public GameObject m_obj_s2_card_2;
    public UILabel m_text_s2_card_2;
    public UILabel m_text_number_card_2;
    public UILabel m_text_dayleft_s2_card_2;
    public UIButton m_button_get_card_2;

    public GameObject m_obj_s3_card_2;
    public UILabel m_text_s3_card_2;
    public UILabel m_text_dayleft_s3_card_2;
    public UILabel m_text_timeleft_s3_card_2;

    string name_card_2 = "MC_2";
    string desc_card_2 = "Monthly_Tip2";

    public GameObject m_obj_s1_card_3;
    public UILabel m_text_s1_card_3;
    public UILabel m_text_price_s1_card_3;
    public UIButton m_button_buy_card_3;

    public GameObject m_obj_s3_card_3;
    public UILabel m_text_s3_card_3;
    public UILabel m_text_dayleft_s3_card_3;
    

    string name_card_3 = "MC_3";
    string desc_card_3 = "Monthly_Tip3";

    private string desc_day_left = "Monthly_Time";

	void Start ()
    {
        // Only cards 1 and 2 get a claim button; card 3 is wired for buying alone.
        m_button_buy_card_1.onClick.Add(new EventDelegate(OnclickBuyCard1));
        m_button_get_card_1.onClick.Add(new EventDelegate(OnclickGetCard1));
        m_button_buy_card_2.onClick.Add(new EventDelegate(OnclickBuyCard2));
        m_button_get_card_2.onClick.Add(new EventDelegate(OnclickGetCard2));
        m_button_buy_card_3.onClick.Add(new EventDelegate(OnclickBuyCard3));
    }
	
	void Update ()
    {
    }

    #region GUI外围
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(this.gameObject);
        RefreshStatus();
    }

    /// <summary>
    /// Besides reporting the close to the GUI manager, this also asks it to close the MonthCards
    /// panel itself, the same call ReturnBack makes.
    /// </summary>
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(this.gameObject);
        GameApp.GameGui.CloseUI(EUiPanel.MonthCards);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.MonthCards);
        return true;
    }
    #endregion

    /// <summary>
    /// Each card's template id and its key in PayTemplate.MonthCardList are fixed as pairs: 1 with
    /// "MC_1", 2 with "MC_2", 3 with "MC_3". A card missing from MonthCardList has all its panels
    /// hidden, whatever MonthCardManager holds. For a listed card, exactly one panel is made active
    /// on each call.
    /// </summary>
    public void RefreshStatus()
    {
        // The template's three crystal values fill the {0}, {1} and {2} slots of the localized
        // card text, and that same text goes on whichever panel is showing.
        MonthCardTemplate temp_1 = MonthCardTemplate.GetTemplate(1);
        if(PayTemplate.MonthCardList.ContainsKey(name_card_1))
        {
            PayTemplate p = PayTemplate.MonthCardList[name_card_1];
            var data = MonthCardManager.Ins.Get(1);
            // No data means the card is not owned, so the offer panel with its price is shown.
            if(data == null)
            {
                m_obj_s1_card_1.SetActive(true);
                m_obj_s2_card_1.SetActive(false);
                m_obj_s3_card_1.SetActive(false);
                m_text_s1_card_1.text = string.Format(Localization.Get(desc_card_1), temp_1.CrystalCount(), temp_1.FirstDayRewardCrystal, temp_1.DailyRewardCrystal);
                
                // A non-empty pPrice wins; otherwise Price is shown. Example: pPrice "" and Price
                // "30" shows "30".
                m_text_price_s1_card_1.text = p.pPrice.Length > 0 ? p.pPrice : p.Price;
            }
            else if (data != null && !data.is_receive_today)
            {
                m_obj_s1_card_1.SetActive(false);
                m_obj_s2_card_1.SetActive(true);
                m_obj_s3_card_1.SetActive(false);
                m_text_s2_card_1.text = string.Format(Localization.Get(desc_card_1), temp_1.CrystalCount(), temp_1.FirstDayRewardCrystal, temp_1.DailyRewardCrystal);
                m_text_number_card_1.text = temp_1.DailyRewardCrystal + "";
                m_text_dayleft_s2_card_1.text = string.Format(Localization.Get(desc_day_left), data.left_day);
            }
            else
            {
                m_obj_s1_card_1.SetActive(false);
                m_obj_s2_card_1.SetActive(false);
                m_obj_s3_card_1.SetActive(true);
                m_text_s3_card_1.text = string.Format(Localization.Get(desc_card_1), temp_1.CrystalCount(), temp_1.FirstDayRewardCrystal, temp_1.DailyRewardCrystal);
                m_text_dayleft_s3_card_1.text = string.Format(Localization.Get(desc_day_left), data.left_day);
                m_text_timeleft_s3_card_1.text = GameWorld.GetTimeString(data.next_time_left, false);
               
            }
        }
        else
        {
            m_obj_s1_card_1.SetActive(false);
            m_obj_s2_card_1.SetActive(false);
            m_obj_s3_card_1.SetActive(false);
        }

        // Card 2 goes through the same three states as card 1, with the blood values in place of
        // the crystal ones.
        MonthCardTemplate temp_2 = MonthCardTemplate.GetTemplate(2);
        if(PayTemplate.MonthCardList.ContainsKey(name_card_2))
        {
            PayTemplate p = PayTemplate.MonthCardList[name_card_2];
            var data = MonthCardManager.Ins.Get(2);
            if (data == null)
            {
                m_obj_s1_card_2.SetActive(true);
                m_obj_s2_card_2.SetActive(false);
                m_obj_s3_card_2.SetActive(false);
                m_text_s1_card_2.text = string.Format(Localization.Get(desc_card_2), temp_2.BloodCount(), temp_2.FirstDayRewardBlood, temp_2.DailyRewardBlood);
               
                m_text_price_s1_card_2.text = p.pPrice.Length > 0 ? p.pPrice : p.Price;
            }
            else if (data != null && !data.is_receive_today)
            {
                m_obj_s1_card_2.SetActive(false);
                m_obj_s2_card_2.SetActive(true);
                m_obj_s3_card_2.SetActive(false);
                m_text_s2_card_2.text = string.Format(Localization.Get(desc_card_2), temp_2.BloodCount(), temp_2.FirstDayRewardBlood, temp_2.DailyRewardBlood);
                m_text_number_card_2.text = temp_2.DailyRewardBlood + "";
                m_text_dayleft_s2_card_2.text = string.Format(Localization.Get(desc_day_left), data.left_day);
            }
            else
            {
                m_obj_s1_card_2.SetActive(false);
                m_obj_s2_card_2.SetActive(false);
                m_obj_s3_card_2.SetActive(true);
                m_text_s3_card_2.text = string.Format(Localization.Get(desc_card_2), temp_2.BloodCount(), temp_2.FirstDayRewardBlood, temp_2.DailyRewardBlood);
                m_text_dayleft_s3_card_2.text = string.Format(Localization.Get(desc_day_left), data.left_day);
                m_text_timeleft_s3_card_2.text = GameWorld.GetTimeString(data.next_time_left, false);
            }
        }
        else
        {
            m_obj_s1_card_2.SetActive(false);
            m_obj_s2_card_2.SetActive(false);
            m_obj_s3_card_2.SetActive(false);
        }

        // Card 3 has no claim state: any data at all puts it in s3, which shows days left but no
        // countdown. Its text takes four template values for the {0} to {3} slots.
        MonthCardTemplate temp_3 = MonthCardTemplate.GetTemplate(3);
        if(PayTemplate.MonthCardList.ContainsKey(name_card_3))
        {
            PayTemplate p = PayTemplate.MonthCardList[name_card_3];
            var data = MonthCardManager.Ins.Get(3);
            if (data == null)
            {
                m_obj_s1_card_3.SetActive(true);
                m_obj_s3_card_3.SetActive(false);
                m_text_s1_card_3.text = string.Format(Localization.Get(desc_card_3), temp_3.BuildingProduceRateAddition, temp_3.MonsterTrainingAddition, temp_3.BattleRewardAddition, temp_3.MagicRecoverAddition);
               
                m_text_price_s1_card_3.text = p.pPrice.Length > 0 ? p.pPrice : p.Price;
            }
            else
            {
                m_obj_s1_card_3.SetActive(false);
                m_obj_s3_card_3.SetActive(true);
                m_text_s3_card_3.text = string.Format(Localization.Get(desc_card_3), temp_3.BuildingProduceRateAddition, temp_3.MonsterTrainingAddition, temp_3.BattleRewardAddition, temp_3.MagicRecoverAddition);
                m_text_dayleft_s3_card_3.text = string.Format(Localization.Get(desc_day_left), data.left_day);
            }
        }
        else
        {
            m_obj_s1_card_3.SetActive(false);
            m_obj_s3_card_3.SetActive(false);
        }
    }

    /// <summary>
    /// Relies on MonthCardList holding the card, which RefreshStatus requires before it shows the
    /// buy panel. PurchaseProduct is set first, and then the order is created from the same
    /// template's TemplateID. Nothing is redrawn here.
    /// </summary>
    void OnclickBuyCard1()
    {
        PayTemplate p = PayTemplate.MonthCardList[name_card_1];
        GameApp.Pay.PurchaseProduct = p;
        GameApp.Pay.CreatePayOrder(p.TemplateID);
    }

    /// <summary>
    /// If the card has no data, the claim is skipped and the panels are just redrawn, which puts
    /// the card back on its buy panel.
    /// </summary>
    void OnclickGetCard1()
    {
        var data = MonthCardManager.Ins.Get(1);
        if(data!=null)
        {
            // The panels are redrawn after Receive, so the claimed card shows its countdown.
            data.Receive();
            RefreshStatus();
        }
        else
        {
            RefreshStatus();
        }
    }

    /// <summary>
    /// Same steps as OnclickBuyCard1, using card 2's pay template.
    /// </summary>
    void OnclickBuyCard2()
    {
        PayTemplate p = PayTemplate.MonthCardList[name_card_2];
        GameApp.Pay.PurchaseProduct = p;
        GameApp.Pay.CreatePayOrder(p.TemplateID);
    }

    /// <summary>
    /// Same as OnclickGetCard1, using card 2's data.
    /// </summary>
    void OnclickGetCard2()
    {
        var data = MonthCardManager.Ins.Get(2);
        if (data != null)
        {
            data.Receive();
            RefreshStatus();
        }
        else
        {
            RefreshStatus();
        }
    }

    /// <summary>
    /// Card 3 has only this buy handler and no claim handler.
    /// </summary>
    void OnclickBuyCard3()
    {
        PayTemplate p = PayTemplate.MonthCardList[name_card_3];
        GameApp.Pay.PurchaseProduct = p;
        GameApp.Pay.CreatePayOrder(p.TemplateID);
    }
}
