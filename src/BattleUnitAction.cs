/// <summary>
/// Animation clips of a battle unit; the member name is the clip name (ToString).
/// </summary>
public enum BattleUnitAction
{
    Stand = 0,
    Attack1 = 1,
    Death1 = 2,
    Rotate = 3,
}
