/*
 * After InitFly, moves this object each frame along a cubic Bezier from p0 to p3, with p1 and p2
 * as controls, and destroys it once t passes 1.
 */
using UnityEngine;


public class CollectFly : MonoBehaviour 
{
    private Vector2 p0 = new Vector2();  //起點
	private Vector2 p1 = new Vector2();	 //控制点1
	private Vector2 p2 = new Vector2();	 //控制点2
	private Vector2 p3 = new Vector2();	 //终点
	private float t = 0f;                //步长

    private bool mIsFly = false;
    private Bezier myBezier;
    void Update() 
    {
        if (mIsFly)
        {
            // The fixed per-frame step ignores deltaTime, so a flight lasts about 67 frames
            // whatever the frame rate.
            t += 0.015f;
            myBezier = new Bezier(p0, p1, p2, p3);
            Vector2 vv2 = myBezier.GetPointAtTime(t);
            // Z is forced to 0; the last point drawn is at t of about 1.005.
            transform.position = new Vector3(vv2.x, vv2.y, 0);
            if (t > 1)
            {
                mIsFly = false;
                Destroy(gameObject);
            }
        }
    }

    public void InitFly(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
    {
        this.p0 = p0;
        this.p1 = p1;
        this.p2 = p2;
        this.p3 = p3;

        mIsFly = true;
    }
}
