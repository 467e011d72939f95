/*
 * Starts a Core run for the action "commandOnClickReverse". Like the lengthen command, Revit's
 * Execute goes straight to Start with no static overload in between. Start sets Core's static
 * uiApp and the action, runs Core and hands its Result back to Revit.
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
    public class cOnClickReverse : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            Core.Core.uiApp = UiApp;

            // The action string is the only thing that differs between these command classes'
            // Start methods.
            core.action = "commandOnClickReverse";
            core.actionParam = "";

            core.Start();
            return core.Result;
        }
    }
}
