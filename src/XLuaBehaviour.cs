using UnityEngine;

public class XLuaBehaviour : MonoBehaviour
{
    /// <summary>
    /// A public field, so Unity serializes it and lets it be set in the Inspector.
    /// </summary>
    public string LuaScript = string.Empty;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
