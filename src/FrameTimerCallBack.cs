/// <summary>
/// Callback XFrameTimer runs after a number of frames.
/// </summary>
public delegate void FrameTimerCallBack();
