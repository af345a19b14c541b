/*
 * Tracks which UI languages have satellite resource assemblies and loads the string table for the
 * chosen language. One static flag per Languages member starts true; UnavailableLanguage clears it
 * and IsAvailableLanguage reads it back. The three-argument InitLanguage probes an assembly named
 * "<running assembly file name>.resources.<language>" for every enum member and clears the flag of
 * each that is not found, so the flags only reflect real assemblies after that call. Every
 * InitLanguage overload records the chosen language in shared static state read through
 * CurrentLanguage and returns a TxtResourceManager over base name "strings".
 */
using System;
using System.Reflection;
using System.IO;

namespace calravia.common.ResManager
{
    /// <summary>
    /// Each Module must set this class as static.
    /// </summary>
    public class LanguageManager
    {
        /// <summary>
        /// Availability flags, one per Languages member; true until a probe or a caller marks the
        /// language unavailable, and never set back to true.
        /// </summary>
        private static bool _ar = true;
        private static bool _zh_TW = true;
        private static bool _zh_CN = true;
        private static bool _it = true;
        private static bool _fr = true;
        private static bool _en = true;
        private static bool _de = true;
        private static bool _es = true;

        private static bool _nl = true;
        private static bool _pt = true;
        private static bool _ru = true;

        /// <summary>
        /// Language assumed to be held by the embedded resource, and the value CurrentLanguage
        /// falls back to when a satellite load fails.
        /// </summary>
        private const string _defaultLanguage = "en";
        private static string _currentLanguage = _defaultLanguage;

        /// <summary>
        /// Member names double as satellite assembly suffixes, which is why regional variants use
        /// an underscore rather than a hyphen.
        /// </summary>
        public enum Languages { ar = 0, zh_CN, zh_TW, en, it, fr, de, es, nl, pt, ru }

        //---------------
        /// <summary>
        /// Language currently used
        /// </summary>
        public static string CurrentLanguage
        {
            get { return _currentLanguage; }
        }

        /// <summary>
        /// Render a language unavailable
        /// </summary>
        /// <param name="lang"></param>
        public static void UnavailableLanguage(Languages lang)
        {
            // Values outside the enum match no case and change nothing.
            switch (lang)
            {
                case Languages.zh_CN:
                    _zh_CN = false;
                    break;
                case Languages.zh_TW:
                    _zh_TW = false;
                    break;
                case Languages.it:
                    _it = false;
                    break;
                case Languages.fr:
                    _fr = false;
                    break;
                case Languages.en:
                    _en = false;
                    break;
                case Languages.de:
                    _de = false;
                    break;
                case Languages.es:
                    _es = false;
                    break;
                case Languages.nl:
                    _nl = false;
                    break;
                case Languages.pt:
                    _pt = false;
                    break;
                case Languages.ar:
                    _ar = false;
                    break;
                case Languages.ru:
                    _ru = false;
                    break;
            }
        }

