/*
 * Error subtype; Equals never matches it with Error or ErrorDependent items.
 */
namespace calravia.GaldeTix.validation
{
	public class ErrorInternal : Error
	{
		public ErrorInternal(string sourceKey, string msg) : base(sourceKey, msg)
		{
		}
	}
}
