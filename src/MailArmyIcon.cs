/*
 * Fills one unit icon in a mail view from values that are already formatted. Optional labels and
 * the background sprite are skipped when they are not assigned. A non-null atlas replaces the face
 * atlas before the sprite name is set.
 */
using UnityEngine;

public class MailArmyIcon : MonoBehaviour {
    //兵形象
    public UISprite Face;
    //数量
    public UILabel Value;
    public UILabel LabelLose;//士兵未受伤数量
    public UILabel Level;//士兵等级
    public UISprite SpriteItemBG;

    public void InitInfo(string spriteName, string number, int loseNumber, int level, ConsumablesTemplate itemTemplate=null, UIAtlas atlas=null)
    {
        if ( atlas != null)
        {
            Face.atlas = atlas;
        }

        Face.spriteName = spriteName;
        Value.text = number;

        if (LabelLose != null)
        {
            // Any negative loseNumber blanks the label, while 0 still prints "0".
            if (loseNumber < 0)
            {
                LabelLose.text = string.Empty;
            }
            else
            {
                LabelLose.text = loseNumber.ToString();
            }
            
        }

        if (SpriteItemBG != null)
        {
            // The item background appears only when a ConsumablesTemplate is given, and it takes
            // that template's BGName.
            SpriteItemBG.gameObject.SetActive(itemTemplate != null);
            if (itemTemplate != null)
            {
                SpriteItemBG.spriteName = itemTemplate.BGName;
            }
        }

        if (Level != null)
        {
            // Level 0 hides the level label's parent object entirely.
            if (level == 0)
            {
                Level.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                Level.transform.parent.gameObject.SetActive(true);
                Level.text = level + string.Empty;
            }
        }
    }

}
