/// <summary>
/// Reads device strings from one fixed Java utility class through AndroidProxyUtils static calls.
/// The getters run synchronously and return null if the Java call fails, except GetSignature, which
/// turns null into an empty string.
/// </summary>
public class UtilsProxy
{
    private const string UTILS_CLASS_NAME = "com.gardenor.mc.utils.MC_Utils";

    /// <summary>
    /// Posted to the UI thread, so the caller cannot get a result or wait for completion.
    /// </summary>
    private static void CallUtilsStaticFunction(string methodName, params object[] args)
    {
        AndroidProxyUtils.CallStatic(UTILS_CLASS_NAME, methodName, args);
    }

    private static string CallUtilsStaticFunctionWithReturn(string method, params object[] args)
    {
        // Synchronous, so the string is available immediately, or null on any failure.
        return AndroidProxyUtils.CallStaticDirectly<string>(UTILS_CLASS_NAME, method, args);
    }

    public static void ShowPopupMessage(string title, string message)
    {
    }

    public static string GetCountryCode()
    {
        return CallUtilsStaticFunctionWithReturn("GetCountryType");
    }

    public static string GetLanguageCode()
    {
        return CallUtilsStaticFunctionWithReturn("GetLanguageCode");
    }

    public static string GetNetEnvironment()
    {
        return CallUtilsStaticFunctionWithReturn("GetNetEnvironment");
    }

    public static string GetSignature()
    {
        string result = CallUtilsStaticFunctionWithReturn("GetSignature");
        // Guarantees callers a non-null string even when the Java call fails.
        return result ?? string.Empty;
    }
}
