/*
 * Sends log messages to a log4net logger named "logger" and to an optional callback, and offers
 * helpers to set the log4net threshold, read the current rolling log file, and shut down or reload
 * log4net. WriteLog prefixes the message, decides from IsSupportLog4netLogger and
 * Log4netLoggerFilter whether log4net gets it, then passes the same prefixed text to
 * OnWriteLogDelegate whenever one is set. The logger is fetched lazily and cleared by Dispose, so
 * the next access fetches it again from LogManager. All of this state is static and shared by
 * every caller.
 */
using NorviLio.a;
using log4net;
using log4net.Appender;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Utils
{
    public class LogHelper
    {

        /// <summary>
        /// Null until LoggerForLocalDebug is first read, and again after Dispose.
        /// </summary>
        private static ILog _loggerForLocalDebug = null;
        /// <summary>
        /// 是否支持log4net记录日志
        /// </summary>
        public static bool IsSupportLog4netLogger = false;

        /// <summary>
        /// When true, every message is prefixed with "SC-" before filtering, so both the filter and
        /// the callback see the prefixed text.
        /// </summary>
        public static bool IsSelfContained = true;

        /// <summary>
        /// log4net只打印包含特定字符的, 用于排查自定义标示丢失问题, 同一个traceid下有三个标识
        /// </summary>
        public static string Log4netLoggerFilter = "";

        private static OnWriteLogDelegate _onWriteLogDelegate = null;

        /// <summary>
        /// Creates the logger on first access; the null check is not locked.
        /// </summary>
        private static ILog LoggerForLocalDebug
        {
            get
            {
                if (_loggerForLocalDebug == null)
                {
                    _loggerForLocalDebug = LogManager.GetLogger("logger");
                }
                return _loggerForLocalDebug;
            }
        }

        public static OnWriteLogDelegate OnWriteLogDelegate
        {
            get
            {
                return _onWriteLogDelegate;
            }

            set
            {
                _onWriteLogDelegate = value;
            }
        }

        /// <summary>
        /// The threshold is set on the whole repository, so it applies to every logger in it; Crash
        /// maps to Critical, and values without a case map to Error.
        /// </summary>
        public static void UpdateLog4NetLevel(LogLevel logLevel)
        {
            LoggerForLocalDebug.Logger.Repository.Threshold = logLevel.ToLog4NetLevelValue();
        }

        public static void WriteLog(LogLevel logLevel, string info)
        {
            WriteLog(logLevel, info, null);
        }

        /// <summary>
        /// Example: with Log4netLoggerFilter "abc", the message "x abc" can reach log4net but "x"
        /// cannot; both still reach the callback.
        /// </summary>
        public static void WriteLog(LogLevel logLevel, string info, Exception ex)
        {
            var supportLog4net = IsSupportLog4netLogger;
            if (IsSelfContained)
            {
                info = "SC-" + info;
            }

            // An empty filter turns filtering off; string.Contains compares ordinally, so the
            // filter is case-sensitive.
            if (!string.IsNullOrEmpty(LogHelper.Log4netLoggerFilter))
            {
                if (!info.Contains(LogHelper.Log4netLoggerFilter))
                {
                    supportLog4net = false;
                }
            }

            if (supportLog4net)
            {
                // ILog has no Trace method, so trace messages are written through Debug.
                if (logLevel == LogLevel.Trace)
                {
                    if (LoggerForLocalDebug.IsInfoEnabled)
                    {
                        if (ex == null)
                        {
                            LoggerForLocalDebug.Debug(info);
                        }
                        else
                        {
                            LoggerForLocalDebug.Debug(info, ex);
                        }
                    }
                }
                else if (logLevel == LogLevel.Debug)
                {
                    if (LoggerForLocalDebug.IsDebugEnabled)
                    {
                        if (ex == null)
                        {
                            LoggerForLocalDebug.Debug(info);
                        }
                        else
                        {
                            LoggerForLocalDebug.Debug(info, ex);
                        }
                    }
                }
                else if (logLevel == LogLevel.Info)
                {
                    if (LoggerForLocalDebug.IsInfoEnabled)
                    {
                        if (ex == null)
                        {
                            LoggerForLocalDebug.Info(info);
                        }
                        else
                        {
                            LoggerForLocalDebug.Info(info, ex);
                        }
                    }
                }
                else if (logLevel == LogLevel.Warn)
                {
                    if (LoggerForLocalDebug.IsWarnEnabled)
                    {
                        if (ex == null)
                        {
                            LoggerForLocalDebug.Warn(info);
                        }
                        else
                        {
                            LoggerForLocalDebug.Warn(info, ex);
                        }
                    }
                }
                else if (logLevel == LogLevel.Error)
                {
                    if (LoggerForLocalDebug.IsErrorEnabled)
                    {
                        if (ex == null)
                        {
                            LoggerForLocalDebug.Error(info);
                        }
                        else
                        {
                            LoggerForLocalDebug.Error(info, ex);
                        }
                    }
                }
            }

            // Runs whether or not log4net wrote the message, including for levels with no branch
            // above, such as Crash.
            if (OnWriteLogDelegate != null)
            {
                OnWriteLogDelegate(logLevel, info, ex);
            }
        }

        /// <summary>
        /// 获取CurrentLogFile对象
        /// </summary>
        /// <returns></returns>
        private static string GetCurrentLogFile()
        {
            // Only the first appender is considered, and only when it is a RollingFileAppender;
            // otherwise the path is an empty string.
            RollingFileAppender rfa = LoggerForLocalDebug.Logger.Repository.GetAppenders().FirstOrDefault() as RollingFileAppender;
            if (rfa != null)
            {
                return rfa.File.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 以同步方式读取文件内容
        /// </summary>
        /// <returns></returns>
        public static string ReadLogSync()
        {
            // An empty path from GetCurrentLogFile makes the FileStream constructor throw, and
            // that exception reaches the caller.
            string strContent = "";
            string line;

            // FileShare.ReadWrite lets the file be opened while log4net still has it open for
            // writing.
            using (FileStream fs = new FileStream(GetCurrentLogFile(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var stream = new StreamReader(fs, Encoding.Default))
            {
                while ((line = stream.ReadLine()) != null)
                {
                    // Line endings are normalized to Environment.NewLine, and the last line gets
                    // one too.
                    strContent += line + Environment.NewLine;
                }
            }

            return strContent;
        }

        /// <summary>
        /// Shutdown closes the appenders and ResetConfiguration clears the setup, so log4net writes
        /// nothing until it is configured again, for example by ResetLogger.
        /// </summary>
        public static void Dispose()
        {
            LoggerForLocalDebug.Logger.Repository.Shutdown();
            LoggerForLocalDebug.Logger.Repository.ResetConfiguration();
            _loggerForLocalDebug = null;
        }

        public static void ResetLogger()
        {
            // The relative path is resolved against the process's current directory.
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo("log4net.config"));
        }
    }
}
