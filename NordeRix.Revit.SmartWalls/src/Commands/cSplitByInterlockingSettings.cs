/*
 * Starts a Core run for the action "cSplitByInterlockingSettings" from a Revit command. Execute
 * forwards to the static Execute, which creates an instance and calls Start. Start sets Core's
 * static uiApp, sets the action with an empty actionParam, runs Core and returns its Result.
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
    public class cSplitByInterlockingSettings : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
        /// Static entry usable with only a UIApplication, without Revit's ExternalCommandData.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitByInterlockingSettings _cm = new cSplitByInterlockingSettings();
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
            Core.Core.uiApp = UiApp;

            // Only the action string distinguishes this Start from the other command classes'
            // Start methods.
            core.action = "cSplitByInterlockingSettings";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
