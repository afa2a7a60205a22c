/*
 * Pulses the red channel of a unit's skinned mesh materials while a timed buff lasts, then removes
 * itself. Start switches the renderers to a colour-mix shader. Update counts time down and steps
 * the red level each frame; on expiry it sets the colour to black and destroys the component.
 */
using UnityEngine;

public class BuffColorChange : MonoBehaviour
{
    Renderer[] OwnRender;

    public float time = 0;
    public float changeRate = 255;

    void Start()
    {
        if (transform.GetComponentInChildren<Renderer>() != null)
        {
            // Only SkinnedMeshRenderers are collected, although the guard tests for any Renderer.
            // Setting the shader on sharedMaterial affects every object using that material, while
            // .material gives this renderer its own copy.
            OwnRender = transform.GetComponentsInChildren<SkinnedMeshRenderer>();

            for (int i = 0; i < OwnRender.Length; i++)
            {
                OwnRender[i].sharedMaterial.shader = Shader.Find("Castle/ColorMix");
                OwnRender[i].material.SetColor("_Color", new Color(1, 1, 1));
            }
        }
    }

    void Update()
    {
        // A negative starting time leaves the component inert: it never counts down or destroys
        // itself.
        if (time < 0)
        {
            return;
        }
        time -= Time.deltaTime;
        if (time < 0)
        {
            if (OwnRender != null)
            {
                for (int i = 0; i < OwnRender.Length; i++)
                {
                    OwnRender[i].material.color= new Color(0,0,0);
                }
            }
            Destroy(GetComponent<BuffColorChange>());
        }
        else
        {
            // Steps are per frame, not per second: 255, 205 … 5, -45 … -295, then back to 255, so
            // one pulse lasts 11 frames and red follows the absolute value.
            if (changeRate <= 0 && changeRate>=-255)
            {
                changeRate -= 50;
                if (OwnRender!=null)
                {
                    for (int i = 0; i < OwnRender.Length; i++)
                    {
                        OwnRender[i].material.color = new Color(Mathf.Abs(changeRate) / 255, 0, 0);
                    }
                }
            }
            if (changeRate <= 255 && changeRate > 0)
            {
                changeRate -= 50;
                if (OwnRender != null)
                {
                    for (int i = 0; i < OwnRender.Length; i++)
                    {
                        OwnRender[i].material.color = new Color(changeRate / 255, 0, 0);
                    }
                }
            }
            if (changeRate <= -255)
            {
                changeRate = 255;
            }
        }
    }
}
