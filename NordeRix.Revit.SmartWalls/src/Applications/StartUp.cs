/*
 * Acts as the add-in's Revit entry point. On startup it resets the culture and runs the package
 * and software check, stopping with Failed if the check fails. It then sets the UI language and
 * builds the ribbon through CreateMenu. Shutdown does no work.
 */
#region "Namespaces"
using NordeRix.BimCore.Configuration;
using NordeRix.Extentions;
using NordeRix.GlobalConstants;
using NordeRix.Licenses;
using NordeRix.Licensing.Extentions;
using NordeRix.Logging;
using NordeRix.Packages;
using NordeRix.Repository;
using NordeRix.Revit.SmartWalls.Menu;
using NordeRix.Utilities;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
#endregion

namespace NordeRix.Revit.SmartWalls.Applications
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class StartUp : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

            // If the check returns false, startup returns before the language is set or the menu
            // is built, so no ribbon panel appears.
            if (CheckCurrentPackageAndSoftware.Check() == false)
                return Result.Failed;

            Ac.Mui.Localization.Language = NordeRix.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");

            // This has to be set before Create, because CreateRibbon runs the update check only
            // when the flag is true.
            CreateMenu.InitializedFromRevitStartUp = true;

            CreateMenu.Create(application);

            return Result.Succeeded;
        }

        /// <summary>
        /// Startup keeps no state here, so there is nothing to release.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
