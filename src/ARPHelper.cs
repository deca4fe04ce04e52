/*
 * Looks up MAC addresses on Windows, either for one IP by calling the SendARP API through
 * P/Invoke, or for every cached neighbour by running "arp -a" and parsing its text. GetIPInfo
 * depends on GetARPResult for the raw output. GetMACAddressByIP stands alone and reports a failure
 * in its returned string rather than by throwing, while the arp path logs and rethrows wrapped
 * exceptions.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using NorviLio.a;

namespace Utils
{
    public class ARPHelper
    {
        public class LibArp
        {
            /// <summary>
            /// inet_addr是一个计算机函数，功能是将一个点分十进制的IP转换成一个长整数型数。
            /// </summary>
            [DllImport("ws2_32.dll")]
            public static extern Int32 inet_addr(string cp);

            /// <summary>
            /// 检索目的端的MAC地址，ARP协议（SendARP是Windows内的函数，
            ///   这是一个用于实现目的端的MAC地址的API）
            /// </summary>
            [DllImport("IPHLPAPI.dll")]
            public static extern int SendARP(Int32 DestIP, Int32 ScrIP, ref Int64 pMacAddr, ref Int32 PhyAddrLen);
        }

        /// <summary>
        /// 获取远端主机的MAC地址
        /// </summary>
        /// <param name="IP">远端主机的IP，字符串，格式如“10.10.10.10”</param>
        /// <returns>返回远端主机的MAC地址，string类型</returns>
        public string GetMACAddressByIP(string IP)
        {
            // If an exception occurs partway through the loop, the pairs already appended stay in
            // front of the error text.
            var strReturn = new System.Text.StringBuilder();  // 为了处理字符串方便，我用了.net util中提供的StringBuilder类
            try
            {
                int destIP = LibArp.inet_addr(IP);
                Int64 MacAddr = 0;
                // SendARP takes the buffer size in bytes; a MAC is six bytes, which fit in the low
                // end of the eight-byte Int64.
                Int32 PhyAddrLen = 6;
                LibArp.SendARP(destIP, 0, ref MacAddr, ref PhyAddrLen);
                string str = System.Convert.ToString(MacAddr, 16).PadLeft(12, '0');
                // The 12 hex digits are walked from the end because on little-endian Windows the
                // first MAC byte is the lowest byte of the Int64: value 0x5E4D3C2B1A00 gives
                // "5e4d3c2b1a00", read as 00, 1A, 2B, 3C, 4D, 5E, producing 00-1A-2B-3C-4D-5E.
                for (int i = 10; i >= 0; i -= 2)
                {
                    strReturn.Append(str.Substring(i, 2).ToUpper());
                    if (i >= 2) strReturn.Append("-");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogLevel.Info, LogAppService.serviceException("GetMACAddressByIP error"), ex);
                strReturn.Append("获取远程主机的MAC错误：");
                strReturn.Append(ex.ToString());
            }
            return strReturn.ToString();
        }

        private static string GetARPResult()
        {
            var output = string.Empty;

            try
            {
                var pInfo = new ProcessStartInfo("arp", "-a")
                {
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                using (var p = Process.Start(pInfo))
                {
                    // ReadToEnd blocks until the arp process closes its output, so the whole table
                    // comes back as one string.
                    output = p.StandardOutput.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogLevel.Info, LogAppService.serviceException("GetARPResult error"), ex);
                throw new Exception("IPInfo: Error Retrieving 'arp -a' Results", ex);
            }

            return output;
        }

        public static List<string[]> GetIPInfo()
        {
            try
            {
                List<string[]> results = new List<string[]>();
                // Splitting on both characters leaves an empty entry between each carriage return
                // and line feed, and the emptiness check below drops those.
                foreach (var line in GetARPResult().Split(new[] { '\r', '\n' }))
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        // process line
                        var pieces = line.Split(new[] { ' ', '\t' }).Where(piece => !string.IsNullOrEmpty(piece)).ToArray();
                        if (pieces.Length == 3)
                        {
                            // piece 0 is the IP
                            // piece 1 is the MAC
                            results.Add(new[] { pieces[1], pieces[0] });
                        }
                    }
                }

                return results;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogLevel.Info, LogAppService.serviceException("GetIPInfo error"), ex);
                throw new Exception("IPInfo: Error Parsing 'arp -a' results", ex);
            }
        }
    }
}
