using System;

/// <summary>
/// Server 時間轉換
/// </summary>
public static class GConverDateTime
{
    /// <summary>Server 的時間(OLE Automation 日期)轉 DateTime</summary>
    public static DateTime ConverDateTime(double iTime)
    {
        return DateTime.FromOADate(iTime);
    }
}
