/*
 * Exercises the IniConfigManager singleton against real JalneRix.ini files, one in the test binary
 * folder and one in its parent. The first test starts with neither file, writes values and reads
 * them back, checking the defaults for a missing key or section and for a value that is not a
 * boolean. The second test puts a file in both folders and expects the parent's to be loaded.
 */
using System;
using System.IO;
using Utils;
using Xunit;

namespace Utils.Tests
{
    public class IniConfigManagerTests
    {
        private static readonly string BesideBinary = Path.Combine(AppContext.BaseDirectory, "JalneRix.ini");
        /// <summary>
        /// The trailing slash is trimmed because GetParent of a path ending in a separator returns
        /// that same folder, not the one above it.
        /// </summary>
        private static readonly string InParent = Path.Combine(Directory.GetParent(AppContext.BaseDirectory.TrimEnd('/')).FullName, "JalneRix.ini");

        [Fact]
        public void WritesTheIniThenReadsItBack()
        {
            File.Delete(BesideBinary);
            File.Delete(InParent);
            var ini = IniConfigManager.Instance;
            ini.Load();
            Assert.Null(ini.LoadedFilePath);

            ini.SetValue("client", "language", "zh-CN");
            ini.SetBoolValue("client", "startup", true);
            ini.SetValue("client", "broken", "maybe");
            // With no file loaded, the first write creates the file beside the binary.
            Assert.True(File.Exists(BesideBinary));

            ini.Load();
            Assert.Equal(BesideBinary, ini.LoadedFilePath);
            Assert.Equal("zh-CN", ini.GetValue("client", "language"));
            Assert.True(ini.GetBoolValue("client", "startup"));
            Assert.Equal("none", ini.GetValue("client", "missing", "none"));
            Assert.Equal("none", ini.GetValue("other", "language", "none"));
            // "maybe" is not a boolean, so the given default true comes back.
            Assert.True(ini.GetBoolValue("client", "broken", true));
        }

        [Fact]
        public void AnIniInTheParentFolderWins()
        {
            File.WriteAllText(BesideBinary, "[client]\nlanguage=beside\n");
            File.WriteAllText(InParent, "[client]\nlanguage=parent\n");
            try
            {
                IniConfigManager.Instance.Load();
                Assert.Equal(InParent, IniConfigManager.Instance.LoadedFilePath);
                Assert.Equal("parent", IniConfigManager.Instance.GetValue("client", "language"));
            }
            finally
            {
                File.Delete(InParent);
            }
        }
    }
}
