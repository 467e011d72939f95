/*
 * Revit command that runs Core with the action "commandDisAllowJoins". Execute calls Start
 * directly with the UI application; Start sets up a fresh Core, runs it and returns its Result.
 */
using NordeRix.Revit.SmartWalls.Core;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;
using Autodesk.Revit.Attributes;

namespace NordeRix.Revit.SmartWalls.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cDisAllowJoins : IExternalCommand, IExternalCommandAvailability, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Start(commandData.Application);
        }

		/// <summary>
		/// Always true, so Revit enables the command in any context.
		/// </summary>
		public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
		{
			return true;
		}

		public Result Start(UIApplication UiApp)
        {
            var tCore = new Core.Core();
            // Static state: it is overwritten here before Start so that Core works with this run's
            // UI application.
            Core.Core.uiApp = UiApp;
            tCore.action = "commandDisAllowJoins";
            tCore.actionParam = "";
            tCore.Start();
            return tCore.Result;
        }
    }
}
