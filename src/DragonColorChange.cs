/*
 * Switches every skinned mesh under the object to a colour-mix shader, fades it from near white to
 * red over about 43 frames, then sets it black and removes this component.
 */
using UnityEngine;


public class DragonColorChange : MonoBehaviour {

	Renderer[] OwnRender;
		
	float time;
	// Use this for initialization
	void Start () {
	
		if(transform.GetComponentInChildren<Renderer>() != null)
		{
		
		
			OwnRender = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		
			for(int i = 0; i< OwnRender.Length; i++)
			{
		
			OwnRender[i].sharedMaterial.shader = Shader.Find("Castle/ColorMix");
		

			OwnRender[i].material.SetColor("_Color",new Color(1f,0f,0f));

		
			}
			time = 255;
		
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(time < 0) return;

		time -= 6;
		// From 255, the 43rd step of 6 gives -3. With no renderer found, time stays 0, so the
		// first frame ends here.
		if(time <0)
		{
			if(OwnRender != null)
			{
				for(int i = 0; i< OwnRender.Length; i++)
				{
					OwnRender[i].material.color = new Color(0f,0f,0f);
				}
			}

			GameObject.Destroy (GetComponent<DragonColorChange>());
		}
		
		else
		{
			if(OwnRender != null)
			{
				for(int i = 0; i< OwnRender.Length; i++)
				{
			
					OwnRender[i].material.color = new Color(1f,time/255,time/255);
			
				}
			}
		}
		
	}
}
