/*
 * Formats a date for display in the device's time zone and culture.
 */
using System;
using System.Globalization;

namespace Belberel.Sdk.Portable.Utils
{
    public static class DateUtil
    {
        public static string DateTimeOffsetFormat(DateTimeOffset? date, string format)
        {
            return date?.ToLocalTime().ToString(format, CultureInfo.CurrentCulture) ?? string.Empty;
        }
    }
}
