using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.BuisnessLogic.JoinWalls;
using Xunit;
using static NordeRix.Tests.RevitStandIn;

namespace NordeRix.Tests.SmartWalls.Interlocking
{
    public class JoinWallsTests
    {
        private static List<Wall> Walls(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().ToList();

        [Fact]
        public void TwoStackedWallsBecomeOneWallOfBothHeights()
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new double[] { 0, 0, 5, 0 });
            Document doc = uiApp.ActiveUIDocument.Document;
            Build(doc, () => walls.Add(Wall.Create(doc, Line.CreateBound(XYZ.Zero, new XYZ(5 * M, 0, 0)), walls[0].WallType.Id, walls[0].LevelId, 2 * M, 3 * M, false, false)));

            Result result = new JoinManager(new DocumentContainer(uiApp)).Join(walls);

            Assert.Equal(Result.Succeeded, result);
            BoundingBoxXYZ box = Assert.Single(Walls(doc)).get_BoundingBox(null);
            Assert.Equal(new[] { 0.0, 5.0 }, new[] { box.Min.Z / M, box.Max.Z / M }.Select(z => System.Math.Round(z, 3)));
        }
    
        [Fact]
        public void TwoArcWallsOfOneCircleBecomeOneArcWall()
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new double[] { 5, 0, 0, 5 }, new double[] { 0, 5, -5, 0 });
            Document doc = uiApp.ActiveUIDocument.Document;
            double r = 5 * M, s = r / System.Math.Sqrt(2);
            Build(doc, () =>
            {
                ((LocationCurve)walls[0].Location).Curve = Arc.Create(new XYZ(r, 0, 0), new XYZ(0, r, 0), new XYZ(s, s, 0));
                ((LocationCurve)walls[1].Location).Curve = Arc.Create(new XYZ(0, r, 0), new XYZ(-r, 0, 0), new XYZ(-s, s, 0));
            });

            Result result = new JoinManager(new DocumentContainer(uiApp)).Join(walls);

            Assert.Equal(Result.Succeeded, result);
            Arc arc = Assert.IsType<Arc>(((LocationCurve)Assert.Single(Walls(doc)).Location).Curve);
            Assert.Equal(5 * System.Math.PI, arc.Length / M, 6);
        }

        [Fact]
        public void ThreeStackedArcWallsBecomeOneWallUpToTheTopLevelOfTheTopmost()
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new double[] { 5, 0, 0, 5 }, new double[] { 5, 0, 0, 5 }, new double[] { 5, 0, 0, 5 });
            Document doc = uiApp.ActiveUIDocument.Document;
            double r = 5 * M, s = r / System.Math.Sqrt(2);
            Level top = null;
            Build(doc, () =>
            {
                Level middle = Level.Create(doc, 6 * M);
                top = Level.Create(doc, 9 * M);
                walls.ForEach(w => ((LocationCurve)w.Location).Curve = Arc.Create(new XYZ(r, 0, 0), new XYZ(0, r, 0), new XYZ(s, s, 0)));
                walls[1].get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(3 * M);
                walls[1].get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).Set(middle.Id);
                walls[2].get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(6 * M);
                walls[2].get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).Set(top.Id);
            });

            Assert.Equal(Result.Succeeded, new JoinManager(new DocumentContainer(uiApp)).Join(walls));

            Wall wall = Assert.Single(Walls(doc));
            Assert.Equal(top.Id, wall.get_Parameter(BuiltInParameter.WALL_HEIGHT_TYPE).AsElementId());
            BoundingBoxXYZ box = wall.get_BoundingBox(null);
            Assert.Equal(new[] { 0.0, 9.0 }, new[] { box.Min.Z / M, box.Max.Z / M }.Select(z => System.Math.Round(z, 3)));
        }

        [Fact]
        public void AWallOnTheUpperLevelJoinsOnlyTheWallBelowItAndTheWallBesideItStays()
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new double[] { 0, 0, 5, 0 });
            Document doc = uiApp.ActiveUIDocument.Document;
            Build(doc, () =>
            {
                Level upper = Level.Create(doc, 3 * M);
                foreach (double x in new[] { 0.0, 5.0 })
                {
                    walls.Add(Wall.Create(doc, Line.CreateBound(new XYZ(x * M, 0, 3 * M), new XYZ((x + 5) * M, 0, 3 * M)), walls[0].WallType.Id, upper.Id, 3 * M, 0, false, false));
                }
            });

            Assert.Equal(Result.Succeeded, new JoinManager(new DocumentContainer(uiApp)).Join(walls));

            List<Wall> after = Walls(doc);
            Assert.Equal(2, after.Count);
            Assert.Contains(after, w => w.Id == walls[2].Id);
            BoundingBoxXYZ box = after.Single(w => w.Id != walls[2].Id).get_BoundingBox(null);
            Assert.Equal(new[] { 0.0, 0.0, 5.0, 6.0 }, new[] { box.Min.X / M, box.Min.Z / M, box.Max.X / M, box.Max.Z / M }.Select(v => System.Math.Round(v, 1)));
        }

        [Fact]
        public void CollinearWallsWithAGapBetweenBecomeOneWallOverTheGap()
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new double[] { 0, 0, 5, 0 }, new double[] { 6, 0, 10, 0 });

            Assert.Equal(Result.Succeeded, new JoinManager(new DocumentContainer(uiApp)).Join(walls));

            Curve line = ((LocationCurve)Assert.Single(Walls(uiApp.ActiveUIDocument.Document)).Location).Curve;
            Assert.Equal(new[] { 0.0, 10.0 }, new[] { line.GetEndPoint(0).X / M, line.GetEndPoint(1).X / M }.Select(x => System.Math.Round(x, 3)).OrderBy(x => x));
        }

        [Fact]
        public void ParallelWallsNotInLineStayAsTheyWereAndNoTransactionIsLeftOpen()
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new double[] { 0, 0, 5, 0 }, new double[] { 0, 3, 5, 3 });
            Document doc = uiApp.ActiveUIDocument.Document;

            Assert.Equal(Result.Failed, new JoinManager(new DocumentContainer(uiApp)).Join(walls));

            Assert.Equal(walls.Select(w => w.Id), Walls(doc).Select(w => w.Id));
            Assert.False(doc.IsModifiable);
        }
    }
}
