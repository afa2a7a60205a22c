/// <summary>
/// Special abilities passed as the type to BufferManager.GetDamageAddPercent.
/// </summary>
public enum ESpecialAbilityEnum
{
    ShortDamage = 0,
}
