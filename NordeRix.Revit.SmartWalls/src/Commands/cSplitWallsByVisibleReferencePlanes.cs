/*
 * Starts a Core run for the action "cSplitWallsByVisibleReferencePlanes". Execute forwards the
 * UIApplication to the static Execute, which creates an instance and calls Start. Start sets
 * Core's static uiApp, sets the action with an empty parameter, runs Core and returns Core's
 * Result to Revit.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Resources;
using Ac.AppApi.Components;

namespace NordeRix.Revit.SmartWalls.Commands
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cSplitWallsByVisibleReferencePlanes : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        #region IExternalCommand
        public Result Execute(ExternalCommandData commandData,
                              ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;               

            return Execute(uiApp);
        }
        #endregion

        public static Result Execute(UIApplication UiApp)
        {
            cSplitWallsByVisibleReferencePlanes _cm = new cSplitWallsByVisibleReferencePlanes();
            return _cm.Start(UiApp);
        }

        #region IExternalCommandAvailability
        /// <summary>
        /// Always true, so Revit enables the command regardless of the selected categories.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
        #endregion

        public Result Start(UIApplication UiApp)
        {
            Core.Core core = new Core.Core();
            // Static, so it is assigned before core.Start and holds the application from the most
            // recent command run.
            Core.Core.uiApp = UiApp;

            core.action = "cSplitWallsByVisibleReferencePlanes";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
