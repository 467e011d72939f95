using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.CompoundStructureExtensions.Classes;
using NordeRix.CompoundStructureExtensions.Utilities;
using NordeRix.ElementExtentions;
using NordeRix.ElementUtils;
using NordeRix.ElementUtils.GridUtils;
using NordeRix.ElementUtils.WallUtils;
using Xunit;

namespace NordeRix.Tests.ElementUtils
{
    public class WallUtilitiesTests
    {
        private const double Mm = 1 / 304.8;

        private static double Side(Curve curve) => curve.GetEndPoint(0).Y;

        [Fact]
        public void LayersRunExteriorFirstAroundTheCentreAndTheCoreIsMarked()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            CompoundStructureLayerInfo[] layers = wall.GetAllLayers().ToArray();
            CompoundStructureLayerInfo core = wall.GetCoreLayer(true);

            Assert.Equal(new[] { 93.75, 0, -93.75 }, layers.Select(l => System.Math.Round(Side(l.CenterCurve) / Mm, 6)));
            Assert.Equal(new[] { false, true, false }, layers.Select(l => l.IsInCoreBoundary));
            Assert.Equal(175 * Mm, core.Layer.Width, 9);
            Assert.Equal(87.5 * Mm, Side(core.GetExteriorCurve(wall.Orientation)), 9);
            Assert.Equal(-100 * Mm, Side(wall.GetWallInteriorLocationCurve()), 9);
            Assert.Equal(10, wall.GetArcInWallSideBounds(Line.CreateBound(new XYZ(-5, 1, 0), new XYZ(20, 1, 0))).Length, 9);
        }

        [Fact]
        public void FaceCurvesFollowTheLocationLine()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            wall.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM).Set((int)WallLocationLine.FinishFaceExterior);
            Curve location = ((LocationCurve)wall.Location).Curve;

            Assert.Equal(Side(location), Side(wall.GetWallExteriorLocationCurve()), 9);
            Assert.Equal(Side(location) - 200 * Mm, Side(wall.GetWallInteriorLocationCurve()), 9);
        }

        [Fact]
        public void JoinsAndEndsAreSetAndFoundByEnd()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            WallUtilities.DisAllowWallJoins(wall);
            wall.AllowWallJoinAtEnd(WallEndType.End);

            Assert.False(Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, 0));
            Assert.True(Autodesk.Revit.DB.WallUtils.IsWallJoinAllowedAtEnd(wall, 1));
            Assert.Equal(WallEndType.Start, WallUtilities.GetWallEndFromClickedPoint(wall, new XYZ(2, 1, 0)));
            Assert.Equal(WallEndType.End, WallUtilities.GetWallEndFromClickedPoint(wall, new XYZ(8, -1, 0)));
        }

        [Fact]
        public void NewWallMakesAWallByCurveOrProfileAndNullWhenItCannot()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            Wall made = WallUtilities.NewWall(doc, Line.CreateBound(new XYZ(0, 5, 0), new XYZ(10, 5, 0)), wall.WallType, wall.GetLevel(), 10, 0, false);

            Assert.Equal(10, made.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble(), 9);
            Assert.Null(WallUtilities.NewWall(doc, Line.CreateBound(XYZ.Zero, XYZ.BasisX), wall.WallType, wall.GetLevel(), 0, 0, false));
            XYZ[] corners = { new XYZ(0, 8, 0), new XYZ(4, 8, 0), new XYZ(4, 8, 3), new XYZ(0, 8, 3) };
            Wall byProfile = WallUtilities.NewWall(doc, corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])), wall.WallType, wall.GetLevel(), true, XYZ.BasisY);
            Assert.True(byProfile.Flipped && byProfile.Orientation.IsAlmostEqualTo(-XYZ.BasisY));
        }

        [Fact]
        public void HostedElementsAreFoundThroughTheirHost()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            FamilyInstance instance = RevitStandIn.NewDoor(wall, new XYZ(5, 0, 0));
            Wall other = RevitStandIn.NewWall(doc, new XYZ(0, 5, 0), new XYZ(10, 5, 0));

            Assert.Equal(new[] { instance.Id }, wall.GetHostedElements(ElementInfoCS.GetHostElement).Select(e => e.Id));
            Assert.Empty(other.GetHostedElements(ElementInfoCS.GetHostElement));
        }

        [Fact]
        public void GridPlaneStandsVerticallyThroughItsLineAndPlanesSortByDistance()
        {
            var near = new GridPlane(Line.CreateBound(new XYZ(2, -1, 0), new XYZ(2, 1, 0)));
            var far = new GridPlane(Line.CreateBound(new XYZ(6, -1, 0), new XYZ(6, 1, 0)), true);

            Assert.True(near.GridPoint.IsAlmostEqualTo(new XYZ(2, 0, 0)));
            Assert.Equal(1, System.Math.Abs(near.GridsPlane.Normal.X), 9);
            Assert.Equal(new[] { near, far }, GridUtilities.SortGridsByVector(new[] { far, near }.ToList(), XYZ.Zero));
        }
    }
}
