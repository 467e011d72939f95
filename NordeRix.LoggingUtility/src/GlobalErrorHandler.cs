using System.Collections.Generic;

namespace NordeRix.LoggingUtility
{
    /// <summary>
    /// Errors that leave the whole add-in unusable, such as a package that failed its check;
    /// while there are any, no command runs.
    /// </summary>
    public static class GlobalErrorHandler
    {
        private static readonly List<string> Errors = new List<string>();

        public static void AddGlobalError(string error)
        {
            Errors.Add(error);
            FileLogigng.WriteLine(error);
        }

        public static bool HaveGlobalErrors()
        {
            return Errors.Count > 0;
        }
    }
}
