using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using static NordeRix.Tests.Core.CoreJobsTests;
using static NordeRix.Tests.RevitStandIn;
using static NordeRix.Tests.UserFiles;

namespace NordeRix.Tests.Core
{
    [Collection("User files")]
    public class CoreSplitJobsTests
    {
        /// <summary>The 10 m wall with grids at 3 m and 7 m, and reference planes at 2 m and 8 m; the first grid and plane are selected.</summary>
        [Theory]
        [InlineData("cSplitWallsBySelectedGrids", new[] { 0, 3, 3, 10.0 })]
        [InlineData("cSplitWallsBySelectedReferencePlanes", new[] { 0, 2, 2, 10.0 })]
        [InlineData("cSplitWallsByAllReferencePlanes", new[] { 0, 2, 2, 8, 8, 10.0 })]
        [InlineData("cSplitWallsByVisibleReferencePlanes", new[] { 0, 2, 2, 8, 8, 10.0 })]
        public void GridAndReferencePlaneJobsSplitThePickedWallAtTheirSource(string action, double[] ends)
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            Document doc = uiApp.ActiveUIDocument.Document;
            Build(doc, () =>
            {
                foreach (double x in new[] { 2 * M, 8 * M })
                {
                    doc.Create.NewReferencePlane(new XYZ(x, -5, 0), new XYZ(x, 5, 0), XYZ.BasisZ, doc.ActiveView);
                }
            });
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { typeof(Grid), typeof(ReferencePlane) }
                .Select(t => new FilteredElementCollector(doc).OfClass(t).FirstElementId()).ToList());
            uiApp.ActiveUIDocument.Selection.AddPicks(new[] { wall });

