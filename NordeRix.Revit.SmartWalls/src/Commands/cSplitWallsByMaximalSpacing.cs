/*
 * Starts a Core run for the action "cSplitWallsByMaximalSpacing" from a Revit command. Execute
 * forwards to the static Execute, which creates an instance and calls Start. Start assigns Core's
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
    /// <summary>
    /// With ReadOnly transaction mode, Revit lets this command start no document transaction while
    /// Execute runs.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cSplitWallsByMaximalSpacing : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            cSplitWallsByMaximalSpacing _cm = new cSplitWallsByMaximalSpacing();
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
            // Static, so it is set before core.Start and is shared with every other Core instance.
            Core.Core.uiApp = UiApp;

            core.action = "cSplitWallsByMaximalSpacing";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
