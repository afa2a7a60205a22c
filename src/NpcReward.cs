/*
 * Collects the rewards of one grant into a single object. It holds integer totals per currency,
 * lists of hero and facility ids, and two item dictionaries keyed by template. The constructors
 * feed a semicolon-separated string, IntPair lists or GiftReward messages through AddReward.
 * AddReward routes each currency code to its field, unpacks packed item values with IntToItem or
 * IntToItemNew, and sends item ids to AddItem or AddItemNew. Values, GetGiftRewards and ToString
 * read the totals back out and skip fields that are not positive. ExchangeNewItem and
 * ExchangeOldItem build a fresh instance that moves amounts between the scalar fields and the item
 * dictionary using GameApp.ItemSystem resource templates, and ResourcesLoadToItems makes the same
 * move in place.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mutable accumulator: most Add paths sum into the existing values, so one instance can gather
/// several grants before it is read or cleared.
/// </summary>
public class NpcReward
{
    /// <summary>
    /// Plain currency totals, one for each ECurrencyType case that AddReward adds to; a negative
    /// number passed to AddReward lowers the matching total.
    /// </summary>
    public int mCrystal;
    public int mPlayerExp;
    public int mGold;
    /// <summary>
    /// Apart from Clear, no method here writes mGoldAdd, mMeatAdd or mBoold_1Add;
    /// ResourcesLoadToItems reads them and folds each into the same resource item as its base
    /// field.
    /// </summary>
    public int mGoldAdd;
    public int mMeat;
    public int mMeatAdd;
    public int mHeroExp;
    public int mBoold_1;
    public int mBoold_1Add;
    public int mBoold_2;
    public int mBoold_3;
    public int mBoold_4;
    public int mSpirit;
    public int mMedal;
    public int mHeart;
    public int mHeroPiece;
    public int mSpeederBuilding_1;
    public int mSpeederBuilding_2;
    public int mSpeederBuilding_3;
    public int mVip_Time;
    public int mVip_Point;
    public int mActivity_Point;

    /// <summary>
    /// Consumable counts keyed by the template object and filled only by AddItem; ids for which
    /// ConsumablesTemplate.GetTemplate finds nothing never get an entry.
    /// </summary>
    public Dictionary<ConsumablesTemplate, int> mConsumables = new Dictionary<ConsumablesTemplate, int>();
    /// <summary>
    /// Last packed Item value given to AddReward; it is overwritten rather than summed, while its
    /// decoded count goes into mConsumables.
    /// </summary>
    public int mConsumable;
    /// <summary>
    /// Item counts keyed by ClientItemTemplate and filled by AddItemNew; ItemNew values, raw
    /// GiftReward item ids and the mineral and ingot currencies all end up here.
    /// </summary>
    public Dictionary<ClientItemTemplate, int> mItems = new Dictionary<ClientItemTemplate, int>();
    /// <summary>
    /// Last packed ItemNew value, overwritten in the same way as mConsumable.
    /// </summary>
    public int mItem;
    /// <summary>
    /// Hero ids, not counts; AddReward adds an id only if it is absent, so each id appears once.
    /// </summary>
    public List<int> mHeroType = new List<int>();
    /// <summary>
    /// Facility ids kept the same way as mHeroType, one entry per distinct id.
    /// </summary>
    public List<int> mFacilityId = new List<int>();


    /// <summary>
    /// Totals for the SummonKey_1, SummonKey_2 and SummonKey_3 currencies.
    /// </summary>
    public int m_normalKey;
    public int m_goldKey;
    public int m_heroKey;

    /// <summary>
    /// Totals for the HeroExpPotion_1 to HeroExpPotion_3 currencies.
    /// </summary>
    public int m_exp1;
    public int m_exp2;
    public int m_exp3;

    /// <summary>
    /// Empty reward with every total at zero and empty collections; ExchangeNewItem and
    /// ExchangeOldItem start from one of these.
    /// </summary>
    public NpcReward()
    {

    }

    /// <summary>
    /// Parses "code,amount" pairs separated by ';'. An empty string yields an empty reward, but
    /// rewardTotalStr must not be null because Length is read first.
    /// </summary>
    public NpcReward(string rewardTotalStr)
    {
        if (rewardTotalStr.Length > 0)
        {
            // For example "1,100;2,50" splits into "1,100" and "2,50", and the parser then makes
            // two AddReward calls, with 100 and then 50, each under the currency cast from its
            // first number.
            string[] itemString = rewardTotalStr.Split(';');
            foreach (string strs in itemString)
            {
                string[] itemInfo = strs.Split(',');
                // The code is cast straight to ECurrencyType, so a code with no case in AddReward
                // is dropped quietly. A segment without a comma throws IndexOutOfRangeException,
                // and an empty segment, such as one left by a trailing ';', makes int.Parse throw.
                AddReward((ECurrencyType)int.Parse(itemInfo[0]), int.Parse(itemInfo[1]));
            }
        }
    }

    /// <summary>
    /// Key is taken as the currency code and Value as the amount. Unlike the GiftReward
    /// constructors, zero and negative amounts are passed on unchanged; a null list gives an empty
    /// reward.
    /// </summary>
    public NpcReward(List<IntPair> rewards)
    {
        if (rewards != null)
        {
            foreach (IntPair reward in rewards)
            {
                AddReward((ECurrencyType)reward.Key, reward.Value);
            }
        }
    }

    /// <summary>
    /// A null reward or an amount of zero or less leaves the reward empty. The type is always read
    /// as a currency code here, even when it is above 10000.
    /// </summary>
    public NpcReward(SprotoType.common.GiftReward reward)
    {
        if (reward != null && reward.amount > 0)
        {
            AddReward((ECurrencyType)reward.type, (int)reward.amount);
        }
    }

    /// <summary>
    /// Converts server gift rewards. When idWasItemId is true, every type is treated as an item
    /// template id. Otherwise the type value decides between an item id and a currency code, and
    /// entries with an amount of zero or less are skipped in both paths.
    /// </summary>
    public NpcReward(List<SprotoType.common.GiftReward> rewards, bool idWasItemId = false)
    {
        if (rewards != null)
        {
            if (idWasItemId)
            {
                // Every entry goes to AddItemNew with its type used as the ClientItemTemplate id,
                // whatever its size.
                AddNewRewards(rewards);
            }
            else
            {
                foreach (SprotoType.common.GiftReward reward in rewards)
                {
                    //策划系统奖励  因为道具最小id是10000 所以通过这个区分
                    if (reward.type > 10000)
                    {
                        // The test above is strictly greater than 10000, so type 10023 with amount
                        // 5 becomes AddItemNew(10023, 5), while type 10000 itself takes the
                        // currency branch below.
                        if (reward.amount > 0)
                        {
                            AddItemNew((int)reward.type, (int)reward.amount);
                        }
                    }
                    else
                    {
                        if (reward.amount > 0)
                        {
                            AddReward((ECurrencyType)reward.type, (int)reward.amount);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Public, so a caller can add further item-id rewards to an existing instance. Each type is
    /// used directly as a ClientItemTemplate id, and amounts of zero or less are skipped.
    /// </summary>
    public void AddNewRewards(List<SprotoType.common.GiftReward> rewards)
    {
        if (rewards != null)
        {
            foreach (SprotoType.common.GiftReward reward in rewards)
            {
                if (reward.amount > 0)
                {
                    AddItemNew((int)reward.type, (int)reward.amount);
                }
            }
        }
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void Clear()
    {
        // Resets every total, including the packed mConsumable and mItem values and the Add
        // fields, so HasReward returns false afterwards.
        mCrystal = 0;
        mPlayerExp = 0;
        mGold = 0;
        mGoldAdd = 0;
        mMeat = 0;
        mMeatAdd = 0;
        mHeroExp = 0;
        mBoold_1 = 0;
        mBoold_1Add = 0;
        mBoold_2 = 0;
        mBoold_3 = 0;
        mBoold_4 = 0;
        mSpirit = 0;
        mMedal = 0;
        mHeart = 0;
        mHeroPiece = 0;
        mSpeederBuilding_1 = 0;
        mSpeederBuilding_2 = 0;
        mSpeederBuilding_3 = 0;
        mVip_Time = 0;
        mVip_Point = 0;
        mActivity_Point = 0;
        mConsumable = 0;
        mItem = 0;
        // The collections are emptied in place rather than replaced, so any caller that holds a
        // reference to them also sees them empty.
        mConsumables.Clear();
        mItems.Clear();
        // The hero and facility lists are null-checked, unlike the two dictionaries, which are
        // cleared directly.
        if (mHeroType != null)
        {
            mHeroType.Clear();
        }
        if (mFacilityId != null)
        {
            mFacilityId.Clear();
        }
        m_normalKey = 0;
        m_goldKey = 0;
        m_heroKey = 0;
        m_exp1 = 0;
        m_exp2 = 0;
        m_exp3 = 0;
    }

    /// <summary>
    /// 添加资产
    /// </summary>
    public void AddReward(ECurrencyType type, int number)
    {
        // The switch has no default, so a code without a case changes nothing. Most cases add
        // number to a total; Hero and Building treat number as an id, and Item and ItemNew treat
        // it as a packed value.
        switch (type)
        {
            case ECurrencyType.Gold:
                mGold += number;
                break;
            case ECurrencyType.Meat:
                mMeat += number;
                break;
            case ECurrencyType.Crystal:
                mCrystal += number;
                break;
            case ECurrencyType.PlayerExp:
                mPlayerExp += number;
                break;
            case ECurrencyType.Blood1:
                mBoold_1 += number;
                break;
            case ECurrencyType.Blood2:
                mBoold_2 += number;
                break;
            case ECurrencyType.Blood3:
                mBoold_3 += number;
                break;
            case ECurrencyType.Blood4:
                mBoold_4 += number;
                break;
            case ECurrencyType.Spirit:
                mSpirit += number;
                break;
            case ECurrencyType.Medal:
                mMedal += number;
                break;
            case ECurrencyType.Heart:
                mHeart += number;
                break;
            case ECurrencyType.HeroExp:
                mHeroExp += number;
                break;
            case ECurrencyType.HeroPiece:
                mHeroPiece += number;
                break;
            case ECurrencyType.Hero:
                // Adding hero 7 twice leaves one 7 in the list, because number is an id here and
                // not a count.
                if (!mHeroType.Contains(number))
                {
                    mHeroType.Add(number);
                }
                break;
            case ECurrencyType.Building:
                if (!mFacilityId.Contains(number))
                {
                    mFacilityId.Add(number);
                }
                break;
            case ECurrencyType.SpeederBuilding1:
                mSpeederBuilding_1 += number;
                break;
            case ECurrencyType.SpeederBuilding2:
                mSpeederBuilding_2 += number;
                break;
            case ECurrencyType.SpeederBuilding3:
                mSpeederBuilding_3 += number;
                break;
            case ECurrencyType.VIP_Times:
                mVip_Time += number;
                break;
            case ECurrencyType.VIP_Point:
                mVip_Point += number;
                break;
            case ECurrencyType.Activity_Point:
                mActivity_Point += number;
                break;
            // The packed value is split by IntToItem. For example 1283 gives count 1283/256 = 5
            // and template 1283%256 = 3, so AddItem(3, 5) is called.
            case ECurrencyType.Item:
                // Assigned, not added, so only the last Item value is kept; the running totals
                // live in mConsumables.
                mConsumable = number;
                int templateId;
                int itemCount;
                IntToItem(mConsumable, out templateId, out itemCount);
                AddItem(templateId, itemCount);
                break;
            case ECurrencyType.ItemNew:
                // IntToItemNew splits by 1000. For example 10023005 gives template 10023 and count
                // 5, and 10023000 gives template 10023 with count 1 because a zero count is raised
                // to 1.
                mItem = number;
                int newItemTemplateId;
                int newItemCount;
                IntToItemNew(mItem, out newItemTemplateId, out newItemCount);
                AddItemNew(newItemTemplateId, newItemCount);
                break;
            case ECurrencyType.SummonKey_1:
                m_normalKey += number;
                break;
            case ECurrencyType.SummonKey_2:
                m_goldKey += number;
                break;
            case ECurrencyType.SummonKey_3:
                m_heroKey += number;
                break;
            case ECurrencyType.HeroExpPotion_1:
                m_exp1 += number;
                break;
            case ECurrencyType.HeroExpPotion_2:
                m_exp2 += number;
                break;
            case ECurrencyType.HeroExpPotion_3:
                m_exp3 += number;
                break;
            // These four currencies have no scalar field. The amount is stored in mItems under the
            // resource template that GameApp.ItemSystem returns for the currency.
            case ECurrencyType.WhiteIronMineral:
                {
                    ClientItemTemplate template = GameApp.ItemSystem.GetResourceTemplate(type);
                    AddItemNew(template.TemplateID, number);
                    break;
                }
            case ECurrencyType.WhiteIronIngot:
                {
                    ClientItemTemplate template = GameApp.ItemSystem.GetResourceTemplate(type);
                    AddItemNew(template.TemplateID, number);
                    break;
                }
            case ECurrencyType.BlackStoneMineral:
                {
                    ClientItemTemplate template = GameApp.ItemSystem.GetResourceTemplate(type);
                    AddItemNew(template.TemplateID, number);
                    break;
                }
            case ECurrencyType.BlackStoneIngot:
                {
                    ClientItemTemplate template = GameApp.ItemSystem.GetResourceTemplate(type);
                    AddItemNew(template.TemplateID, number);
                    break;
                }
        }
    }

    /// <summary>
    /// Merges another reward into this one; reward must not be null. Most scalar totals are summed,
    /// while the packed mConsumable and mItem values are copied over, replacing this instance's
    /// values.
    /// </summary>
    public void AddReward(NpcReward reward)
    {
        mCrystal += reward.mCrystal;
        mGold += reward.mGold;
        mMeat += reward.mMeat;
        mPlayerExp += reward.mPlayerExp;
        mBoold_1 += reward.mBoold_1;
        mBoold_2 += reward.mBoold_2;
        mBoold_3 += reward.mBoold_3;
        mBoold_4 += reward.mBoold_4;
        mSpirit += reward.mSpirit;
        mHeroExp += reward.mHeroExp;
        mMedal += reward.mMedal;
        mHeart += reward.mHeart;
        mHeroPiece += reward.mHeroPiece;
        // Ids go through AddReward rather than being appended directly, so the lists stay free of
        // duplicates after the merge.
        foreach (int id in reward.mHeroType)
        {
            AddReward(ECurrencyType.Hero, id);
        }
        foreach (int id in reward.mFacilityId)
        {
            AddReward(ECurrencyType.Building, id);
        }
        mSpeederBuilding_1 += reward.mSpeederBuilding_1;
        mSpeederBuilding_2 += reward.mSpeederBuilding_2;
        mSpeederBuilding_3 += reward.mSpeederBuilding_3;
        mVip_Time += reward.mVip_Time;
        mVip_Point += reward.mVip_Point;
        mActivity_Point += reward.mActivity_Point;

        // The other reward's packed value is already unpacked into its dictionary entries, which
        // are merged just below.
        mConsumable = reward.mConsumable;
        foreach (ConsumablesTemplate ct in reward.mConsumables.Keys)
        {
            // AddItem looks the template up again by TemplateID, so counts for the same id are
            // summed into one entry.
            AddItem(ct.TemplateID, reward.mConsumables[ct]);
        }

        // The new-item packed value is handled in the same way as the consumable one above.
        mItem = reward.mItem;
        foreach (ClientItemTemplate itemInfo in reward.mItems.Keys)
        {
            // AddItemNew likewise resolves by TemplateID and adds to any existing count for that
            // template.
            AddItemNew(itemInfo.TemplateID, reward.mItems[itemInfo]);
        }

        m_normalKey += reward.m_normalKey;
        m_goldKey += reward.m_goldKey;
        m_heroKey += reward.m_heroKey;

        m_exp1 += reward.m_exp1;
        m_exp2 += reward.m_exp2;
        m_exp3 += reward.m_exp3;
    }

    /// <summary>
    /// 插入所有非零成员
    /// </summary>
    public Dictionary<ECurrencyType, int> Values()
    {
        // Each currency is added at most once, so Dictionary.Add never meets a duplicate key. Hero
        // and facility ids and the two dictionaries are not included; for items, only the packed
        // mConsumable and mItem values are reported.
        Dictionary<ECurrencyType, int> resource = new Dictionary<ECurrencyType, int>();
        if (mCrystal > 0)
        {
            resource.Add(ECurrencyType.Crystal, mCrystal);
        }
        if (mPlayerExp > 0)
        {
            resource.Add(ECurrencyType.PlayerExp, mPlayerExp);
        }
        if (mGold > 0)
        {
            resource.Add(ECurrencyType.Gold, mGold);
        }
        if (mMeat > 0)
        {
            resource.Add(ECurrencyType.Meat, mMeat);
        }
        if (mHeroExp > 0)
        {
            resource.Add(ECurrencyType.HeroExp, mHeroExp);
        }
        if (mBoold_1 > 0)
        {
            resource.Add(ECurrencyType.Blood1, mBoold_1);
        }
        if (mBoold_2 > 0)
        {
            resource.Add(ECurrencyType.Blood2, mBoold_2);
        }
        if (mBoold_3 > 0)
        {
            resource.Add(ECurrencyType.Blood3, mBoold_3);
        }
        if (mBoold_4 > 0)
        {
            resource.Add(ECurrencyType.Blood4, mBoold_4);
        }
        if (mSpirit > 0)
        {
            resource.Add(ECurrencyType.Spirit, mSpirit);
        }
        if (mMedal > 0)
        {
            resource.Add(ECurrencyType.Medal, mMedal);
        }
        if (mHeart > 0)
        {
            resource.Add(ECurrencyType.Heart, mHeart);
        }
        if (mHeroPiece > 0)
        {
            resource.Add(ECurrencyType.HeroPiece, mHeroPiece);
        }
        if (mSpeederBuilding_1 > 0)
        {
            resource.Add(ECurrencyType.SpeederBuilding1, mSpeederBuilding_1);
        }
        if (mSpeederBuilding_2 > 0)
        {
            resource.Add(ECurrencyType.SpeederBuilding2, mSpeederBuilding_2);
        }
        if (mSpeederBuilding_3 > 0)
        {
            resource.Add(ECurrencyType.SpeederBuilding3, mSpeederBuilding_3);
        }
        if (mVip_Time > 0)
        {
            resource.Add(ECurrencyType.VIP_Times, mVip_Time);
        }
        if (mVip_Point > 0)
        {
            resource.Add(ECurrencyType.VIP_Point, mVip_Point);
        }
        if (mActivity_Point > 0)
        {
            resource.Add(ECurrencyType.Activity_Point, mActivity_Point);
        }
        if (mConsumable > 0)
        {
            resource.Add(ECurrencyType.Item, mConsumable);
        }
        if (mItem > 0)
        {
            resource.Add(ECurrencyType.ItemNew, mItem);
        }
        if (m_normalKey > 0)
        {
            resource.Add(ECurrencyType.SummonKey_1, m_normalKey);
        }
        if (m_goldKey > 0)
        {
            resource.Add(ECurrencyType.SummonKey_2, m_goldKey);
        }
        if (m_heroKey > 0)
        {
            resource.Add(ECurrencyType.SummonKey_3, m_heroKey);
        }
        if (m_exp1 > 0)
        {
            resource.Add(ECurrencyType.HeroExpPotion_1, m_exp1);
        }
        if (m_exp2 > 0)
        {
            resource.Add(ECurrencyType.HeroExpPotion_2, m_exp2);
        }
        if (m_exp3 > 0)
        {
            resource.Add(ECurrencyType.HeroExpPotion_3, m_exp3);
        }
        return resource;
    }

    public List<SprotoType.common.GiftReward> GetGiftRewards()
    {
        // Builds the server-side list. It starts with the positive scalar totals, including the
        // packed Item and ItemNew values, then adds one entry per mItems template. Hero ids,
        // facility ids and mConsumables are not emitted.
        List<SprotoType.common.GiftReward> resource = new List<SprotoType.common.GiftReward>();
        if (mCrystal > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Crystal, mCrystal));
        }
        if (mGold > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Gold, mGold));
        }
        if (mMeat > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Meat, mMeat));
        }
        if (mBoold_1 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Blood1, mBoold_1));
        }
        if (mBoold_2 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Blood2, mBoold_2));
        }
        if (mBoold_3 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Blood3, mBoold_3));
        }
        if (mBoold_4 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Blood4, mBoold_4));
        }
        if (mSpirit > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Spirit, mSpirit));
        }
        if (mHeart > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Heart, mHeart));
        }
        if (mHeroPiece > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.HeroPiece, mHeroPiece));
        }
        if (mSpeederBuilding_1 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.SpeederBuilding1, mSpeederBuilding_1));
        }
        if (mSpeederBuilding_2 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.SpeederBuilding2, mSpeederBuilding_2));
        }
        if (mSpeederBuilding_3 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.SpeederBuilding3, mSpeederBuilding_3));
        }
        if (mVip_Time > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.VIP_Times, mVip_Time));
        }
        if (mVip_Point > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.VIP_Point, mVip_Point));
        }
        if (mActivity_Point > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Activity_Point, mActivity_Point));
        }
        if (mConsumable > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.Item, mConsumable));
        }
        if (mItem > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.ItemNew, mItem));
        }
        if (m_normalKey > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.SummonKey_1, m_normalKey));
        }
        if (m_goldKey > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.SummonKey_2, m_goldKey));
        }
        if (m_heroKey > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.SummonKey_3, m_heroKey));
        }
        if (m_exp1 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.HeroExpPotion_1, m_exp1));
        }
        if (m_exp2 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.HeroExpPotion_2, m_exp2));
        }
        if (m_exp3 > 0)
        {
            resource.Add(SetGiftReward(ECurrencyType.HeroExpPotion_3, m_exp3));
        }

        if (mItems.Count > 0)
        {
            foreach (ClientItemTemplate key in mItems.Keys)
            {
                // Item entries carry the raw TemplateID as their type, which the list constructor
                // sends to AddItemNew whenever the id is above 10000.
                resource.Add(SetGiftReward(key.TemplateID, mItems[key]));
            }
        }
        return resource;
    }

    /// <summary>
    /// Overload for currency entries; the enum value is written as the integer type code.
    /// </summary>
    private SprotoType.common.GiftReward SetGiftReward(ECurrencyType type, int number)
    {
        return new SprotoType.common.GiftReward
        {
            type = (int)type,
            amount = number
        };
    }

    /// <summary>
    /// Overload for item entries; the template id is written unchanged as the type.
    /// </summary>
    private SprotoType.common.GiftReward SetGiftReward(int itemid, int number)
    {
        return new SprotoType.common.GiftReward
        {
            type = itemid,
            amount = number
        };
    }
    /// <summary>
    /// 资源类的换成新道具
    /// </summary>
    public NpcReward ExchangeNewItem()
    {
        // Returns a new reward in which the currencies, heroes, facilities and consumables are
        // expressed as mItems entries, each looked up through GameApp.ItemSystem. This instance is
        // left unchanged.
        NpcReward reward = new NpcReward();
        if (mCrystal != 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Crystal).TemplateID, mCrystal);
        }
        if (mPlayerExp > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.PlayerExp).TemplateID, mPlayerExp);
        }
        if (mGold > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Gold).TemplateID, mGold);
        }
        if (mMeat > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Meat).TemplateID, mMeat);
        }
        if (mHeart > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Heart).TemplateID, mHeart);
        }
        if (mHeroExp > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroExp).TemplateID, mHeroExp);
        }
        if (mBoold_1 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Blood1).TemplateID, mBoold_1);
        }
        if (mBoold_2 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Blood2).TemplateID, mBoold_2);
        }
        if (mBoold_3 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Blood3).TemplateID, mBoold_3);
        }
        if (mBoold_4 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Blood4).TemplateID, mBoold_4);
        }
        if (mSpirit > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Spirit).TemplateID, mSpirit);
        }
        if (mMedal > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Medal).TemplateID, mMedal);
        }
        if (mHeroPiece > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroPiece).TemplateID, mHeroPiece);
        }
        if (mSpeederBuilding_1 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SpeederBuilding1).TemplateID, mSpeederBuilding_1);
        }
        if (mSpeederBuilding_2 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SpeederBuilding2).TemplateID, mSpeederBuilding_2);
        }
        if (mSpeederBuilding_3 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SpeederBuilding3).TemplateID, mSpeederBuilding_3);
        }
        if (mVip_Time > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.VIP_Times).TemplateID, mVip_Time);
        }
        if (mVip_Point > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.VIP_Point).TemplateID, mVip_Point);
        }
        if (mActivity_Point > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Activity_Point).TemplateID, mActivity_Point);
        }
        if (m_normalKey > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SummonKey_1).TemplateID, m_normalKey);
        }
        if (m_goldKey > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SummonKey_2).TemplateID, m_goldKey);
        }
        if (m_heroKey > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SummonKey_3).TemplateID, m_heroKey);
        }
        if (m_exp1 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroExpPotion_1).TemplateID, m_exp1);
        }
        if (m_exp2 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroExpPotion_2).TemplateID, m_exp2);
        }
        if (m_exp3 > 0)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroExpPotion_3).TemplateID, m_exp3);
        }
        // Each hero or facility id becomes its own item template with a count of 1, because the
        // lists hold ids, not amounts.
        foreach (int id in mHeroType)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetItemTemplate(EItemType.Hero, id).TemplateID, 1);
        }
        foreach (int id in mFacilityId)
        {
            reward.AddItemNew(GameApp.ItemSystem.GetItemTemplate(EItemType.Building, id).TemplateID, 1);
        }
        foreach (var item in mConsumables)
        {
            ConsumablesTemplate template = item.Key;
            int count = item.Value;
            // The consumable's TemplateID is mapped to its ClientItemTemplate through
            // GetItemTemplate with EItemType.Consumable, and its count carries over unchanged.
            reward.AddItemNew(GameApp.ItemSystem.GetItemTemplate(EItemType.Consumable, template.TemplateID).TemplateID, count);
        }
        foreach (var item in mItems)
        {
            // Existing items are copied last, so any that share a template with a converted
            // currency are summed by AddItemNew.
            reward.AddItemNew(item.Key.TemplateID, item.Value);
        }
        return reward;
    }

    /// <summary>
    /// 获取旧制 老的资源类的  换成资产类的
    /// </summary>
    public NpcReward ExchangeOldItem()
    {
        // Returns a new reward holding only the mItems entries whose template is a currency's
        // resource template, each moved back into its scalar field. Scalar fields, lists and
        // consumables of this instance are not carried over.
        NpcReward reward = new NpcReward();
        foreach (var item in mItems)
        {
            ClientItemTemplate itemInfo = item.Key;
            int number = item.Value;
            int templateId = itemInfo.TemplateID;
            // The checks run in a fixed order and the first matching resource template wins. An
            // item matching none of them is left out of the result, and GetResourceTemplate is
            // called again for each item.
            if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Crystal).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Crystal, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.PlayerExp).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.PlayerExp, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Gold).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Gold, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Meat).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Meat, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Heart).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Heart, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroExp).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.HeroExp, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Blood1).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Blood1, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Blood2).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Blood2, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Blood3).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Blood3, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Blood4).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Blood4, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Spirit).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Spirit, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Medal).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Medal, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroPiece).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.HeroPiece, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SpeederBuilding1).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.SpeederBuilding1, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SpeederBuilding2).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.SpeederBuilding2, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SpeederBuilding3).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.SpeederBuilding3, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.VIP_Times).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.VIP_Times, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.VIP_Point).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.VIP_Point, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Activity_Point).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.Activity_Point, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SummonKey_1).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.SummonKey_1, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SummonKey_2).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.SummonKey_2, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.SummonKey_3).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.SummonKey_3, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroExpPotion_1).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.HeroExpPotion_1, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroExpPotion_2).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.HeroExpPotion_2, number);
            }
            else if (GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroExpPotion_3).TemplateID == templateId)
            {
                reward.AddReward(ECurrencyType.HeroExpPotion_3, number);
            }
        }
        return reward;
    }

    /// <summary>
    /// 是否有奖励
    /// </summary>
    public bool HasReward()
    {
        // True when any scalar total is positive or any collection has entries. The packed
        // mConsumable and mItem values are not tested, because their decoded counts already sit in
        // the dictionaries.
        if (mCrystal > 0 ||
             mPlayerExp > 0 ||
             mGold > 0 ||
             mMeat > 0 ||
             mHeroExp > 0 ||
             mBoold_1 > 0 ||
             mBoold_2 > 0 ||
             mBoold_3 > 0 ||
             mBoold_4 > 0 ||
             mSpirit > 0 ||
             mMedal > 0 ||
             mHeart > 0 ||
             mHeroPiece > 0 ||
             mSpeederBuilding_1 > 0 ||
             mSpeederBuilding_2 > 0 ||
             mSpeederBuilding_3 > 0 ||
             mVip_Time > 0 ||
             mVip_Point > 0 ||
             mActivity_Point > 0 ||
             mConsumables.Count > 0 ||
             mItems.Count > 0 ||
             (mHeroType != null && mHeroType.Count > 0) ||
             (mFacilityId != null && mFacilityId.Count > 0) ||
             m_normalKey > 0 ||
             m_goldKey > 0 ||
             m_heroKey > 0 ||
             m_exp1 > 0 ||
             m_exp2 > 0 ||
             m_exp3 > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Splits a packed value into template = id % 256 and count = id / 256. For example 7 gives
    /// template 7 and count 0, which is raised to 1, so a packed value below 256 always means a
    /// single item.
    /// </summary>
    private void IntToItem(int id, out int templateId, out int number)
    {
        number = id / 256;
        if (number == 0)
        {
            number = 1;
        }
        templateId = id % 256;
    }

    /// <summary>
    /// Splits a packed value into template = id / 1000 and count = id % 1000, so a count is at most
    /// 999. For example 5002 gives template 5 and count 2.
    /// </summary>
    private void IntToItemNew(int id, out int templateId, out int number)
    {
        number = id % 1000;
        if (number == 0)
        {
            number = 1;
        }
        templateId = id / 1000;
    }

    /// <summary>
    /// Ids without a ConsumablesTemplate are ignored. Entries are keyed by the template object, so
    /// counts merge only when GetTemplate yields an equal key for the same id.
    /// </summary>
    private void AddItem(int templateId, int count)
    {
        ConsumablesTemplate template = ConsumablesTemplate.GetTemplate(templateId);
        if (template == null)
        {
            return;
        }
        if (mConsumables.ContainsKey(template))
        {
            mConsumables[template] += count;
        }
        else
        {
            mConsumables[template] = count;
        }
    }

    /// <summary>
    /// Public entry point used by the constructors and the Exchange methods. Ids without a
    /// ClientItemTemplate are ignored, and repeated ids add to the existing count.
    /// </summary>
    public void AddItemNew(int templateId, int count)
    {
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(templateId);
        if (template == null)
        {
            return;
        }
        if (mItems.ContainsKey(template))
        {
            mItems[template] += count;
        }
        else
        {
            mItems[template] = count;
        }
    }

    /// <summary>
    /// Copies the scalar currencies into mItems without zeroing them, so calling it twice counts
    /// them twice. Base and Add fields map to the same template, so mGold 100 and mGoldAdd 20 add
    /// 120 to the gold item.
    /// </summary>
    public void ResourcesLoadToItems()
    {
        LoadToItem(ECurrencyType.Crystal, mCrystal);
        LoadToItem(ECurrencyType.PlayerExp, mPlayerExp);
        LoadToItem(ECurrencyType.Gold, mGold);
        LoadToItem(ECurrencyType.Gold, mGoldAdd);
        LoadToItem(ECurrencyType.Meat, mMeat);
        LoadToItem(ECurrencyType.Meat, mMeatAdd);
        LoadToItem(ECurrencyType.HeroExp, mHeroExp);
        LoadToItem(ECurrencyType.Blood1, mBoold_1);
        LoadToItem(ECurrencyType.Blood1, mBoold_1Add);
        LoadToItem(ECurrencyType.Blood2, mBoold_2);
        LoadToItem(ECurrencyType.Blood3, mBoold_3);
        LoadToItem(ECurrencyType.Blood4, mBoold_4);
        LoadToItem(ECurrencyType.Spirit, mSpirit);
        LoadToItem(ECurrencyType.Medal, mMedal);
        LoadToItem(ECurrencyType.Heart, mHeart);
        LoadToItem(ECurrencyType.HeroPiece, mHeroPiece);
        LoadToItem(ECurrencyType.SpeederBuilding1, mSpeederBuilding_1);
        LoadToItem(ECurrencyType.SpeederBuilding2, mSpeederBuilding_2);
        LoadToItem(ECurrencyType.SpeederBuilding3, mSpeederBuilding_3);
        LoadToItem(ECurrencyType.VIP_Times, mVip_Time);
        LoadToItem(ECurrencyType.VIP_Point, mVip_Point);
        LoadToItem(ECurrencyType.Activity_Point, mActivity_Point);
    }

    private void LoadToItem(ECurrencyType type, int number)
    {
        // Values of zero or less are skipped, so only positive amounts create or change an item
        // entry.
        if (number > 0)
        {
            AddItemNew(GameApp.ItemSystem.GetResourceTemplate(type).TemplateID, number);
        }
    }

    //以字符串格式输出值
    public override string ToString()
    {
        // Builds "Name:value;" pairs for positive totals, followed by one "HeroType:" or
        // "Facility:" pair per id, for example "Gold:100;HeroType:3;". The result is empty when
        // nothing is set, and the dictionaries appear only through the packed Consumable and Item
        // values.
        string str = string.Empty;
        if (mCrystal > 0)
        {
            str += "Crystal:" + mCrystal + ";";
        }
        if (mPlayerExp > 0)
        {
            str += "PlayerExp:" + mPlayerExp + ";";
        }
        if (mGold > 0)
        {
            str += "Gold:" + mGold + ";";
        }
        if (mMeat > 0)
        {
            str += "Meat:" + mMeat + ";";
        }
        if (mHeroExp > 0)
        {
            str += "HeroExp:" + mHeroExp + ";";
        }
        if (mBoold_1 > 0)
        {
            str += "Boold_1:" + mBoold_1 + ";";
        }
        if (mBoold_2 > 0)
        {
            str += "Boold_2:" + mBoold_2 + ";";
        }
        if (mBoold_3 > 0)
        {
            str += "Boold_3:" + mBoold_3 + ";";
        }
        if (mBoold_4 > 0)
        {
            str += "Boold_4:" + mBoold_4 + ";";
        }
        if (mSpirit > 0)
        {
            str += "Spirit:" + mSpirit + ";";
        }
        if (mMedal > 0)
        {
            str += "Medal:" + mMedal + ";";
        }
        if (mHeart > 0)
        {
            str += "Heart:" + mHeart + ";";
        }
        if (mHeroPiece > 0)
        {
            str += "HeroPiece:" + mHeroPiece + ";";
        }
        if (mSpeederBuilding_1 > 0)
        {
            str += "SpeederBuilding_1:" + mSpeederBuilding_1 + ";";
        }
        if (mSpeederBuilding_2 > 0)
        {
            str += "SpeederBuilding_2:" + mSpeederBuilding_2 + ";";
        }
        if (mSpeederBuilding_3 > 0)
        {
            str += "SpeederBuilding_3:" + mSpeederBuilding_3 + ";";
        }
        if (mVip_Time > 0)
        {
            str += "Vip_Time:" + mVip_Time + ";";
        }
        if (mVip_Point > 0)
        {
            str += "Vip_Point:" + mVip_Point + ";";
        }
        if (mActivity_Point > 0)
        {
            str += "Activity_Point:" + mActivity_Point + ";";
        }
        if (mConsumable > 0)
        {
            str += "Consumable:" + mConsumable + ";";
        }
        if (mItem > 0)
        {
            str += "Item:" + mItem + ";";
        }
        if (m_normalKey > 0)
        {
            str += "Key1:" + m_normalKey + ";";
        }
        if (m_goldKey > 0)
        {
            str += "Key2:" + m_goldKey + ";";
        }
        if (m_heroKey > 0)
        {
            str += "Key3:" + m_heroKey + ";";
        }
        if (m_exp1 > 0)
        {
            str += "Exp1:" + m_exp1 + ";";
        }
        if (m_exp2 > 0)
        {
            str += "Exp2:" + m_exp2 + ";";
        }
        if (m_exp3 > 0)
        {
            str += "Exp3:" + m_exp3 + ";";
        }

        // Heroes and facilities are written as one pair per id rather than as a count, in list
        // order.
        if (mHeroType != null)
        {
            for (int i = 0; i < mHeroType.Count; i++)
            {
                str += "HeroType:" + mHeroType[i] + ";";
            }
        }
        if (mFacilityId != null)
        {
            for (int i = 0; i < mFacilityId.Count; i++)
            {
                str += "Facility:" + mFacilityId[i] + ";";
            }
        }
        return str;
    }
};
