/// <summary>
/// Passive skill kinds, the Type column of the passive skill sheet; the code names none, it only
/// casts the column.
/// </summary>
public enum EPassiveSkillType
{
}
