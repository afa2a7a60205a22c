/*
 * Moves a camera over an activity map from touch input. A one-finger drag pans it inside
 * rectangular bounds and leaves an inertia that fades out. A two-finger pinch switches it between
 * a high far view and a low near view, using tween components added to the camera. Update reads a
 * shared XInput each frame and ignores every gesture while UICamera.lastHit has a collider.
 * mCameraStatus and IsCameraStatusChange link all methods: zoom and target moves set the status at
 * once and raise the flag, and the tween-finished callbacks clear the flag and destroy the tweens.
 */
using UnityEngine;


public class ActivityCameraMoveControl : MonoBehaviour {

    /// <summary>
    /// 摄像到到一定高度的时候结束自由移动
    /// </summary>
    public static float CameraToBigHeight = 140f;

    /// <summary>
    /// Near-view height, also the fixed target height of CameraToSizeAny; like the other static
    /// tuning values it is shared by every instance.
    /// </summary>
    public static float CameraToSmallHeight = 60f;

    /// <summary>
    /// Pitch in degrees that CameraToSmall and CameraToSizeAny tween the camera's local x rotation
    /// to.
    /// </summary>
    public static float CameraToSmallRotateX = 50f;

    /// <summary>
    /// Pitch applied directly on the first OnEnable; CameraToBig never tweens rotation, so the far
    /// view keeps whatever pitch the camera has.
    /// </summary>
    public static float CameraToBigRotateX = 50f;

    /// <summary>
    /// Assigned in Awake, so it points to the most recently awakened instance.
    /// </summary>
    public static ActivityCameraMoveControl Instance;

    /// <summary>
    /// True while a zoom or target move runs. Update ignores one-finger drags while it is set, and
    /// the narrower far-view bounds apply only while it is clear. The finished callbacks reset it.
    /// </summary>
    public bool IsCameraStatusChange = false;

    public Camera mCamera;

    /// <summary>
    /// Per-frame pan offset in world units: set from each drag, then shrunk by SmoothMove after the
    /// drag.
    /// </summary>
    private Vector3 mInertiaVelocity;
    /// <summary>
    /// Smoothing timer that grows by Time.smoothDeltaTime and drops back to 0 once it passes
    /// mInertiaSmoothTime.
    /// </summary>
    private float mInertiaTimeLeft;
    private float mInertiaSmoothTime = 0.3f;
    /// <summary>
    /// Normalized finger distance recorded when a pinch starts; every later pinch frame is compared
    /// with this fixed baseline, not with the previous frame.
    /// </summary>
    private float mTouchesRange = 0;

    private CameraStatus mCameraStatus = CameraStatus.None;

    /// <summary>
    /// Static, so all instances share one input object; it is built in Start.
    /// </summary>
    private static XInput msInput;
    /// <summary>
    /// Marks the first OnEnable after Awake, which snaps the camera to the far pose instead of
    /// marking the view Near.
    /// </summary>
    public bool isFirstIn = true;
   /// <summary>
   /// 摄像机状态
   /// </summary>
    public enum CameraStatus : int
    {
        None,           //等待中
        Far,            //远处看
        Near,           //近处看
        Special,        //点击单个组建
        Other,          //搜索目标移动中
    }

    /// <summary>
    /// The setter only writes the status; it does not touch tweens or IsCameraStatusChange.
    /// </summary>
    public CameraStatus CameraStage { get { return mCameraStatus; } set { this.mCameraStatus = value; } }

    /// <summary>
    /// Because this member is named Input, every Input.Touches inside the class reads XInput and
    /// not UnityEngine.Input.
    /// </summary>
    public static XInput Input 
    {
        get { return msInput; }
    }
	
    void Awake()
    {
        Instance = this;
        isFirstIn = true;

    }

	// Use this for initialization
	void Start () {
        // Update uses msInput, so it must exist before the first Update; Unity calls Start after
        // Awake and OnEnable.
        msInput = new XInput();
        msInput.Init();
	}

