/*
 * Warning-kind status item, adding nothing beyond ItemStatus's key and message.
 */
namespace calravia.GaldeTix.validation
{
	public class Warning : ItemStatus
	{
		public Warning(string sourceKey, string msg) : base(sourceKey, msg)
		{
		}
	}
}
