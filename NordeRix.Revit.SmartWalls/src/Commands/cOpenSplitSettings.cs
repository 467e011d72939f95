/*
 * Starts a Core run for the action "cOpenSplitSettings". Revit's Execute passes the UIApplication
 * to the static Execute, which creates an instance and calls Start. Start sets Core's shared
 * static uiApp and the action, runs Core, and returns its Result as the command's outcome.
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
    /// ReadOnly transaction mode lets this command start no document transaction while Execute
    /// runs.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cOpenSplitSettings : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            cOpenSplitSettings _cm = new cOpenSplitSettings();
            return _cm.Start(UiApp);
        }

        #region IExternalCommandAvailability
        /// <summary>
        /// Always true, so Revit enables the command regardless of the selected categories.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
        #endregion

        public Result Start(UIApplication UiApp)
        {
            Core.Core core = new Core.Core();
            Core.Core.uiApp = UiApp;

            core.action = "cOpenSplitSettings";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
