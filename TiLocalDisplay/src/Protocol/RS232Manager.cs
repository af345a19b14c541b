/*
 * Drives a serial link for the background protocol work: the constructor applies 57600 baud 8N1
 * settings and the ini read timeout, OpenPort binds the port by number, and Write and Read then
 * poll the port while a BackgroundWorker runs. Write sends one frame of at most 274 bytes and
 * waits for the output buffer to drain; Read collects bytes until an EOT control character shows
 * up or the timeout expires. Both loops check the worker for cancellation, set e.Cancel and return
 * early. Failures are logged and surface as BTException with codes from 4001 to 4008.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using calravia.TiLocalDisplay.Managers;
using calravia.TiLocalDisplay.Generic;
using calravia.TiLocalDisplay.Protocol;
using System.ComponentModel;
using calravia.common.Exceptions;
using calravia.common.utils;
using calravia.common.ResManager;


namespace calravia.TiLocalDisplay.Protocol
{    
    class RS232Manager:CommunicationManager
    {
        private const int ERR_OFFSET = 4000;
        /// <summary>
        /// The port object is handed in by the caller; this class configures, opens and closes it
        /// but never creates it.
        /// </summary>
        private SerialPort _myComm;
        /// <summary>
        /// Holds the number last passed to OpenPort, and is set even when opening then fails.
        /// </summary>
        private int _currentComPort;
        public int CurrentCOMPort   {
            get { return _currentComPort; }
            set { _currentComPort = value;  }
        }


        /// <summary>
        /// Largest frame Write accepts; a 275-byte array is rejected with code 4003 before anything
        /// is sent.
        /// </summary>
        static int maxWriteLen = 274;
        /// <summary>
        /// These fields are static, so a readTimeout loaded from the ini file by any instance's
        /// DoSettings applies to every RS232Manager afterwards. Values are milliseconds, compared
        /// against elapsed DateTime.Now time in the polling loops.
        /// </summary>
        static int defaultReadPortTimeout = 10000;
        static int defaultWritePortTimeout = 5000;
        /**********************************************
         * constructor
         * 
         **********************************************/
        public RS232Manager(SerialPort comDriver)
        {
            _myComm = comDriver;
            // Settings are applied here, before OpenPort, so the port opens already at 57600 8N1.
            DoSettings();
        }
        /**********************************************
         * 
         * 
         **********************************************/
        public void DoSettings()
        {
            try
            {
                LogManager.Log("[DoSettings] BaudRate=57600, DataBits=8, Parity=None, StopBits=One ...");

                _myComm.BaudRate = 57600;
                _myComm.DataBits = 8;
                _myComm.Parity = Parity.None;
                _myComm.StopBits = StopBits.One;

                LogManager.Log("[DoSettings] ...ok");
                
                //In ini file it is contained the read transmission timeout
                if (IniFileManager.HasEntry("Misc", "readTimeout"))
                {
                    try
                    {
                        // A non-numeric entry makes int.Parse throw and the inner catch keeps the
                        // current value, e.g. readTimeout=abc leaves 10000.
                        defaultReadPortTimeout = int.Parse(IniFileManager.GetValue("Misc", "readTimeout"));
                    }
                    catch (Exception) { } //Leave the default value
                }
				LogManager.Log("[debug] readTimeout={0}ms", defaultReadPortTimeout);
            }
            catch (Exception myException)
            {
                LogManager.LogException(myException, "[RS232Manager][DoSettings]");
                // Any failure while configuring is logged and rethrown unchanged, so the
                // constructor can fail with it.
                throw;
            }
        }

        /**********************************************
         * 
         * 
         **********************************************/
        public bool IsOpen()
        {
            return _myComm.IsOpen;
        }

        /**********************************************
         * 
         * 
         **********************************************/
        public bool ClosePort()
        {
            if (IsOpen())
                _myComm.Close();
            // Returns true whether or not the port was open.
            return true;
        }


        
        /**********************************************
         * Open serial port
         * 
         **********************************************/
        public bool OpenPort(int whichPort)
        {
            // Any exception while naming or opening the port yields false rather than propagating.
            try
            {
                CurrentCOMPort = whichPort;
                // Port names are built from the number, e.g. 3 gives COM3.
                _myComm.PortName = "COM" + whichPort;
                _myComm.Open();
                // Asks the runtime not to run the finalizer of the port's underlying stream.
                GC.SuppressFinalize(_myComm.BaseStream);
            }
            catch (Exception)
            {
                // open failed
                return false;
            }

            return _myComm.IsOpen;
        }

        /**********************************************
         * 
         * 
         **********************************************/
        public bool Write(System.Byte[] data, BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (!IsOpen())
            {
                // This check sits before the try block, so the 4001 error skips the logging in the
                // catch below.
                throw new BTException(4001, GenericUtility.RM.GetString("unavailablePort"));
            }
            try
            {
                if ((data == null) || (data.Length == 0))
                {
                    throw new BTException(4002, GenericUtility.RM.GetString("_nullData"));
                }
                if (data.Length > maxWriteLen)
                {
                    throw new BTException(4003, GenericUtility.RM.GetString("_dataTooLong",
                        new string[]{data.Length.ToString(), maxWriteLen.ToString()}));
                }
				
				try
				{
				    // A logging failure must not stop the send, so a fallback line is logged
				    // instead.
				    LogManager.Log("Tx: {0}", ProtocolParser.GetPrintableString(data));
				}
				catch(Exception)
				{
					LogManager.Log("Tx: stringa non riconosciuta");
				}
				
                int len = 0;
                bool writeCompleted = false;

                // The bytes are handed to the driver, which may still hold them; the loop below
                // polls BytesToWrite with no pause until it reaches zero or 5000 ms pass.
                _myComm.Write(data, 0, data.Length);
                // wait until all bytes have been transmitted.
                DateTime Tstart = DateTime.Now;
                double Telapsed;
                do
                {
                    Telapsed = (DateTime.Now - Tstart).TotalMilliseconds;

                    if (worker.CancellationPending == true)
                    {
                        e.Cancel = true;
                        // Cancellation returns false without throwing, so the caller must check
                        // e.Cancel rather than wait for an exception.
                        return false;

                    }

                    if ((_myComm.BytesToWrite == 0))
                    {
                        // This flag turns true when the buffer has drained,
                        // which is the success case.
                        writeCompleted = true;
                    }
                } while ((Telapsed < defaultWritePortTimeout) && (writeCompleted == false));
                len += data.Length;


                if (writeCompleted == false)
                {
                    // Reached when the output buffer still holds bytes once the write timeout has
                    // passed.
                    throw new BTException(4004, GenericUtility.RM.GetString("_writeErrorTimeout"));
                }

            }
            catch (Exception myException)
            {
                LogManager.LogException(myException, "[RS232Manager][Write]");
                // Only an exception of exactly type BTException keeps its code; any other,
                // including a derived type, is replaced by 4005.
                if (myException.GetType() == typeof(BTException))
                {
                    throw;
                }
                else
                {
                    throw new BTException(4005, GenericUtility.RM.GetString("_writeError"));
                }
            }
            return true;
            
        }

        public byte[] Read(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Uses the shared default, which DoSettings may have replaced from the ini file.
            return Read(defaultReadPortTimeout, worker, e);
        }
        /**********************************************
         * Read the port until the EOT is received
         **********************************************/
        public byte[] Read(int timeout, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Fixed 1024-byte receive buffer; a reply longer than that throws 4007 from inside the
            // loop.
            byte[] rebuf = new byte[1024];
            int indx = 0;
            /* Read the port until the EOT is received */
            bool EOTfound = false;
            byte[] lastPassBuffer = new byte[1024];
            double Telapsed = 0;
            try
            {
                DateTime Tstart = DateTime.Now;

                int LastBtRead = 0;
                int bytesToRead;
                do
                {
                    /* Evaluate if some new bytes are arrived */
                    bytesToRead = _myComm.BytesToRead;
                    if (bytesToRead != LastBtRead)
                    {
                        LastBtRead = bytesToRead;
                    }
                    for (int j = 0; j < bytesToRead; j++)
                    {
                        if (indx >= rebuf.Length)
                        {
                            throw new BTException(4007, GenericUtility.RM.GetString("_readError"));
                        }
                        rebuf[indx] = (byte)_myComm.ReadByte();
                        indx++;
                    }

                    /* Check if the EOT is arrived */
                    if (!BTUtil.CompareByteArrays(rebuf, lastPassBuffer))
                    {
                        // EOT counts as found only when the index returned is greater than zero.
                        EOTfound = (ProtocolParser.IndexOfControlChar(rebuf, ProtocolParser.ProtocolControlChar.EOT) > 0);
                        Array.Copy(rebuf, lastPassBuffer, indx);
                    }

                    Telapsed = (DateTime.Now - Tstart).TotalMilliseconds;

                    if (worker.CancellationPending == true)
                    {
                        e.Cancel = true;
                        // Cancellation returns null and drops any bytes already read.
                        return null;

                    }
                } while ((Telapsed < timeout) && (EOTfound == false));
            }
            catch (Exception myException)
            {
                LogManager.LogException(myException, "[RS232Manager][Read]");
                if (myException.GetType() == typeof(BTException))
                {
                    throw;
                }
                else
                {

                    throw new BTException(4007, GenericUtility.RM.GetString("_readError"));
                }
            }

            if (EOTfound == false)
            {
                // A timeout without EOT, including a reply that never arrived, throws 4008 after
                // the loop.
                throw new BTException(4008, GenericUtility.RM.GetString("_readErrorMissingEOT"));
            }

            /* resize the destination buffer*/
            byte[] dstVect = new byte[indx];
            Array.Copy(rebuf, dstVect, indx);

            /* clear the old buffer used in the Read */
            Array.Clear(rebuf, 0, rebuf.Length);
            LogManager.Log("Rx: {0}", ProtocolParser.GetPrintableString(dstVect));
            return dstVect;


        }
        public int GetReadDefaultTimeout()
        {
            return defaultReadPortTimeout;
        }

        /// <summary>
        /// The write timeout is never read from the ini file here, so this stays 5000 ms.
        /// </summary>
        public int GetWriteDefaultTimeout()
        {
            return defaultWritePortTimeout;
        }


        public byte[] GetACK()
        {
            throw new Exception("TODO GetACK");
        }

        public byte[] GetNACK()
        {
            throw new Exception("TODO GetNACK");
        }
    }
}
