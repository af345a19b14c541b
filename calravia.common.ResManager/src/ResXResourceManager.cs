/*
 * Wraps the framework resource lookup so a missing or blank string yields visible marker text
 * instead of null, optionally prefixed by its key.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace calravia.common.ResManager
{
    /// <summary>
    /// Provides string objects into a specified culture, reading them from resources placed in dlls
    /// </summary>
    public class ResXResourceManager : ResourceManager
    {
        public ResXResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        { }

        public override string GetString(string name, CultureInfo culture)
        {
            string res = base.GetString(name, culture);
            if (res == null)
                return string.Format("*NOSTRING: {0}", name);

            // A value made only of "{0}" slots counts as blank, e.g. "{0}{0}" is empty after
            // Replace; missing keys get a leading asterisk to tell the two cases apart.
            if (res == string.Empty || res.Replace("{0}", string.Empty) == string.Empty)
                return string.Format("NOSTRING: {0}", name);

            if (TextID)
                return string.Format("{0} - {1}", name, res);
            return res;
        }
    }
}
