/// <summary>
/// Click on a chapter icon of the campaign map, with the chapter id.
/// </summary>
public delegate void OnClickLevelBigIcon(int bigLevelId);
