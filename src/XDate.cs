/*
 * Turns times into Unix-epoch numbers. ConvertDateTimeInt and TimestampNow measure from a
 * local-time 1970-01-01, while TimeStampMillisecond measures from UtcNow.
 */
using UnityEngine;
using System;

public class XDate {

    #region TimeStamp
    /// <summary>  
    /// DateTime时间格式转换为Unix时间戳格式  
    /// </summary>  
    /// <param name="time"> DateTime时间格式</param>
    /// <returns>Unix时间戳格式</returns>  
    public static double ConvertDateTimeInt(System.DateTime time)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (time - startTime).TotalMilliseconds;
    }

    public static int TimestampNow
    {
        // Divides the milliseconds by 1000 and casts to int, dropping the fraction:
        // 1700000000123.0 ms gives 1700000000.
        get { return (int)(XDate.ConvertDateTimeInt(System.DateTime.Now) / 1000); }
    }

    public static double TimeStampMillisecond
    {
        get
        {
            // Both operands are plain DateTime values, so the difference is UTC milliseconds with
            // no time-zone shift.
            double timeStamp = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            return timeStamp;
        }
    }
    #endregion
}
