using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NordeRix.Revit.Extentions.ExplodeWall;
using NordeRix.SplitExtentions.Enums;
using NordeRix.SplitExtentions.Models;
using NordeRix.SplitExtentions.Utilities;
using Xunit;

namespace NordeRix.Tests.SplitExtentions
{
    public class HostInsertsTests
    {
        private const double DoorWidth = 915 / 304.8;

        [Fact]
        public void OpeningsOfAWallAreSortedByKindAndReducedToTheirStretchOfTheWall()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            FamilyInstance door = RevitStandIn.NewDoor(wall, new XYZ(3, 0, 0));
            doc.Create.NewOpening(wall, new XYZ(7, 0, 1), new XYZ(8, 0, 2));
            var square = new[] { new XYZ(2, 0, 1), new XYZ(4, 0, 1), new XYZ(4, 0, 3), new XYZ(2, 0, 3) };
            var outline = new[] { XYZ.Zero, new XYZ(6, 0, 0), new XYZ(6, 0, 5), new XYZ(0, 0, 5) };
            var profile = outline.Select((p, i) => (Curve)Line.CreateBound(p, outline[(i + 1) % 4]))
                .Concat(square.Select((p, i) => (Curve)Line.CreateBound(p, square[(i + 1) % 4]))).ToList();
            Wall profileWall = Wall.Create(doc, profile, wall.WallType.Id, wall.LevelId, false, XYZ.BasisY);

            ElementOpeningsInfo info = ElementOpeningsInfo.CollectOpenings(wall);
            List<HostInsert> inserts = HostObjectInsertUtils.GetHostInserts(info.Openings, null, ((LocationCurve)wall.Location).Curve)
                .Concat(HostObjectInsertUtils.GetHostInserts(info.SystemOpenings, null, ((LocationCurve)wall.Location).Curve)).ToList();
            ElementOpeningsInfo profileInfo = ElementOpeningsInfo.CollectOpenings(profileWall);

            Assert.Equal(door.UniqueId, info.Openings.Single().Guid);
            Assert.Equal((InsertCategory.Door, 3 - DoorWidth / 2, 3 + DoorWidth / 2), (inserts[0].Category, inserts[0].LocationLine.GetEndPoint(0).X, inserts[0].LocationLine.GetEndPoint(1).X), new InsertComparer());
            Assert.Equal((InsertCategory.System, 7, 8), (inserts[1].Category, inserts[1].LocationLine.GetEndPoint(0).X, inserts[1].LocationLine.GetEndPoint(1).X), new InsertComparer());
            Assert.Empty(info.ProfileOpenings);
            Assert.Equal(new[] { 4 }, profileInfo.ProfileOpenings.Select(o => o.ProfileCurves.Size));
            // On the plane of the location line, where the wall's profile lies.
            Assert.All(profileInfo.ProfileOpenings.Single().ProfileCurves.Cast<Curve>(), c => Assert.Equal(0, c.GetEndPoint(0).Y, 9));
            Assert.Empty(profileInfo.Openings.Concat<object>(profileInfo.SystemOpenings));
        }

        [Theory]
        [InlineData(3, 0, true)]
        [InlineData(2, 0, false)]
        [InlineData(1.9, 0.3, true)]
        [InlineData(1.9, 0.1, false)]
        [InlineData(6.5, 0, false)]
        public void AGapAroundASplitPointMustNotReachIntoAnInsert(double x, double gap, bool hits)
        {
            var insert = new HostInsert("door", Line.CreateBound(new XYZ(2, 0, 0), new XYZ(4, 0, 0)), InsertCategory.Door, 2, true, true, true, InsertSplittingType.Avoid);
            var profileOpening = new HostInsert(null, Line.CreateBound(new XYZ(6, 0, 0), new XYZ(8, 0, 0)), InsertCategory.System, 2, true, true, true, InsertSplittingType.Avoid) { IsProfileOpening = true };
            var inserts = new List<HostInsert> { insert, profileOpening };

            Assert.Equal(hits, HostObjectInsertUtils.IsGapAroundAnyInsertLocation(new XYZ(x, 0, 0), gap, inserts));
            Assert.Equal(hits, HostObjectInsertUtils.IsGapAroundAnyProfileOpening(new XYZ(x + 4, 0, 0), gap, inserts));
        }

        [Fact]
        public void OverlappingInsertsAreCutAtEachOthersEnds()
        {
            var inserts = new List<HostInsert>
            {
                new HostInsert("a", Line.CreateBound(XYZ.Zero, new XYZ(4, 0, 0)), InsertCategory.Door, 4, true, true, true, InsertSplittingType.Avoid),
                new HostInsert("b", Line.CreateBound(new XYZ(2, 0, 0), new XYZ(6, 0, 0)), InsertCategory.Window, 4, true, true, true, InsertSplittingType.Avoid),
                new HostInsert("c", Line.CreateBound(new XYZ(8, 0, 0), new XYZ(9, 0, 0)), InsertCategory.Window, 1, true, true, true, InsertSplittingType.Avoid),
            };

            var pieces = inserts.GetHostInsertSplitedByIntersections();

            Assert.Equal(new[] { ("a", 0.0, 2.0), ("a", 2, 4), ("b", 4, 6), ("c", 8, 9) },
                pieces.Select(p => (p.Guid, p.LocationLine.GetEndPoint(0).X, p.LocationLine.GetEndPoint(1).X)));
        }

        [Fact]
        public void ASplitWallPieceThatIsNoRectangleKeepsItsOwnConstraints()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            Wall piece = RevitStandIn.NewWall(doc, new XYZ(0, 5, 0), new XYZ(10, 5, 0));
            wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(0.5);
            wall.get_Parameter(BuiltInParameter.WALL_ATTR_ROOM_BOUNDING).Set(0);
            var parameters = wall.Parameters.Cast<Parameter>().Where(ParameterInformation.IsValidParameterForCopying).Select(p => new ParameterInformation(p)).ToList();

            parameters.ForEach(p => p.RestoreParameterSplitWall(piece, false));
            Assert.Equal((0.0, 0), (piece.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble(), piece.get_Parameter(BuiltInParameter.WALL_ATTR_ROOM_BOUNDING).AsInteger()));
            parameters.ForEach(p => p.RestoreParameterSplitWall(piece, true));
            Assert.Equal(0.5, piece.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble());
        }

        private class InsertComparer : IEqualityComparer<(InsertCategory, double, double)>
        {
            public bool Equals((InsertCategory, double, double) a, (InsertCategory, double, double) b) =>
                a.Item1 == b.Item1 && System.Math.Abs(a.Item2 - b.Item2) < 1e-9 && System.Math.Abs(a.Item3 - b.Item3) < 1e-9;

            public int GetHashCode((InsertCategory, double, double) obj) => 0;
        }
    }
}
