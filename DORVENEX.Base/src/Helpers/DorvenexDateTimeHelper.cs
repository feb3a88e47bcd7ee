/*
 * Converts between DateTime and fourteen-digit stamps of year, month, day, hour, minute and
 * second. Null or unparseable input returns null rather than throwing.
 */
using System;
using System.Globalization;

namespace DORVENEX.Base.Helpers
{
    public static class DorvenexDateTimeHelper
    {
        const string DorvenexDateTimeFormat = "yyyyMMddHHmmss";

        public static DateTime? ParseToDateTime(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return null;
            }

            DateTime result;
            // Exact parsing with the invariant culture rejects any other length or any separators,
            // and the result carries no time zone.
            if (DateTime.TryParseExact(date, DorvenexDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }

            return null;
        }

        public static string ToString(DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return null;
            }

            return dateTime.Value.ToString(DorvenexDateTimeFormat, CultureInfo.InvariantCulture);
        }
    }
}
