/*
 * Shows the About dialog as a Revit command. Start sets up app domain settings from product
 * resources and the help address from cEHelp.GetHelpURL, resets the culture, chooses the display
 * language, looks up a localized caption and shows the about form.
 */
using NordeRix.CommonControls.About;
using NordeRix.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Ac.AppApi.Controllers.Interfaces;
using static Ac.Mui.Utils.Culture;
using static Ac.Mui.Localization;
namespace NordeRix.Revit.SmartWalls.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cAbout : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return Execute(commandData.Application);
        }
        public static Result Execute(UIApplication UiApp)
        {
            cAbout tAbout = new cAbout();
            return tAbout.Start(UiApp);
        }

        public Result Start(UIApplication uiApplication)
        {
            ConfigAppDomain.InitAppDomain(Language, Properties.Resources.ApplicationData_ProductG70, Properties.Resources.ApplicationData_SubProductG70, cEHelp.GetHelpURL());
            ResetCurrentCultureToOriginal();
            // Language is reassigned only after InitAppDomain has read it, so the call above
            // received the value held before this line.
            Language = ConfigAppDomain.GetDesiredLanguage("en");
            string info = GetString("globalCaptionAboutText");
            FormAbout.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, info);
            // The dialog's outcome is not checked, so the command reports success whenever no
            // exception escapes.
            return Result.Succeeded;
        }
    }
}
