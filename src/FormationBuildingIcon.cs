/*
 * Fills one formation building button with a sprite, a localized name, the count of building ids
 * and the level. A staircase uses fixed values and hides its level; every other type takes its
 * sprite and name from the BuildTemplate and FacilityTemplate of that type.
 */
using UnityEngine;

public class FormationBuildingIcon : MonoBehaviour 
{
	public UIButton ButtonBuilding;
	public UISprite SpriteIcon;
	public UILocalize LocalizeName;
	public UILabel LabelNumber;
	public UILabel LabelLevel;


	public void Init(BuildingClass buildingClass)
	{
		LabelNumber.text=buildingClass.bids.Count.ToString();
		LabelLevel.text=buildingClass.level.ToString();
		// Staircases have no template lookup, so their name key and sprite are fixed.
		if(buildingClass.type==EBuildingType.Staircase)
		{
			SpriteIcon.spriteName="Staircase";
			LocalizeName.SetKey("Staircase");
			LabelLevel.gameObject.SetActive(false);
		}
		else
		{
			// The BuildDic indexer throws KeyNotFoundException for a type that is missing from it.
			BuildTemplate template=BuildTemplate.BuildDic[buildingClass.type];
			FacilityTemplate facility=FacilityTemplate.GetTemplate(template.Building);
			SpriteIcon.spriteName = facility.Face;
			// The second entry of Names is the one used as the localization key.
			LocalizeName.SetKey(facility.Names[1]);
			LabelLevel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Updates only the count shown, leaving the icon, name and level unchanged.
	/// </summary>
	public void SetCount(int count)
	{
		LabelNumber.text=count.ToString();
	}

}
