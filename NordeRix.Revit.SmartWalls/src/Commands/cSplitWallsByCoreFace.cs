/*
 * Starts a Core run for the action "cSplitWallsByCoreFace". Execute forwards to the static
 * Execute, which builds an instance and calls Start. Start stores the UIApplication in Core's
 * static uiApp, sets the action, runs Core and returns Core's Result as the command outcome.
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
    public class cSplitWallsByCoreFace : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
        /// Lets other code run the command with only a UIApplication, without the
        /// ExternalCommandData that Revit provides.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitWallsByCoreFace _cm = new cSplitWallsByCoreFace();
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
            // Static, so it must be set before core.Start and is replaced by whichever command
            // runs next.
            Core.Core.uiApp = UiApp;

            core.action = "cSplitWallsByCoreFace";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
