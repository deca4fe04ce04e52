/*
 * Runs the CMD and ARP helpers on a Unix host, with an ARP table file written once in the static
 * constructor. It checks that command output lines come back prefixed, with standard-error lines
 * carrying an extra "!". It also checks that ARP entries come back as MAC and IP pairs, and that a
 * single lookup returns an uppercase MAC.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Utils;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// These run through the stand-ins in stubs/: start them with stubs/env.
    /// </summary>
    public class WindowsStandInTests
    {
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        /// <summary>
        /// The ARP stand-ins read this table, given to them in ARP_TABLE.
        /// </summary>
        static WindowsStandInTests()
        {
            var table = Path.Combine(AppContext.BaseDirectory, "arp_table");
            File.WriteAllText(table,
                "IP address       HW type     Flags       HW address            Mask     Device\n" +
                "10.9.8.1         0x1         0x2         00:1a:2b:3c:4d:5e     *        eth0\n" +
                "10.9.8.2         0x1         0x6         aa:bb:cc:dd:ee:0f     *        wlan0\n");
            // Set both in the .NET environment and, through libc setenv, in the native process
            // environment, so code reading either one finds the table.
            Environment.SetEnvironmentVariable("ARP_TABLE", table);
            setenv("ARP_TABLE", table, 1);
        }

        [Fact]
        public async Task RunsACommandAndCollectsBothStreams()
        {
            var output = await CMDHelper.RunCmdAsync("echo out1; echo out2; echo err1 >&2");
            // Each standard-output line gets a ">>>>" prefix and a CRLF ending.
            Assert.Contains(">>>>out1\r\n>>>>out2\r\n", output);
            Assert.Contains("!>>>>err1\r\n", output);

            var missing = await CMDHelper.RunCmdAsync("no_such_command_here");
            // A command that cannot be found reports through standard error, so its message
            // carries the "!" marker.
            Assert.Contains("!>>>>", missing);
            Assert.Contains("no_such_command_here", missing);
        }

        [Fact]
        public void ListsTheArpTableAsMacIpPairs()
        {
            var pairs = ARPHelper.GetIPInfo();
            Assert.Equal(2, pairs.Count);
            // Colons in the MAC become dashes, and the case of the table is kept.
            Assert.Equal(new[] { "00-1a-2b-3c-4d-5e", "10.9.8.1" }, pairs[0]);
        }

        [Fact]
        public void LooksUpOneHostsMac()
        {
            var arp = new ARPHelper();
            Assert.Equal("00-1A-2B-3C-4D-5E", arp.GetMACAddressByIP("10.9.8.1"));
            // An IP missing from the table yields an all-zero MAC instead of an error.
            Assert.Equal("00-00-00-00-00-00", arp.GetMACAddressByIP("10.9.8.3"));
        }
    }
}
