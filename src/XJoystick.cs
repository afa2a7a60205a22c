/*
 * Keeps named joystick axes, each with a pressed flag and an offset from which a length and a
 * heading are derived. The indexer creates an axis on first lookup, so readers and writers share
 * one state object per name.
 */
using System.Collections.Generic;
using UnityEngine;

public class XAxisState
{
    public bool Pressed;
    public Vector3 Offset;

    public XAxisState()
    {
        Pressed = false;
        Offset = Vector3.zero;
    }

    public float Trans
    {
        get
        {
            // Both x and y must be nonzero: (3,4) gives 5, while (3,0) gives 0.
            if (Offset.x != 0 && Offset.y != 0)
            {
                Vector2 dir = new Vector2(Offset.x, Offset.y);
                return dir.magnitude;
            }

            return 0;
        }
    }

    public float Angle
    {
        get
        {
            if (Offset.x != 0 && Offset.y != 0)
            {
                // The offset's y is mapped onto the z axis, so the result is a yaw in degrees from
                // 0 to 360 measured from +y toward +x; for example (1,1) gives 45 and (1,-1) gives
                // 135.
                Vector3 dir = new Vector3(Offset.x, 0, Offset.y);
                Quaternion rot = Quaternion.LookRotation(dir);

                return rot.eulerAngles.y;
            }

            return 0;
        }
    }
}

public class XJoystick
{
    private Dictionary<string, XAxisState> mAxies;

    public XJoystick()
    {
        mAxies = new Dictionary<string, XAxisState>();
    }

    public XAxisState this[string name]
    {
        get
        {
            XAxisState state = null;

            mAxies.TryGetValue(name, out state);
            // Reading an unknown name adds a new default axis, so the same object is returned and
            // can be changed in place on later lookups.
            if (state == null)
            {
                state = new XAxisState();
                mAxies.Add(name, state);
            }

            return state;
        }
    }
}
