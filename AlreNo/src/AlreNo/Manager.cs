using System;
using System.Collections.Generic;
using calravia.SyvaLio;

namespace AlreNo {
    class Manager
    {
        #region Membri Privati

        private List<string> _availableLanguages;
        BTThemeParser _themeParser;
        #endregion

        #region Proprietà Interne

        internal BTThemeParser ThemeParser
        {
            get { return _themeParser; }
            set { _themeParser = value; }
        }
        #endregion

        internal void SetAvailableLanguages(string availableLanguages)
        {
            // Each call replaces the whole list rather than adding to it.
            _availableLanguages = new List<string>();
            // Entries are kept as written: spaces after commas stay, so "en, it" stores " it",
            // which never matches.
            string[] languages = availableLanguages.Split(',');
            foreach(string item in languages)
            {
                _availableLanguages.Add(item);
            }
        }

        /// <summary>
        /// Verifica se la lingua passata come parametro è presente nella lista delle 
        /// lingue disponibili.
        /// </summary>
        /// <param name="lang">Lingua di cui verificare la presenza</param>
        public bool IsAvailableLanguage(Languages lang)
        {
            // Matching is exact and case-sensitive against the enum member name, so the setting
            // must spell each code as the enum does.
            return _availableLanguages.Exists(langCode => langCode == lang.ToString());
        }

        /// <summary>
        /// Drops the references the manager holds; the theme parser belongs to the caller and is
        /// not disposed here.
        /// </summary>
        internal void Dispose()
        {
            _availableLanguages = null;
            _themeParser = null;
        }
    }
}
