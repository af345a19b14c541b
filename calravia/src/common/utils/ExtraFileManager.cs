/*
 * Reads and builds extra archives. An extra archive is a password-protected zip holding one
 * directory with a numeric name that contains the payload and an extra.xml descriptor. Reading
 * unpacks into tmpFolder\tmpExtra, picks the first numeric subdirectory, maps its extra.xml onto
 * an ExtraXmlInfo and always deletes the temp folder. Building copies the input into
 * workingFolder\<Dir>, sums its size with DirSize, writes extra.xml from
 * ExtraXmlInfo.ExtraXmlInfoTpl and zips the working folder into the output folder. The numFile
 * counter and the log field are static, shared by all callers, and reset at the start of each
 * build.
 */
using System.Xml;
using System.IO;
using Logger = calravia.common.Logging.Logger;
using Exceptions = calravia.common.Exceptions;

namespace calravia.common.utils
{
    public class ExtraFileManager
    {
        #region P R I V A T E
        static private long numFile = 0;
        private static Logger log = null;
        #endregion
        #region S T A T I C
        

        #region EXTA XML INFO SERIALIZING/DESERIALIZING

        /// <summary>
        /// Expects a node with an extra child element, such as the descriptor document itself. A
        /// missing element makes SelectSingleNode return null, and reading InnerText then throws.
        /// Dir is taken from the XML here, and DimSum is left null.
        /// </summary>
        public static ExtraXmlInfo GetExtraXmlInfo(XmlNode xmlExtraDesc)
        {
            return new ExtraXmlInfo()
                       {
                           Id = xmlExtraDesc.SelectSingleNode("extra/id").InnerText,
                           Dir = xmlExtraDesc.SelectSingleNode("extra/dir").InnerText,
                           Name = xmlExtraDesc.SelectSingleNode("extra/name").InnerText,
                           Type = xmlExtraDesc.SelectSingleNode("extra/type").InnerText,
                           Ver = xmlExtraDesc.SelectSingleNode("extra/ver").InnerText,
                           SwName = xmlExtraDesc.SelectSingleNode("extra/sw/name").InnerText,
                           SwVer = xmlExtraDesc.SelectSingleNode("extra/sw/ver").InnerText
                       };
        }
        
