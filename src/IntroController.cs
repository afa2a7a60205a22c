/*
 * Shows the assigned intro object only when the CommonSettings channel flag is set, and skips it
 * if it is unassigned.
 */
using UnityEngine;

public class IntroController : MonoBehaviour
{
    public GameObject kakaoIntro;

    private void Awake()
    {
        if (null != kakaoIntro)
        {
            kakaoIntro.SetActive(CommonSettings.IsKakaoChannel);
        }
    }
}
