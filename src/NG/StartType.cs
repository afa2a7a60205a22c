namespace NG
{
    /// <summary>
    /// What a tutorial Start action starts or switches.
    /// </summary>
    public enum StartType
    {
        StartScene = 0,
        InputName = 1,
        NGBattle = 2,
        CanClick = 3,
        CannotClick = 4,
        ShowBornPosition = 5,
        CannotClickAll = 6,
        CanClickAll = 7,
        CanRay = 8,
        CanNotRay = 9,
        CanMoveCamera = 10,
        CanNotMoveCamera = 11,
    }
}
