using System;
using System.Diagnostics;
using NordeRix.LoggingUtility;

namespace NordeRix.Utilities.WebUtils
{
    public static class HttpLinkLauncher
    {
        /// <summary>Opens the address in the default browser; a failure is logged.</summary>
        public static void OpenLink(string link)
        {
            try
            {
                Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                FileLogigng.WriteLine("Opening " + link + " failed:", e);
            }
        }
    }
}
