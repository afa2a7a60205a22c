/*
 * Fills the magic bean harvest panel with the rewards of the task in progress, and sends a collect
 * request when the harvest button is pressed. BeforeShow fetches the task, and Init lays out up to
 * three reward slots. Each slot shows a hero face, a consumable face or an item icon, plus a
 * count.
 */
using UnityEngine;

public class MagicBeanHarvestController : GuiController
{
    public UIButton HarvestButton;
    public UIGrid Grid;
    public Transform[] Rewards;
    public UISprite[] RewardHeros;
    public UISprite[] RewardItems;
    public UISprite[] RewardPlusQuality;
    public UISprite[] RewardPlusFace;
    public UILabel[] RewardValue;

    private int mTaskID;

    void Start()
    {
        UIEventListener.Get(this.HarvestButton.gameObject).onClick = OnclickHarvest;
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(this.gameObject);
        Init(GameApp.MagicBeanSystem.GetDoingTask());
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(this.gameObject);
    }

    void Init(MagicBeanTask huntTask)
    {
        // A null task leaves the panel as it was.
        if (huntTask == null)
        {
            return;
        }

        mTaskID = huntTask.taskID;

        // All three slots are hidden first, then one is shown per reward; Rewards and the sprite
        // arrays need at least listReward.Count entries.
        for (int i = 0; i < 3; i++)
        {
            Rewards[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < huntTask.listReward.Count; i++)
        {
            Rewards[i].gameObject.SetActive(true);
            MagicBeanGiftReward gift = huntTask.listReward[i];

            // Within a slot, every child except one named x is hidden before the matching sprite
            // is shown again.
            foreach (Transform child in Rewards[i].transform)
            {
                if(child.gameObject.name!="x")
                    child.gameObject.SetActive(false);
            }

            NpcReward reward = huntTask.ConvertToNpcReward(i);
            // If a slot's reward converts to several items, each pass writes the same sprites and
            // count, so the last item is what shows.
            if (reward.mItems.Count > 0)
            {
                foreach (var kv in reward.mItems)
                {
                    ClientItemTemplate clientItemTemplate = kv.Key;
                    int count = kv.Value;

                    switch (clientItemTemplate.ItemType)
                    {
                        case EItemType.Consumable:
                            RewardPlusQuality[i].gameObject.SetActive(true);
                            ConsumablesTemplate consumablesTemplate = clientItemTemplate.ConsumablesTemplate;
                            RewardPlusFace[i].spriteName = consumablesTemplate.Icon;
                            break;
                        case EItemType.Hero:
                            RewardHeros[i].gameObject.SetActive(true);
                            // The hero face comes from the entry at key 1 of the hero's dictionary
                            // for its sub type.
                            MonsterExtendTemplate monsterExtend = MonsterTemplate.HeroDic[(EHeroType)clientItemTemplate.CSubTypeID][1].ExtendTemplate;
                            RewardHeros[i].spriteName = monsterExtend.Face;
                            break;
                        default:
                            RewardItems[i].gameObject.SetActive(true);
                            RewardItems[i].spriteName = clientItemTemplate.SmallIcon;
                            RewardItems[i].atlas = GameGui.GetAtlas(clientItemTemplate.AtlasName);
                            break;
                    }

                    RewardValue[i].gameObject.SetActive(true);
                    RewardValue[i].text = count.ToString();
                }
            }
        }
    }

    private void OnclickHarvest(GameObject go)
    {
        GameApp.MagicBeanSystem.CollectMagicBeanTask();
    }
}
