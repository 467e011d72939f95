using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.SplitExtentions;
using NordeRix.Revit.SmartWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers.WallSplitInfoProvider.Providers;
using NordeRix.Revit.SmartWalls.BuisnessLogic.CurveSplitGridsCalculation;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.Revit.SmartWalls.Classes;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.Enums;
using Xunit;
using static NordeRix.Tests.RevitStandIn;
using static NordeRix.Tests.UserFiles;

namespace NordeRix.Tests.SmartWalls
{
    [Collection("User files")]
    public class SplitWallsTests
    {
        /// <summary>Runs a split as Core does and gives the walls' location lines as start and end x, in metres, along the x axis.</summary>
        private static SplitResult Split(UIApplication uiApp, Wall wall, IValueProvider<WallInfo, List<XYZ>> provider, SpacingType spacingType, out List<double[]> lines, List<Wall> walls = null)
        {
            var docH = new DocumentContainer(uiApp);
            docH.StartTransaction("Split", new SplitWallsFailuresPreprocessor());
            SplitResult result = new WallsSpliterBySpacingType(docH, provider).SplitWalls(walls ?? new List<Wall> { wall }, spacingType);
            docH.CommitTransaction(result.Result != Result.Succeeded);
            lines = new FilteredElementCollector(docH.Doc).OfClass(typeof(Wall)).Cast<Wall>()
                .Select(w => ((LocationCurve)w.Location).Curve).Select(c => new[] { c.GetEndPoint(0).X / M, c.GetEndPoint(1).X / M }.OrderBy(x => x).ToArray())
                .OrderBy(l => l[0]).ToList();
            return result;
        }

        private static double[] Ends(List<double[]> lines) => lines.SelectMany(l => l).Select(x => System.Math.Round(x, 3)).ToArray();

        [Fact]
        public void GridsSplitAWallIntoThreeWallsMeetingAtThemWithTheGapBetween()
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            WithWallTypeGaps(Gap(wall, 0.1), () =>
            {
                var provider = SplitPointsByGridsPlanesProvider.Construct(new DocumentContainer(uiApp), SplitBy.GridElements, SplitDirection.Vertical, ElementsSourceProvider.All);

                SplitResult result = Split(uiApp, wall, provider, SpacingType.GridElements, out List<double[]> lines);

                Assert.Equal(Result.Succeeded, result.Result);
                Assert.Equal(new[] { 0, 2.95, 3.05, 6.95, 7.05, 10 }, Ends(lines));
            });
        }

        [Fact]
        public void SplitByNumberCutsEachWallIntoThatManyEqualPieces()
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            var docH = new DocumentContainer(uiApp);
            WallInfo info = new WallInfoProvider(docH, true).Provide(wall);
            info.SplitByFixedNumber = 4;

            List<XYZ> points = new SplitPointsProvider(docH, SpacingType.ByTotalNumberPerSelectionWalls).Provide(info);

