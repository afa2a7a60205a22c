/*
 * Shows one alchemy ingredient as a pooled UI row. Init fills the icon, the name and an
 * owned/required label from an item template and a cost. Update polls the item system every frame
 * to refresh that label, and Reset clears the cached state. Consumable items show a background and
 * face sprite pair from their consumable template instead of the plain item icon.
 */
using UnityEngine;

public class AlchemyMaterialItem : PooledUIItem {

	private ClientItemTemplate m_cfg;

	/// <summary>
	/// Owned count captured in Init. Update compares the live count against this value and rewrites
	/// the label while they differ.
	/// </summary>
	private int m_materialExistedCount = 0;

	private int m_costCount = 0;
	
	public UISprite itemIconSprite;
	
	public UILabel nameLabel;
	
	public UILabel valueLabel;
	
	public GameObject consumable;
	
	public UISprite consumableFaceSprite;
	
	public UISprite consumableIconSprite;
	
	public void Init(ClientItemTemplate cfg, int num)
	{
		m_cfg = cfg;
		m_materialExistedCount = GameApp.ItemSystem.GetItemCount(cfg.TemplateID);
		m_costCount = num;
		
		// Consumables switch the consumable group on and the plain icon off; every other item type
		// does the reverse.
		bool consumableChest = m_cfg.ItemType == EItemType.Consumable;
		
		if (null != consumable)
		{
			consumable.SetActive(consumableChest);
		}
		if (null != itemIconSprite)
		{
			itemIconSprite.cachedGameObject.SetActive(!consumableChest);
		}
		
		if (consumableChest)
		{
			ConsumablesTemplate tmp = ConsumablesTemplate.GetTemplate(m_cfg.CSubTypeID);
			
			if (tmp == null)
			{
				Debug.LogError("Can NOT get consumable config from id: " + m_cfg.CSubTypeID);
			}
			
			consumable.GetComponent<UISprite>().spriteName = tmp.BGName;
			
			GuiController.SetUISpriteName(GameGui.GetAtlas("NGUI2"), consumableFaceSprite, tmp.Icon);
		}
		else
		{
			GuiController.SetUISpriteName(m_cfg.Atlas, itemIconSprite, m_cfg.SmallIcon);
		}
		
		GuiController.SetUILabelContent(nameLabel, Localization.Get(cfg.ItemName));
		// Example: 3 owned with a cost of 5 shows "3/5".
		GuiController.SetUILabelContent(valueLabel, string.Format("{0}/{1}",m_materialExistedCount,num));
	}
	
	public void Update()
	{
		//每帧刷新数据(不需要优化，不频繁点开炼金界面)
		int existedNum = GameApp.ItemSystem.GetItemCount(m_cfg.TemplateID);
		
		if (m_materialExistedCount != existedNum)
		{
			GuiController.SetUILabelContent(valueLabel, string.Format("{0}/{1}",existedNum,m_costCount));
		}
	}
	
	public override void Reset()
	{
		m_cfg = null;
		m_materialExistedCount = 0;
		m_costCount = 0;
	}
}
