using System;

namespace NorviLio.a
{
    /// <summary>
    /// 调用方接收每一条日志
    /// </summary>
    public delegate void OnWriteLogDelegate(LogLevel logLevel, string info, Exception ex);
}
