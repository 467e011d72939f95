/*
 * Starts a Core run for the action "cSplitWallsByVisibleGrids". Revit's Execute hands the
 * UIApplication to the static Execute, which creates an instance and calls Start. Start sets
 * Core's static uiApp and the action, runs Core and returns Core's Result to Revit.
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
    public class cSplitWallsByVisibleGrids : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        #region IExternalCommand
        public Result Execute(ExternalCommandData commandData,
                              ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;               

            return Execute(uiApp);
        }
        #endregion

        /// <summary>
        /// Static entry usable from other code with only a UIApplication, skipping
        /// ExternalCommandData.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitWallsByVisibleGrids _cm = new cSplitWallsByVisibleGrids();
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
            // Static state shared across Core instances; it must be assigned before core.Start
            // runs.
            Core.Core.uiApp = UiApp;

            core.action = "cSplitWallsByVisibleGrids";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
