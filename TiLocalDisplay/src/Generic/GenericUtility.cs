/*
 * Holds the application's shared static state and helpers: startup, localization, theme, the XML
 * configuration, the project-file round trip, and a small button strip. InitApplication sets up
 * folders and logging and builds the culture tables. ReadIniFile then fills ini defaults, loads
 * the language into RM, sets the default window size and calls GetXMLfromDLL, which needs RM
 * already set. Save signs XMLManager.XmlDoc with an HMAC-MD5 node through Encode and zips it with
 * a password. Load unzips an archive into the temporary folder, and CompareHMAC checks a signature
 * written by Encode under the same key. Other helpers disable a form while work runs, run a modal
 * background form and rethrow its error, and switch language at run time.
 */
using System;
using System.IO;
using System.Windows.Forms;
using calravia.TiLocalDisplay.Managers;
using Janus.Windows.EditControls;
using VisualHint.SmartPropertyGrid;
using System.ComponentModel;
using System.Xml;

using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

using System.Collections;
using Janus.Windows.UI.Dock;
using calravia.common.ResManager;

using System.Reflection;



using System.Collections.Generic;
using System.Globalization;
using calravia.common.utils;
using calravia.common.Exceptions;
using calravia.common.AlreNo;
using calravia.SyvaLio;


namespace calravia.TiLocalDisplay.Generic
{
    /// <summary>
    /// Every member is static, so its fields act as process-wide state shared by all forms that use
    /// it.
    /// </summary>
    public class GenericUtility
    {
        #region FIELDS

        /// <summary>
        /// Compared with ConfiguratorAttributes.BrandID to pick the skin in GetDefaultSkin and, for
        /// LGBrand, to skip the localized scenario names in GetXMLfromDLL.
        /// </summary>
        public const string BTBrand = "01";
        public const string LGBrand = "02";
        /// <summary>
        /// Key for the HMAC that Save writes through Encode; CompareHMAC must be given the same
        /// string for a saved file to verify. It is public and settable, so changing it at run time
        /// changes the key for later saves.
        /// </summary>
        public static string Key = @"HMAC_KEY_PLACEHOLDER";
        /// <summary>
        /// Starts as Polyx; GetDefaultSkin overwrites it only for the two known brand IDs.
        /// </summary>
        private static Styles _style = Styles.Polyx;

        private static List<CultureInfo> _cultureList;
        /// <summary>
        /// Maps CultureInfo.Name to the same objects held in _cultureList; built by InitCultureHT.
        /// </summary>
        private static Hashtable _cultureHT;
        private static bool _aggEEPROM;
        private static FormDimension _fd;
        private static bool _textID;
        private static TxtResourceManager _rm;
        private static ImgResourceManager _rm_images;
        private static Navi _navi;
        private static Action _action;
        private static CurrentProject _currentProject;
        /// <summary>
        /// The form last passed to StartWait, which StopWait re-enables; only one form is
        /// remembered at a time.
        /// </summary>
        private static Form _ownerForm;
        private static BTThemeParser _themeParser;
        
        /// <summary>
        /// The MyElemHandling buttons call methods on p2, so it must be assigned before any of them
        /// is clicked.
        /// </summary>
        public static Passo2 p2;
        public static Passo3 p3;

        #endregion

        #region METHODS

