/*
 * Prefixes a message with a fixed service-exception label so it can be written as log text.
 */
namespace NorviLio.a
{
    public class LogAppService
    {
        /// <summary>
        /// 把消息标记为服务异常, 作为日志文本
        /// </summary>
        public static string serviceException(string message)
        {
            return "serviceException: " + message;
        }
    }
}
