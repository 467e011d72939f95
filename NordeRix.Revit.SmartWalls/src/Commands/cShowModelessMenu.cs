/*
 * Starts a Core run for the action "cShowModelessMenu" when Revit invokes the command. Both
 * Execute methods end in Start, which builds a new Core, assigns the static uiApp, sets the action
 * with an empty parameter, calls Start and returns Core's Result to Revit.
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
    public class cShowModelessMenu : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
        /// Lets other code start the command from a UIApplication alone, bypassing Revit's
        /// ExternalCommandData.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cShowModelessMenu _cm = new cShowModelessMenu();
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
            // Static state shared by all Core instances; it must be set before core.Start.
            Core.Core.uiApp = UiApp;

            core.action = "cShowModelessMenu";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
