/*
 * Holds compile-time constants shared across the program: registry subkey paths, registry value
 * names, and names for services, drivers, a URL scheme and a named pipe. Because they are const,
 * their values are copied into each referencing assembly at build time, so changing one means
 * rebuilding those assemblies too.
 */
namespace Utils
{
    public class ConstantData
    {
        public const string CONSTANT_VALUE_URL_SCHEME_NAME = "norvilio2";
        public const string CONSTANT_VALUE_KILLER_DRV_NAME = "killer";
        public const string CONSTANT_VALUE_SMART_BYTE_NAME = "smartbyte";
        public const string CONSTANT_VALUE_SMART_BYTE_SERVICE_NAME = "SmartByte Network Service";
        public const string CONSTANT_VALUE_TAP_COMPONENT_ID_VALUE = "tap0901";
        public const string CONSTANT_VALUE_LETS_TAP_DISPLAY_NAME = "LetsTAP";
        /// <summary>
        /// Stored as long, not int. Under the Tcpip interface parameters an EnableDHCP value of
        /// zero means the adapter uses static addressing.
        /// </summary>
        public const long CONSTANT_VALUE_ENABLE_DHCP_VALUE = 0;
        /// <summary>
        /// Name of a named pipe; both ends of the pipe must use this same string to connect.
        /// </summary>
        public const string CONSTANT_VALUE_PIPE_NAME = "NORVILIO_PIPE_PORT";
        public const string CONSTANT_VALUE_LETS_DISPLAY_NAME = "norvilio";
        /// <summary>
        /// Registry paths carry no hive prefix, so the hive is chosen where the key is opened. The
        /// ones ending in a backslash are ready to have a subkey name, such as an interface
        /// identifier, appended directly.
        /// </summary>
        public const string REGISTRY_PATH_ADAPTER_PARAMETER = @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces\";
        public const string REGISTRY_PATH_SMARTBYTE = @"SYSTEM\CurrentControlSet\Services\SmartByte Network Service x64";
        public const string REGISTRY_PATH_STARTUP = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// Points into WOW6432Node, the 32-bit view of the Uninstall area on 64-bit Windows, with
        /// the application's own subkey already included.
        /// </summary>
        public const string REGISTRY_PATH_UNINSTALL =
               @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\norvilio\";
        public const string REGISTRY_PATH_ADAPTER =
             @"SYSTEM\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002BE10318}";
        /// <summary>
        /// Unlike the other SYSTEM paths, this one names ControlSet001 directly instead of the
        /// CurrentControlSet alias.
        /// </summary>
        public const string REGISTRY_PATH_DNS_CACHE =
           @"SYSTEM\ControlSet001\Services\Dnscache\Parameters\DnsPolicyConfig\";
        public const string REGISTRY_PATH_SHELL_FOLDER = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";

        /// <summary>
        /// The same value name "DisplayName" is also used by REGISTRY_KEY_LETS_DISPLAY_NAME, but
        /// under a different key.
        /// </summary>
        public const string REGISTRY_KEY_SMART_BYTE_DESC = "DisplayName";
        /// <summary>
        /// The REGISTRY_KEY_ constants hold registry value names, not subkey paths, despite the
        /// prefix.
        /// </summary>
        public const string REGISTRY_KEY_TAP_COMPONENT_ID = "ComponentId";
        public const string REGISTRY_KEY_ENABLE_DHCP = "EnableDHCP";
        /// <summary>
        /// A key holding a "URL Protocol" value is registered as a URL scheme handler. The scheme
        /// name is CONSTANT_VALUE_URL_SCHEME_NAME.
        /// </summary>
        public const string REGISTRY_KEY_LETS_URL_SCHEME = "URL Protocol";
        public const string REGISTRY_KEY_LETS_DISPLAY_NAME = "DisplayName";
        public const string REGISTRY_KEY_LETS_DISPLAY_VERSION = "DisplayVersion";
        public const string REGISTRY_KEY_DNS_CACHE_DATA = "(lets)";
        public const string REGISTRY_KEY_APP_NAME = "JalneRix";
        public const string REGISTRY_KEY_APP_LANGUAGE = "NorviLio_LANG";
        public const string REGISTRY_KEY_ENABLE_STARTUP = "LetsEnableStartup";
        public const string REGISTRY_KEY_LOCAL_COUNTRY_CODE = "LocalCountryCode";
        public const string REGISTRY_KEY_GET_DEVICE_INFO_SEND_COUNTRY = "GetDeviceInfoSendCountry";
        public const string REGISTRY_KEY_GET_DEVICE_INFO_SEND_COUNTRY_TIME = "GetDeviceInfoSendCountryTime";

