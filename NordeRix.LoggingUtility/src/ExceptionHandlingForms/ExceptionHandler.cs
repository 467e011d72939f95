using System;
using System.Windows.Forms;

namespace NordeRix.LoggingUtility.ExceptionHandlingForms
{
    public static class ExceptionHandler
    {
        /// <summary>Logs the error and tells the user what went wrong.</summary>
        public static void Show(Exception exception)
        {
            FileLogigng.WriteLine("Unexpected error:", exception);
            MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
