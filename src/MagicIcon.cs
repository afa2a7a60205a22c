/*
 * Fills one magic tile from a MagicTemplate. A positive unLockLevel hides the level and cost,
 * shows the unlock level and grays the face. Zero or less shows the template's Level and Capacity
 * and restores the normal atlas.
 */
using UnityEngine;

public class MagicIcon : MonoBehaviour {

    public UILabel Level;

    public UILabel UnlockLevel;

    public UILabel PointCost;
    public UISprite Face;

    public void InitInfo(MagicTemplate template, int unLockLevel)
    {
        Face.spriteName = template.Face;
        if (unLockLevel > 0)
        {
            Level.parent.gameObject.SetActive(false);
            PointCost.gameObject.SetActive(false);

            UnlockLevel.parent.gameObject.SetActive(true);
            UnlockLevel.text = unLockLevel + string.Empty;
            // The atlas is swapped in both branches, so a reused tile can change between locked
            // and unlocked.
            Face.atlas = GameGui.AtlasToGray(Face.atlas);
        }
        else
        {
            Level.parent.gameObject.SetActive(true);
            Level.text = template.Level + string.Empty;

            PointCost.gameObject.SetActive(true);
            PointCost.text = template.Capacity + string.Empty;

            UnlockLevel.parent.gameObject.SetActive(false);
            Face.atlas = GameGui.AtlasBack(Face.atlas);
        }
    }
}
