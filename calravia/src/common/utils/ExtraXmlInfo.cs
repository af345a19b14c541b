/*
 * Holds the fields of an extra descriptor as plain strings. The public template defines the
 * descriptor layout, and both ToXml and ExtraFileManager's build fill it. Setting Ver also splits
 * it into the Ver_V, Ver_R and Ver_B parts, but setting a part does not change Ver.
 */
using System;

namespace calravia.common.utils
{
    public class ExtraXmlInfo
    {

        /// <summary>
        /// Placeholders map {0} to id, {1} to dir, {2} to name, {3} to type, {4} to dimsum, {5} to
        /// ver, {6} to sw name and {7} to sw ver. The field is static and not readonly, so
        /// reassigning it changes the layout for every user.
        /// </summary>
        public static string ExtraXmlInfoTpl = "<extra><id>{0}</id><dir>{1}</dir><name>{2}</name><type>{3}</type><dimsum>{4}</dimsum><ver>{5}</ver><sw><name>{6}</name><ver>{7}</ver></sw></extra>";

        #region P R I V A T E
        private string _id = null;
        private string _dir = null;
        private string _dimSum = null;
        private string _name = null;
        private string _type = null;
        private string _ver = null;
        private string _verV = null;
        private string _verR = null;
        private string _verB = null;
        private string _swName = null;
        private string _swVer = null;
        #endregion

        #region P R O P E R T I E S

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Dir
        {
            get { return _dir; }
            set { _dir = value; }
        }

        public string DimSum
        {
            get { return _dimSum; }
            set { _dimSum = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Ver
        {
            get { return _ver; }
            // For example, "1.2.3" sets the parts to "1", "2" and "3". The parts are only ever
            // overwritten, never cleared. So a later "4.5" keeps the earlier "3" in Ver_B, and a
            // null or empty value leaves all three parts as they were.
            set
            {
                _ver = value;
                if (!string.IsNullOrEmpty(_ver))
                {
                    string[] verParts = _ver.Split('.');
                    if (verParts.Length > 0)
                        _verV = verParts[0];
                    if (verParts.Length > 1)
                        _verR = verParts[1];
                    if (verParts.Length > 2)
                        _verB = verParts[2];
                }
            }
        }

        public string Ver_V
        {
            get { return _verV; }
            set { _verV = value; }
        }

        public string Ver_R
        {
            get { return _verR; }
            set { _verR = value; }
        }
        public string Ver_B
        {
            get { return _verB; }
            set { _verB = value; }
        }
        public string SwName
        {
            get { return _swName; }
            set { _swName = value; }
        }

        public string SwVer
        {
            get { return _swVer; }
            set { _swVer = value; }
        }
        #endregion


        /// <summary>
        /// A null property is formatted as an empty element. Values are inserted unescaped, exactly
        /// as in the build.
        /// </summary>
        public string ToXml()
        {
            return string.Format(ExtraXmlInfoTpl,
                                 this.Id, this.Dir, this.Name, this.Type, DimSum, this.Ver, this.SwName,
                                 this.SwVer);
        }
    }
}
