/*
 * Starts a Core run for the action "cSplitWallsByBoundary" from a Revit command. Execute forwards
 * the UIApplication to the static Execute, which creates an instance and calls Start. Start
 * assigns Core's static uiApp, sets the action, runs Core and returns Core's Result.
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
    public class cSplitWallsByBoundary : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            cSplitWallsByBoundary _cm = new cSplitWallsByBoundary();
            return _cm.Start(UiApp);
        }

        #region IExternalCommandAvailability
        /// <summary>
        /// Always true, so the command stays enabled regardless of the selected categories.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
        #endregion

        public Result Start(UIApplication UiApp)
        {
            Core.Core core = new Core.Core();
            // Static, so it is set before core.Start and holds the application from the most
            // recent command.
            Core.Core.uiApp = UiApp;

            core.action = "cSplitWallsByBoundary";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
