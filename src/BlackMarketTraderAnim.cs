using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Loops the trader's idle animation and, at random intervals, plays one special stand animation
/// before returning to Stand1. Tapped, the trader opens the black market.
/// </summary>
public class BlackMarketTraderAnim : MonoBehaviour
{
    private float mTime;
    private Animation mAnim;
    private GameObject Trader;
    void Start()
    {
        // The integer overload of Random.Range excludes its maximum, so the interval is 20, 21 or
        // 22 seconds.
        mTime = UnityEngine.Random.Range(20, 23);
        Trader = XUtility.FindGameObjectInChildrenRecursively(this.gameObject, "Trader");
        mAnim = Trader.GetComponent<Animation>();
        if (GameApp.BlackMarketSystem != null)
        {
            // The trader is hidden when the market has no goods.
            Trader.SetActive(GameApp.BlackMarketSystem.GoodsCount > 0);    
        }
    }

    void PlaySpeAnim()
    {
        // The maximum is excluded, so this picks Stand2 to Stand5.
        int animNum = UnityEngine.Random.Range(2, 6);
        string animName = "Stand"+animNum;
        mAnim.CrossFade(animName);

        AnimationClip clip = mAnim.GetClip(animName);
        // If the clip is missing, no return to Stand1 is scheduled.
        if(clip != null)
        StartCoroutine(PlayIdleAnim(clip.length));
    }

    IEnumerator PlayIdleAnim(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        mAnim.CrossFade("Stand1");
    }

    void OnClick()
    {
        GameApp.GameGui.OpenUI(EUiPanel.BlackMarket);
    }

	void Update ()
	{
        mTime -= Time.deltaTime;
        if (mTime <= 0)
        {
            mTime = UnityEngine.Random.Range(20, 23);
            PlaySpeAnim();
        }
	}
}
