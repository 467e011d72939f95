using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.Common.ValueProviders.Interfaces;
using NordeRix.ElementExtentions;
using NordeRix.SplitExtentions;
using NordeRix.Utilities.AppDomainUtils;
using NordeRix.Revit.Extentions.BID.WallJoins.Configuration;
using NordeRix.Revit.SmartWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls;
using NordeRix.Revit.SmartWalls.BuisnessLogic.SplitWalls.Providers;
using NordeRix.Revit.SmartWalls.Classes;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.Enums;
using Xunit;

namespace NordeRix.Tests.SmartWalls
{
    [Collection("User files")]
    public class SplitWallsTests
    {
        private const double M = 1000 / 304.8;

        private static UIApplication NewModel(out Wall wall, double length = 10, bool referencePlanes = false)
        {
            UIApplication uiApp = RevitStandIn.NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            using (var transaction = new Transaction(doc, "Model"))
            {
                transaction.Start();
                wall = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(length * M, 0, 0));
                foreach (double x in new[] { 3 * M, 7 * M })
                {
                    if (referencePlanes)
                    {
                        doc.Create.NewReferencePlane(new XYZ(x, -5, 0), new XYZ(x, 5, 0), XYZ.BasisZ, doc.ActiveView);
                    }
                    else
                    {
                        Grid.Create(doc, Line.CreateBound(new XYZ(x, -5, 0), new XYZ(x, 5, 0)));
                    }
                }
                transaction.Commit();
            }
            return uiApp;
        }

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

        private static WallTypesXmlInformation Gap(Wall wall, double gap)
        {
            var gaps = new WallTypesXmlInformation();
            WallTypeGapInformation info = gaps.AddUpdateType(wall);
            info.GapDistance = gap * M;
            info.GapDistanceNonStructural = gap * M;
            return gaps;
        }

        private static double[] Ends(List<double[]> lines) => lines.SelectMany(l => l).Select(x => System.Math.Round(x, 3)).ToArray();

        /// <summary>Runs the test with these split settings stored as the user's, then puts the user's file back.</summary>
        internal static void WithSplitSettings(double spacing, double maxSpacing, double minLength, System.Action test)
        {
            string path = System.IO.Path.Combine(ApplicationData.FolderPath, SplitSettings.FileName);
            string kept = System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null;
            try
            {
                new SplitSettings { StudSpacing = spacing * M, MaxStudSpacing = maxSpacing * M, MinWallLength = minLength * M }.Save();
                test();
            }
            finally
            {
                if (kept == null)
                {
                    System.IO.File.Delete(path);
                }
                else
                {
                    System.IO.File.WriteAllText(path, kept);
                }
            }
        }

        [Theory]
        [InlineData(SplitBy.GridElements, ElementsSourceProvider.All)]
        [InlineData(SplitBy.GridElements, ElementsSourceProvider.Visible)]
        [InlineData(SplitBy.GridElements, ElementsSourceProvider.Selected)]
        [InlineData(SplitBy.ReferencePlaneElements, ElementsSourceProvider.All)]
        [InlineData(SplitBy.ReferencePlaneElements, ElementsSourceProvider.Visible)]
        [InlineData(SplitBy.ReferencePlaneElements, ElementsSourceProvider.Selected)]
        public void GridsOrReferencePlanesSplitAWallIntoThreeWallsMeetingAtThemWithTheGapBetween(SplitBy splitBy, ElementsSourceProvider source)
        {
            UIApplication uiApp = NewModel(out Wall wall, referencePlanes: splitBy == SplitBy.ReferencePlaneElements);
            Document doc = wall.Document;
            uiApp.ActiveUIDocument.Selection.SetElementIds(new FilteredElementCollector(doc).OfClass(splitBy == SplitBy.GridElements ? typeof(Grid) : typeof(ReferencePlane)).ToElementIds());
            SmartWallsModel.WithWallTypeGaps(Gap(wall, 0.1), () =>
            {
                var provider = SplitPointsByGridsPlanesProvider.Construct(new DocumentContainer(uiApp), splitBy, SplitDirection.Vertical, source);

                SplitResult result = Split(uiApp, wall, provider, SpacingType.GridElements, out List<double[]> lines);

                Assert.Equal(Result.Succeeded, result.Result);
                Assert.Equal(new[] { 0, 2.95, 3.05, 6.95, 7.05, 10 }, Ends(lines));
            });
        }

        [Fact]
        public void SplitByNumberCutsEachWallIntoThatManyEqualPieces()
        {
            UIApplication uiApp = NewModel(out Wall wall);
            var docH = new DocumentContainer(uiApp);
            WallInfo info = new WallInfoProvider(docH, true).Provide(wall);
            info.SplitByFixedNumber = 4;

            List<XYZ> points = new SplitPointsProvider(docH, SpacingType.ByTotalNumberPerSelectionWalls).Provide(info);

            Assert.Equal(new[] { 2.5, 5, 7.5 }, points.Select(p => System.Math.Round(p.X / M, 3)));
        }

        [Fact]
        public void NoWallsOrACancelledPickChangeNothing()
        {
            UIApplication uiApp = NewModel(out Wall wall);
            var docH = new DocumentContainer(uiApp);

            Assert.Null(SplitPointsByGridsPlanesProvider.Construct(docH, SplitBy.GridElements, SplitDirection.Vertical, ElementsSourceProvider.Selected));
            SplitResult result = Split(uiApp, wall, new SplitPointsProvider(docH, SpacingType.FromStart), SpacingType.FromStart, out _, new List<Wall>());
            Assert.Equal(Result.Cancelled, result.Result);
            Assert.Empty(result.InvalidWalls);
        }

        [Fact]
        public void AWallThatWouldLeaveAPieceShorterThanTheMinimumIsReportedAndNotSplit()
        {
            UIApplication uiApp = NewModel(out Wall wall, 3.2);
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
            UIApplication uiApp = NewModel(out Wall wall);
            using (var transaction = new Transaction(wall.Document, "Arc"))
            {
                transaction.Start();
                ((LocationCurve)wall.Location).Curve = Arc.Create(XYZ.Zero, new XYZ(10 * M, 0, 0), new XYZ(5 * M, 5 * M, 0));
                transaction.Commit();
            }
            WithSplitSettings(3, 4, 0.3, () =>
            {
                SplitResult result = Split(uiApp, wall, new SplitPointsProvider(new DocumentContainer(uiApp), SpacingType.Center), SpacingType.Center, out List<double[]> lines);

                Assert.Equal(Result.Succeeded, result.Result);
                Assert.Equal(new[] { 0, 5, 5, 10.0 }, Ends(lines));
            });
        }
    }
}
