/*
 * Gives story actions the numbers NG.NodeType uses for the same names. The two enums are distinct
 * types, so moving a value between them needs a cast through int.
 */
namespace Story
{
    /// <summary>
    /// Kind of a story action (NodeChild.mType); the same numbers as NG.NodeType.
    /// </summary>
    public enum NodeType
    {
        Save = 0,
        Hidden = 1,
        Show = 2,
        Click = 3,
        Play = 4,
        /// <summary>
        /// 5 has no member here, so a 5 cast to this enum is undefined.
        /// </summary>
        Say = 6,
        Move = 7,
        MoveMainCamera = 8,
        TweenMainCamera = 9,
        OpenBox = 10,
        CloseBox = 11,
        Wait = 12,
        Start = 13,
        OpenBuild = 14,
        OpenHero = 15,
        Free = 16,
        OCScrollView = 17,
        BattlePause = 18,
        WaitLabel = 19,
        OpenPve = 20,
        ClosePve = 21,
        LayerUsable = 22,
        LayerDisabled = 23,
        Translate = 24,
        AlphaSprite = 25,
        PlayMusic = 26,
        PlaySound = 27,
    }
}
