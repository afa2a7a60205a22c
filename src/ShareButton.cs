/*
 * Shows one of two share objects according to a channel flag in CommonSettings each time it is
 * enabled, and copies the second label's text into the first every frame.
 */
using UnityEngine;


public class ShareButton : MonoBehaviour
{
    public GameObject KakaoShare;

    public GameObject OtherShare;

    public UILabel KakaoShareLabel;

    public UILabel OtherShareLabel;


    void OnEnable ()
    {
        KakaoShare.SetActive(CommonSettings.IsKakaoChannel);
        OtherShare.SetActive(!CommonSettings.IsKakaoChannel);
    }

    void Update()
    {
        if (KakaoShareLabel != null && OtherShareLabel != null)
        {
            KakaoShareLabel.text = OtherShareLabel.text;
        }
    }
}
