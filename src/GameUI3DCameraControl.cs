/*
 * Turns on a 3D preview camera whose viewport is bounded by two UI transforms, and can swap in a
 * model posed at CenterPoint.
 */
using UnityEngine;

public class GameUI3DCameraControl : MonoBehaviour
{
    public Transform CenterPoint;
    public UIViewport ViewPort;

    private GameObject ObjShow;

    public void OpenCamera(Transform topleft, Transform bottomRight, string prefabPath = "")
    {
        gameObject.SetActive(true);
        ViewPort.topLeft = topleft;
        ViewPort.bottomRight = bottomRight;
        // An empty path only re-enables the camera and re-bounds the viewport, keeping any model
        // already shown; a non-empty path destroys the previous model first.
        if (prefabPath.Length > 0)
        {
            if (ObjShow != null)
            {
                GameObject.Destroy(ObjShow);
            }
            GameObject obj = GameApp.InstantiatePrefab(prefabPath);
            // The AnimationController is removed, and the model's Animation then loops the Stand
            // clip.
            GameObject.Destroy(obj.GetComponent<AnimationController>());
            // Position and scale are copied from CenterPoint before the model is parented to it.
            obj.transform.position = CenterPoint.position;
            obj.transform.localScale = CenterPoint.localScale;
            obj.transform.parent = CenterPoint;
            obj.GetComponent<Animation>().Play("Stand");
            obj.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            ObjShow = obj;
        }
    }
    public void CloseCamera()
    {
        gameObject.SetActive(false);
    }
}
