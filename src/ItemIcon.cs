/*
 * One consumable in an item list. InitInfo fills the name, description, icon, count, font colours
 * and background, and shows or hides the use button; pressing use passes this icon to the supplied
 * callback.
 */
using UnityEngine;

public class ItemIcon : MonoBehaviour
{
    public UILocalize LocalizeName;

    public UISprite SpriteBG;

    public UISprite SpriteFace;

    public UILabel LabelNumber;

    public UILocalize LocalizeInfo;

    public UIButton ButtonUse;

    public Item mItem;

    System.Action<ItemIcon> mActionUse;

    void Start()
    {
        if (ButtonUse != null)
        {
            ButtonUse.onClick.Add(new EventDelegate(OnclickUse));
        }
    }

    public void InitInfo(Item item, bool isUse, System.Action<ItemIcon> action)
    {
        mItem = item;
        mActionUse = action;
        int value = 0;
        ConsumablesTemplate template = mItem.mTemplate.ConsumablesTemplate;
        // A numeric NameSuffix such as "3" is inserted as-is; any other suffix is first looked up
        // as a localization key.
        if (int.TryParse(template.NameSuffix, out value))
        {
            LocalizeName.SetKey(template.Name, new object[] { template.NameSuffix });
        }
        else
        {
            LocalizeName.SetKey(template.Name, new object[] { Localization.Get(template.NameSuffix) });
        }
        ButtonUse.gameObject.SetActive(isUse);
        LocalizeInfo.SetKey(template.Info, template.InfoParam);
        SpriteFace.spriteName = template.Icon;
        LabelNumber.text = mItem.mCount.ToString();
        // The name label takes its text and outline colours from the consumable template.
        LocalizeName.GetComponent<UILabel>().color = template.ColorFont;
        LocalizeName.GetComponent<UILabel>().effectColor = template.ColorOutline;

        SpriteBG.spriteName = template.BGName;
    }
    void OnclickUse()
    {
        Debug.Log("OnclickUse");

        // Without a callback, pressing use only logs.
        if (mActionUse != null)
        {
            mActionUse(this);
        }
    }
}
