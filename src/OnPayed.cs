/// <summary>
/// Callback AccountSystem holds for a finished payment.
/// </summary>
public delegate void OnPayed();
