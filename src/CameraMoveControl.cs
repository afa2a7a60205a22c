/*
 * Drives a map camera between a far overview and a near view, using one-finger drag to pan and a
 * two-finger pinch to switch views. Update reads touches from a static XInput each frame. It pans
 * through OnPressMove and then SmoothMove's decaying inertia, both clamped to the CommonSettings
 * bounds, and a pinch calls CameraToBig or CameraToSmall. Each transition replaces the camera's
 * TweenPosition/TweenRotation pair and sets mCameraStatus, and IsCameraStatusChange stays true
 * until a finish callback clears it, which blocks dragging meanwhile. CameraToSizeAny holds status
 * Other during its tween, which makes the other transitions return early, and OnFindTargetFinish
 * turns it into Near.
 */
using UnityEngine;

public class CameraMoveControl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds the last instance that awoke.
    /// </summary>
    public static CameraMoveControl Instance;

    /// <summary>
    /// Target camera heights and X tilts in degrees: Big/Far uses 65 and 40, Small/Near uses 21 and
    /// 40.
    /// </summary>
    public static float CameraToBigHeight = 65.0f;

    public static float CameraToSmallHeight = 21.0f;

    public static float CameraToSmallRotateX = 40.0f;

    public static float CameraToBigRotateX = 40.0f;

    public static float CameraSpecialHeight = 14.0f;


    public static float CameraSpecialRotateX = 20.0f;

    /// <summary>
    /// Current camera mode: None before the first transition, Far and Near are the two zoom levels,
    /// and Other is held while CameraToSizeAny's tween runs.
    /// </summary>
    public enum CameraStatus
    {
        None,

        Far,

        Near,
        
        Special,

        Other,
    }



    /// <summary>
    /// True from the start of a transition until its finish callback; while true, one-finger drags
    /// are ignored and the Far upper clamp is not tightened.
    /// </summary>
    public bool IsCameraStatusChange;
    public Camera mCamera;

    /// <summary>
    /// Pan offset per frame in world units, taken from the last drag and decayed by SmoothMove.
    /// </summary>
    private Vector3 mInertiaVelocity;

    private float mInertiaSmoothTime = 0.8f;

    /// <summary>
    /// Elapsed inertia time, counted up to mInertiaSmoothTime and then reset to 0.
    /// </summary>
    private float mInertiaTimeLeft;

    /// <summary>
    /// Normalized distance between the two fingers, recorded when a pinch begins; OnPressDouble
    /// compares against it.
    /// </summary>
    private float mTouchesRange;

    private CameraStatus mCameraStatus = CameraStatus.None;

    /// <summary>
    /// Static, so all instances share one input source; it is created in Start.
    /// </summary>
    private static XInput msInput;

    /// <summary>
    /// The first enable places the camera at the far height; later enables switch to Near and show
    /// the level.
    /// </summary>
    public bool isFirstIn = true;

    public CameraStatus CameraStage
    {
        get { return mCameraStatus; }
        set { mCameraStatus = value; }
    }

    /// <summary>
    /// Inside this class the name Input resolves to this property, not to UnityEngine.Input.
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
    void Start()
    {      
        msInput = new XInput();
        msInput.Init();
    }

    void OnEnable()
    {
        // Ray hit checks on the level manager are turned on for any settled battle type other than
        // NGAttack; OnDisable turns them off under the same condition.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.NGAttack )
        {
            GameApp.GuildSystem.PveLevelManager.StartRayHitCheck = true;
        }

        if (isFirstIn)
        {
            // Example: local position (3, 21, 10) becomes (3, 65, -19) with a 40-degree tilt.
            mCamera.transform.localPosition = new Vector3(mCamera.transform.localPosition.x, CameraToBigHeight,
                mCamera.transform.localPosition.z - 29);
            mCamera.transform.localRotation = Quaternion.Euler(new Vector3(CameraToBigRotateX, 0, 0));
           
            isFirstIn = false;
        }
        else 
        {
            mCameraStatus = CameraStatus.Near;
            GameApp.GuildSystem.PveLevelManager.ShowLevel();
        }

        IsCameraStatusChange = true;
        
        // Both branches end by tweening toward the current level, offset 22 units back on Z, which
        // holds status Other until OnFindTargetFinish.
        Vector3 pos = GameApp.GuildSystem.PveLevelManager.GetCurrentLevel().transform.position;
        CameraToSizeAny(pos.x, pos.z - 22f);
    }

    void OnDisable()
    {
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.NGAttack)
        {
            GameApp.GuildSystem.PveLevelManager.StartRayHitCheck = false;
        }

        if (GameApp.GuildSystem.PveLevelManager != null)
        {
            if (GameApp.GuildSystem.PveLevelManager.BigPlayerHeadPrefab != null)
            {
                // Restores the heads: big ones shrink to 0.01 scale and small ones become active.
                GameApp.GuildSystem.PveLevelManager.BigPlayerHeadPrefab.transform.localScale = Vector3.one * 0.01f;
            }

            if (GameApp.GuildSystem.PveLevelManager.SmallPlayerHeadPrefab != null)
            {
                GameApp.GuildSystem.PveLevelManager.SmallPlayerHeadPrefab.SetActive(true);
            }

            // FriendsHeadSmallList is indexed with the big list's index, so the small list must be
            // at least as long.
            for (int i = 0; i < GameApp.GuildSystem.PveLevelManager.FriendsHeadBigList.Count; i++)
            {
                GameApp.GuildSystem.PveLevelManager.FriendsHeadBigList[i].transform.localScale = Vector3.one * 0.01f;
                GameApp.GuildSystem.PveLevelManager.FriendsHeadSmallList[i].SetActive(true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        msInput.Update(Time.deltaTime);

        // Input is handled only when ray checks are on and the last UI raycast hit no collider, so
        // touches on UI widgets don't move the camera; inertia also runs only inside this guard.
        if (GameApp.GuildSystem.PveLevelManager.StartRayHitCheck && UICamera.lastHit.collider == null )
        {
            if (Input.Touches.Count == 1)
            {
                if (Input.Touches[0].Phase == XTouchPase.Moved && ! IsCameraStatusChange)
                {
                    OnPressMove(Input.Touches[0].DeltaPosition);
                }
            }

            if (Input.Touches.Count == 2)
            {
                var vTouchAPhase = Input.Touches[0].Phase;
                var vTouchBPhase = Input.Touches[1].Phase;

                // A newly placed finger records the starting finger distance, and later frames
                // compare against it, so the zoom direction comes from the whole gesture rather
                // than the last frame.
                if (vTouchAPhase == XTouchPase.Began || vTouchBPhase == XTouchPase.Began)
                {
                    OnPressDoubleDown();
                }
                else if (vTouchAPhase == XTouchPase.Ended || vTouchBPhase == XTouchPase.Ended)
                {
                    // do nothing
                }
                else
                {
                    // A result of 2 means the fingers moved closer, leading to Far; 1 means they
                    // spread, leading to Near; 0 (same distance) does nothing.
                    if (this.OnPressDouble() == 2)
                    {
                        if (this.mCameraStatus == CameraStatus.Far) return;
                        IsCameraStatusChange = true;
                        this.CameraToBig();
                    }
                    else if (this.OnPressDouble() == 1)
                    {
                        if (this.mCameraStatus == CameraStatus.Near) return;
                        IsCameraStatusChange = true;
                        this.CameraToSmall();
                    }
                }
            }

            SmoothMove();
        }

    }


    /// <summary>
    /// 拖拽平移方法
    /// </summary>
    /// <param name="delta"></param>
    public void OnPressMove(Vector3 delta)
    {
        if (mCameraStatus == CameraStatus.Far)
        {
            // Far pans three times as far per pixel as the other modes; for example, delta (10, 5)
            // in Far gives velocity (0.3, 0.15).
            mInertiaVelocity = delta*0.03f;
        }
        else
        {
            mInertiaVelocity = delta*0.01f;
        }
        // Screen X maps to world X and screen Y to world Z, and both are subtracted, so the camera
        // moves against the drag direction.
        Vector3 pos = new Vector3(mCamera.transform.position.x - mInertiaVelocity.x, mCamera.transform.position.y,
                                  mCamera.transform.position.z - mInertiaVelocity.y);

        float left = CommonSettings.CameraRange_Left;
        float right = CommonSettings.CameraRange_Right;
        float up = CommonSettings.CameraRange_Up;
        float down = CommonSettings.CameraRange_Down;
        if (this.CameraStage == CameraStatus.Far)
        {
            // In Far, once this object's local Z is above -14 and no transition is running, the
            // upper Z limit drops to -14.
            if (this.transform.localPosition.z > -14 && !IsCameraStatusChange)
            {
                up = -14;
            }
        }
        // Each axis is clamped to its range, with right and up checked first.
        if (pos.x > right)
        {
            pos.x = right;
        }
        else if (pos.x < left)
        {
            pos.x = left;
        }
        if (pos.z > up)
        {
            pos.z = up;
        }
        else if (pos.z < down)
        {
            pos.z = down;
        }
        mCamera.transform.position = pos;
    }


    private void SmoothMove()
    {
        // While the timer is within 0.8 s, the camera moves by the velocity each frame, and the
        // velocity is then lerped toward zero by the growing timer, so it shrinks faster over time
        // (at 0.5 s it halves). Past 0.8 s the timer resets to 0 and the cycle repeats with
        // whatever velocity remains.
        if (mInertiaTimeLeft <= mInertiaSmoothTime)
        {
            this.MoveCameraXYInertia(mInertiaVelocity);

            mInertiaVelocity = Vector3.Lerp(mInertiaVelocity, Vector3.zero, mInertiaTimeLeft);
            mInertiaTimeLeft += Time.smoothDeltaTime;
        }
        else
        {
            mInertiaTimeLeft = 0;
        }
    }

    /// <summary>
    /// Performs the same step and clamp as OnPressMove, but uses the stored mInertiaVelocity.
    /// </summary>
    private void MoveCameraXYInertia(Vector3 delta)
    {
        Vector3 pos = new Vector3(mCamera.transform.position.x - mInertiaVelocity.x, mCamera.transform.position.y,
                                 mCamera.transform.position.z - mInertiaVelocity.y);

        float left = CommonSettings.CameraRange_Left;
        float right = CommonSettings.CameraRange_Right;
        float up = CommonSettings.CameraRange_Up;
        float down = CommonSettings.CameraRange_Down;
        if (this.CameraStage == CameraStatus.Far)
        {
            if (this.transform.localPosition.z > -14 && !IsCameraStatusChange)
            {
                up = -14;
            }
        }

        if (pos.x > right)
        {
            pos.x = right;
        }
        else if (pos.x < left)
        {
            pos.x = left;
        }
        if (pos.z > up)
        {
            pos.z = up;
        }
        else if (pos.z < down)
        {
            pos.z = down;
        }
        mCamera.transform.position = pos;
    }

  // 用两指触碰位置的矢量差表示
    private int OnPressDouble()
    {
        // Positions are divided by the screen size so the distance doesn't depend on resolution;
        // the touch's Z component is used as the vertical coordinate.
        Vector2 v2P0 = new Vector2(Input.Touches[0].Position.x / Screen.width, Input.Touches[0].Position.z / Screen.height);
        Vector2 v2P1 = new Vector2(Input.Touches[1].Position.x / Screen.width, Input.Touches[1].Position.z / Screen.height);
        float newRange = Vector2.Distance(v2P0, v2P1);

        if (mTouchesRange < newRange)
        {
            return 1;
        }
        else if (mTouchesRange > newRange)
        {
            return 2;
        }
        else
        {
            return 0;
        }
    }


    // 用两指触碰位置的矢量差表示
    private void OnPressDoubleDown()
    {
        Vector2 v2P0 = new Vector2(Input.Touches[0].Position.x / Screen.width, Input.Touches[0].Position.z / Screen.height);
        Vector2 v2P1 = new Vector2(Input.Touches[1].Position.x / Screen.width, Input.Touches[1].Position.z / Screen.height);

        this.mTouchesRange = Vector2.Distance(v2P0, v2P1);
    }

    public void CameraToBig()
    {
       
        // Does nothing if the camera is already Far or while CameraToSizeAny's tween holds Other.
        if (this.mCameraStatus == CameraStatus.Far || mCameraStatus == CameraStatus.Other)
        {
            return;
        }

        // Old tweens are removed only when both exist, so a new pair doesn't stack on a running
        // one.
        if (this.mCamera.gameObject.GetComponent<TweenPosition>() != null &&
            this.mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
        // The level is hidden before zooming out, and CameraToSmall shows it again.
        GameApp.GuildSystem.PveLevelManager.HideLevel();
        TweenPosition tweenPosition = mCamera.gameObject.AddComponent<TweenPosition>();
        TweenRotation tweenRotation = mCamera.gameObject.AddComponent<TweenRotation>();
        tweenPosition.enabled = true;
        tweenRotation.enabled = true;
        mCameraStatus = CameraStatus.Far;

        tweenPosition.from = mCamera.transform.localPosition;

        // Moves back 45 on Z but not past -14: from z = 20 the target is -25, while from z = 40
        // the result -5 is above -14, so -14 is used.
        if (mCamera.transform.localPosition.z - 45 > -14f)
            tweenPosition.to = new Vector3(mCamera.transform.localPosition.x, CameraToBigHeight,
                -14f);
        else
            tweenPosition.to = new Vector3(mCamera.transform.localPosition.x, CameraToBigHeight,
               mCamera.transform.localPosition.z - 45);

        tweenPosition.method = UITweener.Method.EaseInOut;
        tweenPosition.duration = 0.5f;


        tweenRotation.from = new Vector3(mCamera.transform.localEulerAngles.x,
            mCamera.transform.localEulerAngles.y,
            mCamera.transform.localEulerAngles.z);

        tweenRotation.to = new Vector3(CameraToBigRotateX, mCamera.transform.localEulerAngles.y,
            mCamera.transform.localEulerAngles.z);
        tweenRotation.duration = 0.5f;
        tweenRotation.method = UITweener.Method.EaseInOut;
        // Completion is driven by the rotation tween; both tweens last 0.5 s.
        tweenRotation.AddOnFinished(new EventDelegate(OnMovingFinishToBig));
    }

    public void CameraToSmall()
    {
        if (this.mCameraStatus == CameraStatus.Near || mCameraStatus == CameraStatus.Other)
        {
            return;
        }

        if (this.mCamera.gameObject.GetComponent<TweenPosition>() != null &&
            this.mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
        GameApp.GuildSystem.PveLevelManager.ShowLevel();
        TweenPosition tweenPosition = mCamera.gameObject.AddComponent<TweenPosition>();
        TweenRotation tweenRotation = mCamera.gameObject.AddComponent<TweenRotation>();
        tweenPosition.enabled = true;
        tweenRotation.enabled = true;
        mCameraStatus = CameraStatus.Near;

        tweenPosition.from = mCamera.transform.localPosition;
        // Moves forward 45 on Z to height 21, the inverse of CameraToBig's unclamped case.
        tweenPosition.to = new Vector3(mCamera.transform.localPosition.x, CameraToSmallHeight, mCamera.transform.localPosition.z + 45);
        tweenPosition.method = UITweener.Method.EaseInOut;
        tweenPosition.duration = 0.5f;

        tweenRotation.from = new Vector3(mCamera.transform.localEulerAngles.x,
            mCamera.transform.localEulerAngles.y,
            mCamera.transform.localEulerAngles.z);

        tweenRotation.to = new Vector3(CameraToSmallRotateX, mCamera.transform.localEulerAngles.y,
            mCamera.transform.localEulerAngles.z);
        tweenRotation.method = UITweener.Method.EaseInOut;
        tweenRotation.duration = 0.5f;
        tweenRotation.AddOnFinished(new EventDelegate(OnMovingFinishToSmall));
    }


    /// <summary>
    /// Tweens from wherever the camera is to the near height over 0.8 s, and its finish callback
    /// then chains into CameraToSizeAny to center on the current level.
    /// </summary>
    public void CameraSpecialToNear()
    {
        if (this.mCameraStatus == CameraStatus.Near || mCameraStatus == CameraStatus.Other)
        {
            return;
        }
        IsCameraStatusChange = true;
        if (this.mCamera.gameObject.GetComponent<TweenPosition>() != null &&
            this.mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
        // Shows the level only when the camera is coming from above the near height.
        if (mCamera.transform.localPosition.y > CameraToSmallHeight)
            GameApp.GuildSystem.PveLevelManager.ShowLevel();
        
        TweenPosition tweenPosition = mCamera.gameObject.AddComponent<TweenPosition>();
        TweenRotation tweenRotation = mCamera.gameObject.AddComponent<TweenRotation>();
        tweenPosition.enabled = true;
        tweenRotation.enabled = true;

        tweenPosition.from = mCamera.transform.localPosition;
        tweenPosition.to = new Vector3(mCamera.transform.localPosition.x, CameraToSmallHeight,
            mCamera.transform.localPosition.z - 2);
        tweenPosition.method = UITweener.Method.EaseInOut;
        tweenRotation.method = UITweener.Method.EaseInOut;
        mCameraStatus = CameraStatus.Near;
        tweenPosition.duration = 0.8f;
        
        tweenRotation.from = new Vector3(mCamera.transform.localEulerAngles.x,
            mCamera.transform.localEulerAngles.y,
            mCamera.transform.localEulerAngles.z);

        tweenRotation.to = new Vector3(CameraToSmallRotateX, mCamera.transform.localEulerAngles.y,
            mCamera.transform.localEulerAngles.z);
        tweenRotation.duration = 0.8f;
        tweenRotation.AddOnFinished(new EventDelegate(OnMovingFinishSpecialToSmall));
    }

    /// <summary>
    /// Tweens to (x, near height, z) over 1 s with the near tilt; callers pass a level position
    /// with a Z offset of -22.
    /// </summary>
    public void CameraToSizeAny(float x, float z)
    {
        if (this.mCameraStatus == CameraStatus.Other)
        {
            return;
        }
        IsCameraStatusChange = true;
        if (this.mCamera.gameObject.GetComponent<TweenPosition>() != null &&
            this.mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
        // Leaving Far needs the level shown, since CameraToBig hid it.
        if(mCameraStatus == CameraStatus.Far)
        GameApp.GuildSystem.PveLevelManager.ShowLevel();
        TweenPosition tweenPosition = mCamera.gameObject.AddComponent<TweenPosition>();
        TweenRotation tweenRotation = mCamera.gameObject.AddComponent<TweenRotation>();
        tweenPosition.enabled = true;
        tweenRotation.enabled = true;
        // Set after the ShowLevel check above, which needs the previous status.
        mCameraStatus = CameraStatus.Other;

        tweenPosition.from = mCamera.transform.localPosition;
        tweenPosition.to = new Vector3(x, CameraToSmallHeight ,
            z);
        tweenPosition.duration = 1.0f;
        tweenPosition.method = UITweener.Method.EaseInOut;

        tweenRotation.from = new Vector3(mCamera.transform.localEulerAngles.x,
          mCamera.transform.localEulerAngles.y,
          mCamera.transform.localEulerAngles.z);

        tweenRotation.to = new Vector3(CameraToSmallRotateX, mCamera.transform.localEulerAngles.y,
            mCamera.transform.localEulerAngles.z);
        tweenRotation.duration = 1.0f;
        tweenRotation.method = UITweener.Method.EaseInOut;
        // Unlike the other transitions, the finish callback sits on the position tween; both
        // tweens last 1 s.
        tweenPosition.AddOnFinished(new EventDelegate(OnFindTargetFinish));
    }

    /// <summary>
    /// The finish callbacks clear the change flag so dragging works again, and remove the finished
    /// tweens.
    /// </summary>
    public void OnMovingFinishToBig()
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
        // Uses the level's local position, whereas OnEnable uses its world position.
        CameraToSizeAny(GameApp.GuildSystem.PveLevelManager.GetCurrentLevel().transform.localPosition.x, GameApp.GuildSystem.PveLevelManager.GetCurrentLevel().transform.localPosition.z - 22);
    }

    public void OnFindTargetFinish()
    {
        IsCameraStatusChange = false;
        // Ends the Other state so that pinches and CameraToBig/Small work again.
        mCameraStatus = CameraStatus.Near;
        if (mCamera.gameObject.GetComponent<TweenPosition>() != null && mCamera.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(mCamera.gameObject.GetComponent<TweenPosition>());
            Destroy(mCamera.gameObject.GetComponent<TweenRotation>());
        }
    }

    /// <summary>
    /// Sets a fixed close-up pose: position (0, 10, -12), a 20-degree tilt, and fog from 35 to 50.
    /// </summary>
    public void CameraInit()
    {
        mCamera.transform.localPosition = new Vector3(0.0f, 10.0f, -12.0f);

        mCamera.transform.localRotation = Quaternion.Euler(new Vector3(20.0f, 0, 0));

        RenderSettings.fogStartDistance = 35;
        RenderSettings.fogEndDistance = 50;
    }
}
