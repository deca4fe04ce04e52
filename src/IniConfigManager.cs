/*
 * Gives the whole program one lazily created, shared reader and writer for a JalneRix.ini file.
 * Load looks for the file in the parent of the application base directory first, then in the base
 * directory itself, and caches its parsed contents. The getters read only that cache and fall back
 * to defaults until a file has been loaded. Every SetValue rewrites the whole file from the cache.
 */
using IniParser;
using IniParser.Model;
using System;
using System.IO;

namespace Utils
{
    public sealed class IniConfigManager
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs the private constructor once, even if several
        /// threads read Instance at the same moment.
        /// </summary>
        private static readonly Lazy<IniConfigManager> lazyInstance =
            new Lazy<IniConfigManager>(() => new IniConfigManager());

        public static IniConfigManager Instance => lazyInstance.Value;

        private readonly FileIniDataParser parser;
        private IniData data;
        private string loadedFilePath;          // 记录实际 ini 完整路径
        private const string IniFileName = "JalneRix.ini";

        private IniConfigManager()
        {
            parser = new FileIniDataParser();
        }

        /// <summary>
        /// 在baseDir和它的parent目录，寻找ini文件
        /// </summary>
        private string FindIniFile(string baseDirRaw)
        {
            if (string.IsNullOrEmpty(baseDirRaw))
                throw new ArgumentNullException(nameof(baseDirRaw));

            // 去掉末尾的斜杠
            var baseDir = baseDirRaw.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            // The trimming above matters because GetParent of a path ending in a separator returns
            // that same folder: "C:\app\bin\" would yield "C:\app\bin", whereas "C:\app\bin"
            // yields "C:\app".
            var parentDir = Directory.GetParent(baseDir);
            if (parentDir != null)
            {
                var iniInParent = Path.Combine(parentDir.FullName, IniFileName);
                if (File.Exists(iniInParent))
                {
                    return iniInParent;
                }
            }

            // fallback: 再看 baseDir
            var iniInCurrent = Path.Combine(baseDir, IniFileName);
            if (File.Exists(iniInCurrent))
            {
                return iniInCurrent;
            }

            // 否则就返回null，后续再做“否则创建”处理
            return null;
        }

        /// <summary>
        /// 加载 ini
        /// </summary>
        public void Load()
        {
            var baseDirRaw = AppDomain.CurrentDomain.BaseDirectory;
            loadedFilePath = FindIniFile(baseDirRaw);

            // A Load that finds no file clears the cache, discarding values read by an earlier
            // Load.
            if (loadedFilePath != null)
            {
                data = parser.ReadFile(loadedFilePath);
            }
            else
            {
                data = null;
            }
        }

        /// <summary>
        /// 取值
        /// </summary>
        public string GetValue(string section, string key, string defaultValue = "")
        {
            if (data == null)
                return defaultValue;

            if (!data.Sections.ContainsSection(section))
                return defaultValue;

            var sectionData = data[section];
            if (sectionData == null)
                return defaultValue;

            if (!sectionData.ContainsKey(key))
                return defaultValue;

            return sectionData[key];
        }

        /// <summary>
        /// 设值并写回（当数据或文件不存在时会自动创建）
        /// </summary>
        public void SetValue(string section, string key, string value)
        {
            // 先保证 data 不为 null
            if (data == null)
            {
                // If Load never ran or found nothing, writing starts from an empty cache and
                // targets the base directory. A file of that name already there is then replaced
                // by one holding only this entry, and a file in the parent directory is left
                // alone.
                data = new IniData();
                // 如果文件不存在，把目标文件路径指定为 baseDir 下的 ini
                loadedFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, IniFileName);
            }

            if (!data.Sections.ContainsSection(section))
            {
                data.Sections.AddSection(section);
            }

            // A null value is saved as an empty string, which GetValue then returns instead of the
            // default.
            data[section][key] = value ?? string.Empty;

            // 写入文件（不会自动创建目录，请确保路径存在）
            parser.WriteFile(loadedFilePath, data);
        }

        /// <summary>
        /// 取布尔值
        /// </summary>
        public bool GetBoolValue(string section, string key, bool defaultValue = false)
        {
            var val = GetValue(section, key, defaultValue ? "true" : "false");
            // bool.TryParse ignores case and surrounding spaces, so "True" parses, but "1" or
            // "yes" yield defaultValue.
            return bool.TryParse(val, out bool result) ? result : defaultValue;
        }

        /// <summary>
        /// 设布尔值
        /// </summary>
        public void SetBoolValue(string section, string key, bool value)
        {
            SetValue(section, key, value ? "true" : "false");
        }

        /// <summary>
        /// 实际使用的 ini 文件路径
        /// </summary>
        public string LoadedFilePath => loadedFilePath;
    }
}
