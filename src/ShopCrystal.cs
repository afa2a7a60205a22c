/*
 * Builds the crystal top-up list from PayTemplate.PayCrystalList. ShowPayIcons, run once from
 * Start, clones the hidden model icon for each PayTemplate and names each clone with its Order. It
 * then repositions the UITable and refreshes every icon. UpdateIcons is public and can be called
 * again to re-evaluate the gift badges.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopCrystal : MonoBehaviour
{
	public UITable TableIcon;
	public ShopCrystalIcon IconModel;

    List<ShopCrystalIcon> mIcons = new List<ShopCrystalIcon>();

	void Start ()
	{
        ShowPayIcons();
	}

    public void UpdateIcons()
    {
        foreach (ShopCrystalIcon icon in mIcons)
        {
            icon.UpdateInfo();
        }
    }

    private void ShowPayIcons()
    {
        IconModel.gameObject.SetActive(false);

        // Icons appear in the enumeration order of the collection's Values.
        foreach (PayTemplate item in PayTemplate.PayCrystalList.Values)
        {
            Debug.Log(item.Name + " - " + item.Price + " - " + item.ProductId);
            ShopCrystalIcon icon = GameObject.Instantiate(IconModel, IconModel.transform.position, Quaternion.identity) as ShopCrystalIcon;
            icon.transform.parent = IconModel.transform.parent;
            icon.transform.localScale = IconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.gameObject.name += item.Order;
            icon.InitInfo(item);
            mIcons.Add(icon);
        }

        TableIcon.Reposition();

        UpdateIcons();
    }
}
