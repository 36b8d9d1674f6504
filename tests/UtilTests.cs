/*
 * Checks the DateUtil, ColorUtil and LogUtility helpers directly, reading their results and the
 * log lines that GameTest captures.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

public class UtilTests : GameTest
{
    [Fact]
    public void DateUtilCountsDaysAcrossMidnightSecondsAndLogsBadDates()
    {
        // DateDiff counts calendar days, not elapsed time: two minutes across midnight gives 1,
        // while almost a whole day within one date gives 0.
        Assert.Equal(1, DateUtil.DateDiff(new DateTime(2024, 1, 1, 23, 59, 0), new DateTime(2024, 1, 2, 0, 1, 0)));
        Assert.Equal(0, DateUtil.DateDiff(new DateTime(2024, 1, 2, 0, 1, 0), new DateTime(2024, 1, 2, 23, 59, 0)));
        // 30 seconds before midnight plus 60 seconds after it gives 90.
        Assert.Equal(90, DateUtil.SecondsDiff("2024-01-01 23:59:30", "2024-01-02 00:01:00"));
        Assert.Equal(new DateTime(2024, 3, 5), DateUtil.DateStringToDateTime("2024-3-5"));
        Assert.Equal(DateTime.Today, DateUtil.DateStringToDateTime(DateUtil.GetTodayDate()));
        Assert.Equal(0, UserData.GetDaysHasPlay());

        // Record.Exception absorbs whatever a bad month throws, so only the logged message is
        // checked.
        Record.Exception(() => DateUtil.DateStringToDateTime("2024-x-5"));
        Assert.Contains("DateStringToDateTime month error:2024-x-5", logs);
    }

    [Fact]
    public void HexToColorReadsRgbaBytes()
    {
        // The bytes are read as RGBA: FF gives 1, 80 gives 128/255, 40 gives 64/255, and 00 gives
        // alpha 0.
        var c = ColorUtil.HexToColor("FF804000");
        Assert.Equal(1f, c.r);
        Assert.Equal(128 / 255f, c.g);
        Assert.Equal(64 / 255f, c.b);
        Assert.Equal(0f, c.a);
    }

    [Fact]
    public void LogUtilityLogsKeyValueLinesAndNothingForEmptyStringDictionary()
    {
        LogUtility.print(new Dictionary<string, object> { { "level", 3 }, { "name", "秀才" } });
        LogUtility.print(new Dictionary<string, string> { { "code", "abc" } });
        LogUtility.print(Encoding.UTF8.GetBytes("ok"));
        // Each dictionary becomes one log entry with a newline-ended key:value line per pair, and
        // the bytes are decoded as UTF-8 after a prefix.
        Assert.Equal(new[] { "level:3\nname:秀才\n", "code:abc\n", "print byte[]:ok" }, logs);

        LogUtility.print(new Dictionary<string, string>());
        // An empty string dictionary logs nothing, so the count stays at 3.
        Assert.Equal(3, logs.Count);
    }
}
