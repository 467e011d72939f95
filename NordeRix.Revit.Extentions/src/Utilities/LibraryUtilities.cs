using System;
using System.IO;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.Extentions.Utilities
{
    /// <summary>
    /// Where the installed family library lies, and its folder for a unit system.
    /// </summary>
    public static class LibraryUtilities
    {
        /// <summary>
        /// The library location the installed component names, or the common one when it names none.
        /// </summary>
        public static string GetInstalledLibraryLocation(string libraryLocation)
        {
            return string.IsNullOrEmpty(libraryLocation)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NordeRix", "Library")
                : Environment.ExpandEnvironmentVariables(libraryLocation);
        }

        /// <summary>
        /// The library folder of the unit system ("Metric" or "Imperial"); null when it must exist
        /// and doesn't.
        /// </summary>
        public static string GetLibraryLocation(DisplayUnit displayUnit, string installedLibraryLocation = null, bool mustExist = true)
        {
            string location = Path.Combine(installedLibraryLocation ?? GetInstalledLibraryLocation(null), displayUnit == DisplayUnit.METRIC ? "Metric" : "Imperial");
            return mustExist && !Directory.Exists(location) ? null : location;
        }
    }
}
