/*
 * Turns each frame's mouse or touch input into per-finger touch records and keeps a short history
 * of them with the newest frame first. Each Update rebuilds the current frame's touches, stores a
 * copy at the front of the history and passes the whole history to every gesture state for
 * analysis. The gesture states read earlier frames through that list, so a two-frame gesture such
 * as a pinch compares history[0] with history[1]. A joystick object is held alongside as a
 * separate store of named axes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XGuesture
{
    private Dictionary <XGuestureType, XGuestureState> mGuestures;

    public XGuesture ()
    {
        mGuestures = new Dictionary<XGuestureType, XGuestureState>();

        // One state object is built for each enum value listed in the switch, and each type is
        // created only once.
        foreach (XGuestureType id in Enum.GetValues(typeof(XGuestureType)))
        {
            XGuestureState gs = null;

            switch (id)
            {
            case XGuestureType.SinglePress:
                gs = new XSinglePressGuestureState();
                break;
            case XGuestureType.SingleTouch:
                gs = new XSingleTouchGuestureState();
                break;
            case XGuestureType.SingleUp:
                gs = new XSingleUpGuestureState();
                break;
            case XGuestureType.SingleTouchUp:
                gs = new XSingleTouchUpGuestureState();
                break;
            case XGuestureType.SingleMove:
                gs = new XSingleMoveGuestureState();
                break;
            case XGuestureType.SingleMoveUp:
                gs = new XSingleMoveUpGuestureState();
                break;
            case XGuestureType.DoublePress:
                gs = new XDoublePressGuestureState();
                break;
            case XGuestureType.DoubleTouch:
                gs = new XDoubleTouchGuestureState();
                break;
            case XGuestureType.DoubleUp:
                gs = new XDoubleUpGuestureState();
                break;
            case XGuestureType.DoubleTouchUp:
                gs = new XDoubleTouchUpGuestureState();
                break;
            case XGuestureType.DoubleMove:
                gs = new XDoubleMoveGuestureState();
                break;
            case XGuestureType.DoubleMoveUp:
                gs = new XDoubleMoveUpGuestureState();
                break;
            default:
                break;
            }

            // Enum values missing from the switch get no entry, so the indexer throws
            // KeyNotFoundException for them.
            if (gs != null)
            {
                mGuestures[id] = gs;
            }
        }
    }

    public XGuestureState this [XGuestureType type]
    {
        get
        {
            return mGuestures[type];
        }
    }

    /// <summary>
    /// The typed properties cast with 'as', so they return null rather than throwing if an entry is
    /// of some other type.
    /// </summary>
    public XSinglePressGuestureState SinglePress
    {
        get { return this[XGuestureType.SinglePress] as XSinglePressGuestureState; }
    }

    public XSingleTouchGuestureState SingleTouch
    {
        get { return this[XGuestureType.SingleTouch] as XSingleTouchGuestureState; }
    }

    public XSingleUpGuestureState SingleUp
    {
        get { return this[XGuestureType.SingleUp] as XSingleUpGuestureState; }
    }

    public XSingleTouchUpGuestureState SingleTouchUp
    {
        get { return this[XGuestureType.SingleTouchUp] as XSingleTouchUpGuestureState; }
    }

    public XSingleMoveGuestureState SingleMove
    {
        get { return this[XGuestureType.SingleMove] as XSingleMoveGuestureState; }
    }

    public XSingleMoveUpGuestureState SingleMoveUp
    {
        get { return this[XGuestureType.SingleMoveUp] as XSingleMoveUpGuestureState; }
    }

    public XDoublePressGuestureState DoublePress
    {
        get { return this[XGuestureType.DoublePress] as XDoublePressGuestureState; }
    }

    public XDoubleTouchGuestureState DoubleTouch
    {
        get { return this[XGuestureType.DoubleTouch] as XDoubleTouchGuestureState; }
    }

    public XDoubleUpGuestureState DoubleUp
    {
        get { return this[XGuestureType.DoubleUp] as XDoubleUpGuestureState; }
    }

    public XDoubleTouchUpGuestureState DoubleTouchUp
    {
        get { return this[XGuestureType.DoubleTouchUp] as XDoubleTouchUpGuestureState; }
    }

    public XDoubleMoveGuestureState DoubleMove
    {
        get { return this[XGuestureType.DoubleMove] as XDoubleMoveGuestureState; }
    }

    public XDoubleMoveUpGuestureState DoubleMoveUp
    {
        get { return this[XGuestureType.DoubleMoveUp] as XDoubleMoveUpGuestureState; }
    }

    /// <summary>
    /// Each state gets the same history list with the newest frame at index 0, and no order among
    /// the states should be assumed.
    /// </summary>
    public void Analyze(List<Dictionary<int, XTouchState>> t)
    {
        foreach (XGuestureState gs in mGuestures.Values)
        {
            gs.Analyze(t);
        }
    }
}

/// <summary>
/// Holds one finger's data for one frame, and FingerId is also its key in a frame's dictionary.
/// </summary>
public class XTouchState
{
    public int FingerId;
    public Vector3 Position;
    public Vector3 DeltaPosition;
    public float DeltaTime;
    public int TapCount;
    public XTouchPase Phase;
}

public class XInput
{
    private Dictionary <int, XTouchState> mTouches;
    /// <summary>
    /// Frame history in which index 0 is the current frame and higher indices are older frames.
    /// </summary>
    private List<Dictionary<int, XTouchState>> mRawGuesture;
    /// <summary>
    /// Trimming happens before each insert, so Analyze sees at most 101 frames: a list of 100 is
    /// not trimmed and grows to 101, and the next Update cuts it back to 100 before adding again.
    /// </summary>
    private int mRawCount;

    private XGuesture mGuesture;
    private XJoystick mJoystick;

    private bool mIsMouseDown;
    /// <summary>
    /// Last recorded pointer position, used to tell Stationary from Moved and to work out
    /// DeltaPosition.
    /// </summary>
    private Vector3 mMousePosition;

    public XInput()
    {
        mTouches = new Dictionary<int, XTouchState>();
        mRawGuesture = new List<Dictionary<int, XTouchState>>();
        mRawCount = 100;

        mGuesture = new XGuesture();
        mJoystick = new XJoystick();

        mIsMouseDown = false;
        mMousePosition = Vector3.zero;
    }

    public Dictionary<int, XTouchState> Touches
    {
        get { return mTouches; }
    }

    public List<Dictionary<int, XTouchState>> RawGuesture
    {
        get { return mRawGuesture; }
    }

    public XGuesture Guesture
    {
        get { return mGuesture; }
    }

    public XJoystick Joystick
    {
        get { return mJoystick; }
    }

    public bool Init()
    {
        mTouches.Clear();
        mRawGuesture.Clear();

        mIsMouseDown = false;
        mMousePosition = Vector3.zero;

        return true;
    }

    public void Quit()
    {
        mRawGuesture.Clear();
        mTouches.Clear();
    }

    /// <summary>
    /// Must run once per frame, because the mouse phases come from comparing this frame's button
    /// and position with the values stored on the last call.
    /// </summary>
    public void Update(float elapsed)
    {
        mTouches.Clear();

        while (mRawGuesture.Count > mRawCount)
        {
            // Removing from the end drops the oldest frames.
            mRawGuesture.RemoveAt(mRawGuesture.Count - 1);
        }

        switch (Application.platform)
        {
        case RuntimePlatform.OSXEditor:
        case RuntimePlatform.OSXPlayer:
        case RuntimePlatform.WindowsPlayer:
        case RuntimePlatform.OSXWebPlayer:
        case RuntimePlatform.OSXDashboardPlayer:
        case RuntimePlatform.WindowsWebPlayer:
        case RuntimePlatform.WindowsEditor:
            {
                // The delta is taken before mMousePosition is updated below, so it measures from
                // the last stored position.
                Vector3 dp = Input.mousePosition - mMousePosition;
                XTouchPase tp = XTouchPase.Canceled;
                bool invoked = false;

                if (Input.GetMouseButton(0))
                {
                    if (!mIsMouseDown)
                    {
                        mIsMouseDown = true;
                        mMousePosition = Input.mousePosition;
                        tp = XTouchPase.Began;
                        invoked = true;
                    }
                    else
                    {
                        // Exact Vector3 equality decides the phase: any change in position gives
                        // Moved and stores the new position.
                        if (mMousePosition == Input.mousePosition)
                        {
                            tp = XTouchPase.Stationary;
                            invoked = true;
                        }
                        else
                        {
                            mMousePosition = Input.mousePosition;
                            tp = XTouchPase.Moved;
                            invoked = true;
                        }
                    }
                }
                else
                {
                    // Ended is reported only on the first frame after release, and frames with no
                    // button held and no earlier press record no touch at all.
                    if (mIsMouseDown)
                    {
                        mIsMouseDown = false;
                        tp = XTouchPase.Ended;
                        invoked = true;
                    }
                }

                if (invoked)
                {
                    XTouchState ts = new XTouchState();
                    ts.FingerId = 0;
                    ts.Position = Input.mousePosition;
                    ts.DeltaPosition = dp;
                    ts.DeltaTime = elapsed;
                    ts.TapCount = 1;
                    ts.Phase = tp;

                    mTouches[ts.FingerId] = ts;
                }
            }
            break;
        case RuntimePlatform.IPhonePlayer:
        case RuntimePlatform.Android:
        case RuntimePlatform.WP8Player:
            {
                // One delta taken from the mouse position is shared by every touch of this frame.
                Vector3 dp = Input.mousePosition - mMousePosition;
                mMousePosition = Input.mousePosition;

                for (int i = 0; i < Input.touchCount; ++i)
                {
                    Touch t = Input.GetTouch(i);

                    XTouchState ts = new XTouchState();
                    // The loop index is used as the key, so two touches always sit under keys 0
                    // and 1, which is what the double-finger gestures read through t[0][0] and
                    // t[0][1].
                    ts.FingerId = i;
                    ts.Position = t.position;
                    ts.DeltaPosition = dp;
                    ts.DeltaTime = t.deltaTime;
                    ts.TapCount = t.tapCount;
                    ts.Phase = TranslateTouchPhase(t.phase);

                    mTouches[ts.FingerId] = ts;
                }
            }
            break;
        default:
            break;
        }

        // A shallow copy is stored, so clearing mTouches next frame leaves this history entry
        // intact, and an empty frame is still inserted when there is no input.
        mRawGuesture.Insert(0, new Dictionary<int, XTouchState>(mTouches));
        mGuesture.Analyze(mRawGuesture);
    }

    /// <summary>
    /// Analyze runs on an empty history, so every gesture state sees zero frames.
    /// </summary>
    public void Clear()
    {
        mTouches.Clear();
        mRawGuesture.Clear();

        mGuesture.Analyze(mRawGuesture);
    }

    public void ResetMousePosition()
    {
    }

    /// <summary>
    /// Phase values not listed in the switch come out as Canceled.
    /// </summary>
    private XTouchPase TranslateTouchPhase(TouchPhase unityTouchPhase)
    {
        XTouchPase tp = XTouchPase.Canceled;
        
        switch (unityTouchPhase)
        {
        case TouchPhase.Began:
            tp = XTouchPase.Began;
            break;
        case TouchPhase.Moved:
            tp = XTouchPase.Moved;
            break;
        case TouchPhase.Stationary:
            tp = XTouchPase.Stationary;
            break;
        case TouchPhase.Ended:
            tp = XTouchPase.Ended;
            break;
        case TouchPhase.Canceled:
            tp = XTouchPase.Canceled;
            break;
        default:
            break;
        }

        return tp;
    }
}

/// <summary>
/// Two-finger move: compares the finger pair in the current frame (T) with the pair in the previous
/// frame (F) and derives movement, scale and rotation.
/// </summary>
public class XDoubleMoveGuestureState : XGuestureState
{
    public Vector3 F0;
    public Vector3 F1;
    public Vector3 T0;
    public Vector3 T1;
    public Vector3 DisF;
    public Vector3 DisT;
    public Vector3 MidF;
    public Vector3 MidT;
    public float RotF;
    public float RotT;
    public Vector3 Trans;
    public float Scale;
    public float Angle;

    public XDoubleMoveGuestureState ()
    {
    }

    public override void Analyze(List<Dictionary<int, XTouchState>> t)
    {
        base.Analyze(t);

        // Fields keep their last values whenever this block doesn't run or Triggered is false.
        if (t.Count > 0 && t[0].Count == 2)
        {
            // Because of short-circuit order, DoubleMove is called before the previous frame is
            // checked, and t[1] is only read once t.Count > 1 is known.
            Triggered = DoubleMove(t[0][0], t[0][1]) && t.Count > 1 && t[1].Count == 2;

            if (Triggered)
            {
                T0 = t[0][0].Position;
                T1 = t[0][1].Position;
                F0 = t[1][0].Position;
                F1 = t[1][1].Position;
                
                DisT = T0 - T1;
                DisF = F0 - F1;

                // This is the midpoint (T0 + T1) / 2.
                MidT = T1 + DisT / 2;
                MidF = F1 + DisF / 2;

                // Acos only gives 0 to π, so the y sign check below extends the range to 0 to 2π;
                // for example DisT = (0,-1) gives π/2 first and then 3π/2. If both fingers share a
                // position the magnitude is 0 and the result is NaN.
                RotT = Mathf.Acos(DisT.x / DisT.magnitude);
                RotT = DisT.y >= 0 ? RotT : (2 * Mathf.PI - RotT);
                RotF = Mathf.Acos(DisF.x / DisF.magnitude);
                RotF = DisF.y >= 0 ? RotF : (2 * Mathf.PI - RotF);

                Trans = MidT - MidF;
                // For example, a finger gap growing from 2 to 4 gives Scale 2.
                Scale = DisT.magnitude / DisF.magnitude;
                // Degrees with no wrapping, so the result lies between -360 and 360; for example
                // RotF 0 and RotT π/2 give 90.
                Angle = (RotT - RotF) * 180 / Mathf.PI;
            }
        }
    }
}

/// <summary>
/// Two-finger release after a move: T holds the release frame and F the frame before it, and the
/// same pinch values are derived from them.
/// </summary>
public class XDoubleMoveUpGuestureState : XGuestureState
{
    public Vector3 F0;
    public Vector3 F1;
    public Vector3 T0;
    public Vector3 T1;
    public Vector3 DisF;
    public Vector3 DisT;
    public Vector3 MidF;
    public Vector3 MidT;
    public float RotF;
    public float RotT;
    public Vector3 Trans;
    public float Scale;
    public float Angle;

    public XDoubleMoveUpGuestureState ()
    {
    }

    public override void Analyze(List<Dictionary<int, XTouchState>> t)
    {
        base.Analyze(t);

        if (t.Count > 1 && t[0].Count == 2 && t[1].Count == 2)
        {
            // The current frame must pass DoubleUp and the previous frame DoubleMove, so the
            // gesture fires only on the frame the fingers are lifted after moving.
            Triggered = DoubleUp(t[0][0], t[0][1]) && DoubleMove(t[1][0], t[1][1]);

            if (Triggered)
            {
                T0 = t[0][0].Position;
                T1 = t[0][1].Position;
                F0 = t[1][0].Position;
                F1 = t[1][1].Position;
                
                DisT = T0 - T1;
                DisF = F0 - F1;

                MidT = T1 + DisT / 2;
                MidF = F1 + DisF / 2;
 
                RotT = Mathf.Acos(DisT.x / DisT.magnitude);
                RotT = DisT.y >= 0 ? RotT : (2 * Mathf.PI - RotT);
                RotF = Mathf.Acos(DisF.x / DisF.magnitude);
                RotF = DisF.y >= 0 ? RotF : (2 * Mathf.PI - RotF);

                Trans = MidT - MidF;
                Scale = DisT.magnitude / DisF.magnitude;
                Angle = (RotT - RotF) * 180 / Mathf.PI;
            }
        }
    }
}
