/*
 * Sends all logging through one static Logger shared by every caller; a CreateLogFile overload
 * must run first, or later calls dereference a null field and throw.
 */
using System;

using calravia.common.Logging;


namespace calravia.TiLocalDisplay.Managers
{
	#region LogManager
	public class LogManager
	{
		#region Private Members
		private static calravia.common.Logging.Logger _myLogger;
		#endregion

		#region Public Methods
		public static void CreateLogFile()
		{
            _myLogger = new calravia.common.Logging.Logger();
		}

        /// <summary>
        /// The log file goes in the folder AppFolderManager reports for logs; calling either
        /// overload again replaces the logger for everyone.
        /// </summary>
        public static void CreateLogFile(int level, string swName)
        {
            _myLogger = new calravia.common.Logging.Logger(AppFolderManager.GetFolder(FolderTypes.LogFolder), swName, level);
        }

        public static void SetLogFileParams(string productName, string path)
        {
            _myLogger.SetLogFileParams(productName, path);
        }

		public static void LogException(System.Exception ex, string location)
		{
			// Location is passed before the exception, the reverse of this method's order.
			_myLogger.LogException(location, ex); 
		}

		public static void Log(string data)
		{
			_myLogger.Log(data);
		}
		public static void Log(string data, object arg)
		{
			_myLogger.Log(data, arg);
		}
		public static void Log(string data, object arg1, object arg2)
		{
			// Both arguments are packed into one array for the array overload.
			_myLogger.Log(data, new object[] { arg1, arg2 });
		}

        public static void Log(string data, object[] args)
        {
            _myLogger.Log(data, args);
        }
        public static int GetLogLevel()
		{
			return _myLogger.GetLevel();
		}
		public static void SetLogLevel(int level)
		{
			_myLogger.SetLevel(level);
		}
		#endregion
	}
	#endregion
}
