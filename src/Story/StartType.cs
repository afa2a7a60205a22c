namespace Story
{
    /// <summary>
    /// What a story Start action starts or switches; the same numbers as NG.StartType.
    /// </summary>
    public enum StartType
    {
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
