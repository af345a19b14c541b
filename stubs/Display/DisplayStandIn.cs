// Stand-in for the wall display (a device), on the far end of a pseudo-terminal whose near end is
// the port the program opens. It speaks the frames of the program's ProtocolParser (two-byte
// units: SOH, command, STX, fields split by US and RS, ETX, XOR checksum, EOT), answers PR, UPM,
// UPC and UPT from its own state, and stores what DWM, DWC, DWT and DWE bring before it answers
// ACK, so that an upload after a download gives back what was downloaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Display
{
    public class DisplayStandIn
    {
        #region Constants
        private const byte SOH = 0x01, STX = 0x02, ETX = 0x03, EOT = 0x04, RS = 0x1e, US = 0x1f;
        private const byte ACK = 0x30, NACK = 0x31, PR = 0x35, DWM = 0x40, DWC = 0x41, DWT = 0x42,
            UPM = 0x43, UPC = 0x44, UPT = 0x45, BYE = 0x46, DWE = 0x50;
        /// <summary>
        /// A DWE frame: SOH, DWE, STX, a 4-byte offset, RS, a 128-byte packet, ETX, checksum, EOT.
        /// </summary>
        private const int DweLength = 146;
        /// <summary>
        /// The answer each query gives, and the one each download fills.
        /// </summary>
        private static readonly Dictionary<byte, string> Queries = new Dictionary<byte, string>
        {
            { PR, "PR" }, { UPM, "UPM" }, { UPC, "UPC" }, { UPT, "UPT" }, { DWM, "UPM" }, { DWC, "UPC" }, { DWT, "UPT" }
        };
        #endregion

        #region Private Members
        /// <summary>
        /// The answer to each query, field by field: PR (object, brand, firmware version as three
        /// digits, hardware release, skin version and type, configuration status), UPM (language,
        /// function, brightness, clock, screensaver), UPC (A, PL, then the function's fields) and
        /// UPT (the four scenario texts).
        /// </summary>
        private readonly Dictionary<string, string[]> _state = new Dictionary<string, string[]>();
        private readonly MemoryStream _images = new MemoryStream();
        private TextWriter _log = TextWriter.Null;
        private Stream _input;
        private Stream _output;
        #endregion

        #region Constructors
        /// <summary>
        /// The display's own defaults, then the lines NAME=field|field|... of stateFile when one
        /// is given.
        /// </summary>
        public DisplayStandIn(string stateFile)
        {
            _state["PR"] = new string[] { "07", "01", "100", "1", "24", "1" };
            _state["UPM"] = new string[] { "0", "1", "0", "0", "0" };
            _state["UPC"] = new string[] { "1", "1", "01", "00", "02", "02", "03", "04", "04", "06" };
            _state["UPT"] = new string[] { "Scen. 1", "Scen. 2", "Scen. 3", "Scen. 4" };
            if (stateFile == null)
                return;
            foreach (string line in File.ReadAllLines(stateFile))
            {
                int at = line.IndexOf('=');
                if (at > 0)
                    _state[line.Substring(0, at).Trim()] = line.Substring(at + 1).Split('|');
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The EEPROM images written by DWE, each packet at its offset.
        /// </summary>
        public byte[] Images
        {
            get { return _images.ToArray(); }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// DisplayStandIn.exe port [stateFile]: serves the port until its other end goes away.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: DisplayStandIn.exe port [stateFile]");
                return;
            }
            DisplayStandIn display = new DisplayStandIn(args.Length > 1 ? args[1] : null);
            display._log = Console.Out;
            display.Serve(args[0]);
        }

        /// <summary>
        /// Answers every frame that comes on the port until the port closes.
        /// </summary>
        public void Serve(string port)
        {
            try
            {
                // one stream each way: a stream that reads and writes would write back what it read
                using (_input = new FileStream(port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (_output = new FileStream(port, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                {
                    byte[] frame;
                    while ((frame = ReadFrame()) != null)
                        Answer(frame);
                }
            }
            catch (IOException)
            {
                // the other end of the pseudo-terminal is gone
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The next frame, from SOH to EOT; RESET (0f 0f 00 00 04) and stray bytes are read and
        /// dropped. Null at the end of the stream.
        /// </summary>
        private byte[] ReadFrame()
        {
            while (true)
            {
                byte[] unit = Read(2);
                if (unit == null)
                    return null;
                if (unit[0] == 0x0f && unit[1] == 0x0f)
                {
                    Read(3);
                    _log.WriteLine("RESET");
                    continue;
                }
                if (unit[0] != 0 || unit[1] != SOH)
                    continue;
                List<byte> frame = new List<byte>(unit);
                byte[] command = Read(2);
                frame.AddRange(command);
                if (command[1] == DWE)
                {
                    frame.AddRange(Read(DweLength - 4));
                    return frame.ToArray();
                }
                do
                {
                    unit = Read(2);
                    frame.AddRange(unit);
                } while (unit[0] != 0 || unit[1] != ETX);
                frame.AddRange(Read(4));
                return frame.ToArray();
            }
        }

        private byte[] Read(int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0; done < count; )
            {
                int read = _input.Read(buffer, done, count - done);
                if (read <= 0)
                    return null;
                done += read;
            }
            return buffer;
        }

        private void Answer(byte[] frame)
        {
            byte command = frame[3];
            int etx = command == DWE ? DweLength - 6 : frame.Length - 6;
            _log.WriteLine("Rx 0x" + command.ToString("x2") + ", " + frame.Length + " bytes");
            if (CheckSum(frame, etx + 2) != frame[etx + 3])
            {
                Send(NACK);
                return;
            }
            switch (command)
            {
                case PR:
                case UPM:
                case UPC:
                case UPT:
                    Send(command, _state[Queries[command]]);
                    break;
                case DWM:
                case DWC:
                case DWT:
                    _state[Queries[command]] = Fields(frame, etx);
                    Send(ACK);
                    break;
                case DWE:
                    _images.Position = (frame[6] << 24) | (frame[7] << 16) | (frame[8] << 8) | frame[9];
                    _images.Write(frame, 12, 128);
                    Send(ACK);
                    break;
                case BYE:
                    Send(BYE);
                    break;
                // ACK, NACK and UFW (the display restarts in its bootloader) get no answer
            }
        }

        /// <summary>
        /// The fields between STX and ETX: US and RS end a field, zero units are dropped and each
        /// other unit is one character.
        /// </summary>
        private static string[] Fields(byte[] frame, int etx)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            for (int i = 6; i < etx; i += 2)
            {
                if (frame[i] == 0 && (frame[i + 1] == US || frame[i + 1] == RS))
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else if (frame[i] != 0 || frame[i + 1] != 0)
                {
                    field.Append((char)((frame[i] << 8) | frame[i + 1]));
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        private void Send(byte command, params string[] fields)
        {
            List<byte> frame = new List<byte> { 0, SOH, 0, command, 0, STX };
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                    frame.AddRange(new byte[] { 0, US });
                foreach (char c in fields[i])
                    frame.AddRange(new byte[] { (byte)(c >> 8), (byte)c });
            }
            frame.AddRange(new byte[] { 0, ETX });
            byte[] bytes = frame.ToArray();
            frame.AddRange(new byte[] { 0, CheckSum(bytes, bytes.Length), 0, EOT });
            _output.Write(frame.ToArray(), 0, frame.Count);
            _output.Flush();
            _log.WriteLine("Tx 0x" + command.ToString("x2") + " " + string.Join("|", fields));
        }

        private static byte CheckSum(byte[] frame, int length)
        {
            byte sum = 0;
            for (int i = 0; i < length; i++)
                sum ^= frame[i];
            return sum;
        }
        #endregion
    }
}
