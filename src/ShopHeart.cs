/*
 * Builds the heart shop list. Start clones the hidden model icon once for each ShopTemplate under
 * EShopType.Heart, parents the clones beside it, repositions the UITable and refreshes the icons.
 * UpdateInfo forwards to every icon, and OnEnable repeats it whenever the panel is shown again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopHeart : MonoBehaviour
{
	public UITable TableIcon;
	public ShopHeartIcon IconModel;

    List<ShopHeartIcon> mIconList = new List<ShopHeartIcon>();
	
	void Start ()
	{
		IconModel.gameObject.SetActive (false);

        foreach (ShopTemplate item in ShopTemplate.ShopDic[EShopType.Heart])
		{
			ShopHeartIcon icon = GameObject.Instantiate (IconModel, IconModel.transform.position, Quaternion.identity) as ShopHeartIcon;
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
	/// On first activation OnEnable runs before Start fills mIconList, so this refresh only has an
	/// effect on later activations.
	/// </summary>
	void OnEnable ()
	{
        Debug.Log("OnEnable Heart");
		UpdateInfo ();
	}
	
	public void UpdateInfo ()
	{
		foreach (ShopHeartIcon icon in mIconList)
		{
			icon.UpdateInfo ();
		}
    }

    void OnlickIcon(ShopHeartIcon icon)
    {
        ShopTemplate template = icon.mShopTemplate;
        GameApp.ShopSystem.BuyPruduct(template);
    }
}
