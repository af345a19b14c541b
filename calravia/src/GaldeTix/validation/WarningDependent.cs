/*
 * Warning subtype; ItemStatus.Equals keeps it apart from plain Warning items.
 */
namespace calravia.GaldeTix.validation
{
	public class WarningDependent : Warning
	{
		public WarningDependent(string sourceKey, string msg) : base(sourceKey, msg)
		{
		}
	}
}