    void OnEnable()
    {
        if (isFirstIn)
        {
            // First enable: raise the camera to the far height, pull it 29 units back in z and set
            // the far pitch, with the status still None.
            mCamera.transform.localPosition = new Vector3(mCamera.transform.localPosition.x, CameraToBigHeight, mCamera.transform.localPosition.z - 29);
            mCamera.transform.localRotation = Quaternion.Euler(new Vector3(CameraToBigRotateX, 0, 0));
            isFirstIn = false;
        }
        else
        {
            // Marking the view Near on later enables keeps CameraToSizeAny below from returning
            // early when the previous status was Other.
            mCameraStatus = CameraStatus.Near;
            
        }

        // Either path then tweens to local (0, CameraToSmallHeight, -50); the status stays Other
        // until OnFindTargetFinish sets Near.
        IsCameraStatusChange = true;
        CameraToSizeAny(0, -50);
    }
    
    void Update()
    {
        // The input state is advanced before any touch is read, so the checks below see this
        // frame's touches.
        msInput.Update(Time.deltaTime);
        // A collider under the last UI hit means the touch belongs to the UI, so panning, pinching
        // and inertia all pause.
        if (UICamera.lastHit.collider == null)
        {
            if (Input.Touches.Count == 1 && Input.Touches[0].Phase == XTouchPase.Moved && !IsCameraStatusChange)
            {
                OnPressMove(Input.Touches[0].DeltaPosition);
            }
            if (Input.Touches.Count == 2)
            {
                // When either finger has just touched down, only the baseline distance is recorded
                // and no zoom happens this frame.
                if ((Input.Touches[0].Phase == XTouchPase.Began) || (Input.Touches[1].Phase == XTouchPase.Began))
                {
                    OnPressDoubleDown();
                }
                else if (!((Input.Touches[0].Phase == XTouchPase.Ended) || (Input.Touches[1].Phase == XTouchPase.Ended)))
                {
                    // 2 means the fingers moved closer than the baseline, which zooms out; 1 means
                    // they moved apart, which zooms in; equal distance does nothing. The early
                    // returns also skip SmoothMove for that frame.
                    if (OnPressDouble() == 2)
                    {
                        if (mCameraStatus == CameraStatus.Far)
                        {
                            return;
                        }
                        IsCameraStatusChange = true;
                        CameraToBig();
                    }
                    else if (OnPressDouble() == 1)
                    {
                        if (mCameraStatus == CameraStatus.Near)
                        {
                            return;
                        }
                        IsCameraStatusChange = true;
                        CameraToSmall();
                    }
                }
            }
            // Inertia is applied on every frame no UI was hit, whether a drag happened or not.
            SmoothMove();
        }
    }

    /// <summary>
    /// Turns a drag delta into an immediate camera move, scaled by 0.1 in the far view and 0.05
    /// otherwise. Screen x moves world x and screen y moves world z, both opposite to the finger.
    /// Example: delta (20, -10) in the far view gives velocity (2, -1), so x drops by 2 and z rises
    /// by 1 before clamping. The velocity is also kept for inertia.
    /// </summary>
    public void OnPressMove(Vector3 delta)
    {
        if (mCameraStatus == CameraStatus.Far)
        {
            mInertiaVelocity = delta * 0.1f;
        }
        else
        {
            mInertiaVelocity = delta * 0.05f;
        }
        var cameraVector = new Vector3(mCamera.transform.position.x - mInertiaVelocity.x,
                       mCamera.transform.position.y,
                       mCamera.transform.position.z - mInertiaVelocity.y);
        float Left = 0;
        float Right = 0;
        float Up = 0;
        float Down = 0;
        // A settled far view uses tighter bounds: the top is 64 lower, the left edge 21 further in
        // and the right edge 31 further in. All other cases use the full CommonSettings range.
        if (CameraStage == CameraStatus.Far && !IsCameraStatusChange)
        {
            Up = CommonSettings.ActivityCameraRange_Up - 64;
            Left = CommonSettings.ActivityCameraRange_Left + 21;
            Right = CommonSettings.ActivityCameraRange_Right - 31;
            Down = CommonSettings.ActivityCameraRange_Down;

        }
        else
        {
            Left = CommonSettings.ActivityCameraRange_Left;
            Right = CommonSettings.ActivityCameraRange_Right;
            Up = CommonSettings.ActivityCameraRange_Up;
            Down = CommonSettings.ActivityCameraRange_Down;
        }

        // Clamp x to [Left, Right] and z to [Down, Up]; height is left unchanged.
        if (cameraVector.x > Right)
        {
            cameraVector.x = Right;
        }
        else if (cameraVector.x < Left)
        {
            cameraVector.x = Left;
        }
        if (cameraVector.z > Up)
        {
            cameraVector.z = Up;
        }
        else if (cameraVector.z < Down)
        {
            cameraVector.z = Down;
        }
        mCamera.transform.position = cameraVector;
    }