            WithSplitSettings(3, 4, 0.3, () => Assert.Equal(Result.Succeeded, Run(uiApp, action)));
            Assert.Equal(ends, Ends(doc));
        }

        [Theory]
        [InlineData("cSplitWallsFromStart", false, new[] { 0, 1, 1, 4, 4, 7, 7, 10.0 })]
        [InlineData("cSplitWallsFromEnd", false, new[] { 0, 3, 3, 6, 6, 9, 9, 10.0 })]
        [InlineData("cSplitWallsFromBoth", false, new[] { 0, 3, 3, 7, 7, 10.0 })]
        [InlineData("cSplitWallsByMiddle", false, new[] { 0, 2, 2, 5, 5, 8, 8, 10.0 })]
        [InlineData("cSplitWallsInMiddle", false, new[] { 0, 3.5, 3.5, 6.5, 6.5, 10.0 })]
        [InlineData("cSplitWallsByMaximalSpacing", false, new[] { 0, 3.333, 3.333, 6.667, 6.667, 10.0 })]
        [InlineData("cSplitWallsByOpenings", true, new[] { 0, 2.542, 2.542, 3.458, 3.458, 6.542, 6.542, 7.458, 7.458, 10 })]
        [InlineData("cSplitWallsByOpeningsMiddle", true, new[] { 0, 3, 3, 7, 7, 10.0 })]
        [InlineData("cSplitWallsInMiddleBetweenOpeningEdges", true, new[] { 0, 5, 5, 10.0 })]
        [InlineData("cSplitWallsInMiddleBetweenOpeningEdgesAndOpeningsMiddle", true, new[] { 0, 3, 3, 5, 5, 7, 7, 10.0 })]
        public void SpacingJobsSplitTheSelectedWallByTheUsersSettings(string action, bool doors, double[] ends)
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            if (doors)
            {
                Build(wall.Document, () =>
                {
                    NewDoor(wall, new XYZ(3 * M, 0, 0));
                    NewDoor(wall, new XYZ(7 * M, 0, 0));
                });
            }
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { wall.Id });

            WithSplitSettings(3, 4, 0.6, () => Assert.Equal(Result.Succeeded, Run(uiApp, action)));
            Assert.Equal(ends, Ends(wall.Document));
        }

        /// <summary>The wall's top runs (12, 4) (9, 4) (9, 3) (6, 3) (3, 4.5) (0, 3) m: a step, a bend and a peak.</summary>
        [Fact]
        public void SplitByBoundarySplitsWhereTheTopChangesDirection()
        {
            UIApplication uiApp = NewUiApplication();
            Document doc = uiApp.ActiveUIDocument.Document;
            Wall wall = null;
            Build(doc, () =>
            {
                var points = new[] { XYZ.Zero, new XYZ(12 * M, 0, 0), new XYZ(12 * M, 0, 4 * M), new XYZ(9 * M, 0, 4 * M), new XYZ(9 * M, 0, 3 * M),
                    new XYZ(6 * M, 0, 3 * M), new XYZ(3 * M, 0, 4.5 * M), new XYZ(0, 0, 3 * M) };
                wall = Wall.Create(doc, points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Length])).ToList(),
                    new FilteredElementCollector(doc).OfClass(typeof(WallType)).FirstElementId(), new FilteredElementCollector(doc).OfClass(typeof(Level)).FirstElementId(), false, XYZ.BasisY);
            });
            uiApp.ActiveUIDocument.Selection.AddPicks(new[] { wall });

            Assert.Equal(Result.Succeeded, Run(uiApp, "cSplitWallsByBoundary"));
            Assert.Equal(new[] { 0, 3, 3, 6, 6, 9, 9, 12.0 }, Ends(doc));
        }

        /// <summary>
        /// Spacing 2.4 m on the 10 m wall (from the end: from x = 0, the wall not being flipped): the pieces keep the
        /// spacing with the gap between them; with openings fitted, a door across the 4.8 m split stands whole in the piece after it.
        /// </summary>
        [Theory]
        [InlineData("cSplitWallsFromEnd", 0.1, false, new[] { 0, 2.4, 2.5, 4.9, 5, 7.4, 7.5, 10.0 })]
        [InlineData("cSplitWallsByMiddle", 0.1, false, new[] { 0, 2.45, 2.55, 4.95, 5.05, 7.45, 7.55, 10.0 })]
        [InlineData("cSplitWallsInMiddle", 0.1, false, new[] { 0, 1.2, 1.3, 3.7, 3.8, 6.2, 6.3, 8.7, 8.8, 10.0 })]
        [InlineData("cSplitWallsByMaximalSpacing", 0.1, false, new[] { 0, 3.267, 3.367, 6.633, 6.733, 10.0 })]
        [InlineData("cSplitWallsFromEnd", 0, true, new[] { 0, 2.4, 2.4, 4.342, 4.342, 6.742, 6.742, 9.142, 9.142, 10.0 })]
        public void SpacingJobsKeepTheSpacingBesideGapsAndFittedOpenings(string action, double gap, bool door, double[] ends)
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            if (door)
            {
                Build(wall.Document, () => NewDoor(wall, new XYZ(4.8 * M, 0, 0)));
            }
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { wall.Id });

            WithWallTypeGaps(Gap(wall, gap), () => WithSplitSettings(2.4, 4, 0.3, () => Assert.Equal(Result.Succeeded, Run(uiApp, action)), door));
            Assert.Equal(ends, Ends(wall.Document));
        }

        /// <summary>The full pieces start at the picked end, on a wall flipped or not.</summary>
        [Theory]
        [InlineData(false, 1, new[] { 0, 3, 3, 6, 6, 9, 9, 10.0 })]
        [InlineData(true, 9, new[] { 0, 1, 1, 4, 4, 7, 7, 10.0 })]
        public void APickNearAnEndLaysTheSpacingOutFromThatEnd(bool flipped, double pickX, double[] ends)
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            if (flipped)
            {
                Build(wall.Document, wall.Flip);
            }
            uiApp.ActiveUIDocument.Selection.AddPicks(new[] { wall }, new XYZ(pickX * M, 0, 0));

            WithSplitSettings(3, 4, 0.3, () => Assert.Equal(Result.Succeeded, Run(uiApp, "cSplitWallsFromPickedEnd")));
            Assert.Equal(ends, Ends(wall.Document));
        }

        /// <summary>
        /// A wall ends on the picked wall (a T): its core centre, or the core face behind its picked exterior face, splits the picked wall;
        /// also when the wall's other end slopes (a wall made from a profile), so that end has no end face.
        /// </summary>
        [Theory]
        [InlineData("cSplitWallsByCoreCenter", 4, 4, false)]
        [InlineData("cSplitWallsByCoreFace", 4.0875, 4, false)]
        [InlineData("cSplitWallsByCoreCenter", 4, 4, true)]
        [InlineData("cSplitWallsByCoreFace", 4.0875, 4, true)]
        public void TheCoreCentreOrAPickedCoreFaceOfAWallEndingOnThePickedWallSplitsIt(string action, double crossingX, double splitX, bool slopedStart)
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            Document doc = wall.Document;
            Wall crossing = null;
            var profile = new[] { new XYZ(crossingX * M, -2, 0), new XYZ(crossingX * M, 0, 0), new XYZ(crossingX * M, 0, 3 * M), new XYZ(crossingX * M, -1, 3 * M) };
            Build(doc, () => crossing = !slopedStart ? NewWall(doc, profile[0], profile[1])
                : Wall.Create(doc, profile.Select((p, i) => (Curve)Line.CreateBound(p, profile[(i + 1) % profile.Length])).ToList(), wall.WallType.Id, wall.LevelId, false, -XYZ.BasisX));
            uiApp.ActiveUIDocument.Selection.AddPick(wall);
            if (action == "cSplitWallsByCoreCenter")
            {
                uiApp.ActiveUIDocument.Selection.AddPicks(new[] { crossing });
            }
            else
            {
                uiApp.ActiveUIDocument.Selection.AddPick(crossing.get_Geometry(new Options()).OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>())
                    .OfType<PlanarFace>().First(f => f.FaceNormal.IsAlmostEqualTo(-XYZ.BasisX)).Reference);
            }

            // An error's message box is closed, so a failed run ends.
            WithSplitSettings(3, 4, 0.3, () => Assert.Equal(Result.Succeeded, CoreJoinsAndGapsJobsTests.RunWithDialogs<System.Windows.Forms.Form>(uiApp, action)));
            Assert.Equal(new[] { 0, splitX, splitX, crossingX, crossingX, 10 }.OrderBy(x => x).Select(x => System.Math.Round(x, 2)), Ends(doc).Select(x => System.Math.Round(x, 2)));
        }

        /// <summary>No wall the job's filter takes is selected or picked: Core cancels (the core face job ends Succeeded, as Core says) and nothing changes.</summary>
        [Theory]
        [InlineData("cSplitWallsBySelectedGrids", Result.Cancelled)]
        [InlineData("cSplitWallsFromStart", Result.Cancelled)]
        [InlineData("cSplitWallsFromPickedEnd", Result.Cancelled)]
        [InlineData("cSplitWallsByCoreCenter", Result.Cancelled)]
        [InlineData("cSplitWallsByCoreFace", Result.Succeeded)]
        public void ASplitJobWithNoWallPickedChangesNothing(string action, Result expected)
        {
            UIApplication uiApp = NewWallAcrossGrids(out Wall wall);
            Grid grid = new FilteredElementCollector(wall.Document).OfClass(typeof(Grid)).Cast<Grid>().First();
            uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { grid.Id });
            uiApp.ActiveUIDocument.Selection.AddPicks(new[] { grid });

            Assert.Equal(expected, Run(uiApp, action));
            Assert.Equal(new[] { 0, 10.0 }, Ends(wall.Document));
        }
    }
}
