/*
 * Describes one archive file by folder, file name and password, plus a flag saying whether it is
 * treated as an extra. CreateExtraXMLFileInfo reads the archive's descriptor through
 * ExtraFileManager.GetExtraXmlInfo, but only while the flag is set. A descriptor whose Dir is "0"
 * clears the flag when assigned through the property. ToString joins the flag, directory and path
 * into one diagnostic line.
 */
using System.IO;

namespace calravia.common.utils
{
    public class BTFileInfo
    {

        #region P R I V A T E

        private string _folder;
        private string _name;
        private string _pwd;
        private ExtraXmlInfo _extraXmlInfo = null;
        /// <summary>
        /// It starts as true, so an instance made with the parameterless constructor counts as an
        /// extra until told otherwise.
        /// </summary>
        private bool _isExtra = true;
        #endregion

        #region C O N S T R U C T O R S

        public BTFileInfo()
        {
        }

        public BTFileInfo(string folder, string name, string pwd, bool isExtra)
        {
            this._folder = folder;
            this._name = name;
            this._pwd = pwd;
            this._isExtra = isExtra;
        }

        #endregion

        #region H E L P E R   M E T H O D S

        /// <summary>
        /// Any exception from the descriptor read propagates, and the previously stored descriptor
        /// is kept because the assignment never runs.
        /// </summary>
        public void CreateExtraXMLFileInfo(string tmpFolder)
        {
            if (this.IsExtra == false)
                return;

            this._extraXmlInfo = ExtraFileManager.GetExtraXmlInfo(tmpFolder, this._pwd, Path.Combine(this._folder, this._name));
        }

        public void CreateExtraXMLFileInfo()
        {
            if (this.IsExtra == false)
                return;

            // This is the same as the other overload but unpacks into the system temp folder.
            this._extraXmlInfo = ExtraFileManager.GetExtraXmlInfo(Path.GetTempPath(), this._pwd, Path.Combine(this._folder, this._name));
        }

        #endregion

        #region P R O P E R T I E S

        public ExtraXmlInfo ExtraXmlInfo
        {
            get { return _extraXmlInfo; }
            // The setter only ever clears the flag. Assigning a descriptor with another Dir does
            // not set IsExtra back to true, and a null value leaves the flag unchanged.
            set
            {
                if (value != null)
                {
                    if (value.Dir == "0")
                        this._isExtra = false;
                }
                this._extraXmlInfo = value;
            }
        }

        public bool IsExtra
        {
            get { return _isExtra; }
            set { _isExtra = value; }
        }

        public string Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Pwd
        {
            get { return _pwd; }
            set { _pwd = value; }
        }
        #endregion

        #region O V E R R I D E   M E T H O D S

        /// <summary>
        /// With IsExtra set, Dir "3", folder "a" and name "b.xtz", the result is
        /// "[extra];dir:3;path:a\b.xtz". A non-extra file always shows dir:0. The path uses a
        /// literal backslash rather than Path.Combine.
        /// </summary>
        public override string ToString()
        {
            string ret = string.Empty;

            ret += (this.IsExtra) ? "[extra]" : "[conf]";
            ret += ";";
            ret += "dir:" + ((this.IsExtra && this.ExtraXmlInfo != null) ? this.ExtraXmlInfo.Dir : "0");
            ret += ";";
            ret += "path:" + this._folder + "\\" + this._name;
            return ret;
        }
        #endregion
    }
}
