/*
 * Keeps a static table of camera-shake presets, keyed 1 to 4. Each preset is a string of four
 * comma-separated numbers that GetShakeLevelInfo parses into a ShakeFloat4 on request. Start
 * empties the table and refills it, so lookups return null until some instance has started. Awake
 * stores the instance in shakeInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeInfo : MonoBehaviour {

    public GameObject CameraObj;
    public static ShakeInfo shakeInfo;
    /// <summary>
    /// Static, so the presets are shared by all instances and outlive any one of them.
    /// </summary>
    private static Dictionary<int, string> ShakeLevelInfo = new Dictionary<int, string>();

    /// <summary>
    /// Plain holder for one parsed preset.
    /// </summary>
    public class ShakeFloat4
    {
        float mTimeLength;
        float mShakeRange;
        float mFrequency;
        float mDamping;

        public float TimeLength { get { return mTimeLength; } set { mTimeLength = value; } }
        public float ShakeRange { get { return mShakeRange; } set { mShakeRange = value; } }
        public float Frequency { get { return mFrequency; } set { mFrequency = value; } }
        public float Damping { get { return mDamping; } set { mDamping = value; } }
        
    }
    void Awake()
    {
        shakeInfo = this;
    }
	void Start () {
	    if (ShakeLevelInfo.Count > 0)
        {
            for (int i = 0; i < ShakeLevelInfo.Count; i++)
            {
                ShakeLevelInfo.Remove(i);
            }
            ShakeLevelInfo.Clear();
        }
        ShakeDataInit();
	}
	
	void Update () {
	
	}

    private void ShakeDataInit()
    {
        string shakeLevelInfo1 = "0.8,0.6,0.07,1.0";
        string shakeLevelInfo2 = "1,0.6,0.08,1.0";
        string shakeLevelInfo3 = "1,1,0.08,1.0";
        string shakeLevelInfo4 = "1.2,1.2,0.08,1.0";

        // Adding only when empty keeps Dictionary.Add from throwing on duplicate keys.
        if (ShakeLevelInfo.Count == 0)
        {
            ShakeLevelInfo.Add(1, shakeLevelInfo1);
            ShakeLevelInfo.Add(2, shakeLevelInfo2);
            ShakeLevelInfo.Add(3, shakeLevelInfo3);
            ShakeLevelInfo.Add(4, shakeLevelInfo4);
        }
    }

    /// <summary>
    /// Builds a new ShakeFloat4 on each call; fields are read by position as TimeLength,
    /// ShakeRange, Frequency, Damping. Example: key 2 gives 1, 0.6, 0.08 and 1.0 as parsed by
    /// CommonSettings.ToFloat. Keys outside 1–4 return null, so callers must check.
    /// </summary>
    public static ShakeFloat4 GetShakeLevelInfo(int key)
    {
        if (ShakeLevelInfo.ContainsKey(key))
        {
            var str = ShakeLevelInfo[key].Split(',');

            ShakeFloat4 Level = new ShakeFloat4()
            {
                TimeLength = CommonSettings.ToFloat(str[0]),
                ShakeRange = CommonSettings.ToFloat(str[1]),
                Frequency = CommonSettings.ToFloat(str[2]),
                Damping = CommonSettings.ToFloat(str[3]),
            };

            return Level;
        }
        else
        {
            return null;
        }
    }
}
