using System;
using System.IO;
using Ac.AppApi.Components;
using NordeRix.Revit.SmartWalls.Properties;

namespace NordeRix.Revit.SmartWalls
{
    /// <summary>This add-in's package, read from the package definition that ships beside it.</summary>
    public static class CurrentPackage
    {
        private static Package _package;

        /// <summary>Beside the add-in where it was loaded from, also when the host runs a shadow copy.</summary>
        public static string DefinitionFileName => Path.Combine(Path.GetDirectoryName(new Uri(typeof(CurrentPackage).Assembly.CodeBase).LocalPath), Package.DefinitionFileName);

        public static Package Package => _package ?? (_package = Package.Load(DefinitionFileName));

        public static InstalledPackage InstalledPackage => new InstalledPackage(Package.Definition.Name, Path.GetDirectoryName(DefinitionFileName));
    }

    public static class CurrentComponentId
    {
        public const string Id = "NordeRix.Revit.SmartWalls";
    }

    /// <summary>This add-in's component of the package.</summary>
    public static class CurrentComponent
    {
        public static Component Component => CurrentPackage.Package.Components.Find(c => c.Definition.Id == CurrentComponentId.Id);

        /// <summary>Where the component's family library is installed; null when the definition names none.</summary>
        public static InstalledComponent InstalledComponent
        {
            get
            {
                string libraryLocation = Component.Parameters.GetValue("LibraryLocation");
                return libraryLocation == null ? null : new InstalledComponent(Path.GetFullPath(Path.Combine(CurrentPackage.InstalledPackage.Location, libraryLocation)));
            }
        }

        /// <summary>The main button shows whether a newer build is available.</summary>
        public static void SetBitmapForMainButton(MenuBuilder.DropDownButton mainButton, bool newVersion)
        {
            mainButton.Image = newVersion ? Resources.MainButtonUpdate : Resources.MainButton;
        }
    }
}
