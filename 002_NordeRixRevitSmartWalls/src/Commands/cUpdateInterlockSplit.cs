using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace NordeRix.Revit.SmartWalls.Commands
{
    /// <summary>
    /// Runs the engine's "cUpdateInterlockSplit" action: reapplies the interlock of a picked wall end.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class cUpdateInterlockSplit : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication UiApp)
        {
            return new cUpdateInterlockSplit().Start(UiApp);
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }

        public Result Start(UIApplication UiApp)
        {
            Core.Core core = new Core.Core();
            Core.Core.uiApp = UiApp;
            core.action = "cUpdateInterlockSplit";
            core.actionParam = "";
            core.Start();
            return core.Result;
        }
    }
}
