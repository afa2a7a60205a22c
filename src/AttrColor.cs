using UnityEngine;

/// <summary>
/// Label colours of an attribute value: better than before, worse, or unchanged.
/// </summary>
public class AttrColor
{
    public static Color GoodColor = new Color(0f, 1f, 0f);

    public static Color BadColor = new Color(1f, 0f, 0f);

    public static Color NormalColor = new Color(1f, 1f, 1f);
}
