/*
 * Shows one summon animation entry as a hero, item or consumable sprite, chosen by item_type, with
 * the sprite name and atlas taken from the template.
 */
using UnityEngine;

public class HeroSummonAnimationIcon : MonoBehaviour
{
	public UISprite SpriteHero;
	public UISprite SpriteItem;
	public UISprite SpriteConsumable;

	public string Value;

	void Start ()
	{

	}

	public void InitInfo (SprotoType.stat.SummonAnimation template)
	{
		// Child sprites are looked up by name on every call, replacing any set in the inspector.
		// All three are then hidden, so only the chosen one shows.
		SpriteHero = this.transform.FindChild ("Hero").GetComponent<UISprite> ();
		SpriteItem = this.transform.FindChild ("Item").GetComponent<UISprite> ();
		SpriteConsumable = this.transform.FindChild ("Plus").GetComponent<UISprite> ();
		SpriteHero.gameObject.SetActive (false);
		SpriteItem.gameObject.SetActive (false);
		SpriteConsumable.gameObject.SetActive (false);

		if (template.item_type == 1) {
			SpriteHero.gameObject.SetActive (true);
			SpriteHero.spriteName = template.icon;
			SpriteHero.atlas = GameGui.GetAtlas (template.atlas_name);
		} else if (template.item_type == 2) {
			SpriteItem.gameObject.SetActive (true);
			SpriteItem.spriteName = template.icon;
			SpriteItem.atlas = GameGui.GetAtlas (template.atlas_name);
		} else if (template.item_type == 3) {
			SpriteConsumable.gameObject.SetActive (true);
			// A consumable gets a frame named after its quality, so quality 2 uses Monsterbar2;
			// its icon goes on the frame's Icon child.
			SpriteConsumable.spriteName = "Monsterbar" + template.consumable_quality;
			UISprite Icon = SpriteConsumable.transform.FindChild ("Icon").GetComponent<UISprite> ();
			Icon.spriteName = template.icon;
			Icon.atlas = GameGui.GetAtlas (template.atlas_name);
		} else {
			// Any other item_type leaves all three sprites hidden and logs an error.
			Debug.LogError ("错误的itemType:" + template.item_type);
		}
	}
}
