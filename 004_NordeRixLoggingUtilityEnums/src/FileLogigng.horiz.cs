using System;

namespace NordeRix.LoggingUtility
{
    public static partial class FileLogigng
    {
        /// <summary>Writes with the level given by its number in LogLevel.</summary>
        public static void WriteLine(string message, Exception exception, int level)
        {
            WriteLine(message, exception, (LogLevel)level);
        }
    }
}
