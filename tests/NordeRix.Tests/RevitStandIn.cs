using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace NordeRix.Tests
{
    /// <summary>Documents for tests, built through the Revit stand-in.</summary>
    internal static class RevitStandIn
    {
        /// <summary>Feet in a metre.</summary>
        internal const double M = 1000 / 304.8;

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

        /// <summary>A new document with a wall from (0, 0) to (10, 0) ft, its transaction left open for the test.</summary>
        public static Wall NewWallInOpenTransaction(out UIApplication uiApp)
        {
            uiApp = NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            new Transaction(doc, "Test").Start();
            return NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));
        }

        /// <summary>Runs the changes in a transaction of their own.</summary>
        public static void Build(Document doc, Action build)
        {
            using (var transaction = new Transaction(doc, "Model"))
            {
                transaction.Start();
                build();
                transaction.Commit();
            }
        }

        /// <summary>A new document with walls along the lines (start x, y, end x, y, in metres).</summary>
        public static UIApplication NewModel(out List<Wall> walls, params double[][] lines)
        {
            UIApplication uiApp = NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            List<Wall> made = null;
            Build(doc, () => made = lines.Select(l => NewWall(doc, new XYZ(l[0] * M, l[1] * M, 0), new XYZ(l[2] * M, l[3] * M, 0))).ToList());
            walls = made;
            return uiApp;
        }

        /// <summary>A wall along x, the length in metres, with grids across it at 3 m and 7 m.</summary>
        public static UIApplication NewWallAcrossGrids(out Wall wall, double length = 10)
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new[] { 0, 0, length, 0 });
            Document doc = uiApp.ActiveUIDocument.Document;
            wall = walls[0];
            Build(doc, () =>
            {
                foreach (double x in new[] { 3 * M, 7 * M })
                {
                    Grid.Create(doc, Line.CreateBound(new XYZ(x, -5, 0), new XYZ(x, 5, 0)));
                }
            });
            return uiApp;
        }

        /// <summary>A door of the document's first door type in the wall at the location; needs an open transaction.</summary>
        public static FamilyInstance NewDoor(Wall wall, XYZ location)
        {
            Document doc = wall.Document;
            FamilySymbol door = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .First(s => s.Category.Id.Value == (long)BuiltInCategory.OST_Doors);
            return doc.Create.NewFamilyInstance(location, door, wall, doc.GetElement(wall.LevelId) as Level, StructuralType.NonStructural);
        }
    }
}
