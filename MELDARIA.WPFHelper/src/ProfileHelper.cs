using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// The application's own settings file in INI form ([section] key=value), kept as
    /// %APPDATA%\&lt;appName&gt;\&lt;appName&gt;.ini.
    /// </summary>
    public static class ProfileHelper
    {
        /// <summary>Full path of the running application's executable</summary>
        public static string GetAppPath()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            // The entry assembly is null when the process was not started from a managed
            // executable. The main module's file is used then.
            return entry != null ? entry.Location : Process.GetCurrentProcess().MainModule.FileName;
        }

        /// <summary>The user's documents folder</summary>
        public static string GetPersonalDirectory()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>Reads a value; returns defaultValue when the file, section or key is absent</summary>
        public static string GetProfileString(string appName, string section, string key, string defaultValue)
        {
            List<string> lines = ReadLines(appName);
            // Section names match case-insensitively and ignore blanks inside the brackets. When a
            // section is repeated, only the first one is used.
            int nSectionLine = FindSection(lines, section);
            if (nSectionLine >= 0)
            {
                int nKeyLine = FindKey(lines, nSectionLine, key);
                if (nKeyLine >= 0)
                {
                    string line = lines[nKeyLine];
                    // The value is everything after the first '=', trimmed, so "a = b=c" gives
                    // "b=c".
                    return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return defaultValue;
        }

        /// <summary>Writes a value, adding the section and key when absent</summary>
        public static void WriteProfileString(string appName, string section, string key, string value)
        {
            List<string> lines = ReadLines(appName);
            string entry = key + "=" + value;
            int nSectionLine = FindSection(lines, section);
            if (nSectionLine < 0)
            {
                // A missing section is appended at the end of the file, together with its key.
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }
            else
            {
                int nKeyLine = FindKey(lines, nSectionLine, key);
                if (nKeyLine >= 0)
                {
                    lines[nKeyLine] = entry;
                }
                else
                {
                    // A new key goes just before the next section header, or at the end of the
                    // file when this section is the last.
                    lines.Insert(SectionEnd(lines, nSectionLine), entry);
                }
            }

            string path = GetProfilePath(appName);
            // The folder may not exist before the first write. CreateDirectory does nothing when
            // it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The whole file is rewritten, and lines the write does not touch are kept as they
            // were read.
            File.WriteAllLines(path, lines);
        }

        private static string GetProfilePath(string appName)
        {
            // For example, appName "Foo" gives %APPDATA%\Foo\Foo.ini.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appName, appName + ".ini");
        }

        private static List<string> ReadLines(string appName)
        {
            string path = GetProfilePath(appName);
            return File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
        }

        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]") &&
                    string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        private static int FindKey(List<string> lines, int nSectionLine, string key)
        {
            int nEnd = SectionEnd(lines, nSectionLine);
            for (int i = nSectionLine + 1; i < nEnd; i++)
            {
                int nEqual = lines[i].IndexOf('=');
                // Lines without '=' are skipped, and so are lines that start with '='. Keys match
                // case-insensitively.
                if (nEqual > 0 && string.Equals(lines[i].Substring(0, nEqual).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Index of the line after the section's last line</summary>
        private static int SectionEnd(List<string> lines, int nSectionLine)
        {
            int i = nSectionLine + 1;
            // A section ends at the next line that starts with '[' after leading blanks, or at the
            // end of the file.
            while (i < lines.Count && !lines[i].TrimStart().StartsWith("["))
            {
                i++;
            }
            return i;
        }
    }
}
