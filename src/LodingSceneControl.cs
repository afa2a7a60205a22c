/*
 * Tilts the ObjScene object to follow device gravity when a gyroscope is reported, or a mouse or
 * touch drag otherwise. Awake picks the input mode once, Start captures the starting rotation, and
 * Update calls the chosen routine each frame. Both routines pass their angles through limitAngle,
 * which wraps and clamps them, pins Z to rot_Z and saves the result as the starting point for the
 * next drag.
 */
using UnityEngine;

public class LodingSceneControl : MonoBehaviour
{
    public float rot_Z = 0;
    public SceneType sceneType;

    public GameObject ObjScene;

    public float sensorMult				= 40;
    public float touchMult				= 0.05F;

    public float rotLimit_X				= -20;
    public float rotMax_X				= 20;

    public float rotLimit_Y				= -20;
    public float rotMax_Y				= 20;

    public float defaultH				= -0.3F;

    private Vector3 gra					= Vector3.zero;
    private Vector3 lastAngle;
    private Vector3 lastMouseDown;
    private bool isDraging = false;
    private bool sensorEnable = true;

    /// <summary>
    /// Distance between the two touches from the previous pinch frame, measured in screen-relative
    /// units from 0 to 1 per axis.
    /// </summary>
    private float mTouchesRange;
    /// <summary>
    /// Starting at -10 makes the first pinch count as a new pinch.
    /// </summary>
    private int mLastPinchFrame = -10;

    private Vector3 mLocalEulerAngles;

    void Awake()
    {
        Input.gyro.enabled = true;
        // This flag is set only here, so the input mode stays fixed for the object's lifetime.
        sensorEnable = SystemInfo.supportsGyroscope;
    }

    void Start()
    {
        Debug.Log("LodingSceneControl");
        // Seeds the saved angles so a drag that starts before any clamp begins from the object's
        // own rotation.
        mLocalEulerAngles = ObjScene.transform.localEulerAngles;
    }

    void Update()
    {
        if (sensorEnable)
            rotByGSensor();
        else
            rotByTouch();
    }

    public void ShowScene()
    {
        Debug.Log("Show");
        ObjScene.SetActive(true);
    }

    public void CloseScene()
    {
        Destroy(ObjScene);
        Destroy(gameObject);
        Input.gyro.enabled = false;
    }

    void OnPressMove()
    {

    }

    void OnPressDouble()
    {
        Vector2 pos1 = new Vector2(GameApp.Input.Touches[0].Position.x / Screen.width, GameApp.Input.Touches[0].Position.y / Screen.height);
        Vector2 pos2 = new Vector2(GameApp.Input.Touches[1].Position.x / Screen.width, GameApp.Input.Touches[1].Position.y / Screen.height);

        float range = Vector2.Distance(pos1, pos2);

        // A gap of more than one frame means a new pinch, so the reference distance is reset and
        // the object does not jump. Example: fingers move from 0.2 to 0.3 apart, so z changes by
        // -0.1.
        if (Time.frameCount - mLastPinchFrame > 1)
            mTouchesRange = range;
        mLastPinchFrame = Time.frameCount;

        ObjScene.transform.position += new Vector3(0, 0, mTouchesRange - range);

        mTouchesRange = range;
    }

    void rotByGSensor()
    {
        //以下为重力感应代码
        Vector3 g = Input.gyro.gravity;//元方案，取得重力感应
        // Example: gravity y of -0.3 equals defaultH, so v is 0 and the X angle is 0.
        float v = g.y - defaultH;//元方案
        float h = g.x;//元方案

        Vector3 v3 = Vector3.zero;//元方案
        v3.x = -sensorMult * v;//元方案
        v3.y = -sensorMult * h;//元方案

        if (sceneType == SceneType.MidAutumn || sceneType == SceneType.Christmas)
        {
            // These two scene types replace the sensorMult mapping. Example: g = (0, -1, 0) gives
            // x = -104 and y = 176, which limitAngle then clamps.
            v3.x = (g.y - 1) * 17 - 70;
            v3.y = (g.x + 1) * 20 + 156;
        }

        ObjScene.transform.localEulerAngles = limitAngle(v3);//元方案，调整视角
    }

    void rotByTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastMouseDown = Input.mousePosition;
            lastAngle = mLocalEulerAngles;
            isDraging = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isDraging = false;
        }

        if (isDraging)
        {
            Vector3 v = Input.mousePosition - lastMouseDown;
            Vector3 v3 = Vector3.zero;
            // Angles are measured from the rotation at mouse-down, not added up frame by frame.
            // Example: a drag 200 px up lowers X by 10 degrees.
            v3.x = -touchMult * v.y + lastAngle.x;
            v3.y = touchMult * v.x + lastAngle.y;

            ObjScene.transform.localEulerAngles = limitAngle(v3);
        }
    }

    private Vector3 limitAngle(Vector3 ang)
    {
        // localEulerAngles come back in the range 0 to 360, so 350 becomes -10 before clamping. Y
        // is wrapped only for Spring.
        if (ang.x > 180.0F)
            ang.x -= 360;
        if (sceneType == SceneType.Spring && ang.y > 180.0F)
            ang.y -= 360;

        if (ang.x < rotLimit_X)
            ang.x = rotLimit_X;
        if (ang.x > rotMax_X)
            ang.x = rotMax_X;

        if (ang.y < rotLimit_Y)
            ang.y = rotLimit_Y;
        if (ang.y > rotMax_Y)
            ang.y = rotMax_Y;

        ang.z = rot_Z;
        // Saved so the next drag in rotByTouch starts from the last clamped angle.
        mLocalEulerAngles = ang;
        return ang;
    }
}
