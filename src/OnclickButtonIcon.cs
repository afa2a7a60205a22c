/// <summary>
/// Click on a unit or spell button of the combat screen.
/// </summary>
public delegate void OnclickButtonIcon(ECombatUnitType type, MonsterTemplate monsterT, MagicTemplate magicT);
