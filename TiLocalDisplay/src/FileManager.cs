/*
 * Unpacks a password-protected service pack into the temporary service-pack folder, then the first
 * inner .zip found there with a second password, and reads the extracted info file to check the
 * firmware version and record firmware and hardware details. Results go into static state shared
 * with other code: ProtocolUtility.FrwVersionSP, ProtocolUtility.Firmware_Filename_BootLoader and
 * Story.PicStory. Progress is reported to the BackgroundWorker at 40, 60 and 100. Failures reach
 * the caller as BTException with localized messages.
 */
using System;
using System.IO;
using calravia.TiLocalDisplay.Protocol;
using calravia.TiLocalDisplay.Generic;
using System.ComponentModel;
using ICSharpCode.SharpZipLib.Zip;
using calravia.common.Exceptions;
using calravia.common.utils;
using calravia.TiLocalDisplay.Managers;
using calravia.common;


namespace calravia.TiLocalDisplay
{
    class FileManager
    {
        /// <summary>
        /// Apre il service pack, ne estrae il contenuto e legge le informazioni
        /// sulla versione firmware e hardware.
        /// </summary>
        /// <param name="file">Il file del service pack.</param>
        public static void OpenFirmware(string file, BackgroundWorker worker, DoWorkEventArgs eventArgs)
        {
            // Every extraction failure is turned below into one of two localized BTException
            // messages, chosen only by whether the exception message is exactly "Invalid
            // password".
            try
            {
                //Cancello eventuali residui..
                AppFolderManager.ClearFolder(FolderTypes.ServicePackTempFolder, BTUtil.DeleteOptions.directoryAndFiles);

                // The temp folder was cleared just above, so the search below cannot pick up a
                // .zip left over from an earlier pack.
                BTUtil.UnzipAll(file, ConfiguratorAttributes.ZipFrwPassword, AppFolderManager.GetFolder(FolderTypes.ServicePackTempFolder));
                string innerZipFile = string.Empty;
                // Only the folder's top level is scanned, and the first path that contains ".zip"
                // anywhere in its name is taken, because this is a substring test and not an
                // extension test.
                foreach (string zipFile in Directory.GetFiles(AppFolderManager.GetFolder(FolderTypes.ServicePackTempFolder)))
                {
                    if(zipFile.Contains(".zip"))
                    {
                        innerZipFile = zipFile;
                        break;
                    }
                }
                if (innerZipFile == string.Empty)
                {
                    // This exception has no message, so the catch below reports it as
                    // "corruptedFile".
                    throw new Exception();
                }
                // The inner archive is extracted with a different password into the same folder as
                // the outer one.
                BTUtil.UnzipAll(innerZipFile, ConfiguratorAttributes.ConfPwd, AppFolderManager.GetFolder(FolderTypes.ServicePackTempFolder), false);
            }
            catch (Exception ex)
            {
                
                LogManager.LogException(ex, "[FileManager][OpenFirmware]");
                //Verifico il caso di password errata.
                if ((ex.Message != null) && (ex.Message== "Invalid password"))
                {
                    // A wrong password on either archive is reported as an invalid file format
                    // rather than as a corrupted file.
                    throw new BTException(GenericUtility.RM.GetString("unvalidFileFormat"));
                }
                else
                {
                    throw new BTException(GenericUtility.RM.GetString("corruptedFile"));
                }
                
            }

            worker.ReportProgress(40);

            

            //Ora devo cercare se č presente il file con le info sul Sevice Pack.                   
            if (!File.Exists(AppFolderManager.GetFolder(FolderTypes.ServicePackTempFolder) + "\\" + ProtocolUtility.InfoFirmwareFilename)) 
            {
                // The info file must sit at the root of the temp folder after both extractions.
                throw new BTException((int)TiLocalErrorCodes.MissingServicePackFile, GenericUtility.RM.GetString("missingFrwFile"));
            }

            //Il file c'č, lo apro.
            StreamReader srFirmware = null;
            try
            {
                srFirmware = new StreamReader(AppFolderManager.GetFolder(FolderTypes.ServicePackTempFolder) + "\\" + ProtocolUtility.InfoFirmwareFilename);
                
                worker.ReportProgress(60);
                
                

                //Carico tutta le info..
                string strLine;
                string hwVersion = "";
                // The whole file is read, so if a tag appears more than once, the later line
                // overwrites the values set by the earlier one.
                do
                {
                    strLine = srFirmware.ReadLine();
                    if (strLine != null)
                    {
                        if (strLine.Contains("[FW_VER]"))
                        {
                            //Versione del Service Pack..
                            string version = strLine.Substring(9);
                            LogManager.Log("[FileManager][OpenFirmware] versione da parsare: " + version);
                            // The version needs at least six characters; for example,
                            // "[FW_VER]=010203" leaves "010203" after the nine-character skip and
                            // becomes "01.02.03". A shorter value throws, and the catch below maps
                            // that to "servicePackError".
                            ProtocolUtility.FrwVersionSP = version.Substring(0, 2) + "." + version.Substring(2, 2) + "." + version.Substring(4, 2);
                            if (ProtocolUtility.FrwVersionSP == string.Empty)
                            {
                                throw new BTException(GenericUtility.RM.GetString("unvalidFileFormat"));
                            }

                            ProtocolUtility.CheckResult checkResult = 
                                ProtocolUtility.CompareVersions(ProtocolUtility.FrwVersionSP, ConfiguratorAttributes.ManagedFwVers,
                                ProtocolUtility.PrecisionRequired.v);

                            // Only the managed major version "1" is accepted; a lower or a higher
                            // one is rejected.
                            switch (checkResult)
                            {
                                case ProtocolUtility.CheckResult.lt:
                                    throw new BTException(GenericUtility.RM.GetString("servicePackVerError"));
                                case ProtocolUtility.CheckResult.gt:
                                    throw new BTException(GenericUtility.RM.GetString("servicePackVerError"));
                                case ProtocolUtility.CheckResult.eq:
                                    break;
                            }

                            // The raw six-character string is used here, not the dotted form, so
                            // "010203" gives "HS4685_fw_010203.hex".
                            ProtocolUtility.Firmware_Filename_BootLoader = "HS4685_fw_" + version + ".hex";

                            // This only logs; the version check above has already run either way.
                            if (ProtocolUtility.NoCheckMode)
                            {
                                LogManager.Log("*** NOCHECK param enabled! ***");
                            }
                        }
                        if(strLine.Contains("[HW_VER]"))
                        {
                            hwVersion = strLine.Substring(9);
                            LogManager.Log("[FileManager][OpenFirmware] versione HW: " + hwVersion);
                            // Takes the second character of the hardware version, so "[HW_VER]=A3"
                            // gives "A3" and then "3"; a one-character value throws.
                            Story.PicStory = hwVersion.Substring(1, 1);
                        }
                    }
                }
                while (strLine != null);

                // Only a missing hardware line is rejected here; without a [FW_VER] line, the
                // firmware fields keep whatever values they held before.
                if (hwVersion == string.Empty)
                {
                    throw new BTException(GenericUtility.RM.GetString("unvalidFileFormat"));
                }
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[FileManager][OpenFirmware]");
                // The exact type is compared, so a BTException is rethrown with its original
                // stack, while subclasses and all other errors become "servicePackError".
                if (ex.GetType() == typeof(BTException))
                {
                    throw;
                }
                throw new BTException(GenericUtility.RM.GetString("servicePackError"));
            }
            finally
            {
                // The reader is closed whether parsing succeeds or throws.
                if (srFirmware != null)
                {
                    srFirmware.Close();
                }
            }

            // This is reached only when extraction, the version check and both tags all succeed.
            worker.ReportProgress(100);
        }
    }
        
}
