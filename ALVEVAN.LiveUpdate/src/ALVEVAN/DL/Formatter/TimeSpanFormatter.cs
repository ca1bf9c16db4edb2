/*
 * Writes a time left as hours:minutes:seconds.
 */
using System;

namespace ALVEVAN.DL.Formatter
{
    public static class TimeSpanFormatter
    {
        public static string ToString(TimeSpan span)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }
    }
}
