using System;
using System.IO;
using Autodesk.Revit.DB;

namespace NordeRix.Revit.Extentions.Utilities
{
    /// <summary>Where the family library of the installed component is.</summary>
    public static class LibraryUtilities
    {
        /// <summary>The installed library folder, or the common application data's NordeRix Library when none is installed.</summary>
        public static string GetInstalledLibraryLocation(string installedLibraryLocation) =>
            string.IsNullOrEmpty(installedLibraryLocation)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NordeRix", "Library")
                : installedLibraryLocation;

        /// <summary>The library's folder for the unit system (Metric or Imperial), made when asked and missing.</summary>
        public static string GetLibraryLocation(DisplayUnit displayUnit, string installedLibraryLocation = null, bool createIfMissing = false)
        {
            string location = Path.Combine(GetInstalledLibraryLocation(installedLibraryLocation), displayUnit == DisplayUnit.METRIC ? "Metric" : "Imperial");
            if (createIfMissing)
            {
                Directory.CreateDirectory(location);
            }
            return location;
        }
    }
}
