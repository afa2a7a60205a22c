using UnityEngine;

/// <summary>
/// On the parent of a resource count label: shows the number in Label and the fill in Slider.
/// After UpdateAnimation the next change of the number rolls from the old value to the new one
/// over RollTime seconds; otherwise SetLabel shows the number at once.
/// </summary>
public class NumberTrance : MonoBehaviour
{
    public UILabel Label;

    public UISlider Slider;

    public float RollTime = 0.5f;

    private int mFrom;

    private int mTo;

    private float mRollElapsed = -1f;

    private bool mAnimateNext;

    public void SetLabel(int value)
    {
        if (mAnimateNext && value != mTo)
        {
            mAnimateNext = false;
            mFrom = mTo;
            mTo = value;
            mRollElapsed = 0f;
            return;
        }
        if (mRollElapsed >= 0f)
        {
            // A roll is under way: it goes on towards the new number.
            mTo = value;
            return;
        }
        mFrom = value;
        mTo = value;
        Label.text = value.ToString();
    }

    public void SetSlider(float value)
    {
        Slider.value = value;
    }

    public void UpdateAnimation()
    {
        mAnimateNext = true;
    }

    void Update()
    {
        if (mRollElapsed < 0f)
        {
            return;
        }
        mRollElapsed += Time.deltaTime;
        if (mRollElapsed >= RollTime)
        {
            mRollElapsed = -1f;
            mFrom = mTo;
            Label.text = mTo.ToString();
            return;
        }
        Label.text = ((int)Mathf.Lerp(mFrom, mTo, mRollElapsed / RollTime)).ToString();
    }
}
