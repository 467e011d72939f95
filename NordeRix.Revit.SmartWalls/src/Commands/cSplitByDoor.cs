/*
 * Starts a Core run for the action "cSplitByDoor". Execute forwards the UIApplication to the
 * static Execute, which creates an instance and calls Start. Start stores the UIApplication in
 * Core's static uiApp, names the action, runs Core and returns Core's Result.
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
    /// With ReadOnly transaction mode, Revit allows this command no document transaction of its own
    /// while Execute runs.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cSplitByDoor : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            cSplitByDoor _cm = new cSplitByDoor();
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
            // Static, so the value is overwritten by each command run and must be in place before
            // core.Start.
            Core.Core.uiApp = UiApp;

            core.action = "cSplitByDoor";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
