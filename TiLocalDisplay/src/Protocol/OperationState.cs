using System;
using System.Text;
using calravia.TiLocalDisplay.Generic;

namespace calravia.TiLocalDisplay.Protocol
{
    /// <summary>
    /// Progress report sent from the background worker to the UI thread; OperationType tells the
    /// interface how to show it.
    /// </summary>
    class OperationState
    {
        /// <summary>
        /// The first three values carry status text, a percentage or both; the others start a step
        /// or a progress display on the UI side.
        /// </summary>
        public enum OpType
        {
            ReportMsgStatusOnly,
            ReportPercentageOnly,
            ReportMsgStatusAndPercentage,
            DoNextStep,
            StartRotatingBar,
            StartStop10MinProgress
        }

        private string _msg;
		private OpType _opType;

        /*****************************************************************
         * constructor 
         * the OperationState is a class for the control of the background
         * operations, this is used from the BackgroundWorker external library
         * for comunicating from the background thread to the GUI thread (User Inteface)
         *****************************************************************/
        public OperationState(OpType opType)
        {
            // Msg stays null with this constructor, so the interface should not expect text for
            // these reports.
            _opType = opType;
        }

        /*****************************************************************
         * constructor 
         * the OperationState is a class for the control of the background
         * operations, this is used from the BackgroundWorker external library
         * for comunicating from the background thread to the GUI thread (User Inteface)
         * @param opType specify the type of the operation
         * @param msg specify a message that will be indicate to the user
         *****************************************************************/
        public OperationState(OpType opType, string msg)
        {
            // A null message is replaced by the localized "_noMsgOp" text, so Msg is never null
            // after this constructor; an empty string is kept as it is.
            if (msg == null)
                msg = GenericUtility.RM.GetString("_noMsgOp");
            _msg = msg;
            _opType = opType;
        }
        /*****************************************************************
         * property: Msg
         * 
         * message to indicate the user when a specific background process is ending
         *****************************************************************/
        public string Msg { get { return _msg; } set { _msg = value; } }
        /*****************************************************************
         * property: OperationType
         * Type of the operation that the background thread has finished and wants to comunicate to GUI thrad
         *****************************************************************/
        public OpType OperationType { get { return _opType; } set { _opType = value; } }
    }
}
