/*
 * Small hero face with an HP bar; Check keeps the mask and any UIToggle on this object in step
 * with the stored flag.
 */
using UnityEngine;

public class SamHeroSmallIcon : MonoBehaviour {

    public UISprite Face;
    public GameObject CheckMask;
    public UISlider HP;

    public Hero Hero;

    private bool mCheck;

    public bool Check
    {
        get
        {
            return mCheck;
        }
        set
        {
            mCheck = value;
            CheckMask.SetActive(value);
            if (GetComponent<UIToggle>() != null)
            {
                GetComponent<UIToggle>().value = value;
            }
        }
    }

    /// <summary>
    /// Needs a non-null hero; Check is set last so the mask and toggle take the given state.
    /// </summary>
    public void Init(Hero hero,bool check)
    {
        this.Hero = hero;       
        Face.spriteName = hero.mMonsterTemplate.ExtendTemplate.Face;
        HP.value = hero.mHpLife;
        Check = check;    
    }
}
