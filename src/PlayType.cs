/// <summary>
/// How MistinessController fades a colour.
/// </summary>
public enum PlayType
{
    ToAlpha255 = 0,
    ToAlpha0 = 1,
    PingPong = 2,
}
