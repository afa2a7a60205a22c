/*
 * Switches a hero between two looks. One look shows the effect objects and the special skin and
 * hides the normal skin; the other does the reverse. Start applies the second look, and ShowEffect
 * and HideEffect switch between them later.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroEffectPoint : MonoBehaviour
{
    public bool StartEffect = false;
    public List<GameObject> HeroEffect = new List<GameObject>();
    public List<GameObject> NormalStyleSkin = new List<GameObject>();
    public List<GameObject> SpecialStyleSkin = new List<GameObject>();
    public HeroEffectPoint()
    {
    }

    private void Start()
    {
        // StartEffect is cleared before the test, so Start always applies the same state as
        // HideEffect, whatever value was set beforehand.
        StartEffect = false;
        if (StartEffect)
        {
            for (int i = 0; i < HeroEffect.Count; i++)
            {
                HeroEffect[i].SetActive(true);
            }
            for (int j = 0; j < NormalStyleSkin.Count; j++)
            {
                NormalStyleSkin[j].SetActive(false);
            }
            for (int k = 0; k < SpecialStyleSkin.Count; k++)
            {
                SpecialStyleSkin[k].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < HeroEffect.Count; i++)
            {
                HeroEffect[i].SetActive(false);
            }
            for (int j = 0; j < NormalStyleSkin.Count; j++)
            {
                NormalStyleSkin[j].SetActive(true);
            }
            for (int k = 0; k < SpecialStyleSkin.Count; k++)
            {
                SpecialStyleSkin[k].SetActive(false);
            }
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// Turns on every effect object and the special skin, and turns off the normal skin.
    /// </summary>
    public void ShowEffect()
    {
        for (int i = 0; i < HeroEffect.Count; i++)
        {
            HeroEffect[i].SetActive(true);
        }
        for (int j = 0; j < NormalStyleSkin.Count; j++)
        {
            NormalStyleSkin[j].SetActive(false);
        }
        for (int k = 0; k < SpecialStyleSkin.Count; k++)
        {
            SpecialStyleSkin[k].SetActive(true);
        }
    }
    /// <summary>
    /// Restores the normal skin and hides every effect object and the special skin.
    /// </summary>
    public void HideEffect()
    {
        for (int i = 0; i < HeroEffect.Count; i++)
        {
            HeroEffect[i].SetActive(false);
        }
        for (int j = 0; j < NormalStyleSkin.Count; j++)
        {
            NormalStyleSkin[j].SetActive(true);
        }
        for (int k = 0; k < SpecialStyleSkin.Count; k++)
        {
            SpecialStyleSkin[k].SetActive(false);
        }
    }
}
