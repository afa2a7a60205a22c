/*
 * Shows a particle effect in one of two ways. With PlayOnce set it clones the template into the
 * template's parent, copies its local transform, records the clone in listGameObj and attaches an
 * AutoDestroy whose DelayTime is Lifetime. Otherwise it simply activates the template object
 * itself.
 */
using System.Collections.Generic;

public class ParticleShow : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject ParticleEffect;
    public bool PlayOnce;
    public float Lifetime;

    List<UnityEngine.GameObject> listGameObj = new List<UnityEngine.GameObject>();

    void Start()
    {
    }

	// Update is called once per frame
	void Update ()
	{
	
	}

    /// <summary>
    /// 显示特定动画
    /// </summary>
    void ShowParticleEffect()
    {
        // Each call in this mode makes a fresh clone, so repeated calls can leave several copies
        // playing at once.
        if (PlayOnce)
        {
            UnityEngine.GameObject renderGobj = UnityEngine.GameObject.Instantiate(ParticleEffect);

            // The parent is assigned before the local values are copied, so position, rotation and
            // scale are read in the template's parent space.
            renderGobj.transform.parent = ParticleEffect.transform.parent;
            renderGobj.transform.localPosition = ParticleEffect.transform.localPosition;
            renderGobj.transform.localRotation = ParticleEffect.transform.localRotation;
            renderGobj.transform.localScale = ParticleEffect.transform.localScale;

            listGameObj.Add(renderGobj);
            renderGobj.SetActive(true);

            AutoDestroy autoDesTroy = renderGobj.AddComponent<AutoDestroy>();
            autoDesTroy.DelayTime = Lifetime;
        }
        else
        {
            ParticleEffect.SetActive(true);
        }
    }
}
