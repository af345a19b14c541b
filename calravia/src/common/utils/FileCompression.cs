/*
 * Callback shape for zip events: a sender and one string argument.
 */
namespace calravia.common.utils
{
	public delegate void ZipEventHandler(object sender, string arg);
}
