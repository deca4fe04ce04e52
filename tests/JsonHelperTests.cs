/*
 * Checks JsonHelper's builders for the client init, VPN and API call parameters, the masking of
 * credentials in logged requests, and the ToJSON and FromJSON extension methods.
 */
using NorviLio.a;
using Newtonsoft.Json.Linq;
using Utils;
using Xunit;

namespace Utils.Tests
{
    public class JsonHelperTests
    {
        [Fact]
        public void BuildsTheClientParameters()
        {
            var init = JObject.Parse(JsonHelper.MakeInitParam("10.0", "en", "2.1", "com.pkg", "/logs", "info", true, " ", "prod"));
            Assert.Equal("com.pkg", (string)init["client"]["app_package"]);
            Assert.True((bool)init["client"]["disable_ipv6"]);
            Assert.Equal("/logs", (string)init["log"]["path"]);
            Assert.Equal("prod", (string)init["environment"]);

            var vpn = JObject.Parse(JsonHelper.MakeOpenVPNParam("JP", true));
            Assert.Equal("JP", (string)vpn["country"]);
            Assert.True((bool)vpn["triage"]);

            // The exact string shows the field order, the body carried as a string and an empty
            // header.
            Assert.Equal("{\"method\":\"POST\",\"classify\":\"auth\",\"uri\":\"/login\",\"body\":\"{}\",\"header\":\"\"}",
                JsonHelper.MakeCallAPIParam("POST", "auth", "/login", "{}"));
        }

        [Fact]
        public void MasksUserNameAndPasswordOnly()
        {
            var request = JsonHelper.MakeCallAPIParam("POST", "auth", "/login", "{\"username\":\"bob\",\"password\":\"secret\",\"code\":\"7\"}");
            // The body is itself a JSON string inside the request, so it is parsed twice.
            var body = JObject.Parse((string)JObject.Parse(JsonHelper.MarkSensitiveRequest(request))["body"]);
            Assert.Equal("XXXXXXXXXX", (string)body["username"]);
            Assert.Equal("XXXXXXXXXX", (string)body["password"]);
            Assert.Equal("7", (string)body["code"]);

            var form = JsonHelper.MakeCallAPIParam("POST", "auth", "/login", "username=bob&password=secret&code=7");
            // Form-encoded bodies are masked as well; keys other than username and password are
            // left untouched.
            Assert.Equal("username=XXXXXXXXXX&password=XXXXXXXXXX&code=7", (string)JObject.Parse(JsonHelper.MarkSensitiveRequest(form))["body"]);
        }

        [Fact]
        public void RoundTripsJsonAndLogsBrokenText()
        {
            var dto = new JsonHelper.RequestDTO { method = "GET", uri = "/a" }.ToJSON().FromJSON<JsonHelper.RequestDTO>();
            Assert.Equal("/a", dto.uri);

            string logged = null;
            // Captures the log text to prove that bad input yields null and is logged with the
            // "SC-" prefix and the service-exception label.
            LogHelper.OnWriteLogDelegate = (level, info, ex) => logged = info;
            var broken = "{not json".FromJSON<JsonHelper.RequestDTO>();
            // Cleared before the asserts, so a failing assert cannot leave the static delegate set
            // for later tests.
            LogHelper.OnWriteLogDelegate = null;
            Assert.Null(broken);
            Assert.Equal("SC-serviceException: FromJSON error", logged);
        }
    }
}
