/// <summary>
/// Claim button of an achievement row.
/// </summary>
public delegate void OnClickAchievementGet(AchievementInfo info);
