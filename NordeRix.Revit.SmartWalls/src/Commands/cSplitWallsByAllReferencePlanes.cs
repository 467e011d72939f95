/*
 * Starts a Core run for the action "cSplitWallsByAllReferencePlanes". Execute forwards to the
 * static Execute, which creates an instance and calls Start. Unlike the other command classes,
 * Start names the Core type by its full namespace, then sets the static uiApp and the action, runs
 * Core and returns its Result.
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
    public class cSplitWallsByAllReferencePlanes : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
        /// Static entry that needs only a UIApplication, so other code can run the command without
        /// ExternalCommandData.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitWallsByAllReferencePlanes _cm = new cSplitWallsByAllReferencePlanes();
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
            NordeRix.Revit.SmartWalls.Core.Core core = new NordeRix.Revit.SmartWalls.Core.Core();
            // uiApp is static and shared by every Core instance; it is set before core.Start runs.
            NordeRix.Revit.SmartWalls.Core.Core.uiApp = UiApp;

            core.action = "cSplitWallsByAllReferencePlanes";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
