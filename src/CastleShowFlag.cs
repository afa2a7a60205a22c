using UnityEngine;
/// <summary>
/// Holds the icon and background sprites for a castle flag; nothing happens at runtime.
/// </summary>
public class CastleShowFlag : MonoBehaviour
{
    public UISprite Icon;
    public UISprite Bg;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