		/// <summary>
		/// Win32 SetForegroundWindow imported from User32; returns the native boolean result.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        internal static List<CultureInfo> CultureList
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return _cultureList;
            }
        }

        /// <summary>
        /// Folders come first because the ini path, the log folder and the theme folder are all
        /// resolved through AppFolderManager. The culture list must also exist before InitCultureHT
        /// copies it.
        /// </summary>
        internal static void InitApplication()
        {
            AppFolderManager.Init(ConfiguratorAttributes.SoftwareNameWithVersion);
            LogManager.CreateLogFile();

            //lista cultura disponibili
            InitCultureList();
            InitCultureHT();

            ReadIniFile();
        }

        /// <summary>
        /// Looks up by culture name such as "fr". A name not among the seven in InitCultureList,
        /// for example "ar", gives null, because the Hashtable indexer returns null for a missing
        /// key. Before InitApplication the table itself is null.
        /// </summary>
        internal static CultureInfo GetCulture(string name)
        {
            return _cultureHT[name] as CultureInfo;
        }

        /// <summary>
        /// Seven neutral cultures in a fixed order; InitCultureHT relies on their names being
        /// distinct, since Hashtable.Add throws on a duplicate key.
        /// </summary>
        private static void InitCultureList()
        {
            _cultureList = new List<CultureInfo>();
            CultureList.Add(new CultureInfo("it"));
            CultureList.Add(new CultureInfo("fr"));
            CultureList.Add(new CultureInfo("en"));
            CultureList.Add(new CultureInfo("de"));
            CultureList.Add(new CultureInfo("es"));
            CultureList.Add(new CultureInfo("nl"));
            CultureList.Add(new CultureInfo("pt"));
        }
        private static void InitCultureHT()
        {
            _cultureHT = new Hashtable();
            foreach (CultureInfo cultureInfo in CultureList)
            {
                _cultureHT.Add(cultureInfo.Name, cultureInfo);
            }
        }

        private static void ReadIniFile()
        {
            //Verifico la presenza del file ini, se non è presente lo creo, trovo anche la lingua
            IniFileManager.CreateIni(Path.Combine(AppFolderManager.GetFolder(FolderTypes.IniFolder), ConfiguratorAttributes.iniFileName));

            // Defaults are written only when an entry is missing, so a language or log level
            // already saved in the ini is kept.
            if (!IniFileManager.HasEntry("Utility", "Language"))
            {
                IniFileManager.SetValue("Utility", "Language", "en");
            }

            if (!IniFileManager.HasEntry("Log", "level"))
            {
                IniFileManager.SetValue("Log", "level", "0");
            }
            // The ini level can only raise logging when it is currently off. Any integer other
            // than "0" turns on level 1: "3" activates logging at level 1, while "abc" fails
            // TryParse and leaves it off.
            if (LogManager.GetLogLevel() == 0)
            {
                bool hasLevel = IniFileManager.HasEntry("Log", "level");
                int level;
                if (hasLevel)
                {
                    string logValue = IniFileManager.GetValue("Log", "level");
                    if (logValue != "0" && int.TryParse(logValue, out level))
                    {
                        ActivateAllLogs();
                    }
                }
            }

       
            // RM is set here, before GetXMLfromDLL, which reads localized scenario names and its
            // error text through RM.
            string langName = IniFileManager.GetLanguage();
            RM = LanguageManager.InitLanguage(langName, ConfiguratorAttributes.SoftwareFriendlyName);
            // Copies TextID into the new resource manager, so TextID must be set before
            // InitApplication to take effect at startup.
            RM.TextID = _textID;

            // Only Arabic switches the theme to right-to-left; reading ThemeParser here also
            // creates it on first use.
            if (langName == "ar")
                ThemeParser.RightToLeft = true;

            // The default window is 800x600 centred in the primary screen's working area. A
            // 1920x1040 area gives left 560 and top 220; an area narrower than 800 gives a
            // negative left.
            FormDimension fd = new FormDimension();
            fd.width = 800;
            fd.height = 600;
            System.Drawing.Rectangle r = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            fd.left = (r.Width - 800)/2;
            fd.top = (Screen.PrimaryScreen.WorkingArea.Height - 600) / 2;
            fd.fws = FormWindowState.Normal;
            FormDimension = fd;

            //ISTANZIO XML MANAGER
            GetXMLfromDLL();
        }

        /// <summary>
        /// Forces level 1 whatever number the ini held, and points the log file at the LogFolder.
        /// </summary>
        internal static void ActivateAllLogs()
        {
            LogManager.SetLogLevel(1);
            LogManager.SetLogFileParams(ConfiguratorAttributes.SoftwareFriendlyName,
                                        AppFolderManager.GetFolder(FolderTypes.LogFolder));
        }
       
        #endregion


        #region PROPERTIES
        /// <summary>
        /// Copied into RM.TextID only when a resource manager is created here; changing it later
        /// does not update the current RM.
        /// </summary>
        public static bool TextID
        {
            get { return _textID; }
            set { _textID = value; }
        }

        public static bool AggEEPROM
        {
            get { return _aggEEPROM; }
            set { _aggEEPROM = value; }
        }

        public static TxtResourceManager RM
        {
            get { return _rm; }
            set { _rm = value; }
        }
        
        public static ImgResourceManager RM_images
        {
            get { return _rm_images; }
            set { _rm_images = value; }
        }
   
        public static Navi Navi
        {
            get { return _navi; }
            set { _navi = value; }
        }

        public static FormDimension FormDimension
        {
            get { return _fd; }
            set { _fd = value; }
        }

        public static Action Action
        {
            get { return _action; }
            set { _action = value; }
        }

        public static CurrentProject CurrentProject
        {
            get { return _currentProject; }
            set { _currentProject = value; }
        }

        public static Styles Style 
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// Created on first read and reused afterwards. The archive name is fixed to theme.zip in
        /// the guiTemplate working folder, whose path is resolved at that first read.
        /// </summary>
        public static BTThemeParser ThemeParser
        {
            get
            {
                if (_themeParser == null)
                {
                    _themeParser = BTThemeParser.CreateInstance(ConfiguratorAttributes.SoftwareFriendlyName,
                                                                AppFolderManager.GetFolder(
                                                                    FolderTypes.guiTemplateWorkingFolder), "theme.zip");
                }
                return _themeParser;
            }
        }

        /// <summary>
        /// Each read calls CreateInstance; the property itself caches nothing.
        /// </summary>
        public static BTPropertyParser PropertyParser
        {
            get { return BTPropertyParser.CreateInstance(); }
        }
        
        #endregion



        /// <summary>
        /// Extracts the resource named AppParamsXmlName from the parameters assembly in the startup
        /// folder and writes it beside the executable under the same name. The resource name must
        /// match exactly, because GetManifestResourceStream returns null otherwise.
        /// </summary>
        public static void GetAppAttributes()
        {
            String dllFilePath = System.IO.Path.Combine(Application.StartupPath, ConfiguratorAttributes.AppParamsDllName);
            Assembly fileAssembly = Assembly.LoadFile(dllFilePath);
            Stream fileStream = fileAssembly.GetManifestResourceStream(ConfiguratorAttributes.AppParamsXmlName);
            string destPath = System.IO.Path.Combine(Application.StartupPath, ConfiguratorAttributes.AppParamsXmlName);
            BTUtil.Copy(fileStream, destPath);
        }

        /// <summary>
        /// Work callback for StartBackgroundFormWork: receives the caller's params array plus the
        /// worker and DoWork arguments of a BackgroundWorker.
        /// </summary>
        public delegate void Deleg(object[] args, BackgroundWorker worker, DoWorkEventArgs e);
        
        /// <summary>
        /// Replaces XMLManager.XmlDoc with the conf.xml resource of the resources assembly and
        /// stamps the software version. For every brand except LGBrand it also renames scenarios 1
        /// to 4 with localized strings.
        /// </summary>
        public static void GetXMLfromDLL()
        {
            try
            {
                
                String dllFilePath = System.IO.Path.Combine(Application.StartupPath, ConfiguratorAttributes.AppResourcesDllName);
                Assembly confAssembly = Assembly.LoadFile(dllFilePath);

                // The new empty document is assigned before loading, so if anything below fails,
                // XMLManager.XmlDoc is left as an empty document, not the previous one.
                XMLManager.XmlDoc = new System.Xml.XmlDocument();
                Stream confStream = confAssembly.GetManifestResourceStream("conf.xml");
                using (StreamReader sr = new StreamReader(confStream))
                {
                    XMLManager.XmlDoc.LoadXml(sr.ReadToEnd());
                    XMLManager.SetVer(ConfiguratorAttributes.SoftwareVersion);
                    
                    if (ConfiguratorAttributes.BrandID != LGBrand)
                    {
                        XMLManager.SetScenScenarioName(1, RM.GetString("scen1"));
                        XMLManager.SetScenScenarioName(2, RM.GetString("scen2"));
                        XMLManager.SetScenScenarioName(3, RM.GetString("scen3"));
                        XMLManager.SetScenScenarioName(4, RM.GetString("scen4"));
                    }
                }
            }
            catch (Exception ex) 
            {
                // Every failure, including a missing DLL or resource, is logged and reported as
                // the one localized "nofounddll" message; building that message needs RM already
                // set.
                LogManager.LogException(ex, "[GenericUtility][GetXMLfromDLL]");
                throw new BTException(RM.GetString("nofounddll"));
            }
        }

        /// <summary>
        /// Verifies a document signed by Encode. It takes the Base64 text of the hmac node, removes
        /// that node from the root, hashes the remaining InnerXml with HMAC-MD5 under key, and
        /// compares the Base64 strings. The document is modified in place, so the hmac node is gone
        /// afterwards whether or not it matches.
        /// </summary>
        public static bool CompareHMAC(string key, XmlDocument XMLDoc)
        {
            XmlElement rootElement;
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

            string sourceHMAC;
            try
            {
                sourceHMAC = XMLDoc.SelectSingleNode("//hmac").InnerText;
                rootElement = XMLDoc.DocumentElement;
                rootElement.RemoveChild(XMLDoc.SelectSingleNode("//hmac"));
            }
            catch
            {
                // With no hmac node, SelectSingleNode returns null and the step throws; an hmac
                // node that is not a direct child of the root also throws in RemoveChild. Both are
                // reported as a mismatch.
                return false;
            }
            // ASCII encoding turns every non-ASCII character into '?', just as in Encode, so both
            // sides hash the same bytes.
            byte[] message = encoding.GetBytes(XMLDoc.InnerXml);
            byte[] keyByte = encoding.GetBytes(key);

            HMACMD5 hmacmd5 = new HMACMD5(keyByte);
            string hmacStr = Convert.ToBase64String(hmacmd5.ComputeHash(message));
            hmacmd5.Clear();

            // Plain equality of Base64 strings; any change in the XML text, even whitespace,
            // changes InnerXml and therefore the hash.
            if (sourceHMAC == hmacStr)
                return true;

            return false;
        }

        /// <summary>
        /// Signs XMLDoc in place. It drops any existing hmac node, hashes InnerXml with HMAC-MD5
        /// under key, and appends a new hmac element holding the Base64 hash as the root's last
        /// child. The same instance is returned. Removing first keeps an old signature out of the
        /// hashed text, which is what CompareHMAC expects.
        /// </summary>
        public static XmlDocument Encode(string key, XmlDocument XMLDoc)
        {
            XmlElement rootElement;
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            try
            {
                rootElement = XMLDoc.DocumentElement;
                rootElement.RemoveChild(XMLDoc.SelectSingleNode("//hmac"));
            }
            catch
            {
            }
            // A document with no hmac node yet makes the removal throw, which the empty catch
            // above ignores, so hashing goes ahead either way.
            byte[] message = encoding.GetBytes(XMLDoc.InnerXml);
            byte[] keyByte = encoding.GetBytes(key);

            HMACMD5 hmacmd5 = new HMACMD5(keyByte);
            byte[] hashValue = hmacmd5.ComputeHash(message);

            // Appended only after hashing, so the hash never covers its own node.
            XmlNode hmac_node = XMLDoc.CreateNode(XmlNodeType.Element, "hmac", "");
            hmac_node.InnerText = Convert.ToBase64String(hashValue);

            rootElement = XMLDoc.DocumentElement;
            rootElement.AppendChild(hmac_node);

            hmacmd5.Clear();
           
            return XMLDoc;
        }

        /// <summary>
        /// Shortens a path for display to the first three characters of its directory, then "...\"
        /// and the file name. For example, C:\Work\Jobs\a.xml gives the localized project word
        /// followed by ":  C:\...\a.xml". The directory name must have at least three characters.
        /// </summary>
        public static string FormatFileName(string fileName)
        {
            return
                RM.GetString("project", "Progetto") +
                @":  " + Path.GetDirectoryName(fileName).Substring(0, 3) +
                @"...\" + System.IO.Path.GetFileName(fileName);
        }
        #region Load/Save file

        /// <summary>
        /// Extracts each file entry of the password-protected archive into the temporary folder.
        /// Any failure is logged and rethrown as the localized "errorfileload" message.
        /// </summary>
        public static void Load(string file)
        {
            ZipInputStream ip = new ZipInputStream(File.OpenRead(file));
            ZipEntry theEntry;
            FileStream streamWriter = null;
            try
            {
                ip.Password = "ZIP_PASSWORD_PLACEHOLDER";

                while ((theEntry = ip.GetNextEntry()) != null)
                {


                    // Directory entries have no file name and are skipped below; a file entry is
                    // written under its full relative entry name.
                    string fileName = Path.GetFileName(theEntry.Name);

                    // create directory

                    AppFolderManager.CreateFolder(FolderTypes.TemporaryFolder);


                    // The CreateFolder call above clears and recreates the temporary folder, and
                    // it runs once for every entry, directory entries included.
                    if (fileName != String.Empty)
                    {
                        string tempFolder = AppFolderManager.GetFolder(FolderTypes.TemporaryFolder);
                        string baseFolder = Path.GetFullPath(tempFolder);
                        // The trailing separator makes the prefix test exact, so a sibling folder
                        // such as tmp2 does not pass as being inside tmp.
                        if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        {
                            baseFolder += Path.DirectorySeparatorChar;
                        }
                        string destPath = Path.GetFullPath(Path.Combine(tempFolder, theEntry.Name));
                        // Entry names that resolve outside the folder are refused; for example,
                        // "..\x.txt" from ...\tmp resolves to ...\x.txt. The IOException is caught
                        // below and becomes the generic load error.
                        if (!destPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException("Archive entry '" + theEntry.Name + "' is outside the temporary folder.");
                        }

                        streamWriter = File.Create(destPath);

                        // Copies in 2048-byte blocks until Read returns 0, the end of the current
                        // entry.
                        int size = 2048;
                        byte[] data = new byte[size];
                        while (true)
                        {
                            size = ip.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
            }
            catch (Exception e_load)
            {
                LogManager.LogException(e_load, "[GenericUtility][GetXMLfromDLL]");
                throw new BTException(RM.GetString("errorfileload"));
            }
            finally
            {
                // Also closes a writer left open when an exception interrupted an entry.
                if (streamWriter != null) streamWriter.Close();
                if (ip != null) ip.Close();
            }
        }

        /// <summary>
        /// Writes the signed XML as a single entry, TiLocalDisplay.xml, into a password-protected
        /// zip at file, going through a copy in the temporary folder. Encode adds the hmac node to
        /// XMLManager.XmlDoc itself, so the in-memory document carries the signature afterwards.
        /// </summary>
        public static void Save(string file)
        {
            FileStream fs = null;
            ZipOutputStream zOut = null;
            try
            {
                zOut = new ZipOutputStream(File.Create(file));

                zOut.Password = "ZIP_PASSWORD_PLACEHOLDER";

                System.IO.Directory.CreateDirectory(AppFolderManager.GetFolder(FolderTypes.TemporaryFolder));
                Encode(Key, XMLManager.XmlDoc).Save(Path.Combine(AppFolderManager.GetFolder(FolderTypes.TemporaryFolder), "TiLocalDisplay.xml"));
                using (fs = File.OpenRead(Path.Combine(AppFolderManager.GetFolder(FolderTypes.TemporaryFolder), "TiLocalDisplay.xml")))
                {
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    ZipEntry entry = new ZipEntry("TiLocalDisplay.xml");
                    zOut.PutNextEntry(entry);
                    zOut.Write(buffer, 0, buffer.Length);
                }
                // Reached only after the entry is written, so a failed save leaves the project
                // state and name unchanged.
                CurrentProject.projectState = ProjectState.saved;
                CurrentProject.Name = file;


            }
            catch (Exception e_save)
            {
                LogManager.LogException(e_save, "[GenericUtility][Save]");
                throw new BTException(RM.GetString("errorfilesave"));
            }
            finally
            {
                if (fs != null) fs.Close();
                if (zOut != null) zOut.Close();

            }

        }

        #endregion

        /// <summary>
        /// Reads the last character of the property name as one digit: "Item7" gives 7 and "Item12"
        /// gives 2. A null property, an empty name or a non-digit ending gives 0.
        /// </summary>
        public static int ReturnPrpIndex(Property prp)
        {
            if (prp == null)

                return 0;
            try
            {
               return Int32.Parse(prp.Name.Substring(prp.Name.Length - 1));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Disables the form and shows the wait cursor. Calling it again with another form replaces
        /// the remembered one, so StopWait restores only the most recent form.
        /// </summary>
        public static void StartWait(Form ownerForm, string msg)
        {
            _ownerForm = ownerForm;

            ownerForm.Enabled = false;
            ownerForm.Cursor = Cursors.WaitCursor;
        }
        /// <summary>
        /// Does nothing before any StartWait; otherwise it re-enables the remembered form, which
        /// stays remembered for later calls.
        /// </summary>
        public static void StopWait()
        {
            try
            {

            }
            finally
            {
                if (_ownerForm != null)
                {
                    _ownerForm.Enabled = true;
                    _ownerForm.Cursor = Cursors.Default;
                }
            }
        }
      
        /// <summary>
        /// Maps a function code to its localized name in upper case. Codes 1 and 6 are literal
        /// cases beside the Functions values, and any code that matches no case returns an empty
        /// string.
        /// </summary>
        public static string GetFunctionDescFromConf(int cf)
        {
            switch (cf)
            {
                case (int)Functions.Scenari:
                    return RM.GetString("automation", "scenari").ToUpper();
                case 1:
                    return RM.GetString("advancedscenario", "Scenari evoluti").ToUpper();
                case (int)Functions.TermoregolazioneMODa:
                    return RM.GetString("thermoregulation", "Termoregolazione").ToUpper();
                case 6:
                    return RM.GetString("antiintrusion", "Antiintrusione").ToUpper();
                case (int)Functions.DiffusioneSonora:
                    return RM.GetString("audiodiffusion", "Diffusione sonora").ToUpper();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Every input, listed or not, returns "A".
        /// </summary>
        public static string GetCF2NameFromSystem( int cf)
        {
            string res = @"A";
            switch (cf)
            {
                case 0:
                    res=  "A";
                    break;
                case 1:
                    res=  "A";
                    break;
                case 2:
                    res =  "A";
                    break;
                case 3:
                    res = "A";
                    break;
                case 4:
                    res = "A";
                    break;
            }

            return res;
        }
        /// <summary>
        /// Returns "PF" only for 8; every other value returns "PL".
        /// </summary>
        public static string GetCF3NameFromSystem(int cf)
        {
            string res = @"PL";
            switch (cf)
            {
                case 0:
                    res = "PL";
                    break;
                case 1:
                    res = "PL";
                    break;
                case 2:
                    res = "PL";
                    break;
                case 3:
                    res = "PL";
                    break;
                case 4:
                    res = "PL";
                    break;
                case 8:
                    res = "PF";
                    break;
            }
            return res;
        }

        /// <summary>
        /// Runs dlg inside a modal BackgroundForm and blocks until the form closes. An error the
        /// form recorded is rethrown here, after the dialog is gone.
        /// </summary>
        public static void StartBackgroundFormWork(Deleg dlg, string message, params object[] args)
        {
            BackgroundForm bkForm = new BackgroundForm(dlg, message, args);
            bkForm.ShowDialog();
            if (bkForm.Error != null)
                throw bkForm.Error;
        }

        /// <summary>
        /// Any other brand ID leaves Style unchanged, so it stays Polyx unless set elsewhere.
        /// </summary>
        public static void GetDefaultSkin()
        {
            if (ConfiguratorAttributes.BrandID == BTBrand)
                Style = Styles.Default;
            else if (ConfiguratorAttributes.BrandID == LGBrand)
                Style = Styles.Lexus;
        }

        /// <summary>
        /// Lets the user pick a language and applies it at once: a new RM, the choice saved to the
        /// ini, right-to-left only for "ar", and the theme reapplied to ctrl. Any dialog result
        /// other than OK changes nothing.
        /// </summary>
        public static void ChangeLanguage(Control ctrl)
        {
            
            LanguageChooser langDlg = new LanguageChooser(LanguageManager.CurrentLanguage,
                                                          ConfiguratorAttributes.AvailableLanguages, ThemeParser);
            langDlg.ShowDialog();

            if (langDlg.DialogResult == DialogResult.OK)
            {
                try
                {
                    // RM is replaced only if InitLanguage returns. If it throws, the ini is not
                    // updated and the error text below still comes from the previous language.
                    RM = LanguageManager.InitLanguage(langDlg.SelectedLanguage, ConfiguratorAttributes.SoftwareFriendlyName);
                    RM.TextID = _textID;
                    IniFileManager.SetValue("Utility", "Language", langDlg.SelectedLanguage);

                    if (langDlg.SelectedLanguage == "ar")
                        ThemeParser.RightToLeft = true;
                    else
                        ThemeParser.RightToLeft = false;

                    ThemeParser.ApplyTheme(ctrl);
                }
                catch (Exception e_)
                {
                    LogManager.Log("[GenericUtility][ChangeLanguage] " + e_.Message);
                    MessageBox.Show(GenericUtility.RM.GetString("internalError"), GenericUtility.RM.GetString("error"),
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After an error the temporary folder is emptied of files and subdirectories.
                    AppFolderManager.ClearFolder(FolderTypes.TemporaryFolder, BTUtil.DeleteOptions.filesAndSubdirectories);
                }
            }
        }
    }
    /// <summary>
    /// Button strip with add and remove text buttons in two 50% columns and two 40-pixel icon
    /// columns; clicks are passed on to GenericUtility.p2. imgList must hold at least four images,
    /// used in order for buttons 1 to 4.
    /// </summary>
    class MyElemHandling : TableLayoutPanel
    {
        UIButton uiButton1 = new UIButton();
        UIButton uiButton2 = new UIButton();
        UIButton uiButton3 = new UIButton();
        UIButton uiButton4 = new UIButton();

        public MyElemHandling(ImageList imgList)
        {
            this.BackColor = System.Drawing.Color.LightGray;
            this.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.ColumnCount = 4;
            this.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));

            // Button 4 (down) goes in column 2 and button 3 (up) in column 3, so on screen the
            // down icon comes before the up icon.
            this.Controls.Add(this.uiButton3, 3, 0);
            this.Controls.Add(this.uiButton4, 2, 0);
            this.Controls.Add(this.uiButton2, 1, 0);
            this.Controls.Add(this.uiButton1, 0, 0);
            this.Location = new System.Drawing.Point(325, 380);
            this.Name = "tableLayoutPanelSorg";
            this.RowCount = 1;
            this.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Size = new System.Drawing.Size(318, 40);
            this.TabIndex = 6;
            this.Dock = DockStyle.Fill;

            // Anchor None centres each button inside its table cell.
            this.uiButton1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiButton1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiButton1.Image = imgList.Images[0];
            this.uiButton1.Location = new System.Drawing.Point(4, 8);
            this.uiButton1.Name = "uiButton1"; this.uiButton1.Size = new System.Drawing.Size(120, 30);
            this.uiButton1.TabIndex = 1;
            this.uiButton1.Text = GenericUtility.RM.GetString("addsource");
            this.uiButton1.Click += new System.EventHandler(uiButton1_Click);

            this.uiButton2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiButton2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiButton2.Image = imgList.Images[1];
            this.uiButton2.Location = new System.Drawing.Point(133, 8);
            this.uiButton2.Name = "uiButton2";
            this.uiButton2.Size = new System.Drawing.Size(120, 30); ;
            this.uiButton2.TabIndex = 2;
            this.uiButton2.Text = GenericUtility.RM.GetString("removesource");
            this.uiButton2.Click += new System.EventHandler(uiButton2_Click);

            this.uiButton3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiButton3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiButton3.Image = imgList.Images[2];
            this.uiButton3.Location = new System.Drawing.Point(291, 8);
            this.uiButton3.Name = "uiButton3";
            this.uiButton3.Size = new System.Drawing.Size(24, 24);
            this.uiButton3.TabIndex = 4;
            this.uiButton3.Click += new System.EventHandler(uiButton3_Click);

            this.uiButton4.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiButton4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiButton4.Image = imgList.Images[3];
            this.uiButton4.Location = new System.Drawing.Point(261, 8);
            this.uiButton4.Name = "uiButton4";
            this.uiButton4.Size = new System.Drawing.Size(24, 24);
            this.uiButton4.TabIndex = 3;
            this.uiButton4.Click += new System.EventHandler(uiButton4_Click);
        }
        /// <summary>
        /// Only the two text buttons are refreshed after a language change; the icon buttons carry
        /// no text.
        /// </summary>
        public void ChangeButtonsText()
        {
            this.uiButton1.Text = GenericUtility.RM.GetString("addsource");
            this.uiButton2.Text = GenericUtility.RM.GetString("removesource");
        }

        void uiButton1_Click(object sender, EventArgs e)
        {
            GenericUtility.p2.AddElement();
        }

       
        void uiButton2_Click(object sender, EventArgs e)
        {
            GenericUtility.p2.DelElement();
        }
        void uiButton3_Click(object sender, EventArgs e)
        {
            GenericUtility.p2.MoveElement(XMLManager.MoveWay.up);
        }
        void uiButton4_Click(object sender, EventArgs e)
        {
            GenericUtility.p2.MoveElement(XMLManager.MoveWay.down);
        }
    }
}
