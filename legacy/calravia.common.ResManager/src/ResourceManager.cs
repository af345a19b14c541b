namespace calravia.common.ResManager
{
    using System;
    using System.Resources;
    using System.Globalization;
    using System.Reflection;

    public class ResourceManager : System.Resources.ResourceManager
    {
        private bool _textID;

        public bool TextID
        {
            get { return _textID; }
            set { _textID = value; }
        }

        public ResourceManager(string baseName, Assembly assembly) : base(baseName, assembly)
        {
        }

        public override string GetString(string name, CultureInfo culture)
        {
            string s = base.GetString(name, culture);

            if (s == null) return String.Format("*NOSTRING: {0}", name);
            // Text that is empty or holds only "{0}" counts as missing, so a placeholder-only
            // entry shows as "NOSTRING: key"; a truly absent key (above) gets a leading asterisk
            // instead.
            if (s == String.Empty || s.Replace("{0}", String.Empty) == String.Empty) return String.Format("NOSTRING: {0}", name);

            // With TextID set, "Save" under key btnSave returns "btnSave - Save".
            if (TextID)
                return String.Format("{0} - {1}", name, s);
            else
                return s;
        }
    }
}
