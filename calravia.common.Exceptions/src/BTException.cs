/*
 * Exception that carries an integer error code, optional string arguments and an optional Type
 * alongside the usual message and inner exception; each constructor fills some subset of these,
 * and anything not set keeps its default of 0 or null.
 */
using System;

namespace calravia.common.Exceptions
{
     #region class BTException

	 /// <summary>
	 /// CalraVia exception base class
	 /// </summary>
     public class BTException : Exception
	{
        private int _errorCode;
        private string[] _args;
		private Type _errorEnumType = null;

        #region ctor

		/// <summary>
		/// Leaves ErrorCode at 0 and Args and ErrorEnumType null, so this cannot be told apart from
		/// an explicit code of 0.
		/// </summary>
		public BTException() {}
        /// <summary>
        /// Main constructor
        /// </summary>
        public BTException(int errCode){ _errorCode = errCode;}
		public BTException(int errCode, Type errorEnumType) 
		{
			_errorCode = errCode;
			_errorEnumType = errorEnumType;
		}
		public BTException(int errCode, String[] args) 
		{ 
			_errorCode = errCode; 
			_args = args;
		}
		public BTException(int errCode, String[] args, Type errorEnumType) 
		{ 
			_errorCode = errCode; 
			_args = args;
			_errorEnumType = errorEnumType;
		}
        public BTException(String msg): base(msg) {}
		public BTException(int errCode, string msg) : base(msg) { _errorCode = errCode; }
		public BTException(int errCode, string msg, Type errorEnumType) 
			: base(msg) 
		{
			_errorCode = errCode;
			_errorEnumType = errorEnumType;
		}
        /// <summary>
        /// The error code stays 0 here.
        /// </summary>
        public BTException(string msg, Exception innerException)
			: 
			base(msg, innerException) 
		{}

        #endregion ctor

		/// <summary>
		/// The Type can be set only through a constructor, while ErrorCode and Args stay writable
		/// afterwards.
		/// </summary>
		public Type ErrorEnumType
		{
			get { return _errorEnumType; }
		}
        public int ErrorCode { get { return _errorCode; } set { _errorCode = value; } }
        /// <summary>
        /// Keeps the array reference as given, so later changes the caller makes to the array show
        /// through Args.
        /// </summary>
        public string[] Args { get { return _args; } set { _args = value; } }
     }
}
#endregion class BTException
