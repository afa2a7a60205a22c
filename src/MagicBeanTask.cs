/*
 * A magic bean task with its rewards and cost. Each reward is converted to an NpcReward and
 * granted through the item system.
 */
using System.Collections.Generic;
public class MagicBeanTask
{
    public int taskID;
    public int taskTime;
    public List<MagicBeanGiftReward> listReward = new List<MagicBeanGiftReward>();
    public MagicBeanGiftReward Cost = new MagicBeanGiftReward();
    public NpcReward ConvertToNpcReward(int index)
    {
        MagicBeanGiftReward magicBeanGiftReward = this.listReward[index];
        NpcReward npcReward = new NpcReward();
        // Types above 10000 are treated as item ids; smaller values are treated as currency types.
        if (magicBeanGiftReward.type > 10000)
        {
            npcReward.AddItemNew(magicBeanGiftReward.type, magicBeanGiftReward.count);
        }
        else
        {
            npcReward.AddReward((ECurrencyType)magicBeanGiftReward.type, magicBeanGiftReward.count);
        }
        return npcReward.ExchangeNewItem();
    }
    public void AddRewardsToItemSystem()
    {
        for (int i = 0; i < this.listReward.Count; i++)
        {
            // Each reward is granted separately, with reward tips shown by AddItems.
            NpcReward npcReward = this.ConvertToNpcReward(i);
            GameApp.ItemSystem.AddItems(npcReward.mItems);
        }
    }
}
