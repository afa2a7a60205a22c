/*
 * A toggle entry for one passive skill in a learn list. InitInfo fills the icons, level, star
 * frame and localized text from a PassiveSkillTemplate, and can switch the toggle on. Each later
 * toggle change forwards the template ID to mActionChanged.
 */
using UnityEngine;
using System;

public class HeroSkillLearnIcon : MonoBehaviour
{
	public UIToggle ToggleIcon;
	public UISprite SpriteSkillIcon;
	public UILabel LabelSkillLevel;
	public UISprite SpriteSkillInfoIcon;
	public UILocalize LocalizeName;
	public UILocalize LocalizeDescript;

	public PassiveSkillTemplate mTemplate;
	public Action<int> mActionChanged;

	private bool mIsStart = false;

	void Awake ()
	{
		ToggleIcon.onChange.Add (new EventDelegate (OnToggleChanged));
	}

	public void InitInfo (PassiveSkillTemplate template, bool defaultChoise = false)
	{
		mTemplate = template;

		SpriteSkillIcon.spriteName = mTemplate.Icon;
		SpriteSkillIcon.transform.FindChild ("Level").GetComponent<UISprite> ().spriteName = "ps_frame_" + mTemplate.Star;
		LabelSkillLevel.text = mTemplate.Level.ToString ();

		SpriteSkillInfoIcon.spriteName = mTemplate.Icon;
		SpriteSkillInfoIcon.transform.FindChild ("Level").GetComponent<UISprite> ().spriteName = "ps_frame_" + mTemplate.Star;
		LocalizeName.SetKey (mTemplate.Names [1]);
		LocalizeDescript.SetKey (mTemplate.Info, mTemplate.InfoParam);

		if (defaultChoise) {
			ToggleIcon.Set (true);
		}
	}

	void OnToggleChanged ()
	{
		// The first change notification after Awake only sets mIsStart and is not forwarded; every
		// later one passes the template ID on, if a handler is set.
		if (mIsStart) {
			if (mActionChanged != null) {
				mActionChanged (mTemplate.TemplateID);
			}
		} else {
			mIsStart = true;
		}
	}
}
