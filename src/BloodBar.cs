/*
 * Health bar component with colored child bars. InitObject finds eight named children and shows
 * the base and red bars, plus green for enemies or light blue otherwise. UpdateBlood shows the
 * bar, sets the colored bar to blood/bloodMax at once and restarts two timers. Update shrinks the
 * red bar to the same fraction 0.5 later, leaving a trailing damage band. It also hides the bar
 * once HiddenTime passes with no update. InitObject must run before UpdateBlood.
 */
using UnityEngine;

/// <summary>
/// 血条类
/// </summary>
public class BloodBar : MonoBehaviour
{
    private GameObject mBloodbase;
    private GameObject mBloodblue;
    private GameObject mBloodgray;
    private GameObject mBloodgreen;
    private GameObject mBloodlightblue;
    private GameObject mBloodred;
    private GameObject mBloodviolet;
    private GameObject mBloodyellow;

    /// <summary>
    /// The last health values, kept so Update can size the red bar after the delay.
    /// </summary>
    private float mBeforeBlood;
    private float mBeforBloodMax;
    /// <summary>
    /// How long the red bar lags behind the colored bar.
    /// </summary>
    private float mRedBloodTimeShow = 0.5f;
    private float mRedBloodTimeLeft;
    private bool mIsCountRed;

    /// <summary>
    /// Default idle time before the bar hides; UpdateBlood copies it into mHiddenTimeLeft.
    /// </summary>
    private float mHiddenTime = 3f;
    private float mHiddenTimeLeft;
    private bool mIsShow = false;


    public GameObject Bloodred
    {
        get
        {
            return mBloodred;
        }
        set
        {
            mBloodred = value;
        }
    }
    /// <summary>
    /// 隐藏时间
    /// </summary>
    public float HiddenTime
    {
        get
        {
            return mHiddenTime;
        }
        set
        {
            mHiddenTime = value;
        }
    }


    //更新
    private void Update()
    {
        // Timers count down only while positive. Update stops while the object is inactive, so
        // hidden bars pause.
        if (mRedBloodTimeLeft > 0)
        {
            mRedBloodTimeLeft -= Time.deltaTime;
        }
        //开始掉红条
        if (mIsCountRed)
        {
            if (mRedBloodTimeLeft <= 0)
            {
                // Example: blood 30 with max 120 gives a red bar at x scale 0.25.
                mBloodred.transform.localScale = new Vector3(mBeforeBlood / mBeforBloodMax, 1, 1);
                mIsCountRed = false;
            }
        }

        if (mHiddenTimeLeft > 0)
        {
            mHiddenTimeLeft -= Time.deltaTime;
        }
        if (mIsShow)
        {
            if (mHiddenTimeLeft <= 0)
            {
                // Hides the whole bar after the idle time with no UpdateBlood call.
                gameObject.SetActive(false);
                mIsShow = false;
            }
        }
    }


    /// <summary>
    /// 初始化对象
    /// </summary>
    /// <param name="isEnemy"></param>
    public void InitObject(bool isEnemy)
    {
        // Each named child must exist under this transform, or .gameObject throws
        // NullReferenceException.
        mBloodbase = transform.FindChild("Bloodbase").gameObject;
        mBloodblue = transform.FindChild("Bloodblue").gameObject;
        mBloodgray = transform.FindChild("Bloodgray").gameObject;
        mBloodgreen = transform.FindChild("Bloodgreen").gameObject;
        mBloodlightblue = transform.FindChild("Bloodlightblue").gameObject;
        mBloodred = transform.FindChild("Bloodred").gameObject;
        mBloodviolet = transform.FindChild("Bloodviolet").gameObject;
        mBloodyellow = transform.FindChild("Bloodyellow").gameObject;


        mBloodbase.SetActive(true);
        mBloodgray.SetActive(false);
        mBloodblue.SetActive(false);
        mBloodred.SetActive(true);
        mBloodviolet.SetActive(false);
        mBloodyellow.SetActive(false);
        // Only one of green and light blue is visible. UpdateBlood scales both the same way.
        if (isEnemy)
        {
            mBloodgreen.SetActive(true);
            mBloodlightblue.SetActive(false);
        }
        else
        {
            mBloodgreen.SetActive(false);
            mBloodlightblue.SetActive(true);
        }
                    
    }


    /// <summary>
    /// 刷新血量
    /// </summary>
    /// <param name="blood"></param>
    /// <param name="bloodMax"></param>
    public void UpdateBlood(float blood, int bloodMax)
    {
        // Each update makes the bar visible again.
        if (!mIsShow)
        {
            mIsShow = true;
            gameObject.SetActive(true);
        }
        if (blood <= 0)
        {
            // At zero or below the bar is hidden at once and marked hidden, but the values below
            // are still stored.
            gameObject.SetActive(false);
            mIsShow = false;
        }
        // Example: blood 45 with max 100 gives x scale 0.45. bloodMax is an int, but float
        // division keeps the fraction.
        mBloodgreen.transform.localScale = new Vector3(blood / bloodMax, 1, 1);
        mBloodlightblue.transform.localScale = mBloodgreen.transform.localScale;
        mBeforeBlood = blood;
        mBeforBloodMax = bloodMax;
        // Repeated hits keep restarting the delay, so the red bar drops 0.5 after the last hit.
        mRedBloodTimeLeft = mRedBloodTimeShow;
        mHiddenTimeLeft = mHiddenTime;
        mIsCountRed = true;
    }
}
