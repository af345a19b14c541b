using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Diagnostics;
using calravia.common.Exceptions;
using ICSharpCode.SharpZipLib.Zip;
using System.Drawing;
using System.Security.Cryptography;
using System.Resources;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Collections;
using Microsoft.Win32;
using System.Net;

namespace calravia.common.utils
{
    public class BTUtil
    {
        /// <summary>
        /// Selects what ClearFolder removes.
        /// </summary>
        public enum DeleteOptions
        {
            filesOnly,
            directoryAndFiles,
            filesAndSubdirectories
        }

        /// <summary>
        /// How much of a dotted version CompareVersions looks at: major only, all but the last
        /// part, or all parts.
        /// </summary>
        public enum PrecisionRequired 
        {
            v,
            vr,
            vrb
        }

        /// <summary>
        /// gt starts at 0, so lt is 1 and eq is 2.
        /// </summary>
        public enum CheckResult 
        {
            undefined=-1,
            gt=0,
            lt,
            eq
        }

        public enum XMLSupportedEncoding
        {
            ISO_8859_1_Latin1Encoding = 0,
            UTF8 = 1
        }
   
        /// <summary>
        /// Shared cache of loaded images and icons keyed "callerId@path", filled by
        /// SafeLoadIcon/SafeLoadImage and emptied by SafeDisposeImage(s).
        /// </summary>
        internal static Hashtable guiResources = new Hashtable();

     
        /// <summary>
        /// Pairs a file on disk with the folder it takes inside the archive.
        /// </summary>
        public class MyZipEntry
        {
            private string _inputFileAbsolutePath;
            private string _zipEntryRelativePath;

            public string InputFileAbsolutePath
            {
                get { return _inputFileAbsolutePath; }
                set { _inputFileAbsolutePath = value; }
            }

            /// <summary>
            /// This path is relative to the root of the zip file
            /// /configs/db.xml
            /// /configs
            /// \configs
            /// NOTE: Must be null to point to the root of the zip
            /// </summary>
            public string ZipEntryRelativePath
            {
                get { return _zipEntryRelativePath; }
                set { _zipEntryRelativePath = value; }
            }

            public bool Mandatory
            {
                get { return _mandatory; }
            }
            private bool _mandatory = false;

            /// <summary>
            /// Base Constructor
            /// </summary>
            /// <param name="fileToZipAbsolutePath">File to zip, with absolute path</param>
            /// <param name="zipRelativePath">Path within the zip archive where the file will be placed. 
            /// A relative path without presence of ./ prefix, so a path like: foo/bar/ will create the archive foldersd
            /// inside the zip. Be sure that the last '/' char is present.
            /// An empty string or null will move the file in the root of the zip</param>
            public MyZipEntry(string fileToZipAbsolutePath, string zipRelativePath)
            {
                // Mandatory is set to false here and has no setter.
                _zipEntryRelativePath = zipRelativePath;
                _inputFileAbsolutePath = fileToZipAbsolutePath;
                _mandatory = false;
            }

      
        }
      

        // Declaration for crc calculation
        [DllImport("BTTool.Dll", EntryPoint = "GetPOSIX_CRC_FromFile")]
        public static extern Int64 GetPOSIX_CRC_FromFile(string file);

        public static void TestRaiseException()
        {            
            throw new BTException((int)ErrorCodes.destinationDirNotFound, new string[] { "c:\\temp", "aab", "ccc" },typeof(ErrorCodes));
        }

        #region [ Zip Support ]

        static public event ZipEventHandler ZipEvent;

        /// <summary>
        /// Check if the zip file can be decompressed with the input password
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool IsZipPwdCorrect(string fileName, string pwd)
        {
            return IsZipPwdCorrect(fileName, pwd, null);
        }

        /// <summary>
        /// Check if the zip file contain the specified file and can be decompressed with the input password
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="pwd"></param>
        /// <param name="fileToCheck"></param>
        /// <returns></returns>
        public static bool IsZipPwdCorrect(string fileName, string pwd, string fileToCheck)
        {
            // Unique tmp folder generation
            string uniqueNumber = new Random().Next().ToString();
            // Extracts into a randomly numbered folder under the current directory, which the
            // finally block deletes whatever the outcome.
            string path = Path.Combine(Environment.CurrentDirectory, uniqueNumber);

            try
            {
                if (string.IsNullOrEmpty(fileToCheck))
                {
                    UnzipAll(fileName, pwd, path);
                }
                else
                {
                    UnzipSingleFile(fileName, pwd, path, fileToCheck);
                }
            }
            catch
            {
                // Any failure, not only a wrong password, reports false.
                return false;
            }
            finally
            {
                SafeDeleteDirectory(path);
            }

            return true;
        }

        /// <summary>
        /// Zip a single file with no relative path in the zip entry
        /// </summary>
        /// <param name="zipFileFullPath">Full path of the zip archive created</param>
        /// <param name="zipPassword">Password needed to read files from zip archive</param>
        /// <param name="filesToZip">A List of file to zip</param>
        public static void Zip(string zipFileFullPath, string zipPassword, List<string> filesToZip)
        {
            List<MyZipEntry> filesToZipEntries = new List<MyZipEntry>();

            MyZipEntry entry;
            foreach (string filename in filesToZip)
            {
                entry = new MyZipEntry(filename, string.Empty);
                filesToZipEntries.Add(entry);
            }
            Zip(zipFileFullPath, zipPassword, filesToZipEntries);
        }

