/// <summary>
/// Side of a battle unit. SideB is the attacker. Defending buildings and monsters are created with
/// None, which the code also tests as Neutral, SideNeutrality and default(BattleUnitSide), so those
/// three names are the same value.
/// </summary>
public enum BattleUnitSide
{
    None = 0,
    Neutral = None,
    SideNeutrality = None,
    SideA = 1,
    SideB = 2,
}
