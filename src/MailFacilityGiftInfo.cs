/*
 * Holds one name/value row and writes both strings to its serialized labels, skipping any label
 * left unassigned. CachedTransform fetches transform once and reuses it.
 */
using UnityEngine;

using SprotoType;


public class MailFacilityGiftInfo : MonoBehaviour
{
    private Transform mTransform;

    /// <summary>
    /// Cached transform.
    /// </summary>
    public Transform CachedTransform
    {
        get
        {
            // The first read fills the cache and later reads reuse it.
            if (null == mTransform)
            {
                mTransform = this.transform;
            }
            return mTransform;
        }
    }

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private UILabel _value;
    
    /// <summary>
    /// 设置当前条目的属性
    /// example：
    /// 1. 建造耗时： 59m 01sec
    /// 2. 制造数量： 33/300
    /// 3. 攻击次数： 33/300
    /// 4. 防守奖励：
    ///  军械 * 3;500
    ///  雷电球 * 3;200
    ///  电晶石 * 3;300
    /// </summary>
    /// <param name="name">example:军械有建造耗时</param>
    /// <param name="value">example 59m 01sec </param>
    public void SetInfo(string name, string value)
    {
        SafeSetLabelText(_name, name);
        SafeSetLabelText(_value,value);
    }

    private void SafeSetLabelText(UILabel label, string s)
    {
        // A null label is skipped without error, so a row missing one label still shows the other.
        if (null != label)
        {
            label.text = s;
        }
        //do nothing
    }
}
