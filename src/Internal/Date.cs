/*
 * Converts a nullable DateTimeOffset into the field-by-field DateNative the engine reads, wrapped
 * in a Date; a null input gives null. The UTC offset is split into a sign and an unsigned hour and
 * minute, and fractions of a second are not carried.
 */
using System;

namespace TalvoDor.Pdf.Internal
{
    internal class Date
    {
        internal DateNative Native;

        internal Date(DateNative native)
        {
            Native = native;
        }
    }

    internal static class DateStructMapper
    {
        internal static Date FromManaged(DateTimeOffset? value)
        {
            if (!value.HasValue)
                return null;

            DateTimeOffset date = value.Value;
            // Duration drops the sign, so an offset of -05:30 gives TZHour 5 and TZMinute 30,
            // while TZSign below becomes -1.
            TimeSpan offset = date.Offset.Duration();
            DateNative native = new DateNative();
            native.Year = date.Year;
            native.Month = date.Month;
            native.Day = date.Day;
            native.Hour = date.Hour;
            native.Minute = date.Minute;
            native.Second = date.Second;
            native.TZSign = Math.Sign(date.Offset.Ticks);
            native.TZHour = offset.Hours;
            native.TZMinute = offset.Minutes;
            return new Date(native);
        }
    }
}
