/*
 * NativeWindow subclass whose only member is an empty constructor.
 */
using System.Windows.Forms;

namespace calravia.common.utils.ipc
{
	public class CommunicationSubClass : NativeWindow
	{
		public CommunicationSubClass()
		{
		}
	}
}
