using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.DatumPlanesByElements;
using NordeRix.Revit.SmartWalls.Classes;
using NordeRix.Revit.SmartWalls.UI.ViewModels;
using NordeRix.SplitExtentions.Enums;
using Xunit;

namespace NordeRix.Tests.SmartWalls
{
    [Collection("User files")]
    public class HorizontalSplitTests
    {
        private const double Mm = 1 / 304.8;

        /// <summary>A wall of the height in a new document, whose container has its transaction started.</summary>
        private static Wall NewWall(out DocumentContainer docH, double height)
        {
            docH = new DocumentContainer(RevitStandIn.NewUiApplication());
            docH.StartTransaction("Split");
            Wall wall = RevitStandIn.NewWall(docH.Doc, XYZ.Zero, new XYZ(10, 0, 0));
            wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).Set(height);
            docH.Doc.Regenerate();
            return wall;
        }

        /// <summary>The walls of the document as (base elevation, top elevation, start, end), bottom first.</summary>
        private static List<(double Base, double Top, XYZ Start, XYZ End)> Walls(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().Select(w =>
            {
                BoundingBoxXYZ box = w.get_BoundingBox(null);
                Curve curve = ((LocationCurve)w.Location).Curve;
                return (System.Math.Round(box.Min.Z / Mm), System.Math.Round(box.Max.Z / Mm), curve.GetEndPoint(0), curve.GetEndPoint(1));
            }).OrderBy(w => w.Item1).ToList();

        /// <summary>
        /// The datum path after its dialog: the planes of the category listed as the dialog's view
        /// model lists them, the named ones ticked, then split as the splitter does with the ticked
        /// ones (the dialog is WPF and is not shown here, so its private step is called).
        /// </summary>
        private static void SplitByTickedPlanes(DocumentContainer docH, Wall wall, BuiltInCategory category, params string[] names)
        {
            var items = new HorizontalDatumPlanesByCategoryProvider(docH).Provide(category).Select(p => new HorizontalPlaneViewModel(p)).ToList();
            var vm = new HorizontalPlanesSelectionViewModel(docH, new List<BuiltInCategory> { category }, items);
            vm.AvailableItems.Where(i => names.Contains(i.Name)).ToList().ForEach(i => i.IsSelected = true);
            var chosen = vm.AvailableItems.Where(i => i.IsSelected).Select(i => i.Value).ToList();
            chosen.ForEach(p => p.OffsetPlane());
            var splitter = new WallsSpliterHorizontallyBySpacingType(docH);
            typeof(WallsSpliterHorizontallyBySpacingType).GetMethod("SplitWallsByHorizontalPlanes", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(splitter, new object[] { new List<Wall> { wall }, chosen });
        }

        [Fact]
        public void SplitByTwoLevelsConstrainsThePiecesToTheLevels()
        {
            Wall wall = NewWall(out DocumentContainer docH, 6000 * Mm);
            Document doc = docH.Doc;
            Level level1 = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().Single();
            Level level2 = Level.Create(doc, 2500 * Mm);
            level2.Name = "Level 2";
            Level level3 = Level.Create(doc, 5000 * Mm);
            level3.Name = "Level 3";

            SplitByTickedPlanes(docH, wall, BuiltInCategory.OST_Levels, "Level 2", "Level 3");
            docH.CommitTransaction();

            var walls = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().OrderBy(w => w.get_BoundingBox(null).Min.Z).ToList();
            Assert.Equal(new[] { (0.0, 2500.0), (2500.0, 5000.0), (5000.0, 6000.0) }, Walls(doc).Select(w => (w.Base, w.Top)));
            Assert.Equal(new[] { level1.Id, level2.Id, level3.Id }, walls.Select(w => w.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId()));
            Assert.Equal(new[] { level2.Id, level3.Id, ElementId.InvalidElementId }, walls.Select(w => w.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId()));
            Assert.All(walls, w => Assert.Equal(0, w.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble(), 6));
        }

        [Fact]
        public void SplitByANamedHorizontalReferencePlaneCutsTheWallAtItsHeight()
        {
            Wall wall = NewWall(out DocumentContainer docH, 6000 * Mm);
            Document doc = docH.Doc;
            ReferencePlane plane = doc.Create.NewReferencePlane(new XYZ(0, -2, 3200 * Mm), new XYZ(10, -2, 3200 * Mm), XYZ.BasisY, null);
            plane.get_Parameter(BuiltInParameter.DATUM_TEXT).Set("Cut");

            SplitByTickedPlanes(docH, wall, BuiltInCategory.OST_CLines, "Cut");
            docH.CommitTransaction();

            var walls = Walls(doc);
            Assert.Equal(new[] { (0.0, 3200.0), (3200.0, 6000.0) }, walls.Select(w => (w.Base, w.Top)));
            Assert.All(walls, w => Assert.True(w.Start.IsAlmostEqualTo(new XYZ(0, 0, w.Start.Z)) && w.End.IsAlmostEqualTo(new XYZ(10, 0, w.End.Z))));
        }

        [Fact]
        public void LevelsThatDoNotCrossTheWallLeaveItWholeWithAMessage()
        {
            Wall wall = NewWall(out DocumentContainer docH, 6000 * Mm);
            Document doc = docH.Doc;
            Level.Create(doc, 8000 * Mm);

            // SplitWalls would show the message in a message box; its private step returns it.
            var result = (SplitResult)typeof(WallsSpliterHorizontallyBySpacingType).GetMethod("SplitWallsByDatumPlanes", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new WallsSpliterHorizontallyBySpacingType(docH), new object[] { new List<Wall> { wall }, BuiltInCategory.OST_Levels, SpacingType.ByTopBoundary });
            docH.CommitTransaction();

            Assert.Equal(Result.Cancelled, result.Result);
            Assert.False(string.IsNullOrWhiteSpace(result.Message));
            Assert.Equal(new[] { (0.0, 6000.0) }, Walls(doc).Select(w => (w.Base, w.Top)));
        }
        [Fact]
        public void SplitAroundADoorLeavesThePieceAboveItWholeWhenTooLittleWallIsLeft()
        {
            Wall wall = NewWall(out DocumentContainer docH, 3000 * Mm);
            Document doc = docH.Doc;
            FamilyInstance door = RevitStandIn.NewDoor(wall, new XYZ(3, 0, 0));
            doc.Regenerate();

            SplitResult result = new WallsSplitterAroundDoor(docH).SplitWalls(new List<Element> { door });
            docH.CommitTransaction();

            Assert.Equal(Result.Succeeded, result.Result);
            double left = System.Math.Round(3 / Mm - 915 / 2.0), right = System.Math.Round(3 / Mm + 915 / 2.0), end = System.Math.Round(10 / Mm);
            Assert.Equal(new[] { (0.0, left, 0.0, 3000.0), (left, right, 0.0, 3000.0), (right, end, 0.0, 3000.0) }, Walls(doc)
                .Select(w => (System.Math.Round(System.Math.Min(w.Start.X, w.End.X) / Mm), System.Math.Round(System.Math.Max(w.Start.X, w.End.X) / Mm), w.Base, w.Top)).OrderBy(w => w.Item1));
        }

        [Fact]
        public void ADoorWhoseHostIsNotAWallLeavesTheModelAsItIs()
        {
            Wall wall = NewWall(out DocumentContainer docH, 3000 * Mm);
            Document doc = docH.Doc;
            FamilySymbol symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().First(s => s.Category.Id.Value == (long)BuiltInCategory.OST_Doors);
            FamilyInstance unhosted = doc.Create.NewFamilyInstance(new XYZ(20, 0, 0), symbol, doc.GetElement(wall.LevelId) as Level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);

            SplitResult result = new WallsSplitterAroundDoor(docH).SplitWalls(new List<Element> { unhosted });
            docH.CommitTransaction();

            Assert.Equal(Result.Cancelled, result.Result);
            Assert.Equal(new[] { (0.0, 3000.0) }, Walls(doc).Select(w => (w.Base, w.Top)));
        }
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ChoosingSelectPicksThePlanesInTheModelAndEscCancels(bool pick)
        {
            Wall wall = NewWall(out DocumentContainer docH, 6000 * Mm);
            Level level2 = Level.Create(docH.Doc, 2500 * Mm);
            var available = new HorizontalDatumPlanesByCategoryProvider(docH).Provide(BuiltInCategory.OST_Levels);
            if (pick)
            {
                docH.UiDoc.Selection.AddPicks(new Element[] { level2, wall });
            }

            // The dialog's Select choice hands on to this pick in the model.
            var planes = (List<HorizontalSplitDatumPlane>)typeof(WallsSpliterHorizontallyBySpacingType).GetMethod("PromptToSelect", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new WallsSpliterHorizontallyBySpacingType(docH), new object[] { available, new List<BuiltInCategory> { BuiltInCategory.OST_Levels }, "Pick" });

            Assert.Equal(pick ? new[] { 2500.0 } : new double[0], planes.Select(p => System.Math.Round(p.P.Origin.Z / Mm)));
        }
    }
}
