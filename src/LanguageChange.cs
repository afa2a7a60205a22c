using UnityEngine;

/// <summary>
/// Marks one language option of the settings screen with the language it stands for.
/// </summary>
public class LanguageChange : MonoBehaviour
{
    public LanguageType Type;
}
