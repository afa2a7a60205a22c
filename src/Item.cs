/*
 * A stack of one item template with a count, built from a server item, an id, or a template.
 * LoadItemByString parses configuration strings into such stacks and keeps only ids that resolve
 * to a template.
 */
using SprotoType;
using System;
using System.Collections.Generic;
public class Item
{
    public int mCount;

    public int mItemId;

    public ClientItemTemplate mTemplate;

    public Item()
    {
    }

    public Item(common.Item item)
    {
        this.mItemId = (int)item.id;
        this.mCount = (int)item.count;
        this.mTemplate = ClientItemTemplate.GetTemplate(this.mItemId);
    }

    public Item(int itemId, int count)
    {
        this.mItemId = itemId;
        this.mCount = count;
        this.mTemplate = ClientItemTemplate.GetTemplate(this.mItemId);
    }

    public Item(ClientItemTemplate template, int count)
    {
        this.mItemId = template.TemplateID;
        this.mCount = count;
        this.mTemplate = template;
    }

    public static int GetTemplateIdByItemId(int itemid)
    {
        // Throws when the id has no template.
        return ClientItemTemplate.GetTemplate(itemid).CSubTypeID;
    }

    /// <summary>
    /// Format is "id,count" pairs separated by ';'. Example: "1001,2;1002,5;" gives two items if
    /// both ids have templates; the empty piece after the trailing ';' is skipped. A non-numeric
    /// field or a piece without a comma throws.
    /// </summary>
    public static List<Item> LoadItemByString(string itemStr)
    {
        List<Item> list = new List<Item>();
        if (string.IsNullOrEmpty(itemStr))
        {
            return list;
        }
        string[] pieces = itemStr.Split(new char[]
        {
            ';'
        });
        for (int i = 0; i < pieces.Length; i++)
        {
            string piece = pieces[i];
            if (piece.Length > 0)
            {
                string[] idAndCount = piece.Split(new char[]
                {
                    ','
                });
                int itemid = int.Parse(idAndCount[0]);
                int count = int.Parse(idAndCount[1]);
                Item item = new Item(itemid, count);
                // Unknown ids are dropped silently.
                if (item.mTemplate != null)
                {
                    list.Add(item);
                }
            }
        }
        return list;
    }
}
