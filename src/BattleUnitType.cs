/// <summary>
/// Kind of a battle unit.
/// </summary>
public enum BattleUnitType
{
    Building = 0,
    Monster = 1,
}
