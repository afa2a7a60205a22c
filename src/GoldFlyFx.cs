/*
 * Flies a coin effect along a four-point curve from EmitterPos to the screen spot of a UI element.
 * The target is recomputed every frame so the coin follows the element, and the object is
 * destroyed once the flight time is used up.
 */
using UnityEngine;

public class GoldFlyFx : MonoBehaviour {

	public Vector3 EmitterPos;
	public Transform UITargetTrans;
	private float BezierFlyTotalTime = 4.5f;
	private float mFlyElapsedTime = 0;

	private Vector3 mTarget2TargetControl = Vector3.zero;
	private Vector3 mEmiter2EmiterControl = Vector3.zero;
	private float mFlyAcceleration = 1.04532f;
	private float ZDepth = 0;
	// Use this for initialization
	void Start () {

		// Flight time becomes a random value from 2.25 to 4.5 seconds. Start and target share one
		// random depth, so the path stays in one depth plane.
		BezierFlyTotalTime = Random.RandomRange(Mathf.Abs(BezierFlyTotalTime)*0.5f,Mathf.Abs(BezierFlyTotalTime));
		mEmiter2EmiterControl = new Vector3(Random.RandomRange (-35f,35f), 12f, 0);
		mTarget2TargetControl = new Vector3(Random.RandomRange(-10f,10f),-10,0);
		ZDepth = UnityEngine.Random.RandomRange(-280f,-350f);
		EmitterPos.z = 	ZDepth;
	}
	
	// Update is called once per frame
	void Update () {
		BezierAnimation();
	}

	private void BezierAnimation()
	{
		if ( mFlyElapsedTime > BezierFlyTotalTime)
		{
			Destroy(gameObject);
			return;
		}
		
		mFlyElapsedTime += Time.deltaTime;
		// Multiplying after adding makes elapsed time grow faster every frame. The flight
		// therefore ends before its nominal time, and its speed depends on the frame count.
		mFlyElapsedTime *= mFlyAcceleration;
		float t = Mathf.Clamp(mFlyElapsedTime / BezierFlyTotalTime, 0.0f, 1.0f);
		// The UI target is projected through the UI camera to the screen and back through the main
		// camera into world space.
		Vector3 worldPos = GameGui.GameUICamera.WorldToScreenPoint(UITargetTrans.position);
		Vector3 target = UnityEngine.Camera.main.ScreenToWorldPoint(worldPos);
		target.z = ZDepth;
		transform.position = XUtility.Draw4PointBezier( EmitterPos, EmitterPos+ mEmiter2EmiterControl , target +  mTarget2TargetControl , target , t);

	}
}
