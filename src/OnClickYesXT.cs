/// <summary>
/// Confirm callback of a screen that gets the screen's Attribute table.
/// </summary>
public delegate void OnClickYesXT(XTable table);
