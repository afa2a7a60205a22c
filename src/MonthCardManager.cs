using System;
using System.Collections.Generic;

/// <summary>
/// The month cards the player owns, by card id (MonthCardTemplate id, PayTemplate.MonthCardId).
/// A card lasts 30 days from its purchase; while it lasts, its template's bonuses apply. The
/// bonuses are stored in the sheet as percentages and given here as fractions (20 gives 0.2).
/// </summary>
public class MonthCardManager
{
    private static MonthCardManager s_ins = null;

    public static MonthCardManager Ins
    {
        get
        {
            if (s_ins == null)
            {
                s_ins = new MonthCardManager();
            }

            return s_ins;
        }
    }

    private Dictionary<int, MonthCard> mCards = new Dictionary<int, MonthCard>();

    /// <summary>
    /// Takes the cards of the player's own town as the server sends them (town.Personal.month_cards).
    /// </summary>
    public void Load(Dictionary<long, SprotoType.town.MonthCard> cards)
    {
        mCards.Clear();
        if (cards == null)
        {
            return;
        }
        foreach (SprotoType.town.MonthCard card in cards.Values)
        {
            MonthCard data = new MonthCard(card);
            mCards[data.id] = data;
        }
        Update();
    }

    /// <summary>
    /// The card with this id, or null when the player does not own it.
    /// </summary>
    public MonthCard Get(int id)
    {
        MonthCard data = null;
        mCards.TryGetValue(id, out data);
        return data;
    }

    public bool IsEnableCards()
    {
        return mCards.Count > 0;
    }

    /// <summary>
    /// A month card product was paid: the card starts now, or a card still owned lasts 30 days more.
    /// </summary>
    public void OnPruchase(PayTemplate entity)
    {
        if (entity.PayProductType != EPayProductType.MonthCard)
        {
            return;
        }
        MonthCard data = Get(entity.MonthCardId);
        if (data == null)
        {
            mCards[entity.MonthCardId] = new MonthCard(entity.MonthCardId);
        }
        else
        {
            data.expiry_time += 30 * 24 * 60 * 60;
        }
    }

    /// <summary>
    /// Drops the cards whose time is over.
    /// </summary>
    public void Update()
    {
        List<int> expired = new List<int>();
        foreach (MonthCard data in mCards.Values)
        {
            if (data.expiry_time <= GameApp.GameSystemTime)
            {
                expired.Add(data.id);
            }
        }
        foreach (int id in expired)
        {
            mCards.Remove(id);
        }
    }

    public float BuildingProduceRateAddition
    {
        get { return OwnedPercent(template => template.BuildingProduceRateAddition); }
    }

    public float MonsterTrainingAddition
    {
        get { return OwnedPercent(template => template.MonsterTrainingAddition); }
    }

    public float BattleRewardAddition
    {
        get { return OwnedPercent(template => template.BattleRewardAddition); }
    }

    /// <summary>
    /// The owned cards' sheet values of one kind, added up, as a fraction (20 gives 0.2).
    /// </summary>
    private float OwnedPercent(Func<MonthCardTemplate, int> value)
    {
        int sum = 0;
        foreach (MonthCardTemplate template in OwnedTemplates())
        {
            sum += value(template);
        }
        return sum / 100f;
    }

    private List<MonthCardTemplate> OwnedTemplates()
    {
        List<MonthCardTemplate> templates = new List<MonthCardTemplate>();
        foreach (int id in mCards.Keys)
        {
            MonthCardTemplate template = MonthCardTemplate.GetTemplate(id);
            if (template != null)
            {
                templates.Add(template);
            }
        }
        return templates;
    }
}
