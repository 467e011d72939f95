using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace Ac.AppApi.Controllers.Interfaces
{
    /// <summary>A command that can be started with the application alone and gives its result.</summary>
    public interface ISmartRevitAppWithResult
    {
        Result Start(UIApplication uiApplication);
    }

    /// <summary>An add-in that gives the host's dockable menu its commands.</summary>
    public interface IDocableMenuCreator
    {
        Ac.AppApi.Models.Menu.DocableMenu CreateDocableAplicationMenus(UIApplication uiApp);
    }
}

namespace Ac.AppApi.Models.RevitRibon
{
    /// <summary>An add-in whose ribbon the host can build and hide.</summary>
    public interface IRevitToolbar
    {
        /// <summary>Builds the ribbon and returns the ids and tab names it used.</summary>
        List<string> CreateToolbar(UIControlledApplication application);

        void HideToolbar(UIControlledApplication application);
    }
}
