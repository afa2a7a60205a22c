/*
 * Fills one sign-in day cell from SignInfo: the icon from the template atlas and sprite, localized
 * day and popup text, and markers for the claimed or next-claimable state. Days that cannot be
 * claimed yet are shown with greyed atlases unless AlwaysColorful is set.
 */
using UnityEngine;


public class DailyRewardInfo : MonoBehaviour 
{
	public UISprite Icon;
	public UILocalize Day;
	public GameObject Checked;
	public GameObject Next;
	public UILocalize LocalizeInfo;
	public IconState State;
	public UISprite IconBG;

	public void UpdateShowInfo(SignInfo info)
	{
		// ImageAtlas is stored as text and parsed to an atlas index; int.Parse throws if it is not
		// numeric.
		Icon.atlas=GameGui.GetAtlas(int.Parse(info.Template.ImageAtlas));
		Icon.spriteName= info.Template.Image;
		Day.SetKey(info.DayInfoKey,info.DayInfoNumber);
		LocalizeInfo.SetKey(info.PopInfoKey,info.PopInfoNumber);

		switch(info.State)
		{
		case IconState.Geted:
			Checked.SetActive(true);
			Next.SetActive(false);
			break;
		case IconState.GetAble:
			Checked.SetActive(false);
			Next.SetActive(true);
			break;
		case IconState.UnGetAble:
			Checked.SetActive(false);
			Next.SetActive(false);
			// Zero means grey out both the icon and its background; any other value keeps them in
			// colour.
			if(info.AlwaysColorful==0)
			{
				Icon.atlas=GameGui.AtlasToGray(Icon.atlas);
				IconBG.atlas=GameGui.AtlasToGray(IconBG.atlas);
			}
			break;
		}
	}
}