        /// <summary>
        /// Each NEXT_CHECK_TIME constant is a distinct value name, so the time for each check is
        /// stored separately.
        /// </summary>
        public const string REGISTRY_KEY_SMART_BYTE_NEXT_CHECK_TIME = "smartbyteNextCheckTime";
        public const string REGISTRY_KEY_KILLER_NEXT_CHECK_TIME = "killerNextCheckTime";
        public const string REGISTRY_KEY_EXPRESSVPN_NEXT_CHECK_TIME = "expressVPNNextCheckTime";
        public const string REGISTRY_KEY_HUORONG_NEXT_CHECK_TIME = "huoRongNextCheckTime";
        public const string REGISTRY_KEY_HOTPOT_NEXT_CHECK_TIME = "hotpotNextCheckTime";
        public const string REGISTRY_KEY_HOSTS_FILE_NEXT_CHECK_TIME = "hostsFileNextCheckTime";
        public const string REGISTRY_KEY_IPV6_NEXT_CHECK_TIME = "IPv6NextCheckTime";
        public const string REGISTRY_KEY_LOCALNETCONNECTION_NEXT_CHECK_TIME = "localNetworkConnectionNextCheckTime";
        public const string REGISTRY_KEY_LOG_LEVEL = "logLevel";
        public const string REGISTRY_KEY_LOG_LEVEL_TIME = "logLevelTime";
        public const string REGISTRY_KEY_KILLER_SERVICE_NEXT_CHECK_TIME = "killerServiceNextCheckTime";
        public const string REGISTRY_KEY_INTEL_CONNECTIVITY_SERVICE_NEXT_CHECK_TIME = "intelConnectivityServiceNextCheckTime";
        public const string REGISTRY_KEY_EXPRESSCONNECT_NETWORK_SERVICE_NEXT_CHECK_TIME = "expressconnectNetworkServiceNextCheckTime";
        public const string REGISTRY_KEY_HOST_NETWORK_SERVICE_NEXT_CHECK_TIME = "hostNetworkServiceNextCheckTime";
        public const string REGISTRY_KEY_WLAN_AUTOCONFIG_NEXT_CHECK_TIME = "wlanAutoConfigNextCheckTime";

        public const string REGISTRY_KEY_CLASH_VERGE_SERVICE_NEXT_CHECK_TIME = "clashVergeServiceNextCheckTime";
        /// <summary>
        /// A plain path segment, not a full URL.
        /// </summary>
        public const string APP_UPGRADE_SC_CHILD_URL = "self-contained";
        public const string REGISTRY_KEY_DOWNLOAD_PATH = @"{374DE290-123F-4565-9164-39C4925E467B}";

        /// <summary>
        /// These crash-record names and the install names below carry no REGISTRY_ prefix, so where
        /// they are stored is decided by the code that uses them.
        /// </summary>
        public const string LAST_CRASH_VPN_LINK_START_TIME = "LastCrashVPNLinkStartTime";
        public const string LAST_CRASH_MAX_MEMORY = "LastCrashMaxMemory";
        public const string LAST_CRASH_VPN_LINK_CLOSED_TIME = "LastCrashVPNLinkClosedTime";
        public const string LAST_CRASH_EXCEPTION_MESSAGE = "LastCrashExceptionMessage";
        public const string LAST_CRASH_LOCAL = "LastCrashCrashLocal";


        public const string INSTALL_NEW_VERSION = "InstallNewVersion";
        public const string INSTALL_TIMESTAMP = "InstallTimeStamp";
        public const string CURRENT_FILE_CREATED_TIMESTAMP = "CurrentFileCreatedTimeStamp";

    }
}
