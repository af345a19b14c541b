/*
 * Wraps one static AMS.Profile Ini object so the program reads and writes user settings in a
 * single INI file, such as the language under section Utility and the log level under section Log.
 * CreateIni must be called before any other method, since all of them go through _iniUser.
 */
using AMS.Profile;

namespace calravia.TiLocalDisplay
{
    public class IniFileManager
    {
        /// <summary>
        /// Shared by every method; null until CreateIni runs.
        /// </summary>
        private static Ini _iniUser;

        public static void CreateIni(string path)
        {
            _iniUser = new Ini(path);
        }

        public static void SetLanguage(string val)
        {
            SetValue("Utility", "Language", val);
        }

        public static string GetLanguage()
        {
            return GetValue("Utility", "Language");
        }

        public static bool DoesLanguageExist()
        {
            return HasEntry("Utility", "Language");
        }

        public static void SetLogLevel(string val)
        {
            SetValue("Log", "level", val);
        }

        public static string GetLogLevel()
        {
            return GetValue("Log", "level");
        }

        public static bool DoesLogLevelExist()
        {
            return HasEntry("Log", "level");
        }

        public static void SetValue(string section, string entry, string val)
        {
            _iniUser.SetValue(section, entry, val);
        }

        public static string GetValue(string section, string entry)
        {
            // The stored value is turned into text with ToString; DoesLanguageExist and
            // DoesLogLevelExist let callers check for the entry first.
            return _iniUser.GetValue(section, entry).ToString();
        }

        public static bool HasEntry(string section, string entry)
        {
            return _iniUser.HasEntry(section, entry);
        }
    }
}
