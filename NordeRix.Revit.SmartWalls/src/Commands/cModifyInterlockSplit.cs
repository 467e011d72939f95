/*
 * Runs the Core action "cModifyInterlockSplit" from Revit. Both Execute entry points lead to
 * Start, which creates a new Core, stores the UIApplication in Core's static uiApp, sets the
 * action, calls Start and returns Core's Result.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Resources;

namespace NordeRix.Revit.SmartWalls.Commands
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cModifyInterlockSplit : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
        /// Static entry that needs only a UIApplication, so other code can run the command without
        /// the ExternalCommandData that Revit supplies.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cModifyInterlockSplit _cm = new cModifyInterlockSplit();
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
            // uiApp is static and shared by every Core instance, so it is set before core.Start
            // and is replaced by whichever command ran last.
            Core.Core.uiApp = UiApp;

            core.action = "cModifyInterlockSplit";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
