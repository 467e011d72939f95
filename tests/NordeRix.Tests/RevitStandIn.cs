using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace NordeRix.Tests
{
    /// <summary>Documents for tests, built through the Revit stand-in.</summary>
    internal static class RevitStandIn
    {
        public static UIApplication NewUiApplication()
        {
            var application = new Application();
            var uiApp = new UIApplication(application);
            uiApp.ActiveUIDocument = new UIDocument(application.NewProjectDocument(UnitSystem.Metric));
            return uiApp;
        }

        public static Document NewDocument() => NewUiApplication().ActiveUIDocument.Document;

        /// <summary>A 3 m high wall of the document's wall type on its first level; needs an open transaction.</summary>
        public static Wall NewWall(Document doc, XYZ start, XYZ end)
        {
            ElementId typeId = new FilteredElementCollector(doc).OfClass(typeof(WallType)).FirstElementId();
            ElementId levelId = new FilteredElementCollector(doc).OfClass(typeof(Level)).FirstElementId();
            return Wall.Create(doc, Line.CreateBound(start, end), typeId, levelId, 3000 / 304.8, 0, false, false);
        }
    }
}