    /// <summary>
    /// 惯性平滑处理
    /// </summary>
    private void SmoothMove()
    {
        // While the timer is at most 0.3, each frame moves the camera by the current velocity,
        // then lerps the velocity toward zero by the timer value. At timer 0 the velocity is kept
        // whole; at 0.1 it keeps 90%. Past 0.3 the timer restarts at 0, and the already shrunken
        // velocity starts a new cycle.
        if (mInertiaTimeLeft <= mInertiaSmoothTime)
        {
            MoveCameraXYInertia(mInertiaVelocity);
            mInertiaVelocity = Vector3.Lerp(mInertiaVelocity, Vector3.zero, mInertiaTimeLeft);
            mInertiaTimeLeft += Time.smoothDeltaTime;
        }
        else
        {
            mInertiaTimeLeft = 0;
        }
    }

    /// <summary>
    /// Moves the camera by mInertiaVelocity, with the same axis mapping and bounds as OnPressMove.
    /// </summary>
    private void MoveCameraXYInertia(Vector3 delta)
    {
        var cameraVector = new Vector3(mCamera.transform.position.x - mInertiaVelocity.x,
                mCamera.transform.position.y,
                mCamera.transform.position.z - mInertiaVelocity.y);
        float Left = 0;
        float Right = 0;
        float Up = 0;
        float Down = 0;
        if (CameraStage == CameraStatus.Far && !IsCameraStatusChange)
        {
            Up = CommonSettings.ActivityCameraRange_Up - 64;
            Left = CommonSettings.ActivityCameraRange_Left + 21;
            Right = CommonSettings.ActivityCameraRange_Right - 31;
            Down = CommonSettings.ActivityCameraRange_Down;

        }
        else
        {
            Left = CommonSettings.ActivityCameraRange_Left;
            Right = CommonSettings.ActivityCameraRange_Right;
            Up = CommonSettings.ActivityCameraRange_Up;
            Down = CommonSettings.ActivityCameraRange_Down;
        }

        if (cameraVector.x > Right)
        {
            cameraVector.x = Right;
        }
        else if (cameraVector.x < Left)
        {
            cameraVector.x = Left;
        }
        if (cameraVector.z > Up)
        {
            cameraVector.z = Up;
        }
        else if (cameraVector.z < Down)
        {
            cameraVector.z = Down;
        }
        mCamera.transform.position = cameraVector;

    }

    /// <summary>
    /// 判断是否张开双指
    /// </summary>
    /// <returns></returns>
    private int OnPressDouble()
    {
        // Positions are divided by the screen size, so the pinch distance does not depend on
        // resolution; the touch position's x and z parts are used.
        Vector2 firstPos = new Vector2(Input.Touches[0].Position.x / Screen.width,
                                          Input.Touches[0].Position.z / Screen.height);
        Vector2 secondPos = new Vector2(Input.Touches[1].Position.x / Screen.width,
                                           Input.Touches[1].Position.z / Screen.height);
        float NewTouchesRange = Vector2.Distance(firstPos, secondPos);
        if (mTouchesRange > NewTouchesRange)
        {
            return 2;
        }
        else if (mTouchesRange < NewTouchesRange)
        {

            return 1;

        }
        return 0;
    }

