/*
 * Helpers that find serial ports through an RS232Manager. EnumSerialPorts lists every port number
 * from 1 to 256 that opens. InitComm walks a range of ports and returns the first one that opens
 * and, when a test command is given, answers it with the expected text, as checked by
 * IsReadyForCommand. Progress and status messages go to the BackgroundWorker as OperationState
 * objects with percent -1. Errors are logged and surfaced as BTException.
 */
using System;
using calravia.common.Exceptions;
using System.ComponentModel;

using System.Windows.Forms;
using System.Text;

using calravia.common.utils;
using calravia.TiLocalDisplay.Generic;
using calravia.TiLocalDisplay.Managers;

namespace calravia.TiLocalDisplay.Protocol
{
    class RS232ProtocolUtility
    {
        private const int ERR_OFFSET = 5000;

        /// <summary>
        /// Each port is closed and then opened; when it opens, its number is appended as a string
        /// and the array grows by one, so ports 1 and 3 opening give {"1","3"}. The finally block
        /// closes the port, so none is left open on return or on error, and any exception is logged
        /// and replaced by BTException 5010.
        /// </summary>
        public static string[] EnumSerialPorts(Form ownerForm, RS232Manager commDrv)  {
			try {
				string[] ports = { };
				int portCount = 0;
				
				for (int i = 1; i <= 256; i++)
				{
					commDrv.ClosePort();
					if (commDrv.OpenPort(i))
					{
						portCount++;
						ports = (string[]) BTUtil.ReDimPreserve(ports, portCount);
						ports[portCount - 1] = i.ToString(); 
					}
				}
				return ports;
			}
			catch(Exception ex){
				LogManager.Log("!!! [RS232ProtocolUtility][EnumSerialPorts] " + ex.Message);
				throw new BTException(5010, GenericUtility.RM.GetString("cantGenerateNode"));
			}
            finally
            {
                commDrv.ClosePort();
            }
        }


        /// <summary>
        /// Open the port an testing the target
        /// </summary>
        /// <param name="commDrv"></param>
        /// <param name="testCommand"></param>
        /// <param name="expectedRes"></param>
        /// <param name="startPort"></param>
        /// <param name="endPort"></param>
        /// <returns>The port number</returns>
        static int InitComm(RS232Manager commDrv, byte[] testCommand, string expectedRes, int startPort, int endPort, BackgroundWorker worker, DoWorkEventArgs e) {
            // Runs the same search with force set to false.
            return InitComm(commDrv, testCommand, expectedRes, startPort, endPort, false, worker, e);
        }


        static int InitComm(RS232Manager commDrv, byte[] testCommand, string expectedRes, int startPort, int endPort, bool force, BackgroundWorker worker, DoWorkEventArgs e)
        {

            try
            {

                // The range is inclusive; if startPort is above endPort, nothing is tried and -1
                // is returned.
                for (int port = startPort; port <= endPort; port++) {

					// With right-to-left themes, the message is fetched without the port number.
					worker.ReportProgress(-1,
                        new OperationState(OperationState.OpType.StartRotatingBar, GenericUtility.ThemeParser.RightToLeft ? GenericUtility.RM.GetString("tryingToConnect"):GenericUtility.RM.GetString("tryingToConnect", port))                                
                        );


                    // Closing first releases the port opened on the previous pass before the next
                    // one is tried.
                    commDrv.ClosePort();
                    if (commDrv.OpenPort(port))
                    {
                        if (testCommand != null && testCommand.Length > 0)
                        {
							worker.ReportProgress(-1,
								new OperationState(OperationState.OpType.ReportMsgStatusOnly, GenericUtility.RM.GetString("verifyingDevice", port))
								);
                        	// Each port gets up to three write/read rounds, and the first success
                        	// returns the port still open for the caller.
                        	for (int j = 0; j < 3; j++)
                        	{
                            	if (IsReadyForCommand(commDrv, testCommand, expectedRes, false, worker, e))
                            	{
                                	worker.ReportProgress(-1, 
										new OperationState(OperationState.OpType.ReportMsgStatusOnly, GenericUtility.RM.GetString("deviceFound", port))
                                    );
									
									return port;
                        	   	}
                        	}
						}
                        else
                        {
                            // Without a test command, opening the port is taken as finding the
                            // device.
                            return port;
                        }
                    }

					// Reached both when the port does not open and when all three checks fail.
					worker.ReportProgress(-1, 
                        new OperationState(OperationState.OpType.ReportMsgStatusOnly, GenericUtility.RM.GetString("deviceNotFound", port))
                        );
                }
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[ProtocolUtility][UpdFirmware]");
                commDrv.ClosePort();
                // A BTException passes through unchanged; any other error is wrapped with the
                // internalError message and kept as the inner exception.
                if (ex is BTException)
                    throw;
                else
                    throw new BTException(GenericUtility.RM.GetString("internalError"), ex);
            }
            // No port in the range is the device: the last one tried is not left open.
            commDrv.ClosePort();
            return -1;
        }

        /// <summary>
        /// Test the actual port where communicateManager is attached to
        /// checks whether the device responses to a command
        /// </summary>
        /// <param name="commDrv"></param>
        /// <param name="commandString">comand string to be sent</param>
        /// <param name="ackString">the expected ack string at the end of the execution of the command string</param>
        /// <returns>TRUE if the device responds</returns>
        static bool IsReadyForCommand(RS232Manager commDrv, byte[] testCommand, string ackString, bool force, BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
				worker.ReportProgress(-1, 
                    new OperationState(OperationState.OpType.ReportMsgStatusOnly, GenericUtility.RM.GetString("sendingData"))
                    );
				worker.ReportProgress(-1, new OperationState(OperationState.OpType.StartRotatingBar));
				commDrv.Write(testCommand, worker, e);
                byte[] reply;
                try
                {
                    // A BTException from Read counts as no answer, so InitComm moves on to its
                    // next attempt instead of failing the whole search.
                    reply = commDrv.Read(worker, e);
                }
                catch (BTException)
                {
                    return false;
                }
                // Read as the frame's two-byte units, only a reply that holds the expected
                // acknowledgement shows the device.
                return reply != null && Encoding.BigEndianUnicode.GetString(reply).Contains(ackString);
            }
            catch (Exception comEx)
            {
				// Any other error, including one from Write, is only logged and reported as not
				// ready.
				LogManager.Log("!!! [RS232ProtocolUtility][IsReadyForCommand] " + comEx.Message);
            }

            return false;
		}

    }
}
