/*
 * Loads a parameter XML file from the application's startup folder into a shared document, deletes
 * the file, and answers XPath lookups against that document as strings, booleans, integers or
 * per-child attribute lists. CreateInstance must run before GetInstance returns anything but null,
 * and the file is read only when an instance is constructed.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace calravia.SyvaLio
{
    public class BTPropertyParser
    {
        private const string _XMLFileName = "appParams.xml";
        private static BTPropertyParser _instance;
        /// <summary>
        /// Static, so it outlives ReleaseInstance and is replaced by each new constructor call.
        /// </summary>
        private static XmlDocument _xmlDocument;

        public BTPropertyParser()
        {
            _xmlDocument = new XmlDocument();
            _xmlDocument.XmlResolver = null;
            using (StreamReader sr = new StreamReader(Path.Combine(Application.StartupPath, _XMLFileName)))
            {
                _xmlDocument.LoadXml(sr.ReadToEnd());
            }
            // The file is removed once read, so a later construction finds no file and the
            // StreamReader throws.
            File.Delete(Path.Combine(Application.StartupPath, _XMLFileName));
        }

        public static BTPropertyParser CreateInstance()
        {
            if (_instance == null)
            {
                // Caches the first instance so later calls return it without reloading.
                return _instance = new BTPropertyParser();
            }
            return _instance;
        }
        public static BTPropertyParser GetInstance()
        {
            return _instance;
        }
        public static void ReleaseInstance()
        {
            _instance = null;
        }
        public string GetProperty(string nodeName)
        {
            // A missing node makes SelectSingleNode return null, so this throws instead of
            // returning a default.
            return _xmlDocument.SelectSingleNode(nodeName).InnerText;
        }
        public bool GetBoolProperty(string nodeName)
        {
            bool result = false;
            string prop = String.Empty;
            try
            {
                prop = _xmlDocument.SelectSingleNode(nodeName).InnerText;
            }
            catch (Exception)
            {
                // A missing node or an invalid XPath gives false rather than an exception.
                return result;
            }
            // Only "true" in any letter case or exactly "1" count as true: "TRUE" gives true,
            // "yes" gives false.
            if (String.IsNullOrEmpty(prop))
            {
                return result;
            }
            else if (prop.ToUpper().Equals(Boolean.TrueString.ToUpper()))
            {
                return true;
            }
            else if (prop.Equals("1"))
            {
                return true;
            }
            return result;
        }
        public int GetIntProperty(string nodeName)
        {
            int result = -1;
            string prop = String.Empty;
            try
            {
                prop = _xmlDocument.SelectSingleNode(nodeName).InnerText;
            }
            catch (Exception)
            {
                return result;
            }
            int res = result;
            // TryParse sets res to 0 on failure, so text like "abc" returns 0, and only a missing
            // node gives -1.
            Int32.TryParse(prop, out res);
            return res;
        }
        public string[] GetAttributeOfNode(string nodeName, string attributeName)
        {
            XmlNode node = _xmlDocument.SelectSingleNode(nodeName);
            
            XmlNodeList childNodeList = node.ChildNodes;
            int length = childNodeList.Count;
            // The array is sized by all child nodes, comments included, and cut to the elements
            // read once the comments are skipped.
            string[] res = new string[length];

            int index = 0;
            XmlAttributeCollection attributes;
            foreach (XmlNode child in childNodeList )
            {
                if (child.NodeType == XmlNodeType.Comment)
                {
                    // Skip comment lines
                    continue;
                }
                attributes = child.Attributes;
                // Each child that is not a comment must be an element carrying the attribute, or
                // this dereference throws.
                res[index] = attributes[attributeName].Value;
                index++;
            }
            // For example, three children with one comment fill two slots, and the array shrinks
            // to length 2.
            Array.Resize(ref res, index);
            return res;
        }
    }
}
