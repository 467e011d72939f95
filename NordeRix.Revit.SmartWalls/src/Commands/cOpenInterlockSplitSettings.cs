/*
 * Starts a Core run for the action "cOpenInterlockSplitSettings" from a Revit command. Execute
 * forwards the UIApplication to the static Execute, which creates an instance and calls Start.
 * Start assigns Core's static uiApp, sets the action with an empty actionParam, runs Core and
 * returns Core's Result.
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
    public class cOpenInterlockSplitSettings : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
        /// Static entry that needs no ExternalCommandData, so other code can run the command with
        /// only a UIApplication.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cOpenInterlockSplitSettings _cm = new cOpenInterlockSplitSettings();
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
            // Static, so it is assigned before core.Start and holds the application from the most
            // recent command run.
            Core.Core.uiApp = UiApp;

            core.action = "cOpenInterlockSplitSettings";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
