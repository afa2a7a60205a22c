/*
 * A pooled alchemy list entry: a click forwards this item to clickHandler when one is set, and
 * Reset clears id and the handler so a reused instance keeps no earlier callback.
 */
using System;
using UnityEngine;

public class AlchemyItem : PooledUIItem
{
	public int id;

	public Action<AlchemyItem> clickHandler;

	public UILabel itemNameLabel;

	public UISprite itemIconSprite;

	public UILabel lockInfoLabel;

	public UISprite lootIconSprite;

	public GameObject consumableGameObject;

	public UISprite consumableFaceSprite;

	public UISprite consumableIconSprite;

	public GameObject flickerObject;

	private AlchemyMaterialItem materialTemplate;

	public UILabel countLabel;

	public GameObject choiceFlagGameObject;

	private void OnClick()
	{
		if (this.clickHandler != null)
		{
			this.clickHandler(this);
		}
	}

	public override void Reset()
	{
		this.id = 0;
		if (this.clickHandler != null)
		{
			this.clickHandler = null;
		}
	}
}
