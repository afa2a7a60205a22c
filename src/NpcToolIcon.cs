using System;
using UnityEngine;

/// <summary>
/// One entry of the NPC tool's list: a group of monsters (kind, level, count, start time and
/// interval) that NpcToolController edits. A click on the icon selects it in the tool.
/// </summary>
public class NpcToolIcon : MonoBehaviour
{
    public HandfulMonster mMonster;

    /// <summary>
    /// The icon being made and not yet confirmed.
    /// </summary>
    public bool mIsTemporary;

    public Action<NpcToolIcon> mOnlickIcon;

    void OnClick()
    {
        if (mOnlickIcon != null)
        {
            mOnlickIcon(this);
        }
    }
}
