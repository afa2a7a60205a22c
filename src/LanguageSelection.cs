using UnityEngine;

/// <summary>
/// Very simple script that adds as set of components to its own game object: a Localization component and UIPopupList.
/// When the popup list changes selection, the localization component's language is changed. This is most often useful
/// to easily switch between available localization languages.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// The popup is filled with the known languages only when localization is ready; the change
		// handler is attached either way.
		if (Localization.instance != null && Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			mList.value = Localization.language;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange ()
	{
		// UIPopupList.current is the list that raised the change.
		Localization.language = UIPopupList.current.value;
	}
}
