/// <summary>
/// Shows the guild war start view once the main screen is back.
/// </summary>
public delegate void OnShowBattleStartView();
