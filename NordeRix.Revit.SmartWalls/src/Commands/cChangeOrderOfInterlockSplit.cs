/*
 * Revit command that runs Core with the action "cChangeOrderOfInterlockSplit". Revit's call
 * reaches Start through the static Execute; Start sets the static UI application, chooses the
 * action, runs Core and passes back the Core's Result.
 */
using NordeRix.Revit.SmartWalls.Core;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;
using Autodesk.Revit.Attributes;

namespace NordeRix.Revit.SmartWalls.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cChangeOrderOfInterlockSplit : IExternalCommand, IExternalCommandAvailability, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Execute(commandData.Application);
        }
        /// <summary>
        /// The static overload lets other code start this command with only a UIApplication and no
        /// ExternalCommandData.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cChangeOrderOfInterlockSplit tChangeOrderOfInterlockSplit = new cChangeOrderOfInterlockSplit();
            return tChangeOrderOfInterlockSplit.Start(UiApp);
        }
		public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
		{
			return true;
		}

		public Result Start(UIApplication UiApp)
        {
            var tCore = new Core.Core();
            // The static field must be set before Start runs, because Core reads it as shared
            // state, not as a value tied to this instance.
            Core.Core.uiApp = UiApp;
            tCore.action = "cChangeOrderOfInterlockSplit";
            tCore.actionParam = "";
            tCore.Start();
            return tCore.Result;
        }
    }
}
