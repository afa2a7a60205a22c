/*
 * Fills a reward cell with an icon and a count. A type above 10000, or any type when idWasItemId
 * is set, is treated as an item template id. Any other type is cast to ECurrencyType, and its name
 * becomes the sprite name.
 */
using UnityEngine;

public class GuildRewardResource : MonoBehaviour
{
    public UISprite ResourceIcon;
    public UILabel Num;
	// Use this for initialization
	void Start ()
    {
	
	}

	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Init(LordWarReward lwr, bool idWasItemId = false)
    {
        if (idWasItemId || lwr.Type > 10000)
        {
            // it's a item
            ClientItemTemplate ct = ClientItemTemplate.GetTemplate(lwr.Type);
            ResourceIcon.spriteName = ct.SmallIcon;
            ResourceIcon.atlas = ct.Atlas;
            Num.text = lwr.Num.ToString();
        }
        else
        {
            ResourceIcon.spriteName = ((ECurrencyType)lwr.Type).ToString();
            Num.text = lwr.Num.ToString();
        }
    }
}
