/// <summary>
/// Raised when a hero is stationed in the throne.
/// </summary>
public delegate void OnStationHero();
