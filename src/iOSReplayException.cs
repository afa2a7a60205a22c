/*
 * Exception with a parameterless constructor and one taking a message.
 */
using System;

public class iOSReplayException : Exception
{
    public iOSReplayException()
    {
    }

    public iOSReplayException(string message) : base(message)
    {
    }
}
