/*
 * Fades a summoned monster's skinned meshes from white to black, then removes itself. Start
 * switches their shader and sets time to 255. Update subtracts 13 each frame and scales the colour
 * by time/255. After 20 frames time reaches -5, the colour is set to black and the component is
 * destroyed.
 */
using UnityEngine;

public class MonsterColorChange : MonoBehaviour
{
    private Renderer[] OwnRender;
    private float time;
    // Use this for initialization
    void Start()
    {
        if (transform.GetComponentInChildren<Renderer>() != null)
        {
            OwnRender = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < OwnRender.Length; i++)
            {
                OwnRender[i].sharedMaterial.shader = Shader.Find("Castle/ColorMix");
                OwnRender[i].material.SetColor("_Color", new Color(1f, 1f, 1f));
            }
            time = 255;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (time < 0)
            return;

        // The fade is counted in frames rather than seconds, so it runs faster at higher frame
        // rates.
        time -= 13;
        if (time < 0)
        {
            for (int i = 0; i < OwnRender.Length; i++)
            {
                OwnRender[i].material.color = new Color(0f, 0f, 0f);
            }
            Destroy(GetComponent<MonsterColorChange>());
        }
        else
        {
            if (OwnRender != null)
                for (int i = 0; i < OwnRender.Length; i++)
                {
                    OwnRender[i].material.color = new Color(time / 255f, time / 255f, time / 255f);
                }
        }

    }
}
