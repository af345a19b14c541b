/*
 * Byte link used from a BackgroundWorker: reads and writes take the worker and its arguments, with
 * default timeouts and ACK/NACK frames.
 */
using System.ComponentModel;
namespace calravia.TiLocalDisplay.Protocol
{
	public interface CommunicationManager	
	{
        bool Write(byte[] data, BackgroundWorker worker, DoWorkEventArgs e);
        byte[] Read(BackgroundWorker worker, DoWorkEventArgs e);
		byte[] Read(int timeout, BackgroundWorker worker, DoWorkEventArgs e);
		int GetReadDefaultTimeout();
		int GetWriteDefaultTimeout();
		byte[] GetACK();
	   	byte[] GetNACK();
	}
}
