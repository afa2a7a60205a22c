/*
 * Client inventory of the player. Items are bucketed by item type, then keyed by the template's
 * CSubTypeID, and repeated adds of the same subtype merge into one stack. The currencies listed in
 * IsSavedOnItemsResoures are kept on PlayerTown; every other resource currency is held as items
 * here. Read, add, delete and sufficiency checks route each call to the right store by that split.
 * UseItem deducts locally, then reports the use to the server with a resource checksum.
 */
using SprotoType;
using System.Collections.Generic;
public class ItemSystem : KernelSystem
{
    /// <summary>
    /// Outer key is the item type; inner key is CSubTypeID, as assigned by AddItem.
    /// </summary>
    public Dictionary<EItemType, Dictionary<int, Item>> mItems = new Dictionary<EItemType, Dictionary<int, Item>>();
    public bool Init()
    {
        return true;
    }
    public void Update(float elapsed)
    {
    }
    public void Quit()
    {
    }
    /// <summary>
    /// Creates an empty bucket on first access, so callers always receive a live dictionary that
    /// they can modify.
    /// </summary>
    public Dictionary<int, Item> GetList(EItemType type)
    {
        if (!this.mItems.ContainsKey(type))
        {
            this.mItems.Add(type, new Dictionary<int, Item>());
        }
        return this.mItems[type];
    }
    /// <summary>
    /// Linear search over every bucket, matching the template id rather than the inner key. Returns
    /// the first match, or null.
    /// </summary>
    public Item GetItem(int itemTemplateId)
    {
        foreach (Dictionary<int, Item> bucket in this.mItems.Values)
        {
            foreach (Item item in bucket.Values)
            {
                if (item.mItemId == itemTemplateId)
                {
                    return item;
                }
            }
        }
        return null;
    }
    public int GetItemCount(int itemTemplateId)
    {
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(itemTemplateId);
        // Resource items are counted through GetResource, so town-held currencies are reported
        // correctly.
        if (template.ItemType == EItemType.Resource)
        {
            return this.GetResource((ECurrencyType)template.CSubTypeID);
        }

        Item item = this.GetItem(itemTemplateId);
        if (item != null)
        {
            return item.mCount;
        }

        return 0;
    }
    public int GetResource(ECurrencyType type)
    {
        // Currencies not kept on the town are looked up in the Resource bucket by subtype; a
        // missing bucket or entry gives 0.
        if (this.IsSavedOnItemsResoures(type))
        {
            Dictionary<int, Item> dictionary;

            if (this.mItems.TryGetValue(EItemType.Resource, out dictionary))
            {
                foreach (Item current in dictionary.Values)
                {
                    if (current.mTemplate.CSubTypeID == (int)type)
                    {
                        return current.mCount;
                    }
                }
            }
        }
        else
        {
            return GameApp.GameWorld.PlayerTown.GetResourcesNumber(type);
        }
        return 0;
    }
    /// <summary>
    /// Returns null when either the Resource bucket or that currency's entry is missing from the
    /// template table.
    /// </summary>
    public ClientItemTemplate GetResourceTemplate(ECurrencyType type)
    {
        if (!ClientItemTemplate.ItemsDic.ContainsKey(EItemType.Resource))
        {
            return null;
        }
        if (!ClientItemTemplate.ItemsDic[EItemType.Resource].ContainsKey((int)type))
        {
            return null;
        }
        return ClientItemTemplate.ItemsDic[EItemType.Resource][(int)type];
    }
    public ClientItemTemplate GetItemTemplate(EItemType itemType, int subType)
    {
        if (!ClientItemTemplate.ItemsDic.ContainsKey(itemType))
        {
            return null;
        }
        if (!ClientItemTemplate.ItemsDic[itemType].ContainsKey(subType))
        {
            return null;
        }
        return ClientItemTemplate.ItemsDic[itemType][subType];
    }
    public MonsterTemplate GetHeroTemplateId(int itemId, int level = 1)
    {
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(itemId);
        // Non-hero items and unknown hero types return null. The level must exist in the hero's
        // table, or the lookup throws.
        if (template.ItemType == EItemType.Hero && MonsterTemplate.HeroDic.ContainsKey(template.HeroType))
        {
            return MonsterTemplate.HeroDic[template.HeroType][level];
        }
        return null;
    }
    public ECurrencyType GetCurrencyType(int itemId)
    {
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(itemId);
        if (template.ItemType == EItemType.Resource)
        {
            return (ECurrencyType)template.CSubTypeID;
        }
        // Non-resource items map to Invalid.
        return ECurrencyType.Invalid;
    }
    public ECurrencyType GetCurrencyType(ClientItemTemplate template)
    {
        // Casts without checking that the template is a resource.
        return (ECurrencyType)template.CSubTypeID;
    }
    /// <summary>
    /// Returns false for the 16 currencies listed, which live on PlayerTown, and true for every
    /// other currency, which is stored in mItems.
    /// </summary>
    public bool IsSavedOnItemsResoures(ECurrencyType type)
    {
        return type == ECurrencyType.Crystal 
            || type == ECurrencyType.Gold 
            || type == ECurrencyType.Meat 
            || type == ECurrencyType.Point 
            || type == ECurrencyType.Blood1 
            || type == ECurrencyType.Blood2 
            || type == ECurrencyType.Blood3
            || type == ECurrencyType.Blood4 
            || type == ECurrencyType.Spirit 
            || type == ECurrencyType.Heart 
            || type == ECurrencyType.HeroPiece 
            || type == ECurrencyType.SpeederBuilding1 
            || type == ECurrencyType.SpeederBuilding2 
            || type == ECurrencyType.SpeederBuilding3 
            || type == ECurrencyType.Activity_Point 
            || type == ECurrencyType.VIP_Times ? false : true;
    }
    public void LoadItems(Dictionary<long, common.Item> items)
    {
        // The inventory is rebuilt from scratch; a null map leaves it empty. Currencies held by
        // the town are forwarded through AddItem, not cleared here.
        this.mItems.Clear();
        if (items != null)
        {
            foreach (common.Item current in items.Values)
            {
                Item item = new Item(current);
                this.AddItem(item, false);
            }
        }
        UnityEngine.Debug.Log("白铁锭:" + GameApp.GameWorld.PlayerTown.WhiteIronIngot);
    }
    public void AddItem(Item item, bool needTips = false)
    {
        // Items without a template are logged and ignored.
        if (item.mTemplate == null)
        {
            UnityEngine.Debug.Log("ItemId:" + item.mItemId + " is null !");
            return;
        }
        switch (item.mTemplate.ItemType)
        {
            case EItemType.Resource:
                {
                    ECurrencyType type = (ECurrencyType)item.mTemplate.CSubTypeID;
                    if (this.IsSavedOnItemsResoures(type))
                    {
                        if (!this.mItems.ContainsKey(item.mTemplate.ItemType))
                        {
                            this.mItems.Add(item.mTemplate.ItemType, new Dictionary<int, Item>());
                        }
                        if (!this.mItems[item.mTemplate.ItemType].ContainsKey(item.mTemplate.CSubTypeID))
                        {
                            // The first stack of a subtype is stored by reference, and later adds
                            // only increase its count.
                            this.mItems[item.mTemplate.ItemType].Add(item.mTemplate.CSubTypeID, item);
                        }
                        else
                        {
                            this.mItems[item.mTemplate.ItemType][item.mTemplate.CSubTypeID].mCount += item.mCount;
                        }
                        if (needTips)
                        {
                            GameApp.GameGui.AddTips(ETipsType.GetRewards, item.mTemplate.SmallIcon, item.mCount.ToString(), item.mTemplate.AtlasName);
                        }
                    }
                    else
                    {
                        // Town-held currencies are forwarded to PlayerTown, which handles the tips
                        // itself.
                        GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)item.mTemplate.CSubTypeID, item.mCount, needTips, "unknow");
                    }
                    break;
                }
            case EItemType.Hero:
                // Hero and building items grant the level 1 template of their subtype.
                GameApp.GameWorld.PlayerTown.AddHero(MonsterTemplate.HeroDic[(EHeroType)item.mTemplate.CSubTypeID][1]);
                break;
            case EItemType.Building:
                GameApp.GameWorld.PlayerTown.AddBuilding(FacilityTemplate.BuildingDic[(EBuildingType)item.mTemplate.CSubTypeID][1]);
                break;
            case EItemType.Consumable:
            case EItemType.Goods:
            case EItemType.Ornament:
                if (!this.mItems.ContainsKey(item.mTemplate.ItemType))
                {
                    this.mItems.Add(item.mTemplate.ItemType, new Dictionary<int, Item>());
                }
                if (!this.mItems[item.mTemplate.ItemType].ContainsKey(item.mTemplate.CSubTypeID))
                {
                    this.mItems[item.mTemplate.ItemType].Add(item.mTemplate.CSubTypeID, item);
                }
                else
                {
                    this.mItems[item.mTemplate.ItemType][item.mTemplate.CSubTypeID].mCount += item.mCount;
                }
                // Only consumables show a reward tip; goods and ornaments are merged silently.
                // Item types without a case are ignored.
                if (needTips && item.mTemplate.ItemType == EItemType.Consumable)
                {
                    GameApp.GameGui.AddTips(ETipsType.GetRewards, ECurrencyType.Item.ToString(), item.mCount.ToString());
                }
                break;
        }
    }
    public void AddItem(int itemsId, int count, bool needTips = false)
    {
        Item item = new Item(itemsId, count);
        this.AddItem(item, needTips);
        // Ornament state is refreshed after any ornament is added.
        if (item.mTemplate.ItemType == EItemType.Ornament)
        {
            GameApp.OrnamentSystem.UpdateOrnament();
        }
    }
    /// <summary>
    /// Does nothing when the type or subtype has no template. Note that count defaults to 0.
    /// </summary>
    public void AddItem(EItemType type, int subtype, int count = 0)
    {
        if (ClientItemTemplate.ItemsDic.ContainsKey(type) && ClientItemTemplate.ItemsDic[type].ContainsKey(subtype))
        {
            this.AddItem(ClientItemTemplate.ItemsDic[type][subtype].TemplateID, count, false);
        }
    }
    public void AddItems(Dictionary<ClientItemTemplate, int> items)
    {
        foreach (ClientItemTemplate itemTemplate in items.Keys)
        {
            int count = items[itemTemplate];
            // A template with CSubTypeID 5 is granted through AddHeart, whatever its item type;
            // everything else is added with tips.
            if (itemTemplate.CSubTypeID == 5)
            {
                GameApp.GameWorld.PlayerTown.AddHeart(count, true, true);
            }
            else
            {
                this.AddItem(itemTemplate.TemplateID, count, true);
            }
        }
    }
    public void AddResource(ECurrencyType type, int count)
    {
        // Throws when the currency has no resource template.
        Item item = new Item(ClientItemTemplate.ItemsDic[EItemType.Resource][(int)type], count);
        this.AddItem(item, true);
    }
    /// <summary>
    /// Sends the server request only after the local deduction succeeds. The checksum is taken
    /// after the deduction, and false means nothing was sent.
    /// </summary>
    public bool UseItem(int itemTemplateId, int count = 1)
    {
        if (this.DeleteItem(itemTemplateId, count))
        {
            SprotoType.UseItem.request requestObj = new SprotoType.UseItem.request();
            requestObj.items = new List<common.Item>();
            common.Item item = new common.Item();
            item.id = itemTemplateId;
            item.count = count;
            requestObj.items.Add(item);
            requestObj.checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum();
            GameApp.SendToServer(requestObj, Protocol.UseItem.Tag);

            return true;
        }
        return false;
    }
    public bool DeleteItem(int itemTemplateId, int count)
    {
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(itemTemplateId);
        if (template == null)
        {
            return false;
        }
        // Searches only the bucket of the template's own item type, creating it if it is absent.
        Dictionary<int, Item> list = this.GetList(template.ItemType);
        Item item = null;
        int key = -1;
        foreach (KeyValuePair<int, Item> current in list)
        {
            if (current.Value.mItemId == itemTemplateId)
            {
                item = current.Value;
                key = current.Key;
                break;
            }
        }
        if (item == null)
        {
            // An item not found in its bucket is deducted from PlayerTown when it is a resource,
            // and the town's result is returned; otherwise false.
            if (template.ItemType == EItemType.Resource)
            {
                ECurrencyType type = this.GetCurrencyType(template);
                return GameApp.GameWorld.PlayerTown.ReductResources(type, count, "unknow", 1);
            }
            return false;
        }
        else
        {
            // Example with 5 held: deleting 6 fails and changes nothing, deleting 5 removes the
            // entry, and deleting 3 leaves 2.
            if (item.mCount < count)
            {
                return false;
            }
            if (item.mCount == count)
            {
                if (key != -1)
                {
                    list.Remove(key);
                }
            }
            else
            {
                item.mCount -= count;
            }
            return true;
        }
    }
    public bool DeleteResource(ECurrencyType type, int count)
    {
        return this.DeleteItem(ClientItemTemplate.ItemsDic[EItemType.Resource][(int)type].TemplateID, count);
    }
    /// <summary>
    /// Results are ignored, so earlier deletions stay applied even if a later one fails.
    /// </summary>
    public void DeleteItems(List<Item> items)
    {
        foreach (Item current in items)
        {
            this.DeleteItem(current.mItemId, current.mCount);
        }
    }
    public bool HasOrnamentByItemId(int itemId)
    {
        if (!this.mItems.ContainsKey(EItemType.Ornament))
        {
            return false;
        }
        foreach (Item current in this.mItems[EItemType.Ornament].Values)
        {
            if (current.mItemId == itemId)
            {
                return true;
            }
        }
        return false;
    }
    public bool HasOrnamentByOrnamentId(int ornamentId)
    {
        // Compares ornamentId with the inner key, which is the template's CSubTypeID.
        return this.mItems.ContainsKey(EItemType.Ornament) && this.mItems[EItemType.Ornament].ContainsKey(ornamentId);
    }
    public bool IsEnoughItemToCost(int itemTemplateId, int cost)
    {
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(itemTemplateId);

        if (template == null)
        {
            UnityEngine.Debug.Log("Template is null ：" + itemTemplateId);
            return false;
        }
        Dictionary<int, Item> list = this.GetList(template.ItemType);
        foreach (KeyValuePair<int, Item> current in list)
        {
            if (current.Value.mItemId == itemTemplateId)
            {
                return current.Value.mCount >= cost;
            }
        }
        // Items missing from their bucket pass only as resources with enough town currency.
        return template.ItemType == EItemType.Resource && GameApp.GameWorld.PlayerTown.IsEnoughCurrency(this.GetCurrencyType(template), cost);
    }
    /// <summary>
    /// All entries must pass; an empty list returns true.
    /// </summary>
    public bool IsEnoughItems(List<Item> items)
    {
        foreach (Item current in items)
        {
            if (!this.IsEnoughItemToCost(current.mItemId, current.mCount))
            {
                return false;
            }
        }
        return true;
    }
    public ECurrencyType GetItemCostCurrencyType(int itemTemplateId)
    {
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(itemTemplateId);
        // Returns Invalid for unknown ids and non-resources.
        return (template != null && template.ItemType == EItemType.Resource) ? ((ECurrencyType)template.CSubTypeID) : ECurrencyType.Invalid;
    }
}
