/*
 * Countdown state for one challenge, with an int timeout callback.
 */
using System;
internal class GuildInternalChallengeCountdown
{
    public bool destoryed;

    public int challengeId;

    public float remainTime;

    public float cdTime;

    public Action<int> timeoutHandler;
}
