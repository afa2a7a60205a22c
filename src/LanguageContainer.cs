/*
 * Decides once, on Awake, which language choice objects are visible. With
 * CommonSettings.IsKakaoChannel set, only language1 and language11 through language14 are shown
 * and the rest are hidden; otherwise all fifteen are shown. Nothing changes after Awake, so the
 * flag must be settled before this object wakes.
 */
using UnityEngine;

public class LanguageContainer : MonoBehaviour {



    public GameObject language1;//简体中文
    public GameObject language2;//繁体
    public GameObject language3;//英文
    public GameObject language4;//西班牙文
    public GameObject language5;//俄语
    public GameObject language6;//葡萄牙语
    public GameObject language7;//法语
    public GameObject language8;//日语
    public GameObject language9;//越南语
    public GameObject language10;//韩语
    public GameObject language11;//泰语 
    public GameObject language12;//印度尼西亚
    public GameObject language13;//德语
    public GameObject language14;//马来西亚
    public GameObject language15;//乌兹别克语

    /// <summary>
    /// Every slot is set explicitly in both branches, so a prefab saved with some entries inactive
    /// still ends in the intended state.
    /// </summary>
    void Awake()
    {
        // In this branch only language1 and language11 to language14 stay visible; a new slot must
        // be added to both branches.
        if (CommonSettings.IsKakaoChannel)
        {
            NGUITools.SetActive(language1, true);
            NGUITools.SetActive(language2, false);
            NGUITools.SetActive(language3, false);
            NGUITools.SetActive(language4, false);
            NGUITools.SetActive(language5, false);
            NGUITools.SetActive(language6, false);
            NGUITools.SetActive(language7, false);
            NGUITools.SetActive(language8, false);
            NGUITools.SetActive(language9, false);
            NGUITools.SetActive(language10, false);
            NGUITools.SetActive(language11, true);
            NGUITools.SetActive(language12, true);
            NGUITools.SetActive(language13, true);
            NGUITools.SetActive(language14, true);
            NGUITools.SetActive(language15, false);
        }
        else
        {
            // Outside that channel every language slot is switched on.
            NGUITools.SetActive(language1, true);
            NGUITools.SetActive(language2, true);
            NGUITools.SetActive(language3, true);
            NGUITools.SetActive(language4, true);
            NGUITools.SetActive(language5, true);
            NGUITools.SetActive(language6, true);
            NGUITools.SetActive(language7, true);
            NGUITools.SetActive(language8, true);
            NGUITools.SetActive(language9, true);
            NGUITools.SetActive(language10, true);
            NGUITools.SetActive(language11, true);
            NGUITools.SetActive(language12, true);
            NGUITools.SetActive(language13, true);
            NGUITools.SetActive(language14, true);
            NGUITools.SetActive(language15, true);
        }
    }
}
