/*
 * Abstract base adding a key-prefix display switch and an existence test shared by the text and
 * ResX managers.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace calravia.common.ResManager
{
    public abstract class ResourceManager : System.Resources.ResourceManager
    {
        private bool _textID = false;
        public bool TextID
        {
            get { return _textID; }
            set { _textID = value; }
        }
        public ResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        { }

        public ResourceManager()
            : base()
        { }

        /// <summary>
        /// Verify that the requested resource exists
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Contains(string key)
        {
            // Calls the framework lookup directly so derived overrides, which turn a missing key
            // into marker text, cannot hide the null; a null culture means the current UI culture.
            string res = base.GetString(key, null);
            return (res != null);
        }
    }
}
