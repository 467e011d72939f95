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
    }
}