        /// <summary>
        /// Return if a specified language is available(framework - UI)
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public static bool IsAvailableLanguage(Languages lang)
        {
            // Each case returns true only while its flag is set; a cleared flag or a value outside
            // the enum falls through to false.
            switch (lang)
            {
                case Languages.zh_TW:
                    if (_zh_TW)
                        return true;
                    break;
                case Languages.zh_CN:
                    if (_zh_CN)
                        return true;
                    break;
                case Languages.it:
                    if (_it)
                        return true;
                    break;
                case Languages.fr:
                    if (_fr)
                        return true;
                    break;
                case Languages.en:
                    if (_en)
                        return true;
                    break;
                case Languages.de:
                    if (_de)
                        return true;
                    break;
                case Languages.es:
                    if (_es)
                        return true;
                    break;
                case Languages.nl:
                    if (_nl)
                        return true;
                    break;
                case Languages.pt:
                    if (_pt)
                        return true;
                    break;
                case Languages.ar:
                    if (_ar)
                        return true;
                    break;
                case Languages.ru:
                    if (_ru)
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Used by the smart ui
        /// </summary>
        /// <param name="iniLang"></param>
        /// <param name="runningAssembly"></param>
        /// <returns></returns>
        public static TxtResourceManager InitLanguage(string iniLang, Assembly runningAssembly)
        {
            Assembly assembly;
            TxtResourceManager RM = null;
            
            // The satellite name is the running assembly's file name without extension plus
            // ".resources." and the language, e.g. "App.resources.it" for App.exe and "it"; a load
            // failure propagates before CurrentLanguage changes.
            assembly = Assembly.Load(System.IO.Path.GetFileNameWithoutExtension(runningAssembly.Location) + ".resources." + iniLang);

            _currentLanguage = iniLang;
            RM = new TxtResourceManager("strings", assembly);

            return RM;
        }

        public static TxtResourceManager InitLanguage(string iniLang, string dllPrefix)
        {
            Assembly assembly;
            TxtResourceManager RM = null;

            // Same as the assembly-based overload, but the caller supplies the name prefix
            // directly, so no assembly location is needed.
            assembly = Assembly.Load(dllPrefix + ".resources." + iniLang);

            _currentLanguage = iniLang;
            RM = new TxtResourceManager("strings", assembly);

            return RM;
        }

        /// <summary>
        /// If you don't load language resource then the framework or the ui uses the second parameter.
        /// The third parameter is the embedded resource(iniLang = "en").
        /// If you don't have these three above or the iniLang param is dirrent de default lang then 
        /// the language manager will find the available system language.
        /// </summary>
        /// <param name="iniLang"></param>
        /// <param name="runningAssembly"></param>
        /// <param name="embeddedResourceName"></param>
        /// <returns></returns>
        public static TxtResourceManager InitLanguage(string iniLang, Assembly runningAssembly, string embeddedResourceName)
        {
            // Hyphenated culture names are mapped to enum style, e.g. "zh-TW" becomes "zh_TW", so
            // they match satellite names built from Languages members.
            iniLang = iniLang.Replace('-', '_');
            if (runningAssembly == null)
                throw new ArgumentException("running assembly can't be null", "runningAssembly");
            if (string.IsNullOrEmpty(iniLang))
                throw new ArgumentException("ini lang can't be null", "iniLang"); 

            Assembly assembly;
            TxtResourceManager RM = null;

            // The embedded manager is the fallback returned when the requested satellite cannot be
            // loaded.
            if (!string.IsNullOrEmpty(embeddedResourceName))
                RM = new TxtResourceManager(embeddedResourceName, runningAssembly);

            string name = System.IO.Path.GetFileNameWithoutExtension(runningAssembly.Location);

            // Probing only updates availability flags; the loaded assemblies are not kept, and
            // load errors other than FileNotFoundException propagate to the caller.
            foreach (string s in Enum.GetNames(typeof(Languages)))
            {
                try
                {
                    assembly = Assembly.Load(name + ".resources." + s);
                }
                catch (FileNotFoundException)
                {
                    Languages lang = (Languages)Enum.Parse(typeof(Languages), s);

                    UnavailableLanguage(lang);
                }
            }

            // The language is recorded before its satellite is loaded below; a failed load
            // records the embedded manager's default language instead.
            _currentLanguage = iniLang;
            // The satellite is skipped only when English is requested and an embedded resource was
            // given, e.g. ("en", asm, "X") keeps the embedded manager while ("it", asm, "X") tries
            // "<name>.resources.it".
            if (iniLang != _defaultLanguage || string.IsNullOrEmpty(embeddedResourceName))
                try
                {
                    // A load failure falls back to the embedded manager; with none given, it is
                    // thrown.
                    assembly = Assembly.Load(name + ".resources." + iniLang);

                    _currentLanguage = iniLang;
                    RM = new TxtResourceManager("strings", assembly);
                }
                catch
                {
                    // With no embedded manager there is nothing to return, so the original load
                    // error is rethrown.
                    if (RM == null)
                        throw;
                    _currentLanguage = _defaultLanguage;
                }
           
            return RM;
        }
    }
}
