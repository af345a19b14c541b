/*
 * Informational status item carrying only ItemStatus's key and message.
 */
namespace calravia.GaldeTix.validation
{
	public class Info : ItemStatus
	{
		public Info(string sourceKey, string msg) : base(sourceKey, msg)
		{
		}
	}
}