            Assert.Equal(new[] { 2.5, 5, 7.5 }, points.Select(p => System.Math.Round(p.X / M, 3)));
        }

        [Fact]
        public void NoWallsOrACancelledPickChangeNothing()
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            var docH = new DocumentContainer(uiApp);

            Assert.Null(SplitPointsByGridsPlanesProvider.Construct(docH, SplitBy.GridElements, SplitDirection.Vertical, ElementsSourceProvider.Selected));
            SplitResult result = Split(uiApp, wall, new SplitPointsProvider(docH, SpacingType.FromStart), SpacingType.FromStart, out _, new List<Wall>());
            Assert.Equal(Result.Cancelled, result.Result);
            Assert.Empty(result.InvalidWalls);
        }

        [Fact]
        public void AWallThatWouldLeaveAPieceShorterThanTheMinimumIsReportedAndNotSplit()
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall, 3.2);
            WithSplitSettings(3, 4, 0.3, () =>
            {
                var provider = SplitPointsByGridsPlanesProvider.Construct(new DocumentContainer(uiApp), SplitBy.GridElements, SplitDirection.Vertical, ElementsSourceProvider.All);

                SplitResult result = Split(uiApp, wall, provider, SpacingType.GridElements, out List<double[]> lines);

                Assert.Equal(Result.Cancelled, result.Result);
                Assert.Equal(SplitResultEnum.IncorrectMinZone, Assert.Single(result.InvalidWalls).Item2);
                Assert.Equal(new[] { 0, 3.2 }, Ends(lines));
            });
        }

        [Fact]
        public void AnArcWallIsSplitBySpacingAlongItsArc()
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            Build(wall.Document, () => ((LocationCurve)wall.Location).Curve = Arc.Create(XYZ.Zero, new XYZ(10 * M, 0, 0), new XYZ(5 * M, 5 * M, 0)));
            WithSplitSettings(3, 4, 0.3, () =>
            {
                SplitResult result = Split(uiApp, wall, new SplitPointsProvider(new DocumentContainer(uiApp), SpacingType.Center), SpacingType.Center, out List<double[]> lines);

                Assert.Equal(Result.Succeeded, result.Result);
                Assert.Equal(new[] { 0, 5, 5, 10.0 }, Ends(lines));
            });
        }

        /// <summary>
        /// The arc wall from (0, 0) to (10, 0) m round (5, 5) m, split by SplitManager at planes through its points at
        /// the angles (degrees, about (5, 0) m) with a 0.1 m gap: a plane at the wall's end cuts nothing and the wall keeps
        /// its length; two planes closer than the gap cannot be split and the wall stays whole.
        /// </summary>
        [Theory]
        [InlineData(new[] { 0.0 })]
        [InlineData(new[] { 90.0, 90.5 })]
        public void AnArcWallThatCannotBeCutKeepsItsWholeLength(double[] angles)
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            Document doc = wall.Document;
            Build(doc, () => ((LocationCurve)wall.Location).Curve = Arc.Create(XYZ.Zero, new XYZ(10 * M, 0, 0), new XYZ(5 * M, 5 * M, 0)));
            var planes = angles.Select(a => a * System.Math.PI / 180).Select(a => new GridPlane(new XYZ((5 + 5 * System.Math.Cos(a)) * M, 5 * System.Math.Sin(a) * M, 0))).ToList();

            WithWallTypeGaps(Gap(wall, 0.1), () => Build(doc, () => Assert.Equal(Result.Succeeded,
                new SplitManager(new DocumentContainer(uiApp)).SplitWalls(new List<System.Tuple<Wall, List<GridPlane>>> { System.Tuple.Create(wall, planes) }))));

            Assert.Equal(new[] { System.Math.Round(5 * System.Math.PI, 3) }, new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>()
                .Select(w => System.Math.Round(((LocationCurve)w.Location).Curve.Length / M, 3)));
        }

        /// <summary>Spacing 3 m from the start of the arc wall round (5, 0) m: each cut line runs along the radius through its point.</summary>
        [Fact]
        public void TheSpacingCutsOfAnArcWallRunAlongItsRadius()
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            Build(wall.Document, () => ((LocationCurve)wall.Location).Curve = Arc.Create(XYZ.Zero, new XYZ(10 * M, 0, 0), new XYZ(5 * M, 5 * M, 0)));
            WithSplitSettings(3, 4, 0.3, () =>
            {
                List<GridPlane> planes = new WallSplitGridsBySpacingProviderFactory().Construct(new DocumentContainer(uiApp))
                    .Provide(System.Tuple.Create(wall, SpacingType.StartWall, SplitSettings.Open(wall.Document.DisplayUnitSystem), SplitWallsConfig.GetConfig()));

                Assert.Equal(5, planes.Count);
                Assert.All(planes, p => Assert.True(((Line)p.GridCurve).Direction.CrossProduct(p.GridPoint - new XYZ(5 * M, 0, 0)).IsZeroLength()));
            });
        }

        /// <summary>A grid plane with no plane is left out: the wall is cut at the other grid only, the gap between its two pieces no piece.</summary>
        [Fact]
        public void AGridPlaneWithNoPlaneIsLeftOutAndTheGapIsNoPiece()
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            WithWallTypeGaps(Gap(wall, 0.1), () =>
            {
                var docH = new DocumentContainer(uiApp);
                WallInfo info = new WallInfoProvider(docH, true).Provide(wall);
                var planes = new List<GridPlane> { new GridPlane(Line.CreateBound(new XYZ(3 * M, -5, 0), new XYZ(3 * M, 5, 0))), new GridPlane(new XYZ(7 * M, 0, 0)) };

                List<WallSplitInfo> pieces = new StraightWallByProfileByVectorsSplitInfoProvider(docH).Provide(System.Tuple.Create(info, planes));

                Assert.Equal(new[] { 0, 2.95, 3.05, 10 }, pieces.SelectMany(x => new[] { x.PreSplitInfo.Gp0.GridPoint.X, x.PreSplitInfo.Gp1.GridPoint.X }).Select(x => System.Math.Round(x / M, 3)));
            });
        }
    }
}
