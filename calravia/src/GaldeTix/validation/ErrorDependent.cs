/*
 * Error subtype; ItemStatus.Equals keeps it apart from plain Error items.
 */
namespace calravia.GaldeTix.validation
{
	public class ErrorDependent : Error
	{
		public ErrorDependent(string sourceKey, string msg) : base(sourceKey, msg)
		{
		}
	}
}
