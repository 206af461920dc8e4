/*
 * On Unix, .NET takes the local zone from TZ, so the test moves it to New York, checks both
 * Unix-time functions against UtcNow, and restores TZ.
 */
using System;
using Xunit;

namespace SFTPServer.Tests
{
    public class GlobalFunctionsTests
    {
        [Fact]
        public void UnixTimeCountsFromTheUtcEpochInAnyTimeZone()
        {
            string timeZone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
            try
            {
                GlobalFunctions gf = new GlobalFunctions();
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

                Assert.InRange(gf.UnixTime(), now - 1, now + 1);
                // DateTime.Now is local time here, so without a conversion to UTC the result would
                // be 14400 or 18000 seconds off.
                Assert.InRange(gf.DateTimeToUnix(DateTime.Now), now - 1, now + 1);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", timeZone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
