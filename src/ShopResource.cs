/*
 * Builds the resource shop from the ShopTemplate entries of EShopType.Resource, cloning the hidden
 * model once for each entry. Each icon may switch itself off during its own UpdateInfo. UpdateInfo
 * here therefore refreshes all icons and then repositions the table. Start and every OnEnable run
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopResource : MonoBehaviour
{
    public UITable TableIcon;
    public ShopResourceIcon IconModel;

    List<ShopResourceIcon> mIconList = new List<ShopResourceIcon>();

    void Start()
    {
        IconModel.gameObject.SetActive(false);

        foreach (ShopTemplate item in ShopTemplate.ShopDic[EShopType.Resource])
        {
            ShopResourceIcon icon = GameObject.Instantiate(IconModel, IconModel.transform.position, Quaternion.identity) as ShopResourceIcon;
            icon.gameObject.transform.parent = IconModel.gameObject.transform.parent;
            icon.transform.localScale = IconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.gameObject.name += item.TemplateID;
            icon.InitIcon(item);
            mIconList.Add(icon);
        }

        UpdateInfo();

        TableIcon.Reposition();
    }

    void OnEnable()
    {
        UpdateInfo();

        Debug.Log("OnEnable");
    }

    public void UpdateInfo()
    {
        // An inactive icon stays in the list and is still refreshed, so it reappears once the
        // player again falls short of the resource.
        foreach (ShopResourceIcon icon in mIconList)
        {
            icon.UpdateInfo();
        }

        // The table is re-laid after icons have switched themselves on or off.
        TableIcon.Reposition();
    }

    void OnlickIcon(ShopResourceIcon icon)
    {
        ShopTemplate template = icon.mShopTemplate;
        GameApp.ShopSystem.BuyPruduct(template);
    }
}
