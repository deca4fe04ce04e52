/*
 * Extension wrappers over JsonConvert: FromJSON logs any parse error and returns default(T), so
 * callers check for null instead of catching; ToJSON returns null rather than the string "null"
 * for a null object.
 */
using NorviLio.a;
using Newtonsoft.Json;

namespace Utils
{
    public static class JsonUtils
    {
        public static string ToJSON(this object o)
        {
            if (o == null) return null;
            return JsonConvert.SerializeObject(o);
        }

        public static T FromJSON<T>(this string input)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(value: input);
            }
            catch(System.Exception e)
            {
                LogHelper.WriteLog(LogLevel.Info, LogAppService.serviceException("FromJSON error"), e);
                return default(T);
            }
        }
    }
}
