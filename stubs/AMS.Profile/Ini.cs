// Stands in for AMS.Profile's Ini, as IniFileManager uses it: a user INI file (language, log level, read timeout) read and written through the ini-parser-netstandard package.
using System;
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

namespace AMS.Profile
{
    /// <summary>
    /// One INI file on disk. Every call reads the file afresh, and SetValue writes it back at once,
    /// so the file is always the stored state. Section and entry names ignore case, as in Windows
    /// profile files.
    /// </summary>
    public class Ini
    {
        private static readonly Encoding FileEncoding = new UTF8Encoding(false);
        private readonly object _sync = new object();

        public Ini(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException(nameof(fileName));
            Name = fileName;
        }

        /// <summary>The file's path.</summary>
        public string Name { get; }

        /// <summary>The entry's value as a string, or null when the file, section or entry is missing.</summary>
        public object GetValue(string section, string entry)
        {
            lock (_sync)
            {
                IniData data = Read();
                if (!data.Sections.ContainsSection(section)) return null;
                KeyDataCollection keys = data.Sections[section];
                return keys.ContainsKey(entry) ? keys[entry] : null;
            }
        }

        /// <summary>Creates the file, section and entry as needed and saves at once. A null value removes the entry.</summary>
        public void SetValue(string section, string entry, object value)
        {
            if (section == null) throw new ArgumentNullException(nameof(section));
            if (entry == null) throw new ArgumentNullException(nameof(entry));
            lock (_sync)
            {
                IniData data = Read();
                if (value == null)
                {
                    if (!data.Sections.ContainsSection(section)) return;
                    data.Sections[section].RemoveKey(entry);
                }
                else
                {
                    if (!data.Sections.ContainsSection(section)) data.Sections.AddSection(section);
                    data.Sections[section][entry] = value.ToString();
                }

                string folder = Path.GetDirectoryName(Path.GetFullPath(Name));
                if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
                new FileIniDataParser().WriteFile(Name, data, FileEncoding);
            }
        }

        public bool HasEntry(string section, string entry)
        {
            return GetValue(section, entry) != null;
        }

        private IniData Read()
        {
            if (!File.Exists(Name)) return new IniDataCaseInsensitive();
            FileIniDataParser parser = new FileIniDataParser();
            parser.Parser.Configuration.CaseInsensitive = true;
            // A hand-edited file with a repeated section or entry still reads; the first entry wins.
            parser.Parser.Configuration.AllowDuplicateSections = true;
            parser.Parser.Configuration.AllowDuplicateKeys = true;
            parser.Parser.Configuration.OverrideDuplicateKeys = false;
            return parser.ReadFile(Name, FileEncoding);
        }
    }
}
