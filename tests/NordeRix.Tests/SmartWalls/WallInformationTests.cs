using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NordeRix.ElementExtentions;
using NordeRix.Revit.SmartWalls.Classes.Profile.Implementations;
using NordeRix.Revit.SmartWalls.Classes.SplitWalls;
using NordeRix.Revit.SmartWalls.Classes.WallInformation;
using NordeRix.SplitExtentions.Models;
using Xunit;

namespace NordeRix.Tests.SmartWalls
{
    [Collection("User files")]
    public class WallInformationTests
    {
        private const double Height = 3000 / 304.8;

        [Fact]
        public void WallInfoOfAStraightWallWithADoorHasItsProfilePlanesParametersAndInserts()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out UIApplication uiApp);
            Document doc = wall.Document;
            FamilyInstance door = RevitStandIn.NewDoor(wall, new XYZ(3, 0, 0));
            doc.Regenerate();

            WallInfo info = new WallInfoProvider(new DocumentContainer(uiApp), true).Provide(wall);

            var profile = Assert.IsType<StraightWallProfile>(info.WallProfile);
            Assert.Equal(4, profile.Profile.Size);
            Assert.True(profile.ProfileCurve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(10, 0, 0)));
            Assert.Equal(new[] { 0.0, 10, 0, Height }.Select(v => System.Math.Round(v, 9)), new[] { info.Bp.Left.Origin.X, info.Bp.Right.Origin.X, info.Bp.Bottom.Origin.Z, info.Bp.Top.Origin.Z }.Select(v => System.Math.Round(v, 9)));
            Assert.Equal(doc.GetElement(wall.LevelId), info.BaseLevel);
            Assert.Equal(0.0, (double)info[BuiltInParameter.WALL_BASE_OFFSET].Value);
            HostInsert insert = info.HostOpeningInserts.Single();
            Assert.Equal((door.UniqueId, InsertCategory.Door), (insert.Guid, insert.Category));
            Assert.Equal(915 / 304.8, insert.LocationLine.Length, 9);
            Assert.Equal(door.Id, info.OriginalWallInfo.Inserts.Openings.Single().Id);
        }

        [Fact]
        public void WallInfoOfAnArcWallHasItsArcProfile()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out UIApplication uiApp);
            ((LocationCurve)wall.Location).Curve = Arc.Create(new XYZ(10, 0, 0), XYZ.Zero, new XYZ(5, 5, 0));

            WallInfo info = new WallInfoProvider(new DocumentContainer(uiApp), false).Provide(wall);

            var profile = Assert.IsType<ArcWallProfile>(info.WallProfile);
            Arc arc = Assert.IsAssignableFrom<Arc>(profile.ProfileCurve);
            Assert.Equal(5, arc.Radius, 9);
            Assert.Equal(new[] { 5 - wall.Width / 2, 5 + wall.Width / 2 }.Select(r => System.Math.Round(r, 9)), new[] { profile.ProfileCurveInternal, profile.ProfileCurveExternal }.Select(c => System.Math.Round(((Arc)c).Radius, 9)).OrderBy(r => r));
            Assert.Same(profile.ProfileCurve, profile.ProfileCurveByLocationLineParam);
        }

        [Fact]
        public void OriginalWallInformationRestoresTheParametersAndRehostsTheInsertsOnANewWall()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            FamilyInstance door = RevitStandIn.NewDoor(wall, new XYZ(3, 0, 0));
            door.flipFacing();
            wall.get_Parameter(BuiltInParameter.WALL_ATTR_ROOM_BOUNDING).Set(0);
            XYZ doorPoint = ((LocationPoint)door.Location).Point;
            var original = new OriginalWallInformation(wall);
            doc.Delete(wall.Id);
            Wall newWall = RevitStandIn.NewWall(doc, new XYZ(-2, 0, 0), new XYZ(8, 0, 0));

            original.RestoreParameters(newWall);
            var restored = original.RestoreHostInserts(newWall, 0, false, true);

            Assert.Equal(0, newWall.get_Parameter(BuiltInParameter.WALL_ATTR_ROOM_BOUNDING).AsInteger());
            var newDoor = (FamilyInstance)restored.Single().E;
            Assert.Equal((newWall.Id, door.Symbol.Id, true), (newDoor.Host.Id, newDoor.Symbol.Id, newDoor.FacingFlipped));
            Assert.True(((LocationPoint)newDoor.Location).Point.IsAlmostEqualTo(doorPoint));
            Assert.True(original.Inserts.Openings.Single().WasRestored);
        }

        /// <summary>
        /// The stand-in records no attachments, so the flags are set as Revit reads them for a wall attached at top and
        /// base; the piece's profile runs from 1 m to 4 m.
        /// </summary>
        [Fact]
        public void OriginalWallInformationGivesAPieceAttachedAtTopAndBaseTheHeightOfItsProfileAboveItsBase()
        {
            Wall wall = RevitStandIn.NewWallInOpenTransaction(out _);
            Document doc = wall.Document;
            var original = new OriginalWallInformation(wall) { TopIsAttached = true, BottomIsAttached = true };
            doc.Delete(wall.Id);
            Wall newWall = RevitStandIn.NewWall(doc, XYZ.Zero, new XYZ(10, 0, 0));
            var corners = new[] { new XYZ(0, 0, 1), new XYZ(10, 0, 1), new XYZ(10, 0, 4), new XYZ(0, 0, 4) }.Select(p => p * RevitStandIn.M).ToList();
            var profile = new CurveArray();
            corners.Select((p, i) => Line.CreateBound(p, corners[(i + 1) % 4])).ToList().ForEach(profile.Append);

            original.RestoreParameters(newWall, profile, true);

            Assert.Equal((1.0, 3.0), (System.Math.Round(newWall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble() / RevitStandIn.M, 9),
                System.Math.Round(newWall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble() / RevitStandIn.M, 9)));
        }
    }
}
