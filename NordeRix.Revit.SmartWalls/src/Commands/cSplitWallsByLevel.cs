/*
 * Starts a Core run for the action "cSplitWallsByLevel". Execute passes the UIApplication to the
 * static Execute, which creates an instance and calls Start. Start sets Core's static uiApp and
 * the action, calls Start on Core, and returns Core's Result to Revit.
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
    public class cSplitWallsByLevel : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            cSplitWallsByLevel _cm = new cSplitWallsByLevel();
            return _cm.Start(UiApp);
        }

        #region IExternalCommandAvailability
        /// <summary>
        /// Returning true keeps the command enabled whatever categories are selected.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
        #endregion

        public Result Start(UIApplication UiApp)
        {
            Core.Core core = new Core.Core();
            // Static and shared, so it is set before core.Start and reflects only the latest
            // command run.
            Core.Core.uiApp = UiApp;

            core.action = "cSplitWallsByLevel";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
