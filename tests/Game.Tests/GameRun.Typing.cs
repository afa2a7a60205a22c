using UnityEngine;

public partial class GameRun
{
    /// <summary>Types into the box on the object as the host's `type` does: sets its text and submits it.</summary>
    public static void Type(GameObject box, string text)
    {
        UIInput input = box.GetComponents<UIInput>()[0];
        input.value = text;
        input.Submit();
    }
}
