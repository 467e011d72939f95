using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using static NordeRix.Tests.RevitStandIn;
using SwCore = NordeRix.Revit.SmartWalls.Core.Core;

namespace NordeRix.Tests.Core
{
    [Collection("User files")]
    public class CoreJobsTests
    {
        internal static Result Run(UIApplication uiApp, string action)
        {
            SwCore.uiApp = uiApp;
            var core = new SwCore { action = action };
            core.StartProtected();
            return core.Result;
        }

        /// <summary>The walls' location lines as start and end x, in metres, rounded.</summary>
        internal static double[] Ends(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>()
            .Select(w => ((LocationCurve)w.Location).Curve).SelectMany(c => new[] { c.GetEndPoint(0).X, c.GetEndPoint(1).X })
            .Select(x => System.Math.Round(x / M, 3)).OrderBy(x => x).ToArray();

        [Theory]
        [InlineData("cSplitWallsByAllGrids", new[] { 0, 3, 3, 7, 7, 10.0 })]
        [InlineData("cSplitWallsByVisibleGrids", new[] { 0, 3, 3, 7, 7, 10.0 })]
        [InlineData("cSplitWallsInHalf", new[] { 0, 5, 5, 10.0 })]
        public void SplitJobsSplitThePickedWall(string action, double[] ends)
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            uiApp.ActiveUIDocument.Selection.AddPicks(new[] { wall });

            Result result = Run(uiApp, action);
            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(ends, Ends(uiApp.ActiveUIDocument.Document));
        }

        [Fact]
        public void StartRunsNothingWhileTheLicenceServerRefuses()
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            uiApp.ActiveUIDocument.Selection.AddPicks(new[] { wall });
            SwCore.uiApp = uiApp;
            var core = new SwCore { action = "cSplitWallsByAllGrids", Result = Result.Cancelled };

            core.Start();

            Assert.Equal(Result.Cancelled, core.Result);
            Assert.Equal(new[] { 0, 10.0 }, Ends(uiApp.ActiveUIDocument.Document));
        }

        [Fact]
        public void JoinWallsJoinsThePickedCollinearPairIntoOneWall()
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 10, 0 });
            uiApp.ActiveUIDocument.Selection.AddPicks(walls);

            Assert.Equal(Result.Succeeded, Run(uiApp, "cJoinWalls"));
            Assert.Equal(new[] { 0, 10.0 }, Ends(uiApp.ActiveUIDocument.Document));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void JoinWallsStacksAPairWhoseLowerWallStandsBelowTheLevel(bool arcs)
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new double[] { 5, 0, 0, 5 }, new double[] { 5, 0, 0, 5 });
            Document doc = uiApp.ActiveUIDocument.Document;
            double r = 5 * M, s = r / System.Math.Sqrt(2);
            Build(doc, () =>
            {
                if (arcs)
                {
                    walls.ForEach(w => ((LocationCurve)w.Location).Curve = Arc.Create(new XYZ(r, 0, 0), new XYZ(0, r, 0), new XYZ(s, s, 0)));
                }
                walls[0].get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(-3 * M);
            });
            uiApp.ActiveUIDocument.Selection.AddPicks(walls);

            Assert.Equal(Result.Succeeded, Run(uiApp, "cJoinWalls"));
            BoundingBoxXYZ box = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Wall))).get_BoundingBox(null);
            Assert.Equal(new[] { -3.0, 3.0 }, new[] { box.Min.Z / M, box.Max.Z / M }.Select(z => System.Math.Round(z, 3)));
        }

        [Fact]
        public void JoinWallsStacksAnOverlappingPairFromTheLowerBaseToTheUpperTop()
        {
            UIApplication uiApp = NewModel(out List<Wall> walls, new double[] { 0, 0, 5, 0 }, new double[] { 0, 0, 5, 0 });
            Document doc = uiApp.ActiveUIDocument.Document;
            Build(doc, () => walls[1].get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(2 * M));
            uiApp.ActiveUIDocument.Selection.AddPicks(walls);

            Assert.Equal(Result.Succeeded, Run(uiApp, "cJoinWalls"));
            BoundingBoxXYZ box = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Wall))).get_BoundingBox(null);
            Assert.Equal(new[] { 0.0, 5.0 }, new[] { box.Min.Z / M, box.Max.Z / M }.Select(z => System.Math.Round(z, 3)));
        }

        [Fact]
        public void DecomposeWallsTurnsTheSelectedWallIntoOneWallPerLayer()
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            Document doc = uiApp.ActiveUIDocument.Document;
            int layers = wall.WallType.GetCompoundStructure().GetLayers().Count;
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { wall.Id });

            Result result = Run(uiApp, "commandDecomoseWalls");

            Assert.Equal(Result.Succeeded, result);
            Assert.Null(doc.GetElement(wall.Id));
            Assert.Equal(layers, new FilteredElementCollector(doc).OfClass(typeof(Wall)).GetElementCount());
        }
    }
}
