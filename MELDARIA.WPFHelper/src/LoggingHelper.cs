using System;
using System.IO;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Application error log: exceptions and messages are appended to a file under the user's
    /// application data folder. Logging never throws.
    /// </summary>
    public static class LoggingHelper
    {
        private const string LOG_FILE_NAME = "ErrorLog.txt";

        private static readonly object _Lock = new object();

        /// <summary>Full path of the log file</summary>
        private static string LogFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MELDARIA", LOG_FILE_NAME);
            }
        }

        /// <summary>Logs an exception with the time it was caught</summary>
        public static void ErrorLog(this Exception ex)
        {
            WriteLogWithTime(Convert.ToString(ex));
        }

        /// <summary>Logs an error message</summary>
        public static void ErrorLog(string message)
        {
            WriteLog(message);
        }

        /// <summary>Logs a message with a time stamp</summary>
        public static void WriteLogWithTime(string message)
        {
            WriteLog(string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} {1}", DateTime.Now, message));
        }

        /// <summary>Copies the collected log into the given folder</summary>
        public static void SaveLog(string folderPath)
        {
            try
            {
                lock (_Lock)
                {
                    File.Copy(LogFilePath, Path.Combine(folderPath, LOG_FILE_NAME), true);
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ex);
            }
        }

        private static void WriteLog(string text)
        {
            try
            {
                lock (_Lock)
                {
                    string path = LogFilePath;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, text + Environment.NewLine);
                }
            }
            catch
            {
                // logging must never throw
            }
        }
    }
}
