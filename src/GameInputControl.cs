/*
 * Turns per-frame touches into GameGui taps, drags and pinch zoom, and handles the Escape and Q
 * keys. Touch handling runs only while one of the listed panels is active, or the formation panel
 * in Edit state. It is skipped whenever the UI camera has a hit or NGController blocks clicks or
 * rays. One-finger touches become press, move and release, and a release within 0.2 s of the press
 * counts as a tap. Two-finger touches become a pinch whose distance change drives zoom.
 */
using UnityEngine;

public class GameInputControl : MonoBehaviour {
	/// <summary>
    /// 点击时间
	/// </summary>
	private float mOnclickTimeLeft = 0;
    
    /// <summary>
    /// A release must come within this many seconds of the press to count as a tap.
    /// </summary>
    private float mOnclickTimeLeftMax = 0.2F;
    
    /// <summary>
    /// Screen-normalised distance between two touches; set when a second finger presses and updated
    /// on every pinch frame.
    /// </summary>
    private float mTouchesRange = 0.0f;
    
    /// <summary>
    /// Collider the UI camera last hit; comparing against it refreshes the idle timestamp only when
    /// the hovered collider changes.
    /// </summary>
    private Collider mLastUIHit = null;

	// Update is called once per frame
    void Update ()
    {
        switch (GameApp.GameGui.ActiveUIPanel)
        {
            case EUiPanel.Arrows:
            case EUiPanel.BuildFunction:
            case EUiPanel.BuildOKorNo:
            case EUiPanel.CastleTheme:
            case EUiPanel.Combat:
            case EUiPanel.MainMenu:
            case EUiPanel.Replay:
            case EUiPanel.Timing:
            case EUiPanel.Visit:
            case EUiPanel.Guild:
                InputCheck(Time.deltaTime);
                break;
            case EUiPanel.Formation:
                FormationController formation = GameApp.GameGui.GetUI(EUiPanel.Formation) as FormationController;
                // In the formation panel, world input is mapped only while it is in Edit state.
                if (formation.State == FormationController.EFormationState.Edit)
                {
                    InputCheck(Time.deltaTime);
                }
                break;
        }

             
        // Escape is checked on every panel, regardless of the touch gating above.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("*************ActiveUIPanel:" + GameApp.GameGui.ActiveUIPanel + "******" + !GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject.activeSelf);
            // With no player town and the Curtain panel hidden, Escape opens the two-button window
            // with Type 1; with a town, nothing happens while NGController.mIsNGing is set.
            if (GameApp.GameWorld.PlayerTown == null && !GameApp.GameGui.GetUI(EUiPanel.Curtain).gameObject.activeSelf)
            {
                XTable yesOrNo = new XTable();
                yesOrNo["Type"] = 1;
                GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, yesOrNo);
            }
            else if (GameApp.GameWorld.PlayerTown != null && !NGController.mIsNGing)
            {
                // A false return means the active panel did not handle Back, so the same
                // two-button window opens instead.
                if (!GameApp.GameGui.GetUI(GameApp.GameGui.ActiveUIPanel).ReturnBack())
                {
                    Debug.Log("Not Handle:" + GameApp.GameGui.ActiveUIPanel);
                    XTable yesOrNo = new XTable();
                    yesOrNo["Type"] = 1;
                    GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, yesOrNo);
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Q))
        {
            GameApp.ReloadLevel();
        }
    }
    
    private void InputCheck(float delta)
    {
        // While the pointer is over UI, or NGController disallows clicks or rays, world input is
        // skipped and only the hover change updates the idle timestamp.
        if (UICamera.lastHit.collider != null
            || !NGController.mIsCanClick
            || !NGController.CanRay)
        {
            if (GameApp.GameWorld.PlayerTown != null && UICamera.lastHit.collider != mLastUIHit)
            {
                mLastUIHit = UICamera.lastHit.collider;
                GameApp.GameWorld.mLastHandleTime = GameApp.GameSystemTime;
            }
            return;
        }


        if (GameApp.Input.Touches.Count == 1)
        {
            if (GameApp.Input.Touches[0].Phase == XTouchPase.Began)
            {
                OnPressDown();
            }
            else if (GameApp.Input.Touches[0].Phase == XTouchPase.Ended)
            {
                OnPressUp();
            }
            else if (GameApp.Input.Touches[0].Phase == XTouchPase.Moved)
            {
                // Drags pass when NGController.mIsNGing is off, or when it is on and CanMoveCamera
                // is set.
                if (!NGController.mIsNGing || NGController.mIsNGing && NGController.CanMoveCamera)
                {
                    OnPressMove();
                }
            }
            // The tap timer and idle timestamp advance on every single-touch frame, whatever the
            // phase.
            mOnclickTimeLeft += delta;
            GameApp.GameWorld.mLastHandleTime = GameApp.GameSystemTime;
        }
        else if (GameApp.Input.Touches.Count == 2)
        {
            // A new second finger starts a pinch and a lifted one ends it; the pinch itself is
            // skipped while NGController.mIsNGing is set.
            if (GameApp.Input.Touches[0].Phase == XTouchPase.Began || GameApp.Input.Touches[1].Phase == XTouchPase.Began)
            {
                OnPressDoubleDown();
            }
            else if (GameApp.Input.Touches[0].Phase == XTouchPase.Ended || GameApp.Input.Touches[1].Phase == XTouchPase.Ended)
            {
                OnPressDoubleUp();
            }
            else
            if (!NGController.mIsNGing)
            {
                OnPressDouble();
            }
        }
    }
    
    void OnPressDown()
    {
        if (GameApp.Input.Touches.Count != 1)
        {
            return;
        }
        // Resets the tap timer at the press so OnPressUp measures how long it was held.
        mOnclickTimeLeft = 0;
        GameApp.GameGui.OnPressDown();
    }

    void OnPressDoubleDown()
    {
        // Positions are divided by the screen size so the distance does not depend on resolution;
        // for example, two fingers at opposite side edges at the same height give 1.
        Vector2 touch1 = new Vector2(
                GameApp.Input.Touches[0].Position.x / Screen.width,
                GameApp.Input.Touches[0].Position.y /

 Screen.height);
        Vector2 touch2 = new Vector2(
                GameApp.Input.Touches[1].Position.x / Screen.width,
                GameApp.Input.Touches[1].Position.y / Screen.height);
        mTouchesRange = Vector2.Distance(touch1, touch2);
    }

    void OnPressDoubleUp()
    {
        GameApp.GameGui.OnPressDoubleUp();
    }

    void OnPressUp()
    {
        if (GameApp.Input.Touches.Count == 1)
        {
            bool isOnclick = false;
            // For example, a release 0.15 s after the press is a tap, and one after 0.25 s is not.
            if (mOnclickTimeLeft < mOnclickTimeLeftMax)
            {
                isOnclick = true;
            }
            GameApp.GameGui.OnPressUp(isOnclick);
        }
        // Runs on every release, tap or not.
        GameApp.Input.ResetMousePosition();
    }

    void OnPressMove()
    {
        if (GameApp.Input.Touches.Count != 1)
        {
            return;
        }
        GameApp.GameGui.OnPressMove(GameApp.Input.Touches[0].DeltaPosition);
    }

    void OnPressDouble()
    {
        Vector2 touch1 = new Vector2(
                GameApp.Input.Touches[0].Position.x / Screen.width, 
                GameApp.Input.Touches[0].Position.y / Screen.height);
        Vector2 touch2 = new Vector2(
                GameApp.Input.Touches[1].Position.x / Screen.width,
                GameApp.Input.Touches[1].Position.y / Screen.height);
        float currentRange = Vector2.Distance(touch1, touch2);
        // Spreading fingers makes the difference negative; for example, going from 0.30 to 0.35
        // apart gives (0.30 - 0.35) * 300 = -15. The first finger's movement also pans, and the
        // current distance is stored for the next frame.
        GameApp.GameGui.OnPressDouble((mTouchesRange - currentRange) * 300);
        GameApp.GameGui.OnPressMove(GameApp.Input.Touches[0].DeltaPosition);
        mTouchesRange = currentRange;
    }
 }
