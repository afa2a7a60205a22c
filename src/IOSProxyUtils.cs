/*
 * Returns fixed answers for country, language and network queries and reports 3D Touch as
 * unsupported. The handler field is only stored and cleared; nothing here invokes it.
 */
using System;

public class IOSProxyUtils
{
    /// <summary>
    /// Holds the last registered handler; registering again replaces it.
    /// </summary>
    private static Action<float, float> ios3dTouchHandler = null;

    public static string GetNativeCountryCode()
    {
        return "en";
    }

    public static string GetNativeLanguageCode()
    {
        return "en";
    }

    public static string GetNativeNetEnvironment()
    {
        return "wifi";
    }

    public static bool IsIOS3dTouchSupported()
    {
        return false;
    }

    public static void RegistIOS3dTouchHandler(Action<float, float> handler)
    {
        ios3dTouchHandler = handler;
    }

    public static void UnregistIOS3dTouchHandler()
    {
        ios3dTouchHandler = null;
    }
}
