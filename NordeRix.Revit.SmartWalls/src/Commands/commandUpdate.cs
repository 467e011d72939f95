/*
 * Opens an update download page through HttpLinkLauncher instead of running a Core action. Start
 * gets the address from GetUpdateURL, which prefers an "UpdateUrl" value from the current
 * component's parameters and falls back to the static default, then opens it and reports success.
 * It has no IExternalCommandAvailability, so Revit's default availability applies.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Utilities.WebUtils;
using System.Resources;
using Ac.AppApi.Components;

namespace NordeRix.Revit.SmartWalls.Commands
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class commandUpdate : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            commandUpdate _cm = new commandUpdate();
            return _cm.Start(UiApp);
        }

        /// <summary>
        /// Public and mutable, so other code can change the fallback used when the component
        /// parameter is null.
        /// </summary>
        public static string UpdateUrl = "http://www.downloads.example/Smart-Walls-download-page-001/";
        public static string GetUpdateURL()
        {            
            // Any non-null parameter value overrides the default; the parameter is read twice,
            // once for the test and once for the return.
            if(CurrentComponent.Component.Parameters.GetValue("UpdateUrl") != null)
            {
                return CurrentComponent.Component.Parameters.GetValue("UpdateUrl");
            }
            else
            {
                return UpdateUrl;
            }
        }

        public Result Start(UIApplication UiApp)
        {            
            HttpLinkLauncher.OpenLink(GetUpdateURL());
            // Succeeded is returned once OpenLink returns; the outcome of opening the page is not
            // checked here.
            return Result.Succeeded;
        }
    }
}
