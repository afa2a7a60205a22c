/// <summary>
/// Objects are kept across scene loads by default through DontDestroyOnLoad in Awake; clearing
/// IsStable instead destroys the object when a level loads.
/// </summary>
public class StableObject : UnityEngine.MonoBehaviour
{
    public bool IsStable;

    public StableObject()
    {
        IsStable = true;
    }

    void Awake()
    {
        if (IsStable)
        {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (!IsStable)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
