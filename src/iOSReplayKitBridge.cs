/*
 * Keeps one-shot completion handlers for starting and stopping recording, plus native-callable
 * callbacks that fire and clear them. The query methods report no support and no active recording,
 * and the start, stop and discard methods have empty bodies. No method here assigns the handler
 * fields, so they stay null.
 */
using System;

public class iOSReplayKitBridge
{
    private static Action<int> iosStartRecordingHandler = null;

    private static Action<int> iosStopRecordingHandler = null;

    /// <summary>
    /// Signature native code uses to call back with an integer result code.
    /// </summary>
    private delegate void RecordingHandler(int ret);

    /// <summary>
    /// The attribute marks the method as callable from native code as a RecordingHandler, which
    /// Mono's ahead-of-time compilation on iOS requires for reverse callbacks.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(RecordingHandler))]
    private static void OnStartRecording(int ret)
    {
        if (iosStartRecordingHandler != null)
        {
            iosStartRecordingHandler(ret);
            // Cleared after invoking so each handler fires at most once; a later callback without
            // a new handler does nothing. If the handler throws, this line is skipped and it stays
            // set.
            iosStartRecordingHandler = null;
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(RecordingHandler))]
    private static void OnStopRecording(int ret)
    {
        if (iosStopRecordingHandler != null)
        {
            iosStopRecordingHandler(ret);
            iosStopRecordingHandler = null;
        }
    }

    public static bool IsNativeReplaySupported()
    {
        return false;
    }

    public static void StartNativeRecording(Action<int> handler, bool enableMicrophone = false)
    {

    }

    public static void StopNativeRecording(Action<int> handler)
    {

    }

    public static bool IsNativeRecording()
    {
        return false;
    }

    public static void NativeReplayDiscard()
    {

    }

    public static void NativeStopAndDiscard()
    {

    }

    private static void InternalCall(Func<int> handler)
    {

    }
}
