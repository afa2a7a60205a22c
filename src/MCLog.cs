/*
 * Wraps Unity logging and reports login-step telemetry. ReportLoginBegin timestamps a step in a
 * lazily created singleton. ReportLogin later sends a TraceGame request to the server carrying the
 * step, result, reason, device details, country code and the milliseconds elapsed since that step
 * began.
 */
using SprotoType;
using System;
using System.Collections.Generic;

public class MCLog
{
    private static MCLog mInstance;
    /// <summary>
    /// Millisecond start time per login step, overwritten each time the step begins again.
    /// </summary>
    private Dictionary<EReportLogin, double> mReportLoginBegin = new Dictionary<EReportLogin, double>();
    public static MCLog Instance
    {
        get
        {
            if (MCLog.mInstance == null)
            {
                MCLog.mInstance = new MCLog();
            }
            return MCLog.mInstance;
        }
    }
    public static void Log(string logs)
    {
        UnityEngine.Debug.Log(logs);
    }
    public static void LogError(string logs)
    {
        UnityEngine.Debug.LogError(logs);
    }
    public static void LogException(Exception e)
    {
        UnityEngine.Debug.LogException(e);
    }
    public static void LogWarning(string logs)
    {
        UnityEngine.Debug.LogWarning(logs);
    }
    public static void ReportLoginBegin(EReportLogin step)
    {
        if (!MCLog.Instance.mReportLoginBegin.ContainsKey(step))
        {
            MCLog.Instance.mReportLoginBegin.Add(step, XDate.TimeStampMillisecond);
        }
        else
        {
            MCLog.Instance.mReportLoginBegin[step] = XDate.TimeStampMillisecond;
        }
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("begin", string.Empty);
    }
    /// <summary>
    /// Example: begun at 1,000,000 ms and asked at 1,002,500 ms gives 2500; a step that never began
    /// gives 0.
    /// </summary>
    private static double GetTimesLeft(EReportLogin step)
    {
        if (MCLog.Instance.mReportLoginBegin.ContainsKey(step))
        {
            return XDate.TimeStampMillisecond - MCLog.Instance.mReportLoginBegin[step];
        }
        return 0.0;
    }
    public static void ReportLogin(EReportLogin step, int reusult = 1, int reason = 1, string message = "")
    {
        string arg = string.Concat(new object[]
        {
            "1060|",
            XDate.TimeStampMillisecond,
            "|1|",
            GameApp.AccountSystem.OpenId,
            "|",
            UnityEngine.SystemInfo.deviceModel,
            "|",
            UnityEngine.SystemInfo.operatingSystem,
            "|",
            GameApp.ClientAddress,
            "|",
            (CommonSettings.NET_ENVIRONMENT)GameApp.GetDeviceNetEnvironment(),
            "|",
            MCLog.ConntryCode,
            "|",
            (int)step,
            "|",
            reusult,
            "|",
            reason,
            "|",
            (int)MCLog.GetTimesLeft(step)
        });

        // Sends trace type 1. The elapsed time is truncated to int.
        GameApp.SendToServer(new TraceGame.request
        {
            ttype = 1,
            openid = GameApp.AccountSystem.OpenId,
            device = UnityEngine.SystemInfo.deviceModel,
            os = UnityEngine.SystemInfo.operatingSystem,
            ip = GameApp.ClientAddress,
            network = GameApp.GetDeviceNetEnvironment(),
            country = MCLog.ConntryCode,
            step = (int)step,
            result = reusult,
            reason = reason,
            us_ts = (int)MCLog.GetTimesLeft(step)
        }, Protocol.TraceGame.Tag);
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("end", arg);
        dictionary.Add("message", message);
    }
    private static string ConntryCode
    {
        get
        {
            // Asks UtilsProxy only while no code is cached, and falls back to "unknown" when it
            // returns null. An empty result is re-queried on the next access.
            if (MCLog.conntryCode == null || MCLog.conntryCode.Length == 0)
            {
                MCLog.conntryCode = "unknown";

                MCLog.conntryCode = UtilsProxy.GetCountryCode();
            }
            if (MCLog.conntryCode == null)
            {
                MCLog.conntryCode = "unknown";
            }
            return MCLog.conntryCode;
        }
    }
    private static string conntryCode = string.Empty;
}
