/*
 * Starts a Core run for the action "cSplitWallsByCoreCenter". Revit's Execute passes the
 * UIApplication to the static Execute, which creates an instance and calls Start. Start sets
 * Core's static uiApp and the action with an empty parameter, runs Core and returns its Result to
 * Revit.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Resources;
using Ac.AppApi.Components;

namespace NordeRix.Revit.SmartWalls.Commands
{
    /// <summary>
    /// ReadOnly transaction mode allows this command no document transaction of its own while
    /// Execute runs.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cSplitWallsByCoreCenter : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            cSplitWallsByCoreCenter _cm = new cSplitWallsByCoreCenter();
            return _cm.Start(UiApp);
        }

        #region IExternalCommandAvailability
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
        #endregion

        public Result Start(UIApplication UiApp)
        {
            Core.Core core = new Core.Core();
            // Shared static state across all Core instances, assigned before core.Start.
            Core.Core.uiApp = UiApp;

            core.action = "cSplitWallsByCoreCenter";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
