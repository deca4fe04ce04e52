/*
 * Defines the internal log levels, each carrying the lowercase name used in server data, and an
 * extension that reads that name back through reflection on the enum field.
 */
using System.ComponentModel;

namespace NorviLio.a
{
    /// <summary>
    /// 内部日志等级, Description 是服务器下发的等级文本
    /// </summary>
    public enum LogLevel
    {
        [Description("trace")]
        Trace,
        [Description("debug")]
        Debug,
        [Description("info")]
        Info,
        [Description("warn")]
        Warn,
        [Description("error")]
        Error,
        [Description("crash")]
        Crash
    }

    public static class LogLevelDescriptionExtensions
    {
        public static string ToDescriptionString(this LogLevel val)
        {
            var attributes = (DescriptionAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Returns an empty string when the field carries no Description attribute; each member
            // declared here has one.
            return attributes.Length > 0 ? attributes[0].Description : string.Empty;
        }
    }
}
