/// <summary>
/// Confirm callback of a screen (GuiController.OnClickYes).
/// </summary>
public delegate void OnClickYes();
