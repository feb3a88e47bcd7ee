using System;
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
    }
}
