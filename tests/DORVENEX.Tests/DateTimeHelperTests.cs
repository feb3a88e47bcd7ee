/*
 * Checks the compact stamp that DorvenexDateTimeHelper writes as year, month, day, hour, minute
 * and second: it reads back to the same time, text in other formats or empty text gives null, and
 * the year stays Gregorian under a culture with another calendar.
 */
using System;
using System.Globalization;
using DORVENEX.Base.Helpers;
using Xunit;

namespace DORVENEX.Tests
{
    public class DateTimeHelperTests
    {
        [Fact]
        public void StampRoundTripsAndBadInputIsNull()
        {
            var stamp = DorvenexDateTimeHelper.ToString(new DateTime(2026, 12, 18, 9, 5, 7));
            Assert.Equal("20261218090507", stamp);
            Assert.Equal(new DateTime(2026, 12, 18, 9, 5, 7), DorvenexDateTimeHelper.ParseToDateTime(stamp));
            Assert.Null(DorvenexDateTimeHelper.ParseToDateTime("2026-12-18"));
            Assert.Null(DorvenexDateTimeHelper.ParseToDateTime(""));
            Assert.Null(DorvenexDateTimeHelper.ToString(null));
        }

        [Fact]
        public void StampKeepsTheGregorianYearOnAPhoneWithAnotherCalendar()
        {
            var culture = CultureInfo.CurrentCulture;
            // The Thai culture counts years in the Buddhist era, so 2026 would show as 2569 if the
            // stamp used the culture's calendar.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                Assert.Equal("20261218090507", DorvenexDateTimeHelper.ToString(new DateTime(2026, 12, 18, 9, 5, 7)));
            }
            finally
            {
                // Restores the culture so that later tests on this thread aren't affected.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
