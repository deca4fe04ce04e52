/*
 * Tests LogHelper's static logging: writing to the log4net file, filtering by level and by text,
 * reading the file back, disposal, the caller delegate and the level conversions. All LogHelper
 * state is static and shared, so the assembly turns off parallel test runs and each test clears
 * the delegate it sets.
 */
using NorviLio.a;
using System;
using System.Collections.Generic;
using System.IO;
using Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Utils.Tests
{
    public class LogHelperTests
    {
        [Fact]
        public void WritesFiltersAndReadsBackTheLogFile()
        {
            // A fresh id per run makes the Contains checks match only this run's lines, since the
            // log file can hold lines from earlier runs.
            var id = Guid.NewGuid().ToString("N");
            var calls = new List<(LogLevel, string, Exception)>();
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            LogHelper.ResetLogger();
            LogHelper.IsSupportLog4netLogger = true;
            LogHelper.OnWriteLogDelegate = (level, info, ex) => calls.Add((level, info, ex));
            try
            {
                var boom = new InvalidOperationException("boom" + id);
                LogHelper.WriteLog(LogLevel.Info, "info" + id);
                LogHelper.WriteLog(LogLevel.Error, "error" + id, boom);
                // The delegate gets the level, the text with the "SC-" prefix and the exception
                // object itself.
                Assert.Equal((LogLevel.Error, "SC-error" + id, (Exception)boom), calls[1]);

                // Raising the level to Warn keeps the next Info line out of the file; Trace then
                // lets everything through again.
                LogHelper.UpdateLog4NetLevel(LogLevel.Warn);
                LogHelper.WriteLog(LogLevel.Info, "belowWarn" + id);
                LogHelper.UpdateLog4NetLevel(LogLevel.Trace);

                // While the filter is set, only messages containing it reach the file.
                LogHelper.Log4netLoggerFilter = "marker" + id;
                LogHelper.WriteLog(LogLevel.Info, "unmarked" + id);
                LogHelper.WriteLog(LogLevel.Info, "marker" + id + " kept");
                LogHelper.Log4netLoggerFilter = "";

                var log = LogHelper.ReadLogSync();
                Assert.Contains("SC-info" + id, log);
                Assert.Contains("SC-error" + id, log);
                Assert.Contains("boom" + id, log);
                Assert.Contains("SC-marker" + id + " kept", log);
                Assert.DoesNotContain("belowWarn" + id, log);
                Assert.DoesNotContain("unmarked" + id, log);
                // Five writes made, five calls: info, error, belowWarn, unmarked and marker. The
                // delegate sees the two lines the file dropped, so level and filter apply only to
                // the file.
                Assert.Equal(5, calls.Count);

                // After Dispose a write does not reach the file; ResetLogger is called before
                // reading it back.
                LogHelper.Dispose();
                LogHelper.WriteLog(LogLevel.Error, "afterDispose" + id);
                LogHelper.ResetLogger();
                Assert.DoesNotContain("afterDispose" + id, LogHelper.ReadLogSync());
            }
            finally
            {
                LogHelper.IsSupportLog4netLogger = false;
                LogHelper.OnWriteLogDelegate = null;
            }
        }

        [Fact]
        public void HandsLinesToTheCallerWithoutLog4net()
        {
            string got = null;
            LogHelper.OnWriteLogDelegate = (level, info, ex) => got = level + " " + info;
            LogHelper.WriteLog(LogLevel.Crash, "down");
            LogHelper.OnWriteLogDelegate = null;
            Assert.Equal("Crash SC-down", got);
        }

        [Fact]
        public void MapsLevelsToLog4netAndParsesServerText()
        {
            Assert.Equal(log4net.Core.Level.Critical, LogLevel.Crash.ToLog4NetLevelValue());
            Assert.Equal(log4net.Core.Level.Error, LogLevel.Error.ToLog4NetLevelValue());
            Assert.Equal(LogLevel.Warn, LogLevel.Info.ParsefromServerData("WARN"));
            // Empty or unknown text falls back to Info whatever the receiver value is.
            Assert.Equal(LogLevel.Info, LogLevel.Error.ParsefromServerData(""));
            Assert.Equal(LogLevel.Info, LogLevel.Error.ParsefromServerData("verbose"));
        }
    }
}
