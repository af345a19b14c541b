/*
 * Error-kind status item, adding nothing beyond ItemStatus's key and message.
 */
namespace calravia.GaldeTix.validation
{
	public class Error : ItemStatus
	{
		public Error(string sourceKey, string msg) : base(sourceKey, msg)
		{
		}
	}
}
