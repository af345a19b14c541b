/*
 * Warning subtype; Equals never matches it with Warning or WarningDependent items.
 */
namespace calravia.GaldeTix.validation
{
	public class WarningInternal : Warning
	{
		public WarningInternal(string sourceKey, string msg) : base(sourceKey, msg)
		{
		}
	}
}
