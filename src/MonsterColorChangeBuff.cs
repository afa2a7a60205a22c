using UnityEngine;

/// <summary>
/// Tints or greys every MeshRenderer and SkinnedMeshRenderer under the unit, and later undoes it.
/// The caller sets Color and calls Init. Once StartCountDown is set, Update counts TimeStay down.
/// Below zero it resets the colour to black, or sets _Gray back to 0, and then destroys this
/// component.
/// </summary>
public class MonsterColorChangeBuff : MonoBehaviour
{
    private Renderer[] OwnRender;
    private Renderer[] SkinMeshRender;
    /// <summary>
    /// Seconds the tint stays once StartCountDown is set.
    /// </summary>
    public float TimeStay;
    public EColorType Color;
    private Color c;
    /// <summary>
    /// Update does nothing until this is set to true, so the tint lasts until the caller starts the
    /// countdown.
    /// </summary>
    public bool StartCountDown;
    // Use this for initialization
    void Start()
    {


    }
    public void Init()
    {
        if (transform.GetComponentsInChildren<Renderer>() != null)
        {
            OwnRender = transform.GetComponentsInChildren<MeshRenderer>();
            SkinMeshRender = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            // Only purple and green pick a colour; gray uses the _Gray shader float instead, and
            // any other value leaves c at its default of zero in all channels.
            switch (Color)
            {
                case EColorType.purple:
                    c = new Color(0.39f, 0f, 0.39f);
                    break;
                case EColorType.green:
                    c = new Color(0f, 1, 0f);
                    break;
            }
            for (int i = 0; i < OwnRender.Length; i++)
            {
                if (OwnRender[i] != null)
                {
                    // Grey mode switches the shader's _Gray value instead of setting a colour.
                    if (Color != EColorType.gray)
                    {
                        OwnRender[i].material.SetColor("_Color", c);
                    }
                    else
                    {
                        OwnRender[i].material.SetFloat("_Gray", 1f);
                    }
                    
                }
                
            }
            for (int i = 0; i < SkinMeshRender.Length; i++)
            {
                if (SkinMeshRender[i] != null)
                {
                    if (Color != EColorType.gray)
                    {
                        SkinMeshRender[i].material.SetColor("_Color", c);
                    }
                    else
                    {
                        SkinMeshRender[i].material.SetFloat("_Gray", 1f);
                    }
                    
                }
                
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (StartCountDown)
        {
            TimeStay -= Time.deltaTime;
            // The tint is undone once, in the first frame TimeStay drops below zero.
            if (TimeStay < 0)
            {
                for (int i = 0; i < OwnRender.Length; i++)
                {
                    if (OwnRender[i]!=null)
                    {

                        if (Color != EColorType.gray)
                        {
                            OwnRender[i].material.color = new Color(0f, 0f, 0f);
                        }
                        else
                        {
                            OwnRender[i].material.SetFloat("_Gray", 0);
                        }
                       
                    }
                    
                }
                for (int i = 0; i < SkinMeshRender.Length; i++)
                {
                    if (Color != EColorType.gray)
                    {
                        SkinMeshRender[i].material.color = new Color(0f, 0f, 0f);
                    }
                    else
                    {
                        SkinMeshRender[i].material.SetFloat("_Gray", 0);
                    }
                    
                }
                // Clearing the flag before Destroy stops the deferred destruction from letting the
                // reset run again.
                StartCountDown = false;
                Destroy(GetComponent<MonsterColorChangeBuff>());

            }
        }

    }
}
