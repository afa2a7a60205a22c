using UnityEngine;

/// <summary>
/// Marks one language option of the settings screen with the language it stands for. Tapped, it
/// saves that language and starts the game again in it (the language is read at the start).
/// </summary>
public class LanguageChange : MonoBehaviour
{
    public LanguageType Type;

    void OnClick()
    {
        if (Type != GameApp.msLanguage)
        {
            LocalSaved.Instance.Language = (int)Type;
            LocalSaved.Instance.SavedFile();
            GameApp.ReloadLevel();
        }
    }
}
