/// <summary>
/// Info button of a monster icon.
/// </summary>
public delegate void OnClickInfo(MonsterTemplate template);
