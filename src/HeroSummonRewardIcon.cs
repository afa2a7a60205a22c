/*
 * Draws one summon reward by its currency type: a hero face, an item with a quality frame, or a
 * small resource icon, plus the reward count. Every branch leaves exactly one of the hero sprite,
 * the item group or the plain icon visible.
 */
using UnityEngine;

public class HeroSummonRewardIcon : MonoBehaviour
{
	public UISprite SpriteIcon;
	public UISprite SpriteHero;
	public UILabel LabelNumber;
	public GameObject ItemObj;
	public UISprite SpriteItem;
	public UISprite SpriteItemBg;

	public void InitInfo (SummonAward award)
	{
		if (award.mCurrencyType == ECurrencyType.Hero) {
			ItemObj.SetActive (false);
			SpriteHero.gameObject.SetActive (true);
			SpriteIcon.gameObject.SetActive (false);
			// A hero always shows the face from the level-One template of its hero type.
			SpriteHero.spriteName = MonsterTemplate.HeroDic [award.mHeroType] [EHeroLevel.One].ExtendTemplate.Face;
		} else if (award.mCurrencyType == ECurrencyType.Item) {
			ConsumablesTemplate con = ConsumablesTemplate.GetTemplate (award.ItemTemplateID);
			ItemObj.SetActive (true);
			SpriteIcon.gameObject.SetActive (false);
			SpriteHero.gameObject.SetActive (false);
			SpriteItem.spriteName = con.Icon;
			// The frame name adds one to Quality, so Quality 0 gives Monsterbar1.
			SpriteItemBg.spriteName = "Monsterbar" + (con.Quality + 1);
		} else if (award.mCurrencyType == ECurrencyType.ItemNew) {
			// ItemNew resolves through ClientItemTemplate: a consumable gets the item frame, a
			// hero gets its face, and anything else gets its own small icon and atlas.
			ClientItemTemplate cit = ClientItemTemplate.GetTemplate (award.ItemTemplateID);
			if (cit.ItemType == EItemType.Consumable) {
				ItemObj.SetActive (true);
				SpriteIcon.gameObject.SetActive (false);
				SpriteHero.gameObject.SetActive (false);
				SpriteItem.spriteName = cit.ConsumablesTemplate.Icon;
				SpriteItemBg.spriteName = "Monsterbar" + (cit.ConsumablesTemplate.Quality + 1);
			} else if (cit.ItemType == EItemType.Hero) {
				ItemObj.SetActive (false);
				SpriteHero.gameObject.SetActive (true);
				SpriteIcon.gameObject.SetActive (false);
				SpriteHero.spriteName = MonsterTemplate.HeroDic [cit.HeroType] [EHeroLevel.One].ExtendTemplate.Face;
			} else {
				ItemObj.SetActive (false);
				SpriteIcon.gameObject.SetActive (true);
				SpriteHero.gameObject.SetActive (false);
				SpriteIcon.spriteName = cit.SmallIcon;
				SpriteIcon.atlas = cit.Atlas;
			}
		} else {
			ItemObj.SetActive (false);
			SpriteIcon.gameObject.SetActive (true);
			SpriteHero.gameObject.SetActive (false);
			ClientItemTemplate template = GameApp.ItemSystem.GetResourceTemplate (award.mCurrencyType);
			// Without a resource template, the currency name is used as the sprite name on the
			// current atlas.
			if (template == null) {
				SpriteIcon.spriteName = award.mCurrencyType.ToString ();
			} else {
				SpriteIcon.spriteName = template.SmallIcon;
				SpriteIcon.atlas = template.Atlas;
			}
		}
		LabelNumber.text = award.mNumber.ToString ();
	}
}
