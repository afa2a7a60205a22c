using UnityEngine;

using System.Text;



/// <summary>

/// Localize widget very specifically targets labels and allows them to be localized.

/// </summary>



[ExecuteInEditMode]

[RequireComponent(typeof(UIWidget))]

[AddComponentMenu("NGUI/UI/Localize")]

public class UILocalize : MonoBehaviour

{

	public string key;



	// Cached values

	bool mStarted = false;

	object[] mParam = null;



	/// <summary>

	/// Localized value. Can be used for special cases, such as when you need to concatenate some

	/// text or numbers to the localized value.

	/// </summary>



	public string value

	{



		set

		{

			if (!string.IsNullOrEmpty(value))

			{

				var w = GetComponent<UIWidget>();

				var lbl = w as UILabel;

				var sp = w as UISprite;



				// If this is a label used by input, we should localize its default value instead

				if (lbl != null)

				{

					UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);



					// An input's own label shows the default text, so the value goes there instead
					// of overwriting whatever the user typed.
					if (input != null && input.label == lbl)

					{

						input.defaultText = value;

					}

					else

					{

						lbl.text = value;

					}

				}

				else if (sp != null)

				{

					// On a sprite the localized value is a sprite name, and the sprite is resized
					// to that image's native size.
					sp.spriteName = value;

					sp.MakePixelPerfect();

				}

			}

		}

	}



	/// <summary>
	/// The first OnEnable runs before Start, so localizing waits until Start; after that, every
	/// re-enable refreshes the text.
	/// </summary>
	void OnEnable () { if (mStarted) OnLocalize(); }

	void Start () { mStarted = true; OnLocalize(); }



	/// <summary>

	/// Notification triggered by the Localization component when the language changes.

	/// </summary>



	void OnLocalize ()

	{

		// If no localization key has been specified, use the label's text as the key
		if (string.IsNullOrEmpty(key))
		{
			var lbl = GetComponent<UILabel>();
			// The label's current text becomes the key and stays stored, so later language changes
			// look up that same key.
			if (lbl != null) key = lbl.text;
		}
		// If we still don't have a key, leave the value as blank

		if (!string.IsNullOrEmpty(key))
		{
			string val = Localization.Get(key);
			if (mParam != null && mParam.Length > 0)
			{
				object[] args = new object[mParam.Length];

				for (int i = 0; i < args.Length; ++i)
				{
					object param = mParam[i];
					// Parameters that are themselves localization keys get translated first; any
					// other value, including an empty string or non-string, is passed to the
					// format unchanged.
					if (param is string && ((string)param).Length > 0 && Localization.Exists((string)param))
					{
						args[i] = Localization.Get((string)param);
					}
					else
					{
						args[i] = param;
					}
				}
				var sb = new StringBuilder();
				try
				{
					// A format string with fewer placeholders than arguments still works, but a
					// placeholder index beyond the arguments throws; the raw localized text is
					// then kept and logged.
					val = sb.AppendFormat(val, args).ToString();
				}
				catch (System.Exception ex)
				{
					UnityEngine.Debug.LogError(val);
					UnityEngine.Debug.LogException(ex);
				}
			}

			// Store and social names are swapped after formatting, so names inside inserted
			// parameters are replaced too.
			this.value = ReplaceChannelString(val);
		}
	}

	public void SetKey(string key)

	{

		this.key = key;

		OnLocalize();

	}



	public void SetKey(string key, params object[] args)

	{

		this.key = key;

		mParam = args;

		OnLocalize();

	}


	/// <summary>
	/// Channels with no case return the string unchanged.
	/// </summary>
	private string ReplaceChannelString(string str)
	{
		switch (CommonSettings.ServerType)
		{
			case EChannelType.Android_GooglePlay_Tencent:

				break;
			case EChannelType.Android_Tencent_China:
				if (str.IndexOf("Google Play") != -1)
				{
					str = str.Replace("Google Play", "微信/QQ");
				}

				break;
			case EChannelType.WP_WFK:
				break;
			case EChannelType.IOS_Tencent:
				if (str.IndexOf("Google Play") != -1)
				{
					if (GameApp.msLanguage == LanguageType.Chinese)
					{
						str = str.Replace("Google Play", "游戏中心");
					}
					else if (GameApp.msLanguage == LanguageType.Chinese_Hongkong || GameApp.msLanguage == LanguageType.Chinese_Taiwan)
					{
						str = str.Replace("Google Play", "游戲中心");
					}
					else
					{
						str = str.Replace("Google Play", "Game Center");
					}
				}
				break;
			case EChannelType.Android_Google_Kakao:
			case EChannelType.iOS_Kakao:
			case EChannelType.Android_Onestroe_Kakao:
				if (str.IndexOf("Google Play") != -1)
				{
					str = str.Replace("Google Play", "Kakao");
				}
				break;
			case EChannelType.PC:
			case EChannelType.Self_Android:
			case EChannelType.Self_Ios:
				if (str.IndexOf("Google Play") != -1)
				{
					if (GameApp.msLanguage == LanguageType.Chinese)
					{
						str = str.Replace("Google Play", "游戏中心");
					}
					else if (GameApp.msLanguage == LanguageType.Chinese_Hongkong || GameApp.msLanguage == LanguageType.Chinese_Taiwan)
					{
						str = str.Replace("Google Play", "游戲中心");
					}
					else if (CommonSettings.ServerType == EChannelType.Self_Ios)
					{
						str = str.Replace("Google Play", "Game Center");
					}
				}
				if (str.IndexOf("FaceBook") != -1)
				{
					if (GameApp.msLanguage == LanguageType.Chinese)
					{
						str = str.Replace("FaceBook", "脸书");
					}
					else if (GameApp.msLanguage == LanguageType.Chinese_Hongkong || GameApp.msLanguage == LanguageType.Chinese_Taiwan)
					{
						str = str.Replace("FaceBook", "臉書");
					}
				}
				break;
		}
		return str;
	}
}
