using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.GeometryAnalyzer.Analyzers;
using NordeRix.Revit.Extentions.BID.WallJoins.Enums;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using NordeRix.Tests.Core;
using Xunit;

namespace NordeRix.Tests.SmartWalls.Interlocking
{
    /// <summary>
    /// Walls 3 m high and 200 mm thick; the default configuration: a 1000 mm top tooth, 240 mm long,
    /// 20 mm gaps. Profiles are read in metres.
    /// </summary>
    [Collection("User files")]
    public class InterlockWallEndsTests
    {
        private const double M = RevitStandIn.M;

        /// <summary>Walls along the lines (in metres), all selected.</summary>
        internal static UIApplication NewModel(params double[][] lines)
        {
            UIApplication uiApp = RevitStandIn.NewModel(out List<Wall> walls, lines);
            uiApp.ActiveUIDocument.Selection.SetElementIds(walls.Select(w => w.Id).ToList());
            return uiApp;
        }

        /// <summary>Runs the interlock update job (a Core action) on the wall end clicked at the point.</summary>
        internal static Result Update(UIApplication uiApp, XYZ pickedPoint, string action)
        {
            Wall picked = Walls(uiApp).OrderBy(w => ((LocationCurve)w.Location).Curve.Distance(pickedPoint)).First();
            uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId>());
            uiApp.ActiveUIDocument.Selection.AddPick(picked, pickedPoint);
            return CoreJobsTests.Run(uiApp, action);
        }

        internal static List<Wall> Walls(UIApplication uiApp) =>
            new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfClass(typeof(Wall)).Cast<Wall>().ToList();

        /// <summary>The wall running along the direction (x or y).</summary>
        internal static Wall Along(UIApplication uiApp, XYZ direction) =>
            Walls(uiApp).Single(w => Math.Abs(((Line)((LocationCurve)w.Location).Curve).Direction.DotProduct(direction)) > 0.99);

        /// <summary>How far the wall's profile reaches along the direction at the height, in metres.</summary>
        internal static double Reach(Wall wall, XYZ direction, double heightMetres) =>
            Math.Round(BaseProfileManager.CalculateProfile(wall).Cast<Curve>().SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) })
                .Where(p => Math.Abs(p.Z - heightMetres * M) < 1e-4).Max(p => p.DotProduct(direction)) / M, 3);

        /// <summary>The corners of the wall's profile off its base and its 3 m top, as distance along the direction and height in turn, in metres.</summary>
        internal static double[] Notch(Wall wall, XYZ direction) =>
            BaseProfileManager.CalculateProfile(wall).Cast<Curve>().Select(c => c.GetEndPoint(0))
                .Select(p => new[] { Math.Round(p.DotProduct(direction) / M, 3), Math.Round(p.Z / M, 3) })
                .Where(p => p[1] != 0 && p[1] != 3).OrderBy(p => p[0]).ThenBy(p => p[1]).SelectMany(p => p).ToArray();

        internal static AppliedInterlockSetting Stored(UIApplication uiApp, Wall wall) =>
            new[] { new InterlockingSplitSchemaProvider(new DocumentContainer(uiApp)).Provide().GetInfo(wall) }
                .Select(s => s.StartAppliedConfig ?? s.EndAppliedConfig).Single();

        [Fact]
        public void AnInlineConnectionGetsOppositeTeethOnTheTwoWalls()
        {
            UIApplication uiApp = NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 10, 0 });

            Assert.Equal(Result.Succeeded, CoreJobsTests.Run(uiApp, "cSplitByInterlockingSettings"));

            var walls = Walls(uiApp).OrderBy(w => w.get_BoundingBox(null).Min.X).ToList();
            // A 240 mm tooth on top of the first wall, under it one on the second, 20 mm apart.
            Assert.Equal(new[] { 5.11, 4.87 }, new[] { Reach(walls[0], XYZ.BasisX, 3), Reach(walls[0], XYZ.BasisX, 0) });
            Assert.Equal(new[] { 5.13, 4.89 }, new[] { -Reach(walls[1], -XYZ.BasisX, 3), -Reach(walls[1], -XYZ.BasisX, 0) });
            Assert.Equal(new[] { InterlockToothPosition.Top, InterlockToothPosition.Bottom }, walls.Select(w => Stored(uiApp, w).ToothPosition).ToArray());
        }

        [Fact]
        public void ATConnectionGetsATopToothIntoANotchOfTheThroughWall()
        {
            UIApplication uiApp = NewModel(new double[] { 0, 0, 10, 0 }, new double[] { 5, 0, 5, 5 });

            Assert.Equal(Result.Succeeded, CoreJobsTests.Run(uiApp, "cSplitByInterlockingSettings"));

            Wall x = Along(uiApp, XYZ.BasisX), y = Along(uiApp, XYZ.BasisY);
            Assert.Equal(new[] { -0.1, 0.12 }, new[] { -Reach(y, -XYZ.BasisY, 3), -Reach(y, -XYZ.BasisY, 0) });
            // The notch: 240 mm plus the gaps wide, 1000 mm plus the gap deep, from the top of x.
            Assert.Equal(new[] { 4.88, 1.98, 5.12, 1.98 }, Notch(x, XYZ.BasisX));
            Assert.Equal(WallConnectionType.TConnection, Stored(uiApp, y).ConnectionType);
        }

        [Theory]
        [InlineData(new double[] { 0, 0, 5, 0 })]
        [InlineData(new double[] { 0, 0, 5, 0, 8, 3, 8, 6 })]
        public void FewerThanTwoWallsOrWallsThatDontMeetLeaveTheModelAlone(double[] coordinates)
        {
            UIApplication uiApp = NewModel(Enumerable.Range(0, coordinates.Length / 4).Select(i => coordinates.Skip(4 * i).Take(4).ToArray()).ToArray());
            // A selection of one wall leads to a prompt, which the empty pick queue cancels.
            Assert.Equal(Result.Failed, CoreJobsTests.Run(uiApp, "cSplitByInterlockingSettings"));

            Assert.All(Walls(uiApp), w => Assert.Equal(4, BaseProfileManager.CalculateProfile(w).Size));
            Assert.All(Walls(uiApp), w => Assert.Null(new InterlockingSplitSchemaProvider(new DocumentContainer(uiApp)).Provide().GetInfo(w)));
        }

        [Fact]
        public void ACancelledPickOrAWallWithoutAnInterlockChangesNothing()
        {
            UIApplication uiApp = NewModel(new double[] { 0, 0, 5, 0 }, new double[] { 5, 0, 5, 5 });
            uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId>());
            Assert.Equal(Result.Failed, CoreJobsTests.Run(uiApp, "cUpdateInterlockSplit"));

            Assert.Equal(Result.Failed, Update(uiApp, new XYZ(4.9 * M, 0, 1), "cChangeOrderOfInterlockSplit"));
            Assert.All(Walls(uiApp), w => Assert.Equal(4, BaseProfileManager.CalculateProfile(w).Size));
        }
    }
}
