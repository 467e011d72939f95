using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using static NordeRix.Tests.Core.CoreJobsTests;
using static NordeRix.Tests.RevitStandIn;

namespace NordeRix.Tests.Core
{
    [Collection("User files")]
    public class CoreHorizontalJobsTests
    {
        /// <summary>
        /// A 10 m wall on Level 1, its top at Level 3 (5 m) + 1 m, with a door at 3 m; Level 2 at 2.5 m
        /// and a horizontal reference plane "Cut" at 3.2 m; with wallAbove, made first, a wall on the same line from Level 3 + 1 m, 3 m high.
        /// </summary>
        private static UIApplication NewModel(out Wall wall, out FamilyInstance door, bool wallAbove = false)
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Model"))
            {
                transaction.Start();
                Level.Create(doc, 2.5 * M).Name = "Level 2";
                Level top = Level.Create(doc, 5 * M);
                top.Name = "Level 3";
                doc.Create.NewReferencePlane(new XYZ(0, -2, 3.2 * M), new XYZ(10, -2, 3.2 * M), XYZ.BasisY, null).get_Parameter(BuiltInParameter.DATUM_TEXT).Set("Cut");
                if (wallAbove)
                {
                    Wall.Create(doc, Line.CreateBound(XYZ.Zero, new XYZ(10 * M, 0, 0)), new FilteredElementCollector(doc).OfClass(typeof(WallType)).FirstElementId(), top.Id, 3 * M, 1 * M, false, false);
                }
                wall = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10 * M, 0, 0));
                wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).Set(top.Id);
                wall.get_Parameter(BuiltInParameter.WALL_TOP_OFFSET).Set(1 * M);
                door = NewDoor(wall, new XYZ(3 * M, 0, 0));
                transaction.Commit();
            }
            return uiApp;
        }

        /// <summary>The walls as "start-end bottom-top base level+offset top level+offset", in metres, left to right, bottom first.</summary>
        private static string[] Walls(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().Select(w =>
        {
            Curve curve = ((LocationCurve)w.Location).Curve;
            BoundingBoxXYZ box = w.get_BoundingBox(null);
            string Constraint(BuiltInParameter level, BuiltInParameter offset) =>
                doc.GetElement(w.get_Parameter(level).AsElementId())?.Name + (R(w.get_Parameter(offset).AsDouble()) < 0 ? "" : "+") + R(w.get_Parameter(offset).AsDouble());
            return (X: R(System.Math.Min(curve.GetEndPoint(0).X, curve.GetEndPoint(1).X)), Z: R(box.Min.Z), Text: $"{R(System.Math.Max(curve.GetEndPoint(0).X, curve.GetEndPoint(1).X))} {R(box.Min.Z)}-{R(box.Max.Z)} "
                + Constraint(BuiltInParameter.WALL_BASE_CONSTRAINT, BuiltInParameter.WALL_BASE_OFFSET) + " " + Constraint(BuiltInParameter.WALL_HEIGHT_TYPE, BuiltInParameter.WALL_TOP_OFFSET));
        }).OrderBy(w => w.X).ThenBy(w => w.Z).Select(w => $"{w.X}-{w.Text}").ToArray();

        private static double R(double feet) => System.Math.Round(feet / M, 3);

        private static IEnumerable<Wall> DoorHosts(Document doc) => new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Doors).WhereElementIsNotElementType().Cast<FamilyInstance>().Select(d => (Wall)d.Host);

        [Fact]
        public void SplitHorizontallyStacksTheWallInPiecesOfTheDefaultSpacingOnTheLevelsBelowThem()
        {
            UIApplication uiApp = NewModel(out Wall wall, out _);
            Document doc = uiApp.ActiveUIDocument.Document;
            uiApp.ActiveUIDocument.Selection.AddPicks(new[] { wall });

            Result result = Run(uiApp, "cSplitHorizontally");

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { "0-10 0-2.5 Level 1+0 Level 2+0", "0-10 2.5-5 Level 2+0 Level 3+0", "0-10 5-6 Level 3+0 +0" }, Walls(doc));
            Assert.Equal(0, R(DoorHosts(doc).Single().get_BoundingBox(null).Min.Z));
        }

        /// <summary>The level and plane splits list the planes in a WPF window (HorizontalPlanesSelectionView), which cannot load here: the splitter logs it and the run ends Cancelled.</summary>
        [Theory]
        [InlineData("cSplitWallsByLevel")]
        [InlineData("cSplitWallsByReferencePlaneHorizontal")]
        public void SplitByLevelOrPlaneStopsAtThePlaneSelectionWindow(string action)
        {
            UIApplication uiApp = NewModel(out Wall wall, out _);
            uiApp.ActiveUIDocument.Selection.AddPicks(new[] { wall });

            Result result = Run(uiApp, action);

            Assert.Equal(Result.Cancelled, result);
            Assert.Equal(new[] { "0-10 0-6 Level 1+0 Level 3+1" }, Walls(uiApp.ActiveUIDocument.Document));
        }

        /// <summary>The door at 3 m and doors at the other x selected after it.</summary>
        [Theory]
        [InlineData(new double[0], false, new[] { "0-2.542 0-6 Level 1+0 Level 3+1", "2.542-3.458 0-2.134 Level 1+0 Level 2-0.366", "2.542-3.458 2.134-6 Level 1+2.134 Level 3+1", "3.458-10 0-6 Level 1+0 Level 3+1" })]
        [InlineData(new[] { 7.0 }, false, new[] { "0-2.542 0-6 Level 1+0 Level 3+1", "2.542-3.458 0-2.134 Level 1+0 Level 2-0.366", "2.542-3.458 2.134-6 Level 1+2.134 Level 3+1", "3.458-6.542 0-6 Level 1+0 Level 3+1",
            "6.542-7.458 0-2.134 Level 1+0 Level 2-0.366", "6.542-7.458 2.134-6 Level 1+2.134 Level 3+1", "7.458-10 0-6 Level 1+0 Level 3+1" })]
        [InlineData(new double[0], true, new[] { "0-2.542 0-6 Level 1+0 Level 3+1", "0-10 6-9 Level 3+1 +0", "2.542-3.458 0-2.134 Level 1+0 Level 2-0.366", "2.542-3.458 2.134-6 Level 1+2.134 Level 3+1", "3.458-10 0-6 Level 1+0 Level 3+1" })]
        public void SplitByDoorCutsEachSelectedDoorsWallAtItsSidesAndAboveItKeepingItsLevels(double[] otherDoors, bool wallAbove, string[] walls)
        {
            UIApplication uiApp = NewModel(out Wall wall, out FamilyInstance door, wallAbove);
            Document doc = uiApp.ActiveUIDocument.Document;
            List<ElementId> doors = null;
            Build(doc, () => doors = otherDoors.Select(x => NewDoor(wall, new XYZ(x * M, 0, 0)).Id).Prepend(door.Id).ToList());
            uiApp.ActiveUIDocument.Selection.SetElementIds(doors);

            Result result = Run(uiApp, "cSplitByDoor");

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(walls, Walls(doc));
            Assert.All(DoorHosts(doc), h => Assert.Equal((0.915, 0.0), (R(((LocationCurve)h.Location).Curve.Length), R(h.get_BoundingBox(null).Min.Z))));
        }

        [Fact]
        public void InsertOneGravityPointPlacesOneGenericModelAtTheWallsCommonCentre()
        {
            UIApplication uiApp = RevitStandIn.NewModel(out List<Wall> walls, new double[] { 0, 0, 10, 0 }, new double[] { 0, 4, 10, 4 });
            Document doc = uiApp.ActiveUIDocument.Document;
            uiApp.ActiveUIDocument.Selection.SetElementIds(walls.Select(w => w.Id).ToList());

            Result result = Run(uiApp, "cInsertOneGravityPoint");

            XYZ point = ((LocationPoint)new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single().Location).Point;
            Assert.Equal(Result.Succeeded, result);
            Assert.Equal((5, 2, 1.5), (R(point.X), R(point.Y), R(point.Z)));
        }
    }
}
