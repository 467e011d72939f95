/*
 * Starts a Core run for the action "cSplitHorizontally". Revit's Execute hands the UIApplication
 * to the static Execute, which builds an instance and calls Start. Start assigns Core's static
 * uiApp and the action, runs Core, and returns Core's Result to Revit.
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
    public class cSplitHorizontally : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            cSplitHorizontally _cm = new cSplitHorizontally();
            return _cm.Start(UiApp);
        }

        #region IExternalCommandAvailability
        /// <summary>
        /// Returning true enables the command whatever categories are selected.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
        #endregion

        public Result Start(UIApplication UiApp)
        {
            Core.Core core = new Core.Core();
            // Static and shared across Core instances, so it is set before core.Start and reflects
            // the latest command run.
            Core.Core.uiApp = UiApp;

            core.action = "cSplitHorizontally";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
