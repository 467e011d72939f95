// Stand-in for the maker's update server, which is not here: not its code. It answers on this
// machine only, with the latest build and download address that its settings give (the
// NORDERIX_UPDATE_LATEST environment variable, "major.minor.build", and NORDERIX_UPDATE_URL);
// with no latest build set, it knows of none.
using System;
using System.Net;

namespace NordeRix.Revit.Extentions.AppVerCheckUtils
{
    internal static class UpdateServer
    {
        public static string LatestBuild = Environment.GetEnvironmentVariable("NORDERIX_UPDATE_LATEST");
        public static string DownloadUrl = Environment.GetEnvironmentVariable("NORDERIX_UPDATE_URL");

        /// <summary>The latest build of the application and its download address.</summary>
        public static Tuple<Version, string> GetLatestBuild(string serverAddress, string appShortName, string packageId)
        {
            if (serverAddress != "localhost" && serverAddress != Environment.MachineName)
            {
                throw new WebException("The update server " + serverAddress + " cannot be reached.");
            }
            return LatestBuild == null ? null : Tuple.Create(new Version(LatestBuild), DownloadUrl);
        }
    }
}
