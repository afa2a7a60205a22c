/// <summary>
/// Click on a monster station icon.
/// </summary>
public delegate void OnlickButton(MonsterTemplate template, bool isMyMonster, bool isMonsterIcon);
