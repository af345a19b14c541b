/*
 * Appends lines to one text file, each formatted like string.Format and prefixed with a
 * millisecond timestamp. The level only switches logging on or off, because Log compares it with 0
 * and with nothing else.
 */
using System;
using System.IO;

namespace calravia.common.Logging
{
    /// <summary>
    /// Writes timestamped lines to a log file; nothing is written while the level is 0 or no
    /// file has been given.
    /// </summary>
    public class Logger
    {
        #region Private Members
        private string _logFile;
        private int _level;
        private readonly object _lock = new object();
        #endregion

        #region Constructors
        public Logger()
        {
        }

        /// <summary>
        /// The arguments are handed on in swapped order: swName becomes the file name and folder
        /// its directory, so folder logs and swName App give logs\App.log.
        /// </summary>
        public Logger(string folder, string swName, int level)
        {
            SetLogFileParams(swName, folder);
            _level = level;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The log file becomes path\productName.log.
        /// </summary>
        public void SetLogFileParams(string productName, string path)
        {
            _logFile = Path.Combine(path, productName + ".log");
        }

        public void LogException(string location, Exception ex)
        {
            // Only the location, the exception's type name and its message are written, with no
            // stack trace.
            Log("{0} {1}: {2}", location, ex.GetType().Name, ex.Message);
        }

        public void Log(string format, params object[] args)
        {
            if (_level == 0 || _logFile == null)
            {
                return;
            }
            // Without args the format is written as it is, so a message holding braces does not
            // make string.Format throw.
            string text = (args == null || args.Length == 0) ? format : string.Format(format, args);
            // The lock keeps lines from this instance from interleaving, but two Logger objects on
            // the same file do not share it.
            lock (_lock)
            {
                File.AppendAllText(_logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
        }

        public int GetLevel()
        {
            return _level;
        }

        public void SetLevel(int level)
        {
            _level = level;
        }
        #endregion
    }
}
