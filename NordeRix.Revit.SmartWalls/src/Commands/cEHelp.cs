/*
 * Finds the help address and opens it. GetHelpURL checks three sources in a fixed order and
 * returns the first usable one; Start hands that address to the link launcher, and the About
 * command also reads it.
 */
using NordeRix.Utilities.AppDomainUtils;
using NordeRix.Utilities.WebUtils;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Ac.AppApi.Controllers.Interfaces;

namespace NordeRix.Revit.SmartWalls.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cEHelp : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Execute(commandData.Application);
        }
        public static Result Execute(UIApplication UiApp)
        {
            cEHelp tEHelp = new cEHelp();
            return tEHelp.Start(UiApp);
        }
        public static string GetHelpURL()
        {
            // A configured help address is used only when it is not blank; an empty or whitespace
            // value falls through to the component parameter.
            if (!string.IsNullOrWhiteSpace(ConfigAppDomain.GetHelpAdress(CurrentComponent.Component)))
            {
                return ConfigAppDomain.GetHelpAdress(CurrentComponent.Component);
            }
            else if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
            {
                // The parameter is checked only for null, so an empty parameter value is returned
                // as it is rather than falling back.
                return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
            }
            // Hard-coded default, used only when neither source above gives an address.
            return @"http://www.vendor.example/products/smart-walls/e-help";
        }
        public Result Start(UIApplication UiApp)
        {
            // The command reports success once the launcher returns; the launcher's outcome is not
            // checked here.
            HttpLinkLauncher.OpenLink(GetHelpURL());
            return Result.Succeeded;
        }
    }
}
