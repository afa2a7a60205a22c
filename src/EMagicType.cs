/// <summary>
/// Spell kinds (Type of the magic sheet, magic_type of the server).
/// </summary>
public enum EMagicType
{
    LightningStorm = 1,
    FreezingSpell = 2,
    RemoveTrap = 3,
    EnergeticShield = 4,
    Summon = 5,
}
