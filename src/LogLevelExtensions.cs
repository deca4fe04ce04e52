/*
 * Converts the internal LogLevel to log4net levels and parses a level name received as text.
 */
using NorviLio.a;
using log4net.Core;
using System;

namespace Utils
{
    public static class LogLevelExtensions
    {
        // 这里是内部日志等级和log4net日志等级的转换
        public static Level ToLog4NetLevelValue(this LogLevel val)
        {
            switch (val)
            {
                case LogLevel.Trace: return Level.Trace;
                case LogLevel.Debug: return Level.Debug;
                case LogLevel.Info: return Level.Info;
                case LogLevel.Warn: return Level.Warn;
                case LogLevel.Crash: return Level.Critical;
            }
            return Level.Error;
        }

        /// <summary>
        /// The result depends only on data, and val just lets this be called as an extension. data
        /// is compared case-insensitively with each level's ToDescriptionString; for example, text
        /// equal to Warn's description string in any case gives Warn, while null, empty or
        /// unmatched text gives Info.
        /// </summary>
        public static LogLevel ParsefromServerData(this LogLevel val, string data)
        {
            LogLevel logLevel = LogLevel.Info;
            if (!string.IsNullOrEmpty(data))
            {
                if (string.Equals(data, LogLevel.Trace.ToDescriptionString(), StringComparison.OrdinalIgnoreCase))
                {
                    logLevel = LogLevel.Trace;
                }
                else if (string.Equals(data, LogLevel.Debug.ToDescriptionString(), StringComparison.OrdinalIgnoreCase))
                {
                    logLevel = LogLevel.Debug;
                }
                else if (string.Equals(data, LogLevel.Info.ToDescriptionString(), StringComparison.OrdinalIgnoreCase))
                {
                    logLevel = LogLevel.Info;
                }
                else if (string.Equals(data, LogLevel.Warn.ToDescriptionString(), StringComparison.OrdinalIgnoreCase))
                {
                    logLevel = LogLevel.Warn;
                }
                else if (string.Equals(data, LogLevel.Error.ToDescriptionString(), StringComparison.OrdinalIgnoreCase))
                {
                    logLevel = LogLevel.Error;
                }
                else if (string.Equals(data, LogLevel.Crash.ToDescriptionString(), StringComparison.OrdinalIgnoreCase))
                {
                    logLevel = LogLevel.Crash;
                }
            }

            return logLevel;
        }
    }
}
