/// <summary>
/// Where a battle unit stands. Buildings are Land; monsters are set to Floor or Flight, which the
/// target selection tests as Land and Air, so Floor and Flight are the same values.
/// </summary>
public enum BattleUnitGroup
{
    Land = 0,
    Floor = Land,
    Air = 1,
    Flight = Air,
    Plant = 2,
}
