using System;

public enum ERefreshType
{
    Daily,
    Weekly,
    Month,
}

public enum EGiftRefreshType
{
    Error,
    RF_NON,
    RF_DAY,
    RF_WEEK,
    RF_MONTH,
    RF_INFINITY,
    RF_ONCEINFINITY,
}

public enum EMissionDataId
{
    EMD_TotalRMBRechargeMoney = 1,
}

public static class ServerTimeHelper
{
    /// <summary>
    /// Server time in milliseconds on DateTime's scale; the local clock stands in for the server's.
    /// </summary>
    public static long CurServerTime
    {
        get { return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond; }
    }
}

public static class TimeCheckHelp
{
    /// <summary>
    /// The stamp of the current period on server time: days since DateTime.MinValue, that / 7 for a
    /// week, or year * 12 + month - 1. Callers compare it with a stored value / 100.
    /// </summary>
    public static int CheckRefreshTime(int value, ERefreshType type)
    {
        DateTime now = new DateTime(ServerTimeHelper.CurServerTime * TimeSpan.TicksPerMillisecond);
        int days = (int)(now.Ticks / TimeSpan.TicksPerDay);
        switch (type)
        {
            case ERefreshType.Daily:
                return days;
            case ERefreshType.Weekly:
                return days / 7;
            default:
                return now.Year * 12 + now.Month - 1;
        }
    }
}
