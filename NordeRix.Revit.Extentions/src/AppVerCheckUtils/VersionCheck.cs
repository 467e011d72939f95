using System;
using NordeRix.LoggingUtility;

namespace NordeRix.Revit.Extentions.AppVerCheckUtils
{
    /// <summary>Asks the update server whether a newer build of the application exists.</summary>
    public static class VersionCheck
    {
        /// <summary>The update server's address, from the NORDERIX_UPDATE_SERVER setting; this machine by default.</summary>
        public static string UpdateServerAddress = Environment.GetEnvironmentVariable("NORDERIX_UPDATE_SERVER") ?? "localhost";

        /// <summary>
        /// True when the server knows a newer build than the running one; updateUrl then gets its
        /// download address. An unreachable server means no update.
        /// </summary>
        public static bool IsUpdateRequiredForCurrentBuild(string appShortName, ref string updateUrl, string packageId, int versionMinor, int versionMajor, int versionBuild)
        {
            try
            {
                Tuple<Version, string> latest = UpdateServer.GetLatestBuild(UpdateServerAddress, appShortName, packageId);
                if (latest == null || latest.Item1 <= new Version(versionMajor, versionMinor, versionBuild))
                {
                    return false;
                }
                updateUrl = latest.Item2;
                return true;
            }
            catch (Exception e)
            {
                FileLogigng.WriteLine("The version check failed:", e, FileLogigng.LogLevel.Warning);
                return false;
            }
        }

        /// <summary>The caption of the update entry: a package of several components is updated whole.</summary>
        public static string GetUpdateFunctionName(int componentsCount, string packageDisplayName)
        {
            return componentsCount > 1 ? "Update all of " + packageDisplayName : "Update " + packageDisplayName;
        }
    }
}