    private void OnPressDoubleDown()
    {
        Vector2 firstPos = new Vector2(Input.Touches[0].Position.x / Screen.width,
                                          Input.Touches[0].Position.z / Screen.height);
        Vector2 secondPos = new Vector2(Input.Touches[1].Position.x / Screen.width,
                                           Input.Touches[1].Position.z / Screen.height);
        mTouchesRange = Vector2.Distance(firstPos, secondPos);
    }



    /// <summary>
    /// 摄像机拉远
    /// </summary>
    public void CameraToBig()
    {
        // Does nothing when the view is already far or a target move is running.
        if (mCameraStatus == CameraStatus.Far || mCameraStatus == CameraStatus.Other)
        {
            return;
        }
        // Leftover tweens are destroyed so they cannot fight the new one.
        if (mCamera.gameObject.GetComponent<TweenPosition>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
        }
        if (mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
        GameApp.GuildSystem.UnionActivityControl.ShowNearUi();
        TweenPosition tp = mCamera.gameObject.AddComponent<TweenPosition>();
        tp.enabled = true;
        // The status changes before the tween ends, so later pinch frames in the same gesture hit
        // the early return.
        mCameraStatus = CameraStatus.Far;
        tp.from = mCamera.transform.localPosition;

        // Target is the far height, 45 units back in z, with z capped at -44 and x kept within
        // [-50, 60]. Later checks overwrite earlier ones. Example: from (70, 60, 10), z-45 is -35,
        // which is above -44, and x is above 60, so the target ends as (60, 140, -44).
        if (mCamera.transform.localPosition.z - 45 > -44 ||
        (mCamera.transform.localPosition.x > 60 || mCamera.transform.localPosition.x < -50))
        {
            if (mCamera.transform.localPosition.z - 45 > -44)
            {
                tp.to = new Vector3(mCamera.transform.localPosition.x, CameraToBigHeight, -44);
            }
            if (mCamera.transform.localPosition.x > 60)
            {
                tp.to = new Vector3(60, CameraToBigHeight, mCamera.transform.localPosition.z - 45);
            }
            if (mCamera.transform.localPosition.x < -50)
            {
                tp.to = new Vector3(-50, CameraToBigHeight, mCamera.transform.localPosition.z - 45);
            }
            if (mCamera.transform.localPosition.z - 45 > -44)
            {
                if (mCamera.transform.localPosition.x > 60)
                {
                    tp.to = new Vector3(60, CameraToBigHeight, -44);
                }
            }
            if (mCamera.transform.localPosition.z - 45 > -44)
            {
                if (mCamera.transform.localPosition.x < -50)
                {
                    tp.to = new Vector3(-50, CameraToBigHeight, -44);
                }
            }
        }
        else
        {
            tp.to = new Vector3(mCamera.transform.localPosition.x, CameraToBigHeight, mCamera.transform.localPosition.z - 45);
        }

        tp.method = UITweener.Method.EaseInOut;
        tp.duration = 0.5f;
        // Only a position tween exists here, so completion is hooked on it.
        tp.AddOnFinished(OnMovingFinishToBig);
    }
    /// <summary>
    /// 摄像机推进
    /// </summary>
    public void CameraToSmall()
    {
        // Does nothing when the view is already near or a target move is running.
        if (mCameraStatus == CameraStatus.Near || mCameraStatus == CameraStatus.Other)
        {
            return;
        }
        // Any old tween is removed first so it does not keep running beside the new ones.
        if (mCamera.gameObject.GetComponent<TweenPosition>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
        }
        if (mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
        GameApp.GuildSystem.UnionActivityControl.ShowFarUi();
        TweenPosition tp = mCamera.gameObject.AddComponent<TweenPosition>();
        TweenRotation tr = mCamera.gameObject.AddComponent<TweenRotation>();
        tp.enabled = true;
        tr.enabled = true;
        // Set immediately, so repeated pinch-in frames stop at the guard above.
        mCameraStatus = CameraStatus.Near;
        tp.from = mCamera.transform.localPosition;
        // Drops to the near height and moves 45 units forward in z, the reverse of CameraToBig's
        // 45-unit pull-back, with no bounds applied.
        tp.to = new Vector3(mCamera.transform.localPosition.x, CameraToSmallHeight,
                           mCamera.transform.localPosition.z + 45);
        tp.method = UITweener.Method.EaseInOut;
        tp.duration = 0.5f;

        tr.from = new Vector3(mCamera.transform.localEulerAngles.x,
                              mCamera.transform.localEulerAngles.y,
                              mCamera.transform.localEulerAngles.z);

        tr.to = new Vector3(CameraToSmallRotateX,
                            mCamera.transform.localEulerAngles.y,
                            mCamera.transform.localEulerAngles.z);
        tr.method = UITweener.Method.EaseInOut;
        tr.duration = 0.5f;
        // Both tweens last 0.5 s, so completion is hooked on the rotation tween, and
        // OnMovingFinishToSmall destroys both.
        tr.AddOnFinished(OnMovingFinishToSmall);
    }
    /// <summary>
    /// 摄像机定位到目标
    /// </summary>
    public void CameraToSizeAny(float x,float z)
    {
        // Ignored while another target move runs, so that move is not restarted.
        if (mCameraStatus == CameraStatus.Other)
        {
            return;
        }
        IsCameraStatusChange = true;
        // Existing tweens are destroyed here only when both kinds are present.
        if (mCamera.gameObject.GetComponent<TweenPosition>() != null && mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
        if (mCameraStatus == CameraStatus.Far)
        {
            GameApp.GuildSystem.UnionActivityControl.ShowFarUi();
        }
        TweenPosition tp = mCamera.gameObject.AddComponent<TweenPosition>();
        TweenRotation tr = mCamera.gameObject.AddComponent<TweenRotation>();
        tp.enabled = true;
        tr.enabled = true;
        // Other blocks CameraToBig, CameraToSmall and further calls here until OnFindTargetFinish
        // runs.
        mCameraStatus = CameraStatus.Other;
        tp.from = mCamera.transform.localPosition;
        // x and z are local target coordinates; height is fixed to the near height and the move
        // takes 1 s.
        tp.to = new Vector3(x, CameraToSmallHeight,
                           z);
        tp.duration = 1f;
        tp.method = UITweener.Method.EaseInOut;
        tr.from = new Vector3(mCamera.transform.localEulerAngles.x,
                              mCamera.transform.localEulerAngles.y,
                              mCamera.transform.localEulerAngles.z);
        tr.to = new Vector3(CameraToSmallRotateX,
                            mCamera.transform.localEulerAngles.y,
                            mCamera.transform.localEulerAngles.z);
        tr.duration = 1f;
        tr.method = UITweener.Method.EaseInOut;
        
        tp.AddOnFinished(OnFindTargetFinish);
    }

    /// <summary>
    /// 达到极限  拉远结束
    /// </summary>
    public void OnMovingFinishToBig()
    {
        // Clearing the flag lets drags resume and turns the tighter far-view bounds back on.
        IsCameraStatusChange = false;
        if (mCamera.gameObject.GetComponent<TweenPosition>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
        }
    }
    /// <summary>
    /// 达到极限  推进结束
    /// </summary>
    public void OnMovingFinishToSmall()
    {
        IsCameraStatusChange = false;
        if (mCamera.gameObject.GetComponent<TweenPosition>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
        }
        if (mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
    }

    public void OnMovingFinishSpecialToSmall()
    {

    }
    /// <summary>
    /// 搜索目标结束
    /// </summary>
    public void OnFindTargetFinish()
    {
        // Arriving counts as the near view, so the next pinch-in is ignored and a pinch-out zooms
        // far.
        IsCameraStatusChange = false;
        mCameraStatus = CameraStatus.Near;
        if (mCamera.gameObject.GetComponent<TweenPosition>() != null && mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());            
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
    }
    /// <summary>
    /// 摄像机初始化
    /// </summary>
    public void CameraInit()
    {
        // Snaps to a fixed local pose and sets fog distances; it changes neither the status nor
        // the flag.
        mCamera.transform.localPosition = new Vector3(0, 10, -12);
        mCamera.transform.localRotation = Quaternion.Euler(new Vector3(20, 0, 0));
        RenderSettings.fogStartDistance = 35f;
        RenderSettings.fogEndDistance = 50f;
    }

}