        /// <summary>
        /// Zip a list of file using their relatives zip path.
        /// If the path does not exists, it will be created
        /// </summary>
        /// <param name="zipFileFullPath">Full path of the zip archive created</param>
        /// <param name="zipPassword">Password needed to read files from zip archive</param>
        /// <param name="filesToZip">A List of MyZipEntry. If the file does not exist, an exception is raised.</param>
        public static void Zip(string zipFileFullPath, string zipPassword, List<MyZipEntry> filesToZip)
        {
            try
            {
                string destinationFolder = Path.GetDirectoryName(zipFileFullPath);
                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }

                using (ZipOutputStream zOutstream = new ZipOutputStream(File.Create(zipFileFullPath)))
                {
                    zOutstream.Password = zipPassword;

                    ZipEntry zipEntry;
                    // For each file to zip
                    foreach (MyZipEntry entry in filesToZip)
                    {
                        // Mandatory is only ever false, so missing files are always skipped
                        // without error.
                        if (!File.Exists(entry.InputFileAbsolutePath))
                        {
                            if (entry.Mandatory)
                            {
                                throw new BTException((int)ErrorCodes.fileNotFound, entry.InputFileAbsolutePath);
                            }
                            continue;
                        }
                        zipEntry = null;

                        using (FileStream inStream = File.OpenRead(entry.InputFileAbsolutePath))
                        {
                            // The whole file is read into memory with one Read call.
                            byte[] buffer = new byte[inStream.Length];
                            inStream.Read(buffer, 0, buffer.Length);

                            // A null or empty relative path puts the file at the archive root;
                            // "configs" with db.xml gives "configs/db.xml".
                            zipEntry = new ZipEntry((string.IsNullOrEmpty(entry.ZipEntryRelativePath) ? "" : entry.ZipEntryRelativePath + "/" ) + Path.GetFileName(entry.InputFileAbsolutePath));
                            zOutstream.PutNextEntry(zipEntry);

                            zOutstream.Write(buffer, 0, buffer.Length);
                            zOutstream.Flush();
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // BTException passes through; anything else becomes error 10003 carrying the stack
                // trace.
                if (e is BTException)
                    throw;
                else
                    throw new BTException((int)ErrorCodes.unableToZipFile, e.StackTrace);
            }
        }

        /// <summary>
        /// Zip all files in the specified source folder
        /// </summary>
        /// <param name="zipFileFullPath">return path of the zip file created</param>
        /// <param name="zipPassword"></param>
        /// <param name="sourceFolder">Folder that will be zipped</param>
        /// <param name="searchPattern">search pattern like *.*</param>
        public static void Zip(string zipFileFullPath, string zipPassword, string sourceFolder, string searchPattern)
        {
            try
            {
                // get a list off all subdirectories since we will have to store the files a bit later on
                using (ZipOutputStream zOutstream = new ZipOutputStream(File.Create(zipFileFullPath)))
                {
                    zOutstream.Password = zipPassword;                   
                    string[] directoryList = Directory.GetDirectories(sourceFolder, "*.*", SearchOption.AllDirectories);
                    // The source folder is appended last, so root files are written after all
                    // subfolders. It gets no directory entry because it is the archive root.
                    directoryList = (string[])ReDimPreserve(directoryList, directoryList.Length + 1);
                    directoryList[directoryList.Length - 1] = sourceFolder;
                    ZipEntry zipEntry;
                    string zipDirName;
                    foreach (string directoryName in directoryList)
                    {
                        zipEntry = null;
                        // Each subfolder gets an entry "a/b/" before its files, so subfolders
                        // without files still appear in the archive.
                        if (!directoryName.Equals(sourceFolder))
                        {
                            zipDirName = GetZipDirName(directoryName, sourceFolder);
                            zipEntry = new ZipEntry(zipDirName + "/");
                            zOutstream.PutNextEntry(zipEntry);
                        }

                        if (Directory.GetFiles(directoryName).Length == 0)
                        {
                            continue;
                        }

                        List<string> filesToZip = new List<string>();
                        // searchPattern may hold several patterns separated by ';', e.g.
                        // "*.xml;*.cfg".
                        string[] patterns = searchPattern.Split(';');

                        foreach (string pattern in patterns)
                        {
                            string[] filesFromSingleSearch = Directory.GetFiles(directoryName, pattern);
                            foreach (string fileName in filesFromSingleSearch)
                            {
                                // Skips the archive being written when it lies inside the source
                                // folder; the check is an exact string match.
                                if (fileName.Equals(zipFileFullPath))
                                {
                                    continue;
                                }
                                filesToZip.Add(fileName);
                            }
                        }
                        foreach (string file in filesToZip)
                        {
                            using (FileStream fs = File.OpenRead(file))
                            {
                                byte[] buffer = new byte[fs.Length];
                                fs.Read(buffer, 0, buffer.Length);
                                string entryFilename = null;
                                if (!Path.GetDirectoryName(file).Equals(sourceFolder))
                                {
                                    zipDirName = GetZipDirName(directoryName, sourceFolder);
                                    entryFilename = zipDirName + "/" + Path.GetFileName(file);
                                }
                                else
                                {
                                    entryFilename = Path.GetFileName(file);
                                }
                                zipEntry = new ZipEntry(entryFilename);

                                zOutstream.PutNextEntry(zipEntry);

                                zOutstream.Write(buffer, 0, buffer.Length);
                                zOutstream.Flush();
                            }
                        }
                    }
                }

               }
            catch (Exception)
            {
                // Every failure, including BTException, becomes error 10003 with an empty message.
                throw new BTException((int)ErrorCodes.unableToZipFile, string.Empty);
            }
        }

        private static string GetZipDirName(string curDir, string baseDir)
        {
            // Example: base C:\src and folder C:\src\a\b give "a/b".
            string zipDirName = curDir.Replace(baseDir + Path.DirectorySeparatorChar, "");
            zipDirName = zipDirName.Replace(@"\", @"/");
            return zipDirName;
        }

        public static bool ZipContainsFile(string zipFileFullPath, string zipPassword, string fileToCheck)
        {
            // Get tmp folder
            string tmpFolder = Path.GetTempPath();
            string uniqueNumber = new Random().Next().ToString();
            string path = Path.Combine(tmpFolder, uniqueNumber);
            try
            {
                // Extracts by bare name (no folders) and overwrites, so fileToCheck must be a
                // plain file name for the File.Exists check below.
                UnzipSingleFile(zipFileFullPath, zipPassword, path, fileToCheck, false, true);
                if (File.Exists(Path.Combine(path,fileToCheck)))
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                SafeDeleteDirectory(path);
            }
        }

        /// <summary>
        /// Unzip a specific file into the specified directory, with no subdirectory creation
        /// </summary>
        /// <param name="zipFileFullPath">source file to unzip</param>
        /// <param name="zipPassword">password to decrypt file before unzip</param>
        /// <param name="destinationFolder">folder containing the file that will be decompressed</param>
        /// <param name="destinationFilename">filename that will be created</param>
        /// <param name="useFolderName">if true, the files will be decompress respecting original folders structure. If false, will be stored in the same folder by name</param>
        /// <param name="removeIfExist">if true, when decompressing the file,
        /// if the destination file already exist, it will be removed. If false, an exception will be thrown if the destination file exist.</param>
        public static void UnzipSingleFile(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename, bool useFolderName, bool removeIfExist)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, destinationFilename, useFolderName, removeIfExist);
        }

        /// <summary>
        /// Unzip a specific file into the specified directory, with no file replace operation
        /// </summary>
        /// <param name="zipFileFullPath">source file to unzip</param>
        /// <param name="zipPassword">password to decrypt file before unzip</param>
        /// <param name="destinationFolder">folder containing the file that will be decompressed</param>
        /// <param name="destinationFilename">filename that will be created</param>
        public static void UnzipSingleFile(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename, bool removeIfExist)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, destinationFilename, true, removeIfExist);
        }

