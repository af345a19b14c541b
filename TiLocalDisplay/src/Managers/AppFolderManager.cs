/*
 * Keeps a registry of the application's working folders, keyed by FolderTypes, and creates or
 * empties them on disk through BTUtil. Init builds every path once: log files under the user's
 * documents, everything else under common application data, each under the brand and versioned
 * software name. InitAppFolders then prepares them. Temporary folders are emptied at start and by
 * UninitAppFolders, permanent ones are only created, and the session one is created without being
 * emptied by either. GetFolder initializes on demand, but CreateFolder and ClearFolder read the
 * registry directly and need Init to have run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using calravia.common.Exceptions;
using calravia.common.utils;


namespace calravia.TiLocalDisplay.Managers
{
    public class AppFolderManager
    {
        private static string MyDocumentsFolder_BT = string.Empty;
        private static string AppDataFolder_BT = string.Empty;

        private static readonly Dictionary<FolderTypes, Folder> foldersDB = new Dictionary<FolderTypes, Folder>();

        private static bool inited = false;

        private static string _swNameWithVersion = string.Empty;

        /// <summary>
        /// Only the first successful call sets the name; later calls do nothing, whatever name they
        /// pass.
        /// </summary>
        public static void Init(string swNameWithVersion)
        {
            if (!inited)
            {
                _swNameWithVersion = swNameWithVersion;
                // A first Init that failed part way may have filled it already.
                foldersDB.Clear();

                MyDocumentsFolder_BT =
                    Path.Combine(
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                     ConfiguratorAttributes.Brand), _swNameWithVersion);

                AppDataFolder_BT =
                    Path.Combine(
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                     ConfiguratorAttributes.Brand), _swNameWithVersion);

                Folder folder;

                folder = new Folder(FolderTypes.TemporaryFolder, Path.Combine(AppDataFolder_BT, "tmp"),
                                    FolderAttributes.Temporary);
                foldersDB.Add(folder.FolderType, folder);

                folder = new Folder(FolderTypes.ServicePackTempFolder, Path.Combine(AppDataFolder_BT, "sp_files"),
                                    FolderAttributes.Temporary);
                foldersDB.Add(folder.FolderType, folder);

                folder = new Folder(FolderTypes.SystemFolder, Path.Combine(AppDataFolder_BT, "system"),
                                    FolderAttributes.Temporary);
                foldersDB.Add(folder.FolderType, folder);

                folder = new Folder(FolderTypes.LogFolder, Path.Combine(MyDocumentsFolder_BT, "log"),
                                    FolderAttributes.Permanent);
                foldersDB.Add(folder.FolderType, folder);

                folder = new Folder(FolderTypes.IniFolder, Path.Combine(AppDataFolder_BT, "ini"),
                                    FolderAttributes.Permanent);
                foldersDB.Add(folder.FolderType, folder);

              
                folder = new Folder(FolderTypes.PermanentFwFilesFolder, Path.Combine(AppDataFolder_BT, "fw_files"),
                                    FolderAttributes.Permanent);
                foldersDB.Add(folder.FolderType, folder);

                folder = new Folder(FolderTypes.guiTemplateWorkingFolder, Path.Combine(AppDataFolder_BT, "guiTemplate"),
                                    FolderAttributes.Session);
                foldersDB.Add(folder.FolderType, folder);

                // If this throws, inited stays false and the next GetFolder retries the whole
                // Init, which is why the dictionary is cleared at the top.
                InitAppFolders();
            }

            inited = true;
        }

        /// <summary>
        /// A FolderTypes value not registered in Init throws KeyNotFoundException.
        /// </summary>
        public static string GetFolder(FolderTypes folderType)
        {
            if (!inited)
            {
                Init(ConfiguratorAttributes.SoftwareNameWithVersion);
            }

            return foldersDB[folderType].Path;
        }

        /// <summary>
        /// Empties the folder's files and subdirectories before creating it, so existing contents
        /// are lost. Unlike GetFolder, it does not call Init first.
        /// </summary>
        public static void CreateFolder(FolderTypes folder)
        {
            ClearFolder(folder, BTUtil.DeleteOptions.filesAndSubdirectories);
            BTUtil.CreateFolder(foldersDB[folder].Path);
        }

        /// <summary>
        /// Any failure, including an unregistered type, is logged and replaced by a BTException
        /// carrying the key "cantCancelTmpDir".
        /// </summary>
        public static void ClearFolder(FolderTypes folder, BTUtil.DeleteOptions options)
        {
            try
            {
                BTUtil.ClearFolder(foldersDB[folder].Path, options);
            }
            catch (Exception e)
            {
                LogManager.LogException(e, "[AppFolderManager][ClearFolder]");
                throw (new BTException("cantCancelTmpDir"));
            }
        }

        public static void InitAppFolders()
        {
     
            InitAppFolders(0);
       
        }

        /// <summary>
        /// foldersToExclude is a bit mask of FolderTypes values, and a folder is skipped when all
        /// its bits are set in the mask. A type valued 4 is skipped for mask 6 (6 &amp; 4 = 4) but
        /// handled for mask 2. Mask 0 handles every folder whose value is nonzero.
        /// </summary>
        public static void InitAppFolders(int foldersToExclude)
        {
            foreach (Folder folder in foldersDB.Values)
            {
                if ((foldersToExclude & (int) folder.FolderType) != (int) folder.FolderType)
                {
                    if (folder.FolderAttribute == FolderAttributes.Temporary)
                    {
                        BTUtil.ClearFolder(folder.Path, BTUtil.DeleteOptions.filesAndSubdirectories);
                    }

                    BTUtil.CreateFolder(folder.Path);
                }
            }
        }

        /// <summary>
        /// Permanent and session folders are left as they are; only temporary ones are emptied.
        /// </summary>
        public static void UninitAppFolders()
        {
            foreach (Folder folder in foldersDB.Values)
            {
                if (folder.FolderAttribute == FolderAttributes.Temporary)
                {
                    BTUtil.ClearFolder(folder.Path, BTUtil.DeleteOptions.filesAndSubdirectories);
                }
            }
        }

        /// <summary>
        /// Resolves both paths through GetFolder, so it initializes if needed. Any failure becomes
        /// a BTException with unableToCopyFolder, and the original exception is not logged.
        /// </summary>
        public static void CopyFolder(FolderTypes sourceFolder, FolderTypes destFolder)
        {
            try
            {
                BTUtil.CopyFolder(GetFolder(sourceFolder), GetFolder(destFolder));
            }
            catch (Exception)
            {
                throw (new BTException((int)ErrorCodes.unableToCopyFolder));
            }
        }
    }


    /// <summary>
    /// Plain holder of a path, its FolderTypes key and its FolderAttributes policy, which decides
    /// whether InitAppFolders and UninitAppFolders empty it; ToString yields the path.
    /// </summary>
    public class Folder
    {
        private string _path;
        private FolderTypes _folderType;
        private FolderAttributes _folderAttribute;

        public Folder(FolderTypes folderType, string path, FolderAttributes folderAttribute)
        {
            _path = path;
            _folderAttribute = folderAttribute;
            _folderType = folderType;
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public FolderAttributes FolderAttribute
        {
            get { return _folderAttribute; }
            set { _folderAttribute = value; }
        }

        public FolderTypes FolderType
        {
            get { return _folderType; }
            set { _folderType = value; }
        }

        public override string ToString()
        {
            return _path;
        }
    }
}
