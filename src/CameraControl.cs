using UnityEngine;

/// <summary>
/// The control on the main camera, the one that shows the town; Instance is how town objects
/// (monsters, heroes) reach that camera to put their labels on the screen.
/// </summary>
public class CameraControl : MonoBehaviour
{
    private static CameraControl msInstance;

    /// <summary>
    /// The control of the main camera; it is added to the main camera when the scene did not give
    /// it one.
    /// </summary>
    public static CameraControl Instance
    {
        get
        {
            if (msInstance == null && Camera.main != null)
            {
                msInstance = Camera.main.GetComponent<CameraControl>();
                if (msInstance == null)
                {
                    msInstance = Camera.main.gameObject.AddComponent<CameraControl>();
                }
            }
            return msInstance;
        }
    }

    void Awake()
    {
        msInstance = this;
    }

    void OnDestroy()
    {
        if (msInstance == this)
        {
            msInstance = null;
        }
    }
}
