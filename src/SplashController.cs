/*
 * Picks the splash image by screen shape, swaps in another splash object on the Tencent China
 * channels, and loads "main" after two seconds.
 */
using UnityEngine;
using System.Collections;

public class SplashController : MonoBehaviour
{
	public UITexture splashTexture;
	public GameObject splashTruth48;

	public Texture2D splashIphoneTexture;
	public Texture2D splashIpadTexture;

	void Awake()
	{
		float ratio = Screen.width / (float)Screen.height;
		// Ratios above 1.7777 pick the iPad texture: 2436×1125 (about 2.17) picks it, and 1024×768
		// (1.33) picks the iPhone texture.
		Texture2D tempSplashTexture = (ratio > 1.7777) ? splashIpadTexture : splashIphoneTexture;
		splashTexture.mainTexture = tempSplashTexture;
		
		splashTexture.enabled = true;

        splashTruth48.gameObject.SetActive(false);
        // Settings must load before ServerType is read below.
        CommonSettings.InitCommonSettings();

        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China
            || ( CommonSettings.ServerType == EChannelType.IOS_Tencent && GameApp.msLanguage == LanguageType.Chinese))
        {
            splashTexture.enabled = false;
            splashTruth48.gameObject.SetActive(true);
        }

	}

	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(2);
		Application.LoadLevel("main");
	}
}
