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
