/*
 * Starts a Core run for the action "commandOnClickShorten" when Revit invokes the command. Execute
 * passes the UIApplication to the static Execute, which builds a fresh instance and calls Start.
 * Start fills Core's static uiApp and the action, runs Core and returns its Result to Revit.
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
    /// ReadOnly transaction mode means Revit lets this command start no transaction on the document
    /// while Execute runs.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cOnClick : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            cOnClick _cm = new cOnClick();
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
            Core.Core.uiApp = UiApp;

            core.action = "commandOnClickShorten";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
