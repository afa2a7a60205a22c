/*
 * Holds the visuals of one toggle tab in battle preparation, linked to a barracks or a hero
 * throne. RefreshToggle applies IsShow and IsUpgrade, turns the toggle's collider off while
 * upgrading and clears the markers. UpdateState sets the tips and training markers, skipping any
 * marker that is not assigned.
 */
using UnityEngine;

public class BattlePrepareToggle : MonoBehaviour
{
    /// <summary>
    /// toggle
    /// </summary>
    public UIToggle ToggleButton;
    public GameObject ObjUpgrade;
    public GameObject ObjTips;
    public GameObject ObjTraining;

    /// <summary>
    /// Other Data
    /// </summary>
    public Barracks Barracks = null;
    public HeroThrone HeroThrone = null;

    /// <summary>
    /// State
    /// </summary>
    public bool IsUpgrade = false;
    public bool IsShow = true;

    public void RefreshToggle()
    {
        //显示
        gameObject.SetActive(IsShow);

        //静态
        ToggleButton.GetComponent<Collider>().enabled = !IsUpgrade;
        if (ObjUpgrade != null)
        {
            ObjUpgrade.SetActive(IsUpgrade);
        }

        UpdateState(false, false);
    }

    public void UpdateState(bool openTips, bool openTraining)
    {
        if (ObjTips != null)
        {
            ObjTips.SetActive(openTips);
        }
        if (ObjTraining != null)
        {
            ObjTraining.SetActive(openTraining);
        }
    }
}