        /// <summary>
        /// Unzip a specific file into the specified directory, with no subdirectory creation and with no file replace operation
        /// </summary>
        /// <param name="zipFileFullPath">source file to unzip</param>
        /// <param name="zipPassword">password to decrypt file before unzip</param>
        /// <param name="destinationFolder">folder containing the file that will be decompressed</param>
        /// <param name="destinationFilename">filename that will be created</param>
        public static void UnzipSingleFile(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, destinationFilename, true, false);
        }

        /// <summary>
        /// Unzip all the contained file into the specified destinationFolder respecting folders structure.
        /// </summary>
        /// <param name="zipFileFullPath">Source file</param>
        /// <param name="zipPassword">Password to decrypt file before decompress</param>
        /// <param name="destinationFolder">Folder where the source file will be extracted</param>
        public static void UnzipAll(string zipFileFullPath, string zipPassword, string destinationFolder)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, string.Empty, true, false);
        }

        /// <summary>
        /// Unzip all the contained file into the specified destinationFolder, while respecting folders structure.
        /// </summary>
        /// <param name="zipFileFullPath">Source file containing files and directories structure</param>
        /// <param name="zipPassword">Password to decrypt files before unzip</param>
        /// <param name="destinationFolder">Destination folder</param>
        /// <param name="useFolderName">true to unzip respectingity folders structure, false to unzip in the same folder</param>
        public static void UnzipAll(string zipFileFullPath, string zipPassword, string destinationFolder, bool useFolderName)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, string.Empty, useFolderName, false);
        }

        /// <summary>
        /// Unzip all the contained file into the specified destinationFolder, while respecting folders structure.
        /// </summary>
        /// <param name="zipFileFullPath">Source file containing files and directories structure</param>
        /// <param name="zipPassword">Password to decrypt files before unzip</param>
        /// <param name="destinationFolder">Destination folder</param>
        /// <param name="useFolderName">true to unzip respecting original folders structure, false to unzip in the same folder</param>
        /// <param name="removeIfExist">if true, when decompressing the file,
        /// if the destination file already exist, it will be removed. If false, an exception will be thrown if the destination file exist.</param>
        public static void UnzipAll(string zipFileFullPath, string zipPassword, string destinationFolder, bool useFolderName, bool removeIfExist)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, string.Empty, useFolderName, removeIfExist);
        }

        public static void Unzip(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename, bool useFolderName)
        {
            Unzip(zipFileFullPath, zipPassword, destinationFolder, destinationFilename, useFolderName, false);
        }

        /// <summary>
        /// if destinationFilename is empty, Unzip all the contened file into the specified destinationFolder
        /// </summary>
        /// <param name="zipFileFullPath">Source file containing files and directories structure</param>
        /// <param name="zipPassword">Password to decrypt files before unzip</param>
        /// <param name="destinationFolder">Destination folder</param>
        /// <param name="destinationFilename">if empty, all zip entry file will be decompressed, otherwise a single named file will be extracted</param>
        /// <param name="useFolderName">true to unzip respecting original folders structure, false to unzip in the same folder</param>
        /// <param name="removeIfExist">if true, when decompressing the file,
        /// if the destination file already exist, it will be removed. If false, an exception will be thrown if the destination file exist.</param>
        public static void Unzip(string zipFileFullPath, string zipPassword, string destinationFolder, string destinationFilename, bool useFolderName, bool removeIfExist)
        {
            try
            {
                ZipEntry zEntry;
                // A null destinationFilename also counts as single-file mode, since only
                // string.Empty selects extract-all.
                bool onlyFile = destinationFilename != string.Empty;
                bool breakOnlyFile = false;

                // A missing archive is reported as error 10007.
                if (!File.Exists(zipFileFullPath))
                {
                    throw new BTException((int)ErrorCodes.fileNotFound, string.Empty);
                }

                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }

                using (ZipInputStream zInStream = new ZipInputStream(File.OpenRead(zipFileFullPath)))
                {
                    zInStream.Password = zipPassword;

                    string previousDir = string.Empty;

                    while (true)
                    {
                        zEntry = null;
                        bool isPasswordWrong = false;
                        zEntry = zInStream.GetNextEntry(true, out isPasswordWrong);
                        if (isPasswordWrong)
                        {
                            throw new BTException((int)ErrorCodes.unableToExtractFile, "Invalid password");
                        }
                        if (zEntry == null)
                        {
                            break;
                        }

                        string zipEntryTagName = zEntry.Name.Replace('/', '\\');
                        // A leading backslash is stripped because Path.Combine returns the second
                        // argument alone when it is rooted, so "/configs/db.xml" would otherwise
                        // ignore destinationFolder.
                        if (zipEntryTagName.StartsWith("\\"))
                        {
                            zipEntryTagName = zipEntryTagName.Substring(1, zipEntryTagName.Length - 1);
                        }
                        string outputFolder = "";
                        string entryFileName = zipEntryTagName;

                        string outputPath = Path.Combine(destinationFolder, zipEntryTagName);
                        outputFolder = Path.GetDirectoryName(outputPath);
                        entryFileName = Path.GetFileName(outputPath);

                        // Raised for every entry before the single-file filter, so listeners also
                        // see the names of entries that are then skipped.
                        if (ZipEvent != null)
                            ZipEvent(null, entryFileName);

                        // The filter compares the bare file name only, so the first entry with
                        // that name in any folder of the archive is the one extracted.
                        if (onlyFile &&
                            entryFileName != destinationFilename)
                        {
                            continue;
                        }
                        if (onlyFile)
                        {
                            breakOnlyFile = true;
                        }

                        // Only checked when the folder structure is rebuilt; with useFolderName
                        // false the output path is destinationFolder plus the bare file name, so
                        // it cannot leave that folder.
                        if (useFolderName && !IsPathInsideFolder(destinationFolder, outputPath))
                        {
                            throw new BTException((int)ErrorCodes.unableToExtractFile, string.Empty);
                        }

                        if (zEntry.IsDirectory)
                        {
                            // Checked only if the folder structure must be rebuilded
                            if (useFolderName)
                            {
                                string dirPath = Path.Combine(destinationFolder, zipEntryTagName);
                                Directory.CreateDirectory(dirPath);
                            }
                        }
                        else
                        {
                            if (useFolderName)
                            {
                                if (outputFolder != string.Empty && !Directory.Exists(outputFolder))
                                {
                                    Directory.CreateDirectory(outputFolder);
                                    System.Console.WriteLine("[BTUtil][Unzip] create dir = {0}", outputFolder);
                                }
                            }
                           
                            string fullDestinationPath = string.Empty;
                            if (useFolderName)
                            {
                                fullDestinationPath = outputPath;
                            }
                            else
                            {
                                fullDestinationPath = Path.Combine(destinationFolder, entryFileName);
                            }
                            System.Console.WriteLine("[BTUtil][Unzip] file to create = {0}", fullDestinationPath);


                            FileStream fs = null;
                            try
                            {
                                if (removeIfExist && File.Exists(fullDestinationPath))
                                {
                                    BTUtil.SafeDeleteFile(fullDestinationPath);
                                }
                                fs = File.Create(fullDestinationPath);
                            }
                            catch (Exception)
                            {
                                // Failure to delete or create the output file is reported as error
                                // 10006.
                                throw new BTException((int)ErrorCodes.unableToCreateFile, string.Empty);
                            }

                            using (fs)
                            {
                                // extract each entry and copy to disk
                                long size = zInStream.Size;
                                long zipStreamPosition = 0;
                                int bytesRead;

                                byte[] buffer = new byte[2048];
                                do
                                {
                                    bytesRead = zInStream.Read(buffer, 0, buffer.Length);
                                    zipStreamPosition += bytesRead;

                                    if (bytesRead > 0)
                                    {
                                        // Extraction stops with error 10005 as soon as the bytes
                                        // read exceed the size the entry declares, so the output
                                        // file is never longer than that size.
                                        if (zipStreamPosition > size)
                                        {
                                            throw new BTException((int)ErrorCodes.unableToWriteToStream, string.Empty);
                                        }
                                        try
                                        {
                                            fs.Write(buffer, 0, bytesRead);
                                            fs.Flush();
                                        }
                                        catch (Exception)
                                        {
                                            throw new BTException((int)ErrorCodes.unableToWriteToStream, string.Empty);
                                        }
                                    }
                                } while (bytesRead > 0);
                            }

                            // Stops after the first matching file is written. A directory entry
                            // with the same name sets the flag but does not end the loop.
                            if (onlyFile == true && breakOnlyFile == true)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // BTException passes through; anything else becomes error 10002.
                if (e is BTException)
                    throw;
                else
                    throw new BTException((int)ErrorCodes.unableToExtractFile, string.Empty);
            }
        }

        private static bool IsPathInsideFolder(string folder, string path)
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            string baseFull = Path.GetFullPath(folder);
            // Both paths get a trailing separator so a sibling with a common prefix does not pass,
            // e.g. folder C:\data and path C:\database\x compare as "C:\data\" against
            // "C:\database\x\" and fail. A path equal to the folder itself counts as inside.
            if (!baseFull.EndsWith(separator))
                baseFull += separator;
            string full = Path.GetFullPath(path);
            if (!full.EndsWith(separator))
                full += separator;
            // Ignores case because Windows paths are case-insensitive.
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        #endregion        

        #region [ File System Support ]

        private static void CopyMoveFolder(DirectoryInfo d, string dest, bool deleteSource, bool moveIfEmpty)
        {
            FileInfo[] fis = d.GetFiles();
            // Folders are created only when they hold files (both callers pass moveIfEmpty false),
            // so empty subtrees are not reproduced. CreateDirectory also creates any missing
            // parents.
            if (fis.Length > 0 || moveIfEmpty) Directory.CreateDirectory(dest);

            foreach (FileInfo fi in fis)
            {
                fi.CopyTo(dest + "\\" + fi.Name, true);
                if (deleteSource)
                    fi.Delete();
            }

            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                CopyMoveFolder(di, dest + "\\" + di.Name, deleteSource, moveIfEmpty);
            }

            // Runs after the recursion so children are already moved out; the non-recursive Delete
            // requires the folder to be empty.
            if (deleteSource) d.Delete();
        }

        public static void CopyFolder(string source, string dest)
        {
            try
            {
                CopyMoveFolder(new DirectoryInfo(source), dest, false, false);
            }
            catch (Exception)
            {
                throw new BTException((int)ErrorCodes.unableToCopyFolder);
            }
        }

        public static void MoveFolder(string source, string dest)
        {
            try
            {
                // Directory.Move throws IOException across volumes or when dest exists; the
                // copy-then-delete path handles those. Other exceptions propagate unchanged.
                Directory.Move(source, dest);
            }
            catch (IOException)
            {
                CopyMoveFolder(new DirectoryInfo(source), dest, true, false);
            }
        }

        /// <summary>
        /// Copy a files using a source stream and eventually relative path
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destinationPath"></param>
        public static void Copy(Stream source, string destinationPath)
        {
            Copy(source, new FileStream(destinationPath, FileMode.Create));
        }

        public static void Copy(Stream source, Stream target)
        {
            byte[] buffer = new byte[65536];
            int count;
            // Both streams are disposed here, including the caller's source.
            using (source)
            {
                using (target)
                {
                    while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, count);
                    }
                    target.Flush();
                }
            }
        }

        public static void CreateFolder(string dir)
        {
            try
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch (Exception)
            {
                throw new BTException((int)ErrorCodes.cantCreateDir, string.Empty);
            }
        }

        public static void ClearFolder(string dir, BTUtil.DeleteOptions options)
        {
            try
            {
                if (!Directory.Exists(dir))
                {
                    return;
                }
                // directoryAndFiles removes dir itself; filesOnly leaves subfolders;
                // filesAndSubdirectories leaves dir empty but present. A missing dir is a no-op.
                if (options == BTUtil.DeleteOptions.directoryAndFiles)
                {
                    if (Directory.Exists(dir))
                    {
                        SafeDeleteDirectory(dir);
                    }
                }
                else if (options == BTUtil.DeleteOptions.filesOnly)
                {
                    string[] files = Directory.GetFiles(dir);
                    foreach (string file in files)
                    {
                        SafeDeleteFile(file);
                    }
                }
                else if (options == BTUtil.DeleteOptions.filesAndSubdirectories)
                {
                    // Delete Files
                    string[] files = Directory.GetFiles(dir);
                    foreach (string file in files)
                    {
                        SafeDeleteFile(file);
                    }
                    // Delete directories
                    string[] dirs = Directory.GetDirectories(dir);
                    foreach (string directory in dirs)
                    {
                        SafeDeleteDirectory(directory);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure is reported as error 10001. Locked files skipped by SafeDeleteFile
                // raise nothing.
                throw new BTException((int)ErrorCodes.cantDeleteDir, string.Empty);
            }
        }

        public static void MoveFiles(string sourcePath, string destPath, string filter)
        {
            DirectoryInfo dr = new DirectoryInfo(sourcePath);
            FileInfo[] files = dr.GetFiles(filter);
            foreach (FileInfo file in files)
            {

                System.IO.File.Move(Path.Combine(sourcePath, file.Name), Path.Combine(destPath, file.Name));
            }
        }

        #region [ Copy directory with filtering ]

        /// <summary>
        /// Perform a copy betwen two directories wothout filtering
        /// </summary>
        /// <param name="Src">source directory</param>
        /// <param name="Dst">destination directory</param>
        public static void copyDirectory(String Src, String Dst)
        {
            copyDirectory(Src, Dst, null, null);
        }

        /// <summary>
        /// Perform a copy betwen two directories performing a filtering based on names or extension.
        /// When calling this methods you select to filter a source directory tree whith a directory name or a file extension rule.
        /// You can't pass these rules acting tougher on files.
        /// </summary>
        /// <param name="Src">source directory</param>
        /// <param name="Dst">destination directory</param>
        /// <param name="directoryNamesFilter">directory names to exlude from the copy operation</param>
        /// <param name="fileExtensionsFilter">file extensions to exlude from the copy operation. Do not insert the '.' in the extension string.</param>
        public static void copyDirectory(String Src, String Dst, List<String> directoryNamesFilter, List<string> fileExtensionsFilter)
        {
            // Add ending delimiter to destination dir if not present
            if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
                Dst += Path.DirectorySeparatorChar;

            // Create destination dir if it does not exist
            if (!Directory.Exists(Dst)) Directory.CreateDirectory(Dst);

            String[] fileOrDirList = Directory.GetFileSystemEntries(Src);

            foreach (String element in fileOrDirList)
            {
                // directory
                if (Directory.Exists(element))
                {
                    if (directoryNamesFilter != null)
                    {
                        string directoryName = Path.GetFileName(element);
                        if (directoryNamesFilter.Contains(directoryName))
                            continue;
                    }
                    copyDirectory(element, Dst + Path.GetFileName(element), directoryNamesFilter, fileExtensionsFilter);
                }
                // file
                else
                {
                    string filename = Path.GetFileName(element);
                    string extension = Path.GetExtension(filename).TrimStart('.');
                    if (fileExtensionsFilter != null &&
                        fileExtensionsFilter.Contains(extension))
                        continue;

                    System.IO.File.Copy(element, Dst + filename, true);
                }
            }
        }

        #endregion

        /// <summary>
        /// Remove the setting READ_ONLY for the file
        /// </summary>
        /// <param name="filename"></param>
        public static void RemoveReadOnlyAttribute(string filename)
        {
            File.SetAttributes(filename, FileAttributes.Normal);
        }

        /// <summary>
        /// Avoid having to setting file read-only flag to false
        /// </summary>
        /// <param name="filename"></param>
        public static void SafeDeleteFile(string filename)
        {
            if (File.Exists(filename))
            {
                try
                {
                    File.Delete(filename);
                }
                catch (UnauthorizedAccessException)
                {
                    // File is READ-ONLY. Let's fix it matey !
                    File.SetAttributes(filename, FileAttributes.Normal);
                    File.Delete(filename);                    
                }
                catch (IOException)
                {
                    // Locked file: retried once after 100 ms. A second failure is swallowed, so
                    // the file may still exist when this returns.
                    System.Threading.Thread.Sleep(100);
                    try
                    {
                        File.Delete(filename);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Avoid having to setting directories read-only flag to false
        /// </summary>
        /// <param name="directory"></param>
        public static void SafeDeleteDirectory(string directory)
        {
            if (string.IsNullOrEmpty(directory))
                throw new ArgumentNullException("directory", "Please specify a valid directory!");

            // Refuses a few system roots. The comparison is on the whole string, ignoring case
            // only, so the caller's spelling must match these entries.
            if (
                String.Compare(directory, @"C:\", true) == 0
                ||
                String.Compare(directory, @"C:\Programmi", true) == 0
                ||
                String.Compare(directory, @"C:\Program files", true) == 0
                ||
                String.Compare(directory, @"C:\Windows", true) == 0
                )
                throw new ArgumentException("directory=" + directory, "You are not allowed to kill any system directory.");

            if (!Directory.Exists(directory))
            {
                return;
            }

            try
            {
                Directory.Delete(directory, true);
                
            }
            catch (UnauthorizedAccessException)
            {
                // Clears attributes on the whole tree and retries once; a second failure
                // propagates.
                RemoveAllAttributes(directory);
                Directory.Delete(directory, true);
            }
        }

        private static void RemoveAllAttributes(string directory)
        {
            string[] files = Directory.GetFiles(directory);
            string[] dirs = Directory.GetDirectories(directory);

            foreach (string file in files)
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }
            foreach (string dir in dirs)
            {
                RemoveAllAttributes(dir);
            }
            // Resetting to plain Directory removes read-only and hidden flags from the folder
            // itself.
            File.SetAttributes(directory, FileAttributes.Directory);
        }

        private void RemoveFiles(string directory, string[] filters)
        {
            foreach (string filter in filters)
            {
                // Remove files
                string[] files = Directory.GetFiles(directory, filter.Trim());
                // Folders whose names match a filter are deleted whole; the remaining folders are
                // then searched recursively.
                string[] dirs = Directory.GetDirectories(directory, filter.Trim());
                foreach (string filename in files)
                    SafeDeleteFile(filename);
                foreach (string solConfDir in dirs)
                    SafeDeleteDirectory(solConfDir);
            }

            // Remove dirs files
            string[] remainingDirs = Directory.GetDirectories(directory);
            foreach (string remainingDir in remainingDirs)
                RemoveFiles(remainingDir, filters);
        }

        #endregion [ End File System Support ]

        #region [ Language Support ]
        /// <summary>
        /// Carico un icona ripulendo evitando potenziali memory leek se l'utilizzo e' di tipo temporaneo
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Icon SafeLoadIcon(string callerId, string path)
        {
            Icon retIcon = null;
            string key = string.Format("{0}@{1}", callerId, path);

            if (!guiResources.ContainsKey(key))
            {
                retIcon = new Icon(path);
                // Cached under "callerId@path". Repeated calls with the same caller and path
                // return the same instance, so callers must release it through SafeDisposeImage(s)
                // and not dispose it directly.
                guiResources.Add(key, retIcon);
            }
            else
            {
                retIcon = guiResources[key] as Icon;
            }
            return retIcon;

        }

        /// <summary>
        /// Carico un immagine cercando di limitare potenziali memory leeks se viene utilizzata per scopi temporanei
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Image SafeLoadImage(string callerId, string path)
        {
            Image retImage = null;
            string key = string.Format("{0}@{1}", callerId, path);

            if (!guiResources.ContainsKey(key))
            {
                retImage = LoadImage(path);
                guiResources.Add(key, retImage);
            }
            else
            {
                retImage = guiResources[key] as Image;
            }
            return retImage;
        }

        public static void SafeDisposeImage(string callerId, string path)
        {
            string key = string.Format("{0}@{1}", callerId, path);

            if (guiResources.ContainsKey(key))
            {
                IDisposable image = guiResources[key] as IDisposable;
                image.Dispose();
                guiResources.Remove(key);
            }
            GC.Collect();
        }

        public static void SafeDisposeImages(string callerId)
        {
            List<string> filenamesToRemove = new List<string>();
            // Keys are collected and removed after the loop because a Hashtable cannot be changed
            // while it is enumerated.
            foreach (string key in guiResources.Keys)
            {
                // The caller id is the text before the first '@', so ids that contain '@' never
                // match here.
                string[] couple = key.Split(new char[] {'@'});
                if (couple[0].Equals(callerId))
                {
                    if (guiResources[key] is Image)
                    {
                        (guiResources[key] as Image).Dispose();
                    }
                    else if (guiResources[key] as Icon != null)
                    {
                        (guiResources[key] as Icon).Dispose();
                    }
                    filenamesToRemove.Add(key);
                }
            }

            foreach (string f in filenamesToRemove)
            {
                guiResources.Remove(f);
            }
            GC.Collect();
        }

        /// <summary>
        /// Effettua un caricamento immagine ottimizzato e rilasciando la risorsa
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Image LoadImage(string path)
        {
            // A Bitmap built from a path keeps the file open for as long as the image lives.
            Image image = new Bitmap(path);
            System.Console.WriteLine("[GaldeTix][LoadImage] {0}", path);
            return image;
        }

        /// <summary>
        /// Effettua un caricamento immagine ottimizzato e rilasciando la risorsa
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Image ImgFromFile(string fileName)
        {
            if (!File.Exists(fileName)) return null;
            using (Image source = Image.FromFile(fileName))
            {
                // The image is re-encoded as PNG into memory so the returned image does not
                // depend on the file, which is closed when this method returns; the memory stream
                // stays open with the returned image, which reads from it. Returns null when the
                // file does not exist.
                Stream imageData = new MemoryStream();
                source.Save(imageData, System.Drawing.Imaging.ImageFormat.Png);
                imageData.Position = 0;
                return Image.FromStream(imageData);
            }
        }

        /// <summary>
        /// Converte una Image in byte[]
        /// </summary>
        /// <param name="imageToConvert"></param>
        /// <param name="formatOfImage"></param>
        /// <returns></returns>
        public static byte[] ImageToByteArray(Image imageToConvert, System.Drawing.Imaging.ImageFormat formatOfImage)
        {
            byte[] Ret;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    imageToConvert.Save(ms, formatOfImage);
                    Ret = ms.ToArray();
                }
            }
            catch (Exception) { throw; }
            return Ret;
        }

        /// <summary>
        /// Da un byte[] ad un Image
        /// </summary>
        /// <param name="myByteArray"></param>
        /// <returns></returns>
        public static Image ByteArrayToImg(byte[] myByteArray)
        {
            // The stream stays open with the returned image, which reads from it.
            MemoryStream ms = new MemoryStream(myByteArray, 0, myByteArray.Length);
            ms.Write(myByteArray, 0, myByteArray.Length);
            ms.Position = 0;
            return Image.FromStream(ms, true);
        }
        #endregion [ End language Support ]


        public static void WriteXMLToFile(XmlDocument doc, string outputPath)
        {
            // Goes straight to the Encoding overload with UTF-8, bypassing the enum mapping.
            WriteXMLToFile(doc, outputPath, Encoding.UTF8, true);
        }

        public static void WriteXMLToFile(XmlDocument doc, string outputPath, XMLSupportedEncoding enc)
        {
            WriteXMLToFile(doc, outputPath, enc, true);

        }

        /// <summary>
        /// Write a sequential Xml to a file while providing encoding management
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="outputPath"></param>
        /// <param name="enc"></param>
        public static void WriteXMLToFile(XmlDocument doc, string outputPath, XMLSupportedEncoding enc, bool indent)
        {
            Encoding encoding = Encoding.Default;

            switch (enc)
            {
                case XMLSupportedEncoding.ISO_8859_1_Latin1Encoding:
                    // Latin-1 is selected by code page; the default branch keeps Encoding.Default
                    // for values outside the enum.
                    encoding = Encoding.GetEncoding(28591);
                    break;
                case XMLSupportedEncoding.UTF8:
                    encoding = Encoding.UTF8;
                    break;
                default: break;
            }

            WriteXMLToFile(doc, outputPath, encoding, indent);
        }

        /// <summary>
        /// Write a sequential Xml to a file while providing encoding management
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="outputPath"></param>
        /// <param name="enc"></param>
        private static void WriteXMLToFile(XmlDocument doc, string outputPath, Encoding encoding, bool indent)
        {

            // A null document writes nothing and leaves any existing file untouched.
            if (doc == null) return;



            // Deleted first so XmlWriter never writes over a longer existing file.
            if (File.Exists(outputPath))
            {
                File.Delete(outputPath);
            }

            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            xmlSettings.Encoding = encoding;
            xmlSettings.OmitXmlDeclaration = false;


            using (XmlWriter xw = XmlWriter.Create(outputPath, xmlSettings))
            {
                doc.Save(xw);
            }

            // Strips leading spaces from every line through a sibling ".tmp" file, which is
            // overwritten on each call and left in place. Leading spaces inside multi-line text
            // values are removed as well.
            if (!indent)
            {
                string tmpFile = outputPath + ".tmp";
                FileInfo fi = new FileInfo(tmpFile);

                using (StreamWriter recover = fi.CreateText())
                {
                    using (StreamReader incorrect = File.OpenText(outputPath))
                    {
                        string s = null;
                        while ((s = incorrect.ReadLine()) != null)
                        {
                            // Remove the indentation added by the XmlWriter class
                            string noIndent = s.TrimStart(new char[] { ' ' });

                            recover.WriteLine(noIndent);
                        }
                    }
                }

                SafeDeleteFile(outputPath);
                File.Copy(tmpFile,outputPath,true);
            }

        }


        #region [ Utility ]

        public static string GetStringValueFromXML(string path, string key, string defaultValue)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(path);
                // key is an XPath expression. A missing file, bad XML or bad XPath all yield
                // defaultValue; a node that exists returns its InnerText even when empty.
                if (xd.SelectSingleNode(key) != null)
                {
                    return xd.SelectSingleNode(key).InnerText;
                }
            }
            catch (Exception)
            {
                return defaultValue;
            }
            return defaultValue;
        }

        /// <summary>
        /// Check if the machine has a network attached to it
        /// </summary>
        /// <returns></returns>
        public static bool IsNetworkAvailable()
        {
            IPHostEntry ipHostEntry = null;
            IPAddress[] ipAdressList = null;

            try
            {
                ipHostEntry = Dns.GetHostEntry(Environment.MachineName);
                ipAdressList = ipHostEntry.AddressList;
                // Only the first address is checked: if it is the IPv4 loopback the machine is
                // treated as offline. Any resolution failure also means offline.
                if (ipAdressList[0].ToString() == "127.0.0.1")
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return ipAdressList != null && ipAdressList.Length > 0;
        }

        /// <summary>
        /// Method to do a regExp validation 
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="value"></param>
        /// <param name="regExp"></param>
        /// <returns></returns>
        public static bool DoRegExpValidation(string value, List<String> regExps, out string remainingChars)
        {
            remainingChars = value;
            foreach (string regExp in regExps)
            {
                // Patterns are applied in order, each on the output of the previous one. Example:
                // "ab12" with "[a-z]" then "[0-9]" leaves "" and returns true. An empty value is
                // always valid.
                remainingChars = System.Text.RegularExpressions.Regex.Replace(remainingChars, regExp, string.Empty);
            }
            if (remainingChars.Length > 0) return false;
            else return true;
        }

        /// <summary>
        /// restituisce il valore del parametro arrotondato per eccesso o per difetto in relazione  all' intervallo ammesso (step)
        /// </summary>
        /// <param name="valueNotRounded">valore da arrotondare</param>
        /// <param name="trackbarScale">intervallo ammesso</param>
        /// <returns>valore arrotondato per eccesso o per difetto in relazione  all' intervallo ammesso (step)</returns>
        public static int RoundValue( object valueNotRounded, int trackbarScale) 
        {
            return RoundValue(valueNotRounded, trackbarScale, null);
        }

        /// <summary>
        /// restituisce il valore del parametro arrotondato per eccesso o per difetto in relazione  all' intervallo ammesso (step)
        /// </summary>
        /// <param name="valueNotRounded">valore da arrotondare</param>
        /// <param name="step">intervallo ammesso</param>
        /// <param name="admittedValues">elenco dei valori ammessi, (dati dal costruttore) parametro non utilizzato se  >= 0</param>
        /// <returns>valore arrotondato per eccesso o per difetto in relazione  all' intervallo ammesso (step)</returns>
        public static int RoundValue( object valueNotRounded, int step, int[] admittedValues)
        {              
            // Only int or string input is accepted; any other type fails the cast.
            int iValueNotRounded = ((valueNotRounded is int ) ? (int)valueNotRounded : int.Parse((string)valueNotRounded));
            int ret;
            // Rounds to the nearest multiple of step, with exact halves rounded down: step 10
            // gives 17 -> 20 and 15 -> 10. C# keeps the sign of the remainder, so -17 gives -10. A
            // step of 0 throws DivideByZeroException.
            if (iValueNotRounded % step > step / 2)
            {
                ret = iValueNotRounded + (step - (iValueNotRounded % step));                   
            }
            else
            {
                ret = iValueNotRounded - (iValueNotRounded % step);
            }

            //Arrotonda in base alla struttura della scala definita a priori in _admittedValues
            if (admittedValues != null)
            {
                ret=FindInRange(admittedValues, ret);
            }
            return ret;
        }

        /// <summary>
        /// Trova il valore ammesso più vicino a value in admittedValues e lo restituisce
        /// </summary>
        /// <param name="admittedValues"></param>
        /// <param name="value"></param>
        public static int FindInRange(int[] admittedValues, int value)
        {
            int nearestDiff = int.MaxValue;
            int nearestValue = 0;
            // Each pass compares position i with the next one (the last with itself). With no
            // values the loop does not run and 0 is returned.
            for (int i = 0; i < admittedValues.Length; i++)
            {
                int absDiffChosen = int.MaxValue;
                int absDiffOther = int.MaxValue;
                int otherValue = admittedValues[Math.Min(i + 1, admittedValues.Length - 1)];
                int chosenValue = admittedValues[i];
                absDiffChosen = Math.Abs(value - chosenValue);
                absDiffOther = Math.Abs(value - otherValue);
                // Ties go to the later value. Example {0,10,20,30} with value 12: i=0 picks 10
                // (diff 2), later passes find none nearer, result 10.
                if (absDiffChosen < absDiffOther)
                {
                    if (absDiffChosen < nearestDiff)
                    {
                        nearestDiff = absDiffChosen;
                        nearestValue = chosenValue;
                    }
                }
                else
                {
                    if (absDiffOther < nearestDiff)
                    {
                        nearestDiff = absDiffOther;
                        nearestValue = otherValue;
                    }
                }
            }
            // Holds an admitted value, not an array position.
            return nearestValue;
        }

        public static Assembly ResolveAssembly(object sender, ResolveEventArgs args, List<string> dependentModulesLocation)
        {

            string assemblyToFindName = args.Name;
            // format: System.Windows.Forms, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089
            string cleanName = assemblyToFindName.Split(',')[0];

            // Names starting with "System." return null so the runtime reports those as unresolved
            // instead of loading them from the plug-in folders.
            if (args.Name.StartsWith("System."))
            {
                return null;
            }


            // Searching for native and managed assemblies
            // retrieve assembly version
            Version assemblyVersion = null;
            string[] assemblyInfo = args.Name.Split(',');
            // The second comma part is expected to be "Version=x.y.z.w". Without it
            // assemblyVersion stays null and the first file found is accepted.
            if (assemblyInfo.Length > 1)
            {
                string assemblyVersionTxt = assemblyInfo[1];
                string[] assemblyVersionTxtParts = assemblyVersionTxt.Split('=');
                if (assemblyVersionTxtParts.Length > 1)
                {
                    string verTxt = assemblyVersionTxtParts[1];
                    assemblyVersion = new Version(verTxt);
                }
            }



            bool found = false;
            Assembly a = null;

            foreach (string dependentModuleLocation in dependentModulesLocation)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(dependentModuleLocation))
                {
                    // Registry keys that do not exist under HKLM are skipped; a key that exists
                    // but has no string "Path" value aborts the whole search with error 10010.
                    if (key == null) continue;

                    object registeredPath = key.GetValue("Path");

                    string stringRegisteredPath = registeredPath as string;

                    if (stringRegisteredPath == null)
                        throw new BTException((int)ErrorCodes.componentNotFound, new string[] { assemblyToFindName }, typeof(ErrorCodes));

                    string assemblyRealPath = null;

                    // In each folder the .dll is tried before the .exe.
                    assemblyRealPath = Path.Combine(stringRegisteredPath, cleanName + ".dll");
                    if (File.Exists(assemblyRealPath))
                    {
                        a = Assembly.LoadFile(assemblyRealPath);
                        if(assemblyVersion == null)
                        {
                            // caller does not require a version check
                            found = true;
                            break;
                        }
                        else
                        {
                            if (a.GetName().Version.Major == assemblyVersion.Major &&
                                a.GetName().Version.Minor == assemblyVersion.Minor)
                            {
                                // versions match
                                found = true;
                                break;
                            }
                        }

                    }

                    assemblyRealPath = Path.Combine(stringRegisteredPath, cleanName + ".exe");
                    if (File.Exists(assemblyRealPath))
                    {
                        a = Assembly.LoadFile(assemblyRealPath);
                        if (assemblyVersion == null)
                        {
                            // caller does not require a version check
                            found = true;
                            break;
                        }
                        else
                        {
                            if (a.GetName().Version.Major == assemblyVersion.Major &&
                                a.GetName().Version.Minor == assemblyVersion.Minor)
                            {
                                // versions match
                                found = true;
                                break;
                            }
                        }
                    }
                }
            }
            
            // Returning null lets the runtime raise its usual load failure.
            if (!found)
                return null;

            return a;
        }

        public static byte[] ReadFully(Stream stream, int initialLength)
        {
            // If we've been passed an unhelpful initial length, just
            // use 32K.
            if (initialLength < 1)
            {
                // A length below 1 would give an empty buffer and Read would return 0 at once,
                // ending the loop.
                initialLength = 32768;
            }

            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    // A full buffer is ambiguous, so one byte is probed before growing. Example
                    // with initialLength 4 and 10 bytes: 4 read, probe grows to 8 holding 5, fill
                    // to 8, probe grows to 16 holding 9, read 1 more, result trimmed to 10.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        // When the stream length equals the buffer size exactly, the buffer itself
                        // is returned without a copy.
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }
            // Buffer is now too big. Shrink it.
            byte[] ret = new byte[read];
            Array.Copy(buffer, ret, read);
            return ret;

        }

        /// <summary>
        /// Compare two byte arrays (used to compare Thumbail certificate with registered thumbprint)
        /// </summary>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public static bool CompareByteArrays(byte[] data1, byte[] data2)
        {
            // Two nulls count as equal; one null never does.
            if (data1 == null && data2 == null)
                return true;

            if (data1 == null || data2 == null)
                return false;

            if (data1.Length != data2.Length)
                return false;

            for (int i=0; i < data1.Length; i++)
            {
                if (data1[i] != data2[i])
                    return false;
            }

            return true;

        }
        #endregion

        #region non classificato
        public static Array ReDimPreserve(Array input, int size)
        {
            // Builds a new array of the same element type. Growing pads with default values (null
            // for strings); shrinking drops the tail, e.g. {"1","2"} to size 3 gives
            // {"1","2",null}.
            Array retArray = (Array)Activator.CreateInstance(input.GetType(), new object[] { size });
            Array.Copy(input, retArray, Math.Min(input.Length, retArray.Length));
            return retArray;
        }
        #endregion

        /// <summary>
        /// Checks if a buffer contains a strings passed
        /// </summary>
        /// <param name="buffer">buffer to be checked</param>
        /// <param name="tokens">array of tokens to be looked for</param>
        /// <returns>true if the strings are contained, false otherwise</returns>
        public static bool BufferContainsStrings(string buffer, string[] tokens)
        {
            int index = 0;
            return BufferContainsStrings(0, buffer, tokens, out index);
        }

        /// <summary>
        /// Checks if a buffer contains a strings passed
        /// </summary>
        /// <param name="buffer">buffer to be checked</param>
        /// <param name="tokens">array of tokens to be looked for</param>
        /// <param name="firstTokenIndex">The position in the buffer of the first token</param>
        /// <returns>true if the strings are contained, false otherwise</returns>
        public static bool BufferContainsStrings(int startIndex, string buffer, string[] tokens, out int firstTokenIndex)
        {
            bool debug = false;
            firstTokenIndex = -1;

            // A null or empty token list means "not contained".
            if (tokens == null || tokens.Length == 0) return false;

            int offset = 0;

            try
            {
                for (int i = 0; i < tokens.Length; i++)
                {
                    if (debug) System.Console.WriteLine("[BufferContainsStrings] buffer = " + buffer.Replace("\r", "LF"));
                    // startIndex applies only to the first token; after a match offset is at least
                    // 1, so later tokens are searched from one character past the previous match.
                    // Tokens must appear in order and may overlap. Example: buffer "abcabc",
                    // tokens {"b","a"} finds "b" at 1 and "a" at 3, returning true with
                    // firstTokenIndex 1.
                    int pos = buffer.IndexOf(tokens[i], offset + (offset == 0 ? startIndex : 0));
                    if (pos > -1)
                    {
                        if (i == 0)
                        {
                            firstTokenIndex = pos;
                        }
                        offset = pos + 1;
                        if (debug) System.Console.WriteLine("[BufferContainsStrings] found '{0}' at offset {1}", tokens[i].Replace("\r", "LF"), offset);
                    }
                    else
                    {
                        if (debug) System.Console.WriteLine("[BufferContainsStrings] cannot find: " + tokens[i].Replace("\r", "LF"));
                        return false;
                    }
                }

                if (debug) System.Console.WriteLine("[BufferContainsStrings] all ACK strings found!");

            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        public static string ShortToFullLangCode(string shortCode)
        {
            switch (shortCode)
            {
                case "it":
                    return "it-IT";

                case "en":
                    return "en-GB";

                case "fr":
                    return "fr-FR";

                case "nl":
                    return "nl-NL";

                case "de":
                    return "de-DE";

                case "es":
                    return "es-ES";

                case "zh_CN":
                    return "zh-CN";

                case "zh_TW":
                    return "zh-TW";

                case "ar":
                    return "ar";

                case "pt":
                    return "pt-PT";

                default:
                    // Unknown codes and null fall back to en-GB. The Chinese variants expect an
                    // underscore in the input.
                    return "en-GB";
            }

        }

        /// <summary>
        /// Retrieve user that started the process with the PID and its running domain
        /// </summary>
        /// <param name="p"></param>
        /// <param name="User"></param>
        /// <param name="Domain"></param>
        /// <returns></returns>
        public static string GetProcessInfoByPID(int PID, out string User, out string Domain)
        {
            User = String.Empty;
            Domain = String.Empty;
            string processOwnerSid = String.Empty;
            string processName = string.Empty;
            try
            {
                System.Management.ObjectQuery query = new System.Management.ObjectQuery(
                    "Select * from Win32_Process Where ProcessID = '" + PID + "'");
                System.Management.ManagementObjectSearcher searcher =
                           new System.Management.ManagementObjectSearcher(query);
                // No matching process or any WMI error yields an empty SID and empty User and
                // Domain.
                if (searcher.Get().Count == 0) return processOwnerSid;
                // If it proceeds a process with that PID was found
                foreach (System.Management.ManagementObject process in searcher.Get())
                {
                    string[] owner = new string[2];
                    // WMI GetOwner fills the argument array in place: index 0 is the user and
                    // index 1 the domain.
                    process.InvokeMethod("GetOwner", owner);
                    processName = (string)process["Name"];
                    User = owner[0];
                    if (User == null) User = String.Empty;
                    Domain = owner[1];
                    if (Domain == null) Domain = String.Empty;

                    string[] idRet = new string[1];
                    process.InvokeMethod("GetOwnerSid", idRet);
                    processOwnerSid = idRet[0];

                    return processOwnerSid;
                }
            }
            catch
            {
                return processOwnerSid;
            }

            return processOwnerSid;
        }

        public static CheckResult CompareVersions(string op1, string op2, PrecisionRequired precision)
        {
            string[] s1 = op1.Split('.'), s2 = op2.Split('.');
            if (s1.Length < 3)
            {
                s1 = (string[])BTUtil.ReDimPreserve(s1, 3);
                // Missing parts are padded with "0", e.g. "2.1" becomes {"2","1","0"}.
                // ReDimPreserve leaves the new slots null, so the loop must run from the original
                // part count.
                for (int i = op1.Split('.').Length; i < 3; i++)
                    s1[i] = "0";
            }
            if (s2.Length < 3)
            {
                s2 = (string[])BTUtil.ReDimPreserve(s2, 3);
                for (int i = op2.Split('.').Length; i < 3; i++)
                    s2[i] = "0";
            }



            switch (precision)
            {

                // Only the major number counts, so "2.9" equals "2.0.1".
                case PrecisionRequired.v:
                    if (int.Parse(s1[0]) == int.Parse(s2[0]))
                    {
                        return CheckResult.eq;
                    }
                    if (int.Parse(s1[0]) > int.Parse(s2[0]))
                    {
                        return CheckResult.gt;
                    }
                    if (int.Parse(s1[0]) < int.Parse(s2[0]))
                    {
                        return CheckResult.lt;
                    }
                    break;


                // Compares all parts but the last, which is 2 of 3 after padding. A "*" on either
                // side skips that part, so "1.*.3" equals "1.5.3".
                case PrecisionRequired.vr:
                    for (int i = 0; i < s1.Length - 1 && i < s2.Length; i++)
                    {
                        if (s1[i].ToUpper() != "*" && s2[i].ToUpper() != "*")
                        {
                            if (int.Parse(s1[i]) > int.Parse(s2[i]))
                            {
                                return CheckResult.gt;
                            }
                            if (int.Parse(s1[i]) < int.Parse(s2[i]))
                            {
                                return CheckResult.lt;
                            }
                        }
                    }
                    return CheckResult.eq;

                // Covers vrb: every part that both versions have is compared.
                default:
                    for (int i = 0; i < s1.Length && i < s2.Length; i++)
                    {
                        if (s1[i].ToUpper() != "*" && s2[i].ToUpper() != "*")
                        {
                            if (int.Parse(s1[i]) > int.Parse(s2[i]))
                            {
                                return CheckResult.gt;
                            }
                            if (int.Parse(s1[i]) < int.Parse(s2[i]))
                            {
                                return CheckResult.lt;
                            }
                        }
                    }
                    return CheckResult.eq;
            }
            // The v case returns in every branch, so this point is not reached for numeric majors.
            return CheckResult.undefined;
        }

        private Color GetColorFromString(string _color)
        {
            Color c = Color.White;
            string[] _temp = _color.Split(';');
            // Accepts "r;g;b" or "a;r;g;b", each 0-255; alpha comes first, so "128;255;0;0" is
            // half-transparent red.
            if (_temp.Length != 3 && _temp.Length != 4)
            {
                throw new BTException("Error: unable to load color"); 
            }
            int _a, _r, _g, _b;
            for (int x = 0; x < _temp.Length; x++)
            {
                try
                {
                    int val = int.Parse(_temp[x]);
                    if (val < 0 || val > 255)
                    { throw new BTException("Error: unable to load color"); }
                }
                catch (Exception)
                {
                    throw new BTException("Error: unable to load color"); 
                }
            }
            // Every part has already been checked, so the TryParse calls below always succeed.
            switch (_temp.Length)
            {
                case 3:
                    if (int.TryParse(_temp[0], out _r) &&
                                    int.TryParse(_temp[1], out _g) &&
                                    int.TryParse(_temp[2], out _b))
                    {
                        c = Color.FromArgb(_r, _g, _b);
                    }
                    break;
                case 4:
                    if (int.TryParse(_temp[0], out _a) &&
                                    int.TryParse(_temp[1], out _r) &&
                                    int.TryParse(_temp[2], out _g) &&
                                    int.TryParse(_temp[3], out _b))
                    {
                        c = Color.FromArgb(_a, _r, _g, _b);
                    }
                    break;
            }
            return c;
        }

    }
}
