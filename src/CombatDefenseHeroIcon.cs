/*
 * Shows a defending hero's face by setting one sprite name.
 */
using UnityEngine;

public class CombatDefenseHeroIcon : MonoBehaviour
{
	public UISprite SpriteHeroIcon;

	public void SetIcon(string face)
	{
		SpriteHeroIcon.spriteName = face;
	}
}
