/*
 * Starts a Core run for the action "commandOnClickLengthen". Revit's Execute calls Start directly
 * because this class has no static Execute overload. Start stores the UIApplication in Core's
 * static uiApp, sets the action, runs Core and returns its Result.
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
    public class cOnClick2 : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        #region IExternalCommand
        public Result Execute(ExternalCommandData commandData,
                              ref string message, ElementSet elements)
        {
                return Start(commandData.Application);
        }
        #endregion

        #region IExternalCommandAvailability
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
        #endregion

        public Result Start(UIApplication UiApp)
        {
            Core.Core core = new Core.Core();
            // Set before core.Start; being static, the value is shared with every other Core
            // instance.
            Core.Core.uiApp = UiApp;

            core.action = "commandOnClickLengthen";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
