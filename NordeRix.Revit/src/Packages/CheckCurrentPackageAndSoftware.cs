using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Ac.AppApi.Components;
using NordeRix.LoggingUtility;

namespace NordeRix.Packages
{
    /// <summary>
    /// Checks that the calling add-in's package definition ships beside it and that the running
    /// host is a version the package supports. A failed check is a global error.
    /// </summary>
    public static class CheckCurrentPackageAndSoftware
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Check()
        {
            // CodeBase is where the add-in was loaded from, also when the host runs a shadow copy.
            string error = GetError(Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath), Package.DefinitionFileName));
            if (error != null)
            {
                GlobalErrorHandler.AddGlobalError(error);
            }
            return error == null;
        }

        /// <summary>Why the package can't run here, or null when it can.</summary>
        internal static string GetError(string definitionFileName)
        {
            if (!File.Exists(definitionFileName))
            {
                return "The package definition " + definitionFileName + " is missing.";
            }
            // The host's API assembly carries its version: 24 is the 2024 host.
            string hostVersion = (2000 + typeof(Autodesk.Revit.ApplicationServices.Application).Assembly.GetName().Version.Major).ToString();
            Package package = Package.Load(definitionFileName);
            if (!(package.HostVersions ?? "").Split(' ').Contains(hostVersion))
            {
                return package.DisplayName + " does not support the host version " + hostVersion + ".";
            }
            return null;
        }
    }
}
