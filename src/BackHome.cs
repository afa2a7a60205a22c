/// <summary>
/// Raised when a worker has walked back home.
/// </summary>
public delegate void BackHome();
