using UnityEngine;



/// <summary>
/// This script makes sure than your orthographic camera will always maintain the same provided size.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Orthographic Camera")]
public class UIOrthoCamera : MonoBehaviour
{
	Camera mCam;
	Transform mTrans;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		mTrans = transform;
		mCam.orthographic = true;
	}

	void Update ()
	{
		// The viewport rect is normalized, so its height times Screen.height gives pixels; for a
		// full 0–1 rect on a 1080-pixel screen, size is 540 times the vertical scale.
		float orthoSize = mCam.rect.yMin * Screen.height;
		float orthoSizeMax = mCam.rect.yMax * Screen.height;
		float correct =  (orthoSizeMax - orthoSize) * 0.5f * mTrans.lossyScale.y;

		// Only writes when the value changed, so per-frame writes are avoided.
		if (!Mathf.Approximately(mCam.orthographicSize, correct))
			mCam.orthographicSize = correct;
	}
}
