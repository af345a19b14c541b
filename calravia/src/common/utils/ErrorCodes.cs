/*
 * Numbers error outcomes; each unnumbered member is one more than the member before it.
 */
namespace calravia.common.utils
{
	public enum ErrorCodes
	{
		undefined = -1,
		/// <summary>
		/// Members counting up from here run from cantDeleteDir = 10001 to componentNotFound =
		/// 10010.
		/// </summary>
		noError = 10000,
		cantDeleteDir,
		unableToExtractFile,
		unableToZipFile,
		destinationDirNotFound,
		unableToWriteToStream,
		unableToCreateFile,
		fileNotFound,
		unableToCopyFolder,
		cantCreateDir,
		componentNotFound,
		/// <summary>
		/// A second range starts here, so extraStructNotValid_DescriptorNotValid is 1115.
		/// </summary>
		internalErrorDuringExtrafileAnalysis = 1112,
		extraStructNotValid_NoDir,
		extraStructNotValid_NoDescriptor,
		extraStructNotValid_DescriptorNotValid,
	}
}
