// Stands in for PICBootManager's PICBootManagerMainClass, the bootloader ProtocolUtility.UpdateFirmwareBootloader drives to flash the display's PIC over a COM port.
// No PIC can be flashed here: each step checks what it is given (port, firmware file, order of the
// steps) and answers 0 or one of the codes ProtocolUtility.ErrorCodeToString maps.
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;

namespace PICBootManager
{
    public class PICBootManagerMainClass
    {
        private const int Ok = 0;
        private const int ComNotOpen = 10001;          // "comNotOpen"
        private const int CantCalculateCrc = 10002;    // "cantCalculateCrc": firmware file missing or unreadable
        private const int CrcNotValid = 10003;         // "crcNonValid": not a valid Intel HEX file
        private const int BootloaderInitError = 10014; // "bootloaderInitError": a step out of order

        private string _firmwareFile;
        private string _logPath;
        private string _iniPath;
        private bool _initialized;
        private bool _preset;
        private bool _connected;
        private byte[] _dump;

        /// <summary>Remembers the firmware file, the log folder and the bootloader's INI path.</summary>
        public void Init(ref string firmwareFile, ref string logPath, ref string iniPath)
        {
            _firmwareFile = firmwareFile;
            _logPath = logPath;
            _iniPath = iniPath;
            _initialized = true;
            _preset = _connected = false;
            _dump = null;
            Log("Init firmware=" + firmwareFile + " ini=" + iniPath);
        }

        /// <summary>Checks that COM{comPort} can be opened.</summary>
        public void PresetPic(ref int comPort, ref int returnValue)
        {
            if (!_initialized) returnValue = BootloaderInitError;
            else returnValue = CanOpenPort(comPort) ? Ok : ComNotOpen;
            _preset = returnValue == Ok;
            Log("PresetPic COM" + comPort + " -> " + returnValue);
        }

        /// <summary>Reads the firmware file and checks every Intel HEX record of it.</summary>
        public void MakeSingleDump(ref string firmwareFile, ref int returnValue)
        {
            _dump = null;
            string file = string.IsNullOrEmpty(firmwareFile) ? _firmwareFile : firmwareFile;
            string[] lines = null;
            if (!_initialized)
            {
                returnValue = BootloaderInitError;
            }
            else if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                returnValue = CantCalculateCrc;
            }
            else
            {
                try
                {
                    lines = File.ReadAllLines(file);
                }
                catch (Exception)
                {
                    lines = null;
                }
                if (lines == null)
                {
                    returnValue = CantCalculateCrc;
                }
                else
                {
                    _dump = ParseIntelHex(lines);
                    returnValue = _dump != null ? Ok : CrcNotValid;
                }
            }
            Log("MakeSingleDump " + file + " -> " + returnValue + (_dump != null ? " (" + _dump.Length + " data bytes)" : ""));
        }

        /// <summary>Checks again that COM{comPort} can be opened; on success the PIC counts as connected.</summary>
        public void ConnectPIC(ref int comPort, ref int returnValue)
        {
            if (!_initialized || !_preset) returnValue = BootloaderInitError;
            else returnValue = CanOpenPort(comPort) ? Ok : ComNotOpen;
            _connected = returnValue == Ok;
            Log("ConnectPIC COM" + comPort + " -> " + returnValue);
        }

        public void ErasePIC(ref bool flash, ref bool eeprom, ref int returnValue)
        {
            returnValue = ReadyCode();
            Log("ErasePIC flash=" + flash + " eeprom=" + eeprom + " -> " + returnValue);
        }

        public void Write2PIC(ref int returnValue)
        {
            returnValue = ReadyCode();
            Log("Write2PIC -> " + returnValue);
        }

        public void DisconnectPic(ref int returnValue)
        {
            _connected = false;
            _preset = false;
            returnValue = Ok;
            Log("DisconnectPic -> 0");
        }

        private int ReadyCode()
        {
            if (!_connected) return ComNotOpen;
            if (_dump == null) return BootloaderInitError;
            return Ok;
        }

        /// <summary>Opens and closes the port the caller numbers (3 is "COM3"; Mono opens that name as a path).</summary>
        private static bool CanOpenPort(int comPort)
        {
            if (comPort <= 0) return false;
            try
            {
                using (SerialPort port = new SerialPort("COM" + comPort.ToString(CultureInfo.InvariantCulture)))
                {
                    port.Open();
                    port.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The data bytes of an Intel HEX file, or null when a record is malformed, a checksum is
        /// wrong, or there is no data or no end record.
        /// </summary>
        private static byte[] ParseIntelHex(string[] lines)
        {
            MemoryStream data = new MemoryStream();
            bool end = false;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0) continue;
                if (end || line[0] != ':' || line.Length < 11 || (line.Length - 1) % 2 != 0) return null;

                byte[] record = new byte[(line.Length - 1) / 2];
                for (int i = 0; i < record.Length; i++)
                {
                    if (!byte.TryParse(line.Substring(1 + 2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out record[i])) return null;
                }
                if (record.Length != record[0] + 5) return null;

                int sum = 0;
                foreach (byte b in record) sum += b;
                if ((sum & 0xFF) != 0) return null;

                byte type = record[3];
                if (type == 0x00) data.Write(record, 4, record[0]);
                else if (type == 0x01) end = true;
                else if (type > 0x05) return null;
            }
            return end && data.Length > 0 ? data.ToArray() : null;
        }

        private void Log(string message)
        {
            // The caller hands a log folder; without one nothing is written.
            if (string.IsNullOrEmpty(_logPath) || !Directory.Exists(_logPath)) return;
            try
            {
                File.AppendAllText(Path.Combine(_logPath, "PICBootManager.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + message + Environment.NewLine);
            }
            catch (Exception)
            {
                // The log is optional.
            }
        }
    }
}
