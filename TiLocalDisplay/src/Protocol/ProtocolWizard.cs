namespace calravia.TiLocalDisplay.Protocol
{
	/// <summary>
	/// Provides basic function for the wizards dedited to handle
	/// the steps to follow in order to accompplish a task
	/// </summary>
	public interface ProtocolWizard
	{
		/// <summary>
		/// Prepares the background worker that runs the wizard's long operations.
		/// </summary>
		void InitializeBackgroundWorker();
		void InitWizardControls();
		/// <summary>
		/// Moves to the next or the previous step. Each implementing wizard decides what a step
		/// does.
		/// </summary>
		void StepAhead();
		void StepBack();
	}

    /// <summary>
    /// Defines a Type of file that can be uploaded.
    /// </summary>
    public enum ImageType
    {
        /// <summary>
        /// Undefined
        /// </summary>
        undefined = -1,
        /// <summary>
        /// FountFileName
        /// </summary>
        FontSmall = 0,
        /// <summary>
        /// FontBigFileName
        /// </summary>
        FontBig = 1,
        /// <summary>
        /// GenericImageName
        /// </summary>
        GenericImage = 2
    }
}