        /// <summary>
        /// Dir is taken from the numeric directory name, not from the &lt;dir&gt; element. Failures
        /// surface as BTException with one of the extraStructNotValid codes or
        /// internalErrorDuringExtrafileAnalysis.
        /// </summary>
        public static ExtraXmlInfo GetExtraXmlInfo(string tmpFolder, string pwd, string extraFileNameFullPath)
        {
            ExtraXmlInfo ret = null;
            string extraUnzippedFolderFullPath = null;
            int dirNr = -1;
            
            try
            {
                // CreateDirectory returns the existing folder when it is already present, so
                // leftovers from an earlier run are not cleared first.
                DirectoryInfo tmpExtraDi = Directory.CreateDirectory(Path.Combine(tmpFolder,"tmpExtra"));
                extraUnzippedFolderFullPath = tmpExtraDi.FullName;

                BTUtil.UnzipSingleFile(extraFileNameFullPath, pwd, extraUnzippedFolderFullPath, "extra.xml", true, true);

                bool isExtraDir = false;
                dirNr = -1;
                // The first subdirectory whose name parses as an int is used, and any others are
                // ignored. A folder named "7", for example, gives dirNr 7.
                foreach (string folder in Directory.GetDirectories(extraUnzippedFolderFullPath))
                {
                    dirNr = -1;
                    if (int.TryParse(Path.GetFileName(folder), out dirNr))
                    {
                        isExtraDir = true;
                        break;
                    }
                }

                if (!isExtraDir)
                {
                    throw new Exceptions.BTException((int)ErrorCodes.extraStructNotValid_NoDir, "");
                }
                // The descriptor must sit directly inside the numeric directory, as
                // \<dir>\extra.xml under the temp folder.
                string extraXmlFileName = Path.Combine(Path.Combine(extraUnzippedFolderFullPath, dirNr.ToString()), "extra.xml");
                if (!File.Exists(extraXmlFileName))
                {
                    throw new Exceptions.BTException((int)ErrorCodes.extraStructNotValid_NoDescriptor, "");
                }
                XmlDocument xmlExtraDesc = new XmlDocument();
                // A null resolver stops the XML loader from fetching external DTDs or entities. A
                // descriptor that is not well-formed throws here, outside the inner try, so it is
                // reported as internalErrorDuringExtrafileAnalysis.
                xmlExtraDesc.XmlResolver = null;
                xmlExtraDesc.Load(extraXmlFileName);
                // A missing required element makes the InnerText access throw. All such failures
                // are mapped to extraStructNotValid_DescriptorNotValid.
                try
                {
                    ret = new ExtraXmlInfo();
                    ret.Id = xmlExtraDesc.SelectSingleNode("extra/id").InnerText;
                    ret.Dir = dirNr.ToString();
                    // The dimsum element is optional. When it is absent, DimSum gets a marker text
                    // instead of null.
                    if (xmlExtraDesc.SelectSingleNode("extra/dimsum") != null)
                    {
                        ret.DimSum = xmlExtraDesc.SelectSingleNode("extra/dimsum").InnerText;
                    }
                    else
                    {
                        ret.DimSum = "ERROR - NOT FOUND";
                    }
                    ret.Name = xmlExtraDesc.SelectSingleNode("extra/name").InnerText;
                    ret.Type = xmlExtraDesc.SelectSingleNode("extra/type").InnerText;
                    ret.Ver = xmlExtraDesc.SelectSingleNode("extra/ver").InnerText;
                    ret.SwName = xmlExtraDesc.SelectSingleNode("extra/sw/name").InnerText;
                    ret.SwVer = xmlExtraDesc.SelectSingleNode("extra/sw/ver").InnerText;
                }
                catch (System.Exception ex1)
                {
                    throw new Exceptions.BTException((int)ErrorCodes.extraStructNotValid_DescriptorNotValid, "");
                }
            }
            catch (System.Exception ex)
            {
                // A BTException keeps its specific code. Any other failure, such as unzip or IO
                // errors, becomes the generic internal error code.
                if (ex is Exceptions.BTException) throw;
                throw new Exceptions.BTException((int)ErrorCodes.internalErrorDuringExtrafileAnalysis, "");
            }
            finally
            {
                // Cleanup runs on success and on failure. Its own errors are swallowed so they do
                // not replace the result or the original exception.
                try
                {
                    BTUtil.SafeDeleteDirectory(Path.Combine(tmpFolder, "tmpExtra"));
                }
                catch (System.Exception ex1)
                {
                }
            }
            return ret;
        }
        #endregion

        #region B U I L D
        
        /// <summary>
        /// The public entry point that chooses the naming mode. It builds without a logger.
        /// </summary>
        public static string BuildExtraFile(string inputFolder, string outputFolder, string workingFolder, string pwd, ExtraXmlInfo extraInfo, bool isNewMode)
        {
            return BuildExtraFile(inputFolder, outputFolder, workingFolder, pwd, extraInfo, null, isNewMode);
        }
        private static string BuildExtraFile(string inputFolder, string outputFolder, string workingFolder, string pwd, ExtraXmlInfo extraInfo, Logger logger)
        {
            return BuildExtraFile(inputFolder, outputFolder, workingFolder, pwd, extraInfo, logger, false);
        }
        /// <summary>
        /// Builds without a logger and uses the Type-and-version file name.
        /// </summary>
        public static string BuildExtraFile(string inputFolder, string outputFolder, string workingFolder, string pwd, ExtraXmlInfo extraInfo)
        {
            return BuildExtraFile(inputFolder, outputFolder, workingFolder, pwd, extraInfo, null);
        }

