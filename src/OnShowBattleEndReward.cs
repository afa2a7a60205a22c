/// <summary>
/// Shows the guild war reward view once the main screen is back.
/// </summary>
public delegate void OnShowBattleEndReward();
