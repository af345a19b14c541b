
namespace calravia.TiLocalDisplay.Protocol
{
    /// <summary>
    /// Final result of a background job, passed from the worker thread to the UI thread so the
    /// interface can show Msg to the user.
    /// </summary>
    class OperationResult
    {
        /// <summary>
        /// Aborted stands for a run the user cancelled, kept separate from Error so the interface
        /// can treat the two differently.
        /// </summary>
        public enum OpResult
        {
            Aborted,
            Success,
            Error
        }

        string _msg;
		OpResult _opResult;

        /*****************************************************************
         * constructor 
         * the OperationResult is a class for the control of the background
         * operations, this is used from the BackgroundWorker external library
         * for comunicating from the background thread to the GUI thread (User Inteface)
         *****************************************************************/
        public OperationResult(OpResult opRes, string msg)
        {
            // Msg is stored as given, so null is kept; the OperationState constructor with a
            // message swaps null for a default text.
            _msg = msg;
            _opResult = opRes;
        }

        /*****************************************************************
         * property: Msg
         * msg for the operation whe it is ending
         * the user interface wll show to the user this msg
         *****************************************************************/
		public string Msg { get { return _msg; } set { _msg = value; } }

        /*****************************************************************
         * property: OperationRes
         * result of the operation
         * 
         *****************************************************************/
		public OpResult OperationRes { get { return _opResult; } set { _opResult = value; } }
    }
}
