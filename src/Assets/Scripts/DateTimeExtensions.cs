using System;

public static class DateTimeExtensions {

    static readonly DateTime m_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Milliseconds since the Unix epoch
    /// </summary>
    public static long DateTimeToUnixTimeStamp(DateTime date) {
        // ToUniversalTime treats Unspecified kind as local, and the cast drops fractional
        // milliseconds.
        return (long)(date.ToUniversalTime() - m_epoch).TotalMilliseconds;
    }
}