        /// <summary>
        /// Any files already in workingFolder are deleted first. The archive is built from the
        /// whole folder, so the caller must reserve it for this build.
        /// </summary>
        private static string BuildExtraFile(string inputFolder, string outputFolder, string workingFolder, string pwd, ExtraXmlInfo extraInfo, Logger logger, bool isNewMode)
        {
            try
            {
                BTUtil.SafeDeleteDirectory(workingFolder);
                var extraDi = Directory.CreateDirectory(Path.Combine(workingFolder, extraInfo.Dir));
                string extraFolderFullPath = extraDi.FullName;
                BTUtil.CopyFolder(inputFolder, extraFolderFullPath);
                // These must be reset before DirSize runs, because DirSize increments numFile and
                // writes to log.
                ExtraFileManager.numFile = 0;
                ExtraFileManager.log = logger;
                
                // The size is measured before extra.xml is written. DirSize also skips any file
                // named extra.xml, so the descriptor never counts toward its own dimsum.
                long dimSum = ExtraFileManager.DirSize(extraDi);
                // The placeholder order is fixed by the template: dimSum goes into {4}, between
                // Type and Ver. Values are inserted without XML escaping, so a value containing <
                // or & makes LoadXml below throw.
                string xmlExtra = string.Format(ExtraXmlInfo.ExtraXmlInfoTpl, extraInfo.Id, extraInfo.Dir,
                                                extraInfo.Name, extraInfo.Type, dimSum, extraInfo.Ver, extraInfo.SwName, extraInfo.SwVer);
               

                XmlDocument xmlExtraDesc = new XmlDocument();
                xmlExtraDesc.LoadXml(xmlExtra);
                BTUtil.WriteXMLToFile(xmlExtraDesc, Path.Combine(extraFolderFullPath, "extra.xml"), BTUtil.XMLSupportedEncoding.UTF8);

                string extraFileName = ExtraFileManager.GetFileName(extraInfo, isNewMode);
                string extraAbsolutPathFileName = Path.Combine(outputFolder, extraFileName);
                // The working folder is zipped with its <Dir> subfolder, which gives the layout
                // that GetExtraXmlInfo looks for when reading.
                BTUtil.Zip(extraAbsolutPathFileName, pwd, workingFolder, "*.*");

                return extraAbsolutPathFileName;
            }
            catch (System.Exception ex)
            {
                if (ex is Exceptions.BTException) throw;
                throw new Exceptions.BTException((int)ErrorCodes.internalErrorDuringExtrafileAnalysis, "");
            }
            finally
            {
                try
                {
                    // Only workingFolder\<Dir> is removed. The working folder itself stays in
                    // place.
                    BTUtil.SafeDeleteDirectory(Path.Combine(workingFolder, extraInfo.Dir));
                }
                catch (System.Exception ex)
                {
                }
            }
        }

        
        
        #endregion

        /// <summary>
        /// Sums file lengths recursively and adds a flat 4096 bytes for each subdirectory. Files
        /// named Thumbs.db or extra.xml are skipped whatever their case, and files with the exact
        /// extension .scc are skipped too. For files of 100 and 200 bytes plus one subfolder
        /// holding a 50-byte file, the total is 100 + 200 + 4096 + 50 = 4446. Each counted file
        /// increments numFile and is logged when a logger is set.
        /// </summary>
        private static long DirSize(DirectoryInfo d)
        {
            long size = 0;
            // Add file sizes.
            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                // skip Thumbs.db system file
                if (Path.GetFileName(fi.FullName).ToUpper() == "THUMBS.DB")
                    continue;
                if (Path.GetExtension(fi.FullName) == ".scc")
                    continue;
                if (Path.GetFileName(fi.FullName).ToUpper() == "EXTRA.XML")
                    continue;
                ExtraFileManager.numFile++;
                size += fi.Length;
                if (log != null)
                {
                    log.Log("Added '{0}', size={1}", fi.FullName, fi.Length);
                    log.Log("current total size = {0}", size);
                }
            }
            // Add subdirectory sizes.
            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                size += 4096;
                size += DirSize(di);
            }
            
            return size;   
        }

        public static string GetFileName(ExtraXmlInfo info)
        {
            return GetFileName(info, false);
        }
        /// <summary>
        /// New mode gives Id plus ".xtz". Otherwise the name is Type followed by Ver with its dots
        /// removed, so Type "ab" and Ver "1.2.3" give "ab123.xtz". A null Ver throws in that
        /// branch.
        /// </summary>
        public static string GetFileName(ExtraXmlInfo info, bool isNewMode)
        {
            string ret;
            if (isNewMode)
            {
                ret = string.Format("{0}.xtz", info.Id);
            }
            else
            {
                ret = string.Format("{0}{1}.xtz", info.Type, info.Ver.Replace(".", ""));
            }
            
            return ret;
        }

        #endregion
        


    }
}
