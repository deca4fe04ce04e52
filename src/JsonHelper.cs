/*
 * Builds the JSON parameter strings for initialization, OpenVPN and API calls, and rewrites a
 * serialized API request so the username and password in its body are masked. The nested structs
 * and classes give Newtonsoft its key names through JsonProperty, but the Make methods build
 * JObject trees by hand, so the keys they emit are set in those methods rather than by the
 * attributes. MarkSensitiveRequest reads back the lowercase-keyed JSON that MakeCallAPIParam
 * writes, through JsonUtils.FromJSON into RequestDTO, masks the body, and serializes it again with
 * ToJSON.
 */
using NorviLio.a;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Utils
{
    public class JsonHelper
    {
        /// <summary>
        /// Keys match the field names; MakeInitParam builds its own "system" object from separate
        /// arguments and writes no isWin10 key.
        /// </summary>
        public struct SystemConfig
        {
            [JsonProperty("version")]
            public string version;

            [JsonProperty("language")]
            public string language;

            [JsonProperty("isWin10")]
            public bool isWin10;

            public SystemConfig(string version, string language, bool isWin10)
            {
                this.version = version;
                this.language = language;
                this.isWin10 = isWin10;
            }
        }

        /// <summary>
        /// MakeInitParam's "client" object also carries app_package and disable_ipv6, which this
        /// struct has no fields for.
        /// </summary>
        public struct ClientConfig
        {
            [JsonProperty("version")]
            public string version;

            [JsonProperty("package")]
            public string package;

            public ClientConfig(string version, string package)
            {
                this.version = version;
                this.package = package;
            }
        }

        public struct LogConfig
        {
            [JsonProperty("path")]
            public string path;

            [JsonProperty("level")]
            public string level;

            public LogConfig(string path, string level)
            {
                this.path = path;
                this.level = level;
            }
        }

        /// <summary>
        /// Serialized directly, this nests as
        /// {"hostnames":{"init":{...},"purchase":{...},"general":{...}},"dns":[...],"installed":true|false}.
        /// </summary>
        public struct WarmAPIConfig
        {
            [JsonProperty("hostnames")]
            public HostnameConfig hostnames;

            [JsonProperty("dns")]
            public List<AgentDNS> dns;

            [JsonProperty("installed")]
            public bool installed;

            public WarmAPIConfig(HostnameConfig hostnames, List<AgentDNS> dns, bool installed)
            {
                this.hostnames = hostnames;
                this.dns = dns;
                this.installed = installed;
            }
        }

        public struct HostnameConfig
        {
            [JsonProperty("init")]
            public HostnameConfigNode init;

            [JsonProperty("purchase")]
            public HostnameConfigNode purchase;

            [JsonProperty("general")]
            public HostnameConfigNode general;

            public HostnameConfig(HostnameConfigNode init, HostnameConfigNode purchase, HostnameConfigNode general)
            {
                this.init = init;
                this.purchase = purchase;
                this.general = general;
            }
        }

        /// <summary>
        /// As a struct field, the list stays null when "ips" is absent from the JSON being read.
        /// </summary>
        public struct HostnameConfigNode
        {
            [JsonProperty("hostname")]
            public string hostname;

            [JsonProperty("ips")]
            public List<string> ips;

            public HostnameConfigNode(string hostname, List<string> ips)
            {
                this.hostname = hostname;
                this.ips = ips;
            }
        }

        /// <summary>
        /// Port is held as a string, so it is written to JSON as a quoted value rather than a
        /// number.
        /// </summary>
        public struct AgentDNS
        {
            [JsonProperty("ip")]
            public string ip;

            [JsonProperty("port")]
            public string port;

            [JsonProperty("protocol")]
            public string protocol;

            [JsonProperty("local")]
            public bool local;

            public AgentDNS(string ip, string port, string protocol, bool local)
            {
                this.ip = ip;
                this.port = port;
                this.protocol = protocol;
                this.local = local;
            }
        }

        public struct OpenVPNConfig
        {
            [JsonProperty("country")]
            public string country;

            [JsonProperty("triage")]
            public bool triage;

            public OpenVPNConfig(string country, bool triage)
            {
                this.country = country;
                this.triage = triage;
            }
        }

        /// <summary>
        /// Its JsonProperty keys are capitalized ("Method", "URI"), while MakeCallAPIParam copies
        /// the fields into lowercase keys, so serializing this struct directly gives different key
        /// names from that method's output.
        /// </summary>
        public struct CallAPIConfig
        {
            /// <summary>
            /// HTTP METHOD: GET/POST/PUT
            /// </summary>
            [JsonProperty("Method")]
            public string Method;

            [JsonProperty("Classify")]
            public string Classify;

            [JsonProperty("URI")]
            public string URI;

            /// <summary>
            /// URL-ENCODED
            /// 格式：
            /// param1=value1&param2=value2
            /// 如果有重复的field名称，那么是多个值，比如：recipe_flavor=chicken&recipe_flavor=cheese
            /// </summary>
            [JsonProperty("Body")]
            public string Body;

            /// <summary>
            /// MakeCallAPIParam passes an empty string here when the caller omits the header
            /// argument.
            /// </summary>
            [JsonProperty("Header")]
            public string Header;

            public CallAPIConfig(string method, string classify, string uri, string body, string header)
            {
                this.Method = method;
                this.Classify = classify;
                this.URI = uri;
                this.Body = body;
                this.Header = header;
            }
        }

        /// <summary>
        /// NameField starts as "", so a new instance serializes "auto_upload_name" as an empty
        /// string rather than null.
        /// </summary>
        public class LogExtra
        {
            [JsonProperty("auto_upload_name")]
            public string NameField = "";
        }

        /// <summary>
        /// Its lowercase property names match the keys MakeCallAPIParam writes, so that output
        /// deserializes straight into it; with Newtonsoft's default settings any other keys are
        /// dropped when MarkSensitiveRequest serializes it again.
        /// </summary>
        public class RequestDTO
        {
            public string method { get; set; }
            public string classify { get; set; }
            public string uri { get; set; }
            public string body { get; set; }
            public string header { get; set; }
        }

        /// <summary>
        /// Produces
        /// {"system":{version,language},"client":{version,package,app_package,disable_ipv6},"log":{path,level},"environment":apiEnv};
        /// null string arguments become JSON null values.
        /// </summary>
        public static string MakeInitParam(string system_version, string language, string version, string package, string logPath, string logLevel, bool disableIPV6, string appPackage, string apiEnv)
        {
            // Null, empty or whitespace-only appPackage falls back to package, e.g. package "p1"
            // with appPackage " " writes "app_package":"p1".
            if (string.IsNullOrWhiteSpace(appPackage))
            {
                appPackage = package;
            }

            var system = new JObject
            {
                ["version"] = system_version,
                ["language"] = language,
            };

            var client = new JObject
            {
                ["version"] = version,
                ["package"] = package,
                ["app_package"] = appPackage,
                ["disable_ipv6"] = disableIPV6,
            };

            var log = new JObject
            {
                ["path"] = logPath,
                ["level"] = logLevel,
            };

            var root = new JObject
            {
                ["system"] = system,
                ["client"] = client,
                ["log"] = log,
                ["environment"] = apiEnv
            };

            // ToString() with no argument gives indented, multi-line JSON, unlike the single-line
            // output of MakeCallAPIParam.
            return root.ToString();
        }

        public static string MakeOpenVPNParam(string country, bool triage)
        {
            // The struct only carries the two values into the JObject; the output is
            // {"country":...,"triage":true|false}, indented.
            OpenVPNConfig openVPNConfig = new OpenVPNConfig(country, triage);
            var root = new JObject
            {
                ["country"] = openVPNConfig.country,
                ["triage"] = openVPNConfig.triage
            };

            return root.ToString();
        }

        public static string MakeCallAPIParam(string method, string classify, string uri, string body,
            string header = "")
        {
            CallAPIConfig callAPIConfig = new CallAPIConfig(method, classify, uri, body, header);
            var jObject = new JObject
            {
                ["method"] = callAPIConfig.Method,
                ["classify"] = callAPIConfig.Classify,
                ["uri"] = callAPIConfig.URI,
                ["body"] = callAPIConfig.Body,
                ["header"] = callAPIConfig.Header
            };

            // Formatting.None writes one compact line, e.g.
            // {"method":"GET","classify":"c","uri":"/u","body":"a=1","header":""}.
            return jObject.ToString(Formatting.None);
        }

        /// <summary>
        /// The body is handled either as a JSON object string or as URL-encoded form text; which
        /// branch runs depends on whether FromJSON can parse the body as a JObject.
        /// </summary>
        public static string MarkSensitiveRequest(string request)
        {
            // FromJSON returns null instead of throwing for invalid or null input, and ToJSON on
            // null returns null, so such a request makes the method return null.
            var dto = JsonUtils.FromJSON<RequestDTO>(request);
            if (dto != null && dto.body != null)
            {
                // A body that is not a JSON object, such as "a=1&b=2", fails to parse, is returned
                // as null, and sends control to the regex branch below.
                var body = JsonUtils.FromJSON<JObject>(dto.body);
                if (body != null)
                {
                    // The JObject indexer returns null for a missing key, so only keys already
                    // present are masked and no new keys are added.
                    if (body["username"] != null)
                    {
                        body["username"] = "XXXXXXXXXX";
                    }
                    if (body["password"] != null)
                    {
                        body["password"] = "XXXXXXXXXX";
                    }

                    dto.body = body.ToString(Formatting.None);
                }
                else
                {
                    // Example: "username=u1&password=p&x=1" becomes
                    // "username=XXXXXXXXXX&password=XXXXXXXXXX&x=1"; the (^|&) anchor leaves a
                    // field such as "my_username=..." untouched, and the match is case-sensitive.
                    dto.body = Regex.Replace(dto.body, "(^|&)(username|password)=[^&]*", "$1$2=XXXXXXXXXX");
                }
            }
            return dto.ToJSON();
        }
    }
}
