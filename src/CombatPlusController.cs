/*
 * Shows the consumable items available during combat and lets the player use one. Each BeforeShow
 * rebuilds the icon list from the item system by cloning a hidden template icon once per
 * consumable, and passes each clone the item and the click callback. Clicking an icon spends one
 * unit of that item, records the use in the battle settlement, notifies the combat panel and
 * closes this panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Object = UnityEngine.Object;

public class CombatPlusController : GuiController 
{
    public GameObject ObjNoTips;
    public UIGrid GridItem;
    
    public ItemIcon ItemIconModel;
    private List<ItemIcon> mIcons = new List<ItemIcon>();

    void Start()
    {
    }

    #region GuiController
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        bool hasUse = false;
        // The "hasUse" flag is consumed on read: Attribute is cleared, so a later show without it
        // passes false to InitInfo.
        if (Attribute.Contains("hasUse"))
        {
            hasUse = true;
            Attribute.Clear();
        }

        // Icons from the previous show are destroyed, so repeated opens don't stack duplicates in
        // the grid.
        foreach (ItemIcon ItemIcon in mIcons)
        {
            ItemIcon.transform.parent = null;
            Destroy(ItemIcon.gameObject);
        }

        mIcons.Clear();

        // The model stays hidden and serves only as a clone template; clones copy its parent and
        // scale.
        ItemIconModel.gameObject.SetActive(false);
        foreach (Item item in GameApp.ItemSystem.GetList(EItemType.Consumable).Values)
        {
            ItemIcon ItemIcon = Instantiate(ItemIconModel, ItemIconModel.transform.position, Quaternion.identity);
            ItemIcon.transform.parent = ItemIconModel.transform.parent;
            ItemIcon.transform.localScale = ItemIconModel.transform.localScale;
            ItemIcon.gameObject.SetActive(true);
            ItemIcon.gameObject.name += item.mTemplate.TemplateID;
            ItemIcon.InitInfo(item, hasUse, OnclickUseItem);
            mIcons.Add(ItemIcon);
        }

        GridItem.Reposition();
        // The no-items tip appears only when there are no consumables.
        ObjNoTips.SetActive(mIcons.Count == 0);
    }

    public override void PresentData(float elapsed)
    {

    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        return true;
    }
    
    #endregion
    
    #region 事件回调
    void OnclickUseItem(ItemIcon icon)
    {
        Debug.Log("OnclickUseItem:" + icon.mItem.mTemplate.ConsumablesTemplate.Name);

        // One unit is used per click; the settlement and the combat panel are updated before this
        // panel closes.
        GameApp.ItemSystem.UseItem(icon.mItem.mItemId, 1);
        GameApp.BattleSystem.Context.Settlement.UseItem(icon.mItem);
        var combatPanel = (CombatController)GameApp.GameGui.GetUI(EUiPanel.Combat);
        combatPanel.AddItem();
        
        GameApp.GameGui.CloseUI(EUiPanel.CombatPlus);
        
    }

    #endregion
}
