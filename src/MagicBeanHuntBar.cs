/*
 * Shows one hunt task: its cost icon and amount, its duration, and up to three reward slots, and
 * starts the hunt for the stored task id on click. Init first hides all three slot roots. For each
 * reward it then shows the slot and hides all of the slot's children. It either reveals the
 * unknown marker for a hidden reward, or converts the reward to an NpcReward and switches on the
 * sprite that fits each item's type, together with the amount label.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicBeanHuntBar : MonoBehaviour 
{
    public UIButton ButtonHunt;

    public UISprite CostResIcon;
    public UILabel CostResLabel;
    public UILabel CostTimeLabel;


    /// <summary>
    /// Parallel arrays: entry i of each one belongs to reward slot i.
    /// </summary>
    public Transform[] Rewards;
    public UISprite[] RewardHeros;
    public UISprite[] RewardItems;
    public UISprite[] RewardPlusQuality;
    public UISprite[] RewardPlusFace;
    public UILabel[] RewardValue;
    public GameObject[] RewardUnkown;

    /// <summary>
    /// Kept from Init so the click starts the right task.
    /// </summary>
    private int mTaskID;

    public void Start()
    {
        if (ButtonHunt != null)
        {
            UIEventListener.Get(ButtonHunt.gameObject).onClick = new UIEventListener.VoidDelegate(OnClickHunt);
        }
    }

    public void Init(MagicBeanTask huntTask)
    {
        mTaskID = huntTask.taskID;
        // The currency enum name doubles as the sprite name.
        CostResIcon.spriteName = ((ECurrencyType)huntTask.Cost.type).ToString();
        CostResLabel.text = huntTask.Cost.count.ToString();
        CostTimeLabel.text = GameWorld.GetTimeString(huntTask.taskTime);


        // Slots past the reward count stay hidden; two rewards leave slot 2 off.
        for (int k = 0; k < 3; k++)
        {
            Rewards[k].gameObject.SetActive(false);
        }

        for (int i = 0; i < huntTask.listReward.Count; i++)
        {
            Rewards[i].gameObject.SetActive(true);
            MagicBeanGiftReward reward = huntTask.listReward[i];
            // Every child is switched off first so icons from an earlier Init do not linger; the
            // branches below turn back on only what this reward needs.
            foreach (Transform iconTrans in Rewards[i])
            {
                iconTrans.gameObject.SetActive(false);
            }

            // A hidden reward shows only its unknown marker.
            if (reward.hide == true)
            {
                RewardUnkown[i].gameObject.SetActive(true);
                continue;
            }

            // A child named x, found at any depth, is turned back on for visible rewards.
            GameObject cIcon = XUtility.FindGameObjectInChildrenRecursively(Rewards[i].gameObject, "x");
            if (cIcon != null)
            {
                cIcon.SetActive(true);
            }

            NpcReward npcreward = huntTask.ConvertToNpcReward(i);
            // Each item sets a sprite and RewardValue[i]; with several items in one slot, the last
            // item's amount is the one left on the label.
            if (npcreward.mItems.Count > 0)
            {
                using (Dictionary<ClientItemTemplate, int>.Enumerator em = npcreward.mItems.GetEnumerator())
                {
                    while (em.MoveNext())
                    {
                        KeyValuePair<ClientItemTemplate, int> pair = em.Current;
                        ClientItemTemplate itemTemplate = pair.Key;
                        int itemNumber = pair.Value;
                        switch (itemTemplate.ItemType)
                        {
                            // Consumables show their icon in RewardPlusFace and switch on
                            // RewardPlusQuality.
                            case EItemType.Consumable:
                                {
                                    RewardPlusQuality[i].gameObject.SetActive(true);
                                    ConsumablesTemplate itemt = itemTemplate.ConsumablesTemplate;
                                    RewardPlusFace[i].spriteName = itemt.Icon;
                                    break;
                                }
                            case EItemType.Hero:
                                {
                                    RewardHeros[i].gameObject.SetActive(true);
                                    // Hero faces come from the HeroDic entry keyed 1 under the
                                    // item's sub type id.
                                    MonsterExtendTemplate ht = MonsterTemplate.HeroDic[(EHeroType)itemTemplate.CSubTypeID][1].ExtendTemplate;
                                    RewardHeros[i].spriteName = ht.Face;
                                    break;
                                }
                            default:
                                {
                                    RewardItems[i].gameObject.SetActive(true);
                                    RewardItems[i].spriteName = itemTemplate.SmallIcon;
                                    // Other items use their small icon from the atlas named by the
                                    // template.
                                    RewardItems[i].atlas = GameGui.GetAtlas(itemTemplate.AtlasName);
                                    break;
                                }
                        }
                        RewardValue[i].gameObject.SetActive(true);
                        RewardValue[i].text = itemNumber.ToString();
                    }
                }
            }

        }
    }

    void OnClickHunt(GameObject go)
    {
        GameApp.MagicBeanSystem.HuntMagicBean(mTaskID);
    }
}
