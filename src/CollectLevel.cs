/*
 * Holds a template id, three star thresholds, a reward list and three received flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectLevel
{
    public int TemplateId;
    public int[] NeedStar = new int[3];
    public List<NpcReward> Reward = new List<NpcReward>();
    public bool[] IsReceive = new bool[3];
}
