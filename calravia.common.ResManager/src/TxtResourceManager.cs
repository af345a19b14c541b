/*
 * Returns localized strings by key, substituting a "NOSTRING: <key>" marker and writing the key to
 * the console when it is missing, optionally formatting arguments into the text and prefixing it
 * with the key when TextID is set.
 */
using System;
using System.Text;
using System.Reflection;

namespace calravia.common.ResManager
{
    /// <summary>
    /// Provides string objects into a specified culture, reading them from text files placed in dlls
    /// </summary>
    public class TxtResourceManager : ResourceManager
    {
        public override string GetString(string val)
        {
            string res = base.GetString(val);

            if (res == null)
            {
                Console.WriteLine(">>>" + val);
                return string.Format("NOSTRING: {0}", val);
            }

            if (TextID)
                return string.Format("{0} - {1}", val, res);
            return res;
        }
        public string GetString(string val, string arg)
        {
            // Resolves to the params overload, so the single argument fills {0}.
            return GetString(val, new string[] { arg });
        }

        public string GetString(string val, int arg)
        {
            return GetString(val, new string[] { Convert.ToString(arg) });
        }

        public string GetString(string val, params string[] args)
        {
            string res = base.GetString(val);

            if (res == null)
            {
                Console.WriteLine(">>>" + val);
                return string.Format("NOSTRING: {0}", val);
            }

            // Formatting happens before the TextID prefix, e.g. "Hi {0}" with "x" and TextID on
            // gives "<key> - Hi x"; missing-key markers are never formatted.
            if (args != null && args.Length > 0)
                res = string.Format(res, args);

            if (TextID)
                return string.Format("{0} - {1}", val, res);
            return res;

        }

        public TxtResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        {
        }

        public TxtResourceManager()
            : base()
        { }
    }
}
