using System;
using System.Diagnostics;
using System.IO;

namespace NordeRix.LoggingUtility
{
    /// <summary>How urgent a logged line is; an exception is logged as an error.</summary>
    public enum Priority
    {
        Exception = FileLogigng.LogLevel.Error
    }

    /// <summary>
    /// Appends timestamped lines to the log file named by InitLogger; before that they go to the
    /// trace listeners.
    /// </summary>
    public static class FileLogigng
    {
        private static readonly object Lock = new object();

        public enum LogLevel
        {
            Error,
            Warning,
            Info,
        }

        public static string LogFilePath { get; private set; }

        public static void InitLogger(string logFilePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(logFilePath)));
            LogFilePath = logFilePath;
        }

        public static void WriteLine(string message, Exception exception = null, LogLevel level = LogLevel.Error)
        {
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level}: {message}" + (exception == null ? "" : Environment.NewLine + exception);
            lock (Lock)
            {
                if (LogFilePath == null)
                {
                    Trace.WriteLine(line);
                }
                else
                {
                    File.AppendAllText(LogFilePath, line + Environment.NewLine);
                }
            }
        }

        public static void WriteLine(string message, Exception exception, Priority priority)
        {
            WriteLine(message, exception, (LogLevel)priority);
        }

        /// <summary>Writes with the level given by its number in LogLevel.</summary>
        public static void WriteLine(string message, Exception exception, int level)
        {
            WriteLine(message, exception, (LogLevel)level);
        }
    }
}
