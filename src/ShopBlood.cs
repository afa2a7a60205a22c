/*
 * Builds the blood shop list. Start hides the template icon and clones it once for each
 * ShopTemplate under EShopType.Blood. Each clone is placed beside the model and the UITable lays
 * them out. UpdateInfo passes the refresh on to every icon, and OnEnable runs it again each time
 * the panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopBlood : MonoBehaviour
{
	public UITable TableIcon;
	public ShopBloodIcon IconModel;
	
	List<ShopBloodIcon> mIconList = new List<ShopBloodIcon> ();
	
	void Start ()
	{
		IconModel.gameObject.SetActive (false);
		
		foreach (var item in ShopTemplate.ShopDic[EShopType.Blood])
		{
			ShopBloodIcon icon = GameObject.Instantiate (IconModel, IconModel.transform.position, Quaternion.identity) as ShopBloodIcon;
			icon.gameObject.transform.parent = IconModel.gameObject.transform.parent;
			icon.transform.localScale = IconModel.transform.localScale;
			icon.gameObject.SetActive (true);
			icon.gameObject.name += item.TemplateID;
			icon.InitIcon (item);
			mIconList.Add (icon);
		}
		
		TableIcon.Reposition ();
		
		UpdateInfo ();
	}
	
	/// <summary>
	/// On the first activation Unity calls OnEnable before Start, so the list is still empty and
	/// nothing happens; Start does the first refresh.
	/// </summary>
	void OnEnable ()
	{
		UpdateInfo ();
	}
	
	public void UpdateInfo ()
	{
		foreach (ShopBloodIcon icon in mIconList)
		{
			icon.UpdateInfo ();
		}
	}
	
	void OnlickIcon (ShopBloodIcon icon)
	{
		ShopTemplate template = icon.mShopTemplate;
		GameApp.ShopSystem.BuyPruduct (template);
	}	
}
