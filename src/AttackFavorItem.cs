/// <summary>
/// A unit type paired with a species ID.
/// </summary>
public class AttackFavorItem
{
    public BattleUnitType Type;
    public int SpeciesId;
}
