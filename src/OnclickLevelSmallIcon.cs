/// <summary>
/// Click on a level icon of the campaign map.
/// </summary>
public delegate void OnclickLevelSmallIcon(LevelSmallIcon icon);
