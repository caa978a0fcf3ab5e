/*
 * Checks that `Timestamp` turns an INS week and millisecond time into UTC and GPS times, and that
 * a time since midnight is turned back into the INS week and milliseconds once both a recording
 * date and the leap seconds are set.
 */
using SelreBex.DataInterpretation;
using Xunit;

namespace SelreBex.Tests;

public class TimestampTests
{
    [Fact]
    public void TimestampFromINSTimeGivesUTCAndGPSTime()
    {
        // 90,000,000 ms is one day plus one hour, and there are 18 leap seconds.
        var timestamp = new Timestamp(90_000_000m, 2000m, 18m);

        Assert.Equal(new DateTime(2018, 5, 7, 1, 0, 0), timestamp.UTCTimeStamp);
        // The GPS time is the UTC time plus the 18 leap seconds. Since midnight that is 1 h 18 s,
        // or 3,618,000 ms.
        Assert.Equal(new DateTime(2018, 5, 7, 1, 0, 18), timestamp.GPSTimeStamp);
        Assert.Equal(3_618_000m, timestamp.GPSTimeSinceMidnight);
    }

    [Fact]
    public void TimestampFromTimeSinceMidnightIsCompletedByDateAndLeapSeconds()
    {
        var timestamp = new Timestamp(3_618_000m);
        timestamp.SetRecordingDate(new DateTime(2018, 5, 7));
        Assert.False(timestamp.IsLeapSecondsSet);
        // Without leap seconds the UTC time cannot be found, so it stays at its default value.
        Assert.Equal(default, timestamp.UTCTimeStamp);

        timestamp.SetLeapSeconds(18m);

        Assert.Equal(new DateTime(2018, 5, 7, 1, 0, 0), timestamp.UTCTimeStamp);
        Assert.Equal(90_000_000m, timestamp.INSTimeMsec);
        Assert.Equal(2000m, timestamp.INSTimeWeek);

        // 5,000 ms since GPS midnight minus 18 s is −13 s, which falls before UTC midnight.
        var beforeUTCMidnight = new Timestamp(5_000m);
        beforeUTCMidnight.SetRecordingDate(new DateTime(2018, 5, 7));
        beforeUTCMidnight.SetLeapSeconds(18m);
        // The date rolls back one day to 23:59:47, and the INS time becomes 86,400,000 − 13,000 =
        // 86,387,000 ms in the same week 2000.
        Assert.Equal(new DateTime(2018, 5, 6, 23, 59, 47), beforeUTCMidnight.UTCTimeStamp);
        Assert.Equal(86_387_000m, beforeUTCMidnight.INSTimeMsec);
        Assert.Equal(2000m, beforeUTCMidnight.INSTimeWeek);
    }
}
