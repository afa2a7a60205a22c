/// <summary>
/// Cancel callback of a screen (GuiController.OnClickNo).
/// </summary>
public delegate void OnClickNo();
