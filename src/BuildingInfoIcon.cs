/*
 * Shows a building entry's sprite and count, plus a localized name when Name is assigned;
 * UpdateNumber later rewrites only the count.
 */
using UnityEngine;

public class BuildingInfoIcon : MonoBehaviour {

    public UISprite Face;
    public UILabel Number;
    public UILocalize Name;

    public void InitIcon(string face, int number, string name)
    {
        Face.spriteName = face;
        Number.text = number + "";
        if (Name != null)
        {
            Name.SetKey(name);
        }
    }
    public void UpdateNumber(int number)
    {
        Number.text = number + "";
    }
}
