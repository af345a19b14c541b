/*
 * Runs a serial configuration session with a device. It finds a COM port, authenticates the
 * device, reads its configuration into the project XML, writes the project back, and rewrites the
 * PIC program and a style-specific EEPROM image. DwnConfiguration, UplConfiguration and
 * UpdFirmware each run on a BackgroundWorker, start with DoAuthentication (the PR command), follow
 * a fixed sequence of QueryDevice exchanges and usually end with Bye. QueryDevice builds a frame
 * with ProtocolParser, writes it, reads one reply, checks that the reply is an ACK or echoes the
 * request, and keeps the parsed reply in the shared static parser. Static settings such as
 * NoCheckMode, FrwVersionSP and DoDownloadImages must be set before an operation starts. Device
 * values pass between steps through Story. Failures reach callers as BTException; other exceptions
 * are wrapped.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using calravia.TiLocalDisplay.Generic;
using calravia.common.Exceptions;
using calravia.common.utils;
using PICBootManager;
using calravia.TiLocalDisplay.Managers;

namespace calravia.TiLocalDisplay.Protocol
{
    #region ProtocolUtility
    /// <summary>
    /// Has only static members and nested result types. Each operation method takes the
    /// CommunicationManager, BackgroundWorker and DoWorkEventArgs of the running job and passes the
    /// same three down to every exchange, so progress reports and reads belong to that worker.
    /// </summary>
    class ProtocolUtility
    {

        #region Classes, enums...
        /// <summary>
        /// Passed to DoAuthentication to pick the firmware-version rule applied before the ACK.
        /// Upload refuses only a newer major version. Download requires the same major version.
        /// UpdateFrw refuses a newer major version and then checks for a downgrade against
        /// FrwVersionSP.
        /// </summary>
        public enum Operations
        {
            Download,
            Upload,
            UpdateFrw
        };

        /// <summary>
        /// Immutable snapshot of the PR reply, built by DoAuthentication only after every field has
        /// been extracted. Callers read it to choose the next steps: CfgStatus picks the download
        /// path, ObjectID can block an upload, HwRelease is checked before a firmware update, and
        /// SkinVersion and SkinType pick the style.
        /// </summary>
        public class AuthenticationResult
        {
            private readonly string _objectID;
            private readonly string _brandID;
            /// <summary>
            /// Dotted text built from the first three characters of the reply's third field, e.g. a
            /// field "213" is held as "2.1.3".
            /// </summary>
            private readonly string _fwVersion;
            private readonly string _hwRelease;
            /// <summary>
            /// A single character: the first character of the reply's fifth field. It may be "/"
            /// when the device reports no version; UpdFirmware and Story.SkinStory treat "/" as 0.
            /// </summary>
            private readonly string _skinVersion;
            /// <summary>
            /// The second character of the reply's fifth field, unless NoCheckMode replaced it with
            /// DefaultSkin or LexusSkin according to the configured brand.
            /// </summary>
            private readonly string _skinType;
            /// <summary>
            /// DwnConfiguration parses it with int.Parse. "0" switches the download to the
            /// skin-only choice; any other number sends the full configuration.
            /// </summary>
            private readonly string _cfgStatus;
            

            /// <summary>
            /// Stores the values exactly as given. Nothing is parsed or checked here, so a
            /// non-numeric CfgStatus or SkinVersion only fails later, in the int.Parse of the
            /// method that reads it.
            /// </summary>
            public AuthenticationResult(string objectID, string brandID, string fwVersion, string hwRelease, string skinVersion, string skinType, string cfgStatus)
            {
                _objectID = objectID;
                _brandID = brandID;
                _fwVersion = fwVersion;
                _hwRelease = hwRelease;
                _skinVersion = skinVersion;
                _skinType = skinType;
                _cfgStatus = cfgStatus;
            }

            public string ObjectID
            {
                get { return _objectID; }
            }
            public string BrandID
            {
                get { return _brandID; }
            }
            public string FwVersion
            {
                get { return _fwVersion; }
            }
            public string HwRelease
            {
                get { return _hwRelease; }
            }
            public string SkinVersion
            {
                get { return _skinVersion; }
            }
            public string SkinType
            {
                get { return _skinType; }
            }
            public string CfgStatus
            {
                get { return _cfgStatus; }
            }
            
        }

        /// <summary>
        /// Values from the UPM reply, kept as text. UplConfiguration parses Function into a
        /// Functions value, and SetXMLAfterUpload parses Language and Brightness and writes all
        /// five values into the project XML.
        /// </summary>
        public class PhysicalParametersResult
        {
            private readonly string _language;
            /// <summary>
            /// Function code as text: "1" Scenari, "2" DiffusioneSonora, "3" TermoregolazioneMODa,
            /// "4" TermoregolazioneMODb. These are the same codes DownloadPhysicalParameters sends.
            /// </summary>
            private readonly string _function;
            private readonly string _brightness;
            private readonly string _clock;
            /// <summary>
            /// VerifyPhysicalParameters always fills this with "0" instead of a value from the
            /// reply, so an upload always writes "0" as the XML screensaver.
            /// </summary>
            private readonly string _screensaver;

            public PhysicalParametersResult(string language, string function, string brightness, string clock, string screensaver)
            {
                _language = language;
                _function = function;
                _brightness = brightness;
                _clock = clock;
                _screensaver = screensaver;
            }

            public string Language
            {
                get { return _language; }
            }
            public string Function
            {
                get { return _function; }
            }
            public string Brightness
            {
                get { return _brightness; }
            }
            public string Clock
            {
                get { return _clock; }
            }
            public string Screensaver
            {
                get { return _screensaver; }
            }
        }

        /// <summary>
        /// Class containing all the parameters received from the device after a
        /// configuration request.
        /// </summary>
        public class ConfigResult
        {
            private readonly string _a;
            private readonly string _pl;
            /// <summary>
            /// Two elements, {scenario number, icon number}, as sent by the device. The scenario
            /// number is one higher than the value kept in the XML. For non-Scenari functions
            /// UploadConfig passes {"", ""}, so indexes 0 and 1 still exist for the log line in
            /// SetXMLAfterUpload.
            /// </summary>
            private readonly string[] _scenNumIco1;
            private readonly string[] _scenNumIco2;
            private readonly string[] _scenNumIco3;
            private readonly string[] _scenNumIco4;
            /// <summary>
            /// UploadConfig passes "" here for every function, so TermoFancoil is always empty
            /// after an upload.
            /// </summary>
            private readonly string _termoFancoil;
            /// <summary>
            /// Filled from field 2 of the UPC reply only for the Termoregolazione functions.
            /// SetXMLAfterUpload converts it with int.Parse, so it must be integer text there.
            /// </summary>
            private readonly string _termoSLA;
            /// <summary>
            /// Filled from field 2 of the UPC reply only for DiffusioneSonora. SetXMLAfterUpload
            /// stores it through int.Parse as the default source.
            /// </summary>
            private readonly string _diffSdir;
            /// <summary>
            /// Raw source type from the device: "0", "1" or "F". SetXMLAfterUpload decodes "0" as
            /// 1, "1" as 0 and "F" as an unused source; the other three DiffType fields work the
            /// same way.
            /// </summary>
            private readonly string _diffType1;
            private readonly string _diffType2;
            private readonly string _diffType3;
            private readonly string _diffType4;

            /// <summary>
            /// Constructor for initialising the class.
            /// </summary>
            /// <param name="a">A module number.</param>
            /// <param name="pl">PL module number.</param>
            /// <param name="termoFancoil">Fancoil Expansion module type info.
            /// S: slave; M: master; F: fan coil</param>
            /// <param name="termoSLA">Idle Loop time expressed in minutes; 0:
            /// disabled or minutes of idle time; cns 0...10</param>
            /// <param name="diffSdir">Default source.</param>
            /// <param name="diffType1">Type of sound source 1.</param>
            /// <param name="diffType2">Type of sound source 2.</param>
            /// <param name="diffType3">Type of sound source 3.</param>
            /// <param name="diffType4">Type of sound source 4.</param>
            public ConfigResult(string a, string pl, string[] scenNumIco1, string[] scenNumIco2, string[] scenNumIco3, string[] scenNumIco4, string termoFancoil, string termoSLA, string diffSdir, string diffType1, string diffType2, string diffType3, string diffType4)
            {
                // Array arguments are stored by reference, so a later change to a passed array
                // shows through the ScenNumIco properties.
                _a = a;
                _pl = pl;
                _scenNumIco1 = scenNumIco1;
                _scenNumIco2 = scenNumIco2;
                _scenNumIco3 = scenNumIco3;
                _scenNumIco4 = scenNumIco4;
                _termoFancoil = termoFancoil;
                _termoSLA = termoSLA;
                _diffSdir = diffSdir;
                _diffType1 = diffType1;
                _diffType2 = diffType2;
                _diffType3 = diffType3;
                _diffType4 = diffType4;
            }

            /// <summary>
            /// A module.
            /// </summary>
            public string A
            {
                get { return _a; }
            }
            /// <summary>
            /// PL module.
            /// </summary>
            public string PL
            {
                get { return _pl; }
            }
            /// <summary>
            /// Scenari module; first button scenario number and icon.
            /// </summary>
            public string[] ScenNumIco1
            {
                get { return _scenNumIco1; }
            }
            /// <summary>
            /// Scenari module; second button scenario number and icon.
            /// </summary>
            public string[] ScenNumIco2
            {
                get { return _scenNumIco2; }
            }
            /// <summary>
            /// Scenari module; third button scenario number and icon.
            /// </summary>
            public string[] ScenNumIco3
            {
                get { return _scenNumIco3; }
            }
            /// <summary>
            /// Scenari module; forth button scenario number and icon.
            /// </summary>
            public string[] ScenNumIco4
            {
                get { return _scenNumIco4; }
            }
            /// <summary>
            /// Termoregolazione module; tancoil expansion module type info.
            /// S: slave; M: master; F: fan coil.
            /// </summary>
            public string TermoFancoil
            {
                get { return _termoFancoil; }
            }
            /// <summary>
            /// Termoregylazione module; idle loop time expressed in minutes;
            /// 0: disables or minutes of idle time; cns 0...10.
            /// </summary>
            public string TermoSLA
            {
                get { return _termoSLA; }
            }
            /// <summary>
            /// Diffusione sonora module; default source.
            /// </summary>
            public string DiffSdir
            {
                get { return _diffSdir; }
            }
            /// <summary>
            /// Diffusione sonora module; sound source 1.
            /// </summary>
            public string DiffType1
            {
                get { return _diffType1; }
            }
            /// <summary>
            /// Diffusione sonora module; sound source 2.
            /// </summary>
            public string DiffType2
            {
                get { return _diffType2; }
            }
            /// <summary>
            /// Diffusione sonora module; sound source 3.
            /// </summary>
            public string DiffType3
            {
                get { return _diffType3; }
            }
            /// <summary>
            /// Diffusione sonora module; sound source 4.
            /// </summary>
            public string DiffType4
            {
                get { return _diffType4; }
            }
        }

        /// <summary>
        /// The four scenario button names from the UPT reply, still carrying the space padding
        /// written by DownloadCustomText; SetXMLAfterUpload trims them. UploadCustomText builds
        /// this only for Scenari and returns null for the other supported functions.
        /// </summary>
        public class CustomTextResult
        {
            private readonly string _scenText1;
            private readonly string _scenText2;
            private readonly string _scenText3;
            private readonly string _scenText4;

            public CustomTextResult(string scenText1, string scenText2, string scenText3, string scenText4)
            {
                _scenText1 = scenText1;
                _scenText2 = scenText2;
                _scenText3 = scenText3;
                _scenText4 = scenText4;
            }

            public string ScenText1
            {
                get { return _scenText1; }
            }
            public string ScenText2
            {
                get { return _scenText2; }
            }
            public string ScenText3
            {
                get { return _scenText3; }
            }
            public string ScenText4
            {
                get { return _scenText4; }
            }
        }

        public enum Protocol
        {
            Serial
        };

        /// <summary>
        /// Result of CompareVersions, read as the first (device) version against the reference. gt
        /// means newer, lt older, eq equal at the requested precision. eq_downgrade means the same
        /// major version with a higher minor or build. undefined is the fall-through value after
        /// the precision switch.
        /// </summary>
        internal enum CheckResult
        {
            undefined = -1,
            gt,
            lt,
            eq,
            eq_downgrade
        };

        /// <summary>
        /// Chooses which dotted parts CompareVersions looks at. Each version is first padded to
        /// three parts with "0", so every choice can index parts 0 to 2.
        /// </summary>
        public enum PrecisionRequired
        {
            v, //solo versione
            vr, // versione + revisione
            vrb, // versione + revisione + build
            vrb_downgradeCheck // versione + revisione + build + check downgrade
        };

        public static string InfoFirmwareFilename = "Info.txt";

        /// <summary>
        /// Filename of the bootloader firmware.
        /// </summary>
        public static string Firmware_Filename_BootLoader = "HS4685_fw_010000.HEX";

        /// <summary>
        /// File inherente le impostazioni del microcontrollore.
        /// </summary>
        public static string picIniFile = "PICCFG.INI";

        /// <summary>
        /// Filename of the EEprom firmware for Polyx style.
        /// </summary>
        public static string Firmware_Filename_style_Polyx = "EEprom_POL.hex";

        /// <summary>
        /// Filename of the EEprom firmware for Axolute dark style.
        /// </summary>
        public static string Firmware_Filename_style_Axolute = "EEprom_AXO.hex";

        /// <summary>
        /// Filename of the EEprom firmware for Lexus style.
        /// </summary>
        public static string Firmware_Filename_style_Lexus = "EEprom_LEX.hex";

        /// <summary>
        /// Filename of the EEprom firmware for Default style.
        /// </summary>
        public static string Firmware_Filename_style_Default = "EEprom_DEF.hex";

        /// <summary>
        /// Filename of the EEprom firmware for Glass style.
        /// </summary>
        public static string Firmware_Filename_style_Glass = "EEprom_GLASS.hex";

        /// <summary>
        /// Filename of the EEprom firmware for Axolute Light style.
        /// </summary>
        public static string Firmware_Filename_style_AxoluteLight = "EEprom_AXO_L.hex";

        /// <summary>
        /// Filename of the EEprom firmware for Rainbow style.
        /// </summary>
        public static string Firmware_Filename_style_Rainbow = "EEprom_RAIN.hex";

        /// <summary>
        /// Parser of the most recent reply. It is replaced by every QueryDevice call that reads a
        /// reply and by Bye. Because it is static, it always reflects the last exchange of
        /// whichever operation ran.
        /// </summary>
        private static ProtocolParser parser = null;

        #region BrandID
        /// <summary>
        /// Two-digit codes, compared as text with ConfiguratorAttributes.BrandID and the device
        /// brand, and after int.Parse with the device skin type. UplConfiguration maps the same
        /// numbers (1 to 6 and 11) to Styles entries.
        /// </summary>
        public const String PolyxSkin = "01";
        public const String AxoluteDarkSkin = "02";
        public const String AxoluteLightSkin = "03";
        public const String DefaultSkin = "04";
        public const String GlassSkin = "05";
        public const String RainbowSkin = "06";
        public const String LexusSkin = "11";
        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Resetta alcuni valori prima di settarli per la gestione
        /// delle configurazioni in modalità service pack
        /// </summary>
        public static void ResetData()
        {
            // Clears the only flag DwnConfiguration keeps between runs. When the device reports a
            // non-zero CfgStatus, DwnConfiguration does not ask the user and uses whatever
            // DoDownloadImages already holds, so it must be reset before a new service pack run.
            DoDownloadImages = false;
        }

        /// <summary>
        /// When true, DoAuthentication skips the brand, object ID, skin and firmware-version checks
        /// and always answers ACK. It also replaces the reported skin type for the Polyx and
        /// Axolute Dark brands, and UpdFirmware skips its hardware release comparison.
        /// </summary>
        public static bool NoCheckMode
        {
            get
            {
                return _noCheckMode;
            }
            set
            {
                _noCheckMode = value;
            }
        }

        /// <summary>
        /// Reference version for the downgrade check in an UpdateFrw authentication. In check mode
        /// it must hold dotted integer text before that check runs, because CompareVersions calls
        /// Split on it and parses each part with int.Parse.
        /// </summary>
        public static String FrwVersionSP
        {
            get
            {
                return _frwVersionSP;
            }
            set
            {
                _frwVersionSP = value;
            }
        }

        #region Constants
        private const int ERR_OFFSET = 3000;
        /// <summary>
        /// Static and shared by every run. DwnConfiguration reads it to decide whether the EEPROM
        /// image is sent before the configuration.
        /// </summary>
        public static bool DoDownloadImages = false;
        private static bool _noCheckMode = false;
        private static String _frwVersionSP;
        #endregion

        #region enums
        /// <summary>
        /// Bit flags combined with | and tested with &amp; in UpdateFirmware. PicUpdate rewrites
        /// the PIC program, EepromUpdate streams the style image, and AskRESET adds a UFW request
        /// before the PIC work. UpdFirmware passes 2 or 3 (2 | 1) and later, separately, 4.
        /// </summary>
        public enum UpdateMode
        {
            PicUpdate = 2,
            EepromUpdate = 4,
            AskRESET = 1,
        }
        #endregion

        /// <summary>
        /// Turns a nonzero return value from a PICBootManagerMainClass step into a localized
        /// message. Any code not listed, including 10013, falls to unknownError with the code as
        /// format argument: 10099 gives the unknownError text filled with 10099.
        /// </summary>
        private static string ErrorCodeToString(int errCode)
        {
            switch (errCode)
            {
                case 10001:
                    return GenericUtility.RM.GetString("comNotOpen");
                case 10002:
                    return GenericUtility.RM.GetString("cantCalculateCrc");
                case 10003:
                    return GenericUtility.RM.GetString("crcNonValid");
                case 10004:
                    return GenericUtility.RM.GetString("writeError");
                case 10005:
                    return GenericUtility.RM.GetString("tmpFileDeleteError");
                case 10006:
                    return GenericUtility.RM.GetString("deviceNotFound");
                case 10007:
                    return GenericUtility.RM.GetString("unknownDevice");
                case 10008:
                    return GenericUtility.RM.GetString("deviceNotCompatible");
                case 10009:
                    return GenericUtility.RM.GetString("deviceVerNotCompatible");
                case 10010:
                    return GenericUtility.RM.GetString("badProgrammingError");
                case 10011:
                    return GenericUtility.RM.GetString("verifyError");
                case 10012:
                    return GenericUtility.RM.GetString("iniAccessError");
                case 10014:
                    return GenericUtility.RM.GetString("bootloaderInitError");
                case 10015:
                    return GenericUtility.RM.GetString("eraseFlashError");
                case 10016:
                    return GenericUtility.RM.GetString("eraseEEpromError");
                default:
                    return GenericUtility.RM.GetString("unknownError", errCode);
            }
        }
        #region String utilities
        /// <summary>
        /// Builds the reversed string recursively by moving the first character to the end at each
        /// level: "abc" gives Reverse("bc") + "a", then "cb" + "a", so "cba". Recursion depth
        /// equals the string length. An empty string reaches Substring(1) on "" and throws
        /// ArgumentOutOfRangeException; null throws NullReferenceException.
        /// </summary>
        public static string Reverse(string strValue)
        {
            if (strValue.Length == 1)
            {
                return strValue;
            }
            else
            {
                return Reverse(strValue.Substring(1)) + strValue.Substring(0, 1);
            }
        }
        #endregion

        #region Byte utilities

        /// <summary>
        /// Produces UTF-16 big-endian bytes from the little-endian Encoding.Unicode. The characters
        /// are reversed, encoded, and then the whole byte array is reversed, which puts each high
        /// byte first in the original order. For "AB": "BA" encodes to 42 00 41 00, and reversing
        /// gives 00 41 00 42.
        /// </summary>
        public static byte[] GetUnicodeBytesFromStringParam(string str)
        {
            str = Reverse(str);
            Encoding encoding = Encoding.Unicode;
            byte[] strBytes = encoding.GetBytes(str);
            Array.Reverse(strBytes);
            return strBytes;
        }

        /// <summary>
        /// Uses the same big-endian encoding as the one-argument overload, copied into a
        /// zero-filled array of outputSize bytes, so shorter text ends in zero bytes: "A" with
        /// outputSize 4 gives 00 41 00 00. Text that encodes to more than outputSize bytes makes
        /// the copy loop throw IndexOutOfRangeException.
        /// </summary>
        public static byte[] GetUnicodeBytesFromStringParam(string str, int outputSize)
        {
            str = Reverse(str);
            Encoding encoding = Encoding.Unicode;
            byte[] strBytes = encoding.GetBytes(str);

            byte[] strBytesFixedSize = new byte[outputSize];
            Array.Reverse(strBytes);
            for (int i = 0; i < strBytesFixedSize.Length; i++)
            {
                strBytesFixedSize[i] = 0;
            }
            for (int i = 0; i < strBytes.Length; i++)
            {
                strBytesFixedSize[i] = strBytes[i];
            }
            return strBytesFixedSize;
        }

        /// <summary>
        /// "A" and "F" go out as a zero byte followed by the character, e.g. "F" gives 00 46,
        /// whatever outputSize is. Any other value must parse as an int and is encoded digit by
        /// digit by the int overload; non-numeric text throws ArgumentException.
        /// </summary>
        public static byte[] GetEncodedValueForDW(string value, int outputSize)
        {
            if (value.Equals("A") || value.Equals("F"))
            {
                return new byte[] { 0, (byte)char.Parse(value) };
            }

            int intParsedValue;
            if (!int.TryParse(value, out intParsedValue))
            {
                throw new ArgumentException("not integer parsable");
            }

            return GetEncodedValueForDW(intParsedValue, outputSize);
        }

        /// <summary>
        /// Encodes decimal digits as UTF-16 big-endian characters. Size 4 writes tens then units:
        /// 14 gives 00 31 00 34, the text "14". Size 2 writes only the units digit: 7 gives 00 37,
        /// and 14 gives 00 34. Values of 100 or more push the tens byte past '9': 123 gives 0x3C.
        /// Any other size throws.
        /// </summary>
        public static byte[] GetEncodedValueForDW(int value, int outputSize)
        {
            switch (outputSize)
            {
                case 4:
                    return new byte[] { 0, (byte)(0x30 + value / 10), 0, (byte)(0x30 + value % 10) };
                case 2:
                    return new byte[] { 0, (byte)(0x30 + value % 10) };
                default:
                    throw new ArgumentException("output size must be 2 or 4");
            }
        }

        /// <summary>
        /// Parses the text as consecutive two-digit hex pairs: "0A1F" gives {0x0A, 0x1F}. With an
        /// odd length the last val[i + 1] throws IndexOutOfRangeException. Non-hex characters make
        /// int.Parse throw FormatException.
        /// </summary>
        public static byte[] GetBytesFromImgDataField(string val)
        {
            byte[] res = new byte[val.Length / 2];
            for (int i = 0; i < val.Length; i += 2)
            {
                res[i / 2] = (byte) // calculate 2-digit hex code
                    int.Parse(
                    System.Convert.ToString(val[i]) + System.Convert.ToString(val[i + 1])
                    , NumberStyles.HexNumber);
            }
            return res;
        }

        /// <summary>
        /// Appends data at currentOffset and grows buffer with Array.Resize when it would overflow.
        /// currentOffset ends just past the copied bytes, so repeated calls append. Example: 4-byte
        /// buffer, offset 2, 3 data bytes; the buffer becomes 5 bytes and offset ends at 5. buffer
        /// is ref because Resize replaces the array.
        /// </summary>
        public static void CopyIntoBuffer(ref byte[] buffer, byte[] data, ref int currentOffset)
        {
            if (currentOffset + data.Length > buffer.Length)
            {
                System.Array.Resize<byte>(ref buffer, currentOffset + data.Length);
            }

            for (int i = 0; i < data.Length; i++)
            {
                buffer[currentOffset] = data[i];
                currentOffset++;
            }
        }
        #endregion

        #region SetupPackets and related
        /// <summary>
        /// Turns a 1-based packet number into the byte offset of that 128-byte packet, written as
        /// hex, left-padded to arrayLen * 2 digits and passed to HexEncoding.GetBytes. For value 3
        /// and arrayLen 4: (3 - 1) * 128 = 256, giving "100", padded to "00000100".
        /// </summary>
        private static byte[] IntToHexByteArray(int value, int arrayLen)
        {
            int bytesFilled;
            string hexStr = ((value - 1) * 128).ToString("X").PadLeft(arrayLen * 2, '0');
            return HexEncoding.GetBytes(hexStr, out bytesFilled);
        }

        /// <summary>
        /// Reads the whole file and cuts it into 128-byte packets in file order, zero-padding the
        /// last one. For 300 bytes, DivRem gives 2 remainder 44, so 3 packets; the third holds 44
        /// file bytes and 84 zeros. An empty file gives no packets. The 128 must match the step
        /// IntToHexByteArray uses for offsets.
        /// </summary>
        private static ArrayList SetupPackets(string firmwareFile)
        {
            int packetLen = 128;
            ArrayList packets = new ArrayList();
            byte[] thePacket;

            byte[] fixedSizeFirmware;
            // FileMode.Open throws when the file is missing; UpdateFirmware checks File.Exists
            // before calling.
            using (FileStream firmwareStream = new FileStream(firmwareFile, FileMode.Open))
                fixedSizeFirmware = BTUtil.ReadFully(firmwareStream, 0);

            int remainder;
            int numPackets = System.Math.DivRem(fixedSizeFirmware.Length, packetLen, out remainder);
            if (remainder > 0)
            {
                numPackets++;
            }
            for (int i = 0; i < numPackets; i++)
            {
                thePacket = new byte[packetLen];
                Array.Clear(thePacket, 0, thePacket.Length);
                // Only the last packet can have fewer than 128 bytes left, so only it takes the
                // partial copy.
                int remainingBytes = fixedSizeFirmware.Length - i * packetLen;
                if (remainingBytes < packetLen)
                {
                    Array.Copy(fixedSizeFirmware, i * packetLen, thePacket, 0, remainingBytes);
                }
                else
                {
                    Array.Copy(fixedSizeFirmware, i * packetLen, thePacket, 0, packetLen);
                }
                packets.Add(thePacket);
            }
            return packets;
        }
        #endregion

        #region services

        #region installation&setup
        /// <summary>
        /// Tries each port from startPort to endPort inclusive. It returns the first port that
        /// opens and, when doTestAut is set, also answers the UPM query in TestAuthentication. It
        /// returns -1 if none does. The returned port is left open for the session. A BTException
        /// escapes unchanged; any other exception becomes BTException 3007.
        /// </summary>
        public static int InitComm(
            RS232Manager commDrv
            , int startPort
            , int endPort
            , bool doTestAut
            , BackgroundWorker worker
            , DoWorkEventArgs e)
        {
            try
            {
                for (int port = startPort; port <= endPort; port++)
                {
                    // Right-to-left themes show the message without the port number.
                    worker.ReportProgress(-1, new OperationState(OperationState.OpType.StartRotatingBar
                        , GenericUtility.ThemeParser.RightToLeft
                        ? GenericUtility.RM.GetString("tryingToConnect")
                        : GenericUtility.RM.GetString("tryingToConnect", port)));
                    // Closes whatever the previous attempt opened before the next port is opened.
                    commDrv.ClosePort();
                    // se la com è occupata da un altra applicazione OpenPort non va in
                    // eccezione, così vengono provate anche le altre porte del ciclo
                    if (commDrv.OpenPort(port))
                    {
                        if (doTestAut)
                        {
                            // TestAuthentication never throws; it returns false on any failure, so
                            // the loop moves on and reports the port as not found.
                            if (TestAuthentication(commDrv, worker, e))
                            {
                                return port;
                            }
                        }
                        else
                        {
                            return port;
                        }
                    }
                    // Caso DeviceNotFoundException
                    worker.ReportProgress(-1, new OperationState(OperationState.OpType.ReportMsgStatusOnly
                        , GenericUtility.RM.GetString("deviceNotFound", port)));
                }
            }
            catch (Exception ex)
            {
                // Exact type match: a subclass of BTException would be wrapped into 3007 rather
                // than passed through.
                if (ex.GetType() == typeof(BTException))
                {
                    throw;
                }
                else
                {
                    throw new BTException(3007
                        , GenericUtility.RM.GetString("_comOpenError")
                        );
                }
            }

            return -1;
        }
        #endregion

        #region high level operations
        /// <summary>
        /// Testa se l'articolo connesso è quello giusto
        /// </summary>
        /// <returns>
        /// TRUE se l'articolo connesso supporta il configuratore
        /// FALSE altrimenti
        /// </returns>
        public static bool TestAuthentication(
            CommunicationManager commManager
            , BackgroundWorker worker
            , DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("--> [TestAuthentication]");
                // Sends UPM, not PR. Success means QueryDevice got a valid reply carrying UPM. The
                // reply content is discarded and no ACK is written afterwards.
                QueryDevice(ProtocolParser.ProtocolFunctions.UPM, commManager, worker, e); //test authentication (PR)
                return true;
            }
            catch (Exception ex)
            {
                // Every failure, BTException included, is logged and reported as false.
                LogManager.LogException(ex, "[ProtocolUtility][TestAuthentication]");
                return false;
            }
        }

        /// <summary>
        /// Scarica guida ETS da articolo
        /// </summary>
        public static void DwnConfiguration(
                CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            try
            {
                // Order on the wire: PR with its ACK, UPM with its ACK, the optional EEPROM image,
                // then DWM, DWC and DWT unless the configuration is skipped, and BYE last.
                bool confEnded = false;
                AuthenticationResult aut = DoAuthentication(Operations.Download, commManager, worker, e);
                VerifyPhysicalParameters(commManager, worker, e);
                // int.Parse throws FormatException on a non-numeric CfgStatus; the catch wraps it
                // as internalError. With "0" the configuration steps are skipped and the user
                // chooses whether to send the skin image. Any other value keeps DoDownloadImages
                // as it was and sends the full configuration.
                if (int.Parse(aut.CfgStatus) == 0)
                {
                    confEnded = true;
                    if (MessageBox.Show(GenericUtility.RM.GetString("canDownloadOnlySkin"), GenericUtility.RM.GetString("confirm"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        DoDownloadImages = false;
                    }
                    else
                    {
                        DoDownloadImages = true;
                    }
                }
                if (DoDownloadImages)
                {
                    // Runs before the configuration steps, so the image goes first. EepromUpdate
                    // reopens the port if needed, retries PR up to three times, then streams the
                    // file chosen by GenericUtility.Style.
                    UpdateFirmware((int)UpdateMode.EepromUpdate, commManager, worker, e);
                }
                if (!confEnded)
                {
                    DownloadPhysicalParameters(commManager, worker, e);
                    DownloadConfig(commManager, worker, e);
                    DownloadCustomText(commManager, worker, e);
                }
                // Reached only when every step succeeded; on failure the session is not closed
                // with BYE here.
                Bye(commManager, worker, e);
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][DwnConfiguration]");
                // A BTException keeps its message and code; anything else becomes internalError
                // with the original as inner exception.
                if (ex is BTException)
                {
                    throw;
                }
                else
                {
                    throw new BTException((GenericUtility.RM.GetString("internalError")), ex); ;
                }
            }
        }

        /// <summary>
        /// Carica su ETS configurazione memorizzata in articolo
        /// </summary>
        public static void UplConfiguration(
                CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            try
            {
                // Upload authentication refuses only a device whose major firmware version is
                // newer than ConfiguratorAttributes.ManagedFwVers; older devices are accepted.
                AuthenticationResult aut = DoAuthentication(Operations.Upload, commManager, worker, e);
                //se i valori sono nulli sono in modalità scp
                if (aut.FwVersion != string.Empty)
                {
                    // Kept in Story for a later UpdFirmware, which in check mode requires the
                    // device's HwRelease to equal Story.PicStory.
                    Story.FwStory = aut.FwVersion;
                    Story.PicStory = aut.HwRelease;
                }
                // Campanello wireless non reperibile in lettura a seguito del protocollo di autenticazione
                if (aut.ObjectID == ConfiguratorAttributes.DeviceID3)
                {
                    MessageBox.Show(GenericUtility.RM.GetString("PR_noUploadAllowed"),
                                    GenericUtility.RM.GetString("warning"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    // Chiude la comunicazione con l'articolo
                    Bye(commManager, worker, e);
                    // BYE is sent before throwing so the session is closed. The BTException passes
                    // unchanged through the catch below.
                    throw new BTException(GenericUtility.RM.GetString("PR_noUploadAllowed"));
                }

                // Sends UPM and ACK. Its Function text decides which fields UploadConfig and
                // UploadCustomText read.
                PhysicalParametersResult physical = VerifyPhysicalParameters(commManager, worker, e);
                Functions func = Functions.Undefined;
                // int.Parse throws on non-numeric text. A number outside 1 to 4 leaves Undefined,
                // and UploadConfig then throws UPC_Error_UnsupportedFunction before any XML is
                // written.
                switch (int.Parse(physical.Function))
                {
                    case 1:
                        func = Functions.Scenari;
                        break;
                    case 2:
                        func = Functions.DiffusioneSonora;
                        break;
                    case 3:
                        func = Functions.TermoregolazioneMODa;
                        break;
                    case 4:
                        func = Functions.TermoregolazioneMODb;
                        break;
                }

                // UPC then UPT, in that order. For non-Scenari functions UploadCustomText returns
                // null; SetXMLAfterUpload reads it only for Scenari.
                ConfigResult config = UploadConfig(func, commManager, worker, e);
                CustomTextResult customText = UploadCustomText(func, commManager, worker, e);

                // The XML is written before the skin handling, so a skin warning below does not
                // undo the uploaded configuration.
                SetXMLAfterUpload(func, physical, config, customText);


                LogManager.Log("[ProtocolUtility][UplConfiguration] Begin Skin handling");
                // Sets the default style first, so any branch below that assigns no style leaves
                // this default in place.
                GenericUtility.GetDefaultSkin();
                LogManager.Log("[ProtocolUtility][UplConfiguration] Default skin OK");
                int stile;
                int maxSkinVersion;

                // A non-numeric device skin version, including "/", or a non-numeric configured
                // SkinVer only triggers a warning; the style stays at the default.
                if (!int.TryParse(aut.SkinVersion, out stile) || !int.TryParse(ConfiguratorAttributes.SkinVer, out maxSkinVersion))
                {
                    MessageBox.Show(GenericUtility.RM.GetString("error_skin"), GenericUtility.RM.GetString("warning"),
                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // A skin version below 2, e.g. "0" or "1", only warns and keeps the default
                    // style; the skin type is not read.
                    if (stile < 2)
                    {
                        MessageBox.Show(GenericUtility.RM.GetString("error_skin"), GenericUtility.RM.GetString("warning"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        LogManager.Log("[ProtocolUtility][UplConfiguration] Style sent: " + aut.SkinType);
                        int skinTypeCode;
                        // Codes follow the BrandID constants: 1 Polyx, 2 Axolute Dark, 3 Axolute
                        // Light, 4 Default, 5 Glass, 6 Rainbow, 11 Lexus. Any other number resets
                        // the default skin and warns.
                        if (int.TryParse(aut.SkinType, out skinTypeCode))
                        {
                            switch (skinTypeCode)
                            {
                                case 1:
                                    GenericUtility.Style = Styles.Polyx;
                                    break;
                                case 2:
                                    GenericUtility.Style = Styles.AxoluteDark;
                                    break;
                                case 3:
                                    GenericUtility.Style = Styles.AxoluteLight;
                                    break;
                                case 4:
                                    GenericUtility.Style = Styles.Default;
                                    break;
                                case 5:
                                    GenericUtility.Style = Styles.Glass;
                                    break;
                                case 6:
                                    GenericUtility.Style = Styles.Rainbow;
                                    break;
                                case 11:
                                    GenericUtility.Style = Styles.Lexus;
                                    break;
                                default:
                                    GenericUtility.GetDefaultSkin();
                                    MessageBox.Show(GenericUtility.RM.GetString("error_skin"), GenericUtility.RM.GetString("warning"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    break;
                            }
                        }
                        else
                        {
                            // A non-numeric skin type keeps the default skin and warns, except
                            // when the configured brand is AxoluteDarkSkin; then the default is
                            // accepted without a message.
                            GenericUtility.GetDefaultSkin();
                            if (ConfiguratorAttributes.BrandID != AxoluteDarkSkin)
                            {
                                MessageBox.Show(GenericUtility.RM.GetString("error_skin"), GenericUtility.RM.GetString("warning"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }

                LogManager.Log("[ProtocolUtility][UplConfiguration] Begin Bye");
                // BYE closes the session only after the XML and the style are set, and is skipped
                // if any earlier step threw.
                Bye(commManager, worker, e);
                LogManager.Log("[ProtocolUtility][UplConfiguration] Bye OK");
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][UplConfiguration]");
                if (ex is BTException)
                {
                    throw;
                }
                else
                {
                    throw new BTException((GenericUtility.RM.GetString("internalError")), ex);;
                }
            }
        }

        /// <summary>
        /// Aggiorna firmware dell'articolo scelto
        /// </summary>
        public static void UpdFirmware(CommunicationManager commManager, BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                // The bootloader HEX must be in the service pack temp folder, otherwise
                // BTException 3022 is thrown before anything is sent to the device.
                string firmwareFolder = AppFolderManager.GetFolder(FolderTypes.ServicePackTempFolder);
                string firmwareFilePIC = Path.Combine(firmwareFolder, Firmware_Filename_BootLoader);
                if (!File.Exists(firmwareFilePIC))
                {
                    throw new BTException(3022
                        , GenericUtility.RM.GetString("fwzhexFileNotPresent"));
                }
                #region joined sections
                // Starts as PIC-only. AskRESET is added only after authentication succeeds, so a
                // device the user chose to update without authentication gets no UFW request
                // before the PIC tools take the port.
                int updateMode = (int)UpdateMode.PicUpdate; //PIC update
                #region authentication section
                AuthenticationResult authResult = null;
                try
                {
                    authResult = DoAuthentication(Operations.UpdateFrw, commManager, worker, e);
                    // In check mode the hardware release must equal Story.PicStory, which
                    // UplConfiguration records; an empty reported release passes. On a mismatch
                    // BYE is sent before throwing.
                    if (NoCheckMode == false && authResult.HwRelease != Story.PicStory && authResult.HwRelease != string.Empty)
                    {
                        Bye(commManager, worker, e);
                        LogManager.Log("--> [HWver] KO");
                        throw new BTException(GenericUtility.RM.GetString("deviceVerNotCompatible"));
                    }
                    // 2 | 1 = 3, so UpdateFirmware sends UFW before starting the PIC update.
                    updateMode |= (int)UpdateMode.AskRESET; // so this mode will force to reset the device
                }
                catch (Exception ex)
                {
                    if (ex is BTException)
                    {
                        // Error code 1 comes from the brand check in DoAuthentication and is
                        // replaced by a brand-specific message without asking the user.
                        if (((BTException)ex).ErrorCode == 1)
                        {
                            throw new BTException(GenericUtility.RM.GetString("updFirmware.cantAuthenticate.brandKO.message"));
                        }
                        else if (((BTException)ex).ErrorCode == 5)
                        {
                            // Code 5 marks a refused firmware version or a cancelled downgrade; it
                            // is rethrown without offering to continue.
                            throw;
                        }
                        else if (authResult != null && authResult.HwRelease != Story.PicStory)
                        {
                            // authResult is non-null only if DoAuthentication returned, so this
                            // branch catches the hardware release mismatch thrown just above.
                            throw;
                        }
                    }
                    // Every other failure can continue without authentication if the user presses
                    // OK: object ID or skin errors (codes 2 and 3), a brand ID that would not
                    // parse (code 0), a missing reply or a non-BTException. updateMode then stays
                    // 2; Cancel rethrows.
                    DialogResult res = MessageBox.Show(GenericUtility.RM.GetString("updFirmware.cantAuthenticate.message")
                        , GenericUtility.RM.GetString("warning")
                        , MessageBoxButtons.OKCancel
                        , MessageBoxIcon.Question);

                    if (res != DialogResult.OK)
                    {
                        throw;
                    }
                }
                #endregion
                // PIC update first. UpdateFirmware's finally reopens the port, so the EEPROM step
                // below can reuse it.
                UpdateFirmware(updateMode, commManager, worker, e);
                // After the PIC update, a skin version below 1 also rewrites the EEPROM images,
                // forcing the brand's default skin file; a "/" skin version counts as 0. This step
                // needs a successful authentication, because authResult is null otherwise.
                if (authResult != null && (authResult.SkinVersion == "/" ? 0 : int.Parse(authResult.SkinVersion)) < int.Parse(ConfiguratorAttributes.SkinVer))
                {
                    updateMode = (int)UpdateMode.EepromUpdate;
                    UpdateFirmware(true, updateMode, commManager, worker, e);
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][UpdFirmware]");
                if (ex is BTException)
                {
                    throw;
                }
                else
                {
                    throw new BTException(GenericUtility.RM.GetString("internalError"), ex); ;
                }
            }
        }
        #endregion
        #region low level operations
        #region authentication
        /// <summary>
        /// Scambia i messaggi necessari all'autenticazione
        /// </summary>
        public static AuthenticationResult DoAuthentication(
                Operations op
                , CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            // Sends PR and extracts seven fields from the first parameter array of the reply. It
            // then accepts the device with ACK, or refuses it with NACK and a BTException whose
            // ErrorCode gives the reason. A missing or too-short field throws a paramNotFound
            // BTException naming that field, and no ACK or NACK is sent.
            try
            {
                LogManager.Log("--> [DoAuthentication]");
                worker.ReportProgress(0
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("prRequested")));
                worker.ReportProgress(-1
                    , new OperationState(OperationState.OpType.StartRotatingBar));
                // QueryDevice already throws when the reply is invalid or is not a PR reply, so
                // autResult holds PR parameters here.
                string[][] autResult = QueryDevice(ProtocolParser.ProtocolFunctions.PR, commManager, worker, e);
                #region check AuthResult
                // v. capitolo 6.2, errore di setup e protocollo.
                string objectId;
                try
                {
                    // An index beyond the reply is caught and turned into a message naming the
                    // missing field; every field below follows the same pattern.
                    objectId = autResult[0][0];
                }
                catch (Exception)
                {
                    LogManager.Log("--> [ObjectID] KO");
                    throw new BTException(GenericUtility.RM.GetString("authentication.err.paramNotFound", "objectID"));
                }

                string brandId;
                try
                {
                    brandId = autResult[0][1];
                }
                catch (Exception)
                {
                    LogManager.Log("--> [BrandID] KO");
                    throw new BTException(GenericUtility.RM.GetString("authentication.err.paramNotFound", "brandID"));
                }


                string fwVersion;
                try
                {
                    // Joins the first three characters of the third field with dots: "213" becomes
                    // "2.1.3". A field shorter than three characters fails here as a missing
                    // fwVersion.
                    fwVersion = autResult[0][2][0] + "." + autResult[0][2][1] + "." + autResult[0][2][2];
                }
                catch (Exception)
                {
                    LogManager.Log("--> [FwVersion] KO");
                    throw new BTException(GenericUtility.RM.GetString("authentication.err.paramNotFound", "fwVersion"));
                }

                string hwRelease;
                try
                {
                    hwRelease = autResult[0][3];
                }
                catch (Exception)
                {
                    LogManager.Log("--> [hwRelease] KO");
                    throw new BTException(GenericUtility.RM.GetString("authentication.err.paramNotFound", "hwRelease"));
                }

                string skinVersion;
                try
                {
                    // The fifth field packs two characters: the skin version first, the skin type
                    // second. "/" means no version and is stored as 0 in Story.SkinStory. Any
                    // other non-digit makes int.Parse fail, reported as a missing skinVersion.
                    skinVersion = autResult[0][4][0].ToString();
                    if (skinVersion != "/")
                    {
                        Story.SkinStory = int.Parse(skinVersion);
                    }
                    else
                    {
                        Story.SkinStory = 0;
                    }
                }
                catch (Exception)
                {
                    LogManager.Log("--> [skinVersion] KO");
                    throw new BTException(GenericUtility.RM.GetString("authentication.err.paramNotFound", "skinVersion"));
                }

                string skinType;
                try
                {
                    skinType = autResult[0][4][1].ToString();
                    // In NoCheckMode the device's skin type is replaced by a brand code: Polyx
                    // brand gives DefaultSkin ("04"), Axolute Dark brand gives LexusSkin ("11").
                    // Other brands keep the device value.
                    if (NoCheckMode)
                    {
                        if (ConfiguratorAttributes.BrandID == PolyxSkin)
                            skinType = DefaultSkin;
                        else if (ConfiguratorAttributes.BrandID == AxoluteDarkSkin)
                            skinType = LexusSkin;
                    }
                }
                catch (Exception)
                {
                    LogManager.Log("--> [skinType] KO");
                    throw new BTException(GenericUtility.RM.GetString("authentication.err.paramNotFound", "skinType"));
                }

                string cfgStatus;
                try
                {
                    cfgStatus = autResult[0][5];
                }
                catch (Exception)
                {
                    LogManager.Log("--> [cfgStatus] KO");
                    throw new BTException(GenericUtility.RM.GetString("authentication.err.paramNotFound", "cfgStatus"));
                }
                // Built before the checks, so the same object is returned with or without
                // NoCheckMode.
                AuthenticationResult res = new AuthenticationResult(objectId, brandId, fwVersion, hwRelease, skinVersion, skinType, cfgStatus);

                // Se sono in modalità check, controllo che l'autenticazione
                // vada a buon fine (se sono in modalità SP il controllo me lo salto)
                if (NoCheckMode == false)
                {

                    bool authKO = false;
                    int errorReason = 0;
                    try
                    {
                        // Compared as numbers, so "1" and "01" match. If either brand ID fails
                        // int.Parse, control jumps to the outer catch with errorReason still 0.
                        if (int.Parse(brandId) != int.Parse(ConfiguratorAttributes.BrandID))
                        {
                            LogManager.Log("AuthenticationResult Log point 0");
                            errorReason = 1;
                            authKO = true;
                        }
                        // The device must report one of the three configured device IDs. Each
                        // failing check overwrites errorReason, so the last failure decides the
                        // code.
                        if (objectId != ConfiguratorAttributes.DeviceID && objectId != ConfiguratorAttributes.DeviceID2 && objectId != ConfiguratorAttributes.DeviceID3)
                        {
                            LogManager.Log("AuthenticationResult Log point 1");
                            errorReason = 2;
                            authKO = true;
                        }

                        try
                        {
                            // brandId is compared with the constants as text here, while the skin
                            // type is compared as a number. Polyx must not carry the Lexus type;
                            // Axolute Dark must carry it. A skin type that does not parse is only
                            // logged and does not fail authentication.
                            if (brandId == PolyxSkin && int.Parse(skinType) == int.Parse(LexusSkin))
                            {
                                LogManager.Log("AuthenticationResult Log point 2: " + skinType);
                                errorReason = 3;
                                authKO = true;
                            }
                            if (brandId == AxoluteDarkSkin && int.Parse(skinType) != int.Parse(LexusSkin))
                            {
                                LogManager.Log("AuthenticationResult Log point 3: " + skinType);
                                errorReason = 3;
                                authKO = true;
                            }
                        }
                        catch
                        {
                            LogManager.Log("Parsing non fattibile: " + skinType);
                        }
                    }
                    catch
                    {
                        // Only a brand ID that fails int.Parse reaches this catch. authKO is set
                        // and errorReason keeps 0.
                        LogManager.Log("AuthenticationResult Log point 4");
                        authKO = true;

                    }
                    if (authKO)
                    {
                        // NACK is written before throwing. errorReason becomes the BTException
                        // ErrorCode that UpdFirmware inspects: 1 brand, 2 object ID, 3 skin type,
                        // 0 unparsable brand.
                        commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.NACK), worker, e);
                        throw new BTException(errorReason
                                            , GenericUtility.RM.GetString("PR_connectedDeviceNotCompatible"));
                    }
                    else
                    {
                        LogManager.Log("Inizio controllo versione fw");
                        // Per ora, salvo la stringa e non traduco il result


                        switch (op)
                        {
                            case Operations.Upload: //nel caso non sia in download controllo che la versione fw sia compatibile con il pacchetto etsX
                                // Only the major version is compared: a device at 3.x against
                                // managed 2.x is refused with code 5; 1.x or 2.x is acknowledged.
                                CheckResult fwupload = CompareVersions(fwVersion, ConfiguratorAttributes.ManagedFwVers, PrecisionRequired.v);
                                if (fwupload == CheckResult.gt)
                                {
                                    commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.NACK), worker, e);
                                    throw new BTException(5
                                        , GenericUtility.RM.GetString("PR_deviceVersionNewer"));
                                }
                                else
                                {
                                    commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.ACK), worker, e);
                                }
                                break;
                            case Operations.Download:
                                // Download needs the same major version. A newer device gets
                                // PR_deviceVersionNotManagerSft and an older one
                                // PR_deviceVersionNotManagerDev, both with code 5 after a NACK.
                                CheckResult fwdownload = CompareVersions(fwVersion, ConfiguratorAttributes.ManagedFwVers, PrecisionRequired.v);
                                if (fwdownload == CheckResult.gt)
                                {
                                    commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.NACK), worker, e);
                                    throw new BTException(5
                                        , GenericUtility.RM.GetString("PR_deviceVersionNotManagerSft"));
                                }
                                else if (fwdownload == CheckResult.lt)
                                {
                                    commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.NACK), worker, e);
                                    throw new BTException(5
                                        , GenericUtility.RM.GetString("PR_deviceVersionNotManagerDev"));
                                }
                                else
                                {
                                    commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.ACK), worker, e);
                                }
                                break;
                            case Operations.UpdateFrw:
                                LogManager.Log("Inizio controllo versione fw, la versione SP è: " + FrwVersionSP);
                                CheckResult fwupdate = CompareVersions(fwVersion, ConfiguratorAttributes.ManagedFwVers, PrecisionRequired.v);
                                if (fwupdate == CheckResult.gt)
                                {
                                    commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.NACK), worker, e);
                                    throw new BTException(5
                                        , GenericUtility.RM.GetString("PR_deviceVersionNewer"));
                                }

                                // gestione del check del downgrade sulla Service Pack
                                fwupdate = CompareVersions(fwVersion, FrwVersionSP, PrecisionRequired.vrb_downgradeCheck);
                                // eq_downgrade means the device has the same major version as
                                // FrwVersionSP but a higher minor or build, e.g. device 2.3.0
                                // against 2.2.9. The user must confirm. Cancel sends BYE and
                                // throws code 5, which UpdFirmware rethrows.
                                if (fwupdate == CheckResult.eq_downgrade)
                                {
                                    DialogResult result = MessageBox.Show(GenericUtility.RM.GetString("steps.StepFirmware.downgrade"),
                                        GenericUtility.RM.GetString("warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                                    if (result == DialogResult.Cancel)
                                    {
                                        Bye(commManager, worker, e);
                                        throw new BTException(5
                                        , GenericUtility.RM.GetString("abortedOp"));
                                    }
                                }
                                // ACK is written for every result of the downgrade comparison that
                                // reaches this point, confirmed downgrades included.
                                commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.ACK), worker, e);
                                break;
                        }


                    }
                }
                else
                {
                    // NoCheckMode: the device is accepted with ACK without any check.
                    commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.ACK), worker, e);
                }
                #endregion
                LogManager.Log("<> [DoAuthentication] OK");
                return res;
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][DoAuthentication]");
                // Logged and rethrown unchanged, so the ErrorCode values reach UpdFirmware.
                throw;
            }
        }
        #endregion
        #region physicalparams
        /// <summary>
        /// Sends UPM, reads the first four fields of the first parameter array as language,
        /// function, brightness and clock, then answers ACK. A short reply makes the indexing throw
        /// before the ACK, so the UPM is left unacknowledged and the exception is rethrown after
        /// logging.
        /// </summary>
        private static PhysicalParametersResult VerifyPhysicalParameters(
                CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("--> [VerifyPhysicalParameters]");
                worker.ReportProgress(10
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("phisicalParametersRequested", "Inizio verifica configurazione fisica articolo...")));
                string[][] phyParamsResult = QueryDevice(ProtocolParser.ProtocolFunctions.UPM, commManager, worker, e);
                string language = phyParamsResult[0][0];
                string function = phyParamsResult[0][1];
                string brightness = phyParamsResult[0][2];
                string clock = phyParamsResult[0][3];
                // Not read from the reply; always "0".
                string screensaver = "0";

                PhysicalParametersResult res = new PhysicalParametersResult(language, function, brightness, clock, screensaver);
                commManager.Write(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.ACK), worker, e);
                worker.ReportProgress(100
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("phisicalParametersOK")));
                LogManager.Log("<> [VerifyPhysicalParameters] OK");
                return res;
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][VerifyPhysicalParameters]");
                throw;
            }
        }

        /// <summary>
        /// Builds five (id, value) pairs in a fixed order and sends them in one DWM frame. Each
        /// value is a single units digit from GetEncodedValueForDW with size 2.
        /// </summary>
        private static void DownloadPhysicalParameters(
                CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("--> [DownloadPhysicalParameters]");
                worker.ReportProgress(10
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("DWM_SendDevicePhysicalParams"))
                    );
                ArrayList _cnf = new ArrayList();
                ArrayList _value = new ArrayList();

                _cnf.Clear();
                _value.Clear();

                #region parametri generici (lingua), funzione, (luminosita), orologio, screensaver
                // Language and brightness always go out as 0, whatever the XML holds.
                int val = 0;  // valore default

                _cnf.Add(ProtocolParser.cnfId_Lingua);
                _value.Add(GetEncodedValueForDW(val, 2));

                Functions func = XMLManager.GetProjectFunction();
                // Codes 1 to 4 mirror the decoding in UplConfiguration. Any other Functions value
                // sends the 0 left over from the language step.
                switch (func)
                {
                    case Functions.Scenari:
                        val = 1;
                        break;
                    case Functions.DiffusioneSonora:
                        val = 2;
                        break;
                    case Functions.TermoregolazioneMODa:
                        val = 3;
                        break;
                    case Functions.TermoregolazioneMODb:
                        val = 4;
                        break;
                }
                _cnf.Add(ProtocolParser.cnfId_CF1);
                _value.Add(GetEncodedValueForDW(val, 2));

                val = 0;
                _cnf.Add(ProtocolParser.cnfId_Illuminazione);
                _value.Add(GetEncodedValueForDW(val, 2));

                // GetDateTime and GetScreensaver must return integer text, or int.Parse throws.
                // With size 2 only the units digit goes out: 12 is sent as "2".
                val = int.Parse(XMLManager.GetDateTime());
                _cnf.Add(ProtocolParser.cnfId_CF1);
                _value.Add(GetEncodedValueForDW(val, 2));

                val = int.Parse(XMLManager.GetScreensaver());
                _cnf.Add(ProtocolParser.cnfId_CF1);
                _value.Add(GetEncodedValueForDW(val, 2));

                LogManager.Log("[DownloadPhysicalParameters] invio parametri generali ((lingua), funzione, (luminosita), orologio, screensaver)");

                // DownloadParamArray pairs the two lists by index, so each Add to _cnf needs
                // exactly one Add to _value in the same order.
                DownloadParamArray(commManager, worker, e, _cnf, _value, ProtocolParser.ProtocolFunctions.DWM);
                #endregion

                worker.ReportProgress(100
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("DWM_SendDevicePhysicalParamsOK")));
                LogManager.Log("<> [DownloadPhysicalParameters] OK");
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][DownloadPhysicalParameters]");
                throw;
            }
        }

        /// <summary>
        /// Sends one DWC frame: first the two module numbers, then the function-specific fields, in
        /// the order the device reads them. Progress jumps to 50 between the two groups.
        /// </summary>
        private static void DownloadConfig(
                CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("--> [DownloadConfig]");
                worker.ReportProgress(10
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("DWC_SendConfiguration")));
                Functions func = XMLManager.GetProjectFunction();

                ArrayList _cnf = new ArrayList();
                ArrayList _value = new ArrayList();
                #region parametri configurazione (specifici per funzione)
                switch (func)
                {
                    case Functions.Scenari:
                        // GetScenModule must return at least two integer-text entries; each is
                        // sent as one units digit.
                        string[] ScenModule = XMLManager.GetScenModule();
                        _cnf.Add(ProtocolParser.cnfId_CF2);
                        _value.Add(GetEncodedValueForDW(ScenModule[0], 2));
                        _cnf.Add(ProtocolParser.cnfId_CF3);
                        _value.Add(GetEncodedValueForDW(ScenModule[1], 2));
                        break;
                    case Functions.DiffusioneSonora:
                        string[] DiffAmplifier = XMLManager.GetDiffAmplifier();
                        _cnf.Add(ProtocolParser.cnfId_CF2);
                        // "A" is rewritten as "14" so it is sent as the digits "1" and "4" with
                        // size 4. Any two-character value uses size 4, a one-character value size
                        // 2. SetXMLAfterUpload maps "14" back to "A".
                        if (DiffAmplifier[0] == "A")
                        {
                            DiffAmplifier[0] = "14";
                        }
                        _value.Add(GetEncodedValueForDW(DiffAmplifier[0], DiffAmplifier[0].Length == 2 ? 4 : 2));
                        _cnf.Add(ProtocolParser.cnfId_CF3);
                        _value.Add(GetEncodedValueForDW(DiffAmplifier[1], 2));

                        break;
                    case Functions.TermoregolazioneMODa:
                    case Functions.TermoregolazioneMODb:
                        _cnf.Add(ProtocolParser.cnfId_CF2);
                        _value.Add(GetEncodedValueForDW(XMLManager.GetTermoA(), 2));
                        _cnf.Add(ProtocolParser.cnfId_CF3);
                        _value.Add(GetEncodedValueForDW(XMLManager.GetTermoPL(), 2));
                        break;
                }
                #endregion

                worker.ReportProgress(50, new OperationState(OperationState.OpType.ReportPercentageOnly));

                #region parametri config specifici della funzione (senari, termo, diff etc...)

                switch (func)
                {
                    case Functions.Scenari:
                        string[] scenario;
                        // Four buttons, each adding two ids and then two values, keeping _cnf and
                        // _value aligned pair by pair.
                        for (int i = 1, scenCount = 4; i <= scenCount; i++)
                        {
                            scenario = XMLManager.GetScenScenario(i);
                            switch (i)
                            {
                                case 1:
                                    _cnf.Add(ProtocolParser.cnfId_PulsantePrimoScenario);
                                    _cnf.Add(ProtocolParser.cnfId_IconaPrimoScenario);
                                    break;
                                case 2:
                                    _cnf.Add(ProtocolParser.cnfId_PulsanteSecondoScenario);
                                    _cnf.Add(ProtocolParser.cnfId_IconaSecondoScenario);
                                    break;
                                case 3:
                                    _cnf.Add(ProtocolParser.cnfId_PulsanteTerzoScenario);
                                    _cnf.Add(ProtocolParser.cnfId_IconaTerzoScenario);
                                    break;
                                case 4:
                                    _cnf.Add(ProtocolParser.cnfId_PulsanteQuartoScenario);
                                    _cnf.Add(ProtocolParser.cnfId_IconaQuartoScenario);
                                    break;
                            }

                            // The scenario number is sent one higher than stored, e.g. XML 2 goes
                            // out as "03" with size 4, and SetXMLAfterUpload subtracts 1 again.
                            // The icon comes from index 2 of the scenario array; index 1 holds the
                            // button text used by DownloadCustomText.
                            int pulsant = int.Parse(scenario[0]) + 1;
                            _value.Add(GetEncodedValueForDW(pulsant, 4));

                            int iconNumber = int.Parse(scenario[2]);
                            _value.Add(GetEncodedValueForDW(iconNumber, 4));
                        }
                        break;
                    case Functions.DiffusioneSonora:
                        // Any exception in this block is only logged, and the DWC frame is still
                        // sent with the pairs added before it.
                        try
                        {
                            _cnf.Add(ProtocolParser.cnfId_SorgentePredefinita);
                            _value.Add(GetEncodedValueForDW(XMLManager.GetDefaultSource(), 2));
                            LogManager.Log("<DiffusioneSonora> default source: "
                                + GetEncodedValueForDW(XMLManager.GetDefaultSource(), 2));

                            int sourceNum = XMLManager.GetDiffSourceNum();
                            LogManager.Log("<DiffusioneSonora> source num: " + XMLManager.GetDiffSourceNum());
                            for (int i = 1; i <= 4; i++)
                            {
                                string[] src = XMLManager.GetDiffSource(i);
                                LogManager.Log("<DiffusioneSonora> source" + i + ": "
                                    + XMLManager.GetDiffSource(i)[0] + "|"
                                    + XMLManager.GetDiffSource(i)[1] + "|"
                                    + XMLManager.GetDiffSource(i)[2]);
                                switch (i)
                                {
                                    case 1:
                                        _cnf.Add(ProtocolParser.cnfId_TipoSorgente1);
                                        break;
                                    case 2:
                                        _cnf.Add(ProtocolParser.cnfId_TipoSorgente2);
                                        break;
                                    case 3:
                                        _cnf.Add(ProtocolParser.cnfId_TipoSorgente3);
                                        break;
                                    case 4:
                                        _cnf.Add(ProtocolParser.cnfId_TipoSorgente4);
                                        break;
                                }
                                // Sources beyond the configured count are sent as "F". Configured
                                // ones invert the XML flag: src[2] "1" sends "0", anything else
                                // sends "1". With sourceNum 2 and flags "1", "0" the device gets
                                // 0, 1, F, F; SetXMLAfterUpload reverses this.
                                if (i > sourceNum)
                                {
                                    _value.Add(GetEncodedValueForDW("F", 2));
                                    LogManager.Log("<DiffusioneSonora> source" + i + ": trasmesso F");
                                }
                                else
                                {
                                    _value.Add(src[2] == "1" ? GetEncodedValueForDW("0", 2) : GetEncodedValueForDW("1", 2));
                                    LogManager.Log("<DiffusioneSonora> source" + i + ": trasmesso " + (src[2] == "1" ? "0" : "1"));
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            LogManager.Log("<DiffusioneSonora>: " + exc.Message);
                        }
                        break;
                    case Functions.TermoregolazioneMODa:
                    case Functions.TermoregolazioneMODb:
                        _cnf.Add(ProtocolParser.cnfId_Sla);
                        int sla = XMLManager.GetTermoSla();
                        // The SLA value goes out as a single units digit, so 10 would be sent as
                        // "0".
                        _value.Add(GetEncodedValueForDW(sla, 2));
                        break;
                }
                #endregion
                LogManager.Log("<DiffusioneSonora> cnf: " + _cnf + " value: " + _value);

                LogManager.Log("[DownloadConfig] invio dati configurazione");
                DownloadParamArray(commManager, worker, e, _cnf, _value, ProtocolParser.ProtocolFunctions.DWC);
                worker.ReportProgress(100
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("DWC_SendConfigurationOK")));
                LogManager.Log("<> [DownloadConfig] OK");
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][DownloadConfig]");
                throw;
            }
        }
        /// <summary>
        /// Only Scenari sends a DWT frame. For the other functions nothing is sent, but progress
        /// still reaches 100.
        /// </summary>
        public static void DownloadCustomText(
                CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("--> [DownloadCustomText]");
                worker.ReportProgress(10
                        , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                        , GenericUtility.RM.GetString("DWT_SendCustomText"))
                        );
                Functions func = XMLManager.GetProjectFunction();

                ArrayList _cnf = new ArrayList();
                ArrayList _value = new ArrayList();
                switch (func)
                {
                    case Functions.Scenari:
                        for (int i = 1, scenCount = 4; i <= scenCount; i++)
                        {
                            switch (i)
                            {
                                case 1:
                                    _cnf.Add(ProtocolParser.cnfId_Scen_NomeScenario1);
                                    break;
                                case 2:
                                    _cnf.Add(ProtocolParser.cnfId_Scen_NomeScenario2);
                                    break;
                                case 3:
                                    _cnf.Add(ProtocolParser.cnfId_Scen_NomeScenario3);
                                    break;
                                case 4:
                                    _cnf.Add(ProtocolParser.cnfId_Scen_NomeScenario4);
                                    break;
                            }
                            // Index 1 of each scenario array is the button text.
                            string scenTxt = XMLManager.GetScenScenario(i)[1];
                            //Testi descrittivi dei pulsanti scenario sono stringhe unicode non superiori a 16 byte
                            scenTxt = scenTxt.PadRight(8, ' ');
                            // Padding to eight characters fills the 16-byte field with encoded
                            // spaces instead of zero bytes. A name longer than eight characters
                            // encodes to more than 16 bytes and GetUnicodeBytesFromStringParam
                            // throws. SetXMLAfterUpload trims the padding on upload.
                            byte[] scenByteArray = GetUnicodeBytesFromStringParam(scenTxt, 16);

                            _value.Add(scenByteArray);
                        }
                        LogManager.Log("[DownloadCustomText] invio testi parsonalizzati");
                        DownloadParamArray(commManager, worker, e, _cnf, _value, ProtocolParser.ProtocolFunctions.DWT);
                        break;
                }
                worker.ReportProgress(100
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("DWT_SendCustomTextOK")));
                LogManager.Log("<> [DownloadCustomText] OK");
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][DownloadCustomText]");
                throw;
            }
        }

        /// <summary>
        /// Puts cnf[i] and value[i] into one argument row each and sends all rows in one frame of
        /// the given function; QueryDevice then requires an ACK. value must have at least as many
        /// items as cnf.
        /// </summary>
        private static void DownloadParamArray(
                CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e
                , IList cnf
                , IList value
                , ProtocolParser.ProtocolFunctions function)
        {
            object[][] args = new object[cnf.Count][];
            for (int i = 0; i < cnf.Count; i++)
            {
                args[i] = new object[] { cnf[i], value[i] };
            }
            QueryDevice(function, args, commManager, worker, e);
        }
        #endregion

        #region Firmware update
        /// <summary>
        /// Uses the style-based EEPROM file; only UpdFirmware's follow-up step forces the brand
        /// default image.
        /// </summary>
        private static void UpdateFirmware(
            int updateMode
            , CommunicationManager commManager
            , BackgroundWorker worker
            , DoWorkEventArgs e)
        {
            UpdateFirmware(false, updateMode, commManager, worker, e);
        }
        /// <summary>
        /// Runs the PIC bootloader update and/or the EEPROM image transfer, as selected by the bits
        /// in updateMode, PIC first. The serial port is closed while PICBootManagerMainClass works
        /// on the same COM number and reopened afterwards. The outer finally reopens it in every
        /// case.
        /// </summary>
        private static void UpdateFirmware(
                bool forceDefaultSkin
                , int updateMode
                , CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            LogManager.Log("[ProtocolUtility][UpdateFirmware]");
            LogManager.Log("Mode:" + updateMode);
            // The cast requires an RS232Manager. The port number is kept so the same port can be
            // reopened after the PIC tools release it.
            int commPort = ((RS232Manager)commManager).CurrentCOMPort;
            string firmwareFolderBL = AppFolderManager.GetFolder(FolderTypes.ServicePackTempFolder);
            string firmwareFolderEEprom = AppFolderManager.GetFolder(FolderTypes.PermanentFwFilesFolder);
            try
            {
                if ((updateMode & (int)UpdateMode.PicUpdate) == (int)UpdateMode.PicUpdate)
                {
                    if (!((RS232Manager)commManager).IsOpen())
                    {
                        ((RS232Manager)commManager).OpenPort(commPort);
                    }

                    if ((updateMode & (int)UpdateMode.AskRESET) == (int)UpdateMode.AskRESET)
                    {
                        // UFW is written without reading a reply; the 500 ms pause follows before
                        // the port is closed and handed over.
                        QueryDevice(ProtocolParser.ProtocolFunctions.UFW, commManager, worker, e);
                    }
                    System.Threading.Thread.Sleep(500);

                    string firmwareFile = Path.Combine(firmwareFolderBL, Firmware_Filename_BootLoader);
                    ((RS232Manager)commManager).ClosePort();
                    int returnValue = 0;
                    PICBootManagerMainClass picUpdate = new PICBootManagerMainClass();
                    try
                    {
                        string iniPath = Path.Combine(AppFolderManager.GetFolder(FolderTypes.IniFolder), picIniFile);
                        LogManager.Log("iniFile: " + iniPath);
                        string logPath = AppFolderManager.GetFolder(FolderTypes.LogFolder);
                        picUpdate.Init(ref firmwareFile, ref logPath, ref iniPath);
                        // Each bootloader step reports through returnValue, and any nonzero value
                        // stops the sequence with its ErrorCodeToString message. The order is
                        // fixed: PresetPic, MakeSingleDump, ConnectPIC, ErasePIC, Write2PIC.
                        worker.ReportProgress(5, new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage, GenericUtility.RM.GetString("UFW_PresetPIC")));
                        LogManager.Log("PresetPic...");
                        picUpdate.PresetPic(ref commPort, ref returnValue);
                        LogManager.Log("PresetPic retval: " + returnValue);
                        if (returnValue != 0)
                        {
                            LogManager.Log("PresetPic error!");
                            throw new BTException(ErrorCodeToString(returnValue));
                        }

                        worker.ReportProgress(10, new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage, GenericUtility.RM.GetString("UFW_MakeSingleDump")));
                        LogManager.Log("MakeSingleDump...");
                        picUpdate.MakeSingleDump(ref firmwareFile, ref returnValue);
                        LogManager.Log("MakeSingleDump retval: " + returnValue);
                        if (returnValue != 0)
                        {
                            LogManager.Log("MakeSingleDump error!");
                            throw new BTException(ErrorCodeToString(returnValue));
                        }

                        worker.ReportProgress(20, new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage, GenericUtility.RM.GetString("UFW_ConnectPIC")));
                        LogManager.Log("ConnectPIC...");
                        picUpdate.ConnectPIC(ref commPort, ref returnValue);
                        LogManager.Log("ConnectPIC retval: " + returnValue);
                        if (returnValue != 0)
                        {
                            LogManager.Log("ConnectPIC error!");
                            throw new BTException(ErrorCodeToString(returnValue));
                        }

                        worker.ReportProgress(30, new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage, GenericUtility.RM.GetString("UFW_ErasePIC")));
                        bool flash = true; //flash passes must be even (they are incremented by 2)
                        bool EEprom = true; //EEprom passes must be even (they are incremented by 2)
                        LogManager.Log("ErasePIC...");
                        worker.ReportProgress(0, new OperationState(OperationState.OpType.StartStop10MinProgress));
                        picUpdate.ErasePIC(ref flash, ref EEprom, ref returnValue);
                        LogManager.Log("ErasePIC retval: " + returnValue);
                        if (returnValue != 0)
                        {
                            LogManager.Log("ErasePIC error!");
                            throw new BTException(ErrorCodeToString(returnValue));
                        }

                        worker.ReportProgress(50, new OperationState(OperationState.OpType.ReportMsgStatusOnly, GenericUtility.RM.GetString("UFW_Write2PIC")));
                        worker.ReportProgress(0, new OperationState(OperationState.OpType.StartRotatingBar));
                        LogManager.Log("Write2PIC...");
                        picUpdate.Write2PIC(ref returnValue);
                        LogManager.Log("Write2PIC retval: " + returnValue);
                        worker.ReportProgress(0, new OperationState(OperationState.OpType.StartStop10MinProgress));
                        if (returnValue != 0)
                        {
                            LogManager.Log("Write2PIC error!");
                            throw new BTException(ErrorCodeToString(returnValue));
                        }

                    }
                    catch (Exception ex)
                    {
                        LogManager.LogException(ex, "[ProtocolUtility][UpdateFirmware]");
                        throw;
                    }
                    finally
                    {
                        // DisconnectPic runs even after a failed step, and its returnValue is only
                        // logged, so a disconnect error never replaces the original exception.
                        worker.ReportProgress(90, new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage, GenericUtility.RM.GetString("UFW_DisconnectPic")));
                        LogManager.Log("DisconnectPic...");
                        picUpdate.DisconnectPic(ref returnValue);
                        LogManager.Log("DisconnectPic retval: " + returnValue);
                    }

                    System.Threading.Thread.Sleep(500);

                    if (!((RS232Manager)commManager).IsOpen())
                    {
                        ((RS232Manager)commManager).OpenPort(commPort);
                    }

                    worker.ReportProgress(0, new OperationState(OperationState.OpType.StartRotatingBar, GenericUtility.RM.GetString("UFW_Reset")));
                    LogManager.Log("--> [UpdFirmware] invio RESET....");
                    #region RESET NON CHIEDERE RISPOSTA, NON LA MANDA
                    // QueryDevice returns right after writing RESET without reading. The 15 s wait
                    // that follows delays every later exchange on this port, including the PR
                    // retries of the EEPROM step.
                    QueryDevice(ProtocolParser.ProtocolFunctions.RESET, commManager, worker, e);

                    LogManager.Log("--> [UpdFirmware] ... OK");
                    #endregion
                    LogManager.Log("--> [UpdFirmware] 15000ms sleep");
                    System.Threading.Thread.Sleep(15000);
                    LogManager.Log("--> [UpdFirmware] 15000ms sleep finished");
                    try
                    {
                        // Story.SkinStory holds the skin version from the last PR parsed by
                        // DoAuthentication; below 2 the user is only warned.
                        if (Story.SkinStory < 2)
                        {
                            MessageBox.Show(GenericUtility.RM.GetString("error_skin"), GenericUtility.RM.GetString("warning"),
                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                    }
                    catch (Exception ex)
                    {
                        LogManager.LogException(ex, "[ProtocolUtility][UplConfiguration]");
                        if (ex is BTException)
                        {
                            throw;
                        }
                        else
                        {
                            throw new BTException((GenericUtility.RM.GetString("internalError")), ex); ;
                        }
                    }
                }

                // EEPROM step: a PR reply must arrive within three attempts, then one DWE frame
                // per 128-byte packet is sent, each needing an ACK.
                if ((updateMode & (int)UpdateMode.EepromUpdate) == (int)UpdateMode.EepromUpdate)
                {
                    worker.ReportProgress(5, new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage, GenericUtility.RM.GetString("UFW_InitUpdateEEpromImg")));
                    System.Threading.Thread.Sleep(500);

                    if (!((RS232Manager)commManager).IsOpen())
                    {
                        ((RS232Manager)commManager).OpenPort(commPort);
                    }
                    // Attempts 1 and 2 swallow the failure; the third rethrows it. No ACK is
                    // written after the PR reply here.
                    for (int i = 1; i <= 3; i++)
                    {
                        try
                        {
                            LogManager.Log("[ProtocolUtility][UpdateFirmware] richiesta PR tentativo: " + i);
                            QueryDevice(ProtocolParser.ProtocolFunctions.PR, commManager, worker, e);
                            break;
                        }
                        catch
                        {
                            if (i >= 3)
                            {
                                LogManager.Log("[ProtocolUtility][UpdateFirmware] impossibile comunicare col dispositivo");
                                throw;
                            }
                        }
                    }
                    worker.ReportProgress(10, new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage, GenericUtility.RM.GetString("UFW_EEpromImg_FileAnalisys")));
                    string firmwareFile;
                    // GetDefaultFirmwareFilename returns String.Empty for brands other than Polyx
                    // and Axolute Dark; File.Exists rejects that, giving BTException 3012.
                    if (forceDefaultSkin)
                    {
                        firmwareFile = GetDefaultFirmwareFilename(firmwareFolderEEprom);
                    }
                    else
                    {
                        firmwareFile = GetFirmwareFilenameFromStyle(GenericUtility.Style, firmwareFolderEEprom);
                    }
                    bool firmwareFilePresent = File.Exists(firmwareFile);
                    if (!firmwareFilePresent)
                    {
                        throw new BTException(3012
                            , GenericUtility.RM.GetString("UFW_EEpromImg_FileNotFound"));
                    }
                    ArrayList packetArray = SetupPackets(firmwareFile);

                    int packetNum = 0;
                    worker.ReportProgress(20, new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage, GenericUtility.RM.GetString("DWE_SendData")));
                    foreach (byte[] packet in packetArray)
                    {
                        // Progress is packetNum * 100 / count in integer arithmetic; three packets
                        // report 33, 66 and 100.
                        packetNum++;
                        // update min & percentages
                        worker.ReportProgress(((packetNum * 100) / packetArray.Count)
                            , new OperationState(OperationState.OpType.ReportPercentageOnly));
                        // this additional array has been added to match the signature of QueryDevice
                        byte[] packetNumHexArray = IntToHexByteArray(packetNum, 4);
                        // Each DWE frame has two argument rows: the packet's byte offset as 4
                        // bytes from IntToHexByteArray, and the 128 data bytes. A missing ACK
                        // throws DWE_noresponse and stops the transfer partway.
                        QueryDevice(ProtocolParser.ProtocolFunctions.DWE, new object[][] { new Object[] { packetNumHexArray }, new Object[] { packet } }, commManager, worker, e);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][UpdateFirmwareBootloader]");

                // Exact type check: a BTException passes unchanged, anything else becomes 3011.
                if (ex.GetType() == typeof(BTException))
                {
                    throw;
                }
                else
                {
                    throw new BTException(3011
                        , GenericUtility.RM.GetString("errorDuringFirmwareUpdate")
                        );
                }
            }
            finally
            {
                // Makes sure the port is open when control returns to the caller, whether the
                // update succeeded or failed.
                if (!((RS232Manager)commManager).IsOpen())
                {
                    ((RS232Manager)commManager).OpenPort(commPort);
                }
            }

        }
        #endregion

        #region upload protocol
        /// <summary>
        /// Sends UPC and reads fields of the first parameter array. Indexes 0 and 1 are common; the
        /// rest depend on func: Scenari 2 to 9 (four number/icon pairs), Termoregolazione 2 (SLA),
        /// DiffusioneSonora 2 to 6 (default source, four types). Unused slots get "" and
        /// two-element empty arrays, so SetXMLAfterUpload's log line can index every field.
        /// </summary>
        private static ConfigResult UploadConfig(
                Functions func
                , CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("--> [UploadConfig]");
                worker.ReportProgress(10
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("UPC_ReceiveConfiguration")));
                string[][] res = QueryDevice(ProtocolParser.ProtocolFunctions.UPC, commManager, worker, e);
                string moduleA = res[0][0];
                // dati upload generico
                string modulePL = res[0][1];

                ConfigResult cfg;

                switch (func)
                {
                    case Functions.Scenari:
                        string[] scenNumIco1 = { res[0][2], res[0][3] },
                                    scenNumIco2 = { res[0][4], res[0][5] },
                                    scenNumIco3 = { res[0][6], res[0][7] },
                                    scenNumIco4 = { res[0][8], res[0][9] };

                        cfg = new ConfigResult(moduleA, modulePL, scenNumIco1, scenNumIco2, scenNumIco3, scenNumIco4, "", "", "", "", "", "", "");
                        break;
                    case Functions.TermoregolazioneMODa:
                    case Functions.TermoregolazioneMODb:
                        string termoSLA = res[0][2];
                        cfg = new ConfigResult(moduleA, modulePL, new string[] { "", "" }, new string[] { "", "" }, new string[] { "", "" }, new string[] { "", "" }, "", termoSLA, "", "", "", "", "");
                        break;
                    case Functions.DiffusioneSonora:
                        string sdir = res[0][2],
                                    type1 = res[0][3],
                                    type2 = res[0][4],
                                    type3 = res[0][5],
                                    type4 = res[0][6];
                        cfg = new ConfigResult(moduleA, modulePL, new string[] { "", "" }, new string[] { "", "" }, new string[] { "", "" }, new string[] { "", "" }, "", "", sdir, type1, type2, type3, type4);
                        break;
                    default:
                        // Right-to-left themes get the message without the function name.
                        throw new BTException(GenericUtility.ThemeParser.RightToLeft ? GenericUtility.RM.GetString("UPC_Error_UnsupportedFunction") : GenericUtility.RM.GetString("UPC_Error_UnsupportedFunction", func.ToString()));
                }
                worker.ReportProgress(100
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("uploadOK")));
                LogManager.Log("<> [UploadConfig] OK");
                return cfg;
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][UploadConfig]");
                throw;
            }
        }

        /// <summary>
        /// Always sends UPT, whatever the function. Only Scenari turns the first four fields into a
        /// CustomTextResult; the other supported functions return null, and any other function
        /// throws.
        /// </summary>
        private static CustomTextResult UploadCustomText(
                Functions func
                , CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e
                )
        {
            try
            {
                LogManager.Log("--> [UploadCustomText]");
                worker.ReportProgress(10
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("UPT_ReceiveCustomText")));
                string[][] res = QueryDevice(ProtocolParser.ProtocolFunctions.UPT, commManager, worker, e);
                CustomTextResult customTxtResult = null;
                switch (func)
                {
                    case Functions.Scenari:
                        string scenText1 = res[0][0],
                                    scenText2 = res[0][1],
                                    scenText3 = res[0][2],
                                    scenText4 = res[0][3];
                        customTxtResult = new CustomTextResult(scenText1, scenText2, scenText3, scenText4);
                        break;
                    case Functions.TermoregolazioneMODa:
                    case Functions.TermoregolazioneMODb:
                    case Functions.DiffusioneSonora:
                        break;
                    default:
                        throw new BTException(GenericUtility.RM.GetString("UPT_Error_UnsupportedFunction", func.ToString()));
                }
                worker.ReportProgress(100
                    , new OperationState(OperationState.OpType.ReportMsgStatusAndPercentage
                    , GenericUtility.RM.GetString("uploadTxtOK")));
                LogManager.Log("<> [UploadCustomText] OK");
                return customTxtResult;
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][UploadCustomText]");
                throw;
            }
        }
        #endregion

        #region XML manager
        /// <summary>
        /// Writes the uploaded values into the project XML, reversing the encodings used by the
        /// download methods. A failed TryParse throws a BTException, a failed int.Parse throws
        /// FormatException, and either leaves the XML partly written.
        /// </summary>
        private static void SetXMLAfterUpload(
                Functions func
                , PhysicalParametersResult phyParamsResult
                , ConfigResult configResult
                , CustomTextResult customTextResult)
        {
            try
            {
                LogManager.Log("--> [SetXMLAfterUpload]");
                LogManager.Log("-PHYPARAMSRESULT "
                + phyParamsResult.Language + "|"
                + phyParamsResult.Function + "|"
                + phyParamsResult.Brightness + "|"
                + phyParamsResult.Clock + "|"
                + phyParamsResult.Screensaver);
                LogManager.Log("-CONFIGRESULT: "
                + configResult.A + "|"
                + configResult.PL + "|"
                + configResult.ScenNumIco1[0] + "," + configResult.ScenNumIco1[1] + "|"
                + configResult.ScenNumIco2[0] + "," + configResult.ScenNumIco2[1] + "|"
                + configResult.ScenNumIco3[0] + "," + configResult.ScenNumIco3[1] + "|"
                + configResult.ScenNumIco4[0] + "," + configResult.ScenNumIco4[1] + "|"
                + configResult.TermoFancoil + "|"
                + configResult.TermoSLA + "|"
                + configResult.DiffSdir + "|"
                + configResult.DiffType1 + "|"
                + configResult.DiffType2 + "|"
                + configResult.DiffType3 + "|"
                + configResult.DiffType4);
                // customTextResult is non-null only for Scenari, so it is read only then.
                if (func == Functions.Scenari)
                {
                    LogManager.Log("-TEXTRESULT: "
                    + customTextResult.ScenText1 + "|"
                    + customTextResult.ScenText2 + "|"
                    + customTextResult.ScenText3 + "|"
                    + customTextResult.ScenText4);
                }

                // Inserito qua perchè prima caricava l'xml con una stringa inesistente a seguito dell'upload
                GenericUtility.GetXMLfromDLL();

                #region generici
                LogManager.Log(">Language");
                int lang;
                // Language and brightness use TryParse so that the message can quote the bad
                // value.
                if (!int.TryParse(phyParamsResult.Language, out lang))
                {
                    throw new BTException(GenericUtility.RM.GetString("UPC_Error_LangCode", phyParamsResult.Language));
                }
                XMLManager.SetLanguage(lang);

                LogManager.Log(">Function");
                // Undefined or any other value is refused before the function is written to the
                // XML.
                switch (func)
                {
                    case Functions.Scenari:
                    case Functions.DiffusioneSonora:
                    case Functions.TermoregolazioneMODa:
                    case Functions.TermoregolazioneMODb:
                        break;
                    default:
                        throw new BTException(GenericUtility.RM.GetString("UPC_Error_Func"));
                }
                XMLManager.SetProjectFunction(func);

                LogManager.Log(">Luminosita");
                int br;
                if (!int.TryParse(phyParamsResult.Brightness, out br))
                {
                    throw new BTException(GenericUtility.RM.GetString("UPC_Error_BrightnessValue", phyParamsResult.Brightness));
                }
                XMLManager.SetBrightness(br);

                LogManager.Log(">Orologio");
                XMLManager.SetDateTime(phyParamsResult.Clock);

                LogManager.Log(">Screensaver");
                XMLManager.SetScreensaver(phyParamsResult.Screensaver);
                #endregion

                #region configurazione specifica della funzione
                switch (func)
                {
                    case Functions.Scenari:
                        LogManager.Log(">Scenari");
                        XMLManager.SetScenModuleA(int.Parse(configResult.A));
                        XMLManager.SetScenModulePL(int.Parse(configResult.PL));
                        // Device scenario numbers are one higher than the XML's: "3" is stored as
                        // 2, mirroring the +1 in DownloadConfig.
                        XMLManager.SetScenScenarioNum(1, int.Parse(configResult.ScenNumIco1[0]) - 1);
                        XMLManager.SetScenScenarioIcon(1, int.Parse(configResult.ScenNumIco1[1]));
                        XMLManager.SetScenScenarioNum(2, int.Parse(configResult.ScenNumIco2[0]) - 1);
                        XMLManager.SetScenScenarioIcon(2, int.Parse(configResult.ScenNumIco2[1]));
                        XMLManager.SetScenScenarioNum(3, int.Parse(configResult.ScenNumIco3[0]) - 1);
                        XMLManager.SetScenScenarioIcon(3, int.Parse(configResult.ScenNumIco3[1]));
                        XMLManager.SetScenScenarioNum(4, int.Parse(configResult.ScenNumIco4[0]) - 1);
                        XMLManager.SetScenScenarioIcon(4, int.Parse(configResult.ScenNumIco4[1]));
                        break;

                    case Functions.TermoregolazioneMODa:
                    case Functions.TermoregolazioneMODb:
                        LogManager.Log(">Termoregolazione");
                        // Going through int normalizes the text, e.g. "05" becomes "5", and makes
                        // non-numeric values throw.
                        XMLManager.SetTermoA(int.Parse(configResult.A).ToString());
                        XMLManager.SetTermoPL(int.Parse(configResult.PL).ToString());
                        XMLManager.SetTermoSla(int.Parse(configResult.TermoSLA));
                        break;

                    case Functions.DiffusioneSonora:
                        LogManager.Log(">DiffusioneSonora");
                        // "14" is stored back as "A", the reverse of DownloadConfig.
                        XMLManager.SetDiffAmplifierA(configResult.A == "14" ? "A" : configResult.A);
                        XMLManager.SetDiffAmplifierPF(int.Parse(configResult.PL));
                        int numF = 0;
                        // Each source type decodes "0" to 1, "1" to 0, and "F" to 0 while counting
                        // it unused; any other text gives 0 without counting. The source count
                        // becomes 4 minus the unused count: "0", "1", "F", "F" gives types 1, 0,
                        // 0, 0 and 2 sources.
                        for (int i = 1; i <= 4; i++)
                        {
                            int diffType = 0;
                            switch (i)
                            {
                                case 1:
                                    if (configResult.DiffType1 == "0")
                                    {
                                        diffType = 1;
                                    }
                                    else if (configResult.DiffType1 == "1")
                                    {
                                        diffType = 0;
                                    }
                                    else if (configResult.DiffType1 == "F")
                                    {
                                        diffType = 0;
                                        numF++;
                                    }
                                    XMLManager.SetDiffSourceType(i, diffType);
                                    break;
                                case 2:
                                    if (configResult.DiffType2 == "0")
                                    {
                                        diffType = 1;
                                    }
                                    else if (configResult.DiffType2 == "1")
                                    {
                                        diffType = 0;
                                    }
                                    else if (configResult.DiffType2 == "F")
                                    {
                                        diffType = 0;
                                        numF++;
                                    }
                                    XMLManager.SetDiffSourceType(i, diffType);

                                    break;
                                case 3:
                                    if (configResult.DiffType3 == "0")
                                    {
                                        diffType = 1;
                                    }
                                    else if (configResult.DiffType3 == "1")
                                    {
                                        diffType = 0;
                                    }
                                    else if (configResult.DiffType3 == "F")
                                    {
                                        diffType = 0;
                                        numF++;
                                    }
                                    XMLManager.SetDiffSourceType(i, diffType);
                                    break;
                                case 4:
                                    if (configResult.DiffType4 == "0")
                                    {
                                        diffType = 1;
                                    }
                                    else if (configResult.DiffType4 == "1")
                                    {
                                        diffType = 0;
                                    }
                                    else if (configResult.DiffType4 == "F")
                                    {
                                        diffType = 0;
                                        numF++;
                                    }
                                    XMLManager.SetDiffSourceType(i, diffType);
                                    break;
                            }
                        }
                        XMLManager.SetDiffSourceNum(4 - numF);
                        XMLManager.SetDefaultSource(int.Parse(configResult.DiffSdir));
                        break;
                }
                #endregion
                #region testi parsonalizzati
                switch (func)
                {
                    case Functions.Scenari:
                        LogManager.Log(">Scenari");
                        // Trim removes the space padding added by DownloadCustomText.
                        XMLManager.SetScenScenarioName(1, customTextResult.ScenText1.Trim());
                        XMLManager.SetScenScenarioName(2, customTextResult.ScenText2.Trim());
                        XMLManager.SetScenScenarioName(3, customTextResult.ScenText3.Trim());
                        XMLManager.SetScenScenarioName(4, customTextResult.ScenText4.Trim());
                        break;

                    case Functions.TermoregolazioneMODa:
                    case Functions.TermoregolazioneMODb:
                        break;

                    case Functions.DiffusioneSonora:
                        break;
                }
                #endregion
                LogManager.Log("<> [SetXMLAfterUpload] OK");
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][SetXMLAfterUpload]");
                throw;
            }
        }
        #endregion



        #region comunication
        /// <summary>
        /// Comanda chiusura comunicazione
        /// </summary>
        private static void Bye(
                CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("--> [Bye]");
                // Unlike QueryDevice, a failed Read here is not turned into a per-function
                // message; it is logged and rethrown as is.
                byte[] cmd = ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.BYE);
                commManager.Write(cmd, worker, e);
                byte[] rd = commManager.Read(worker, e);
                // parser is shared with QueryDevice and always holds the last parsed answer. An
                // invalid frame gives 3101, and any answer other than BYE gives 3100.
                parser = new ProtocolParser(rd);
                if (parser.IsValid())
                {
                    if (parser.GetProtocolFunction() != ProtocolParser.ProtocolFunctions.BYE)
                    {
                        throw new BTException(3100, GenericUtility.RM.GetString("errorDuringCommunicationClosing"));
                    }
                }
                else
                {
                    throw new BTException(3101, parser.GetErrorMsg());
                }

                LogManager.Log("<> [Bye] OK");
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][Bye]");
                throw;
            }
        }

        /// <summary>
        /// Comanda da inviare (BuildCmd DSP in CommandModule), invia con Write e richiede
        /// la risposta, invocando il metodo Read. La risposta è ritornata sotto
        /// forma di array di risposte alla richiesta, una per ogni modulo.
        /// </summary>
        /// <param name="fnc">Comanda da inviare (BuildCmd in CommandModule)</param>
        public static string[][] QueryDevice(
                ProtocolParser.ProtocolFunctions fnc
                , CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            // Chiama la funzione con argomenti == null
            return QueryDevice(fnc, null, commManager, worker, e);
        }

        /// <summary>
        /// Writes the frame built from fnc and args, reads one reply and validates it. UFW and
        /// RESET return null without reading. DWC, DWE, DWM and DWT must get an ACK; UPC, UPM, UPT
        /// and PR must get the same function back. Functions not listed accept any valid reply.
        /// Callers read the first parameter array of the result.
        /// </summary>
        public static string[][] QueryDevice(
                ProtocolParser.ProtocolFunctions fnc
                , object[][] args
                , CommunicationManager commManager
                , BackgroundWorker worker
                , DoWorkEventArgs e)
        {
            // Costruiamo il messaggio da inviare...
            byte[] cmd = ProtocolParser.BuildCmd(fnc, args);

            // e lo mandiamo...
            commManager.Write(cmd, worker, e);

            // Se il comando era l'update non serve leggere il buffer di uscita
            if (fnc == ProtocolParser.ProtocolFunctions.UFW || fnc == ProtocolParser.ProtocolFunctions.RESET)
            {
                LogManager.Log("--> exit QueryDevice");
                return null;
            }

            //...e vediamo cosa ci risponde!
            byte[] rd = null;


            try
            {
                rd = commManager.Read(worker, e);
            }
            catch (Exception)
            {
                // A failed read becomes a BTException carrying the no-response message of the
                // function that was sent.
                switch (fnc)
                {
                    case ProtocolParser.ProtocolFunctions.PR:
                        throw new BTException(GenericUtility.RM.GetString("PR_noresponse"));
                    case ProtocolParser.ProtocolFunctions.UPC:
                        throw new BTException(GenericUtility.RM.GetString("UPC_noresponse"));
                    case ProtocolParser.ProtocolFunctions.DWC:
                        throw new BTException(GenericUtility.RM.GetString("DWC_noresponse"));
                    case ProtocolParser.ProtocolFunctions.DWE:
                        throw new BTException(GenericUtility.RM.GetString("DWE_noresponse"));
                    case ProtocolParser.ProtocolFunctions.UPM:
                        throw new BTException(GenericUtility.RM.GetString("UPM_noresponse"));
                    case ProtocolParser.ProtocolFunctions.DWM:
                        throw new BTException(GenericUtility.RM.GetString("DWM_noresponse"));
                    case ProtocolParser.ProtocolFunctions.DWT:
                        throw new BTException(GenericUtility.RM.GetString("DWT_noresponse"));
                    case ProtocolParser.ProtocolFunctions.UPT:
                        throw new BTException(GenericUtility.RM.GetString("UPT_noresponse"));
                }
            }



            // Faccio il parsing della risposta
            parser = new ProtocolParser(rd);

            //Se la risposta è corretta...
            if (parser.IsValid())
            {
                // ...vediamo se la risposta è relativa a quello che ho richiesto
                switch (fnc)
                {
                    case ProtocolParser.ProtocolFunctions.DWC:
                        if (parser.GetProtocolFunction() != ProtocolParser.ProtocolFunctions.ACK)
                        {
                            throw new BTException(GenericUtility.RM.GetString("DWC_noresponse"));
                        }
                        break;
                    case ProtocolParser.ProtocolFunctions.DWE:
                        if (parser.GetProtocolFunction() != ProtocolParser.ProtocolFunctions.ACK)
                        {
                            throw new BTException(GenericUtility.RM.GetString("DWE_noresponse"));
                        }
                        break;
                    case ProtocolParser.ProtocolFunctions.DWM:
                        if (parser.GetProtocolFunction() != ProtocolParser.ProtocolFunctions.ACK)
                        {
                            throw new BTException(GenericUtility.RM.GetString("DWM_noresponse"));
                        }
                        break;
                    case ProtocolParser.ProtocolFunctions.DWT:
                        if (parser.GetProtocolFunction() != ProtocolParser.ProtocolFunctions.ACK)
                        {
                            throw new BTException(GenericUtility.RM.GetString("DWT_noresponse"));
                        }
                        break;
                    case ProtocolParser.ProtocolFunctions.UPC:
                        if (parser.GetProtocolFunction() != fnc)
                        {
                            throw new BTException(GenericUtility.RM.GetString("UPC_noresponse"));
                        }
                        break;
                    case ProtocolParser.ProtocolFunctions.UPM:
                        if (parser.GetProtocolFunction() != fnc)
                        {
                            throw new BTException(GenericUtility.RM.GetString("UPM_noresponse"));
                        }
                        break;
                    case ProtocolParser.ProtocolFunctions.UPT:
                        if (parser.GetProtocolFunction() != fnc)
                        {
                            throw new BTException(GenericUtility.RM.GetString("UPT_noresponse"));
                        }
                        break;
                    case ProtocolParser.ProtocolFunctions.PR:
                        if (parser.GetProtocolFunction() != fnc)
                        {
                            throw new BTException(GenericUtility.RM.GetString("PR_noresponse"));
                        }
                        break;
                }
            }
            else
            {
                // An invalid frame is reported with the parser's own error message.
                throw new BTException(parser.GetErrorMsg());
            }

            // Ritorniamo i dati ricevuti....
            return parser.GetParams();
        }
        #endregion
        #region compare versions
        /// <summary>
        /// Confronta la versione fw dell'articolo connesso con la versione fw del pacchetto xml
        /// </summary>
        /// <returns>
        /// eq se sono uguali
        /// gt se quella del dispositivo è maggiore
        /// lt se quella del dispositivo è minore
        /// </returns>
        public static CheckResult CompareVersions(string op1, string op2, PrecisionRequired precision)
        {
            // Splits both versions on '.' and pads each to three parts with "0", so "2" compares
            // as 2.0.0 and every precision can index parts 0 to 2.
            string[] split_op1 = op1.Split('.'),
               split_op2 = op2.Split('.');
            if (split_op1.Length < 3)
            {
                split_op1 = (string[])BTUtil.ReDimPreserve(split_op1, 3);
                for (int i = op1.Split('.').Length; i < 3; i++)
                {
                    split_op1[i] = "0";
                }
            }
            if (split_op2.Length < 3)
            {
                split_op2 = (string[])BTUtil.ReDimPreserve(split_op2, 3);
                for (int i = op2.Split('.').Length; i < 3; i++)
                {
                    split_op2[i] = "0";
                }
            }
            switch (precision)
            {
                case PrecisionRequired.vrb_downgradeCheck:// versione + revisione + build + check downgrade
                    int op1v0, op1v1, op1v2,
                        op2v0, op2v1, op2v2;
                    try
                    {
                        op1v0 = int.Parse(split_op1[0]);
                        op1v1 = int.Parse(split_op1[1]);
                        op1v2 = int.Parse(split_op1[2]);
                    }
                    catch (Exception ex)
                    {
                        LogManager.Log("[CompareVersions] fw version parsing error ! " + ex.StackTrace);
                        throw;
                    }
                    try
                    {
                        op2v0 = int.Parse(split_op2[0]);
                        op2v1 = int.Parse(split_op2[1]);
                        op2v2 = int.Parse(split_op2[2]);
                    }
                    catch (Exception ex)
                    {
                        LogManager.Log("[CommonProtocolUtility][CompareVersions] sp version parsing error! " + ex.StackTrace);
                        throw;
                    }

                    // With the same major version, a higher minor, or the same minor and a higher
                    // build, gives eq_downgrade: 2.3.0 against 2.2.9. Otherwise, 2.2.9 against
                    // 2.3.0 for instance, the result is eq. Different majors give lt or gt.
                    // Non-numeric parts are logged and rethrown.
                    if (op1v0 == op2v0)
                    {
                        if (
                                (op1v1 > op2v1) ||
                                (op1v1 == op2v1 && op1v2 > op2v2))
                        {
                            return CheckResult.eq_downgrade;
                        }
                        else
                        {
                            return CheckResult.eq;
                        }
                    }
                    else if (op1v0 < op2v0)
                    {
                        return CheckResult.lt;
                    }
                    else if (op1v0 > op2v0)
                    {
                        return CheckResult.gt;
                    }
                    break;
                case PrecisionRequired.v: //solo versione
                    // Compares only the first part: "3.1.4" against "2" gives gt.
                    if (int.Parse(split_op1[0]) == int.Parse(split_op2[0]))
                        return CheckResult.eq;
                    else if (int.Parse(split_op1[0]) > int.Parse(split_op2[0]))
                        return CheckResult.gt;
                    else if (int.Parse(split_op1[0]) < int.Parse(split_op2[0]))
                        return CheckResult.lt;
                    break;
                case PrecisionRequired.vr: // versione + revisione
                    // Compares the first two parts of a padded version; a "*" in either version
                    // skips that part, so "2.*" equals "2.5".
                    for (int i = 0; i < split_op1.Length - 1; i++)
                    {
                        if (split_op1[i].ToUpper() != "*" && split_op2[i].ToUpper() != "*")
                        {
                            if (int.Parse(split_op1[i]) > int.Parse(split_op2[i]))
                                return CheckResult.gt;
                            else if (int.Parse(split_op1[i]) < int.Parse(split_op2[i]))
                                return CheckResult.lt;
                        }
                    }
                    return CheckResult.eq;

                default: // case PrecisionRequired.vrb
                    // Compares every part of op1 left to right, skipping "*" parts; the first
                    // difference decides, so 2.1.3 against 2.1.10 is lt.
                    for (int i = 0; i < split_op1.Length; i++)
                    {
                        if (split_op1[i].ToUpper() != "*" && split_op2[i].ToUpper() != "*")
                        {
                            if (int.Parse(split_op1[i]) > int.Parse(split_op2[i]))
                                return CheckResult.gt;
                            else if (int.Parse(split_op1[i]) < int.Parse(split_op2[i]))
                                return CheckResult.lt;
                        }
                    }
                    return CheckResult.eq;
            }
            return CheckResult.undefined;

        }
        #endregion

        /// <summary>
        /// Maps GenericUtility.Style to its EEPROM image path in fwFolder. A style without its own
        /// file falls back to the brand default image.
        /// </summary>
        public static String GetFirmwareFilenameFromStyle(Styles style
               , string fwFolder)
        {
            switch (GenericUtility.Style)
            {
                case Styles.Polyx:
                    return Path.Combine(fwFolder, Firmware_Filename_style_Polyx);
                case Styles.AxoluteDark:
                    return Path.Combine(fwFolder, Firmware_Filename_style_Axolute);
                case Styles.Lexus:
                    return Path.Combine(fwFolder, Firmware_Filename_style_Lexus);
                case Styles.Default:
                    return Path.Combine(fwFolder, Firmware_Filename_style_Default);
                case Styles.Glass:
                    return Path.Combine(fwFolder, Firmware_Filename_style_Glass);
                case Styles.AxoluteLight:
                    return Path.Combine(fwFolder, Firmware_Filename_style_AxoluteLight);
                case Styles.Rainbow:
                    return Path.Combine(fwFolder, Firmware_Filename_style_Rainbow);
                default:
                    return GetDefaultFirmwareFilename(fwFolder);
            }
        }

        /// <summary>
        /// Polyx brand uses the Default style image and Axolute Dark brand the Axolute one. Any
        /// other brand gets String.Empty, which UpdateFirmware's File.Exists check turns into
        /// BTException 3012.
        /// </summary>
        public static String GetDefaultFirmwareFilename(string fwFolder)
        {
            if (ConfiguratorAttributes.BrandID == PolyxSkin)
            {
                return Path.Combine(fwFolder, Firmware_Filename_style_Default);
            }
            else if (ConfiguratorAttributes.BrandID == AxoluteDarkSkin)
            {
                return Path.Combine(fwFolder, Firmware_Filename_style_Axolute);
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Method to close all the comm-port of interest
        /// </summary>
        ///<param name="commDrv"></param>
        public static void CloseProtocolResources(RS232Manager commDrv)
        {
            // Accepts null and an already closed driver without error.
            if (commDrv != null)
            {
                if (commDrv.IsOpen())
                {
                    commDrv.ClosePort();
                }
            }
        }
        #endregion
        #endregion
        #endregion
    }
    #endregion
}
