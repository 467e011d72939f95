using System;

namespace NordeRix.LoggingUtility
{
    /// <summary>How urgent a logged line is; an exception is logged as an error.</summary>
    public enum Priority
    {
        Exception,
        Warning,
        Info
    }

    public static partial class FileLogigng
    {
        public static void WriteLine(string message, Exception exception, Priority priority)
        {
            WriteLine(message, exception, priority == Priority.Exception ? LogLevel.Error : priority == Priority.Warning ? LogLevel.Warning : LogLevel.Info);
        }
    }
}
