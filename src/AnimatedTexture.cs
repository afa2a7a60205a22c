/*
 * Swaps the main texture of Target's renderer for a Resources texture found under TextureHome,
 * skipping reloads of the texture already shown.
 */
using System.IO;
using UnityEngine;

public class AnimatedTexture : MonoBehaviour
{
	public AnimatedTexture()
	{
	}

	private void AnimTex(string texName)
	{
		if (this.Target != null && this.mTexName != texName)
		{
			string path = Path.Combine(this.TextureHome, texName);
			Texture2D texture2D = (Texture2D)Resources.Load(path, typeof(Texture2D));
			// The name is recorded only on a successful load, so a missing texture is tried again
			// on the next call.
			if (texture2D != null)
			{
				this.Target.GetComponent<Renderer>().material.mainTexture = texture2D;
				this.mTexName = texName;
			}
		}
	}

	public GameObject Target;

	public string TextureHome = string.Empty;

	private string mTexName = string.Empty;
}
