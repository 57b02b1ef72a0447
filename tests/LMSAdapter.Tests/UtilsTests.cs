/*
 * Checks Utils' word capitalisation, its Unix-time conversions and its conversion of UTC instants
 * into New York wall-clock time under different machine zones.
 */
using System;
using Xunit;

namespace LMSAdapter.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void UppercaseWordsCapitalisesAfterSpacesOnly()
        {
            // Only spaces start a new word here; the hyphen and tab leave the next letter
            // lowercase.
            Assert.Equal("Ann Marie-jo\tsmith", Utils.UppercaseWords("ann marie-jo\tsmith"));
            Assert.Null(Utils.UppercaseWords(null));
        }

        [Fact]
        public void UnixTimeConvertsBothWaysAndIntoAZone()
        {
            // 86400 seconds is 1970-01-02 00:00 UTC, so the expected value is five hours earlier,
            // in New York standard time.
            Assert.Equal(new DateTime(1970, 1, 1, 19, 0, 0), Utils.FromUnixTime(86400));
            // The 500 milliseconds are dropped, not rounded up.
            Assert.Equal(86400, Utils.ToUnixTime(new DateTime(1970, 1, 2, 0, 0, 0, 500, DateTimeKind.Utc)));
            TimeZoneInfo newYork = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
            Assert.Equal(new DateTime(2021, 7, 1, 13, 0, 0), Utils.GetLocalDateTime(new DateTime(2021, 7, 1, 17, 0, 0), newYork));
        }

        [Fact]
        public void UtcTextBecomesNewYorkTimeWhateverTheMachinesZone()
        {
            string zone = Environment.GetEnvironmentVariable("TZ");
            try
            {
                foreach (string machineZone in new[] { "UTC", "Asia/Tokyo" })
                {
                    Environment.SetEnvironmentVariable("TZ", machineZone);
                    // Clearing the cache makes TimeZoneInfo reread TZ for the new local zone.
                    TimeZoneInfo.ClearCachedData();
                    Assert.Equal(new DateTime(2021, 1, 15, 12, 0, 0), Utils.GetUTCToNYDateTime("2021-01-15T17:00:00Z"));
                    // July expects a four-hour shift against January's five, so daylight saving
                    // must apply.
                    Assert.Equal(new DateTime(2021, 7, 1, 13, 0, 0), Utils.GetUTCToNYDateTime("2021-07-01T17:00:00Z"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
