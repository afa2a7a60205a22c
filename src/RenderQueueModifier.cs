using UnityEngine;

[ExecuteInEditMode]
public class RenderQueueModifier : MonoBehaviour 
{
	/// <summary>
	/// Only run once.
	/// </summary>
	public bool runOnlyOnce;
	public int renderQueue = 3000;

	
	// Update is called once per frame
	void Update () 
	{
		// This writes to sharedMaterial, so every renderer using the material gets this queue, in
		// edit mode as well.
		if (GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null)
			GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
		
		// In the editor it keeps reapplying. runOnlyOnce stops it only in play mode.
		if (runOnlyOnce && Application.isPlaying)
			enabled = false;
	}
}
